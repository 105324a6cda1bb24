using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS {
	/// <summary>
	/// Base of the image samplers. InsertAssembly writes length ARGB pixels into pixels, starting
	/// at offset.
	/// </summary>
	internal class MethodScope {
		protected const int queryCount = 256;

		protected const int urlDisposed = 8;

		protected const int captionCount = 255;

		protected EditorSettings firstMessage;

		protected PdfVisualImage activeVariable;

		protected int timerCollection;

		protected int filterToken;

		protected double wrapperInstance;

		protected double wrapperLength;

		/// <summary>
		/// Set by subclasses to the bytes per source sample: 1 for palette images, 3 or 4 for
		/// direct colour.
		/// </summary>
		protected int syncObjectEnabled;

		protected byte fontDisposed;

		internal MethodScope(PdfVisualImage image, EditorSettings drawingWorkspace, byte pixelBitDepth) {
			this.activeVariable = image;
			this.firstMessage = drawingWorkspace;
			this.fontDisposed = pixelBitDepth;
			// Samples are taken at pixel centres. 0.5 is half a target pixel, and 128 is half a
			// source pixel in the 8-bit subpixel units the subclasses use.
			this.wrapperInstance = this.wrapperLength = 0.5;
			this.timerCollection = (this.filterToken = 128);
		}

		/// <summary>
		/// Gets or sets the drawing workspace.
		/// </summary>
		/// <value>The drawing workspace.</value>
		internal EditorSettings EditPage {
			get => this.firstMessage;
			set => this.firstMessage = value;
		}

		/// <summary>
		/// Gets the image.
		/// </summary>
		/// <value>The backing image.</value>
		internal PdfVisualImage ExtractLine => this.activeVariable;

		internal virtual void GeneratePane() {
		}

		/// <summary>
		/// Calculates the line value. It sets the argb pixel values to the target bitmap.
		/// </summary>
		/// <param name="pixels">The target pixels.</param>
		/// <param name="offset">The offset of the first target pixel.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="length">The number of pixels.</param>
		internal virtual void InsertAssembly(int[] pixels, int offset, int x, int y,
			int length) {
		}
	}
}
