// Stand-in for the DTM framework's bit helpers (MmSoftware.DtmManager.Utils): written from the calls in HartBusMappingJobMod.

namespace MmSoftware.DtmManager.Utils
{
    /// <summary>Bit-level copying between byte buffers; bit 0 is the most significant bit of byte 0.</summary>
    public static class BitOperations
    {
        /// <summary>
        /// Copies <paramref name="bitLength"/> bits from <paramref name="source"/> (starting at bit
        /// <paramref name="sourceStartBitPosition"/>) into <paramref name="target"/> (starting at bit
        /// <paramref name="targetBitPosition"/>), leaving the other bits of the target untouched.
        /// Does nothing when <paramref name="source"/> is null.
        /// </summary>
        public static void InsertByteData(byte[] source, byte[] target, int sourceStartBitPosition, int targetBitPosition, int bitLength)
        {
            if (source == null)
            {
                return;
            }

            for (int i = 0; i < bitLength; i++)
            {
                int from = sourceStartBitPosition + i;
                int to = targetBitPosition + i;
                int mask = 0x80 >> (to % 8);

                if ((source[from / 8] & (0x80 >> (from % 8))) != 0)
                {
                    target[to / 8] |= (byte)mask;
                }
                else
                {
                    target[to / 8] &= (byte)~mask;
                }
            }
        }
    }
}
