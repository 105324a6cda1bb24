/*
 * Filtered sampler for palette images. For each position it walks a two-dimensional window of taps
 * from a kernel table. Each source pixel's palette entry is weighted by the product of an x and a
 * y kernel value, and the sum is divided by the total weight. The results are clamped to bytes,
 * the fourth channel is scaled by firstVersion, and all four are packed into an int. DetachPlugin,
 * which returns 0 here, supplies the palette index for a column and row.
 */
using System.Windows.Threading;

namespace SeldaZo
{
	internal class SelectionQueue : OutlineTree
	{
		protected byte[] generatorDisposed;
		protected int childVersion;
		protected int previousCaption;
		protected byte[] nameAvailable;
		/// <summary>
		/// The product of two kernel values is shifted down by this many bits, and the 8192 added
		/// beforehand is half of 1&lt;&lt;14.
		/// </summary>
		protected int activeSession = 14;

		internal SelectionQueue(Content.PdfVisualImage uriInitialized, SymbolResolver generatorDisposed, AspectDesigner childVersion, byte[] previousCaption, byte activeSession)
			: base(uriInitialized, generatorDisposed, childVersion, activeSession)
		{
			this.managerPosition = 1;
			this.nameAvailable = previousCaption;
			// Width and height are cached here. In NavigateReference these fields are shadowed by
			// the coordinate parameters with the same names. There, activeSession is the count,
			// while this.activeSession stays 14.
			this.childVersion = uriInitialized.Width;
			this.previousCaption = uriInitialized.Height;
			this.generatorDisposed = (uriInitialized.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal virtual int DetachPlugin(int uriInitialized, int generatorDisposed)
		{
			return 0;
		}

		internal virtual void SearchCondition(int uriInitialized, int generatorDisposed, int childVersion, int previousCaption, byte[] activeSession)
		{

		}

		internal override void NavigateReference(int[] uriInitialized, int generatorDisposed, int childVersion, int previousCaption, int activeSession)
		{
			this.nodeHandle.PublishPartition(
				childVersion + this.nodeHeader,
				previousCaption + this.categoryInstance,
				activeSession);

			int[] tiles = new int[4];
			int index = 0;

			uint divisorIndex = this.currentNames.PublishTreeNode;
			// Taps stop once a kernel index reaches PublishTreeNode whole steps in fixed point.
			// The start is moved back by half of PublishTreeNode times lastColor in x, or times
			// idCollection in y.
			int divisor = (int)divisorIndex << lineToken;
			int offsetX = (int)divisorIndex * this.lastColor >> 1;
			int offsetY = (int)divisorIndex * this.idCollection >> 1;

			short[] wList2 = this.currentNames.IncreaseFile;

			do
			{
				// Each resolver position overwrites the start coordinates that were passed in.
				this.nodeHandle.AddPackage(ref childVersion, ref previousCaption);

				childVersion += this.uriLength - offsetX;
				previousCaption += this.colorMap - offsetY;

				tiles[0] = tiles[1] = tiles[2] = tiles[3] = 8192;

				int otY = previousCaption >> lineToken;
				// The starting kernel index comes from the complement of the 8-bit fraction. For
				// example, fraction 0 with step 256 gives 255*256>>8 = 255.
				int tY = (generator - (previousCaption & generator)) * this.wrapperCollection >> lineToken;
				int newsum = 0;
				int oldY = childVersion >> lineToken;
				int tX = (generator - (childVersion & generator)) * this.userDataID >> lineToken;
				int store = tX;
				index = this.DetachPlugin(oldY, this.previousCaption - otY - 1);
				// Despite their names, tmpy steps through columns and tmpx steps through rows.
				int tmpy = oldY;
				int tmpx = otY;

				while (true)
				{
					int wList = wList2[tY];
					tX = store;
					while (true)
					{
						// Each tap's weight is the y kernel value times the x kernel value,
						// reduced by 14 bits. newsum totals these weights for the later division.
						int wList2m = wList * wList2[tX] + 8192 >> this.activeSession;
						tiles[0] += this.nameAvailable[index * 4] * wList2m;
						tiles[1] += this.nameAvailable[index * 4 + 1] * wList2m;
						tiles[2] += this.nameAvailable[index * 4 + 2] * wList2m;
						tiles[3] += this.nameAvailable[index * 4 + 3] * wList2m;
						newsum += wList2m;
						tX += this.userDataID;
						if (tX >= divisor)
						{
							break;
						}

						tmpy++;
						index = this.DetachPlugin(tmpy, this.previousCaption - tmpx - 1);
					}

					tY += this.wrapperCollection;
					if (tY >= divisor)
					{
						break;
					}

					tmpy = oldY;
					tmpx++;
					index = this.DetachPlugin(tmpy, this.previousCaption - tmpx - 1);
				}

				// Dividing by the summed tap weights normalises the result whatever the kernel's
				// scale.
				tiles[0] /= newsum;
				tiles[1] /= newsum;
				tiles[2] /= newsum;
				tiles[3] /= newsum;

				if (tiles[0] < 0)
				{
					tiles[0] = 0;
				}

				if (tiles[1] < 0)
				{
					tiles[1] = 0;
				}
				if (tiles[2] < 0)
				{
					tiles[2] = 0;
				}

				if (tiles[3] < 0)
				{
					tiles[3] = 0;
				}

				// The fourth channel is clamped before scaling, so (255*firstVersion+255)>>8 never
				// exceeds 255. For example, 200 with firstVersion 128 gives 25855>>8 = 100.
				if (tiles[3] > 255)
				{
					tiles[3] = 255;
				}

				tiles[3] = tiles[3] * this.firstVersion + 255 >> 8;

				if (tiles[0] > 255)
				{
					tiles[0] = 255;
				}

				if (tiles[1] > 255)
				{
					tiles[1] = 255;
				}

				if (tiles[2] > 255)
				{
					tiles[2] = 255;
				}
				uriInitialized[generatorDisposed] = (tiles[3] << 24) + (tiles[0] << 16) + (tiles[1] << 8) + tiles[2];

				generatorDisposed++;
				this.nodeHandle = SymbolResolver.ClearView(this.nodeHandle);
				activeSession--;
			}
			while (activeSession > 0);
		}
	}
}
