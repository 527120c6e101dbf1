/*
 * Formats bytes as two upper-case hex digits each, either plain or joined by colons, and parses
 * either form back into bytes.
 */
using System;
using System.Text;

namespace AlmeLix.Utilities
{
	/// <summary>
	/// Converts bytes to and from upper-case hex text ("F382C1E4") and Bluetooth addresses
	/// ("00:11:22:33:44:55").
	/// </summary>
	public static class HexConverter
	{
		public static string ToHexString(byte[] data)
		{
			return data == null ? null : ToHexString(data, 0, data.Length);
		}

		/// <summary>
		/// index and count are not checked against data's length. {0xF3, 0x0A} gives "F30A", and
		/// count 0 gives an empty string.
		/// </summary>
		public static string ToHexString(byte[] data, int index, int count)
		{
			if (data == null)
				return null;
			StringBuilder sb = new StringBuilder(count * 2);
			for (int i = index; i < index + count; i++)
				sb.Append(data[i].ToString("X2"));
			return sb.ToString();
		}

		/// <summary>
		/// Takes contiguous hex digits, or pairs split by ':'. Anything else gives null.
		/// </summary>
		public static byte[] FromHexString(string hex)
		{
			if (hex == null)
				return null;
			string digits = hex;
			// In the colon form every piece must be exactly two characters. "00:11:22" becomes
			// "001122", while "0:11" or a trailing colon gives null.
			if (hex.IndexOf(':') >= 0)
			{
				string[] pairs = hex.Split(':');
				foreach (string pair in pairs)
				{
					if (pair.Length != 2)
						return null;
				}
				digits = string.Join("", pairs);
			}
			if (digits.Length == 0 || digits.Length % 2 != 0)
				return null;
			byte[] bytes = new byte[digits.Length / 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				// Each digit is checked first, so bad text returns null instead of making
				// Convert.ToByte throw; lower-case digits pass too.
				if (Uri.IsHexDigit(digits[2 * i]) == false || Uri.IsHexDigit(digits[2 * i + 1]) == false)
					return null;
				bytes[i] = Convert.ToByte(digits.Substring(2 * i, 2), 16);
			}
			return bytes;
		}

		public static string ToHexAddress(byte[] data)
		{
			if (data == null)
				return null;
			string[] parts = new string[data.Length];
			for (int i = 0; i < data.Length; i++)
				parts[i] = data[i].ToString("X2");
			return string.Join(":", parts);
		}
	}
}
