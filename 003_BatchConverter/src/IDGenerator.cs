using System;

namespace BatchConverter
{
    public class IDGenerator
    {
        private static long lastId;

        /// <summary>
        /// Counts tenths of milliseconds since 0001-01-01, taken to the millisecond: 00:00:01.500
        /// adds 15,000,000 ticks / 1000 = 15,000 to the day's value, so another day gives another
        /// value. An id asked for in the same millisecond is one more than the last.
        /// </summary>
        public static long GenerateNewId()
        {
            var now = DateTime.Now;
            DateTime origin = now.Date;
            origin = origin.AddHours(now.Hour);
            origin = origin.AddMinutes(now.Minute);
            origin = origin.AddSeconds(now.Second);
            origin = origin.AddMilliseconds(now.Millisecond);
            
            var originTicks = origin.Ticks;

            lastId = Math.Max(lastId + 1, originTicks / 1000);
            return lastId;
        }
    }
}
