/*
 * Command objects that each hold one visual annotation and, when run from the UI, parse a string
 * parameter and write the result onto that annotation, choosing the concrete visual class by
 * switching on the annotation's type tag. ResourceSerializer creates one of each command for a
 * single annotation and exposes them as bindable properties. Border width and color edits go
 * through small helpers that create a PdfAnnotationBorder when the annotation has none. Each
 * command class in this file reports CanExecute as true and never raises CanExecuteChanged, so its
 * enabled state never changes. Annotation types that a switch does not list are left untouched.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Sets the stroke width of the held annotation from a string parameter holding an integer.
	/// </summary>
	internal class AnnotationBorderWidthCommand : ICommand
	{
		private PdfVisualAnnotation annotation;

		public AnnotationBorderWidthCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// The parameter must be a numeric string: "3" gives width 3, while null throws
			// ArgumentNullException and text such as "3.5" throws FormatException. The int is
			// widened to double when passed to SetBorderWidth.
			int width = int.Parse(parameter as string);
			// Each case casts with as, so it depends on the type tag matching the visual class; if
			// they differ, the cast yields null and the property access throws.
			switch (annotation.Annotation.Type)
			{
			case PdfAnnotationType.Circle:
			{
				PdfVisualCircleAnnotation pdfVisualCircleAnnotation = annotation as PdfVisualCircleAnnotation;
				// The border is assigned back because SetBorderWidth may return a newly created
				// border; assigning it makes sure the annotation holds and redraws the updated
				// object.
				pdfVisualCircleAnnotation.Border = SetBorderWidth(pdfVisualCircleAnnotation.Border, width);
				break;
			}
			case PdfAnnotationType.Ink:
			{
				PdfVisualInkAnnotation pdfVisualInkAnnotation = annotation as PdfVisualInkAnnotation;
				// Ink annotations keep their stroke in Ink rather than Border, but it is the same
				// border type and is updated the same way.
				pdfVisualInkAnnotation.Ink = SetBorderWidth(pdfVisualInkAnnotation.Ink, width);
				break;
			}
			case PdfAnnotationType.Line:
			{
				PdfVisualLineAnnotation pdfVisualLineAnnotation = annotation as PdfVisualLineAnnotation;
				pdfVisualLineAnnotation.Line = SetBorderWidth(pdfVisualLineAnnotation.Line, width);
				break;
			}
			case PdfAnnotationType.PolyLine:
			case PdfAnnotationType.Polygon:
			case PdfAnnotationType.PolygonCloud:
			{
				PdfVisualPolylineAnnotation pdfVisualPolylineAnnotation = annotation as PdfVisualPolylineAnnotation;
				pdfVisualPolylineAnnotation.Border = SetBorderWidth(pdfVisualPolylineAnnotation.Border, width);
				break;
			}
			case PdfAnnotationType.Square:
			case PdfAnnotationType.Rectangle:
			{
				PdfVisualSquareAnnotation pdfVisualSquareAnnotation = annotation as PdfVisualSquareAnnotation;
				pdfVisualSquareAnnotation.Border = SetBorderWidth(pdfVisualSquareAnnotation.Border, width);
				break;
			}
			// Form field widgets store their width directly as a property, so no border object is
			// involved.
			case PdfAnnotationType.Widget:
				(annotation as PdfVisualFieldWidget).BorderWidth = width;
				break;
			}
		}

		/// <summary>
		/// Changes the given border in place and returns it, or creates a new one when null, so
		/// callers can always assign the result back.
		/// </summary>
		private PdfAnnotationBorder SetBorderWidth(PdfAnnotationBorder border, double width)
		{
			if (border == null)
			{
				border = new PdfAnnotationBorder();
			}
			border.Width = width;
			return border;
		}
	}
	/// <summary>
	/// Sets one of the held annotation's colors from a parameter of the form "key;color", where the
	/// key chooses which color property to change.
	/// </summary>
	internal class AnnotationColorCommand : ICommand
	{
		private PdfVisualAnnotation annotation;

		public AnnotationColorCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Splitting on ';' gives the key in array[0] and the color in array[1]; a parameter
			// with no ';' throws IndexOutOfRangeException at array[1].
			string[] array = (parameter as string).Split(';');
			// ColorConverter accepts WPF color names or hex strings, so "#FF8000" gives R=255,
			// G=128, B=0; only RGB is copied below, and the alpha channel is dropped.
			var color = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(array[1]);
			PdfRgbColor pdfColor = new PdfRgbColor(color.R, color.G, color.B);
			string text = array[0];
			// The key is compared with strings fetched by number from
			// ConditionQueue.RebuildConfig; a key that matches none of the three branches changes
			// nothing.
			if (text == ConditionQueue.RebuildConfig(8947))
			{
				// This branch writes fill colors: InteriorColor on shapes, text and file
				// attachments, and BackgroundColor on form widgets.
				switch (annotation.Annotation.Type)
				{
				case PdfAnnotationType.Circle:
					(annotation as PdfVisualCircleAnnotation).InteriorColor = pdfColor;
					break;
				case PdfAnnotationType.FileAttachment:
					(annotation as PdfVisualFileAttachmentAnnotation).InteriorColor = pdfColor;
					break;
				case PdfAnnotationType.Line:
					(annotation as PdfVisualLineAnnotation).InteriorColor = pdfColor;
					break;
				case PdfAnnotationType.PolyLine:
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolygonCloud:
					(annotation as PdfVisualPolylineAnnotation).InteriorColor = pdfColor;
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Rectangle:
					(annotation as PdfVisualSquareAnnotation).InteriorColor = pdfColor;
					break;
				case PdfAnnotationType.Text:
					(annotation as PdfVisualTextAnnotation).InteriorColor = pdfColor;
					break;
				case PdfAnnotationType.Widget:
					(annotation as PdfVisualFieldWidget).BackgroundColor = pdfColor;
					break;
				}
			}
			else if (text == ConditionQueue.RebuildConfig(8956))
			{
				switch (annotation.Annotation.Type)
				{
				case PdfAnnotationType.Circle:
				{
					PdfVisualCircleAnnotation pdfVisualCircleAnnotation = annotation as PdfVisualCircleAnnotation;
					pdfVisualCircleAnnotation.Border = SetBorderColor(pdfVisualCircleAnnotation.Border, pdfColor);
					break;
				}
				case PdfAnnotationType.FileAttachment:
					(annotation as PdfVisualFileAttachmentAnnotation).OutlineColor = pdfColor;
					break;
				case PdfAnnotationType.Ink:
				{
					PdfVisualInkAnnotation pdfVisualInkAnnotation = annotation as PdfVisualInkAnnotation;
					pdfVisualInkAnnotation.Ink = SetBorderColor(pdfVisualInkAnnotation.Ink, pdfColor);
					break;
				}
				case PdfAnnotationType.Line:
				{
					PdfVisualLineAnnotation pdfVisualLineAnnotation = annotation as PdfVisualLineAnnotation;
					pdfVisualLineAnnotation.Line = SetBorderColor(pdfVisualLineAnnotation.Line, pdfColor);
					break;
				}
				case PdfAnnotationType.PolyLine:
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.PolygonCloud:
				{
					PdfVisualPolylineAnnotation pdfVisualPolylineAnnotation = annotation as PdfVisualPolylineAnnotation;
					pdfVisualPolylineAnnotation.Border = SetBorderColor(pdfVisualPolylineAnnotation.Border, pdfColor);
					break;
				}
				case PdfAnnotationType.Square:
				case PdfAnnotationType.Rectangle:
				{
					PdfVisualSquareAnnotation pdfVisualSquareAnnotation = annotation as PdfVisualSquareAnnotation;
					pdfVisualSquareAnnotation.Border = SetBorderColor(pdfVisualSquareAnnotation.Border, pdfColor);
					break;
				}
				case PdfAnnotationType.Text:
					(annotation as PdfVisualTextAnnotation).OutlineColor = pdfColor;
					break;
				case PdfAnnotationType.Widget:
					(annotation as PdfVisualFieldWidget).BorderColor = pdfColor;
					break;
				}
			}
			else if (text == ConditionQueue.RebuildConfig(8971))
			{
				if (annotation.Annotation.Type == PdfAnnotationType.FreeText)
				{
					(annotation as PdfVisualFreeTextAnnotation).TextColor = pdfColor;
				}
			}
		}

		/// <summary>
		/// Same create-if-null, change-in-place rule as SetBorderWidth, applied to the color.
		/// </summary>
		private PdfAnnotationBorder SetBorderColor(PdfAnnotationBorder border, PdfColor color)
		{
			if (border == null)
			{
				border = new PdfAnnotationBorder();
			}
			border.Color = color;
			return border;
		}
	}
	/// <summary>
	/// Copies the text box contents into the annotation's Contents when run; the command parameter
	/// is ignored.
	/// </summary>
	internal class AnnotationContentsCommand : ICommand
	{
		private TextBox textBox;

		private PdfVisualAnnotation annotation;

		public AnnotationContentsCommand(PdfVisualAnnotation annotation, TextBox textBox)
		{
			this.annotation = annotation;
			this.textBox = textBox;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Only markup annotations have Contents, so for other annotation types, or when no
			// text box was supplied, the command does nothing.
			PdfMarkupAnnotation pdfMarkupAnnotation = annotation.Annotation as PdfMarkupAnnotation;
			if (pdfMarkupAnnotation != null && textBox != null)
			{
				// The text is read when the command runs, not when the command is built, so later
				// edits in the box are picked up.
				pdfMarkupAnnotation.Contents = textBox.Text;
			}
		}
	}
	/// <summary>
	/// Groups the editing commands for one annotation as bindable properties; the setters are
	/// public, so a binding source or caller can replace any command after construction.
	/// </summary>
	internal class ResourceSerializer : NetworkTable
	{
		private ICommand contentsClickCommand;

		private ICommand colorClickCommand;

		private ICommand borderWidthClickCommand;

		private ICommand borderStyleClickCommand;

		private ICommand opacityClickCommand;

		private ICommand fileAttachmentIconClickCommand;

		private ICommand fileAttachmentUploadClickCommand;

		private ICommand fileAttachmentDownloadClickCommand;

		private ICommand lineSymbolClickCommand;

		private ICommand cloudIntensityClickCommand;

		private ICommand rubberStampIconClickCommand;

		private ICommand textIconClickCommand;

		private ICommand deleteClickCommand;

		public ICommand AnnotationContentsClickCommand
		{
			get
			{
				return contentsClickCommand;
			}
			set
			{
				contentsClickCommand = value;
			}
		}

		public ICommand AnnotationColorClickCommand
		{
			get
			{
				return colorClickCommand;
			}
			set
			{
				colorClickCommand = value;
			}
		}

		public ICommand AnnotationBorderWidthClickCommand
		{
			get
			{
				return borderWidthClickCommand;
			}
			set
			{
				borderWidthClickCommand = value;
			}
		}

		public ICommand AnnotationBorderStyleClickCommand
		{
			get
			{
				return borderStyleClickCommand;
			}
			set
			{
				borderStyleClickCommand = value;
			}
		}

		public ICommand AnnotationOpacityClickCommand
		{
			get
			{
				return opacityClickCommand;
			}
			set
			{
				opacityClickCommand = value;
			}
		}

		public ICommand AnnotationFileAttachmentIconClickCommand
		{
			get
			{
				return fileAttachmentIconClickCommand;
			}
			set
			{
				fileAttachmentIconClickCommand = value;
			}
		}

		public ICommand AnnotationFileAttachmentUploadClickCommand
		{
			get
			{
				return fileAttachmentUploadClickCommand;
			}
			set
			{
				fileAttachmentUploadClickCommand = value;
			}
		}

		public ICommand AnnotationFileAttachmentDownloadClickCommand
		{
			get
			{
				return fileAttachmentDownloadClickCommand;
			}
			set
			{
				fileAttachmentDownloadClickCommand = value;
			}
		}

		public ICommand AnnotationLineSymbolClickCommand
		{
			get
			{
				return lineSymbolClickCommand;
			}
			set
			{
				lineSymbolClickCommand = value;
			}
		}

		public ICommand AnnotationCloudIntensityClickCommand
		{
			get
			{
				return cloudIntensityClickCommand;
			}
			set
			{
				cloudIntensityClickCommand = value;
			}
		}

		public ICommand AnnotationRubberStampIconClickCommand
		{
			get
			{
				return rubberStampIconClickCommand;
			}
			set
			{
				rubberStampIconClickCommand = value;
			}
		}

		public ICommand AnnotationTextIconClickCommand
		{
			get
			{
				return textIconClickCommand;
			}
			set
			{
				textIconClickCommand = value;
			}
		}

		public ICommand AnnotationDeleteClickCommand
		{
			get
			{
				return deleteClickCommand;
			}
			set
			{
				deleteClickCommand = value;
			}
		}

		/// <summary>
		/// Every command is built around the same annotation instance, so edits made through any of
		/// them land on that one object; only the delete command also needs the document view.
		/// </summary>
		public ResourceSerializer(PdfDocumentView documentView, PdfVisualAnnotation annotation, TextBox contentsTextBox)
			: base(documentView)
		{
			AnnotationContentsClickCommand = new AnnotationContentsCommand(annotation, contentsTextBox);
			AnnotationColorClickCommand = new AnnotationColorCommand(annotation);
			AnnotationBorderWidthClickCommand = new AnnotationBorderWidthCommand(annotation);
			AnnotationBorderStyleClickCommand = new StoreList(annotation);
			AnnotationOpacityClickCommand = new AnnotationOpacityCommand(annotation);
			AnnotationFileAttachmentIconClickCommand = new StubProvider(annotation);
			AnnotationFileAttachmentUploadClickCommand = new PackageInvoker(annotation);
			AnnotationFileAttachmentDownloadClickCommand = new AnnotationAttachmentDownloadCommand(annotation);
			AnnotationLineSymbolClickCommand = new DeploymentService(annotation);
			AnnotationCloudIntensityClickCommand = new DomainProvider(annotation);
			AnnotationRubberStampIconClickCommand = new XmlFileInfo(annotation);
			AnnotationTextIconClickCommand = new ViewProvider(annotation);
			AnnotationDeleteClickCommand = new AnnotationDeleteCommand(documentView, annotation);
		}
	}
	/// <summary>
	/// Removes the held annotation by passing it to the document view's ExtractControl.
	/// </summary>
	internal class AnnotationDeleteCommand : ICommand
	{
		private PdfDocumentView documentView;

		private PdfVisualAnnotation annotation;

		public AnnotationDeleteCommand(PdfDocumentView documentView, PdfVisualAnnotation annotation)
		{
			this.documentView = documentView;
			this.annotation = annotation;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			documentView.ExtractControl(annotation);
		}
	}
	/// <summary>
	/// Saves the held file attachment's embedded bytes to a file the user picks.
	/// </summary>
	internal class AnnotationAttachmentDownloadCommand : ICommand
	{
		private PdfVisualAnnotation annotation;

		public AnnotationAttachmentDownloadCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Cast with as, so the command assumes it is only run for a file attachment
			// annotation; for any other type the FileName access throws.
			PdfVisualFileAttachmentAnnotation pdfVisualFileAttachmentAnnotation = annotation as PdfVisualFileAttachmentAnnotation;
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = ConditionQueue.RebuildConfig(8980);
			// The attachment's stored file name is used as the dialog's default name.
			saveFileDialog.FileName = pdfVisualFileAttachmentAnnotation.FileName;
			// Win32 SaveFileDialog returns true on OK and false on cancel, so Value is read
			// directly and a cancel skips the write.
			if (saveFileDialog.ShowDialog().Value)
			{
				try
				{
					// WriteAllBytes creates the file or overwrites an existing one with the whole
					// Payload array.
					File.WriteAllBytes(saveFileDialog.FileName, pdfVisualFileAttachmentAnnotation.Payload);
				}
				catch (Exception ex)
				{
					// I/O failures such as access denied are shown to the user in a message box
					// with the exception text rather than propagated.
					MessageBox.Show(ConditionQueue.RebuildConfig(8995) + ex.Message, ConditionQueue.RebuildConfig(9012));
				}
			}
		}
	}
	/// <summary>
	/// Sets the held annotation's opacity from a decimal string parameter.
	/// </summary>
	internal class AnnotationOpacityCommand : ICommand
	{
		private PdfVisualAnnotation annotation;

		public AnnotationOpacityCommand(PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Parsing with the invariant culture means "0.5" reads as 0.5 whatever the user's
			// locale, where a comma-decimal culture would otherwise misread it.
			double opacity = double.Parse(parameter as string, System.Globalization.CultureInfo.InvariantCulture);
			// FreeText and Widget annotations are not listed, so opacity requests for them are
			// ignored.
			switch (annotation.Annotation.Type)
			{
			case PdfAnnotationType.Circle:
				(annotation as PdfVisualCircleAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.FileAttachment:
				(annotation as PdfVisualFileAttachmentAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Ink:
				(annotation as PdfVisualInkAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Line:
				(annotation as PdfVisualLineAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.PolyLine:
			case PdfAnnotationType.Polygon:
			case PdfAnnotationType.PolygonCloud:
				(annotation as PdfVisualPolylineAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.RubberStamp:
				(annotation as PdfVisualRubberStampAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Square:
			case PdfAnnotationType.Rectangle:
				(annotation as PdfVisualSquareAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Text:
				(annotation as PdfVisualTextAnnotation).Opacity = opacity;
				break;
			}
		}
	}
}
