/*
 * Maps spans of device positions through a PdfMatrix into source coordinates with 8 fractional
 * bits, keeping one ContextStream per axis. ExitAspect or FreeFunction sets the streams for a
 * span. LoadDrive reads the current position and SortBuilder advances both streams, the order the
 * renderers follow for each pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class OutlineService
	{
		private const int lockID = 8;

		private const int pathHeader = 256;

		private MivaFen.Graphics.PdfMatrix lastUri;

		private ContextStream nextSyncObject;

		private ContextStream propStoreInitialized;

		internal OutlineService(MivaFen.Graphics.PdfMatrix lockID)
		{
			lastUri = lockID;
		}

		private OutlineService(MivaFen.Graphics.PdfMatrix lockID, double pathHeader, double lastUri, int nextSyncObject)
			: this(lockID)
		{
			ExitAspect(pathHeader, lastUri, nextSyncObject);
		}

		internal MivaFen.Graphics.PdfMatrix SearchDirectory => lastUri;

		/// <summary>
		/// Transforms the span start and the point lastUri units to its right, then scales both by
		/// 256 with rounding, so x 1.5 becomes 384. Each axis stream is built from these start and
		/// end values with lastUri as its count.
		/// </summary>
		internal void ExitAspect(double lockID, double pathHeader, int lastUri)
		{
			double x = lockID;
			double y = pathHeader;
			this.lastUri.TransformPoint(ref x, ref y);
			int startX = (int)(x * 256.0 + 0.5);
			int startY = (int)(y * 256.0 + 0.5);
			x = lockID + (double)lastUri;
			y = pathHeader;
			this.lastUri.TransformPoint(ref x, ref y);
			int endX = (int)(x * 256.0 + 0.5);
			int endY = (int)(y * 256.0 + 0.5);
			nextSyncObject = new ContextStream(startX, endX, lastUri);
			propStoreInitialized = new ContextStream(startY, endY, lastUri);
		}

		/// <summary>
		/// Keeps each stream's current value as the new start and uses the transformed point as the
		/// new end.
		/// </summary>
		internal void FreeFunction(double lockID, double pathHeader, int lastUri)
		{
			this.lastUri.TransformPoint(ref lockID, ref pathHeader);
			nextSyncObject = new ContextStream(nextSyncObject.SortBuilder, (int)(lockID * 256.0 + 0.5), lastUri);
			propStoreInitialized = new ContextStream(propStoreInitialized.SortBuilder, (int)(pathHeader * 256.0 + 0.5), lastUri);
		}

		public static OutlineService SortBuilder(OutlineService lockID)
		{
			lockID.nextSyncObject = ContextStream.LoadDrive(lockID.nextSyncObject);
			lockID.propStoreInitialized = ContextStream.LoadDrive(lockID.propStoreInitialized);
			return lockID;
		}

		internal void LoadDrive(ref int lockID, ref int pathHeader)
		{
			lockID = nextSyncObject.SortBuilder;
			pathHeader = propStoreInitialized.SortBuilder;
		}
	}
}
