using System;
using AlmeLix.Utilities;

namespace AlmeLix.Core
{
    /// <summary>
    /// Represents an RFID tag.
    /// </summary>
    public class RfidTag : CByteArray
    {
        #region Public methods
        //----------------------------------------------------------------

        /// <summary>
        /// Creates an instance of RfidTag from a byte array.
        /// </summary>
        /// <param name="data">A byte array that represents an RfidTag.</param>
        /// <param name="index">Where to start parsing from in the data array.</param>
        /// <param name="count">How many bytes to parse.</param>
        /// <param name="byteOrder"></param>
        /// <returns>Returns null if the data array is nulll or too short.</returns>
        public static RfidTag FromByteArray(byte[] data, int index, int count, Endianness byteOrder)
        {
            // A null or empty array, or a range past its end, returns null instead of throwing.
            if (data == null || data.Length == 0)
            {
                return null;
            }
            if (index >= data.Length)
            {
                return null;
            }
            // For example, index 2 and count 4 need at least 6 bytes.
            if (index + count > data.Length)
            {
                return null;
            }

            byte[] tagId = new byte[count];
            Array.Copy(data, index, tagId, 0, count);

            return new RfidTag(tagId, byteOrder);
        }

        /// <summary>
        /// Converts a hexadecimal tag string, into a valid RfidTag object.
        /// The hexadecimal string must be in its proper byte order.
        /// </summary>
        /// <param name="tagId">The tag string, e.g. "F382C1E4"</param>
        /// <param name="byteOrder">The byte order of the RfidTag object to create.</param>
        /// <returns>Returns a valid RfidTag object.</returns>
        public static RfidTag FromString(string tagId, Endianness byteOrder)
        {
            // A string that cannot be converted gives null bytes, and the method then returns
            // null.
            byte[] bytes = HexConverter.FromHexString(tagId);
            if (bytes == null)
            {
                // invalid tagId
                return null;
            }

            return new RfidTag(bytes, byteOrder);
        }
        #endregion

        #region Public properties
        //----------------------------------------------------------------

        private Endianness _byteOrder;
        /// <summary>
        /// Determines the byte order of the RfidTag.
        /// </summary>
        public Endianness ByteOrder
        {
            get { return _byteOrder; }
            set
            {
                // Changing the order reverses the bytes, and setting the same order leaves them as
                // they are.
                if (_byteOrder != value)
                {
                    // Reverse also flips _byteOrder, and the next line then sets it to the value
                    // asked for.
                    Reverse();
                }
                _byteOrder = value;
            }
        }
        #endregion

        #region Constructors
        //----------------------------------------------------------------

        /// <summary>
        /// Constructor
        /// Warning: No validation of the byteOrder is done here.
        /// </summary>
        /// <param name="tagId"></param>
        /// <param name="byteOrder"></param>
        public RfidTag(byte[] tagId, Endianness byteOrder)
            : base(tagId)
        {
            _byteOrder = byteOrder;
        }
        #endregion


        #region Public methods
        //----------------------------------------------------------------

        /// <summary>
        /// <see cref="CByteArray.Reverse">CByteArray.Reverse</see>
        /// </summary>
        public override void Reverse()
        {
            base.Reverse();
            // The flag is flipped together with the bytes, so it always matches what they hold.
            if (_byteOrder == Endianness.Msb)
            {
                _byteOrder = Endianness.Lsb;
            }
            else
            {
                _byteOrder = Endianness.Msb;
            }
        }

        /// <summary>
        /// <see cref="Object.ToString">Object.ToString</see>
        /// </summary>
        /// <param name="byteOrder"></param>
        /// <returns></returns>
        public string ToString(Endianness byteOrder)
        {
            // With one byte or fewer, the order makes no difference.
            if (Length <= 1)
            {
                return this.ToString();
            }

            // same byte order
            if (_byteOrder == byteOrder)
            {
                return this.ToString();
            }

            // else reverse the string
            byte[] reversed = new byte[Length];
            // A copy is reversed, so the tag itself keeps its bytes and its order.
            Array.Copy(this.Data, reversed, Length);
            Array.Reverse(reversed);

            return HexConverter.ToHexString(reversed);
        }
        #endregion

        /// <summary>
        /// Returns the length of the tag in bytes.
        /// </summary>
        public int TagIdLength
        {
            get
            {
                return Length;
            }
        }
    }
}
