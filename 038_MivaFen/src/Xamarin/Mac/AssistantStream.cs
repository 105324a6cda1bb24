/*
 * Reads a small record from a stream: two 16-bit values, then a run of 16-bit values whose length
 * is the second of them, with errors tracked through the inherited isValid flag.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class AssistantStream: OtfTable
	{
		internal AssistantStream()
		{
		}

		internal ushort BuildMemory
		{
			get { return namesCount; }
			set { namesCount = value; }
		}
		private ushort namesCount;

		internal ushort OrderLine
		{
			get { return activeWrapper; }
			set { activeWrapper = value; }
		}
		private ushort activeWrapper;

		internal ushort[] SplitDockingPane
		{
			get { return firstData; }
			set { firstData = value; }
		}
		private ushort[] firstData;

		internal static AssistantStream FreeDrive (Stream optionsDisposed, int nextOptions)
		{
			long position = optionsDisposed.Position;
			AssistantStream instances = new AssistantStream ();
			if (nextOptions > 0) {
				// The record is checked to fit before the stream ends only when a positive length
				// is given; a zero or negative length skips this check.
				instances.IsValid = (position + nextOptions <= optionsDisposed.Length);
			}
			instances.namesCount = OtfTable.UncheckAssistant (optionsDisposed, ref instances.isValid);
			instances.activeWrapper = OtfTable.UncheckAssistant (optionsDisposed, ref instances.isValid);
			// A count of zero yields an empty array, so DeleteMemory has nothing to fill.
			instances.firstData = new ushort[instances.activeWrapper];
			OtfTable.DeleteMemory (optionsDisposed, instances.firstData, ref instances.isValid);
			return instances;
		}
	}
}
