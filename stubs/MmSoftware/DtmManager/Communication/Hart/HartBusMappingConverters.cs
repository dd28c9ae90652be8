// Stand-in for the DTM framework's HART bus-mapping converters (MmSoftware.DtmManager): written from the calls in HartBusMappingJobMod.

using System;
using System.Globalization;
using System.Text;

namespace MmSoftware.DtmManager.Communication.Hart
{
    /// <summary>
    /// Converts values to and from HART command data. Bits are counted from the most significant bit of byte 0;
    /// the Get*Bytes methods return ceil(bitLength / 8) bytes with the value right-aligned.
    /// </summary>
    public static class HartBusMappingConverters
    {
        private const int PackedAsciiCharBits = 6;

        public static byte[] GetFloatBytes(object value, int bitLength)
        {
            float number = Convert.ToSingle(value, CultureInfo.InvariantCulture);
            return Pack(BitConverter.ToUInt32(BitConverter.GetBytes(number), 0), bitLength);
        }

        public static byte[] GetIntegerBytes(object value, int bitLength) =>
            Pack((ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture), bitLength);

        /// <summary>Accepts a bool (written as 0/1) or a number (its low bits are written).</summary>
        public static byte[] GetBitBytes(object value, int bitLength) =>
            Pack(value is bool flag ? (flag ? 1UL : 0UL) : Convert.ToUInt64(value, CultureInfo.InvariantCulture), bitLength);

        public static byte[] GetUnsignedIntegerBytes(object value, int bitLength) =>
            Pack(Convert.ToUInt64(value, CultureInfo.InvariantCulture), bitLength);

        /// <summary>Upper-cases the text, pads/truncates it to bitLength / 6 characters and stores each as c &amp; 0x3F.</summary>
        public static byte[] GetPackedAsciiBytes(object value, int bitLength)
        {
            int count = bitLength / PackedAsciiCharBits;
            string text = FitText(value, count).ToUpperInvariant();
            var result = new byte[ByteLength(bitLength)];
            int offset = result.Length * 8 - bitLength;
            for (int i = 0; i < count; i++)
            {
                WriteBits(result, offset + i * PackedAsciiCharBits, PackedAsciiCharBits, (ulong)(text[i] & 0x3F));
            }

            return result;
        }

        /// <summary>Pads/truncates the text to bitLength / 8 characters; characters outside Latin-1 become '?'.</summary>
        public static byte[] GetLatin1Bytes(object value, int bitLength)
        {
            int count = bitLength / 8;
            string text = FitText(value, count);
            var result = new byte[ByteLength(bitLength)];
            int offset = result.Length * 8 - bitLength;
            for (int i = 0; i < count; i++)
            {
                WriteBits(result, offset + i * 8, 8, text[i] <= 0xFF ? text[i] : '?');
            }

            return result;
        }

        /// <summary>Accepts a TimeSpan or a DateTime (its time of day); stored as a count of 1/32 ms.</summary>
        public static byte[] GetTimeBytes(object value, int bitLength)
        {
            TimeSpan time = value is DateTime dateTime ? dateTime.TimeOfDay : (TimeSpan)value;
            return Pack((ulong)(time.Ticks * 32 / TimeSpan.TicksPerMillisecond), bitLength);
        }

        /// <summary>Stored as day, month, year - 1900.</summary>
        public static byte[] GetDateBytes(object value, int bitLength)
        {
            var date = (DateTime)value;
            return Pack((ulong)((date.Day << 16) | (date.Month << 8) | ((date.Year - 1900) & 0xFF)), bitLength);
        }

        public static object ExtractFloat(byte[] data, int bitPosition, int bitLength)
        {
            uint bits = (uint)ReadBits(data, bitPosition, bitLength);
            return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
        }

        /// <summary>Reads a signed two's complement value of bitLength bits; returns long.</summary>
        public static object ExtractInteger(byte[] data, int bitPosition, int bitLength)
        {
            ulong raw = ReadBits(data, bitPosition, bitLength);
            if (bitLength < 64 && (raw & (1UL << (bitLength - 1))) != 0)
            {
                raw |= ulong.MaxValue << bitLength;
            }

            return (long)raw;
        }

        public static object ExtractBit(byte[] data, int bitPosition, int bitLength) =>
            ReadBits(data, bitPosition, bitLength) != 0;

        public static object ExtractUnsignedInteger(byte[] data, int bitPosition, int bitLength) =>
            ReadBits(data, bitPosition, bitLength);

        /// <summary>Decodes bitLength / 6 characters: codes 0..31 map to '@'..'_', 32..63 to ' '..'?'.</summary>
        public static object ExtractPackedAscii(byte[] data, int bitPosition, int bitLength)
        {
            var text = new StringBuilder();
            for (int i = 0; i < bitLength / PackedAsciiCharBits; i++)
            {
                int code = (int)ReadBits(data, bitPosition + i * PackedAsciiCharBits, PackedAsciiCharBits);
                text.Append((char)(code | ((code & 0x20) == 0 ? 0x40 : 0)));
            }

            return text.ToString();
        }

        public static object ExtractLatin1(byte[] data, int bitPosition, int bitLength)
        {
            var text = new StringBuilder();
            foreach (byte b in ReadBytes(data, bitPosition, bitLength / 8))
            {
                text.Append((char)b);
            }

            return text.ToString();
        }

        public static object ExtractTime(byte[] data, int bitPosition, int bitLength)
        {
            ulong count = ReadBits(data, bitPosition, bitLength);
            return TimeSpan.FromTicks((long)count * TimeSpan.TicksPerMillisecond / 32);
        }

        public static object ExtractDate(byte[] data, int bitPosition, int bitLength)
        {
            ulong raw = ReadBits(data, bitPosition, bitLength);
            return new DateTime(1900 + (int)(raw & 0xFF), (int)((raw >> 8) & 0xFF), (int)((raw >> 16) & 0xFF));
        }

        private static int ByteLength(int bitLength) => (bitLength + 7) / 8;

        private static string FitText(object value, int length)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            return text.Length >= length ? text.Substring(0, length) : text.PadRight(length);
        }

        /// <summary>Returns ceil(bitLength / 8) bytes holding the low bitLength bits of value, right-aligned.</summary>
        private static byte[] Pack(ulong value, int bitLength)
        {
            var result = new byte[ByteLength(bitLength)];
            WriteBits(result, result.Length * 8 - bitLength, bitLength, value);
            return result;
        }

        private static void WriteBits(byte[] data, int bitPosition, int bitLength, ulong value)
        {
            for (int i = 0; i < bitLength; i++)
            {
                int position = bitPosition + i;
                int shift = bitLength - 1 - i;
                if (shift < 64 && ((value >> shift) & 1) != 0)
                {
                    data[position / 8] |= (byte)(0x80 >> (position % 8));
                }
            }
        }

        private static ulong ReadBits(byte[] data, int bitPosition, int bitLength)
        {
            ulong result = 0;
            for (int i = 0; i < bitLength; i++)
            {
                int position = bitPosition + i;
                result = (result << 1) | (uint)((data[position / 8] >> (7 - position % 8)) & 1);
            }

            return result;
        }

        private static byte[] ReadBytes(byte[] data, int bitPosition, int count)
        {
            var result = new byte[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = (byte)ReadBits(data, bitPosition + i * 8, 8);
            }

            return result;
        }
    }
}
