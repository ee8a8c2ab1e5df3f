/*
 * Crew specialities in the Thrift model, with the explicit values 0 to 3.
 */
namespace EVTELIX.Network.Thrift.Model
{
  public enum CrewSpeciality
  {
    PROMOTER = 0,
    MANAGER = 1,
    MECHANIC = 2,
    RACER = 3,
  }
}
