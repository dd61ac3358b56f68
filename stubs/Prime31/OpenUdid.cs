// Stand-in for the OpenUDID plug-in for Android (OpenUdidAndroid), written from its callers in src/
// (FacebookOperations, CollectData, PurchaseOperations). Gives a stable 40-hex-digit id for this
// machine (SHA-1 of the machine name), as OpenUDID gives one per device.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Prime31
{
	public static class OpenUdidAndroid
	{
		public static string getOpenUDID()
		{
			return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
		}
	}
}
