using System;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class AssemblyInfo
	{
		private int width;
		private int height;
		private int y;
		private int minX;
		private int rightExtent;
		private int originY;
		private IMaskRenderingSurface maskRenderingSurface;
		internal bool fillRuleInvert;
		internal ProjectAttribute attribute;
		internal byte[] mask;
		internal BookmarkTable[] spans;
		internal int spanCount;

		internal AssemblyInfo()
		{
			this.width = 0;
			this.height = 0;
			this.y = 2147483632;

			this.mask = null;
			this.spans = null;

			this.rightExtent = 0;
			this.originY = 0;
		}

		internal void ViewAssembly(int x, int y, IMaskRenderingSurface maskRenderingSurface)
		{

			this.maskRenderingSurface = maskRenderingSurface;
			this.originY = 0;

			int height = y - x + 2;

			if (height > this.height)
			{

				this.mask = maskRenderingSurface == null ? new byte[height] : null;

				BookmarkTable[] spans = new BookmarkTable[height];

				if (this.spans == null)
				{
					this.spans = spans;
				}
				else
				{

					System.Array.Copy(this.spans, spans, this.spans.Length);
					this.spans = spans;
				}

				for (int i = this.height; i < height; i++)
				{
					this.spans[i] = new BookmarkTable();
				}


				this.height = height;
			}


			else if (this.mask == null && maskRenderingSurface == null)
			{
				this.mask = new byte[this.height];
			}


			this.y = 2147483632;
			this.width = x;


			this.rightExtent = 0;
		}

		internal void HideDomain(int x, int y)
		{

			if (this.fillRuleInvert) y = 255;

			x -= this.width;


			if (this.maskRenderingSurface != null)
			{

				int startIndex = this.maskRenderingSurface.GetIndexForPixel(x, this.minX, this.maskRenderingSurface.MaskBounds.X1 - this.width, this.maskRenderingSurface.MaskBounds.Y1, this.maskRenderingSurface.MaskBounds.Width);
				this.maskRenderingSurface.GetMaskLine(x, this.minX)[startIndex] = (byte)y;
			}

			else
			{
				this.mask[this.originY + x] = (byte)y;
			}


			if (x == this.y + 1)
			{
				this.spans[this.rightExtent].namesMap++;
			}
			else
			{
				this.rightExtent++;
				this.spans[this.rightExtent].fontMap = x + this.width;
				this.spans[this.rightExtent].namesMap = 1;
				this.spans[this.rightExtent].pathPosition = x;
			}

			this.y = x;
		}

		internal void LoadProject(int x, int xEnd, int y)
		{

			if (this.fillRuleInvert) y = 255;

			x -= this.width;


			if (this.maskRenderingSurface != null)
			{

				int startIndex = this.maskRenderingSurface.GetIndexForPixel(x, this.minX, this.maskRenderingSurface.MaskBounds.X1 - this.width, this.maskRenderingSurface.MaskBounds.Y1, this.maskRenderingSurface.MaskBounds.Width);
				NodeProvider.JoinNode(this.maskRenderingSurface.GetMaskLine(x, this.minX), startIndex, (byte)y, xEnd);
			}

			else
			{
				NodeProvider.JoinNode(this.mask, this.originY + x, (byte)y, xEnd);
			}


			if (x == this.y + 1)
			{
				this.spans[this.rightExtent].namesMap += xEnd;
			}
			else
			{
				this.rightExtent++;
				this.spans[this.rightExtent].fontMap = x + this.width;
				this.spans[this.rightExtent].namesMap = xEnd;
				this.spans[this.rightExtent].pathPosition = x;
			}

			this.y = x + xEnd - 1;
		}

		internal void SaveMenu(int minX)
		{

			this.minX = minX;

			if (this.attribute != null)
			{
				int mixBufferSpace, n;
				byte[] mixBuffer;
				if (this.maskRenderingSurface != null)
				{

					byte[] maskBuff;

					int maskBufferPos;

					for (int i = 1; i <= EditOutline(); i++)
					{

						maskBufferPos = this.maskRenderingSurface.GetIndexForPixel(this.spans[i].fontMap, minX, this.maskRenderingSurface.MaskBounds.X1, this.maskRenderingSurface.MaskBounds.Y1, this.maskRenderingSurface.MaskBounds.Width);
						maskBuff = this.maskRenderingSurface.GetMaskLine(this.spans[i].fontMap, minX);



						mixBufferSpace = this.attribute.JoinBuilder(this.spans[i].fontMap, minX);
						mixBuffer = this.attribute.SplitOutline(minX);


						for (n = 0; n < this.spans[i].namesMap; n++)
						{

							maskBuff[maskBufferPos + n] = (byte)((255 + maskBuff[maskBufferPos + n] * mixBuffer[mixBufferSpace + n]) >> 8);
						}
					}
				}
				else
				{
					for (int i = 1; i <= EditOutline(); i++)
					{

						mixBufferSpace = this.attribute.JoinBuilder(this.spans[i].fontMap, minX);
						mixBuffer = this.attribute.SplitOutline(minX);

						for (int j = 0; j < this.spans[i].namesMap; j++)
						{


							this.mask[this.originY + this.spans[i].pathPosition + j] = (byte)((255 + this.mask[this.originY + this.spans[i].pathPosition + j] * mixBuffer[mixBufferSpace + j]) >> 8);
						}
					}
				}
			}
		}

		internal void UnregisterPane(int height)
		{

			this.y = 2147483632;

			this.rightExtent = 0;
			this.minX = height;
		}

		internal int TestDirectory
		{
			get { return this.minX; }
		}

		internal int EditOutline()
		{
			return this.rightExtent;
		}
	}
}
