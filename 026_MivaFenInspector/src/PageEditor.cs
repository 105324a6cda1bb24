/*
 * Builds the data behind an inspector page from a keyed container. PageEditor holds a QueueType,
 * and its static OrderPackage compares one entry of that container with a fixed string to choose
 * between PageEditor and ViewInfo. ServerSite gives itself a GUID-named ImageList, then
 * ExitFunction fills its own ImageCollection from the source container. It joins child collections
 * into one partition, reads four numbers from an options list, and uses a remainder to decide
 * which differences become two stored lengths and which values go into a four-slot array.
 * VectorProvider and ActivityLayout differ only in the constant they store under childManager.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Resources;
using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
	public class PageEditor
	{
		#region Fields
		/// <summary>
		/// The keyed container this editor exposes through HideSolution; each constructor sets it
		/// and it is never reassigned afterwards.
		/// </summary>
		protected QueueType firstContainer;
		#endregion Fields

		#region Constructors
		/// <summary>
		/// With no container supplied, a new ActivityAttribute is created and its childContainer
		/// entry is seeded with the nameHeader key value.
		/// </summary>
		internal PageEditor()
		{
			this.firstContainer = new ActivityAttribute();
			this.firstContainer[SolutionEventArgs.childContainer] = SolutionEventArgs.nameHeader;
		}
		internal PageEditor(QueueType firstContainer)
		{
			this.firstContainer = firstContainer;
		}
		#endregion Constructors

		#region Properties
		internal QueueType HideSolution
		{
			get
			{
				return firstContainer;
			}
		}
		#endregion Properties

		#region Methods
		/// <summary>
		/// Factory that chooses the editor type. ViewInfo must derive from PageEditor for the
		/// assignment to compile. Any container whose messageDisposed entry differs from the fixed
		/// string, including one where PrintResource falls back to its empty-string argument, gets
		/// a plain PageEditor.
		/// </summary>
		internal static PageEditor OrderPackage(QueueType firstContainer)
		{
			PageEditor assetConnection = null;

			if (firstContainer.PrintResource(SolutionEventArgs.messageDisposed, "") == ImageOptionsAspectDesigner.BuildDomain(24999))
			{
				assetConnection = new ViewInfo(firstContainer);
			}
			else
			{
				assetConnection = new PageEditor(firstContainer);
			}

			return assetConnection;
		}
		#endregion Methods
	}

	/// <summary>
	/// Page data built from a source container. The constructor runs ExitFunction last, so every
	/// entry written there is set before any caller sees the object.
	/// </summary>
	public class ServerSite : ActionType
	{
		#region Fields
		/// <summary>
		/// Set only through the internal HideDatabase setter; nothing in this class reads it.
		/// </summary>
		private DiskService userDataCount;
		#endregion Fields

		#region Constructors
		internal ServerSite(QueueType firstContainer)
            : base(new ImageCollection())
		{
			// Formatting a new GUID and upper-casing it gives each ServerSite its own ImageList
			// name, built as a fixed prefix followed by that text.
			Guid userData = Guid.NewGuid();
			string submenuComponent = userData.ToString(ImageOptionsAspectDesigner.BuildDomain(34784)).ToUpper();

			this.SaveActivator[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
			this.SaveActivator[SolutionEventArgs.windowHandle] = new ImageList(ImageOptionsAspectDesigner.BuildDomain(96142) + submenuComponent);

			// Runs after pathID and windowHandle are set. ExitFunction writes pathID again with
			// the same value.
			this.ExitFunction(firstContainer);
		}
		#endregion Constructors

		#region Methods
		/// <summary>
		/// Copies the source container's entries into this object's ImageCollection and derives the
		/// geometry entries. A wrapperCount entry that is an ImageCollection is wrapped in a new
		/// QueueOptions. A QueueOptions entry is used as is. Any other value, or none, becomes a
		/// QueueOptions holding one empty ImageCollection.
		/// </summary>
		private void ExitFunction(QueueType firstContainer)
		{
			QueueOptions userDataCommit = null;
			ImageCollection configurable = (object)firstContainer[SolutionEventArgs.wrapperCount] as ImageCollection;
			if (configurable == null)
			{
				userDataCommit = (object)firstContainer[SolutionEventArgs.wrapperCount] as QueueOptions;
				if (userDataCommit == null)
				{
					configurable = new ImageCollection();
					configurable.ChangePartition = new DeploymentOptions();
					userDataCommit = new QueueOptions();
					userDataCommit.DisposeOutline(configurable);
				}
			}
			else
			{
				userDataCommit = new QueueOptions();
				userDataCommit.DisposeOutline(configurable);
			}

			// lastOptions wins over lockList. If both are absent, queueProcess is null and the
			// IncreaseDevice calls below throw NullReferenceException.
			QueueOptions updateUI = (object)firstContainer[SolutionEventArgs.lockList] as QueueOptions;
			QueueOptions queueProcess = (object)firstContainer[SolutionEventArgs.lastOptions] as QueueOptions;
			if (queueProcess == null)
			{
				queueProcess = updateUI;
			}

			ImageCollection configurationArgs = (object)this.SaveActivator as ImageCollection;
			configurationArgs[SolutionEventArgs.childContainer] = SolutionEventArgs.activeVariable;
			configurationArgs[SolutionEventArgs.pathID] = SolutionEventArgs.nextUri;
			// This address entry is replaced at the end of the method by a QueueOptions built from
			// the four numbers.
			configurationArgs[SolutionEventArgs.address] = queueProcess;
			configurationArgs[SolutionEventArgs.nameHeader] = firstContainer[SolutionEventArgs.nameHeader];

			// With more elements than the threshold, the partitions of the child collections are
			// joined into a new one. Otherwise the single child's partition and uriAvailable entry
			// are reused directly.
			if (userDataCommit.AttachAspect > PaneScopeAspectDesigner.HideSolution(1393009))
			{
				configurationArgs.ChangePartition = new DeploymentOptions();
				// Elements that are not ImageCollection are skipped. Each kept element's
				// SearchMemory is followed by one separator byte, so N kept children give N
				// separators.
				for (int gs = PaneScopeAspectDesigner.HideSolution(1393013); gs < userDataCommit.AttachAspect; gs += PaneScopeAspectDesigner.HideSolution(1393021))
				{
					configurable = (object)userDataCommit[gs] as ImageCollection;
					if (configurable != null)
					{
						configurable.SearchMemory.WriteTo(configurationArgs.ChangePartition);
						configurationArgs.ChangePartition.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1393017));
					}
				}
				// The joined partition is passed through ToolbarLayout.ReplaceConnection before it
				// is stored, and uriAvailable is set to currentMessage only on this path.
				configurationArgs.ChangePartition = ToolbarLayout.ReplaceConnection(configurationArgs.ChangePartition);
				configurationArgs[SolutionEventArgs.uriAvailable] = SolutionEventArgs.currentMessage;
			}
			else
			{
				// This path needs the chosen element to be an ImageCollection; otherwise the `as`
				// cast yields null and reading ChangePartition throws.
				configurationArgs.ChangePartition = ((object)userDataCommit[PaneScopeAspectDesigner.HideSolution(1393025)] as ImageCollection).ChangePartition;
				configurationArgs[SolutionEventArgs.uriAvailable] = ((object)userDataCommit[PaneScopeAspectDesigner.HideSolution(1393029)] as ImageCollection)[SolutionEventArgs.uriAvailable];
			}

			// dataDisposed is copied only when the source holds a QueueType there, so any existing
			// value survives otherwise.
			QueueType frameContents = (object)firstContainer[SolutionEventArgs.dataDisposed] as QueueType;
			if (frameContents != null)
			{
				configurationArgs[SolutionEventArgs.dataDisposed] = frameContents;
			}

			// Four numbers are read from the options list. Below they are called a (centerAspect),
			// b (splitterStyle), c (computeISensitivty) and d (queueModifier).
			double centerAspect = queueProcess.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1393033));
			double splitterStyle = queueProcess.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1393037));
			double computeISensitivty = queueProcess.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1393041));
			double queueModifier = queueProcess.IncreaseDevice(PaneScopeAspectDesigner.HideSolution(1393045));

			double[] ReplaceLayout = new double[PaneScopeAspectDesigner.HideSolution(1393049)];
			ReplaceLayout[PaneScopeAspectDesigner.HideSolution(1393053)] = centerAspect;
			ReplaceLayout[PaneScopeAspectDesigner.HideSolution(1393057)] = splitterStyle;
			ReplaceLayout[PaneScopeAspectDesigner.HideSolution(1393061)] = computeISensitivty;
			ReplaceLayout[PaneScopeAspectDesigner.HideSolution(1393065)] = queueModifier;
			double[] referenceX = null;

			// The integer read from the container is reduced by C# %, which keeps the sign of the
			// dividend, so a negative value gives a negative remainder.
			int packageClient = firstContainer.DeleteXmlFile(ImageOptionsAspectDesigner.BuildDomain(96047), PaneScopeAspectDesigner.HideSolution(1393069));
			packageClient %= PaneScopeAspectDesigner.HideSolution(1393073);
			int processAspect = packageClient;

			// Each branch stores |c−a| and |d−b| under the two BuildDomain(96062) and
			// BuildDomain(96101) keys, in an order that depends on the branch. It also fills two
			// slots with constants and two with values taken from a to d. For example, with a=1,
			// b=2, c=4, d=7 this branch stores 3 and 5 and puts −1 and −2 into referenceX.
			if (processAspect == 0)
			{
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96062)] = new ConnectionLayout(System.Math.Abs(computeISensitivty - centerAspect));
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96101)] = new ConnectionLayout(System.Math.Abs(queueModifier - splitterStyle));

				referenceX = new double[PaneScopeAspectDesigner.HideSolution(1393097)];
				referenceX[PaneScopeAspectDesigner.HideSolution(1393101)] = PaneScopeAspectDesigner.ReduceAspect(1393105);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393113)] = PaneScopeAspectDesigner.ReduceAspect(1393117);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393125)] = -centerAspect;
				referenceX[PaneScopeAspectDesigner.HideSolution(1393129)] = -splitterStyle;
			}
			else if (processAspect == PaneScopeAspectDesigner.HideSolution(1393085))
			{
				// Here the two lengths swap keys, so with a=1, b=2, c=4, d=7 the keys get 5 and 3.
				// The variable slots get −b and c.
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96062)] = new ConnectionLayout(System.Math.Abs(queueModifier - splitterStyle));
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96101)] = new ConnectionLayout(System.Math.Abs(computeISensitivty - centerAspect));

				referenceX = new double[PaneScopeAspectDesigner.HideSolution(1393133)];
				referenceX[PaneScopeAspectDesigner.HideSolution(1393137)] = PaneScopeAspectDesigner.ReduceAspect(1393141);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393149)] = PaneScopeAspectDesigner.ReduceAspect(1393153);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393161)] = -splitterStyle;
				referenceX[PaneScopeAspectDesigner.HideSolution(1393165)] = computeISensitivty;
			}
			else if (processAspect == PaneScopeAspectDesigner.HideSolution(1393089))
			{
				// Same key order as the zero branch, but the variable slots take c and d
				// unchanged.
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96062)] = new ConnectionLayout(System.Math.Abs(computeISensitivty - centerAspect));
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96101)] = new ConnectionLayout(System.Math.Abs(queueModifier - splitterStyle));

				referenceX = new double[PaneScopeAspectDesigner.HideSolution(1393169)];
				referenceX[PaneScopeAspectDesigner.HideSolution(1393173)] = PaneScopeAspectDesigner.ReduceAspect(1393177);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393185)] = PaneScopeAspectDesigner.ReduceAspect(1393189);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393197)] = computeISensitivty;
				referenceX[PaneScopeAspectDesigner.HideSolution(1393201)] = queueModifier;
			}
			else if (processAspect == PaneScopeAspectDesigner.HideSolution(1393081) || processAspect == PaneScopeAspectDesigner.HideSolution(1393093))
			{
				// Two remainder values share this branch: lengths in swapped order, and variable
				// slots d and −a.
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96062)] = new ConnectionLayout(System.Math.Abs(queueModifier - splitterStyle));
				configurationArgs[ImageOptionsAspectDesigner.BuildDomain(96101)] = new ConnectionLayout(System.Math.Abs(computeISensitivty - centerAspect));

				referenceX = new double[PaneScopeAspectDesigner.HideSolution(1393205)];
				referenceX[PaneScopeAspectDesigner.HideSolution(1393209)] = PaneScopeAspectDesigner.ReduceAspect(1393213);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393221)] = PaneScopeAspectDesigner.ReduceAspect(1393225);
				referenceX[PaneScopeAspectDesigner.HideSolution(1393233)] = queueModifier;
				referenceX[PaneScopeAspectDesigner.HideSolution(1393237)] = -centerAspect;
			}

			// If the remainder matched no branch, neither length key is written and referenceX is
			// still null when it is passed to QueueOptions.
			configurationArgs[SolutionEventArgs.address] = new QueueOptions(ReplaceLayout);
			configurationArgs[SolutionEventArgs.childTimer] = new QueueOptions(referenceX);
		}
		#endregion Methods

		#region Properties
		/// <summary>
		/// Reads the value stored under the first length key, passing a ReduceAspect constant as
		/// the second argument.
		/// </summary>
		public override double ListConfig
		{
			get
			{
				return userDataDisposed.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(96062), PaneScopeAspectDesigner.ReduceAspect(1393241));
			}
		}

		/// <summary>
		/// Counterpart of ListConfig for the second length key.
		/// </summary>
		public override double UpdateIcon
		{
			get
			{
				return userDataDisposed.ProcessMemory(ImageOptionsAspectDesigner.BuildDomain(96101), PaneScopeAspectDesigner.ReduceAspect(1393249));
			}

		}

		public DiskService HideDatabase
		{
			get
			{
				return userDataCount;
			}
			internal set
			{
				userDataCount = value;
			}
		}
		#endregion Properties
	}

	/// <summary>
	/// Passes both numbers to ActionQueue, then stores a ConnectionLayout under childManager on
	/// Join's SaveActivator. Only that constant separates this class from ActivityLayout.
	/// </summary>
	public class VectorProvider : ActionQueue
	{
		#region Constructors
		public VectorProvider(double firstContainer, double activeAddress)
			: base(firstContainer, activeAddress)
		{
			this.Join.SaveActivator[SolutionEventArgs.childManager] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1393469));
		}
		#endregion Constructors
	}

	public class ActivityLayout : ActionQueue
	{
		#region Constructors
		public ActivityLayout(double firstContainer, double activeAddress)
			: base(firstContainer, activeAddress)
		{
			this.Join.SaveActivator[SolutionEventArgs.childManager] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1393629));
		}
		#endregion Constructors
	}
}
