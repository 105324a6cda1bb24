namespace MivaFen.View.Wpf
{
	// Abstract class for drawing operations.
	internal class BuilderConverter : StubToken
	{
		// Annotation style.
		protected PathVisualAppearance AnnotationAppearance;

		// Settings.
		protected ServerSettings Settings;

		// Creates the new instance of the class.
		internal BuilderConverter(PdfDocumentView view)
			: base(view)
		{
		}

		// Gets or sets the settings.
		internal ServerSettings CurrentSettings
		{
			// Exposes the protected settings field to other classes in this assembly.
			get { return Settings; }
			set { Settings = value; }
		}
	}
}
