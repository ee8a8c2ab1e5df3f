/*
 * Runs a two-step tutorial while the current car has exactly one event and that event is still
 * ASSIGNED. The first Force call shows the welcome message. The start-career message appears on a
 * later call, only after the welcome has closed and only in the Map scene, and then highlights the
 * CAREER button.
 */
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ForcedTutorial : ForcedCareerMessage
{
    private bool welcomeMessageShown;
    private bool startCareerMessageShown;

    public bool ShouldForce(Settings settings)
    {
        var events = settings.Profile.PlayerCars.CurrentCar.Events;
        return events.Count == 1 && events.First().State == EventState.ASSIGNED;
    }

    public void Force(Settings settings, CareerManager careerManager)
    {
        if (!welcomeMessageShown)
        {
            welcomeMessageShown = true;
            // Returning here keeps each call to at most one message.
            careerManager.CareerMessage("welcome", () => { startCareerMessageShown = true; });
            return;
        }

        if (!startCareerMessageShown)
        {
            if (Application.loadedLevelName == "Map")
            {
                startCareerMessageShown = true;
                careerManager.CareerMessage("startCareer", () => { GameObject.Find("CAREER").AddComponent<ButtonHighlighter>(); });
            }
        }
    }
}
