using System;

namespace AlmeLix.Core
{
	/// <summary>
	/// The reader's clock: six bytes, one each for the year within the century, month, day, hour,
	/// minute and second.
	/// </summary>
	public class AlmeLixTimestamp
	{
		private const int SIZE = 6;
		private byte[] _data = new byte[SIZE];

		public AlmeLixTimestamp(DateTime time)
		{
			_data[0] = (byte)(time.Year % 100);
			_data[1] = (byte)time.Month;
			_data[2] = (byte)time.Day;
			_data[3] = (byte)time.Hour;
			_data[4] = (byte)time.Minute;
			_data[5] = (byte)time.Second;
		}

		private AlmeLixTimestamp(byte[] data, int index)
		{
			Array.Copy(data, index, _data, 0, SIZE);
		}

		/// <summary>
		/// Returns null when fewer than six bytes follow index.
		/// </summary>
		public static AlmeLixTimestamp FromByteArray(byte[] data, int index)
		{
			if (data == null || index < 0 || index + SIZE > data.Length)
				return null;
			return new AlmeLixTimestamp(data, index);
		}

		/// <summary>
		/// The six bytes in the order the reader sends them.
		/// </summary>
		public byte[] Data { get { return (byte[])_data.Clone(); } }

		/// <summary>
		/// The time in this century; throws for bytes that name no date.
		/// </summary>
		public DateTime ToDateTime()
		{
			return new DateTime(2000 + _data[0], _data[1], _data[2], _data[3], _data[4], _data[5]);
		}
	}
}
