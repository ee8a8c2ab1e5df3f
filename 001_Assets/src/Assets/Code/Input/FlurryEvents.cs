/*
 * Defines the analytics event names and sends the race-finished events to Flurry.
 * SendFlurryEventFinishedRace picks the event name from the game event's type and attaches
 * parameters as "key:value" strings. Career and racing-set races can also log a second event,
 * whose name is a template with {N} filled in. GetCashGroup turns a cash amount into a range
 * label. All logging goes through the FlurryAnalytics instance supplied by [Inject].
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class FlurryEvents : InjectTarget
{
    [Inject]
    private FlurryAnalytics flurryAnalytics;

    /// <summary>
    /// These are mutable static fields, not constants. The Shown_* field names drop the
    /// "ScreenShown_" prefix that their values carry, so search by value when matching dashboard
    /// names. Values containing {N} are templates that must be filled with Replace before logging.
    /// </summary>
    public static string
            Platform_Name                               = "Platform_Name",
            Premium_Pack_Buyed                          = "Premium_Pack_Buyed",
            NewUser_FirstCar                            = "NewUser_FirstCar",
            User_Bought_New_Car                         = "User_Bought_New_Car",
            Shown_MainMenu                              = "ScreenShown_MainMenu",
            Shown_Garage                                = "ScreenShown_Garage",
            Shown_WorldMap                              = "ScreenShown_WorldMap",
            Shown_Leaderboards                          = "ScreenShown_Leaderboards",
            Shown_Upgrade                               = "ScreenShown_Upgrade",
            Shown_Customization_Main                    = "ScreenShown_Customization_Main",
            Shown_Customization_StockPaint              = "ScreenShown_Customization_StockPaint",
            Shown_Customization_CustomPaint             = "ScreenShown_Customization_CustomPaint",
            Shown_Customization_Decals                  = "ScreenShown_Customization_Decals",
            Shown_Customization_Rims                    = "ScreenShown_Customization_Rims",
            Shown_Customization_Tint                    = "ScreenShown_Customization_Tint",
            Car_Customized                              = "Car_Customized",
            Support_Mail_Sent                           = "Support_Mail_Sent",
            Race_Start                                  = "Race_Start",
            Race_Finished_Training                      = "Race_Finished_Training",
            Race_Finished_Career                        = "Race_Finished_Career",
            Race_Finished_F2F                           = "Race_Finished_F2F",
            Race_Finished_Drivers_Battle                = "Race_Finished_Drivers_Battle",
            Race_Finished_Bet_Race                      = "Race_Finished_Bet_Race",
            Race_Finished_Racing_Set                    = "Race_Finished_Racing_Set",
            Race_Finished_Racing_Set_Win_N              = "Race_Finished_Racing_Set_Win_{N}",
            Race_Finished_Tournament                    = "Race_Finished_Tournament",
            Race_Finished_Rating_Ladder                 = "Race_Finished_Rating_Ladder",
            Career_Passed_Class_N                       = "Career_Passed_Class_{N}",
            Clan_Selected                               = "Clan_Selected",
            Clan_Selected_N                             = "Clan_Selected_{N}",
            Car_Upgraded_First_Time                     = "Car_Upgraded_First_Time";

    /// <summary>
    /// Upper bounds are inclusive and checked in ascending order, so the first match wins. For
    /// example, 150 gives "101-200", exactly 1000 gives "801-1.000", and any value of 0 or below
    /// gives "0". Labels use dots as thousands separators, and everything above 2,000,000 falls
    /// into the last label.
    /// </summary>
    public string GetCashGroup(int cash)
    {
       if(cash <= 0) return "0"; if(cash <= 100) return "0-100"; if(cash <= 200) return "101-200";  if(cash <= 400) return "201-400"; if(cash <= 600) return "401-600";
       if(cash <= 800) return "601-800";  if(cash <= 1000) return "801-1.000"; if(cash <= 1500) return "1.001-1.500"; if(cash <= 2000) return "1.501-2.000"; if(cash <= 5000) return "2.001-5.000";
       if(cash <= 10000) return "5.001-10.000";  if(cash <= 50000) return "10.001-50.000";
       if(cash <= 100000) return "50.001-100.000"; if(cash <= 500000) return "100.001-500.000";
       if(cash <= 2000000) return "500.001-2.000.000";  return "2.000.001-999.999.999";
    }

    public void SendFlurryEventFinishedRace(GameEvent gameEvent, float reactionTime, bool isWin, EVTELIX.PlayerCars.PlayerCar playerCar, int careerStage)
    {
        switch(gameEvent.Type)
        {
            case EventType.TRAINING:
                // Training races log only the career stage, without result or car details.
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Training, new [] {"careerStage:" + careerStage}, false);
            break;
            case EventType.CAREER:
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Career, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName, "raceNumber:" + gameEvent.Race}, false);
                // Race is treated as zero-based: with RaceCount 10 this fires when Race is 9,
                // whether the race was won or lost.
                if(gameEvent.Race + 1 == gameEvent.RaceCount)
                {
                    // The class name comes from localization, so the resulting event name depends
                    // on the player's current language.
                    flurryAnalytics.LogEvent(FlurryEvents.Career_Passed_Class_N.Replace("{N}",Localization.instance.Get("CarClass_" + playerCar.ClassId)), new [] {"carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName}, false);
                }
            break;
            case EventType.F2F:
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_F2F, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName}, false);
            break;
            case EventType.BATTLE:
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Drivers_Battle, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName, "raceNumber:" + gameEvent.Race}, false);
            break;
            case EventType.BET_RACE:
                // Bet races swap the race number for the bet amount.
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Bet_Race, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName, "bet:" + gameEvent.RaceBet}, false);
            break;
            case EventType.RACE_SET:
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Racing_Set, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName, "raceNumber:" + gameEvent.Race}, false);
                // The win event uses the raw Race value without adding one, so Race 2 logs
                // "Race_Finished_Racing_Set_Win_2".
                if(isWin)
                {
                    flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Racing_Set_Win_N.Replace("{N}", gameEvent.Race.ToString()), new [] {"careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName}, false);
                }
            break;
            case EventType.TOURNAMENT:
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Tournament, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName, "raceNumber:" + gameEvent.Race}, false);
            break;
            case EventType.RATING_LADDER:
                flurryAnalytics.LogEvent(FlurryEvents.Race_Finished_Rating_Ladder, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName}, false);
            break;
            default:
                // Any other type gets a name built from the enum value's ToString, so adding an
                // EventType produces new event names without code changes here.
                flurryAnalytics.LogEvent("Race_Finished_REST_" + gameEvent.Type, new [] {"result:" + (isWin ? "win" : "lose"), "careerStage:" + careerStage, "carAssetName:" + playerCar.AssetName, "carModelName:" + playerCar.ModelName}, false);
            break;
        }
    }
}
