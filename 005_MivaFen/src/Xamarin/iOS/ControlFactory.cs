/*
 * Gives the current time zone's UTC offset in effect at a given date and time.
 */
using System;

namespace MivaFen.Xamarin.iOS {
	internal class ControlFactory {
		public ControlFactory() {
		}
		internal static TimeSpan ConnectComponent(DateTime activeValues) {
			return TimeZone.CurrentTimeZone.GetUtcOffset(activeValues);
		}
	}
}
