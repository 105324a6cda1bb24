#if __ANDROID__
namespace MivaFen.Render.Xamarin.Android
{
	using System;

	using MivaFen.Content;
	using MivaFen.Core;

	internal class NetworkStream : TextFileInvoker
	{
		protected Byte[] lockHandle;
		protected Int32 nodeHeader;
		protected Int32 nodeAvailable;
		protected Byte[] variable;
		protected Int32 dataSet = 14;


		internal NetworkStream(PdfVisualImage image, DriveType sampler, TreeNodeAttribute filter, Byte[] pixels, Byte alpha)
			: base(image, sampler, filter, alpha)
		{
			this.filterDisposed = 1;			
			this.variable = pixels;
			this.nodeHeader = image.Width;
			this.nodeAvailable = image.Height;
			this.lockHandle = (image.ImageStream as PdfImageStream).Strips[0];
		}

		
		internal virtual Int32 UncheckBookmark(Int32 x, Int32 y)
		{
			return 0;		
		}

		internal virtual void BuildSolution(Int32 x, Int32 y, Int32 width, Int32 height, Byte[] buffer)
		{
			return;
		}

		internal override void OrderOutline(Int32[] destination, Int32 offset, Int32 x, Int32 y, Int32 count)
		{
			previousFont.FormatFile(x + childLock, y + childNode, count);
			Int32[] accumulator = new Int32[4];
			Int32 pixelIndex = 0;
			Int32 scale = (Int32)lockCount.ReplaceConfig;
			Int32 limit = scale << 8;
			Int32 offsetX = (scale * idLength) >> 1;
			Int32 offsetY = (scale * nameCollection) >> 1;
			Int16[] weights = lockCount.InsertToolbox;
			do
			{
				previousFont.JoinControl(ref x, ref y);

				x += rootUri - offsetX;
				y += rootKeywords - offsetY;

				accumulator[0] = accumulator[1] = accumulator[2] = accumulator[3] = 8192;
				Int32 row = (y >> 8);
				Int32 weightY = ((255 - (y & 255)) * dataAvailable) >> 8;
				Int32 weightSum = 0;
				Int32 column = (x >> 8);
				Int32 weightX = ((255 - (x & 255)) * userDataInitialized) >> 8;
				Int32 startWeightX = weightX;
				pixelIndex = this.UncheckBookmark(column, this.nodeAvailable - row - 1);
				Int32 sampleX = column;
				Int32 sampleY = row;
				while (true)
				{
					Int32 rowWeight = (Int32)weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						Int32 weight = (rowWeight * (Int32)weights[weightX] + 8192) >> this.dataSet;
						accumulator[0] += this.variable[pixelIndex * 4] * weight;
						accumulator[1] += this.variable[pixelIndex * 4 + 1] * weight;
						accumulator[2] += this.variable[pixelIndex * 4 + 2] * weight;
						accumulator[3] += this.variable[pixelIndex * 4 + 3] * weight;
						weightSum += weight;
						weightX += userDataInitialized;
						if (weightX >= limit)
						{
							break;
						}
						sampleX++;
						pixelIndex = this.UncheckBookmark(sampleX, this.nodeAvailable - sampleY - 1);
					}

					weightY += dataAvailable;
					if (weightY >= limit)
					{
						break;
					}
					sampleX = column;
					sampleY++;
					pixelIndex = this.UncheckBookmark(sampleX, this.nodeAvailable - sampleY - 1);
				}

				accumulator[0] /= weightSum;
				accumulator[1] /= weightSum;
				accumulator[2] /= weightSum;
				accumulator[3] /= weightSum;

				if (accumulator[0] < 0)
				{
					accumulator[0] = 0;
				}
				if (accumulator[1] < 0)
				{
					accumulator[1] = 0;
				}
				if (accumulator[2] < 0)
				{
					accumulator[2] = 0;
				}
				if (accumulator[3] < 0)
				{
					accumulator[3] = 0;
				}
				if (accumulator[3] > 255)
				{
					accumulator[3] = 255;
				}
				accumulator[3] = (accumulator[3] * uriID + 255) >> 8;

				if (accumulator[0] > 255)
				{
					accumulator[0] = 255;
				}
				if (accumulator[1] > 255)
				{
					accumulator[1] = 255;
				}
				if (accumulator[2] > 255)
				{
					accumulator[2] = 255;
				}		

				destination[offset] = (accumulator[3] << 24) + (accumulator[0] << 16) + (accumulator[1] << 8) + accumulator[2];
				
				offset++;
				previousFont = DriveType.SortRegistry(previousFont);
				count--;
			} while (count > 0);
			
		}
	}
}
#endif
