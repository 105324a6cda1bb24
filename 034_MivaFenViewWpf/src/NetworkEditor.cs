/*
 * Exposes one ICommand property per annotation editing action so that WPF bindings can reach them.
 * The constructor passes the document view to the RegistryInfo base and builds every command over
 * the same annotation, so all of them act on that one object. Only the contents command receives
 * the text box, and only the last one receives the document view. Each property is settable, so a
 * caller may swap a command after construction.
 */
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.View;
using MivaFen.View.Annotations;

namespace MivaFen.View.Wpf
{
	class NetworkEditor : RegistryInfo
	{
		#region [.fields.]

		/// <summary>
		/// Backing fields for the command properties below; each stays null until the constructor
		/// fills it.
		/// </summary>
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

		#endregion

		#region [.ctor().]

		/// <summary>
		/// Commands are created eagerly, one instance each, and keep the annotation and text box
		/// references they are given. The contents command copies the text box text into the markup
		/// contents. The color command reads an Aspect;Color string, and the opacity command parses
		/// an invariant-culture number. The file attachment icon command sets IconName, and the
		/// download command writes the attachment payload through a save dialog. The line symbol
		/// command reads names such as Arrow1 or 1Arrow.
		/// </summary>
		public NetworkEditor(PdfDocumentView documentView, PdfVisualAnnotation annotation, TextBox contentsTextBox)
			: base(documentView)
		{
			AnnotationContentsClickCommand = new BitmapContext(annotation, contentsTextBox);
			AnnotationColorClickCommand = new EmulatorSet(annotation);
			AnnotationBorderWidthClickCommand = new ReferenceList(annotation);
			AnnotationBorderStyleClickCommand = new ConfigTree(annotation);
			AnnotationOpacityClickCommand = new SymbolService(annotation);
			AnnotationFileAttachmentIconClickCommand = new StreamCollection(annotation);
			AnnotationFileAttachmentUploadClickCommand = new AddinSettings(annotation);
			AnnotationFileAttachmentDownloadClickCommand = new TeltanexSite(annotation);
			AnnotationLineSymbolClickCommand = new BookmarkOptions(annotation);
			AnnotationCloudIntensityClickCommand = new VectorSerializer(annotation);
			AnnotationRubberStampIconClickCommand = new BitmapType(annotation);
			AnnotationTextIconClickCommand = new BuilderOptions(annotation);
			// The delete command hands the annotation to the document view's LoadNetwork.
			AnnotationDeleteClickCommand = new MenuDictionary(documentView, annotation);
		}

		#endregion

		#region [.properties.]

		/// <summary>
		/// The properties are plain get/set wrappers, and their setters raise no change
		/// notification.
		/// </summary>
		public ICommand AnnotationContentsClickCommand
		{
			get { return annotationContentsClickCommand; }
			set { annotationContentsClickCommand = value; }
		}

		public ICommand AnnotationColorClickCommand
		{
			get { return annotationColorClickCommand; }
			set { annotationColorClickCommand = value; }
		}

		public ICommand AnnotationBorderWidthClickCommand
		{
			get { return annotationBorderWidthClickCommand; }
			set { annotationBorderWidthClickCommand = value; }
		}

		public ICommand AnnotationBorderStyleClickCommand
		{
			get { return annotationBorderStyleClickCommand; }
			set { annotationBorderStyleClickCommand = value; }
		}

		public ICommand AnnotationOpacityClickCommand
		{
			get { return annotationOpacityClickCommand; }
			set { annotationOpacityClickCommand = value; }
		}

		public ICommand AnnotationFileAttachmentIconClickCommand
		{
			get { return annotationFileAttachmentIconClickCommand; }
			set { annotationFileAttachmentIconClickCommand = value; }
		}

		public ICommand AnnotationFileAttachmentUploadClickCommand
		{
			get { return annotationFileAttachmentUploadClickCommand; }
			set { annotationFileAttachmentUploadClickCommand = value; }
		}

		public ICommand AnnotationFileAttachmentDownloadClickCommand
		{
			get { return annotationFileAttachmentDownloadClickCommand; }
			set { annotationFileAttachmentDownloadClickCommand = value; }
		}

		public ICommand AnnotationLineSymbolClickCommand
		{
			get { return annotationLineSymbolClickCommand; }
			set { annotationLineSymbolClickCommand = value; }
		}

		public ICommand AnnotationCloudIntensityClickCommand
		{
			get { return annotationCloudIntensityClickCommand; }
			set { annotationCloudIntensityClickCommand = value; }
		}

		public ICommand AnnotationRubberStampIconClickCommand
		{
			get { return annotationRubberStampIconClickCommand; }
			set { annotationRubberStampIconClickCommand = value; }
		}

		public ICommand AnnotationTextIconClickCommand
		{
			get { return annotationTextIconClickCommand; }
			set { annotationTextIconClickCommand = value; }
		}

		public ICommand AnnotationDeleteClickCommand
		{
			get { return annotationDeleteClickCommand; }
			set { annotationDeleteClickCommand = value; }
		}

		#endregion
	}
}
