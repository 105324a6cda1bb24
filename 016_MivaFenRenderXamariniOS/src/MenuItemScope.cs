/*
 * Resamples an indexed image with the table-driven kernel. Each sample is mapped to a palette
 * index, and that entry's four bytes are weighted and summed, so colours are filtered, not
 * indices. Positions come from the shared NetworkContext; SampleIndex clamps and flips coordinates
 * before GenerateDeployment, which subclasses override to read indices.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

using UIKit;
using CoreGraphics;
using Foundation;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuItemScope : ToolboxConverter
	{
		protected byte[] idCollection;
		protected int childReason;
		protected int queryInstance;
		protected byte[] timerID;
		protected int userDataCache = 14;

		internal MenuItemScope(PdfVisualImage activeValues, NetworkContext urlDisposed, IconAttribute keywordsMap, byte[] versionSet, byte valuesLength)
			: base(activeValues, urlDisposed, keywordsMap, valuesLength)
		{
			reasonHeader = 1;
			timerID = versionSet;
			childReason = activeValues.Width;
			queryInstance = activeValues.Height;
			idCollection = (activeValues.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int GenerateDeployment(int activeValues, int urlDisposed)
		{
			return 0;
		}

		internal virtual void AllocateTreeNode(int activeValues, int urlDisposed, int keywordsMap, int versionSet, byte[] valuesLength)
		{
		}

		/// <summary>
		/// Clamps x and y to the image and converts y to the stored row queryInstance - y - 1
		/// before asking for the index.
		/// </summary>
		private int SampleIndex(int x, int y)
		{
			if (x < 0)
				x = 0;
			else if (x >= childReason)
				x = childReason - 1;
			if (y < 0)
				y = 0;
			else if (y >= queryInstance)
				y = queryInstance - 1;
			return GenerateDeployment(x, queryInstance - y - 1);
		}

		/// <summary>
		/// Reads four-byte entries. Indices past either end clamp to the first or last entry, and a
		/// table shorter than four bytes gives 0 for every channel.
		/// </summary>
		private int PaletteValue(int index, int channel)
		{
			int count = timerID.Length / 4;
			if (count == 0)
				return 0;
			if (index >= count)
				index = count - 1;
			else if (index < 0)
				index = 0;
			return timerID[index * 4 + channel];
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			int[] a = new int[4];
			int b = 0;
			uint r = nextData.ShowActivity;
			int c = (int)r << 8;
			int d = ((int)r * variable) >> 1;
			int e = ((int)r * handlerInstance) >> 1;
			_ = variable;
			short[] f = nextData.FindXmlFile;
			do
			{
				session.RemoveDirectory(ref keywordsMap, ref versionSet);
				keywordsMap += currentCancel - d;
				versionSet += messageID - e;
				a[0] = a[1] = a[2] = a[3] = 8192;
				int g = versionSet >> 8;
				int h = ((255 - (versionSet & 255)) * lastUrl) >> 8;
				int i = 0;
				int j = keywordsMap >> 8;
				int k = ((255 - (keywordsMap & 255)) * namesSet) >> 8;
				int l = k;
				// The first sample is fetched before the walk. After that, b is refreshed after
				// each column step and each row change, so every weight pairs with its own sample.
				b = SampleIndex(j, g);
				int m = j;
				int n = g;
				while (true)
				{
					int p = f[h];
					k = l;
					while (true)
					{
						// The weight is the row weight p times the column weight f[k], rescaled by
						// 1 << 14 with rounding.
						int q = (p * f[k] + 8192) >> userDataCache;
						a[0] += PaletteValue(b, 0) * q;
						a[1] += PaletteValue(b, 1) * q;
						a[2] += PaletteValue(b, 2) * q;
						a[3] += PaletteValue(b, 3) * q;
						i += q;
						k += namesSet;
						if (k >= c)
							break;
						m++;
						b = SampleIndex(m, n);
					}
					h += lastUrl;
					if (h >= c)
						break;
					m = j;
					n++;
					b = SampleIndex(m, n);
				}

				// Dividing by the total weight i gives an average; signed table weights can push
				// the sums outside 0..255.
				a[0] /= i;
				a[1] /= i;
				a[2] /= i;
				a[3] /= i;
				if (a[0] < 0)
					a[0] = 0;
				if (a[1] < 0)
					a[1] = 0;
				if (a[2] < 0)
					a[2] = 0;
				if (a[3] < 0)
					a[3] = 0;
				if (a[3] > 255)
					a[3] = 255;
				// Alpha is scaled by the opacity byte before packing: 200 with nameEnabled 255
				// gives (51000 + 255) >> 8 = 200.
				a[3] = (((a[3] * nameEnabled) + 255) >> 8);

				if (a[0] > 255)
					a[0] = 255;
				if (a[1] > 255)
					a[1] = 255;
				if (a[2] > 255)
					a[2] = 255;

				activeValues[urlDisposed] = (a[3] << 24) + (a[0] << 16) + (a[1] << 8) + (a[2]);

				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);
		}
	}
}
