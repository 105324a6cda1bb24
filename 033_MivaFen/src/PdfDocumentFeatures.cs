/*
 * Holds a set of independent on/off switches for named PDF document features, each stored in a
 * private field behind a property. Most setters only store the value given. The
 * IncrementalViewLoad setter also turns on pages, form fields and annotations. The public
 * constructor enables only pages, while the internal one sets every flag except
 * incrementalViewLoad to one given value.
 */
using System.ComponentModel;
namespace MivaFen
{
	public class PdfDocumentFeatures
	{
		private bool pages;
		private bool pageGraphics;
		private bool pageAnnotations;
		private bool documentOutline;
		private bool documentFormFields;
		private bool documentJavaScriptBlocks;
		private bool documentFileAttachments;
		private bool documentNamedDestinations;
		private bool selectBitmap;
		private bool selectLine;
		private bool incrementalViewLoad;
		public bool EnablePages
		{
			get
			{
				return this.pages;
			}
			set
			{
				this.pages = value;
			}
		}
		public bool EnablePageGraphics
		{
			get
			{
				return this.pageGraphics;
			}
			set
			{
				this.pageGraphics = value;
			}
		}
		public bool EnablePageAnnotations
		{
			get
			{
				return this.pageAnnotations;
			}
			set
			{
				this.pageAnnotations = value;
			}
		}
		public bool EnableDocumentOutline
		{
			get
			{
				return this.documentOutline;
			}
			set
			{
				this.documentOutline = value;
			}
		}
		public bool EnableDocumentFormFields
		{
			get
			{
				return this.documentFormFields;
			}
			set
			{
				this.documentFormFields = value;
			}
		}
		public bool EnableDocumentJavaScriptBlocks
		{
			get
			{
				return this.documentJavaScriptBlocks;
			}
			set
			{
				this.documentJavaScriptBlocks = value;
			}
		}
		public bool EnableDocumentFileAttachments
		{
			get
			{
				return this.documentFileAttachments;
			}
			set
			{
				this.documentFileAttachments = value;
			}
		}
		public bool EnableDocumentNamedDestinations
		{
			get
			{
				return this.documentNamedDestinations;
			}
			set
			{
				this.documentNamedDestinations = value;
			}
		}
		/// <summary>
		/// Being internal, SelectBitmap and SelectLine can be read or changed only within this
		/// assembly, and they stay false unless the internal constructor is given true.
		/// </summary>
		internal bool SelectBitmap
		{
			get
			{
				return this.selectBitmap;
			}
			set
			{
				this.selectBitmap = value;
			}
		}
		internal bool SelectLine
		{
			get
			{
				return this.selectLine;
			}
			set
			{
				this.selectLine = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool IncrementalViewLoad
		{
			get
			{
				return this.incrementalViewLoad;
			}
			set
			{
				this.incrementalViewLoad = value;
				// Setting true forces the three flags on, but setting false leaves them as they
				// are. A later setter such as EnablePages = false can still switch one of them off
				// while this flag stays true.
				if (this.incrementalViewLoad)
				{
					this.pages = true;
					this.documentFormFields = true;
					this.pageAnnotations = true;
				}
			}
		}
		/// <summary>
		/// Besides pages, every flag stays false; the explicit false assignments match the default.
		/// </summary>
		public PdfDocumentFeatures()
		{
			this.selectBitmap = false;
			this.selectLine = false;
			this.pages = true;
		}
		/// <summary>
		/// Passing false leaves even pages off, unlike the public constructor. incrementalViewLoad
		/// is never set here, so it stays false either way.
		/// </summary>
		internal PdfDocumentFeatures(bool enableAll)
		{
			this.documentFileAttachments = enableAll;
			this.documentFormFields = enableAll;
			this.documentJavaScriptBlocks = enableAll;
			this.documentNamedDestinations = enableAll;
			this.documentOutline = enableAll;
			this.selectLine = enableAll;
			this.selectBitmap = enableAll;
			this.pageAnnotations = enableAll;
			this.pageGraphics = enableAll;
			this.pages = enableAll;
		}
	}
}
