/*
 * Decides whether a player in career stage 6 or lower must be pushed to buy a car. This happens
 * when the current car's first career event has class and tier restrictions and no owned car
 * matches any of them. Force then shows a career message keyed by the stage, unless the Shop scene
 * is already loaded.
 */
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class ForcedCarPurchase : ForcedCareerMessage
{
    public bool ShouldForce(Settings settings)
    {
        var gameEvent = (from e in settings.Profile.PlayerCars.CurrentCar.Events where e.Type == EventType.CAREER select e).FirstOrDefault();

        if (gameEvent != null)
        {
            if (gameEvent.CarClassTierRestrictions != null)
            {
                if (settings.Profile.CareerStage <= 6)
                {
                    // An owned car with a null StockCar counts as a match, so its presence stops
                    // the purchase from being forced.
                    return !Enumerable.Any(gameEvent.CarClassTierRestrictions, k => Enumerable.Any(settings.Profile.PlayerCars, c => c.StockCar == null || (c.Tier == k.Tier && c.Class == k.CarClass)));
                }
            }
        }

        return false;
    }

    public void Force(Settings settings, CareerManager careerManager)
    {
        if (UnityEngine.Application.loadedLevelName != "Shop")
        {
            Initializer.RunOnPrefabsLoaded(() => careerManager.CareerMessage(settings.Profile.CareerStage + "-forcedCarPurchase", null));
        }
    }
}
