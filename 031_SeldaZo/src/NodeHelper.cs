/*
 * Nearest-neighbour sampler for palette images. It clamps each resolver position, asks
 * DetachPlugin for the palette index at that spot and packs the entry's four bytes. The base
 * DetachPlugin returns 0, so subclasses such as DialogProvider supply the real lookup.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class NodeHelper : DatabaseHelper
	{
		/// <summary>
		/// Palette table with four bytes per entry.
		/// </summary>
		private byte[] nameAvailable;

		internal NodeHelper(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, byte[] childVersion, byte previousCaption) :
			base(uriInitialized, generatorDisposed, previousCaption)
		{
			this.managerPosition = 1;
			this.nameAvailable = childVersion;
		}

		internal virtual int DetachPlugin(int uriInitialized, int generatorDisposed)
		{
			return 0;
		}

		internal override void NavigateReference(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession)
		{
			this.nodeHandle.PublishPartition(
				childVersion + this.nodeHeader,
				previousCaption + this.categoryInstance,
				activeSession);
			int width = this.nextColor.Width, height = this.nextColor.Height;

			do
			{
				int n;
				int tmpx = 0, tmpy = 0;

				this.nodeHandle.AddPackage(ref tmpx, ref tmpy);

				int xp = tmpx >> lineToken;
				int yp = tmpy >> lineToken;

				if (xp < 0)
				{
					xp = 0;
				}

				if (xp >= width)
				{
					xp = width - 1;
				}

				if (yp < 0)
				{
					yp = 0;
				}

				if (yp >= height)
				{
					yp = height - 1;
				}

				// The row passed in is flipped, so storage order is bottom-up.
				n = this.DetachPlugin(xp, this.nextColor.Height - yp - 1);
				// Entry n occupies bytes 4n to 4n+3. For example, index 2 reads bytes 8 to 11,
				// with byte 11 going to the top byte.
				uriInitialized[generatorDisposed] = (this.nameAvailable[4 * n + 3] << 24) + (this.nameAvailable[4 * n] << 16) + (this.nameAvailable[4 * n + 1] << 8) + this.nameAvailable[4 * n + 2];
				generatorDisposed++;
				this.nodeHandle = SymbolResolver.ClearView(this.nodeHandle);
				activeSession--;
			}
			while (activeSession > 0);
		}
	}
}
