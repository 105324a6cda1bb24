/*
 * Produces packed ARGB pixels by averaging the source pixels under a filter footprint. Each pixel
 * is weighted by one row entry and one column entry of the TemplateProvider table. ListConfig
 * relies on groupX, groupY and their step values, which OpenRegistry sets. It also relies on a
 * subclass AddResource to turn a position into a palette index, since the base version returns 0.
 * Each index selects four bytes in imageData.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
	internal class MethodScope : MenuItemQueue
	{
		protected byte[] appState;
		protected int appTicketagentProvider;
		/// <summary>
		/// Holds the image height as an int. This declaration hides MenuItemQueue's private double
		/// of the same name.
		/// </summary>
		protected int _sslFlagWeak;
		protected byte[] _isDefaultPort;
		/// <summary>
		/// The product of two table entries is shifted right by this amount to give a tap weight.
		/// </summary>
		protected int accHintInitialized = 14;
		internal MethodScope(PdfVisualImage layer, VectorStack timer, TemplateProvider template, byte[] imageData, byte comp) : base(layer, timer, template, comp)
		{
			this.rootTimer = 1;
			this._isDefaultPort = imageData;
			this.appTicketagentProvider = layer.Width;
			this._sslFlagWeak = layer.Height;
			this.appState = ((PdfImageStream)layer.ImageStream).Strips[0];
		}

		internal virtual int AddResource(int x, int y)
		{
			return 0;
		}

		internal virtual void SelectAssistant(int x, int y, int width, int height, byte[] arr)
		{
		}

		internal override void ListConfig(int[] dps, int index, int sx, int sy, int count)
		{
			this.systemNames.RegisterStub((double)sx + this.combinedOffset, (double)sy + this.newGroup, count);
			int[] array = new int[4];
			int num = 0;
			uint envInterface = this.currRow.HideDeployment;
			// Sets the table index limit to the radius in 8.8 units, so radius 2 stops at 512.
			int num2 = (int)(envInterface << 8);
			// Gives half the footprint in 8.8 units. It is subtracted below so that sampling
			// starts at the footprint's edge.
			int num3 = (int)envInterface * this.groupX >> 1;
			int num4 = (int)envInterface * this.groupY >> 1;
			short[] viewPartition = this.currRow.ViewPartition;
			do
			{
				this.systemNames.EditFunction(ref sx, ref sy);
				sx += this.textUntrusted - num3;
				sy += this.selectBookmark - num4;
				array[0] = (array[1] = (array[2] = (array[3] = 8192)));
				int num6 = sy >> 8;
				// The table offset starts from the inverse of the sub-pixel fraction. It then
				// advances by groupDiffY for each source row until it reaches num2.
				int num7 = (255 - (sy & 255)) * this.groupDiffY >> 8;
				int num8 = 0;
				int num9 = sx >> 8;
				int num10 = (255 - (sx & 255)) * this.groupDiffX >> 8;
				int num11 = num10;
				// Rows are read flipped: row r maps to height - r - 1.
				num = this.AddResource(num9, this._sslFlagWeak - num6 - 1);
				int num12 = num9;
				int num13 = num6;
				do
				{
					int num14 = (int)viewPartition[num7];
					num10 = num11;
					do
					{
						int num15 = num14 * (int)viewPartition[num10] + 8192 >> this.accHintInitialized;
						array[0] += (int)((uint)this._isDefaultPort[num * 4] * num15);
						array[1] += (int)((uint)this._isDefaultPort[num * 4 + 1] * num15);
						array[2] += (int)((uint)this._isDefaultPort[num * 4 + 2] * num15);
						array[3] += (int)((uint)this._isDefaultPort[num * 4 + 3] * num15);
						num8 += num15;
						num10 += this.groupDiffX;
						if (num10 >= num2)
						{
							break;
						}
						num12++;
						num = this.AddResource(num12, this._sslFlagWeak - num13 - 1);
					}
					while (true);
					num7 += this.groupDiffY;
					if (num7 >= num2)
					{
						break;
					}
					num12 = num9;
					num13++;
					num = this.AddResource(num12, this._sslFlagWeak - num13 - 1);
				}
				while (true);
				// Each channel is normalised by the summed weights and then clamped to 0..255.
				array[0] /= num8;
				array[1] /= num8;
				array[2] /= num8;
				array[3] /= num8;
				if (array[0] < 0)
				{
					array[0] = 0;
				}
				if (array[1] < 0)
				{
					array[1] = 0;
				}
				if (array[2] < 0)
				{
					array[2] = 0;
				}
				if (array[3] < 0)
				{
					array[3] = 0;
				}
				if (array[3] > 255)
				{
					array[3] = 255;
				}
				// Opacity scales alpha, so 255 at opacity 128 gives (255*128 + 255) >> 8 = 128.
				array[3] = array[3] * this.viewports + 255 >> 8;
				if (array[0] > 255)
				{
					array[0] = 255;
				}
				if (array[1] > 255)
				{
					array[1] = 255;
				}
				if (array[2] > 255)
				{
					array[2] = 255;
				}
				dps[index] = (array[3] << 24) + (array[0] << 16) + (array[1] << 8) + array[2];
				index++;
				this.systemNames = VectorStack.BatchBuildEmulator(this.systemNames);
				count--;
			}
			while (count > 0);
		}
	}
}
