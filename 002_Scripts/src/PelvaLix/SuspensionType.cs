namespace PelvaLix
{
    /// <summary>
    /// Set per axle from CarDesc.Suspension.suspType.
    /// </summary>
    public enum SuspensionType
    {
        Independent = 0,
        Rigid = 1,
    }
}
