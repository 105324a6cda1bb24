/*
 * Builds the WPF commands that an annotation's property editor binds to, one ICommand per editable
 * setting, each holding the same PdfVisualAnnotation given to the container's constructor. Each
 * Execute reads the button's CommandParameter, usually a string, casts the annotation to the
 * concrete visual type the setting applies to, and writes one property on it. Changes go straight
 * to the live annotation object. The upload command reads a whole chosen file into an attachment,
 * and the delete command also takes the document view.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using MivaFen.View.Annotations;
using MivaFen.Annotations;
using System.IO;
using Microsoft.Win32;

namespace MivaFen.View.Wpf
{
	/// <summary>
	/// Groups the commands for one annotation so a panel can bind to them through properties. The
	/// constructor creates all thirteen at once, so every command captures the annotation passed
	/// here.
	/// </summary>
	internal class AnnotationClickCommands : NetworkManager
	{
		private ICommand annotationContentsClickCommand;
		private ICommand annotationColorClickCommand;
		private ICommand annotationBorderWidthClickCommand;
		private ICommand annotationBorderStyleClickCommand;
		private ICommand annotationOpacityClickCommand;
		private ICommand annotationFileAttachmentIconClickCommand;
		private ICommand annotationFileAttachmentUploadClickCommand;
		private ICommand annotationFileAttachmentDownloadClickCommand;
		private ICommand annotationLineSymbolClickCommand;
		private ICommand annotationCloudIntensityClickCommand;
		private ICommand annotationRubberStampIconClickCommand;
		private ICommand annotationTextIconClickCommand;
		private ICommand annotationDeleteClickCommand;
		public AnnotationClickCommands(PdfDocumentView documentView, global::MivaFen.View.Annotations.PdfVisualAnnotation annotation, global::System.Windows.Controls.TextBox contentsTextBox)
			: base(documentView)
		{
			// The contents command is the only one that also receives the text box.
			this.AnnotationContentsClickCommand = new PageFactory(annotation, contentsTextBox);
			this.AnnotationColorClickCommand = new ComponentAttribute(annotation);
			this.AnnotationBorderWidthClickCommand = new ActivityHelper(annotation);
			this.AnnotationBorderStyleClickCommand = new ReferenceScope(annotation);
			this.AnnotationOpacityClickCommand = new AnnotationOpacityCommand(annotation);
			this.AnnotationFileAttachmentIconClickCommand = new FileAttachmentIconCommand(annotation);
			this.AnnotationFileAttachmentUploadClickCommand = new FileAttachmentUploadCommand(annotation);
			this.AnnotationFileAttachmentDownloadClickCommand = new PluginConverter(annotation);
			this.AnnotationLineSymbolClickCommand = new LineSymbolCommand(annotation);
			this.AnnotationCloudIntensityClickCommand = new CloudIntensityCommand(annotation);
			this.AnnotationRubberStampIconClickCommand = new RubberStampIconCommand(annotation);
			this.AnnotationTextIconClickCommand = new TextIconCommand(annotation);
			// The delete command gets the document view as well, because it acts through the view
			// rather than on the annotation alone.
			this.AnnotationDeleteClickCommand = new AnnotationDeleteCommand(documentView, annotation);
		}
		public ICommand AnnotationContentsClickCommand
		{
			get
			{
				return this.annotationContentsClickCommand;
			}
			set
			{
				this.annotationContentsClickCommand = value;
			}
		}
		public ICommand AnnotationColorClickCommand
		{
			get
			{
				return this.annotationColorClickCommand;
			}
			set
			{
				this.annotationColorClickCommand = value;
			}
		}
		public ICommand AnnotationBorderWidthClickCommand
		{
			get
			{
				return this.annotationBorderWidthClickCommand;
			}
			set
			{
				this.annotationBorderWidthClickCommand = value;
			}
		}
		public ICommand AnnotationBorderStyleClickCommand
		{
			get
			{
				return this.annotationBorderStyleClickCommand;
			}
			set
			{
				this.annotationBorderStyleClickCommand = value;
			}
		}
		public ICommand AnnotationOpacityClickCommand
		{
			get
			{
				return this.annotationOpacityClickCommand;
			}
			set
			{
				this.annotationOpacityClickCommand = value;
			}
		}
		public ICommand AnnotationFileAttachmentIconClickCommand
		{
			get
			{
				return this.annotationFileAttachmentIconClickCommand;
			}
			set
			{
				this.annotationFileAttachmentIconClickCommand = value;
			}
		}
		public ICommand AnnotationFileAttachmentUploadClickCommand
		{
			get
			{
				return this.annotationFileAttachmentUploadClickCommand;
			}
			set
			{
				this.annotationFileAttachmentUploadClickCommand = value;
			}
		}
		public ICommand AnnotationFileAttachmentDownloadClickCommand
		{
			get
			{
				return this.annotationFileAttachmentDownloadClickCommand;
			}
			set
			{
				this.annotationFileAttachmentDownloadClickCommand = value;
			}
		}
		public ICommand AnnotationLineSymbolClickCommand
		{
			get
			{
				return this.annotationLineSymbolClickCommand;
			}
			set
			{
				this.annotationLineSymbolClickCommand = value;
			}
		}
		public ICommand AnnotationCloudIntensityClickCommand
		{
			get
			{
				return this.annotationCloudIntensityClickCommand;
			}
			set
			{
				this.annotationCloudIntensityClickCommand = value;
			}
		}
		public ICommand AnnotationRubberStampIconClickCommand
		{
			get
			{
				return this.annotationRubberStampIconClickCommand;
			}
			set
			{
				this.annotationRubberStampIconClickCommand = value;
			}
		}
		public ICommand AnnotationTextIconClickCommand
		{
			get
			{
				return this.annotationTextIconClickCommand;
			}
			set
			{
				this.annotationTextIconClickCommand = value;
			}
		}
		public ICommand AnnotationDeleteClickCommand
		{
			get
			{
				return this.annotationDeleteClickCommand;
			}
			set
			{
				this.annotationDeleteClickCommand = value;
			}
		}
	}
	/// <summary>
	/// When invoked, passes its annotation to the document view's TestOutline and ignores the
	/// parameter.
	/// </summary>
	internal class AnnotationDeleteCommand : ICommand
	{
		private PdfDocumentView documentView;
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public AnnotationDeleteCommand(PdfDocumentView documentView, global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
		{
			this.documentView = documentView;
			this.annotation = annotation;
		}
		public event EventHandler CanExecuteChanged;
		/// <summary>
		/// Returns true, and CanExecuteChanged is not raised in this class, so a bound control
		/// stays enabled. Every command below follows the same pattern.
		/// </summary>
		public bool CanExecute(object parameter)
		{
			return true;
		}
		public void Execute(object parameter)
		{
			this.documentView.TestOutline(this.annotation);
		}
	}
	internal class FileAttachmentIconCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public FileAttachmentIconCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}
		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter)
		{
			return true;
		}
		/// <summary>
		/// The parameter string becomes the attachment's icon name unchanged. A non-string
		/// parameter becomes null through the as cast.
		/// </summary>
		public void Execute(object parameter)
		{
			(this.annotation as PdfVisualFileAttachmentAnnotation).IconName = parameter as string;
		}
	}
	internal class FileAttachmentUploadCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public FileAttachmentUploadCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}
		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter)
		{
			return true;
		}
		/// <summary>
		/// Opens a file picker that shows all files. The file is loaded only if the user confirms:
		/// the full bytes become the payload, and only the name part becomes the file name, for
		/// example report.pdf from C:\docs\report.pdf.
		/// </summary>
		public void Execute(object parameter)
		{
			PdfVisualFileAttachmentAnnotation attachment = this.annotation as PdfVisualFileAttachmentAnnotation;
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "All Files|*.*";
			// ShowDialog returns a nullable bool whose Value is false when the user cancels, which
			// leaves the attachment unchanged.
			if (dialog.ShowDialog().Value)
			{
				attachment.Payload = File.ReadAllBytes(dialog.FileName);
				attachment.FileName = Path.GetFileName(dialog.FileName);
			}
		}
	}
	internal class LineSymbolCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public LineSymbolCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}
		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter)
		{
			return true;
		}
		/// <summary>
		/// The parameter encodes which end of the line to change and the symbol to use, with a
		/// single b as prefix or suffix.
		/// </summary>
		public void Execute(object parameter)
		{
			string symbol = parameter as string;
			PdfVisualLineAnnotation line = this.annotation as PdfVisualLineAnnotation;
			// A trailing b selects the start end: "arrowb" is trimmed to "arrow" and sets
			// StartLineSymbol to ClosedArrow. This test runs first, so "bcircleb" takes this
			// branch, is trimmed to "bcircle" and matches nothing.
			if(symbol.EndsWith("b"))
			{
				symbol = symbol.Substring(0, symbol.Length - 1);
				switch(symbol)
				{
				case "arrow":
					line.StartLineSymbol = PdfLineEndSymbol.ClosedArrow;
					break;
				case "diamond":
					line.StartLineSymbol = PdfLineEndSymbol.Diamond;
					break;
				case "circle":
					line.StartLineSymbol = PdfLineEndSymbol.Circle;
					break;
				case "square":
					line.StartLineSymbol = PdfLineEndSymbol.Square;
					break;
				}
			}
			else
			{
				// A leading b selects the end: "bsquare" becomes "square" and sets EndLineSymbol.
				// Names outside the four cases, and strings with no b at either side, leave the
				// line unchanged.
				if(symbol.StartsWith("b"))
				{
					symbol = symbol.Substring(1);
					switch(symbol)
					{
					case "arrow":
						line.EndLineSymbol = PdfLineEndSymbol.ClosedArrow;
						break;
					case "diamond":
						line.EndLineSymbol = PdfLineEndSymbol.Diamond;
						break;
					case "circle":
						line.EndLineSymbol = PdfLineEndSymbol.Circle;
						break;
					case "square":
						line.EndLineSymbol = PdfLineEndSymbol.Square;
						break;
					}
				}
			}
		}
	}
	internal class AnnotationOpacityCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public AnnotationOpacityCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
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
			// Parsed with the invariant culture, so "0.5" reads as 0.5 even where the system uses
			// a decimal comma.
			double opacity = double.Parse(parameter as string, CultureInfo.InvariantCulture);
			// The model's annotation type decides which visual subclass to cast to, since Opacity
			// is set on each subclass. Polygon, Polyline and Highlight share the polyline visual,
			// and Square and Underline share the square visual. Types not listed are ignored.
			switch(this.annotation.Annotation.Type)
			{
			case PdfAnnotationType.Circle:
				(this.annotation as PdfVisualCircleAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.FileAttachment:
				(this.annotation as PdfVisualFileAttachmentAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Ink:
				(this.annotation as PdfVisualInkAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Line:
				(this.annotation as PdfVisualLineAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Polygon:
			case PdfAnnotationType.Polyline:
			case PdfAnnotationType.Highlight:
				(this.annotation as PdfVisualPolylineAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.RubberStamp:
				(this.annotation as PdfVisualRubberStampAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Square:
			case PdfAnnotationType.Underline:
				(this.annotation as PdfVisualSquareAnnotation).Opacity = opacity;
				break;
			case PdfAnnotationType.Text:
				(this.annotation as PdfVisualTextAnnotation).Opacity = opacity;
				break;
			default:
				break;
			}
		}
	}
	internal class CloudIntensityCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public CloudIntensityCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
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
			// Integer parse, so "2" is accepted but "2.5" throws a FormatException.
			int intensity = int.Parse(parameter as string, CultureInfo.InvariantCulture);
			// Only Square and Polygon models are cast to their cloud visual classes. For other
			// types the parsed value goes unused.
			switch(this.annotation.Annotation.Type)
			{
			case PdfAnnotationType.Square:
				(this.annotation as PdfVisualCloudSquareAnnotation).Intensity = intensity;
				break;
			case PdfAnnotationType.Polygon:
				(this.annotation as PdfVisualCloudPolygonAnnotation).Intensity = intensity;
				break;
			default:
				break;
			}
		}
	}
	internal class RubberStampIconCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public RubberStampIconCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}
		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter)
		{
			return true;
		}
		/// <summary>
		/// Sets the stamp name directly from the parameter string.
		/// </summary>
		public void Execute(object parameter)
		{
			(this.annotation as PdfVisualRubberStampAnnotation).StampName = parameter as string;
		}
	}
	internal class TextIconCommand : ICommand
	{
		private global::MivaFen.View.Annotations.PdfVisualAnnotation annotation;
		public TextIconCommand(global::MivaFen.View.Annotations.PdfVisualAnnotation annotation)
		{
			this.annotation = annotation;
		}
		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter)
		{
			return true;
		}
		/// <summary>
		/// Sets the text annotation's icon name directly from the parameter string.
		/// </summary>
		public void Execute(object parameter)
		{
			(this.annotation as PdfVisualTextAnnotation).IconName = parameter as string;
		}
	}
}
