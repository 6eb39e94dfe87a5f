/*
 * Extension helpers for TimeSpan arithmetic and microsecond conversion, all computed on the
 * 100-nanosecond tick count. ToMicroSeconds and FromMicroseconds are inverses for whole
 * microsecond values that fit in an int.
 */
using System;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Common.Extensions
{
    public static class TimeSpanEx
    {
        public static TimeSpan Multiply(this TimeSpan oTimeStamp, int nMultiplier)
        {
            long lTimeStampTicks = oTimeStamp.Ticks * nMultiplier;
            return TimeSpan.FromTicks(lTimeStampTicks);
        }

        public static double Divide(this TimeSpan oTimeStamp, TimeSpan oDivisor)
        {
            // This gives the ratio of the tick counts, so 3 s divided by 2 s is 1.5. A zero
            // divisor yields Infinity or NaN through double division rather than an exception.
            return (double)oTimeStamp.Ticks/oDivisor.Ticks;
        }


        public static int ToMicroSeconds(this TimeSpan oTimeStamp)
        {
            // There are 10 ticks per microsecond, and integer division truncates, so 15 ticks
            // gives 1 µs. The int limit caps the span at about 35.8 minutes.
            long nTimeStampMicroSeconds = oTimeStamp.Ticks/10;
            Check.ValidatePostcondition(nTimeStampMicroSeconds <= Int32.MaxValue);
            return (int) nTimeStampMicroSeconds;            
        }

        public static TimeSpan FromMicroseconds(this int nMicroSeconds)
        {
            return new TimeSpan((long)nMicroSeconds*10);
        }
    }
}
