using EVTELIX;

// A career message the player must go through before racing on (CareerManager.ForceMessages shows the first due one).
public interface ForcedCareerMessage
{
    bool ShouldForce(Settings settings);

    void Force(Settings settings, CareerManager careerManager);
}
