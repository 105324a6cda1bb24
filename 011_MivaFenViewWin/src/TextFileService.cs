/*
 * Lets the user drag out a rectangle on a page and turns it into a rubber stamp annotation.
 * ReplaceBuilder stores the page and the anchor point, and AllocateTreeNode redraws the preview
 * rectangle for each new point. DisconnectPane ends the drag, repaints the area with no preview
 * and creates the stamp from the last rectangle. Points stay in view coordinates until
 * PrintOutline converts the final rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
	internal class TextFileService : ToolbarStack
	{
		/// <summary>
		/// True while a drag is in progress.
		/// </summary>
		private bool dataSet;
		/// <summary>
		/// Anchor corner from the starting press; lineList is the current opposite corner.
		/// </summary>
		private System.Drawing.Point keywordsList;
		private System.Drawing.Point lineList;
		/// <summary>
		/// Previous preview rectangle, merged with the next one so the old outline gets painted
		/// over.
		/// </summary>
		private System.Drawing.Rectangle valuesHandle = System.Drawing.Rectangle.Empty;
		private PathVisualAppearance captionInitialized;

		internal
		TextFileService(
			PdfDocumentView viewSet) : base(viewSet)
		{
			captionInitialized = viewSet.DefaultRubberStampAnnotationAppearance;
		}

		internal override bool
		ReduceTextFile(
			System.Drawing.Point dataSet,
			System.Windows.Forms.MouseButtons keywordsList)
		{
			if (keywordsList == System.Windows.Forms.MouseButtons.Left)
			{
				// For the left button, true only when the current corner still equals the anchor,
				// meaning no drag has happened; true for every other button.
				return this.keywordsList.X == lineList.X && this.keywordsList.Y == lineList.Y;
			}
			else
			{
				return true;
			}
		}

		internal override void
		ReplaceBuilder(
			OutlineSet dataSet,
			System.Drawing.Point keywordsList,
			System.Windows.Forms.MouseButtons lineList)
		{
			if (lineList == System.Windows.Forms.MouseButtons.Left && dataSet != null)
			{
				this.dataSet = true;
				this.keywordsList = keywordsList;
				this.lineList = keywordsList;
				childUri = dataSet;
			}
		}

		internal override void
		AllocateTreeNode(
			OutlineSet dataSet,
			System.Drawing.Point keywordsList,
			System.Windows.Forms.MouseButtons lineList)
		{
			if (this.dataSet)
			{
				if (lastOptions.RestrictAnnotationsToVisiblePageArea)
				{
					keywordsList = BuildBookmark(keywordsList);
				}

				RegisterMemory(dataSet, keywordsList, true);
			}
		}

		internal override void
		DisconnectPane(
			OutlineSet dataSet,
			System.Drawing.Point keywordsList,
			System.Windows.Forms.MouseButtons lineList)
		{
			if (!this.dataSet)
			{
				return;
			}

			// The drag flag is cleared before the final repaint, and RegisterMemory gets false, so
			// the preview is erased and not drawn again.
			this.dataSet = false;

			if (lastOptions.RestrictAnnotationsToVisiblePageArea)
			{
				keywordsList = BuildBookmark(keywordsList);
			}

			RegisterMemory(childUri, keywordsList, false);

			PdfRubberStampAnnotation rubStamp = new PdfRubberStampAnnotation();
			// By this point valuesHandle holds the final normalized rectangle that RegisterMemory
			// set.
			rubStamp.VisualRectangle = childUri.PrintOutline(valuesHandle);
			rubStamp.StampName = rubStamp.StampName;
			SolidBrush brush = captionInitialized.Fill;
			if (brush != null)
			{
				// Opacity comes from the fill alpha, so A = 255 gives 1.0.
				rubStamp.Opacity = (double) brush.Color.A / 255;
			}

			RebuildBitmap(rubStamp);
		}

		/// <summary>
		/// Repaints the area covered by the old and new rectangles from the anchor to the given
		/// point, and draws the preview only when the flag is true.
		/// </summary>
		private
		void
		RegisterMemory(
			OutlineSet
			dataSet,
			System.Drawing.Point keywordsList,
			bool lineList)
		{
			this.lineList = keywordsList;

			// compute invalidate rect
			int x = this.keywordsList.X;
			// Normalizes the corners, e.g. anchor (50,40) and point (20,60) give x = 20, w = 30, y
			// = 40, h = 20.
			int w = this.lineList.X - this.keywordsList.X;
			if (w < 0)
			{
				x = this.lineList.X;
				w = -w;
			}

			int y = this.keywordsList.Y;
			int h = this.lineList.Y - this.keywordsList.Y;
			if (h < 0)
			{
				y = this.lineList.Y;
				h = -h;
			}

			System.Drawing.Rectangle updateRectangle = new System.Drawing.Rectangle(x, y, w, h);

			// get invalidate rect union for multiple redraws or by update
			if (!valuesHandle.IsEmpty)
			{
				if (!valuesHandle.Contains(updateRectangle))
				{
					valuesHandle = System.Drawing.Rectangle.Union(valuesHandle, updateRectangle);
				}
			}
			else
			{
				valuesHandle = updateRectangle;
			}

			int outline = 0;
			if (captionInitialized.Outline != null)
			{
				// Pen padding on each side, e.g. width 2 gives (int)7.5 = 7.
				outline = (int)(captionInitialized.Outline.Width + 5.5);
			}

			// Bitmap size is the merged rectangle plus padding, and at least 1 pixel so a
			// zero-width or zero-height drag is still a valid size.
			using (Bitmap bitmap = new Bitmap(System.Math.Max(1, valuesHandle.Width + 2 * outline), System.Math.Max(1, valuesHandle.Height + 2 * outline), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					graphics.TranslateTransform(-valuesHandle.X + outline, -valuesHandle.Y + outline);

					lastOptions.UpdateStub(graphics, new System.Drawing.Rectangle(valuesHandle.X - outline, valuesHandle.Y - outline, valuesHandle.Width + 2 * outline, valuesHandle.Height + 2 * outline), false, null);

					if (lineList)
					{
						DisposeNode(graphics);
					}
				}

				using (System.Drawing.Graphics graphics = lastOptions.CreateGraphics())
				{
					graphics.DrawImageUnscaled(bitmap, (valuesHandle.X - outline), (valuesHandle.Y - outline));
				}
			}

			// Keeps only the current rectangle for the next merge and for the stamp's bounds.
			valuesHandle.X = x;
			valuesHandle.Y = y;
			valuesHandle.Width = w;
			valuesHandle.Height = h;
		}

		/// <summary>
		/// While dragging, passes the normalized anchor-to-current rectangle and the stamp
		/// appearance to ExitActivity(0).UpdateMenuItem; once the drag ends it draws nothing.
		/// </summary>
		internal override void DisposeNode(System.Drawing.Graphics dataSet)
		{
			if (this.dataSet)
			{
				int x = keywordsList.X;
				int w = lineList.X - keywordsList.X;
				if (w < 0)
				{
					x = lineList.X;
					w = -w;
				}

				int y = keywordsList.Y;
				int h = lineList.Y - keywordsList.Y;
				if (h < 0)
				{
					y = lineList.Y;
					h = -h;
				}

				lastOptions.ExitActivity(0).UpdateMenuItem(dataSet, new System.Drawing.Rectangle(x, y, w, h), captionInitialized);
			}
		}
	}
}
