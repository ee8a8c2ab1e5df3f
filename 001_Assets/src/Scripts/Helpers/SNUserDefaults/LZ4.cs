using K4os.Compression.LZ4;

namespace EVTELIX.Util {
	
	// LZ4 blocks that carry their uncompressed length (K4os.Compression.LZ4 does the work).
	public static class LZ4 {
		
		public static byte[] Compress(byte[] buffer, int offset, int length) {
			return LZ4Pickler.Pickle(buffer, offset, length);
		}
		
		public static byte[] Decompress(byte[] data) {
			return LZ4Pickler.Unpickle(data);
		}
		
	}
	
}
