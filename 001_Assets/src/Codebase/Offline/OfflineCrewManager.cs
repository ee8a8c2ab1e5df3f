// Offline the crew's requests go to OfflineClient (the registered Client), which answers them from the local profile;
// refusals (not enough funds) still reach the player through the ErrorHandler as online.
public class OfflineCrewManager : CrewManager
{
}
