/*
 * GPU families in the Thrift model, numbered 0 to 4, with GENERIC as 0.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum GpuFamily
  {
    GENERIC = 0,
    ADRENO = 1,
    TEGRA = 2,
    MALI = 3,
    POWERVR = 4,
  }
}
