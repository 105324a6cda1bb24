/*
 * Holds an int, a DomainTree reference and a bool, each behind a plain get/set property with no
 * checks. The fields start as zero, null and false until a caller sets them.
 */
using MivaFen;

namespace MivaFen.Mono
{
	internal class DeviceTable
	{
		private int wrapper = 0;
		private DomainTree pathEnabled = null;
		private bool sessionSet = false;
		internal int PublishTeltanex
		{
			get
			{
				return this.wrapper;
			}
			set
			{
				this.wrapper = value;
			}
		}
		internal DomainTree DisposeSelection
		{
			get
			{
				return this.pathEnabled;
			}
			set
			{
				this.pathEnabled = value;
			}
		}
		internal bool PublishBitmap
		{
			get
			{
				return this.sessionSet;
			}
			set
			{
				this.sessionSet = value;
			}
		}
	}
}
