namespace PelvaLix
{
    /// <summary>The four wheels, then the same four as the car's wheel-spin locators (WS).</summary>
    public enum WheelIndex
    {
        FrontLeft,
        FrontRight,
        RearLeft,
        RearRight,
        /// <summary>
        /// Each WS entry equals its wheel plus 4; keep both orders matching.
        /// </summary>
        WSFrontLeft,
        WSFrontRight,
        WSRearLeft,
        WSRearRight,
    }
}
