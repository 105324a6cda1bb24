/*
 * Holds an unsigned value and a QueueHelper, both fixed by the constructor and exposed only
 * through read-only properties.
 */
namespace MivaFen.Wpf
{
	internal class DirectorySite
	{
		private uint value;
		private QueueHelper helper;
		internal DirectorySite(uint value, QueueHelper helper)
		{
			this.value = value;
			this.helper = helper;
		}
		internal uint GenerateIcon
		{
			get { return value; }
		}
		internal QueueHelper AttachEmulator
		{
			get { return helper; }
		}
	}
}
