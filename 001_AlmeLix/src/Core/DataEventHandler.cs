/*
 * Internal callback signature passing a byte buffer together with a length.
 */
namespace AlmeLix.Core
{
    internal delegate void DataEventHandler(byte[] data, int len);
}
