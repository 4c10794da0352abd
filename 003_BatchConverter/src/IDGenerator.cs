using System;

namespace BatchConverter
{
    public class IDGenerator
    {
        /// <summary>
        /// Counts tenths of milliseconds since midnight: 00:00:01.500 is 15,000,000 ticks / 1000 =
        /// 15,000. The same time on another day gives the same value.
        /// </summary>
        public static long GenerateNewId()
        {
            var now = DateTime.Now;
            DateTime origin = DateTime.MinValue;
            origin = origin.AddHours(now.Hour);
            origin = origin.AddMinutes(now.Minute);
            origin = origin.AddSeconds(now.Second);
            origin = origin.AddMilliseconds(now.Millisecond);
            
            var originTicks = origin.Ticks;

            return originTicks / 1000;
        }
    }
}
