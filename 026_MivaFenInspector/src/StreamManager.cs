/*
 * StreamManager is a StoreInfo subclass. Its static constructor builds generatorCollection, a
 * shared table of ActivatorScope entries, each holding a ReduceAspect value and an
 * EmulatorInvoker. DisposeOutline replays that table into the WindowList's DetachControl in two
 * stretches, each introduced by its own GenerateForm call. JoinForm and SortConfig answer some
 * input codes directly and pass the rest to TemplateProvider. IncreaseDevice splits each
 * BitmapInfo's RemoveAction result into the CopyConfig and RemoveEmulator bytes. ListReference and
 * its three wrappers test CopyConfig, and StoreResolver sorts entries by RemoveEmulator.
 */
using DevExpress.XtraTreeList;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class StreamManager : StoreInfo
	{
		/// <summary>
		/// Static and shared by every instance. It is filled once by the static constructor and
		/// then only read, by DisposeOutline.
		/// </summary>
		internal static ActivatorScope[] generatorCollection;

		internal const int containerHandle = 0;

		internal const int currentLog = 1;

		internal const int cancelCache = 2;

		internal const int currentFont = 3;

		internal const int nextData = 4;

		internal const int previousLock = 5;

		internal const int previousNode = 6;

		internal const int handlerCount = 7;

		internal const int nextNames = 8;

		internal const int fontSet = 9;

		internal const int generatorInstance = 10;

		internal const int nodeID = 11;

		internal const int versionCollection = 12;

		internal const int handlerList = 13;

		internal const int timerLength = 14;

		internal const int uriMap = 15;

		internal const int addressList = 16;

		internal const int userDataToken = 17;

		/// <summary>
		/// Equal to nodeID, 11, so the two names give the same value.
		/// </summary>
		internal const int outputPosition = 11;

		/// <summary>
		/// Sets the same base fields as Queue, from a separate set of keys stepping by 4 from
		/// 1488991. This class assigns handler before lockAvailable, but each assignment is
		/// independent.
		/// </summary>
		internal StreamManager()
		{
			this.queryHeader = PaneScopeAspectDesigner.HideSolution(1488991) != 0;
			this.addressMap = PaneScopeAspectDesigner.HideSolution(1488995) != 0;
			this.timer = PaneScopeAspectDesigner.HideSolution(1488999) != 0;
			this.managerInstance = PaneScopeAspectDesigner.HideSolution(1489003) != 0;
			this.previousContainer = PaneScopeAspectDesigner.HideSolution(1489007) != 0;
			this.generatorCache = PaneScopeAspectDesigner.HideSolution(1489011) != 0;
			this.userDataID = PaneScopeAspectDesigner.HideSolution(1489015) != 0;
			this.handler = PaneScopeAspectDesigner.HideSolution(1489019) != 0;
			this.lockAvailable = PaneScopeAspectDesigner.HideSolution(1489023) != 0;
			this.currentNode = (BookmarkSerializer)PaneScopeAspectDesigner.HideSolution(1489027);
			this.activeAddress = (AddinList)PaneScopeAspectDesigner.HideSolution(1489031);
		}

		static StreamManager()
		{
			// The array length and every slot index are looked up, so this code alone does not
			// guarantee that all slots are filled. Any slot left unset stays null and would throw
			// when DisposeOutline reads its members.
			ActivatorScope[] anyone = new ActivatorScope[PaneScopeAspectDesigner.HideSolution(1489035)];
			// One entry uses six keys spaced 4 apart: its index, four ReduceAspect inputs and the
			// EmulatorInvoker cast. The next entry starts 24 higher, for example 1489039 and then
			// 1489063.
			anyone[PaneScopeAspectDesigner.HideSolution(1489039)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489043), (uint)PaneScopeAspectDesigner.HideSolution(1489047), (uint)PaneScopeAspectDesigner.HideSolution(1489051), (uint)PaneScopeAspectDesigner.HideSolution(1489055)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489059));
			anyone[PaneScopeAspectDesigner.HideSolution(1489063)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489067), (uint)PaneScopeAspectDesigner.HideSolution(1489071), (uint)PaneScopeAspectDesigner.HideSolution(1489075), (uint)PaneScopeAspectDesigner.HideSolution(1489079)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489083));
			anyone[PaneScopeAspectDesigner.HideSolution(1489087)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489091), (uint)PaneScopeAspectDesigner.HideSolution(1489095), (uint)PaneScopeAspectDesigner.HideSolution(1489099), (uint)PaneScopeAspectDesigner.HideSolution(1489103)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489107));
			anyone[PaneScopeAspectDesigner.HideSolution(1489111)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489115), (uint)PaneScopeAspectDesigner.HideSolution(1489119), (uint)PaneScopeAspectDesigner.HideSolution(1489123), (uint)PaneScopeAspectDesigner.HideSolution(1489127)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489131));
			anyone[PaneScopeAspectDesigner.HideSolution(1489135)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489139), (uint)PaneScopeAspectDesigner.HideSolution(1489143), (uint)PaneScopeAspectDesigner.HideSolution(1489147), (uint)PaneScopeAspectDesigner.HideSolution(1489151)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489155));
			anyone[PaneScopeAspectDesigner.HideSolution(1489159)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489163), (uint)PaneScopeAspectDesigner.HideSolution(1489167), (uint)PaneScopeAspectDesigner.HideSolution(1489171), (uint)PaneScopeAspectDesigner.HideSolution(1489175)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489179));
			anyone[PaneScopeAspectDesigner.HideSolution(1489183)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489187), (uint)PaneScopeAspectDesigner.HideSolution(1489191), (uint)PaneScopeAspectDesigner.HideSolution(1489195), (uint)PaneScopeAspectDesigner.HideSolution(1489199)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489203));
			anyone[PaneScopeAspectDesigner.HideSolution(1489207)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489211), (uint)PaneScopeAspectDesigner.HideSolution(1489215), (uint)PaneScopeAspectDesigner.HideSolution(1489219), (uint)PaneScopeAspectDesigner.HideSolution(1489223)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489227));
			anyone[PaneScopeAspectDesigner.HideSolution(1489231)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489235), (uint)PaneScopeAspectDesigner.HideSolution(1489239), (uint)PaneScopeAspectDesigner.HideSolution(1489243), (uint)PaneScopeAspectDesigner.HideSolution(1489247)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489251));
			anyone[PaneScopeAspectDesigner.HideSolution(1489255)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489259), (uint)PaneScopeAspectDesigner.HideSolution(1489263), (uint)PaneScopeAspectDesigner.HideSolution(1489267), (uint)PaneScopeAspectDesigner.HideSolution(1489271)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489275));
			anyone[PaneScopeAspectDesigner.HideSolution(1489279)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489283), (uint)PaneScopeAspectDesigner.HideSolution(1489287), (uint)PaneScopeAspectDesigner.HideSolution(1489291), (uint)PaneScopeAspectDesigner.HideSolution(1489295)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489299));
			anyone[PaneScopeAspectDesigner.HideSolution(1489303)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489307), (uint)PaneScopeAspectDesigner.HideSolution(1489311), (uint)PaneScopeAspectDesigner.HideSolution(1489315), (uint)PaneScopeAspectDesigner.HideSolution(1489319)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489323));
			anyone[PaneScopeAspectDesigner.HideSolution(1489327)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489331), (uint)PaneScopeAspectDesigner.HideSolution(1489335), (uint)PaneScopeAspectDesigner.HideSolution(1489339), (uint)PaneScopeAspectDesigner.HideSolution(1489343)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489347));
			anyone[PaneScopeAspectDesigner.HideSolution(1489351)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489355), (uint)PaneScopeAspectDesigner.HideSolution(1489359), (uint)PaneScopeAspectDesigner.HideSolution(1489363), (uint)PaneScopeAspectDesigner.HideSolution(1489367)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489371));
			anyone[PaneScopeAspectDesigner.HideSolution(1489375)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489379), (uint)PaneScopeAspectDesigner.HideSolution(1489383), (uint)PaneScopeAspectDesigner.HideSolution(1489387), (uint)PaneScopeAspectDesigner.HideSolution(1489391)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489395));
			anyone[PaneScopeAspectDesigner.HideSolution(1489399)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489403), (uint)PaneScopeAspectDesigner.HideSolution(1489407), (uint)PaneScopeAspectDesigner.HideSolution(1489411), (uint)PaneScopeAspectDesigner.HideSolution(1489415)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489419));
			anyone[PaneScopeAspectDesigner.HideSolution(1489423)] = new ActivatorScope(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1489427), (uint)PaneScopeAspectDesigner.HideSolution(1489431), (uint)PaneScopeAspectDesigner.HideSolution(1489435), (uint)PaneScopeAspectDesigner.HideSolution(1489439)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1489443));
			StreamManager.generatorCollection = anyone;
		}

		/// <summary>
		/// Sends a DiskType marker and two fixed bookmarks, then replays generatorCollection in two
		/// stretches. The ReferenceScope stretch puts a GenerateForm(null) after every entry; the
		/// BuilderSite stretch does not.
		/// </summary>
		internal override void DisposeOutline(WindowList firstContainer)
		{
			firstContainer.DetachControl.GenerateForm(new DiskType());
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1488771), (uint)PaneScopeAspectDesigner.HideSolution(1488775), (uint)PaneScopeAspectDesigner.HideSolution(1488779), (uint)PaneScopeAspectDesigner.HideSolution(1488783)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1488787), (uint)PaneScopeAspectDesigner.HideSolution(1488791));
			firstContainer.DetachControl.InsertBookmark(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1488795), (uint)PaneScopeAspectDesigner.HideSolution(1488799), (uint)PaneScopeAspectDesigner.HideSolution(1488803), (uint)PaneScopeAspectDesigner.HideSolution(1488807)), (EmulatorInvoker)PaneScopeAspectDesigner.HideSolution(1488811), (uint)PaneScopeAspectDesigner.HideSolution(1488815));
			// feedback is declared outside both loops and is never reset. The second loop
			// therefore starts wherever the first one stopped, and together they cover the table
			// once, split at the first loop's looked-up bound.
			int feedback = PaneScopeAspectDesigner.HideSolution(1488819);
			firstContainer.DetachControl.GenerateForm(new ReferenceScope());
			for (; feedback < PaneScopeAspectDesigner.HideSolution(1488831); feedback += PaneScopeAspectDesigner.HideSolution(1488827))
			{
				// Each table entry is passed as its two members, HideSolution and OrderPackage,
				// together with a looked-up uint that is the same for every entry in this loop.
				firstContainer.DetachControl.DeployProject(StreamManager.generatorCollection[feedback].HideSolution, StreamManager.generatorCollection[feedback].OrderPackage, (uint)PaneScopeAspectDesigner.HideSolution(1488823));
				firstContainer.DetachControl.GenerateForm(null);
			}
			firstContainer.DetachControl.GenerateForm(new BuilderSite());
			// Runs up to generatorCollection.Length, so entries added to the table in the static
			// constructor are covered without changes here. This holds as long as the first loop's
			// bound does not pass the length.
			for (; feedback < StreamManager.generatorCollection.Length; feedback += PaneScopeAspectDesigner.HideSolution(1488839))
			{
				firstContainer.DetachControl.DeployProject(StreamManager.generatorCollection[feedback].HideSolution, StreamManager.generatorCollection[feedback].OrderPackage, (uint)PaneScopeAspectDesigner.HideSolution(1488835));
			}
		}

		/// <summary>
		/// Writes one BuildFile value built by ReduceAspect, then sends a new
		/// StoreInfo.OptionsStack to GenerateForm, in that order.
		/// </summary>
		internal override void BatchBuildDeployment(WindowList firstContainer)
		{
			firstContainer.DetachControl.BuildFile(QueueCollection.ReduceAspect((uint)PaneScopeAspectDesigner.HideSolution(1488843), (uint)PaneScopeAspectDesigner.HideSolution(1488847), (uint)PaneScopeAspectDesigner.HideSolution(1488851), (uint)PaneScopeAspectDesigner.HideSolution(1488855)));
			firstContainer.DetachControl.GenerateForm(new StoreInfo.OptionsStack());
		}

		/// <summary>
		/// Creates a new ConnectionSite around the ViewQueue on every call; no instance is cached.
		/// </summary>
		internal override object DeleteProject(ViewQueue firstContainer)
		{
			return new ConnectionSite(firstContainer);
		}

		/// <summary>
		/// Passes all three arguments unchanged to the inherited OrderProject.
		/// </summary>
		internal override void DeployPartition(ViewQueue firstContainer, MenuConverter activeAddress, NetworkInvoker userDataDisposed)
		{
			ConnectionSite connectionSite = firstContainer.ChangeNetwork as ConnectionSite;
			this.OrderProject(firstContainer, activeAddress, userDataDisposed);
		}

		/// <summary>
		/// Both out values get the same default first, so every path assigns them as C# requires.
		/// The four direct matches return with that default still in place; only the fallback to
		/// TemplateProvider.InsertBookmark can set other values.
		/// </summary>
		internal override bool JoinForm(TemplateInvoker firstContainer, int activeAddress, out int userDataDisposed, out int currentNode)
		{
			userDataDisposed = (currentNode = PaneScopeAspectDesigner.HideSolution(1488859));
			int num = activeAddress;
			// The looked-up threshold splits the four candidate codes into two pairs. Each branch
			// then checks only its own pair before falling through to the shared fallback.
			if (num <= PaneScopeAspectDesigner.HideSolution(1488863))
			{
				if (num == PaneScopeAspectDesigner.HideSolution(1488867))
				{
					return PaneScopeAspectDesigner.HideSolution(1488883) != 0;
				}
				if (num == PaneScopeAspectDesigner.HideSolution(1488871))
				{
					return PaneScopeAspectDesigner.HideSolution(1488887) != 0;
				}
			}
			else
			{
				if (num == PaneScopeAspectDesigner.HideSolution(1488875))
				{
					return PaneScopeAspectDesigner.HideSolution(1488891) != 0;
				}
				if (num == PaneScopeAspectDesigner.HideSolution(1488879))
				{
					return PaneScopeAspectDesigner.HideSolution(1488895) != 0;
				}
			}
			return TemplateProvider.InsertBookmark(firstContainer, activeAddress, out userDataDisposed, out currentNode);
		}

		/// <summary>
		/// The result is decided in three steps. First, a code that ReplaceConnection maps to
		/// something FindBuilder accepts returns at once with the default currentNode. Next, one
		/// special code, or any code if the looked-up flag is set, returns with a second looked-up
		/// currentNode. Everything else goes to TemplateProvider.BuildFile.
		/// </summary>
		internal override bool SortConfig(TemplateInvoker firstContainer, int activeAddress, int userDataDisposed, out int currentNode)
		{
			currentNode = PaneScopeAspectDesigner.HideSolution(1488899);
			if (NetworkOptions.FindBuilder(TemplateProvider.ReplaceConnection(activeAddress)))
			{
				return PaneScopeAspectDesigner.HideSolution(1488903) != 0;
			}
			// For the one special activeAddress, the outcome depends on userDataDisposed matching
			// a looked-up value. For every other code it depends only on a fixed looked-up flag.
			bool matches = activeAddress == PaneScopeAspectDesigner.HideSolution(1488907)
				? userDataDisposed == PaneScopeAspectDesigner.HideSolution(1488911)
				: PaneScopeAspectDesigner.HideSolution(1488915) != 0;
			if (matches)
			{
				currentNode = PaneScopeAspectDesigner.HideSolution(1488919);
				return PaneScopeAspectDesigner.HideSolution(1488923) != 0;
			}
			return TemplateProvider.BuildFile(firstContainer, activeAddress, userDataDisposed, out currentNode);
		}

		/// <summary>
		/// Same loop shape as Queue.IncreaseDevice, with the start and step from this class's own
		/// keys, and the same rule that SortActivator must not exceed the length of AllocatePane.
		/// </summary>
		internal override void IncreaseDevice(ViewQueue firstContainer, MenuConverter activeAddress, NetworkInvoker userDataDisposed)
		{
			int aspects = activeAddress.SortActivator;
			BitmapInfo[] partition = activeAddress.AllocatePane;
			for (int i = PaneScopeAspectDesigner.HideSolution(1488927); i < aspects; i += PaneScopeAspectDesigner.HideSolution(1488931))
			{
				this.SearchMethod(partition[i]);
			}
		}

		/// <summary>
		/// Writes two fields from one RemoveAction result: a masked part into CopyConfig and a
		/// right-shifted part into RemoveEmulator. Each is cut to its low 8 bits by the byte cast,
		/// so a shifted value of 0x1234 is stored as 0x34.
		/// </summary>
		private void SearchMethod(BitmapInfo firstContainer)
		{
			int flowchart = firstContainer.DeployProject;
			int copyAction = DialogConverter.RemoveAction(flowchart);
			firstContainer.CopyConfig = (byte)(copyAction & PaneScopeAspectDesigner.HideSolution(1488935));
			firstContainer.RemoveEmulator = (byte)(copyAction >> PaneScopeAspectDesigner.HideSolution(1488939));
		}

		/// <summary>
		/// When ExitReference is true, the looked-up constant is returned without reading
		/// CopyConfig. Otherwise the published CopyConfig is ANDed with the mask and compared as
		/// unsigned, so a result with the sign bit set, such as -1, counts as 4294967295.
		/// </summary>
		internal static bool ListReference(BitmapInfo firstContainer, int activeAddress)
		{
			if (firstContainer.ExitReference())
			{
				return PaneScopeAspectDesigner.HideSolution(1488943) != 0;
			}
			return (uint)(PaneSettings.Publish(firstContainer.CopyConfig) & activeAddress) > (uint)PaneScopeAspectDesigner.HideSolution(1488947);
		}

		/// <summary>
		/// Combines two ReduceAspect results with bitwise OR into one mask and tests it through
		/// ListReference.
		/// </summary>
		internal static bool InsertActivator(BitmapInfo firstContainer)
		{
			return StreamManager.ListReference(firstContainer, PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488951)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488955)));
		}

		/// <summary>
		/// Same test as InsertActivator, but the mask is the OR of seven ReduceAspect results.
		/// </summary>
		internal static bool QuoteLine(BitmapInfo firstContainer)
		{
			return StreamManager.ListReference(firstContainer, PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488959)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488963)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488967)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488971)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488975)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488979)) | PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488983)));
		}

		/// <summary>
		/// Tests a single ReduceAspect result through ListReference.
		/// </summary>
		internal static bool FormatMenu(BitmapInfo firstContainer)
		{
			return StreamManager.ListReference(firstContainer, PaneSettings.ReduceAspect(PaneScopeAspectDesigner.HideSolution(1488987)));
		}


		/// <summary>
		/// Orders BitmapInfo entries by their RemoveEmulator byte, which SearchMethod sets, so
		/// entries should pass through IncreaseDevice before they are sorted. It can be passed to
		/// List.Sort or Array.Sort.
		/// </summary>
		internal class StoreResolver : IComparer<BitmapInfo>
		{
			public int Compare(BitmapInfo x, BitmapInfo y)
			{
				int xW = x.RemoveEmulator;
				int yW = y.RemoveEmulator;
				// Equal weights compare as equal; a smaller weight takes the next branch.
				if (xW == yW)
				{
					return 0;
				}
				if (xW < yW)
				{
					// The two unequal-case results come from lookups. They must have opposite
					// signs for sorting to be consistent, and which key gives the negative one
					// decides ascending or descending order.
					return PaneScopeAspectDesigner.HideSolution(2976469);
				}
				return PaneScopeAspectDesigner.HideSolution(2976465);
			}
		}
	}
}
