/*
 * Bit-level helpers on 32-bit unsigned values: two rotations, and Encrypt, which applies one
 * rotation, byte shuffle or inversion chosen by an op code.
 */
using System;

namespace calravia.common.utils
{
    public class BitHelper
    {
        public static uint RotateRightUint32(UInt32 Value, byte Count)
        {
            // Bits shifted out on the right re-enter at the top, e.g. rotating 0x00000001 right by
            // 7 gives 0x02000000; C# masks uint shift counts to five bits, so Count 0 yields Value
            // unchanged.
            return ((Value & 0xffffffff) >> Count) | (Value << (32 - Count)) & 0xffffffff;
        }

        public static uint RotateLeftUint32(UInt32 Value, byte Count)
        {
            return (Value << Count) | ((Value & 0xffffffff) >> (32 - Count)) & 0xffffffff;
        }

        public static uint Encrypt(uint source, int op)
        {
            uint dest;
            dest = source;
            switch (op)
            {
                case 1: dest = RotateRightUint32(dest, 7); break;
                case 2: dest = RotateRightUint32(dest, 4); break;
                case 3: dest = RotateRightUint32(dest, 3); break;
                case 4: dest = RotateLeftUint32(dest, 1); break;
                case 5: dest = RotateLeftUint32(dest, 5); break;
                case 6: dest = RotateLeftUint32(dest, 12); break;
                // Moves bytes b3 b2 b1 b0 to b0 b3 b1 b2: 0x11223344 becomes 0x44113322.
                case 7: dest = ((dest & 0xff) << 24) | ((dest & 0xff000000) >> 8) | ((dest & 0xff00) >> 0) | ((dest & 0xff0000) >> 16); break;
                // Moves bytes to b1 b0 b2 b3: 0x11223344 becomes 0x33442211.
                case 8: dest = ((dest & 0xff00) << 16) | ((dest & 0xff) << 16) | ((dest & 0xff0000) >> 8) | ((dest & 0xff000000) >> 24); break;
                // DW_NOT
                case 9: dest = ~dest; break;
                // DW_COPY
                case 0: break;
                // Op 0 and any code outside 1-9 return source unchanged.
                default: break;
            }
            return dest;
        }
    }
}
