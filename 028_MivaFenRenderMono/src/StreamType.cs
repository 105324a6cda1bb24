/*
 * Shared state for span generators: the source image, the interpolator handle and an alpha byte.
 * Subclasses override EnableToolbox to fill count pixels; the base version writes nothing.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
	class StreamType
	{
		internal StreamType(PdfVisualImage img, ConfigInvoker curr_sg, byte bgAlpha)
		{
			previousUserData = img;
			keywordsHandle = curr_sg;
			keywordsCache = bgAlpha;
			// Half-pixel offsets make sampling start at pixel centres; 128 is half a pixel in
			// 8-bit fixed point.
			reasonHandle = dataSet = 0.5;
			containerAvailable = session = (1 << (8 - 1));
		}

		internal ConfigInvoker FindContext
		{
			get 
			{ 
				return this.keywordsHandle; 
			}
			set 
			{ 
				this.keywordsHandle = value; 
			}
		}

		internal PdfVisualImage ViewResource
		{
			get { return previousUserData; }
		}

		internal virtual void ShowMenuItem() { }
		internal virtual void EnableToolbox(int[] temp, int index, int x, int y, int count) { }

		/// <summary>
		/// One pixel is 256 units; keywordsList (255) masks out the fraction.
		/// </summary>
		protected const int addressList = 1 << 8;
		protected const int handlerLength = 8;
		protected const int keywordsList = (1 << 8) - 1;
		protected ConfigInvoker keywordsHandle;
		protected PdfVisualImage previousUserData;
		protected int containerAvailable;
		protected int session;
		protected double reasonHandle;
		protected double dataSet;
		protected int idAvailable;
		protected byte keywordsCache;
	}
}
