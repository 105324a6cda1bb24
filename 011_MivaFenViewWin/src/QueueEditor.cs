/*
 * Draws a straight line annotation by dragging, or moves one end of an existing line when an
 * AssistantEditor is given. For a new line, mouse down places both ends at the click. For an edit,
 * ExtractTemplate must run first to load the two ends and which one stays fixed, and mouse down
 * keeps them. Moves set the free end through AttachGroup, which can snap it while Shift is held
 * and repaints a preview. Mouse up either builds a PdfLineAnnotation from the default line
 * appearance and passes it to ToggleReference, or writes the new ends back into the edited
 * annotation and calls the editor's BuildDialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class QueueEditor : CommandLayout
	{
		/// <summary>
		/// True from a left mouse down on a page until the matching mouse up.
		/// </summary>
		bool namesList;
		/// <summary>
		/// Fixed end of the line and its free end, which follows the pointer.
		/// </summary>
		PointF nextUri, nameInstance;
		/// <summary>
		/// Bounds stored by the last AttachGroup call, used as the area to repaint next.
		/// </summary>
		RectangleF lineHeader;
		PathVisualAppearance filterCollection;

		/// <summary>
		/// True when the loaded first point is the fixed end; on release, it decides which end is
		/// written as the from point.
		/// </summary>
		bool fontList;

		internal QueueEditor(PdfDocumentView namesList, AssistantEditor nextUri)
			:
			base(namesList)
		{
			lineHeader = new Rectangle();
			filterCollection = namesList.DefaultLineAnnotationAppearance;

			// While this command runs, the editor's EditAddin flag stays false; it is set back to
			// true on release.
			currentHandler = nextUri;
			if (nextUri != null)
			{
                nextUri.EditAddin = false;
			}
		}

		internal override bool BatchBuildForm(Point namesList, MouseButtons nextUri)
		{
			if (nextUri == MouseButtons.Left)
			{
				return (this.nextUri.X == nameInstance.X && this.nextUri.Y == nameInstance.Y);
			}

			return true;
		}

		internal override void ExtractTemplate(object namesList)
		{
			// Expects an object[] holding an int and a PointF[] of at least two points; any other
			// shape throws on cast or index.
			object[] a = (object[])namesList;
			fontList = (int)a[0] == 1;

			PointF[] b = (PointF[])a[1];

			// For example, flag 0 with points {A, B} makes B the fixed end and A the free end.
			if (fontList)
			{
				nextUri = b[0];
				nameInstance = b[1];
			}
			else
			{
				nextUri = b[1];
				nameInstance = b[0];
			}
		}

		internal override void UncheckAction(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (nameInstance == MouseButtons.Left)
			{
				if (namesList != null)
				{
					this.namesList = true;
					cancelID = namesList;

					// While editing, the ends loaded by ExtractTemplate are kept, so moving the
					// pointer moves the existing free end.
					if (currentHandler == null)
					{
						this.nextUri = (PointF)nextUri;
						this.nameInstance = (PointF)nextUri;
					}
				}
			}
		}

		internal override void EditAddin(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (this.namesList)
			{
				if (messageDisposed.RestrictAnnotationsToVisiblePageArea)
				{
					nextUri = IncreasePartition(nextUri);
				}

				AttachGroup(namesList, nextUri, true);
			}
		}

		internal override void HideDomain(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (!this.namesList)
				return;
			this.namesList = false;

			if (messageDisposed.RestrictAnnotationsToVisiblePageArea)
			{
				nextUri = IncreasePartition(nextUri);
			}

			AttachGroup(cancelID, nextUri, false);

			if (currentHandler == null)
			{
				PdfLineAnnotation pdfLineAnnotation = new PdfLineAnnotation();
				// The fixed end becomes the from point and the released end the to point, both
				// mapped through the page layout.
				pdfLineAnnotation.SetPoints(cancelID.RemoveStream(this.nextUri.X, this.nextUri.Y), cancelID.RemoveStream(this.nameInstance.X, this.nameInstance.Y));

				SolidBrush solidBrush = filterCollection.Fill;
				if (solidBrush != null)
				{
					pdfLineAnnotation.InteriorColor = new PdfRgbColor(solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);
					if (solidBrush.Color.A < 255)
					{
						pdfLineAnnotation.Opacity = solidBrush.Color.A / 255.0;
					}
				}

				Pen pen = filterCollection.Outline;
				if (pen != null)
				{
					// Pen color, width and dash pattern go to the line border; any non-solid dash
					// style becomes Dashed, and the pen alpha replaces the fill's opacity.
					pdfLineAnnotation.Line = new PdfAnnotationBorder();
					pdfLineAnnotation.Line.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
					pdfLineAnnotation.Line.Width = pen.Width;
					if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
					{
						pdfLineAnnotation.Line.Style = PdfAnnotationBorderStyle.Dashed;
					}
					pdfLineAnnotation.Line.DashPattern = PathVisualAppearance.ViewForm(pen);
					pdfLineAnnotation.Opacity = pen.Color.A / 255.0;
				}

				ToggleReference(pdfLineAnnotation);
			}
			else
			{
                currentHandler.EditAddin = true;

				PdfPoint fromPoint, toPoint;

				// Maps the ends back in their loaded order; with fontList false, the free end is
				// written as the from point and the fixed end as the to point.
				if (fontList)
				{
					fromPoint = cancelID.RemoveStream(this.nextUri.X, this.nextUri.Y);
					toPoint = cancelID.RemoveStream(this.nameInstance.X, this.nameInstance.Y);
				}
				else
				{
					fromPoint = cancelID.RemoveStream(this.nameInstance.X, this.nameInstance.Y);
					toPoint = cancelID.RemoveStream(this.nextUri.X, this.nextUri.Y);
				}

				(currentHandler.ChangeEmulator.Annotation as PdfLineAnnotation).SetPoints(fromPoint, toPoint);
                currentHandler.ChangeEmulator.AttachEditor = true;
                currentHandler.BuildDialog(messageDisposed.Zoom, messageDisposed.OrderDialog);
			}

			this.nextUri = PointF.Empty;
		}

		private void AttachGroup(SymbolLayout namesList, Point nextUri, bool nameInstance)
		{
			this.nameInstance = (PointF)nextUri;

			// Holding Shift snaps the line to vertical, horizontal or 45°. A dX/dY ratio below tan
			// 22.5° ≈ 0.414 makes it vertical, and a ratio above tan 67.5° ≈ 2.414 makes it
			// horizontal. Otherwise both offsets take the larger length; for example, dX 30 and dY
			// 20 give ratio 1.5, so the end moves to the anchor plus (30, 30), keeping the signs.
			if (Control.ModifierKeys.HasFlag(Keys.Shift))
			{
				int signX = Math.Sign(this.nameInstance.X - this.nextUri.X);
				int signY = Math.Sign(this.nameInstance.Y - this.nextUri.Y);

				float dX = Math.Abs(this.nameInstance.X - this.nextUri.X);
				float dY = Math.Abs(this.nameInstance.Y - this.nextUri.Y);

				// A zero offset is left as it is, which also avoids dividing by zero.
				if (dX != 0 && dY != 0)
				{
					if (dX / dY < Math.Tan(Math.PI / 8))
					{
						this.nameInstance.X = this.nextUri.X;
					}
					else if (dX / dY > Math.Tan(3 * Math.PI / 8))
					{
						this.nameInstance.Y = this.nextUri.Y;
					}
					else
					{
						var maxSquareLenght = Math.Max(dX, dY);
						this.nameInstance.X = this.nextUri.X + signX * maxSquareLenght;
						this.nameInstance.Y = this.nextUri.Y + signY * maxSquareLenght;
					}

					// The snapped end goes through IncreasePartition under the same setting as the
					// raw point.
					if (messageDisposed.RestrictAnnotationsToVisiblePageArea)
					{
						this.nameInstance = IncreasePartition(this.nameInstance);
					}
				}
			}

			float x = this.nextUri.X;
			float width = this.nameInstance.X - this.nextUri.X;
			if (width < 0)
			{
				x = this.nameInstance.X;
				width = -width;
			}

			float y = this.nextUri.Y;
			float height = this.nameInstance.Y - this.nextUri.Y;
			if (height < 0)
			{
				y = this.nameInstance.Y;
				height = -height;
			}

			RectangleF rectangle = new RectangleF(x, y, width, height);

			// The first frame takes the new bounds; later frames grow the old bounds to cover the
			// new ones, so the previous preview gets painted over.
			if (lineHeader != RectangleF.Empty)
			{
				if (!lineHeader.Contains(rectangle))
				{
					lineHeader = RectangleF.Union(lineHeader, rectangle);
				}
			}
			else
			{
				lineHeader = rectangle;
			}

			int bitmapArea = 0;
			if (filterCollection.Outline != null)
			{
				bitmapArea = (int)(filterCollection.Outline.Width + 5.5);
			}

			// Float bounds are rounded to pixels by adding 0.5 and truncating; for example, width
			// 10.4 with padding 7 gives (int)24.9 = 24.
			int bitmapWidth = Math.Max(1, (int)(lineHeader.Width + 2 * bitmapArea + 0.5));
			int bitmapHeight = Math.Max(1, (int)(lineHeader.Height + 2 * bitmapArea + 0.5));
			using (Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics Graphics2D = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Antialiasing smooths slanted preview lines.
					Graphics2D.SmoothingMode = SmoothingMode.AntiAlias;
					Graphics2D.TranslateTransform(-(int)(lineHeader.X - bitmapArea + 0.5), -(int)(lineHeader.Y - bitmapArea + 0.5));
	                messageDisposed.DeleteStub(Graphics2D, new Rectangle((int)(lineHeader.X - bitmapArea + 0.5), (int)(lineHeader.Y - bitmapArea + 0.5), bitmapWidth, bitmapHeight), false, null);
					if (nameInstance)
					{
						SelectEditor(Graphics2D);
					}
				}

				using (System.Drawing.Graphics windowDevice = messageDisposed.CreateGraphics())
				{
					windowDevice.DrawImageUnscaled(bitmap, (int)(lineHeader.X - bitmapArea + 0.5), (int)(lineHeader.Y - bitmapArea + 0.5));
				}
			}

			lineHeader.X = x;
			lineHeader.Y = y;
			lineHeader.Width = width;
			lineHeader.Height = height;
		}

		internal override void SelectEditor(System.Drawing.Graphics namesList)
		{
			if (this.namesList)
			{
				// Draws the line with the outline pen and, while editing, a handle at each end
				// using the selection rectangle appearance.
				if (filterCollection.Outline != null)
				{
					namesList.DrawLine(filterCollection.Outline, nextUri.X, nextUri.Y, nameInstance.X, nameInstance.Y);
				}

				if (currentHandler != null)
				{
					DeviceEventArgs windowRenderer = messageDisposed.ShowWindow(0);

					// The brush is set on the shared selection appearance only while the two
					// handles are drawn, and it is removed before the using block disposes it.
					using (SolidBrush brush = windowRenderer.UncheckResource(messageDisposed.AnnotationSelectionRectangleAppearance))
					{
						messageDisposed.AnnotationSelectionRectangleAppearance.FormatGroup = brush;
						windowRenderer.EnableWindow(namesList, (int)(nextUri.X + 0.5), (int)(nextUri.Y + 0.5), messageDisposed.AnnotationSelectionRectangleAppearance);
						windowRenderer.EnableWindow(namesList, (int)(nameInstance.X + 0.5), (int)(nameInstance.Y + 0.5), messageDisposed.AnnotationSelectionRectangleAppearance);
						messageDisposed.AnnotationSelectionRectangleAppearance.FormatGroup = null;
					}
				}
			}
		}
	}
}
