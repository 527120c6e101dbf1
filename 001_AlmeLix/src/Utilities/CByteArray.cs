/*
 * Wraps a byte buffer and its length, providing checked indexing, hex conversion, in-place
 * reversal and an XOR checksum. On success, SetData replaces the buffer with a fresh copy of the
 * requested range rather than writing into the existing buffer.
 */
using System;
using System.Text;
using AlmeLix.Core;

namespace AlmeLix.Utilities
{
	public class CByteArray
	{
		private int _length = 0;
		private byte[] _data = null;

		/// <summary>
		/// A size of zero or less leaves the buffer null and Length at 0.
		/// </summary>
		public CByteArray (int size)
		{
			if (size > 0)
			{
				_data = new byte[size];
				_length = size;
			}
		}

		public CByteArray (byte[] data)
		{
			SetData(data);
		}

		public int Length { get { return _length; } }
	
		public int SetData (byte[] data)
		{
			return SetData(data, 0, data.Length);
		}

		/// <summary>
		/// A null or empty source, a zero count, or a range past the end leaves the current buffer
		/// untouched. Every path returns 0, so only Length shows whether any data was taken.
		/// </summary>
		public int SetData (byte[] data, int index, int count)
		{
			if (data == null || data.Length == 0)
				return 0;

			if (count == 0)
				return 0;

			if ((index + count) > data.Length)
				return 0;

			_data = new byte[count];
			_length = count;

			Array.Copy(data, index, _data, 0, count);

			return 0;
		}

		public int SetData (CByteArray copy)
		{
			return SetData(copy.Data, 0, copy.Length);
		}


		public override string ToString()
		{
			return HexConverter.ToHexString (_data);
		}

		/// <summary>
		/// Reverses a copy, so unlike Reverse the stored byte order stays unchanged.
		/// </summary>
		public string ToStringReversed()
		{
			// Returns null for a null buffer.
			if (_data == null)
				return null;

			byte[] copy = new byte[_data.Length];
			Array.Copy (_data, copy, _data.Length);
			Array.Reverse (copy);
			return HexConverter.ToHexString (copy);
		}

		public static CByteArray CreateFromHexString (string hex)
		{
			byte[] data = HexConverter.FromHexString (hex);
			return new CByteArray (data);
		}

		public static CByteArray CreateFromAsciiString (string ascii)
		{
			byte[] data = Encoding.Default.GetBytes (ascii);
			return new CByteArray (data);
		}

		/// <summary>
		/// A null buffer and an out-of-range index both throw, so the indexer never reads outside
		/// the buffer.
		/// </summary>
		private void ValidateIndex (int index)
		{
			if (_data == null)
				throw new System.ArgumentException ("_data is null");

			if (index < 0 || index >= _data.Length)
				throw new ArgumentOutOfRangeException ("index", string.Format ("Invalid index {0}. Index must be between 0 and {1}",
					index, _data.Length-1));
		}

		public byte this[int index]
		{
			get { ValidateIndex (index); return _data[index]; }
			set { ValidateIndex (index); _data[index] = value; }
		}

		public byte[] Data { get { return _data; } }

		public virtual void Reverse()
		{
			if (_data != null)
				Array.Reverse (_data);
		}

		public byte ComputeChecksum(int index, int count)
		{
			return ComputeChecksum (Data, index, count);
		}

		/// <summary>
		/// XORs count bytes starting at index; the bytes 0x01, 0x02 and 0x04 give 0x07, and a count
		/// of 0 gives 0.
		/// </summary>
		public static byte ComputeChecksum (byte[] data, int index, int count)
		{
			byte checksum = 0;
			for (int i = index; i < index + count; i++)
			{
				checksum ^= data[i]; 
			}
			return checksum;
		}
	}
}
