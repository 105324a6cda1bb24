/*
 * Lets the user drag out a rectangle and, on release, adds a free text annotation covering it,
 * coloured from the view's default free text appearance. A left press stores the start point and
 * the page. Each move normalizes the rectangle, repaints the touched area through an off-screen
 * bitmap and draws the preview via CloneReference. The release repaints without the preview and
 * builds the annotation. The ring flag, the start and current points and the rectangle carry the
 * drag across these calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class VectorToken : StubFactory
	{
		private bool ring;

		/// <summary>
		/// Start of the drag; skipped is the latest pointer position.
		/// </summary>
		private Point lists;

		private Point skipped;

		/// <summary>
		/// After each UncheckOptions call, holds the normalized rectangle between the two points.
		/// </summary>
		private Rectangle rectangle;

		private PathVisualAppearance appearance;

		internal VectorToken (PdfDocumentView renderer) : base (renderer)
		{
			this.rectangle = new Rectangle ();
			this.appearance = renderer.DefaultFreeTextAnnotationAppearance;
		}

        /// <summary>
        /// While the start and current points differ, true only for buttons other than the left
        /// one; otherwise true.
        /// </summary>
        internal override bool RegisterResource(Point screenPosition, MouseButtons leftButton)
        {
            if (this.lists.X != skipped.X || this.lists.Y != skipped.Y)
            {
                return leftButton != MouseButtons.Left;
            }

            return true;
        }

        internal override void ChangeMenu(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
            if (leftButton == MouseButtons.Left)
            {
                if (pageHistory != null)
                {
                    this.ring = true;
                    this.lists = screenPosition;
                    this.skipped = screenPosition;
                    colorInstance = pageHistory;
                }
            }
        }

        internal override void ClosePartition(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
            if (this.ring)
            {
                if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
                {
                    screenPosition = UnregisterConfig(screenPosition);
                }

                // Passing true draws the preview rectangle into the repainted area.
                UncheckOptions(pageHistory, screenPosition, true);
            }
        }

        internal override void ClearTemplate(RegistryCollection pageHistory, Point screenPosition, MouseButtons leftButton)
        {
            if (!this.ring)
            {
                return;
            }

            this.ring = false;

            if (wrapperMap.RestrictAnnotationsToVisiblePageArea)
            {
                screenPosition = UnregisterConfig(screenPosition);
            }

            // Passing false repaints the area without the preview, erasing it before the
            // annotation is created.
            UncheckOptions(colorInstance, screenPosition, false);

			// A press and release without movement gives zero width or height, so no annotation is
			// created.
			if (this.rectangle.Width > 0)
			{
                if (this.rectangle.Height > 0)
                {
                    PdfFreeTextAnnotation freeTextAnnotation = new PdfFreeTextAnnotation();
                    freeTextAnnotation.VisualRectangle = colorInstance.FormatPath(this.rectangle);

                    SolidBrush fill = this.appearance.Fill;

                    if (fill != null)
                    {
                        freeTextAnnotation.InteriorColor = new PdfRgbColor (fill.Color.R, fill.Color.G, fill.Color.B);

                        if (fill.Color.A < 255)
                        {
                            freeTextAnnotation.Opacity = fill.Color.A / 255.0;
                        }
                    }

                    // The fill alpha sets the opacity only below 255, and an outline then
                    // overrides it with its own alpha; for example, fill alpha 100 and outline
                    // alpha 200 give about 0.784.
                    Pen outline = this.appearance.Outline;

                    if (outline != null)
                    {
                        freeTextAnnotation.BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                        freeTextAnnotation.BorderWidth = outline.Width;
                        freeTextAnnotation.Opacity = outline.Color.A / 255.0;
                    }

                    CloneTextFile(freeTextAnnotation);
                }
			}
        }

		/// <summary>
		/// Renders the union of the old and new rectangles, plus a margin, into a bitmap and copies
		/// it to the view at once, so each move costs a single draw on screen.
		/// </summary>
		private void UncheckOptions(RegistryCollection pageHistory, Point screenPosition, bool linebreak)
		{
			this.skipped = screenPosition;

			int originX = this.lists.X;
			// The rectangle is normalized; for example, start (20,90) and pointer (70,40) give
			// origin (20,40), width 50 and height 50.
			int width = this.skipped.X - this.lists.X;

			if (width < 0)
			{
				originX = this.skipped.X;
				width = -width;
			}

			int originY = this.lists.Y;
			int height = this.skipped.Y - this.lists.Y;

			if (height < 0)
			{
				originY = this.skipped.Y;
				height = -height;
			}

			Rectangle rawRectangle = new Rectangle(originX, originY, width, height);

			// The stored rectangle is empty on the first move, so it takes the new rectangle then.
			if (!this.rectangle.IsEmpty)
			{
				if (!this.rectangle.Contains(rawRectangle))
				{
					this.rectangle = Rectangle.Union(this.rectangle, rawRectangle);
				}
			}
			else
			{
				this.rectangle = rawRectangle;
			}

			int addition = 0;

			if (this.appearance.Outline != null)
			{
				// The margin is the pen width plus 5.5, truncated; for example, a 1.5-pixel pen
				// gives 7.
				addition = (int) (appearance.Outline.Width + 5.5);
			}

			// Width and height are kept at least 1, because Bitmap rejects zero sizes.
			using (Bitmap spot = new Bitmap(Math.Max(1, this.rectangle.Width + 2 * addition), Math.Max(1, this.rectangle.Height + 2 * addition), PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(spot))
				{
					graphics.TranslateTransform(-this.rectangle.X + addition, -this.rectangle.Y + addition);
					wrapperMap.ChangeGroup(graphics, new Rectangle(this.rectangle.X - addition, this.rectangle.Y - addition, this.rectangle.Width + 2 * addition, this.rectangle.Height + 2 * addition), false, null);

					if (linebreak)
					{
						CloneReference(graphics);
					}
				}

				using (Graphics graphics = wrapperMap.CreateGraphics())
				{
					graphics.DrawImageUnscaled(spot, this.rectangle.X - addition, this.rectangle.Y - addition);
				}
			}

			// Storing only the current rectangle makes the next union cover exactly this preview
			// and the next one.
			this.rectangle.X = originX;
			this.rectangle.Y = originY;
			this.rectangle.Width = width;
			this.rectangle.Height = height;
		}

		/// <summary>
		/// Draws the current normalized drag rectangle with the free text appearance through
		/// LoadProcess(0), and only while a drag is in progress.
		/// </summary>
		internal override void CloneReference(Graphics graphics)
		{
			if (this.ring)
			{
                int originX = this.lists.X;
                int width = this.skipped.X - this.lists.X;

                if (width < 0)
                {
                    originX = this.skipped.X;
                    width = -width;
                }

                int originY = this.lists.Y;
                int height = this.skipped.Y - this.lists.Y;

                if (height < 0)
                {
                    originY = this.skipped.Y;
                    height = -height;
                }

				wrapperMap.LoadProcess(0).TestToolbar(graphics, new Rectangle(originX, originY, width, height), this.appearance);
			}
		}
	}
}
