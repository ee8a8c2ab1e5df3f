/*
 * Shared numeric limits and regular-expression patterns for player input, held in public static
 * fields rather than const values, so they can be reassigned at run time.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public static class networkConstants
  {
    public static int OVER_REV_LIMITER_MIN_VALUE = 0;
    public static string DEFAULT_PLAYER_NAME_PREFIX = "Player";
    /// <summary>
    /// Anchored at both ends; accepts 3 to 30 characters, each an ASCII letter, digit, hyphen,
    /// underscore or space. For example, "ab" fails.
    /// </summary>
    public static string PATTERN_PLAYER_NAME = "^[-a-zA-Z0-9_ ]{3,30}$";
    public static string PATTERN_PLAYER_CAR_NAME = "^[-a-zA-Z0-9_ ]{3,30}$";
    public static string PATTERN_PLAYER_EMAIL = "^([0-9a-zA-Z](?>[-.\\w]*[0-9a-zA-Z])*@(?>[0-9a-zA-Z][-\\w]*[0-9a-zA-Z]\\.)+[a-zA-Z]{2,9})$";
    public static int OVER_REV_LIMITER_MAX_VALUE = 20;
    public static int GEARBOX_TUNING_FINAL_DRIVE_MIN_VALUE = 1000;
    public static int GEARBOX_TUNING_FINAL_DRIVE_MAX_VALUE = 5000;
    public static int GEARBOX_TUNING_GEAR_MIN_VALUE = 400;
    public static int GEARBOX_TUNING_GEAR_MAX_VALUE = 5000;
  }

}
