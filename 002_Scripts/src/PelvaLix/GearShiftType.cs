namespace PelvaLix
{
    /// <summary>Push: the gear changes only on GearUp/GearDown; Auto: the gearbox shifts up at its up-limit RPM.</summary>
    public enum GearShiftType
    {
        /// <summary>
        /// Set from CarDesc.Transmission.gearShiftType by SetCarDesc.
        /// </summary>
        Push = 0,
        Auto = 1,
    }
}
