using System.ComponentModel;

namespace MivaFen
{
	/// <summary>
	/// Defines features that should be loaded with the document
	/// </summary>
	public class PdfDocumentFeatures
	{
		/// <summary>
		/// Initializes a new instance of the PdfDocumentFeatures class.
		/// </summary>
		public PdfDocumentFeatures()
		{
			// Default construction leaves every loading feature false except pages, and the
			// internal UI flags are also off.
			showDockingPane = false;
			generateMenuItem = false;
			enablePages = true;
		}

		/// <summary>
		/// Initializes a new instance of the PdfDocumentFeatures class.
		/// </summary>
		/// <param name="loadElements">True to set all features to true. False to set all features to false.</param>
		internal PdfDocumentFeatures(bool loadElements)
		{
			enableDocumentJavaScriptBlocks = loadElements;
			enablePageGraphics = loadElements;
			enablePageAnnotations = loadElements;
			enableDocumentOutline = loadElements;
			enableDocumentFormFields = loadElements;
			enableDocumentFileAttachments = loadElements;
			enableDocumentNamedDestinations = loadElements;
			showDockingPane = loadElements;
			generateMenuItem = loadElements;
			enablePages = loadElements;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the document pages should be loaded.
		/// </summary>
		public bool EnablePages
		{
			get
			{
				return enablePages;
			}

			set
			{
				enablePages = value;
			}
		}

		private bool enablePages;

		/// <summary>
		/// Gets or sets a value indicating whether the page content should be loaded.
		/// </summary>
		public bool EnablePageGraphics
		{
			get
			{
				return enablePageGraphics;
			}

			set
			{
				enablePageGraphics = value;
			}
		}

		private bool enablePageGraphics;

		/// <summary>
		/// Gets or sets a value indicating whether the page annotations should be loaded.
		/// </summary>
		public bool EnablePageAnnotations
		{
			get
			{
				return enablePageAnnotations;
			}

			set
			{
				enablePageAnnotations = value;
			}
		}

		private bool enablePageAnnotations;

		/// <summary>
		/// Gets or sets a value indicating whether the document outline should be loaded.
		/// </summary>
		public bool EnableDocumentOutline
		{
			get
			{
				return enableDocumentOutline;
			}

			set
			{
				enableDocumentOutline = value;
			}
		}

		private bool enableDocumentOutline;

		/// <summary>
		/// Gets or sets a value indicating whether the document form fields should be loaded.
		/// </summary>
		public bool EnableDocumentFormFields
		{
			get
			{
				return enableDocumentFormFields;
			}

			set
			{
				enableDocumentFormFields = value;
			}
		}

		private bool enableDocumentFormFields;

		/// <summary>
		/// Gets or sets a value indicating whether the document JavaScript blocks should be loaded.
		/// </summary>
		public bool EnableDocumentJavaScriptBlocks
		{
			get
			{
				return enableDocumentJavaScriptBlocks;
			}

			set
			{
				enableDocumentJavaScriptBlocks = value;
			}
		}

		private bool enableDocumentJavaScriptBlocks;

		/// <summary>
		/// Gets or sets a value indicating whether the document file attachments should be loaded.
		/// </summary>
		public bool EnableDocumentFileAttachments
		{
			get
			{
				return enableDocumentFileAttachments;
			}

			set
			{
				enableDocumentFileAttachments = value;
			}
		}

		private bool enableDocumentFileAttachments;

		/// <summary>
		/// Gets or sets a value indicating whether the document named destinations should be loaded.
		/// </summary>
		public bool EnableDocumentNamedDestinations
		{
			get
			{
				return enableDocumentNamedDestinations;
			}

			set
			{
				enableDocumentNamedDestinations = value;
			}
		}

		private bool enableDocumentNamedDestinations;

		internal bool ShowDockingPane
		{
			get
			{
				return showDockingPane;
			}

			set
			{
				showDockingPane = value;
			}
		}

		private bool showDockingPane;

		internal bool GenerateMenuItem
		{
			get
			{
				return generateMenuItem;
			}

			set
			{
				generateMenuItem = value;
			}
		}

		private bool generateMenuItem;

		private bool incrementalViewLoad;

		/// <summary>
		/// Gets or sets a value indicating whether incremental view load is enabled.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncrementalViewLoad
		{
			get
			{
				return incrementalViewLoad;
			}

			// Turning incremental loading on forces pages, form fields and annotations on. Turning
			// it off restores nothing, so those flags stay true until they are changed one by one.
			set
			{
				incrementalViewLoad = value;
				if (!incrementalViewLoad)
				{
					return;
				}
				// Setting these fields directly bypasses the public setters. Later changes to
				// those flags can switch them back off while incremental loading stays true.
				enablePages = true;
				enableDocumentFormFields = true;
				enablePageAnnotations = true;
			}
		}
	}
}
