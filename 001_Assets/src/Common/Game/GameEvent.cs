/*
 * Wraps a Thrift Event and exposes its fields as properties. Per-race values such as stage pay,
 * track and consumables are picked by the current Race index. Serialization writes a zero byte
 * followed by the Thrift data. The object also caches a race-prepare response together with the
 * time it was stored, and treats it as valid for five minutes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using Thrift.Collections;
using EVTELIX;

public class GameEvent : IBinarySerializable
{
    private Event event_;

    public GameEvent(Event ev)
    {
        event_ = ev;
    }

    public GameEvent(BinaryReader reader)
    {
        // Reads and discards the leading byte that GetBinaryData writes, which keeps both formats
        // in step.
        reader.ReadByte();
        event_ = Serialization.ReadThrift<Event>(reader);
    }

    public void GetBinaryData(BinaryWriter writer)
    {
        writer.Write((Byte)0);
        Serialization.WriteThrift(writer, event_);
    }

    internal void Update(Event ev)
    {
        Debug.Assert(ev != null);
        event_ = ev;
    }

    public int Id { get { return event_.Id; }}
    public string Name { get { return event_.Name; } }
    public string Description { get { return event_.Description; } }
    public EventType Type { get { return event_.Type; } }

    public float DistanceValue { get {return DistanceUtils.ToValue(Distance); } }

    public Distance Distance { get { return event_.Distance; } set { event_.Distance = value; } }
    public string DistanceString { get { return ToString(Distance); } }

    public static string ToString(Distance d)
    {
        return Localization.instance.Get(d.ToString());
    }

    /// <summary>
    /// Race is zero-based for display, so Race 2 with RaceCount 5 shows "3/5".
    /// </summary>
    public string RaceCountString { get { return (event_.Race + 1) + "/" + event_.RaceCount; } }

    public int RaceCount { get { return event_.RaceCount; } internal set { event_.RaceCount = value; } }
    public int Race { get { return event_.Race; } set { event_.Race = value; } }

    /// <summary>
    /// An event with at most one race always counts as last; otherwise it is last once Race reaches
    /// RaceCount, so with RaceCount 3, Race 3 is true and Race 2 is false.
    /// </summary>
    public bool IsLastRace()
    {
        if (this.RaceCount > 1)
        {
            return this.Race >= this.RaceCount;
        }
        return true;
    }
        

    public EventState State { get { return event_.State; } set { event_.State = value; } }

    public bool IsRaceable { get { return State == EventState.ASSIGNED || State == EventState.STARTED; } }

    public bool ContainsLossCount { get { return event_.__isset.lossCount; } }
    public int LossCount { get { return event_.LossCount; } }
    public int Loss { get { return event_.Loss; } }

    /// <summary>
    /// Returns false when the server did not set the flag.
    /// </summary>
    public bool AssignedByPromoter { get { return event_.__isset.assignedByPromoter ? event_.AssignedByPromoter : false; } }

    public bool IsReactionEnabled { get { return event_.IsReactionEnabled; } }
    public bool IsUnderground { get { return event_.IsUnderground; } }

    public bool UseOpponentCar { get { return event_.UseOpponentCar; } }

    /// <summary>
    /// Cost of the current stage, indexed by Race; a missing list or an index past its end gives 0.
    /// </summary>
    private int StagePay 
    {
        get 
        {
            if (event_.StageCosts != null && Race < event_.StageCosts.Count) 
            {
                return event_.StageCosts[Race];
            }
            
            return 0;
        }
    }
    
    public Dictionary<Consumable, int> Consumables
    {
        get
        {
            Dictionary<Consumable, int> consumables;
            // Copying the stage map keeps the merge below from changing the event's own
            // dictionary.
            if (event_.__isset.stageConsumableAwards && event_.StageConsumableAwards.ContainsKey(Race))
            {
                consumables = new Dictionary<Consumable, int>(event_.StageConsumableAwards[Race]);
            }
            else
            {
                consumables = new Dictionary<Consumable, int>();
            }

            // The final award is added only once Race has reached RaceCount, and matching keys are
            // summed: stage {A:2} plus final {A:1, B:3} gives {A:3, B:3}.
            if (Race >= RaceCount && event_.__isset.consumableAward)
            {
                foreach (var add in event_.ConsumableAward)
                {
                    if (consumables.ContainsKey(add.Key))
                    {
                        consumables[add.Key] = consumables[add.Key] + add.Value;
                    }
                    else
                    {
                        consumables.Add(add.Key, add.Value);
                    }
                }
            }

            return consumables;
        }
    }

    /// <summary>
    /// The base race cost plus the current stage's cost.
    /// </summary>
    public int RaceBet { get { return event_.RaceCost + StagePay; } }

    private RacePrepareResponse racePrepareResponse;
    private DateTime? racePrepareTime;

    /// <summary>
    /// Valid only for a non-null response stored less than five minutes ago by local clock; setting
    /// null also stamps the time but stays invalid.
    /// </summary>
    public bool IsRacePrepareResponseValid()
    {
        if (racePrepareResponse != null)
        {
            var now = DateTime.Now;
            return (now - racePrepareTime.Value).TotalMinutes < 5;
        }
        return false;
    }

    public RacePrepareResponse RacePrepareResponse
    {
        get 
        {
            return racePrepareResponse;
        } 
        set 
        {
            racePrepareResponse = value;
            racePrepareTime = DateTime.Now; 
        }
    }

    public THashSet<CarClassTierKey> CarClassTierRestrictions
    {
        get
        {
            return event_.CarClassTierRestrictions;
        }
        set
        {
            event_.CarClassTierRestrictions = value;
        }
    }

    /// <summary>
    /// Uses the same Race indexing as StagePay, with 0 when there is no track for the stage.
    /// </summary>
    public int RaceTrackId
    {
        get
        {
            if (event_.RaceTrackIds != null && Race < event_.RaceTrackIds.Count)
            {
                return event_.RaceTrackIds[Race];
            }

            return 0;
        }
    }

    override public string ToString()
    {
        return event_.ToString();
    }
}
