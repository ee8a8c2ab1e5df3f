/*
 * Renders a clan race standing as one column per clan, sized by points, plus the player's own clan
 * points and the time left. If SetFinalStats runs before Start, Start draws those finished-race
 * stats at once and swaps the timer panel for the final award panel. Otherwise it requests live
 * stats from the client with Init as the success callback. Back closes the screen in final mode
 * and changes screens in live mode.
 */
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Extensions;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ClanRaceStandingScreen : MonoBehaviour
{
    [Inject]
    private global::EVTELIX.Settings settings;

    [Inject]
    private GameEventManager gameEventManager;

    [Inject]
    private global::EVTELIX.Network.Client client;

    [Inject]
    private ErrorHandler errorHandler;

    [SerializeField]
    private List<ClanStatistics> clanStatPanels;

    [SerializeField]
    private UILabel currentClanPoints;

    [SerializeField]
    private GameObject timeLeftPanel;

    [SerializeField]
    private UILabel timeLeft;

    [SerializeField]
    private GameObject finalStatsPanel;

    [SerializeField]
    private UILabel finalStatsClanPoints;

    [SerializeField]
    private UILabel finalStatsAward;

    private ClanRaceStats finalStats = null;
    private ClanMemberStats finalMemberStats;

    /// <summary>
    /// Only takes effect if called before Start, because Start reads these fields once to pick its
    /// mode.
    /// </summary>
    public void SetFinalStats(ClanRaceStats fStats, ClanMemberStats fMemberStats)
    {
        this.finalStats = fStats;
        this.finalMemberStats = fMemberStats;
    }

    private void Start()
    {
        DependencyInjector.Inject(this);

        if (finalStats == null)
        {
            errorHandler.Execute(delegate(System.Action<System.Exception> onError)
            {
                // Prefers the current car's clan face-to-face event and falls back to the event
                // manager's current event; if neither exists, no request is made and Init never
                // runs.
                GameEvent gameEvent = settings.Profile.PlayerCars.CurrentCar.Events.FirstOrDefault(p => p.Type == EVTELIX.Network.Thrift.Model.EventType.CLAN_F2F);
                if (gameEvent == null)
                {
                    gameEvent = gameEventManager.CurrentEvent;
                }

                if (gameEvent != null)
                {
                    client.GetClanStats(gameEvent.Id, Init, onError);
                }
            });
        }
        else
        {
            Init(finalStats);
            this.timeLeftPanel.SetActive(false);
            this.finalStatsPanel.SetActive(true);
            // A missing member record shows a zero award and zero points.
            this.finalStatsAward.text = "$ " + (this.finalMemberStats == null ? 0 : this.finalMemberStats.FundsAward);
            this.finalStatsClanPoints.text = this.finalMemberStats == null ? "0" : this.finalMemberStats.ClanPoints.ToString("0");
        }
    }

    private void Init(ClanRaceStats stats)
    {
        // The highest score sets column height and the total sets the percentage, so both are
        // gathered in one pass; with no clan stats both stay zero.
        long pointsMax = 0;
        long pointsTotal = 0;

        if (stats.ClanStats != null)
        {
            foreach (ClanStats clanStat in stats.ClanStats)
            {
                pointsTotal += clanStat.ClanPoints;
                if (pointsMax < clanStat.ClanPoints)
                {
                    pointsMax = clanStat.ClanPoints;
                }
            }
        }

        clanStatPanels.Each(
            (p, i) =>
            {
                // The panel's list index is used as the clan id; a clan absent from the stats gets
                // a default-constructed entry so its panel is still drawn.
                var clanStats = stats.ClanStats != null
                    ? stats.ClanStats.FirstOrDefault(c => c.ClanId == i)
                    : null;

                if (clanStats == null)
                {
                    clanStats = new ClanStats();
                }

                InitClan(p, clanStats, pointsMax, pointsTotal);
                p.selectionFX.SetActive(i == settings.Profile.Clan);
            });

        currentClanPoints.text = settings.Profile.PlayerCars.CurrentCar.EarnedClanPoints.ToString("0");
        timeLeft.text = Localization.instance.Get("clanEventTileLeft") + " " + FormatTime(stats.TimeLeftMinutes);
        UIScreenStaticManager.HideLoadingScreen();
    }

    private void InitClan(ClanStatistics panel, ClanStats stats, long pointsMax, long pointsTotal)
    {
        // Height is measured against the leading clan and the percentage against the sum of all
        // clans; the zero checks avoid dividing by zero. Example: 300 points with a maximum of 600
        // and a total of 1000 give ratio 0.5, height 295, label y 109 and "30%".
        float ratio = 0;
        if (pointsMax > 0)
        {
            ratio = MathfUtils.DoubleToFloat(MathfUtils.Clamp01((double)stats.ClanPoints / (double)pointsMax));
        }

        float fraction = 0;
        if (pointsTotal > 0)
        {
            fraction = MathfUtils.DoubleToFloat(MathfUtils.Clamp01((double)stats.ClanPoints / (double)pointsTotal));
        }

        float scaleY = 150 + 290 * ratio;
        panel.column.localScale = new Vector3(180, scaleY, 1f);
        panel.labelPercent.text = (100 * fraction).ToString("#0.#") + "%";
        panel.labelPercent.transform.localPosition = new Vector3(0, scaleY - 186, -2);
        // The coefficient is a percent bonus shown as a multiplier: 25 gives "x1.25" and 0 gives
        // "x1".
        panel.labelClanPointsCoefficient.text = "x" + (1 + stats.Coefficient / 100f).ToString("#.##");

        if (panel.labelClanPointsCoefficient.transform.localScale.x > 50)
        {
            panel.labelClanPointsCoefficient.transform.localScale = new Vector3(50, 50, 1);
        }
    }

    private string FormatTime(int minutes)
    {
        // Splits minutes into days, hours and minutes: 1505 gives "1d:01:05".
        int days = minutes / (24 * 60);
        int hours = (minutes % (24 * 60)) / 60;
        int mins = minutes % 60;

        return days + "d:" + hours.ToString("00") + ":" + mins.ToString("00");
    }

    private void Back()
    {
        if (finalStats != null)
        {
            GetComponent<UIScreen>().Deactivate();
            return;
        }

        // In live mode the target screen depends on whether the Map level is loaded.
        bool inRace = Application.loadedLevelName.Equals("Map");
        UIScreenStaticManager.ChangeScreen(gameObject, inRace ? "Popup-EventDetails-ClanRace" : "Screen-RaceResults");
    }
}
