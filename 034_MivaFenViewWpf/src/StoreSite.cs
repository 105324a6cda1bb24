/*
 * Changes the border style of a visual annotation to one named by a string parameter: "None",
 * "Dashed", "LongDash", "Dot" or "DashDot". Execute first identifies square and polyline
 * annotations by type test, then identifies circle, line, ink, link and widget annotations by the
 * underlying annotation's Type. It applies the style to the matching border object. All but the
 * widget case go through UpdateBorderStyle, and GetDashPattern scales dash lengths by the current
 * border width. Unknown style names leave the style unchanged.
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
	#region  StoreSite 

	/// <summary> 
	/// Command that changes border style of pdf annotation. 
	/// </summary> 
	internal class StoreSite : ICommand
	{
		#region  Fields 

		/// <summary>
		/// Any visual annotation; Execute decides which border property to change.
		/// </summary>
		private PdfVisualAnnotation annotation;
		private EventHandler canExecuteChanged;

		#endregion // Fields 

		#region  Constructors 

		/// <summary> 
		/// Creates a StoreSite object. 
		/// </summary> 
		public StoreSite(PdfVisualAnnotation annotation)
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

				// Lock-free subscription: the combined list is published with CompareExchange,
				// retrying when another thread replaced the field meanwhile.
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
				// Same retry loop as add, using Delegate.Remove.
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
			// A non-string parameter gives null, which matches no style case, so no style is set;
			// a missing border is still created by UpdateBorderStyle.
			var borderStyle = parameter as string;
			var squareAnnotation = this.annotation as PdfVisualSquareAnnotation;

			if(squareAnnotation != null)
			{
				// The returned border is assigned back because UpdateBorderStyle returns a new
				// object when the annotation had none.
				squareAnnotation.Border = UpdateBorderStyle(squareAnnotation.Border, borderStyle);
				return;
			}

			var polylineAnnotation = this.annotation as PdfVisualPolylineAnnotation;

			if(polylineAnnotation != null)
			{
				polylineAnnotation.Border = UpdateBorderStyle(polylineAnnotation.Border, borderStyle);
				return;
			}

			#region PdfAnnotationType.Circle 

			// From here on the kind is chosen by the underlying annotation's Type, and the visual
			// annotation is cast to the matching class.
			if(this.annotation.Annotation.Type == PdfAnnotationType.Circle)
			{
				var circleAnnotation = this.annotation as PdfVisualCircleAnnotation;

				circleAnnotation.Border = UpdateBorderStyle(circleAnnotation.Border, borderStyle);
				return;
			}

			#endregion // PdfAnnotationType.Circle 

			#region PdfAnnotationType.Line 

			if(this.annotation.Annotation.Type == PdfAnnotationType.Line)
			{
				var lineAnnotation = this.annotation as PdfVisualLineAnnotation;

				// Line annotations keep their style in Line, not Border; ink annotations likewise
				// use Ink below.
				lineAnnotation.Line = UpdateBorderStyle(lineAnnotation.Line, borderStyle);
				return;
			}

			#endregion // PdfAnnotationType.Line 

			#region PdfAnnotationType.Ink 

			if(this.annotation.Annotation.Type == PdfAnnotationType.Ink)
			{
				var inkAnnotation = this.annotation as PdfVisualInkAnnotation;

				inkAnnotation.Ink = UpdateBorderStyle(inkAnnotation.Ink, borderStyle);
				return;
			}

			#endregion // PdfAnnotationType.Ink 

			#region PdfAnnotationType.Link 

			if(this.annotation.Annotation.Type == PdfAnnotationType.Link)
			{
				var linkAnnotation = this.annotation as PdfVisualLinkAnnotation;

				linkAnnotation.Border = UpdateBorderStyle(linkAnnotation.Border, borderStyle);
				return;
			}

			#endregion // PdfAnnotationType.Link 

			#region PdfAnnotationType.Widget 

			if(this.annotation.Annotation.Type == PdfAnnotationType.Widget)
			{
				var fieldWidget = this.annotation as PdfVisualFieldWidget;

				// Widgets carry their own BorderStyle and BorderDashPattern instead of a
				// PdfAnnotationBorder; both are set between BeginUpdate and EndUpdate.
				fieldWidget.BeginUpdate();
				switch(borderStyle)
				{
					case "None":
						fieldWidget.BorderStyle = PdfAnnotationBorderStyle.None;
						fieldWidget.BorderDashPattern = null;
						break;
					case "Dashed":
					case "LongDash":
					case "Dot":
					case "DashDot":
                        fieldWidget.BorderStyle = PdfAnnotationBorderStyle.Dashed;
                        // Uses the widget's BorderWidth, e.g. a width of 1 with "Dashed" gives 3,
                        // 4.
                        fieldWidget.BorderDashPattern = GetDashPattern(borderStyle, fieldWidget.BorderWidth);
						break;

					default:
						break;
				}
				fieldWidget.EndUpdate();
				return;
			}

			#endregion // PdfAnnotationType.Widget 
		}

		#endregion // Execute 

		/// <summary>
		/// Returns the given border, or a new one if it was null. "None" clears the dash pattern;
		/// the four dashed names set Style to Dashed with a width-scaled pattern; any other name
		/// only ensures that a border exists.
		/// </summary>
		private PdfAnnotationBorder UpdateBorderStyle(PdfAnnotationBorder border, string borderStyle)
		{
			if(border == null)
			{
				border = new PdfAnnotationBorder();
			}

            switch (borderStyle)
			{
				case "None":
                    border.Style = PdfAnnotationBorderStyle.None;
                    border.DashPattern = null;
                    break;
				case "Dashed":
				case "LongDash":
				case "Dot":
                case "DashDot":
                    border.Style = PdfAnnotationBorderStyle.Dashed;
					// The pattern uses the border's Width at this moment, e.g. width 2 with
					// "Dashed" gives 6, 8.
					border.DashPattern = GetDashPattern(borderStyle, border.Width);
					break;

				default:
					break;
			}

			return border;
		}

		/// <summary>
		/// Builds dash and gap lengths as multiples of the border width, with 0.1 for dot-sized
		/// dashes. Returns null for names it does not know, including "None".
		/// </summary>
		private double[] GetDashPattern(string borderStyle, double borderWidth)
		{
			var dashPattern = (double[])null;

			switch(borderStyle)
			{
				case "Dashed":
                    // Width 1 gives a dash of 3 followed by a gap of 4.
                    dashPattern = new double[]{borderWidth * 3, borderWidth * 4};
					break;

				case "LongDash":
                    dashPattern = new double[]{borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2};
					break;
				case "Dot":
					// With a width of 1 this gives 3, 2, 0.1, 2, 0.1, 2: a dash followed by two
					// dots.
					dashPattern = new double[]{borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2, 0.1, borderWidth * 2};
					break;
				case "DashDot":
					// With a width of 2 this gives 6, 4, 0.1, 4, a dash followed by a dot.
					dashPattern = new double[]{borderWidth * 3, borderWidth * 2, 0.1, borderWidth * 2};
					break;

				default:
					break;
			}

			return dashPattern;
		}

        #endregion // Methods 
	}

	#endregion // StoreSite 
}
