/*
 * Holds the timing results of one tuning test race against an opponent game: the 0-60 and 0-100
 * times, the top speed and a time for each of nine distances, with -1 marking a missing value. A
 * record is built in one of three ways: from explicit values, from player statistics, or from a
 * binary stream. GetBinaryData writes the fields in the same order that the stream constructor
 * reads them, so the two must change together.
 */
using System.Collections.Generic;
using System.IO;

using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;


namespace  EVTELIX {
public class TuningTestRaceData : IBinarySerializable
{
	public readonly OpponentGame opponentGame;

	/// <summary>
	/// Keyed by distance. The explicit-value and stream constructors always fill all nine keys, but
	/// the statistics constructor adds only the distances present in its data, so read values
	/// through GetTime rather than indexing directly.
	/// </summary>
	public readonly Dictionary<Distance, float> times;
	public readonly float time60 = -1;
	public readonly float time100 = -1;
	public readonly float topSpeed = -1;

	/// <summary>
	/// Every omitted argument defaults to -1, and each distance gets a key even when its value is
	/// -1.
	/// </summary>
	public TuningTestRaceData(OpponentGame opponentGame_, 
		float time60_ = -1, 
		float time100_ = -1, 
		float topSpeed_ = -1, 
		float timeDistance_1_ = -1, 
		float timeDistance_1_2_ = -1, 
		float timeDistance_1_4_ = -1, 
		float timeDistance_1_8_ = -1, 
		float timeDistance_60FT_ = -1, 
		float timeDistance_85FT_ = -1, 
		float timeDistance_165FT_ = -1, 
		float timeDistance_330FT_ = -1, 
		float timeDistance_1000FT_ = -1)
	{
		opponentGame 	= opponentGame_;

		time60 			= time60_;
		time100 		= time100_;
		topSpeed 		= topSpeed_; 
		times			= new Dictionary<Distance, float>();
		times.Add(Distance.DISTANCE_1, 		timeDistance_1_);
		times.Add(Distance.DISTANCE_1_2, 	timeDistance_1_2_);
		times.Add(Distance.DISTANCE_1_4, 	timeDistance_1_4_);
		times.Add(Distance.DISTANCE_1_8, 	timeDistance_1_8_);
		times.Add(Distance.DISTANCE_60FT, 	timeDistance_60FT_);
		times.Add(Distance.DISTANCE_85FT, 	timeDistance_85FT_);
		times.Add(Distance.DISTANCE_165FT, 	timeDistance_165FT_);
		times.Add(Distance.DISTANCE_330FT, 	timeDistance_330FT_);
		times.Add(Distance.DISTANCE_1000FT, timeDistance_1000FT_);

	}


	/// <summary>
	/// Copies the three summary values as given, then looks up each distance in DistanceData by the
	/// enum member's name string, for example DISTANCE_1_4.ToString(). A distance absent from that
	/// data gets no key at all, rather than -1.
	/// </summary>
	public TuningTestRaceData(OpponentGame opponentGame_, FullPlayerStatistics statistics)
	{
		opponentGame 	= opponentGame_;

		time60 			= statistics.Time60;
		time100 		= statistics.Time100;
		topSpeed 		= statistics.TopSpeed; 

		times			= new Dictionary<Distance, float>();
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_1.ToString()))
			times.Add(Distance.DISTANCE_1, statistics.DistanceData[Distance.DISTANCE_1.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_1_2.ToString()))
			times.Add(Distance.DISTANCE_1_2, statistics.DistanceData[Distance.DISTANCE_1_2.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_1_4.ToString()))
			times.Add(Distance.DISTANCE_1_4, statistics.DistanceData[Distance.DISTANCE_1_4.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_1_8.ToString()))
			times.Add(Distance.DISTANCE_1_8, statistics.DistanceData[Distance.DISTANCE_1_8.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_60FT.ToString()))
			times.Add(Distance.DISTANCE_60FT, statistics.DistanceData[Distance.DISTANCE_60FT.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_85FT.ToString()))
			times.Add(Distance.DISTANCE_85FT, statistics.DistanceData[Distance.DISTANCE_85FT.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_165FT.ToString()))
			times.Add(Distance.DISTANCE_165FT, statistics.DistanceData[Distance.DISTANCE_165FT.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_330FT.ToString()))
			times.Add(Distance.DISTANCE_330FT, statistics.DistanceData[Distance.DISTANCE_330FT.ToString()].time);
		if (statistics.DistanceData.ContainsKey(Distance.DISTANCE_1000FT.ToString()))
			times.Add(Distance.DISTANCE_1000FT, statistics.DistanceData[Distance.DISTANCE_1000FT.ToString()].time);
	}

	/// <summary>
	/// Reads the opponent game first, then twelve 32-bit fixed-point values converted by
	/// Upgrades.FromFixedFloat: time60, time100, top speed, and then the nine distances in the
	/// order GetBinaryData writes them. Reordering either side shifts every later value into the
	/// wrong field.
	/// </summary>
	public TuningTestRaceData(BinaryReader reader)
	{
		opponentGame 	= reader.ReadThrift<OpponentGame>();
		time60 			= Upgrades.FromFixedFloat(reader.ReadInt32());
		time100 		= Upgrades.FromFixedFloat(reader.ReadInt32());
		topSpeed 		= Upgrades.FromFixedFloat(reader.ReadInt32());
		times 			= new Dictionary<Distance, float>();
		times.Add(Distance.DISTANCE_1, 		Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_1_2, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_1_4, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_1_8, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_60FT, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_85FT, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_165FT, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_330FT, 	Upgrades.FromFixedFloat(reader.ReadInt32()));
		times.Add(Distance.DISTANCE_1000FT, Upgrades.FromFixedFloat(reader.ReadInt32()));
	}

	/// <summary>
	/// Returns -1 for a distance with no key, which matches the default used for missing values
	/// elsewhere.
	/// </summary>
	public float GetTime(Distance distance){
		if (times.ContainsKey(distance)) 
			return times[distance];
		return -1;
	}

	/// <summary>
	/// Goes through GetTime rather than the dictionary, so that distances missing from a
	/// statistics-built record are written as the fixed-point form of -1. This keeps the stream at
	/// the thrift record plus exactly twelve Int32 values.
	/// </summary>
	public void GetBinaryData (BinaryWriter writer){
		writer.WriteThrift(opponentGame);
		writer.Write(Upgrades.ToFixedFloat(time60));
		writer.Write(Upgrades.ToFixedFloat(time100));
		writer.Write(Upgrades.ToFixedFloat(topSpeed));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_1)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_1_2)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_1_4)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_1_8)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_60FT)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_85FT)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_165FT)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_330FT)));
		writer.Write(Upgrades.ToFixedFloat(GetTime(Distance.DISTANCE_1000FT)));
	}

}
}
