/*
 * Formats bytes as one run of upper-case hex digits, each byte zero-padded to hexDigitLength
 * digits.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CalraVia.IRSplit.Common.Utilities
{
    public static class Converter
    {
        #region Public Routines

        public static string ByteToHex(IEnumerable<byte> raw)
        {
            return ByteToHex(raw,2);
        }

        public static string ByteToHex(IEnumerable<byte> raw, int hexDigitLength)
        {
            if (raw != null)
            {
                // E.g. bytes 0x0A, 0xFF give "0AFF" with the default length 2 and "000A00FF" with
                // 4; a null sequence gives an empty string.
                var sbFormat = "{0:X" + hexDigitLength + "}";
                var builder = new StringBuilder();
                foreach (byte _byte in raw)
                    builder.Append(string.Format(sbFormat, _byte));

                return builder.ToString();
            }
            else
                return "";
        }
        #endregion
    }
}
