/*
 * Makes random ids as 24 bytes from a cryptographic generator, written as 48 lowercase hex
 * characters.
 */
using System;
using System.Security.Cryptography;

namespace CompareProxy.Support
{
	internal static class SecureGuid
	{
		private static readonly RNGCryptoServiceProvider _rng = new RNGCryptoServiceProvider();

		public static string NewGuid()
		{
			var rb = new Byte[24];
			_rng.GetBytes(rb);
			return BitConverter.ToString(rb).Replace("-", "").ToLowerInvariant();
		}
	}
}
