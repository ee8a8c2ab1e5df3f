/*
 * Fills the run statistics panel with acceleration times, top speed, three split times and
 * reaction time. Each value gets two decimals and a unit label. A negative value marks a missing
 * reading and shows N/A at the small scale. The big scale applies only when the caller flags a
 * value and the value exists. The three split labels are named after checkpoints chosen by race
 * distance.
 */
using UnityEngine;

public class ScreenRaceResultsPlayerStats : MonoBehaviour
{
	/// <summary>
	/// ScaleBig marks values the caller flags; every other value, including a missing one, uses
	/// ScaleSmall.
	/// </summary>
	private static readonly Vector3 ScaleSmall = new Vector3(40, 40, 1);
	private static readonly Vector3 ScaleBig = new Vector3(55, 55, 1);

	public void Init(float time60, bool isTime60Big,
		float time100, bool isTime100Big,
		float topSpeed, bool isTopSpeedBig,
		float time18, bool isTime18Big,
		float time14, bool isTime14Big,
		float time12, bool isTime12Big,
		float reactionTime, bool isReactionTimeBig,
		EVTELIX.Network.Thrift.Model.Distance distance
		)
	{
		// Name keys get a -metric suffix when metric units are on, so both key variants must exist
		// in the localization.
		this.labelTime60Name.text = Localization.instance.Get("carAccelerationTime" + (Options.IsMetric ? "-metric" : string.Empty));

		this.labelTime100Name.text = Localization.instance.Get("carAccelerationTime100" + (Options.IsMetric ? "-metric" : string.Empty));

		// Example: time60 of 4.567 shows 4.57 followed by the localized seconds label, while -1
		// shows N/A.
		this.labelTime60.text = time60 >= 0 ? time60.ToString("0.00") + " " + Localization.instance.Get("labelSEC") : "N/A";
		this.labelTime60.transform.localScale = (isTime60Big && time60 >= 0) ? ScaleBig : ScaleSmall;

		this.labelTime100.text = time100 >= 0 ? time100.ToString("0.00") + " " + Localization.instance.Get("labelSEC") : "N/A";
		this.labelTime100.transform.localScale = (isTime100Big && time100 >= 0) ? ScaleBig : ScaleSmall;

		// Options.IsMetric changes only the unit label. The number is shown as passed in, so the
		// caller must supply it in the matching unit.
		this.labelTopSpeed.text = topSpeed >= 0 ? topSpeed.ToString("0.00") + (Options.IsMetric ? " " + Localization.instance.Get("labelKMH") : " " + Localization.instance.Get("labelMPH")) : "N/A";
		this.labelTopSpeed.transform.localScale = (isTopSpeedBig && topSpeed >= 0) ? ScaleBig : ScaleSmall;

		// The split names depend on race distance: a 1/4 race shows 60ft, 330ft and 1/8, and a 1/8
		// race shows 60ft, 165ft and 330ft. Any distance without a case, DISTANCE_0 included,
		// falls to default, which uses 60ft, 1/4 and 1/2.
		switch (distance)
		{
			default:
				// These labels are localized by the enum member name, so the keys must match names
				// such as DISTANCE_60FT.
				this.labelTime18Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString());
				this.labelTime14Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4.ToString());
				this.labelTime12Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2.ToString());
				break;
			case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2:
				this.labelTime18Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString());
				this.labelTime14Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8.ToString());
				this.labelTime12Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4.ToString());
				break;
			case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4:
				this.labelTime18Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString());
				this.labelTime14Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_330FT.ToString());
				this.labelTime12Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8.ToString());
				break;
			case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8:
				this.labelTime18Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString());
				this.labelTime14Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_165FT.ToString());
				this.labelTime12Name.text = Localization.instance.Get(EVTELIX.Network.Thrift.Model.Distance.DISTANCE_330FT.ToString());
				break;
		}

		// The field names suggest 1/8, 1/4 and 1/2, but the values appear under whatever names the
		// switch chose. Callers must pass the three splits in the order of those checkpoints.
		this.labelTime18.text = time18 >= 0 ? time18.ToString("0.00") + " " + Localization.instance.Get("labelSEC") : "N/A";
		this.labelTime18.transform.localScale = (isTime18Big && time18 >= 0) ? ScaleBig : ScaleSmall;

		this.labelTime14.text = time14 >= 0 ? time14.ToString("0.00") + " " + Localization.instance.Get("labelSEC") : "N/A";
		this.labelTime14.transform.localScale = (isTime14Big && time14 >= 0) ? ScaleBig : ScaleSmall;

		this.labelTime12.text = time12 >= 0 ? time12.ToString("0.00") + " " + Localization.instance.Get("labelSEC") : "N/A";
		this.labelTime12.transform.localScale = (isTime12Big && time12 >= 0) ? ScaleBig : ScaleSmall;


		this.labelReactionTime.text = reactionTime >= 0 ? reactionTime.ToString("0.00") + " " + Localization.instance.Get("labelSEC") : "N/A";
		this.labelReactionTime.transform.localScale = (isReactionTimeBig && reactionTime >= 0) ? ScaleBig : ScaleSmall;
	}

	[SerializeField]
	private UILabel labelTime60;

	[SerializeField]
	private UILabel labelTime60Name;

	[SerializeField]
	private UILabel labelTime100;

	[SerializeField]
	private UILabel labelTime100Name;

	[SerializeField]
	private UILabel labelTopSpeed;


	[SerializeField]
	private UILabel labelTime18Name;

	[SerializeField]
	private UILabel labelTime18;

	[SerializeField]
	private UILabel labelTime14Name;

	[SerializeField]
	private UILabel labelTime14;

	[SerializeField]
	private UILabel labelTime12Name;

	[SerializeField]
	private UILabel labelTime12;

	[SerializeField]
	private UILabel labelReactionTime;

}
