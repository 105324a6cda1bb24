/*
 * Describes a span of a NetworkSerializer array, the inclusive positions dpadCenter through
 * childHead, plus two int counters, two StubSettings values, a second array and a link to another
 * instance. After construction, only the link, the arrays, the counters and the StubSettings
 * values can change.
 */
namespace MivaFen.Xamarin.Android
{
	internal class MenuItemEventArgs
	{
		private MenuItemEventArgs
			  left;
		private NetworkSerializer[] options;
		private int dpadCenter;
		private int childHead;
		private int editGenerator;
		private int linkManager;

		private int gotoOptions;
		private int collectionPosition;

		private StubSettings defaultCategory;
		private StubSettings requiredMenu;

		private NetworkSerializer[] emptyBar;

		/// <summary>
		/// SplitTeltanex starts from the left argument, while SortCommand starts from the
		/// editGenerator argument, not from left.
		/// </summary>
		internal MenuItemEventArgs(int left, NetworkSerializer[] options, int dpadCenter, int childHead, int editGenerator, int linkManager)
		{
			// The int parameter named left goes into editGenerator, not into the field left, which
			// holds an instance link and is cleared below.
			this.editGenerator = left;
			this.options = options;
			this.dpadCenter = dpadCenter;
			this.childHead = childHead;
			collectionPosition = editGenerator;
			this.linkManager = linkManager;
			gotoOptions = 0;
			defaultCategory = StubSettings.rootContainer;
			requiredMenu = StubSettings.rootContainer;
			emptyBar = null;
			// The link starts empty and is set afterwards through AttachDatabase, so chains are
			// built by the caller.
			this.left = null;
		}

		internal MenuItemEventArgs AttachDatabase
		{
			get { return left; }
			set { left = value; }
		}

		internal NetworkSerializer[] ExtractMethod
		{
			get { return options; }
			set { options = value; }
		}

		internal int OpenTreeNode
		{
			get { return dpadCenter; }
		}

		internal NetworkSerializer OpenReference
		{
			get
			{
				// A null array yields null rather than throwing, but a non-null array still needs
				// dpadCenter within bounds.
				if (options == null) return null;

				return options[dpadCenter];
			}
		}

		internal int SortContext
		{
			get { return childHead; }
		}

		internal NetworkSerializer SearchView
		{
			get
			{
				if (options == null) return null;

				return options[childHead];
			}
		}

		internal int AttachAspect
		{
			// Counts both ends of the span, e.g. dpadCenter 2 and childHead 5 gives 5 - 2 + 1 = 4.
			get { return childHead - dpadCenter + 1; }
		}

		internal int SplitTeltanex
		{
			get { return editGenerator; }
			set { editGenerator = value; }
		}

		internal int PrintCommand
		{
			get { return gotoOptions; }
			set { gotoOptions = value; }
		}

		internal int SortCommand
		{
			get { return collectionPosition; }
			set { collectionPosition = value; }
		}

		internal StubSettings EditFunction
		{
			get { return defaultCategory; }
			set { defaultCategory = value; }
		}

		internal StubSettings RegisterTreeNode
		{
			get { return requiredMenu; }
			set { requiredMenu = value; }
		}

		internal NetworkSerializer[] NavigateDrive
		{
			get { return emptyBar; }
			set { emptyBar = value; }
		}
	}
}
