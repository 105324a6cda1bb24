/*
 * Sets a colour on a visual annotation from a parameter of the form target;colour. The colour part
 * is parsed with WPF's ColorConverter and reduced to an RGB PDF colour, dropping alpha. The target
 * part is compared with strings from PaneStream.EnableMenuItem to choose interior, outline or text
 * colour. Each target then tries annotation kinds in a fixed order and sets the first that fits.
 * UpdateBorderColor is used where the colour lives in a border object that may not exist yet.
 */
using System;
using System.Windows.Input;
using MivaFen.View;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	#region  StreamSite 

	/// <summary> 
	/// Command that changes interior, outline or text color of pdf annotation. 
	/// </summary> 
	/// <remarks> 
	/// Expects a parameter in form "target;color". 
	/// </remarks> 
	internal class StreamSite : ICommand
	{
		#region  Fields 

		/// <summary>
		/// Any visual annotation; Execute decides which colour property applies.
		/// </summary>
		private PdfVisualAnnotation annotation;
		private EventHandler canExecuteChanged;

		#endregion // Fields 

		#region  Constructors 

		/// <summary> 
		/// Creates a StreamSite object. 
		/// </summary> 
		public StreamSite(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		#endregion // Constructors

		#region Events 

		public event EventHandler CanExecuteChanged
		{
			add
			{
				EventHandler previous;

				// Lock-free subscription: the new list is published with CompareExchange and
				// rebuilt if another thread changed the field in between.
				EventHandler current = canExecuteChanged;
				do
				{
					previous = current;
					EventHandler combined = (EventHandler)System.Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref canExecuteChanged, combined, previous);
				}
				while ((object)current != (object)previous);
			}

			remove
			{
				EventHandler previous;
				// Same retry loop as add, with Delegate.Remove.
				EventHandler current = canExecuteChanged;
				do
				{
					previous = current;
					EventHandler combined = (EventHandler)System.Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref canExecuteChanged, combined, previous);
				}
				while ((object)current != (object)previous);
			}
		}

		#endregion // Events 

		#region  Methods 

		#region  CanExecute 

		/// <summary> 
		/// Retrieves information about executing this command. 
		/// Returns always true. 
		/// </summary> 
		public bool CanExecute(object parameter)
		{
			return true;
		}

		#endregion // CanExecute 

		#region  Execute 

		/// <summary> 
		/// Called when command is invoked. 
		/// </summary> 
		public void Execute(object parameter)
		{
			// For "x;#FF0000" the parts are "x" and "#FF0000"; only the first two parts are read.
			var colorParts = (parameter as string).Split(new char[] { ';' });
			// Accepts the forms ColorConverter understands, such as a named colour ("Red") or hex
			// ("#80FF0000").
			var mediaColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(colorParts[1]);
			// Alpha is dropped: "#80FF0000" becomes R 255, G 0, B 0.
			var rgbColor = new PdfRgbColor(mediaColor.R, mediaColor.G, mediaColor.B);
			var colorTarget = colorParts[0];

			#region Interior color 

			// Interior colour target. The parameter's target must equal the string EnableMenuItem
			// returns exactly, as == on strings is an ordinal, case-sensitive comparison.
			if(colorTarget == PaneStream.EnableMenuItem(8241))
			{
				var squareAnnotation = this.annotation as PdfVisualSquareAnnotation;

				if(squareAnnotation != null)
				{
					squareAnnotation.InteriorColor = rgbColor;
					return;
				}

				var polylineAnnotation = this.annotation as PdfVisualPolylineAnnotation;

				if(polylineAnnotation != null)
				{
					polylineAnnotation.InteriorColor = rgbColor;
					return;
				}

				// Circle and line annotations are recognised by the underlying annotation's Type
				// rather than by a type test.
				if(this.annotation.Annotation.Type == PdfAnnotationType.Circle)
				{
					(this.annotation as PdfVisualCircleAnnotation).InteriorColor = rgbColor;
					return;
				}

				if(this.annotation.Annotation.Type == PdfAnnotationType.Line)
				{
					(this.annotation as PdfVisualLineAnnotation).InteriorColor = rgbColor;
					return;
				}

				var fileAttachmentAnnotation = this.annotation as PdfVisualFileAttachmentAnnotation;

				if(fileAttachmentAnnotation != null)
				{
					fileAttachmentAnnotation.InteriorColor = rgbColor;
					return;
				}

				var textAnnotation = this.annotation as PdfVisualTextAnnotation;

				if(textAnnotation != null)
				{
					textAnnotation.InteriorColor = rgbColor;
					return;
				}

				// For form field widgets, the interior colour is their BackgroundColor; any other
				// kind is left unchanged.
				if(this.annotation.Annotation.Type == PdfAnnotationType.Widget)
				{
					(this.annotation as PdfVisualFieldWidget).BackgroundColor = rgbColor;
				}
				return;
			}

			#endregion // Interior color 

			#region Outline color 

			// Outline colour target. Square, polyline, circle, line and ink annotations get the
			// colour in a border object; file attachment and text annotations use OutlineColor;
			// widgets use BorderColor.
			if(colorTarget == PaneStream.EnableMenuItem(8250))
			{
				var squareAnnotation = this.annotation as PdfVisualSquareAnnotation;

				if(squareAnnotation != null)
				{
					squareAnnotation.Border = UpdateBorderColor(squareAnnotation.Border, rgbColor);
					return;
				}

				var polylineAnnotation = this.annotation as PdfVisualPolylineAnnotation;

				if(polylineAnnotation != null)
				{
					polylineAnnotation.Border = UpdateBorderColor(polylineAnnotation.Border, rgbColor);
					return;
				}

				if(this.annotation.Annotation.Type == PdfAnnotationType.Circle)
				{
					var circleAnnotation = this.annotation as PdfVisualCircleAnnotation;

					circleAnnotation.Border = UpdateBorderColor(circleAnnotation.Border, rgbColor);
					return;
				}

				if(this.annotation.Annotation.Type == PdfAnnotationType.Line)
				{
					var lineAnnotation = this.annotation as PdfVisualLineAnnotation;

					// Line annotations keep their outline in Line rather than Border, and ink
					// annotations keep it in Ink.
					lineAnnotation.Line = UpdateBorderColor(lineAnnotation.Line, rgbColor);
					return;
				}

				if(this.annotation.Annotation.Type == PdfAnnotationType.Ink)
				{
					var inkAnnotation = this.annotation as PdfVisualInkAnnotation;

					inkAnnotation.Ink = UpdateBorderColor(inkAnnotation.Ink, rgbColor);
					return;
				}

				var fileAttachmentAnnotation = this.annotation as PdfVisualFileAttachmentAnnotation;

				if(fileAttachmentAnnotation != null)
				{
					fileAttachmentAnnotation.OutlineColor = rgbColor;
					return;
				}

				var textAnnotation = this.annotation as PdfVisualTextAnnotation;

				if(textAnnotation != null)
				{
					textAnnotation.OutlineColor = rgbColor;
					return;
				}

				if(this.annotation.Annotation.Type == PdfAnnotationType.Widget)
				{
					(this.annotation as PdfVisualFieldWidget).BorderColor = rgbColor;
				}
				return;
			}

			#endregion // Outline color 

			#region Text color 

			// Text colour target; only free text annotations are changed, and a target matching
			// none of the three changes nothing.
			if(colorTarget == PaneStream.EnableMenuItem(8265))
			{
				var freeTextAnnotation = this.annotation as PdfVisualFreeTextAnnotation;

				if(freeTextAnnotation != null)
				{
					freeTextAnnotation.TextColor = rgbColor;
				}
			}

			#endregion // Text color 
		}

		#endregion // Execute 

		/// <summary>
		/// Returns the given border with its Color set, or a new border carrying the colour when
		/// there was none. Callers assign the result back so that a new border gets attached.
		/// </summary>
		private PdfAnnotationBorder UpdateBorderColor(PdfAnnotationBorder border, PdfColor color)
		{
			if(border == null)
			{
				border = new PdfAnnotationBorder();
			}

			border.Color = color;

			return border;
		}

		#endregion // Methods 
	}

	#endregion // StreamSite 
}
