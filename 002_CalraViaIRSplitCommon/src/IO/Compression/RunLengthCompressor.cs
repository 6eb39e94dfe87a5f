/*
 * Compresses bytes into a stream of blocks, each led by a control byte. A control byte below 128
 * marks a run: the next byte is repeated control+1 times. A control byte of 128 or more means
 * control-127 literal bytes follow. Compress walks the input once with a three-state machine,
 * emitting only runs of three or more equal bytes as runs and everything else as literals;
 * _AppendLiterals and _AppendRun split long spans into pieces of at most 128. Inputs of two bytes
 * or fewer are written as a length byte followed by the raw bytes.
 */
using System.Collections.Generic;

namespace CalraVia.IRSplit.Common.IO.Compression
{
    /// <summary>
    /// Provides methods to compress and decompress a byte array using the Run-Length Encoding
    /// </summary>
    public static class RunLengthCompressor
    {
        #region Private Types

        /// <summary>
        /// Literal: scanning bytes that do not yet form a run. TwoEquals: the last two bytes match.
        /// RunLength: at least three equal bytes have been seen.
        /// </summary>
        private enum eState
        {
            Literal = 0,
            TwoEquals = 1,
            RunLength = 2
        };

        #endregion Private Types

        #region Private Constants

        /// <summary>
        /// Largest span one block can hold, since the count is stored as 0 to 127 below the literal
        /// flag bit.
        /// </summary>
        private const int k_maxRun = 128;

        #endregion Private Constants

        #region Private Routines

        /// <summary>
        /// Writes count bytes from literalStart as literal blocks; e.g. count 300 gives two full
        /// blocks with control 255, then one block of 44 bytes with control 128|43 = 171.
        /// </summary>
        private static void _AppendLiterals(byte[] plainData, int literalStart, int count, ICollection<byte> compressedStream)
        {
            for (var j = 0; j < count / k_maxRun; j++)
            {
                compressedStream.Add(255);
                for (var k = literalStart; k < literalStart + k_maxRun; k++)
                    compressedStream.Add(plainData[k]);
                literalStart += k_maxRun;
            }
            var t = count % k_maxRun;
            if (t == 0)
                return;
            compressedStream.Add((byte)(k_maxRun | (t - 1)));
            for (var k = literalStart; k < literalStart + t; k++)
                compressedStream.Add(plainData[k]);
        }

        /// <summary>
        /// Writes count copies of value as run pairs; e.g. count 300 gives (127, value) twice, then
        /// (43, value). A count of zero writes nothing.
        /// </summary>
        private static void _AppendRun(byte value, int count, ICollection<byte> compressedStream)
        {
            for (var j = 0; j < count / k_maxRun; j++)
            {
                compressedStream.Add(127);
                compressedStream.Add(value);
            }
            var t1 = count % k_maxRun;
            if (t1 == 0)
                return;
            compressedStream.Add((byte)(t1 - 1));
            compressedStream.Add(value);
        }

        #endregion Private Routines

        #region Public Routines

        /// <summary>
        /// This method compresses an array of bytes using Run-Length encoding
        /// </summary>
        /// <param name="plainData">An array of bytes containing the plain Data you want to compress</param>
        /// <returns> An array of bytes containing the Run-Length encoded data </returns>
        public static byte[] Compress(byte[] plainData)
        {
            var compressedStream = new List<byte>();
            var currentState = eState.Literal;

            var length = plainData.Length;
            //Check for too short data
            if (length <= 2)
            {
                compressedStream.Add((byte) length);
                for (var i = 0; i < length; i++)
                    compressedStream.Add(plainData[i]);

                return compressedStream.ToArray();
            }
            //Init processing
            var index = 1;

            var currentLiteralStart = 0;
            for (; index != length; index ++)
                switch (currentState)
                {
                    case eState.Literal:
                        {
                            if (plainData[index] != plainData[index - 1])
                                break;

                            // Two equal bytes alone are not yet a run; nothing is emitted until a
                            // third equal byte is seen.
                            currentState = eState.TwoEquals;
                            break;
                        }
                    case eState.TwoEquals:
                        {
                            if (plainData[index] == plainData[index - 1])
                            {
                                //Found one at the end that are not two equals (in case of AAAA literal is only ^^)
                                if (index - 2 > currentLiteralStart)
                                {
                                    var computedCount = index - 2 - currentLiteralStart;

                                    _AppendLiterals(plainData, currentLiteralStart, computedCount, compressedStream);
                                }
                                // The run starts at the first of the three equal bytes, so the
                                // literal flushed above ends just before it.
                                currentLiteralStart = index - 2;
                                currentState = eState.RunLength;
                            }
                            else
                            {
                                currentState = eState.Literal;
                            }
                            break;
                        }
                    case eState.RunLength:
                        {
                            if (plainData[index] == plainData[index - 1])
                                break;

                            // Trace for A B C C C D: literals A B are flushed when the third C is
                            // seen, then D ends the run here with count 5-2 = 3, and D is later
                            // written as a one-byte literal, giving 0x81 A B, 0x02 C, 0x80 D.
                            var count = index - currentLiteralStart;
                            _AppendRun(plainData[index - 1],count, compressedStream);

                            currentState = eState.Literal;
                            currentLiteralStart = index;
                            break;
                        }
                }



            //Check last status
            switch (currentState)
            {
                // After the loop, index equals length, so the pending span from
                // currentLiteralStart to the end is flushed; a trailing pair of equal bytes is
                // written as literals.
                case eState.TwoEquals:
                case eState.Literal:
                    {
                        //termino i byte rimanenti con un literal
                        var count = index - currentLiteralStart;

                        _AppendLiterals(plainData, currentLiteralStart, count, compressedStream);
                        break;
                    }
                case eState.RunLength:
                    {
                        //termino il run-length
                        var count = index - currentLiteralStart;
                        _AppendRun(plainData[index - 1], count, compressedStream);
                        break;
                    }
            }

            //Return the final array
            return compressedStream.ToArray();
        }
        #endregion Public Routines
    }
}
