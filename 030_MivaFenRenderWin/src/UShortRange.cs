/*
 * Holds a ushort range, given by start and length, together with an attached DriveEventArgs and a
 * ushort value, all settable.
 */
namespace MivaFen.Render.Win
{
	internal class UShortRange
	{
        private ushort start;
        private ushort length;
        private DriveEventArgs data;
        private ushort value;

		internal UShortRange()
		{
		}

		internal UShortRange(ushort start, ushort length, DriveEventArgs data, ushort value)
		{
            this.start = start;
            this.length = length;
            this.data = data;
            this.value = value;
		}

		internal ushort Start
		{
			get { return this.start; }
			set { this.start = value; }
		}

		internal ushort Length
		{
			get { return this.length; }
			set { this.length = value; }
		}

        internal ushort End
        {
            // The sum wraps in ushort, so start 65530 with length 10 gives End 4.
            get { return (ushort)(this.start + this.length); }
        }

		internal DriveEventArgs Data
		{
			get { return this.data; }
			set { this.data = value; }
		}

		internal ushort Value
		{
			get { return this.value; }
			set { this.value = value; }
		}

		internal static int CompareByStart(UShortRange first, UShortRange second)
		{
            // Both ushorts widen to int before subtracting, so the difference cannot overflow; it
            // is negative when first starts earlier, which fits a Comparison delegate for sorting
            // by start.
            return first.Start - second.Start;
		}
	}
}
