/*
 * From career stage 2 onward, a profile that is not in a clan gets the clan-join career message
 * once prefabs have loaded.
 */
using EVTELIX;

public class ForcedClanJoin : ForcedCareerMessage
{
    public bool ShouldForce(Settings settings)
    {
        return settings.Profile.CareerStage >= 2 && !settings.Profile.IsClanMember;
    }

    public void Force(Settings settings, CareerManager careerManager)
    {
        Initializer.RunOnPrefabsLoaded(() => careerManager.CareerMessage("2-10-forcedClanJoin", null));
    }
}
