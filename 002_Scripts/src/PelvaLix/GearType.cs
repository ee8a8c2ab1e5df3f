namespace PelvaLix
{
    /// <summary>Driven wheels (the native codes; the same values as the server's GearType). FRONT and FrontWheelDrive name GEAR_FWD.</summary>
    public enum GearType
    {
        GEAR_0WD = 0,
        GEAR_FWD = 1,
        GEAR_RWD = 2,
        GEAR_4WD = 3,
        GEAR_AWD = 4,
        /// <summary>
        /// Both aliases equal 1, so switch cases on them collide with GEAR_FWD.
        /// </summary>
        FRONT = GEAR_FWD,
        FrontWheelDrive = GEAR_FWD,
    }
}
