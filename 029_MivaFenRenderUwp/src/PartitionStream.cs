/*
 * Holds the shared state of the pixel samplers: the layer, the VectorStack of coordinates, the
 * opacity and the half-pixel offsets. Subclasses override OpenRegistry to prepare and ListConfig
 * to write count packed ARGB pixels into dps, starting at index.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class PartitionStream
	{
		protected const int removeUseless = 256;
		protected const int transparencyColor = 8;
		protected const int format0AlignOne = 255;
		protected VectorStack systemNames;
		protected PdfVisualImage objState;
		protected int textUntrusted;
		protected int selectBookmark;
		protected double combinedOffset;
		protected double newGroup;
		protected int rootTimer;
		protected byte viewports;
		internal PartitionStream(PdfVisualImage layer, VectorStack timer, byte opacity)
		{
			this.objState = layer;
			this.systemNames = timer;
			this.viewports = opacity;
			// These offsets set pixel centres. The starting point gets 0.5 added in doubles, and
			// 8.8 fixed-point positions get 128 (half of 256) subtracted.
			this.combinedOffset = (this.newGroup = 0.5);
			this.textUntrusted = (this.selectBookmark = 128);
		}

		internal VectorStack UpdateAssistant
		{
			get
			{
				return this.systemNames;
			}
			set
			{
				this.systemNames = value;
			}
		}

		internal PdfVisualImage CheckOptions
		{
			get
			{
				return this.objState;
			}
		}

		internal virtual void OpenRegistry()
		{
		}

		internal virtual void ListConfig(int[] dps, int index, int sx, int sy, int count)
		{
		}
	}
}
