/*
 * Stateless cryptographic helpers: random bytes, RSA encryption with PKCS#1 v1.5 padding, PBKDF2
 * derivation, HMAC-SHA1 tags, an RC4 stream cipher and a byte-range comparison; each call builds
 * its own objects and shares no state with any other.
 */
using System.Security.Cryptography;

namespace EVTELIX.Util {
	
	// The primitives of the secure channel and of the settings file.
	public static class Crypto {
		
		public static void GetRandomBytes(byte[] buffer) {
			RandomNumberGenerator.Fill(buffer);
		}
		
		public static byte[] EncryptWithPublicKey(byte[] data, RSAParameters key) {
			using (var rsa = RSA.Create()) {
				rsa.ImportParameters(key);
				return rsa.Encrypt(data, RSAEncryptionPadding.Pkcs1);
			}
		}
		
		// Both nonces stretched into the channel secret (PBKDF2 with HMAC-SHA1).
		public static byte[] DeriveSecret(byte[] clientNonce, byte[] serverNonce, int iterations, int length) {
			return Rfc2898DeriveBytes.Pbkdf2(clientNonce, serverNonce, iterations, HashAlgorithmName.SHA1, length);
		}
		
		public static bool SignatureEqual(byte[] a, int aOffset, byte[] b, int bOffset, int length) {
			// A span that runs past either array's end gives false rather than an exception;
			// otherwise every byte pair is XORed into diff without stopping early, so any
			// difference leaves diff nonzero.
			if (a.Length < aOffset + length || b.Length < bOffset + length) return false;
			int diff = 0;
			for (int i = 0; i < length; i++) {
				diff |= a[aOffset + i] ^ b[bOffset + i];
			}
			return diff == 0;
		}
		
		public static byte[] RC4(byte[] key, byte[] data, int offset, int length) {
			var s = new byte[256];
			for (int i = 0; i < 256; i++) s[i] = (byte)i;
			// Each call rebuilds the state from the key, cycling the key bytes over 256 steps, so
			// the same key and data always give the same output, and applying it twice restores
			// the input.
			for (int i = 0, j = 0; i < 256; i++) {
				j = (j + s[i] + key[i % key.Length]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			var result = new byte[length];
			for (int n = 0, i = 0, j = 0; n < length; n++) {
				i = (i + 1) & 0xFF;
				j = (j + s[i]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				result[n] = (byte)(data[offset + n] ^ s[(s[i] + s[j]) & 0xFF]);
			}
			return result;
		}
		
		public static byte[] HMACSHA1(byte[] key, byte[] data, int offset, int length) {
			using (var hmac = new System.Security.Cryptography.HMACSHA1(key)) {
				return hmac.ComputeHash(data, offset, length);
			}
		}
		
	}
	
}
