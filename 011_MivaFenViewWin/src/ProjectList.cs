/*
 * Lets the user drag out a rectangle and adds a form field to that rectangle on the page, of the
 * kind chosen by the interaction mode. A left press records the start point and the page. Each
 * move recomputes the rectangle, repaints the touched area off-screen and draws the preview
 * through CloneReference. The release repaints once more without the preview, builds the field and
 * hands it to AllocateRegistry, which lets the view refuse the addition through an event before
 * adding the field to the page. The start point, current point, rectangle and ring flag carry the
 * drag between these calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
    internal class ProjectList : StubFactory
    {
        /// <summary>
        /// Read once in the constructor, so the field type follows the mode that was current when
        /// this object was created.
        /// </summary>
        private PdfUserInteractionMode interactionMode;

        private bool ring;

        /// <summary>
        /// Drag start point; skipped holds the latest pointer position, and the two are equal right
        /// after a press.
        /// </summary>
        private Point lists;

        private Point skipped;

        /// <summary>
        /// Screen area last drawn as preview; UncheckOptions leaves it holding the current
        /// normalized drag rectangle.
        /// </summary>
        private Rectangle rectangle;

        private PathVisualAppearance appearance;

        internal ProjectList(PdfDocumentView renderer) : base(renderer)
        {
            this.rectangle = new Rectangle();
            this.appearance = renderer.DefaultFormFieldAppearance;
            interactionMode = renderer.UserInteractionMode;
        }

        /// <summary>
        /// While the start and current points differ, returns true only for buttons other than the
        /// left one; when they coincide it returns true.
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

            UncheckOptions(colorInstance, screenPosition, false);

            PdfField field = null;
            // The field name is a fixed prefix followed by the current local time, formatted with
            // a stored pattern.
            string fieldName = ProjectToken.UpdateGroup(3779) + DateTime.Now.ToString(ProjectToken.UpdateGroup(3782));

            switch (this.interactionMode)
            {
                case PdfUserInteractionMode.AddTextBoxField:
                {
                    field = new PdfTextBoxField(fieldName);
                    break;
                }

                // Check boxes and radio buttons get an export value and a check or circle style on
                // their first widget.
                case PdfUserInteractionMode.AddCheckBoxField:
                {
                    field = new PdfCheckBoxField(fieldName);
                    (field.Widgets[0] as PdfCheckBoxWidget).ExportValue = ProjectToken.UpdateGroup(3799);
                    ((field.Widgets[0] as PdfCheckWidget)).CheckStyle = PdfCheckStyle.Check;
                    break;
                }

                case PdfUserInteractionMode.AddRadioButtonField:
                {
                    field = new PdfRadioButtonField(fieldName);
                    field.Widgets.Add(new PdfRadioButtonWidget());

                    (field.Widgets[0] as PdfCheckWidget).ExportValue = ProjectToken.UpdateGroup(3799);
                    (field.Widgets[0] as PdfCheckWidget).CheckStyle = PdfCheckStyle.Circle;
                    break;
                }

                case PdfUserInteractionMode.AddListBoxField:
                {
                    field = new PdfListBoxField(fieldName);
                    break;
                }

                case PdfUserInteractionMode.AddComboBoxField:
                {
                    field = new PdfComboBoxField(fieldName);
                    break;
                }

                case PdfUserInteractionMode.AddPushButtonField:
                {
                    field = new PdfPushButtonField(fieldName);
                    break;
                }

                case PdfUserInteractionMode.AddSignatureField:
                {
                    field = new PdfSignatureField(fieldName);
                    break;
                }
            }

            // After UncheckOptions, this.rectangle holds the final normalized drag rectangle,
            // which FormatPath converts to page coordinates.
            field.Widgets[0].VisualRectangle = colorInstance.FormatPath(this.rectangle);

            // The fill and outline of the default form field appearance become the widget
            // background and border; a missing brush or pen leaves those properties unset.
            SolidBrush fill = this.appearance.Fill;

            if (fill != null)
            {
                field.Widgets[0].BackgroundColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
            }

            Pen outline = this.appearance.Outline;

            if (outline != null)
            {
                field.Widgets[0].BorderColor = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
                field.Widgets[0].BorderWidth = outline.Width;
            }

            AllocateRegistry(field);
        }

        /// <summary>
        /// Wraps the field for the page and adds it unless the pre-add event refuses.
        /// OrderReference on the first widget stays false during setup and becomes true only after
        /// a successful add, followed by EndUpdate.
        /// </summary>
        protected void AllocateRegistry(PdfField field)
        {
            PdfVisualField visualField = PdfVisualField.UnregisterDirectory(field);
            visualField.VisualWidgets[0].OrderReference = false;

            visualField.JoinSymbol = true;
            bool allowAdd = true;

            // When the view's Delete flag is set, the widget's page is assigned first and
            // ConnectAction is raised; a handler that clears AllowAdd stops the addition.
            if (wrapperMap.Delete)
            {
                visualField.VisualWidgets[0].VisualPage = colorInstance.TestSolution;

                PdfVisualFieldAddEventArgs eventArgs = new PdfVisualFieldAddEventArgs(visualField);
                wrapperMap.ConnectAction(eventArgs);
                allowAdd = eventArgs.AllowAdd;
            }

            if (allowAdd)
            {
                colorInstance.TestSolution.VisualFields.Add(visualField);

                // A second event follows the add when ChangeSymbol is set; its arguments are not
                // read back.
                if (wrapperMap.ChangeSymbol)
                {
                    PdfVisualFieldAddEventArgs eventArgs = new PdfVisualFieldAddEventArgs(visualField);
                    wrapperMap.SelectPlugin(eventArgs);
                }

                visualField.VisualWidgets[0].OrderReference = true;
                visualField.VisualWidgets[0].EndUpdate();
            }
        }

		/// <summary>
		/// Moves the current point and normalizes the drag rectangle. It then repaints the union of
		/// the old and new rectangles, plus a margin, into an off-screen bitmap, optionally draws
		/// the preview into it, and copies the bitmap to the view in a single draw.
		/// </summary>
		private void UncheckOptions(RegistryCollection pageHistory, Point screenPosition, bool linebreak)
		{
			this.skipped = screenPosition;

			int originX = this.lists.X;
			// Normalizing lets the drag go in any direction; for example, start (100,50) and
			// pointer (60,80) give origin (60,50), width 40 and height 30.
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

			// On the first move the stored rectangle is empty, so only the new area is repainted.
			if (!this.rectangle.IsEmpty)
			{
				// Growing to the union means the area a shrinking rectangle left behind is
				// repainted as well.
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
                // The margin on every side is the pen width plus 5.5, truncated; for example, a
                // 2-pixel pen gives 7, so the outline stroke falls inside the repainted area.
                addition = (int)(appearance.Outline.Width + 5.5);
			}

			// Math.Max keeps the bitmap at least 1x1, since Bitmap rejects a zero width or height.
			using (Bitmap spot = new Bitmap(Math.Max(1, this.rectangle.Width + 2 * addition), Math.Max(1, this.rectangle.Height + 2 * addition), PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(spot))
				{
					// The translation maps view coordinates onto the bitmap, so ChangeGroup and
					// CloneReference can draw with unchanged coordinates.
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

			// Resetting to the current rectangle makes the next union cover only this preview and
			// the next one.
			this.rectangle.X = originX;
			this.rectangle.Y = originY;
			this.rectangle.Width = width;
			this.rectangle.Height = height;
		}

        /// <summary>
        /// Recomputes the normalized rectangle from the start and current points and draws it with
        /// the form field appearance through LoadProcess(0); nothing is drawn outside a drag.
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
