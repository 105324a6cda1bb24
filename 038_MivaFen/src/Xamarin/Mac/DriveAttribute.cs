/*
 * Mutable holder of an int, a PartitionList and a bool, each read and written through its own
 * property; the constructor leaves all three at their defaults.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DriveAttribute
	{
		private int value;
		private PartitionList list;
		private bool enabled;
		public DriveAttribute()
		{
		}
		internal int DisposeAssistant { get => value; set => this.value = value; }
		internal PartitionList ToggleServer { get => list; set => list = value; }
		internal bool QuoteDisk { get => enabled; set => enabled = value; }
	}
}
