/*
 * Implementers write their own state to a caller-supplied BinaryWriter through GetBinaryData.
 */
using System.IO;

namespace EVTELIX.Util {
	
	public interface IBinarySerializable {
		
		void GetBinaryData(BinaryWriter writer);
		
	}
	
}
