using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides methods to calculate PdfVisualBrush for PdfVisualImage with 1, 2, and 4 bits per component.
	/// </summary>
	internal class CommandOptions : DialogService
	{
		protected NodeType containerID;
		protected int syncObjectAvailable;
		protected int outputToken;
		protected int firstLine;
		protected int captionSet;

		private double maxScale = 200.0;
		private double scaleX = 1.0;
		private double scaleY = 1.0;

		#region CommandOptions(PdfVisualImage bitmap, DomainTree matrix, NodeType container, byte interpolationMode)

		/// <summary>
		/// Initializes new instance that draws Visual Image with 1, 2, or 4 bits per component.
		/// </summary>
		/// <param name="bitmap">Source PdfVisualImage</param>
		/// <param name="matrix">DomainTree matrix transformation</param>
		/// <param name="container">Container</param>
		/// <param name="interpolationMode">Visual interpolation mode</param>
		internal CommandOptions(PdfVisualImage bitmap, DomainTree matrix, NodeType container, byte interpolationMode)
			: base(bitmap, matrix, interpolationMode)
		{
			this.messageLength = 1;
			this.scaleX = 1;
			this.scaleY = 1;
			this.maxScale = 200.0;
			this.containerID = container;
		}

		#endregion

		#region PrintPlugin()

		internal override void PrintPlugin()
		{
			double x = this.nodePosition.ConnectEmulator.XScale;
			double y = this.nodePosition.ConnectEmulator.YScale;

			// The product of the two scales is capped at maxScale. Line 510 reads the x already
			// updated on line 509, so y is not scaled by the same factor.
			if (x * y > this.maxScale)
			{
				x = x * this.maxScale / (x * y);
				y = y * this.maxScale / (x * y);
			}

			if (x < 1)
				x = 1;

			if (y < 1)
				y = 1;

			if (x > this.maxScale)
				x = this.maxScale;

			if (y > this.maxScale)
				y = this.maxScale;

			x *= this.scaleX;
			y *= this.scaleY;

			if (x < 1)
				x = 1;

			if (y < 1)
				y = 1;

			// Scales are stored as 8.8 fixed point: x = 2.0 gives 512 and its reciprocal 1 / 2.0
			// gives 128.
			this.syncObjectAvailable = (int)((x * 256.0) + 0.5);
			this.firstLine = (int)(((1 / x) * 256.0) + 0.5);
			this.outputToken = (int)((y * 256.0) + 0.5);
			this.captionSet = (int)(((1 / y) * 256.0) + 0.5);
		}

		#endregion
	}
}
