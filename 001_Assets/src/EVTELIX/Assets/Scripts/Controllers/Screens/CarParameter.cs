/// <summary>
/// Car stats, numbered implicitly from Power at 0 to ShiftTime at 7.
/// </summary>
public enum CarParameter
{
    Power,
    Weight,
    Grip,
    Durability,
    Torque,
    NitroTorque,
    NitroDuration,
    ShiftTime
}
