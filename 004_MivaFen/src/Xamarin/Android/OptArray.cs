/*
 * Builds a plan object from a font and a properties record, then runs that plan over a buffer in a
 * fixed series of static steps. QueueEditor owns one ViewSite and one ContextLayout.
 * NavigateMenuItem fills them from the font, and OrderMenuItem later reads the ViewSite while
 * passing the buffer through WindowSerializer. MethodSerializer holds only integer constants.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android {
	internal class QueueEditor
	{
		private ViewSite shapePlan;
		
		private ContextLayout planner;

		internal QueueEditor()
		{
			this.planner = new ContextLayout();
			this.shapePlan = new ViewSite();
		}

		/// <summary>
		/// When properties.rootContainer is zero, the new plan is returned untouched, so planner
		/// keeps no properties. Otherwise both setup calls must succeed. Because || short-circuits,
		/// DeleteLine is skipped if QuoteSolution fails, and any failure discards the partly set-up
		/// plan in favour of a fresh, empty one.
		/// </summary>
		internal static QueueEditor NavigateMenuItem(OtfFont font, DomainLayout properties)
		{
			QueueEditor plan = new QueueEditor();
			if (properties.rootContainer != 0)
			{
				if (!plan.planner.QuoteSolution(font, properties) || !plan.shapePlan.DeleteLine(font, plan.planner))
				{
					plan = new QueueEditor();
				}
			}
			return plan;
		}

		internal void OrderMenuItem(OtfFont font, ActivatorSerializer buffer)
		{
			// One context wraps the plan's ViewSite, the font and the buffer. The steps below
			// alternate between acting on that context and acting on the buffer directly, in this
			// order.
			DeviceSite context = new DeviceSite(this.shapePlan, font, buffer);
			WindowSerializer.FreeDialog(context);
			WindowSerializer.OpenNode(buffer);
			WindowSerializer.NavigateMenuItem(buffer, font);
			WindowSerializer.OrderMenuItem(buffer);
			WindowSerializer.QuoteSolution(buffer);
			// Optional step, run only when SplitXmlFile reports ExtractFunction as true.
			if (this.shapePlan.SplitXmlFile.ExtractFunction)
			this.shapePlan.SplitXmlFile.DetachSymbol(
			this.shapePlan, buffer, font);
			WindowSerializer.ExtractMethod(context);
			WindowSerializer.OpenTreeNode(context);
			WindowSerializer.OpenReference(context);
			WindowSerializer.SortContext(buffer);
			// The last step copies the context's RebuildToolbar value into the rootContainer field
			// reached through EnableMenu.
			context.EnableMenu.BatchBuildTreeNode.rootContainer = context.RebuildToolbar;
		}

		internal delegate void XmlFile(QueueEditor shapingPlan, OtfFont font, ActivatorSerializer shapingBuffer);
	}

	internal class ContextLayout
	{
		private DomainLayout properties;

		private WindowEditor mapBuilder;

		internal ContextLayout()
		{
			this.mapBuilder = new WindowEditor();
		}

		internal DomainLayout NavigateMenuItem
		{
			get
			{
				return this.properties;
			}
		}

		internal WindowEditor OrderMenuItem
		{
			get
			{
				return this.mapBuilder;
			}
		}

		/// <summary>
		/// Stores properties for the NavigateMenuItem getter and resets mapBuilder with the font, a
		/// null argument and zero. It returns true in every case, so QueueEditor.NavigateMenuItem
		/// never takes its failure branch because of this call.
		/// </summary>
		internal bool QuoteSolution(OtfFont font, DomainLayout properties)
		{
			this.properties = properties;
			this.mapBuilder.OpenNode(font, null, 0U);
			return true;
		}
	}

	/// <summary>
	/// Values run 0 and 1, then 7 through 36 in steps of one, then jump sparsely up to 255, so each
	/// one fits in a byte.
	/// </summary>
	internal class MethodSerializer
	{
		public const int versionCache = 0;
		public const int rootContainer = 1;
		public const int containerCache = 7;
		public const int cancelEnabled = 8;
		public const int outputList = 9;
		public const int activeCancel = 10;
		public const int optionsMap = 11;
		public const int reasonHeader = 12;
		public const int pathEnabled = 13;
		public const int lastName = 14;
		public const int parentValues = 15;
		public const int nextOptions = 16;
		public const int nextManager = 17;
		public const int messageCount = 18;
		public const int lastGenerator = 19;
		public const int address = 20;
		public const int nodeID = 21;
		public const int colorAvailable = 22;
		public const int generatorEnabled = 23;
		public const int namePosition = 24;
		public const int childSession = 25;
		public const int optionsDisposed = 26;
		public const int optionsHandle = 27;
		public const int fontCache = 28;
		public const int containerInitialized = 29;
		public const int dataInstance = 30;
		public const int timerHeader = 31;
		public const int propStoreEnabled = 32;
		public const int cancelLength = 33;
		public const int urlDisposed = 34;
		public const int colorID = 35;
		public const int parentWrapper = 36;
		public const int firstFont = 84;
		public const int variableCache = 91;
		public const int windowLength = 103;
		public const int containerID = 107;
		public const int addressCache = 118;
		public const int containerLength = 122;
		public const int activeLog = 129;
		public const int syncObjectInstance = 130;
		public const int parentSyncObject = 132;
		public const int lineToken = 200;
		public const int containerDisposed = 202;
		public const int fontPosition = 214;
		public const int valuesHeader = 216;
		public const int cancelInstance = 218;
		public const int currentAddress = 220;
		public const int versionAvailable = 222;
		public const int pathLength = 224;
		public const int activeContainer = 226;
		public const int dataHandle = 228;
		public const int nextNode = 230;
		public const int firstVariable = 232;
		public const int namesHandle = 233;
		public const int logAvailable = 234;
		public const int activeLock = 240;
		public const int idList = 255;
	}
}
