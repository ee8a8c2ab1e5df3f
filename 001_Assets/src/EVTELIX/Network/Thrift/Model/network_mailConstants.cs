/*
 * Holds a single shared long address id, readable and assignable through the static class without
 * any instance.
 */
namespace EVTELIX.Network.Thrift.Model {
	using global::System;
	using global::System.Collections.Generic;
	using global::Thrift; 
	using global::System.Linq;
	using global::System.IO;
	using global::System.Text; 

	public static class network_mailConstants {
		 /** addreessId for SYSTEM **/ 
		public static long SYSTEM_MAIL_ADDRESS_ID = 0L; 
	}
}
