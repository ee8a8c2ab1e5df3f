using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

namespace EVTELIX.Extensions
{
	/// <summary>
	/// Helpers for arrays and sequences; a null array is handled by returning a sentinel rather
	/// than throwing.
	/// </summary>
	public static class ArrayExtensions
	{
		/// <summary>
		/// Determines whether given array contains a specified element
		/// </summary>
		/// <param name="array">Array in which to determine whether value exists</param>
		/// <param name="v">Object to find in array</param>
		/// <returns>true if array is not null and contains v, false otherwise</returns>
        public static bool Contains<T>(this T[] array, T v)
		{
			if (array != null)
			{
				foreach (var a in array)
				{
					// object.Equals tolerates null on either side, so a null v matches null
					// elements.
					if (object.Equals(a, v))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Creates an extract of an array in the form of a new array
		/// </summary>
		/// <param name="array">Array from which to extract the subarray</param>
		/// <param name="index">Location at which the extraction starts, assuming the first element of array is at position zero</param>
		/// <param name="length">Length of the subarray</param>
		/// <returns>The subarray of the given length starting at element index in array</returns>
        public static T[] SubArray<T>(this T[] array, int index, int length)
		{
			// A null array is passed through as null, but index and length are not checked:
			// Array.Copy throws when the range does not fit.
			if (array == null) {
				return null;
			}

            var subarray = new T[length];

			Array.Copy(array, index, subarray, 0, length);

			return subarray;
		}

        public static string ToHexString(this byte[] input)
        {
            if (input == null)
            {
                return "null";
            }

            return ToHexString(input, 0, input.Length);
        }

        public static string ToHexString(this byte[] input, int offset, int length)
        {
            if (input == null)
            {
                return "null";
            }


            // BitConverter yields "0A-FF"; stripping dashes and bracketing gives "[0AFF]". Null
            // input returns the bare text "null", without brackets.
            string hexStr = BitConverter.ToString(input, offset, length);

            return "[" + hexStr.Replace("-", string.Empty) + "]";
        }

        public static void Each<T>(this IEnumerable<T> ie, Action<T, int> action)
        {
            var i = 0;

            foreach (var e in ie) {
                // The index starts at 0 and follows enumeration order.
                action(e, i++);
            }
        }
	}
}
