using System;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Provides the local time zone offset.
    /// </summary>
    class ContextService
    {
        public ContextService() { }

        /// <summary>
        /// Offset comes from the local machine time zone for the given instant, so daylight saving
        /// changes the result across dates.
        /// </summary>
        internal static TimeSpan ConnectTemplate(DateTime dateTime)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(dateTime);
        }
    }
}
