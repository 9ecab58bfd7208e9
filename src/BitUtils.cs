/*
 * Sets or clears one bit in a 32- or 64-bit value; both public forms go through one private helper
 * that rejects a bit index beyond the given width.
 */
namespace Utils
{
    public class BitUtils
    {
        #region Set-Functions

        public static bool SetBit(ulong input, uint bit, bool set, out ulong output)
        {
            return SetBit(input, bit, set, out output, 8);
        }

        public static bool SetBit(uint input, uint bit, bool set, out uint output)
        {
            bool retVal = false;
            output = 0;
            ulong out64;

            if (true == SetBit(input, bit, set, out out64, 4))
            {
                output = (uint)out64;
                retVal = true;
            }

            return retVal;
        }

        private static bool SetBit(ulong input, uint bit, bool set, out ulong output, uint size_bytes)
        {
            bool retVal = false;
            output = 0;

            // Valid bits run from 0 to size_bytes*8-1; outside that range the result is false and
            // output stays 0. Example: input 5, bit 1, set gives 7.
            if ((0 != size_bytes) && (bit < size_bytes * 8))
            {
                if (true == set)
                {
                    output = input | ((ulong)1 << (int)bit);
                }
                else
                {
                    output = input & ~((ulong)1 << (int)bit);
                }

                retVal = true;
            }

            return retVal;
        }

        #endregion
    }
}
