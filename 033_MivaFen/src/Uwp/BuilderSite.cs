/*
 * Holds four bytes in constructor order and writes them back out in that same order, four bytes in
 * all, as the static size states.
 */
namespace MivaFen.Uwp
{
	internal class BuilderSite
	{
		internal static readonly int versionID = 4;
		private readonly byte lastData = 0;
		private readonly byte colorInitialized = 0;
		internal byte reasonHeader;
		internal byte currentData;

		internal BuilderSite(byte versionID, byte lastData, byte colorInitialized, byte reasonHeader)
		{
			this.reasonHeader = versionID;
			this.currentData = lastData;
			this.lastData = colorInitialized;
			this.colorInitialized = reasonHeader;
		}

		internal virtual void RebuildActivity(System.IO.Stream versionID)
		{
			// The write order follows the constructor argument order, so arguments a, b, c, d come
			// out as bytes a, b, c, d.
			versionID.WriteByte(this.reasonHeader);
			versionID.WriteByte(this.currentData);
			versionID.WriteByte(this.lastData);
			versionID.WriteByte(this.colorInitialized);
		}
	}
}
