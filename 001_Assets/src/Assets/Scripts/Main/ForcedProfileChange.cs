/*
 * Forces the profile-change career message when the password or the username is unset and the
 * current car's first career event has reached race index 9 or later. A missing career event never
 * forces it.
 */
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class ForcedProfileChange : ForcedCareerMessage
{
    public bool ShouldForce(Settings settings)
    {
        if (!settings.Profile.PasswordSet || !settings.Profile.IsUsernameSet)
        {
            var gameEvent = (from e in settings.Profile.PlayerCars.CurrentCar.Events where e.Type == EventType.CAREER select e).FirstOrDefault();
            return gameEvent != null && gameEvent.Race >= 9;
        }
        return false;
    }

    public void Force(Settings settings, CareerManager careerManager)
    {
        Initializer.RunOnPrefabsLoaded(() => careerManager.CareerMessage("1-9-forcedProfileChange", null));
    }
}
