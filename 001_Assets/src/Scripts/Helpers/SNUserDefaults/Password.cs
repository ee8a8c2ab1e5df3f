using System;
using System.Security.Cryptography;
using System.Text;

namespace EVTELIX.Util {
	
	// Passwords never leave the device in clear: a hash of the typed text, salted again with the user id.
	public static class Password {
		
		public const int GeneratedLength = 20;
		
		public static byte[] GeneratePassword() {
			var password = new byte[GeneratedLength];
			Crypto.GetRandomBytes(password);
			return password;
		}
		
		public static byte[] HashPassword(string password) {
			return SHA1.HashData(Encoding.UTF8.GetBytes(password));
		}
		
		public static byte[] RehashPassword(byte[] hash, long userId) {
			var salted = new byte[hash.Length + 8];
			Array.Copy(hash, salted, hash.Length);
			Array.Copy(BitConverter.GetBytes(userId), 0, salted, hash.Length, 8);
			return SHA1.HashData(salted);
		}
		
	}
	
}
