/*
 * Reads an int value and an offset. A nonzero offset is added to the caller's base activePath, so
 * a base of 200 plus 12 reads a PaneService at 212. The position is then restored so the caller
 * can read the next record in sequence.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class ResourceSite : OtfTable
	{
		private int currentSession;
		private PaneService colorHeader;

		internal int ChangeForm {
			get { return this.currentSession; }
		}

		internal PaneService FreePartition {
			get { return this.colorHeader; }
		}

		internal static ResourceSite AttachView (Stream sessionCount, uint activePath)
		{
			ResourceSite resourceSite = new ResourceSite();

			resourceSite.currentSession = (int)OtfTable.ClearAssistant(sessionCount, ref resourceSite.isValid);
			ushort num = OtfTable.ClearAssistant(sessionCount, ref resourceSite.isValid);
			if (num != 0) {
				long position = sessionCount.Position;
				long offset = sessionCount.Seek((long)(activePath + num), SeekOrigin.Begin);
				resourceSite.colorHeader = PaneService.AttachView (sessionCount);
				sessionCount.Position = position;
			}
			return resourceSite;
		}
	}
}
