// What a SwitchData records: a gear shift or a nitro use.
public enum SwitchType
{
    GEAR,
    NITRO
}
