/*
 * Holds upgrade constants: a gear value of 750 and four schema values, each a multiple of 4096
 * (A=1× through D=4×).
 */
namespace EVTELIX.Network.Thrift.Model {
	public static class network_upgradeConstants {
		public static int UPGRADE_DRIVETRAIN_ADDITIONAL_GEAR = 750;
		public static short UPGRADE_SCHEMA_A = 4096;
		public static short UPGRADE_SCHEMA_B = 8192;
		public static short UPGRADE_SCHEMA_C = 12288;
		public static short UPGRADE_SCHEMA_D = 16384;
	}
}
