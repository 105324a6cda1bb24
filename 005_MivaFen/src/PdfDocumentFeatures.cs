using System.ComponentModel;

namespace MivaFen
{
	/// <summary>
	/// Represents features that document has.
	/// </summary>
	public class PdfDocumentFeatures
	{
		#region Fields
		private bool enablePages;
		private bool enablePageGraphics;
		private bool enablePageAnnotations;
		private bool enableDocumentOutline;
		private bool enableDocumentFormFields;
		private bool enableDocumentJavaScriptBlocks;
		private bool enableDocumentFileAttachments;
		private bool enableDocumentNamedDestinations;
		private bool closeMenuItem;
		private bool buildFile;
		private bool incrementalViewLoad;
		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Create new instance of the <see cref="PdfDocumentFeatures"/> class.
		/// </summary>
		public PdfDocumentFeatures()
		{
			closeMenuItem = false;
			buildFile = false;
			enablePages = true;
		}

		/// <summary>
		/// Create new instance of the <see cref="PdfDocumentFeatures"/> class.
		/// </summary>
		internal PdfDocumentFeatures(bool enabled)
		{
			enableDocumentFileAttachments = enabled;
			enableDocumentFormFields = enabled;
			enableDocumentJavaScriptBlocks = enabled;
			enableDocumentNamedDestinations = enabled;
			enableDocumentOutline = enabled;
			buildFile = enabled;
			closeMenuItem = enabled;
			enablePageAnnotations = enabled;
			enablePageGraphics = enabled;
			enablePages = enabled;
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether to use pages collection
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

		/// <summary>
		/// Gets or sets a value indicating whether to use pages graphics objects.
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

		/// <summary>
		/// Gets or sets a value indicating whether to use pages annotations.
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

		/// <summary>
		/// Gets or sets a value indicating whether to use outline.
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

		/// <summary>
		/// Gets or sets a value indicating whether to use form fields.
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

		/// <summary>
		/// Gets or sets a value indicating whether to use javascript blocks.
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

		/// <summary>
		/// Gets or sets a value indicating whether to use file attachments.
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

		/// <summary>
		/// Gets or sets a value indicating whether to use named destinations.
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

		internal bool CloseMenuItem
		{
			get
			{
				return closeMenuItem;
			}
			set
			{
				closeMenuItem = value;
			}
		}

		internal bool BuildFile
		{
			get
			{
				return buildFile;
			}
			set
			{
				buildFile = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this document will be loaded incrementally.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncrementalViewLoad
		{
			get
			{
				return incrementalViewLoad;
			}
			set
			{
				incrementalViewLoad = value;
				// Turning incremental loading on forces pages, form fields and page annotations
				// on; turning it off leaves them as they are.
				if (incrementalViewLoad)
				{
					// loading the document incrementally requires these to be enabled.
					enablePages = true;
					enableDocumentFormFields = true;
					enablePageAnnotations = true;
				}
			}
		}
		#endregion
	}
}
