/*
 * Packs a BitArray into bytes, filling each byte from its most significant bit.
 */
using System.Collections;

namespace EVTELIX.Extensions

{
	public static class BitArrayExtensions
	{
        public static byte[] ToByteArray(this BitArray bits)
        {
            int length = bits.Count / 8;
            
            // A partial last byte is added and its unused low bits stay 0; e.g. 10 bits give 2
            // bytes.
            if (bits.Count % 8 != 0) length++; //leftover bits

            byte[] array = new byte[length];

            int byteIndex = 0;
            int bitShift = 0;

            for (int i = 0; i < bits.Count; i++)
            {
                if (bits[i]) {
                    // Bit i goes to byte i/8 with mask 1 << (7 - i%8), so bit 0 is 0x80.
                    array[byteIndex] |= (byte) (1 << 7 - bitShift);
                }
                
                bitShift++;

                if (bitShift == 8) { //next byte
                    bitShift = 0;
                    byteIndex++;
                }
            }

            return array;
        }
	}
}
