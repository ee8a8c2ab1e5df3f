/*
 * Holds shared lookup tables that map consumables and crew specialities to integer price ids, plus
 * a few standalone price ids and two fixed-point scale factors. The static constructor fills the
 * three dictionaries once, before any member of the class is first used, so readers see them
 * already populated. Each table is a plain mutable Dictionary shared by every caller.
 */
namespace EVTELIX.Network.Thrift.Model {
	using global::System;
	using global::System.Collections.Generic;
	using global::Thrift; 
	using global::System.Linq;
	using global::System.IO;
	using global::System.Text; 

	public static class network_commonConstants {

		/// <summary>
		/// Two scale factors, 100000 and 1000. Dividing an integer by one of them gives five or
		/// three decimal places, e.g. 1234 / 1000 = 1.234.
		/// </summary>
		public static double FIXED_FLOAT_HIGH_PRECISION = 100000;
		public static double FIXED_FLOAT_PRECISION = 1000;
		 //CONSUMABLE:price id
		public static Dictionary<global::EVTELIX.Network.Thrift.Model.Consumable, int > CONSUMABLE_PRICELIST = new Dictionary<global::EVTELIX.Network.Thrift.Model.Consumable, int> ();
		 //CONSUMABLE:price id
		public static Dictionary<global::EVTELIX.Network.Thrift.Model.Consumable, int > CONSUMABLE_SALE_PRICELIST = new Dictionary<global::EVTELIX.Network.Thrift.Model.Consumable, int> ();
		 
		/// <summary>
		/// Maps the four crew specialities to ids 2001 through 2004. A speciality not listed has no
		/// entry, so indexing with it throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<global::EVTELIX.Network.Thrift.Model.CrewSpeciality, int > CREW_AWAKE_PRICELIST = new Dictionary<global::EVTELIX.Network.Thrift.Model.CrewSpeciality, int> ();  
		 
		/// <summary>
		/// The crew manager ids run 2100 to 2102 and the inventory slot id is 2200. These sit
		/// outside the 2001–2004 and 3001–3018 ranges used by the dictionaries.
		/// </summary>
		public static int CREW_MANAGER_10_RACES_PRICE_ID = 2100; 
		 
		public static int CREW_MANAGER_50_RACES_PRICE_ID = 2101; 
		 
		public static int CREW_MANAGER_200_RACES_PRICE_ID = 2102; 
		 
		public static int INVENTORY_ADDITIONAL_SLOT_PRICE_ID = 2200; 
		static network_commonConstants() {
			{
				// Purchase ids run 3001 to 3008 in the order listed here. Each tmp local only
				// carries the value into the indexer.
				int tmp1 = 3001;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.ENGINE_UPGRADE_KIT] = tmp1;
				int tmp2 = 3002;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.FORCED_INDUCTION_KIT] = tmp2;
				int tmp3 = 3003;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.CHIP_TUNING] = tmp3;
				int tmp4 = 3004;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.TRANSMISSION_UPGRADE_KIT] = tmp4;
				int tmp5 = 3005;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.TIRE_PREP] = tmp5;
				int tmp6 = 3006;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.CHASSIS_UPGRADE_KIT] = tmp6;
				int tmp7 = 3007;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.NITROUS_KIT] = tmp7;
				int tmp8 = 3008;
				CONSUMABLE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.WEIGHT_REDUCTION_KIT] = tmp8;
			}
			{
				// Sale ids mirror the purchase ids offset by 10, e.g. ENGINE_UPGRADE_KIT maps to
				// 3001 in the first table and 3011 here.
				int tmp1 = 3011;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.ENGINE_UPGRADE_KIT] = tmp1;
				int tmp2 = 3012;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.FORCED_INDUCTION_KIT] = tmp2;
				int tmp3 = 3013;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.CHIP_TUNING] = tmp3;
				int tmp4 = 3014;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.TRANSMISSION_UPGRADE_KIT] = tmp4;
				int tmp5 = 3015;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.TIRE_PREP] = tmp5;
				int tmp6 = 3016;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.CHASSIS_UPGRADE_KIT] = tmp6;
				int tmp7 = 3017;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.NITROUS_KIT] = tmp7;
				int tmp8 = 3018;
				CONSUMABLE_SALE_PRICELIST[global::EVTELIX.Network.Thrift.Model.Consumable.WEIGHT_REDUCTION_KIT] = tmp8;
			}
			{
				int tmp1 = 2001;
				CREW_AWAKE_PRICELIST[global::EVTELIX.Network.Thrift.Model.CrewSpeciality.PROMOTER] = tmp1;
				int tmp2 = 2002;
				CREW_AWAKE_PRICELIST[global::EVTELIX.Network.Thrift.Model.CrewSpeciality.MANAGER] = tmp2;
				int tmp3 = 2003;
				CREW_AWAKE_PRICELIST[global::EVTELIX.Network.Thrift.Model.CrewSpeciality.MECHANIC] = tmp3;
				int tmp4 = 2004;
				CREW_AWAKE_PRICELIST[global::EVTELIX.Network.Thrift.Model.CrewSpeciality.RACER] = tmp4;
			}
		}
	}
}
