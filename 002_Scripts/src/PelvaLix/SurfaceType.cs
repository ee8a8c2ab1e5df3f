namespace PelvaLix
{
    /// <summary>
    /// These are fixed numeric codes; keep the values when adding members.
    /// </summary>
    public enum SurfaceType
    {
        Asphalt = 0,
        Concrete = 1,
        Grass = 2,
        Sand = 3,
    }
}
