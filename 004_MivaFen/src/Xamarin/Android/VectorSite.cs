/*
 * Stores state for one entry with the same field layout as DocumentManager: a link to another
 * VectorSite, two DialogEventArgs references, three integers, two XmlFileManager values and a
 * ProjectProvider array, all exposed through plain properties.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	class VectorSite
	{
		/// <summary>
		/// Null until EditPartition is set; it lets one VectorSite refer to another.
		/// </summary>
		private VectorSite reasonCount = null;
		private DialogEventArgs nextNames = null;
		private DialogEventArgs lastCaption = null;
		/// <summary>
		/// The constructor never sets this field, so SaveReference reads 0 until it is assigned.
		/// </summary>
		private int windowEnabled;
		private int lineHeader;
		private int generatorPosition;
		private XmlFileManager parentVariable = XmlFileManager.nextNames;
		private XmlFileManager timerLength = XmlFileManager.nextNames;
		private ProjectProvider[] versionToken = null;

		/// <summary>
		/// Copies reasonCount into SortDevice and the token's RegisterResource into OpenContext. It
		/// then points SplitMenu and UnregisterMethod at one new DialogEventArgs whose SelectQueue
		/// is the token.
		/// </summary>
		internal VectorSite( int reasonCount, QueueToken nextNames )
		{
			DialogEventArgs boundLayoutChangesHandler = new DialogEventArgs();
			boundLayoutChangesHandler.SelectQueue = nextNames;
			this.lineHeader = reasonCount;
			this.generatorPosition = nextNames.RegisterResource;

			// Because both fields share the object, changes made to it through either property
			// show in the other until one of them is reassigned.
			this.nextNames = boundLayoutChangesHandler;
			this.lastCaption = boundLayoutChangesHandler;
		}

		internal VectorSite EditPartition
		{
			get
			{
				return this.reasonCount;
			}
			set
			{
				this.reasonCount = value;
			}
		}

		internal DialogEventArgs SplitMenu
		{
			get
			{
				return this.nextNames;
			}
			set
			{
				this.nextNames = value;
			}
		}

		internal DialogEventArgs UnregisterMethod
		{
			get
			{
				return this.lastCaption;
			}
			set
			{
				this.lastCaption = value;
			}
		}

		internal int SaveReference
		{
			get
			{
				return this.windowEnabled;
			}
			set
			{
				this.windowEnabled = value;
			}
		}

		internal int SortDevice
		{
			get
			{
				return this.lineHeader;
			}
			set
			{
				this.lineHeader = value;
			}
		}
		internal int OpenContext
		{
			get
			{
				return this.generatorPosition;
			}
			set
			{
				this.generatorPosition = value;
			}
		}

		internal XmlFileManager SaveProject
		{
			get
			{
				return this.parentVariable;
			}
			set
			{
				this.parentVariable = value;
			}
		}

		internal XmlFileManager IncreaseGroup
		{
			get
			{
				return this.timerLength;
			}
			set
			{
				this.timerLength = value;
			}
		}

		internal ProjectProvider[] IncreaseConfig
		{
			get
			{
				return this.versionToken;
			}
			set
			{
				this.versionToken = value;
			}
		}
	}
}
