namespace PelvaLix
{
    /// <summary>Tyre compounds; CarNativeProxy maps AllSeason, Drag and Snow to the native codes 2, 3 and 4.</summary>
    public enum TyreType
    {
        Sport = 0,
        Racing = 1,
        Rain = 2,
        Snow = 3,
        Drift = 4,
        /// <summary>
        /// These enum values are not the native codes; CarNativeProxy converts them.
        /// </summary>
        AllSeason = 5,
        Drag = 6,
    }
}
