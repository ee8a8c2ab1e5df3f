namespace PelvaLix
{
    /// <summary>
    /// Car.PreStep uses only RayTrace's return value, not these fields.
    /// </summary>
    public struct RayTraceInfo
    {
        public Material material;
        public Vector3_d normal;
        public Vector3_d target;
        public object userData;
    }
}
