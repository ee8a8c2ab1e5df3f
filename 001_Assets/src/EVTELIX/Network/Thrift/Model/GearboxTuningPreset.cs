/*
 * Gearbox tuning presets in the Thrift model, numbered 0 to 7, with A before B for each suffix.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum GearboxTuningPreset
  {
    A_1_8 = 0,
    B_1_8 = 1,
    A_1_4 = 2,
    B_1_4 = 3,
    A_1_2 = 4,
    B_1_2 = 5,
    A_1 = 6,
    B_1 = 7,
  }
}
