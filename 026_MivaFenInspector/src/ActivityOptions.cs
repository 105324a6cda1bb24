/*
 * Holds one boolean flag, set at construction from whether a lookup returns nonzero, and readable
 * and writable through one property.
 */
namespace MivaFen.Inspector
{
	public class ActivityOptions
	{
		private bool lineAvailable;

		public ActivityOptions()
		{
			lineAvailable = PaneManagerContextEditor.SaveLine(1637032) != 0;
		}

		public bool NavigateXmlFile
		{
			get { return lineAvailable; }
			set { lineAvailable = value; }
		}
	}
}
