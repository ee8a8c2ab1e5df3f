namespace PelvaLix
{
    /// <summary>
    /// A read-only wheel view; Car.GetWheel returns one for indices 0..3.
    /// </summary>
    public interface IWheel
    {
        /// <summary>Angular speed (rad/s).</summary>
        float w { get; }

        /// <summary>Angular speed the wheel would have rolling freely at the car's speed (rad/s).</summary>
        float w0 { get; }

        float GetSkidVolume();
    }
}
