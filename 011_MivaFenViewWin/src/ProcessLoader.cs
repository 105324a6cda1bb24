/*
 * Lets a left-button drag draw a square annotation, or a cloud square when the constructor's flag
 * is true. JoinCommand records the start point and sets the drag flag, and SelectNode redraws a
 * preview while the flag is set. DisableStub clears the flag, repaints without the preview and
 * builds the annotation from the final rectangle converted by windowSet.RebuildCommand. Interior
 * color, border and opacity come from the matching default appearance of the view.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class ProcessLoader : OutlineSerializer
	{
		/// <summary>
		/// This flag chooses the cloud variant for both the appearance and the created annotation.
		/// </summary>
		bool fontHeader;
		bool versionAvailable;
		Point generator;
		Point parentCaption;

		/// <summary>
		/// region handler enabled
		/// </summary>
		Rectangle handlerEnabled = new Rectangle();

		/// <summary>
		/// appearance of created annotations
		/// </summary>
		PathVisualAppearance fontHandle;

		internal ProcessLoader(PdfDocumentView versionAvailable, bool generator)
			: base(versionAvailable)
		{
			this.fontHandle = generator == false ? versionAvailable.DefaultSquareAnnotationAppearance : versionAvailable.DefaultCloudSquareAnnotationAppearance;
			this.fontHeader = generator;
		}

		internal override bool SortSymbol(Point versionAvailable, MouseButtons generator)
		{
			if (generator == MouseButtons.Left)
			{
				// With the left button this is true only while the current point equals the start
				// point, i.e. before any movement has been recorded; for any other button it is
				// true.
				return this.generator.X == parentCaption.X && this.generator.Y == parentCaption.Y;
			}
			else
			{
				return true;
			}
		}

		internal override void JoinCommand(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if ((parentCaption == MouseButtons.Left) && (versionAvailable != null))
			{
				this.versionAvailable = true;
				this.generator = generator;
				this.parentCaption = generator;
				this.windowSet = versionAvailable;
			}
		}

		internal override void SelectNode(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if (this.versionAvailable)
			{
				if (lineList.RestrictAnnotationsToVisiblePageArea)
				{
					generator = SearchBitmap(generator);
				}
				TestTeltanex(versionAvailable, generator, true);
			}
		}

		internal override void DisableStub(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if ((!this.versionAvailable))
			{
				return;
			}

			// The flag is cleared before the last repaint, which passes false, so the area is
			// redrawn without the preview and the preview is erased.
			this.versionAvailable = false;

			if (lineList.RestrictAnnotationsToVisiblePageArea)
			{
				generator = SearchBitmap(generator);
			}
			TestTeltanex(this.windowSet, generator, false);

			PdfSquareAnnotation annotation;
			if (fontHeader)
			{
				annotation = new PdfCloudSquareAnnotation();
			}
			else
			{
				annotation = new PdfSquareAnnotation();
			}

			annotation.VisualRectangle = windowSet.RebuildCommand(handlerEnabled);

			//create interior color, opacity
			SolidBrush urlHandle = fontHandle.Fill;
			if (urlHandle != null)
			{
				annotation.InteriorColor = new PdfRgbColor(urlHandle.Color.R, urlHandle.Color.G, urlHandle.Color.B);
				if (urlHandle.Color.A < 255)
				{
					// Example: a fill alpha of 128 gives opacity 128/255 ≈ 0.502. An opaque fill
					// leaves opacity unchanged, though an outline's alpha is assigned below and
					// replaces it.
					annotation.Opacity = urlHandle.Color.A / 255d;
				}
			}

			//create border style, border color, dash patter, opacity
			Pen outlinePen = fontHandle.Outline;
			if (outlinePen != null)
			{
				annotation.Border = new PdfAnnotationBorder();
				annotation.Border.Color = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
				annotation.Border.Width = outlinePen.Width;
				if (outlinePen.DashStyle != DashStyle.Solid)
				{
					annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}
				annotation.Border.DashPattern = PathVisualAppearance.GenerateTreeNode(outlinePen);

				annotation.Opacity = outlinePen.Color.A / 255d;
			}

			ExtractActivity(annotation);
		}

		/// <summary>
		/// Normalizes start and current into a rectangle with non-negative size, e.g. start
		/// (100,50) and current (60,80) give (60,50,40,30). It repaints the padded union of that
		/// rectangle and the previous one, adding the preview only when the flag argument is true.
		/// On the first call the region is empty and simply takes the new rectangle. Afterwards the
		/// region is set to the new rectangle alone for the next union.
		/// </summary>
		void TestTeltanex(ProcessService versionAvailable, Point generator, bool parentCaption)
		{
			this.parentCaption = generator;

			//create draw rectangle
			int uni = this.generator.X;
			int state = this.parentCaption.X - this.generator.X;
			if (state < 0)
			{
				uni = this.parentCaption.X;
				state = -state;
			}

			int scenario = this.generator.Y;
			int tmpModify = this.parentCaption.Y - this.generator.Y;
			if (tmpModify < 0)
			{
				scenario = this.parentCaption.Y;
				tmpModify = -tmpModify;
			}
			Rectangle activeMode = new Rectangle(uni, scenario, state, tmpModify);

			//if region is not empty, extend it by the new rectangle
			if (!handlerEnabled.IsEmpty)
			{
				if (!handlerEnabled.Contains(activeMode))
				{
					handlerEnabled = Rectangle.Union(handlerEnabled, activeMode);
				}
			}
			else
			{
				handlerEnabled = activeMode;
			}

			//image offset
			int offSet = 0;
			if (fontHandle.Outline != null)
			{
				// The padding is the outline width rounded plus 5 pixels per side, e.g. width 1
				// gives 6. The bitmap is kept at least 1 by 1 because Bitmap rejects zero sizes.
				offSet = (int)(fontHandle.Outline.Width + 0.5 + 5);
			}

			//image
			using (Bitmap bitmap = new Bitmap(Math.Max(1, handlerEnabled.Width + 2 * offSet), Math.Max(1, handlerEnabled.Height + 2 * offSet), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				// The translation maps the padded region's top-left corner to the bitmap origin,
				// which is where DrawImageUnscaled later places the bitmap.
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					//graphics translation
					graphics.TranslateTransform(-handlerEnabled.X + offSet, -handlerEnabled.Y + offSet);

					//draw image
					lineList.ToggleActivity(graphics, new Rectangle(handlerEnabled.X - offSet, handlerEnabled.Y - offSet, handlerEnabled.Width + 2 * offSet,
						handlerEnabled.Height + 2 * offSet));

					//draw annotation preview
					if (parentCaption)
					{
						SaveBuilder(graphics);
					}
				}

				using (Graphics graphics = lineList.CreateGraphics())
				{
					graphics.DrawImageUnscaled(bitmap, handlerEnabled.X - offSet, handlerEnabled.Y - offSet);
				}
			}

			//set new region
			handlerEnabled.X = uni;
			handlerEnabled.Y = scenario;
			handlerEnabled.Width = state;
			handlerEnabled.Height = tmpModify;
		}

		/// <summary>
		/// Draws the current rectangle through lineList's first resize adorner, cast to
		/// ContextOptions, and only while the drag flag is set.
		/// </summary>
		internal override void SaveBuilder(Graphics versionAvailable)
		{
			if (this.versionAvailable)
			{
				//create draw rectangle
				int uni = generator.X;
				int state = parentCaption.X - generator.X;
				if (state < 0)
				{
					uni = parentCaption.X;
					state = -state;
				}

				int scenario = generator.Y;
				int tmpModify = parentCaption.Y - generator.Y;
				if (tmpModify < 0)
				{
					scenario = parentCaption.Y;
					tmpModify = -tmpModify;
				}

				((ContextOptions)lineList.GetAnnotationResizeAdorner(0)).QuoteNode(versionAvailable, new Rectangle(uni, scenario, state, tmpModify), fontHandle);
			}
		}
	}
}
