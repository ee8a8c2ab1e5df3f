namespace PelvaLix
{
    /// <summary>
    /// A double-precision point; Car copies float Vector3 fields into it one by one.
    /// </summary>
    public struct Vector3_d
    {
        public double x;
        public double y;
        public double z;
    }
}
