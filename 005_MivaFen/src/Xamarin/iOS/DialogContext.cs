/*
 * Holds mutable state behind read-write properties with no validation: an integer, two
 * StreamLoader references, two flags, a WindowAttribute and several more integers. Nothing here
 * reads or changes the fields beyond plain get and set.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DialogContext
	{
		private int previousOutput;

		private StreamLoader activeLock;

		private StreamLoader lastNames;

		private bool firstColor;

		private bool rootSession;

		private int nextCategory;

		private WindowAttribute lastPath;

		private int childGenerator;

		private int uriID;

		private int pathCache;

		private int lastHandler;

		internal int BatchBuildMethod
		{
			get
			{
				return this.previousOutput;
			}
			set
			{
				this.previousOutput = value;
			}
		}

		internal StreamLoader ResolveReference
		{
			get
			{
				return this.activeLock;
			}
			set
			{
				this.activeLock = value;
			}
		}

		internal StreamLoader AttachConfig
		{
			get
			{
				return this.lastNames;
			}
			set
			{
				this.lastNames = value;
			}
		}

		internal bool DetachMenuItem
		{
			get
			{
				return this.firstColor;
			}
			set
			{
				this.firstColor = value;
			}
		}

		internal bool DisconnectImage
		{
			get
			{
				return this.rootSession;
			}
			set
			{
				this.rootSession = value;
			}
		}

		internal int HideReference
		{
			get
			{
				return this.nextCategory;
			}
			set
			{
				this.nextCategory = value;
			}
		}

		internal WindowAttribute ShowDatabase
		{
			get
			{
				return this.lastPath;
			}
			set
			{
				this.lastPath = value;
			}
		}

		internal int LoadNetwork
		{
			get
			{
				return this.childGenerator;
			}
			set
			{
				this.childGenerator = value;
			}
		}

		internal int CopyDevice
		{
			get
			{
				return this.uriID;
			}
			set
			{
				this.uriID = value;
			}
		}

		internal int CleanAssistant
		{
			get
			{
				return this.pathCache;
			}
			set
			{
				this.pathCache = value;
			}
		}

		internal int OrderTemplate
		{
			get
			{
				return this.lastHandler;
			}
			set
			{
				this.lastHandler = value;
			}
		}

		internal DialogContext()
		{
			// Unlike the other integers, which start at 0, HideReference starts at -1, and
			// ShowDatabase starts at WindowAttribute.lastNames instead of its default.
			this.nextCategory = -1;
			this.lastPath = WindowAttribute.lastNames;
		}
	}
}
