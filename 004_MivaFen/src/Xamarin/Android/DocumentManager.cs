/*
 * Stores state for one entry: a link to another DocumentManager, two DialogEventArgs references,
 * three integers, two XmlFileManager values and an array of ProjectProvider. The constructor fills
 * only some of these, and everything is read and written through plain properties.
 */
namespace MivaFen.Xamarin.Android
{
	internal class DocumentManager
	{
		private DocumentManager reasonCount = null;
		private DialogEventArgs lastCaption = null;
		private DialogEventArgs nextNames = null;
		private int windowEnabled;
		private int lineHeader;
		private int generatorPosition;
		/// <summary>
		/// Both XmlFileManager fields start as XmlFileManager.nextNames until a setter replaces
		/// them.
		/// </summary>
		private XmlFileManager timerLength = XmlFileManager.nextNames;
		private XmlFileManager parentVariable = XmlFileManager.nextNames;
		private ProjectProvider[] versionToken = null;

		/// <summary>
		/// Sets GenerateValue from reasonCount and EditContext from the token's RegisterResource.
		/// LoadMenu keeps its default of 0, and InsertSymbol and SendProject stay null.
		/// </summary>
		internal DocumentManager( int reasonCount, QueueToken nextNames )
		{
			this.lastCaption = new DialogEventArgs();
			this.lastCaption.SelectQueue = nextNames;
			// RegisterMethod and ClearFolder start as the same DialogEventArgs. Changes made to
			// that object through one property are therefore seen through the other until either
			// property is reassigned.
			this.nextNames = this.lastCaption;

			this.lineHeader = reasonCount;
			this.generatorPosition = nextNames.RegisterResource;
		}

		internal DocumentManager InsertSymbol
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

		internal DialogEventArgs RegisterMethod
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

		internal DialogEventArgs ClearFolder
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

		internal int LoadMenu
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

		internal int GenerateValue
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
		internal int EditContext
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

		internal XmlFileManager IncreaseNode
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

		internal XmlFileManager IncreaseProject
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

		internal ProjectProvider[] SendProject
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
