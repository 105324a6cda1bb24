using Android.Graphics;
using Java.IO;
using System;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Android
{
	/// <summary>
	/// Represents the single view page.
	/// </summary>
	internal class PdfViewPageView
	{
		#region Private definitions

		bool swapRedBlue; // true if red and blue channels of the buffer must be swapped
		Bitmap bitmap;

		#endregion // Private definitions

		#region Construction

		/// <summary>
		/// Initializes a new instance of the PdfViewPageView class. 
		/// </summary>
		/// <param name="pageLayout">Page template.</param>
		internal PdfViewPageView(AssemblyQueue pageLayout)
		{
			this.PageLayout = pageLayout;
		}

		#endregion // Construction

		#region Internal methods

		/// <summary>
		/// Gets the rendered page image.
		/// </summary>
		internal Bitmap Image
		{
			get
			{
				if (this.bitmap == null)
				{
					// The bitmap is built lazily on first access and then replaces the raw buffer.
					int[] buffer = this.buffer;

					if (this.swapRedBlue == true)
					{
						buffer = new int[this.buffer.Length];

						for (int i = 0; i < this.buffer.Length; i++)
						{
							// Swaps bytes 0 and 2 of each pixel and keeps alpha and green, turning
							// ABGR into ARGB or back.
							buffer[i] = (int)(this.buffer[i] & 0xFF00FF00) | (this.buffer[i] >> 16) & 0xFF | (this.buffer[i] << 16) & 0xFF0000;
						}
					}

					int width = this.PageLayout.variableLength - this.PageLayout.lockHeader;
					int height = this.PageLayout.lastGenerator - this.PageLayout.lastContainer;

					this.bitmap = Bitmap.CreateBitmap(buffer, width, height, Bitmap.Config.Argb8888);

					// The buffer is dropped after conversion, so Buffer returns null once Image
					// has been read.
					this.buffer = null;
				}

				return this.bitmap;
			}
		}

		/// <summary>
		/// Initializes page view.
		/// </summary>
		/// <param name="details">Details for this PageView.</param>
		internal void Initialize(object[] details)
		{
			// Any non-null first element turns on channel swapping; callers pass the renderer
			// factory here.
			this.swapRedBlue = details[0] != null;
		}

		/// <summary>
		/// Releases native resources.
		/// </summary>
		internal void Release()
		{
			if (this.bitmap != null)
			{
				this.bitmap.Dispose();
			}
		}

		/// <summary>
		/// Gets buffer for page rendering.
		/// </summary>
		internal int[] Buffer
		{
			get
			{
				return this.buffer;
			}
			set
			{
				this.buffer = value;
			}
		}

		#endregion // Internal methods

		#region Additional
		internal AssemblyQueue PageLayout;
		internal double Scale;
		int[] buffer; // rendering buffer. this will be set to null, when we create bitmap. 

		#endregion // Additional
	}
}
