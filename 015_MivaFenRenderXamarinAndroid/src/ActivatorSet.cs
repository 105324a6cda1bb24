/*
 * Fills a span of ARGB pixels by nearest-neighbour lookup in a three-byte-per-pixel image, taking
 * each source position from the OutlineService, clamping it to the image and using logToken as
 * every pixel's alpha.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ActivatorSet : ControlProvider
	{
		internal ActivatorSet(MivaFen.Content.PdfVisualImage lockID, OutlineService pathHeader, byte lastUri)
			: base(lockID, pathHeader, lastUri)
		{
			// Three bytes per source pixel; the offset below multiplies by this stride.
			queryPosition = 3;
		}

		internal override void JoinAssistant(int[] lockID, int pathHeader, int lastUri, int nextSyncObject, int propStoreInitialized)
		{
			userDataCache.ExitAspect((double)(lastUri + propStore), (double)(nextSyncObject + timerHeader), propStoreInitialized);
			byte[] pixels = ((MivaFen.Core.PdfImageStream)firstPath.ImageStream).Strips[0];
			int width = firstPath.Width;
			int height = firstPath.Height;
			do
			{
				int offset;
				int x = 0;
				int y = 0;
				userDataCache.LoadDrive(ref x, ref y);
				int column = x >> 8;
				int row = y >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// Rows are stored bottom-up: with width 10, height 4, row 0 and column 2 the
				// offset is ((4-0-1)*10+2)*3 = 96.
				offset = ((firstPath.Height - row - 1) * width + column) * queryPosition;
				lockID[pathHeader] = (logToken << 24) + (pixels[offset] << 16) + (pixels[offset + 1] << 8) + pixels[offset + 2];
				pathHeader++;
				userDataCache = OutlineService.SortBuilder(userDataCache);
				propStoreInitialized--;
			}
			while (propStoreInitialized > 0);
		}
	}
}
