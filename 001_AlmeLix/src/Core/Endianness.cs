/*
 * Byte-order choice, with Msb stored as 0 and Lsb as 1.
 */
namespace AlmeLix.Core
{
    public enum Endianness : int
    {
        Msb = 0,
        Lsb = 1
    }
}
