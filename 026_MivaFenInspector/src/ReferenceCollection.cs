/*
 * Keeps a set of settable configuration values, a per-key cache of DeploymentContext objects, and
 * a selected DockingPaneAttribute (reasonHeader) whose ResolveDrive dictionary translates numeric
 * codes. reasonHeader is set either by DeployFile, which picks it from the QuoteLine entries, or
 * through the FreeDisk property. Until then JoinRegistry, and so ViewOptions, return their default
 * result. SearchDialog builds each context through FormatMenu once per key and returns the cached
 * object afterwards. ReduceDockingPane and OpenControl are virtual and return fixed values here,
 * so derived classes can replace them.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using ActiproSoftware.SyntaxEditor;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector
{
	internal partial class ReferenceCollection
	{

		private SymbolCollection symbolCollection;

		protected DeploymentScope outputLength;

		private int disableResource;

		private int uncheckContext;

		private int disposePartition;

		private int showPane;

		private int testStream;

		private string uncheckSelection;

		private string disconnectMenuItem;

		private int deployReference;

		protected DockingPaneAttribute reasonHeader;

		protected string[] childId;

		protected LineList variableInstance;

		protected ushort log;

		protected short rootUserData;

		protected short timerID;

		protected short lockDisposed;

		protected short generatorCollection;

		protected short containerHandle;

		protected short currentLog;

		protected short cancelCache;

		/// <summary>
		/// Entries are never cleared or evicted here. Every distinct key passed to SearchDialog
		/// keeps its context for the life of this object.
		/// </summary>
		private Dictionary<int, DeploymentContext> contextCache;

		internal ReferenceCollection()
		{
			contextCache = new Dictionary<int, DeploymentContext>();
		}

		internal SymbolCollection FreeDirectory
		{
			get
			{
				return symbolCollection;
			}
		}

		internal DeploymentScope RegisterStore
		{
			get
			{
				return outputLength;
			}
		}

		internal int DisableResource
		{
			get
			{
				return disableResource;
			}
			set
			{
				disableResource = value;
			}
		}

		internal int UncheckContext
		{
			get
			{
				return uncheckContext;
			}
			set
			{
				uncheckContext = value;
			}
		}

		internal int DisposePartition
		{
			get
			{
				return disposePartition;
			}
			set
			{
				disposePartition = value;
			}
		}

		internal int ShowPane
		{
			get
			{
				return showPane;
			}
			set
			{
				showPane = value;
			}
		}

		internal int TestStream
		{
			get
			{
				return testStream;
			}
			set
			{
				testStream = value;
			}
		}

		internal string UncheckSelection
		{
			get
			{
				return uncheckSelection;
			}
			set
			{
				uncheckSelection = value;
			}
		}

		internal string DisconnectMenuItem
		{
			get
			{
				return disconnectMenuItem;
			}
			set
			{
				disconnectMenuItem = value;
			}
		}

		internal int DeployReference
		{
			get
			{
				return deployReference;
			}
			set
			{
				deployReference = value;
			}
		}

		internal virtual DockingPaneAttribute FreeDisk
		{
			get
			{
				return reasonHeader;
			}
			set
			{
				reasonHeader = value;
			}
		}

		internal virtual string[] PrintEmulator
		{
			get
			{
				return childId;
			}
			set
			{
				childId = value;
			}
		}

		internal LineList HideStub
		{
			get
			{
				return variableInstance;
			}
			set
			{
				variableInstance = value;
			}
		}

		internal ushort UnregisterPath
		{
			get
			{
				return log;
			}
			set
			{
				log = value;
			}
		}

		internal short ChangeAssembly
		{
			get
			{
				return rootUserData;
			}
			set
			{
				rootUserData = value;
			}
		}

		internal short ExtractToolbar
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		internal short UpdatePath
		{
			get
			{
				return lockDisposed;
			}
			set
			{
				lockDisposed = value;
			}
		}

		internal short FreeEditor
		{
			get
			{
				return generatorCollection;
			}
			set
			{
				generatorCollection = value;
			}
		}

		internal short CheckForm
		{
			get
			{
				return containerHandle;
			}
			set
			{
				containerHandle = value;
			}
		}

		internal short SaveDialog
		{
			get
			{
				return currentLog;
			}
			set
			{
				currentLog = value;
			}
		}

		internal short ExitConnection
		{
			get
			{
				return cancelCache;
			}
			set
			{
				cancelCache = value;
			}
		}

		internal virtual int ReduceDockingPane(string name)
		{
			return PaneScopeAspectDesigner.HideSolution(88817);
		}

		/// <summary>
		/// Up to three lookups are tried in order: code itself, code plus a looked-up offset, and a
		/// fixed fallback code. Whether the later ones run depends on how the earlier result and
		/// code compare with looked-up values.
		/// </summary>
		internal int ViewOptions(int code)
		{
			int result;
			result = JoinRegistry(code);
			if (result == PaneScopeAspectDesigner.HideSolution(88821))
			{
				result = JoinRegistry(PaneScopeAspectDesigner.HideSolution(88825) + code);
			}
			if ((result != 0 ? PaneScopeAspectDesigner.HideSolution(88833) : (code == PaneScopeAspectDesigner.HideSolution(88829) ? 1 : 0)) != 0) result = JoinRegistry(PaneScopeAspectDesigner.HideSolution(88837));
			return result;
		}

		internal virtual int JoinRegistry(int code)
		{
			// Stays at this initial value when reasonHeader is null or when neither the code nor
			// its alternate key is present.
			int result = PaneScopeAspectDesigner.HideSolution(88841);
			if (reasonHeader != null)
			{
				// The (ushort) casts keep only the low 16 bits in an unchecked context, so code
				// 65537 looks up key 1 and negative codes wrap to large keys. The two else-if
				// branches give two specific codes an alternate key to try when their own key is
				// absent.
				if (reasonHeader.ResolveDrive.ContainsKey((ushort)code))
				{
					result = reasonHeader.ResolveDrive[(ushort)code];
				}
				else if (code == PaneScopeAspectDesigner.HideSolution(88845))
				{
					if (reasonHeader.ResolveDrive.ContainsKey(PaneScopeAspectDesigner.HideSolution(88849)))
					{
						result = reasonHeader.ResolveDrive[PaneScopeAspectDesigner.HideSolution(88853)];
					}
				}
				else if (code == PaneScopeAspectDesigner.HideSolution(88857))
				{
					if (reasonHeader.ResolveDrive.ContainsKey(PaneScopeAspectDesigner.HideSolution(88861)))
					{
						result = reasonHeader.ResolveDrive[PaneScopeAspectDesigner.HideSolution(88865)];
					}
				}
			}
			return result;
		}

		internal DeploymentContext SearchDialog(int key, SymbolCollection symbols, double size, AssistantSettings settings)
		{
			// symbols is stored on every call, including cache hits. FreeDirectory therefore
			// reflects the most recent caller even when the returned context was built earlier.
			symbolCollection = symbols;
			if (contextCache.ContainsKey(key))
			{
				// On a hit, size and settings are ignored. FormatMenu runs only the first time a
				// key is seen, and later calls with different size or settings still get that
				// first context.
				return contextCache[key];
			}
			else
			{
				DeploymentContext context = FormatMenu(key, size, settings);

				contextCache[key] = context;
				return context;
			}
		}

		internal virtual int OpenControl(int code)
		{
			return PaneScopeAspectDesigner.HideSolution(88869);
		}

		internal void DeployFile()
		{
			if (QuoteLine != null)
			{
				// index starts at QuoteLine.Length minus a looked-up offset and moves down by a
				// looked-up step each time.
				for (int index = QuoteLine.Length - PaneScopeAspectDesigner.HideSolution(88873); (index < PaneScopeAspectDesigner.HideSolution(88913) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(88917); index -= PaneScopeAspectDesigner.HideSolution(88909))
				{

					// The null test comes first, so this condition never reads Encoding from a
					// null entry. Beyond that, only entries whose Encoding matches a looked-up
					// value can qualify.
					if ((QuoteLine[index] == null ? PaneScopeAspectDesigner.HideSolution(88881) : ((int)QuoteLine[index].Encoding == PaneScopeAspectDesigner.HideSolution(88877) ? 1 : 0)) != 0)
					{

						int matches;
						// This strict pass also requires the RemoveProcess and ConnectActivity
						// test to pass. The first qualifying entry whose ResolveDrive count
						// exceeds a looked-up value becomes reasonHeader, and the method returns
						// at once.
						if (QuoteLine[index].RemoveProcess != PaneScopeAspectDesigner.HideSolution(88885) || QuoteLine[index].ConnectActivity != PaneScopeAspectDesigner.HideSolution(88889)) matches = QuoteLine[index].RemoveProcess != 0 ? PaneScopeAspectDesigner.HideSolution(88897) : (QuoteLine[index].ConnectActivity == PaneScopeAspectDesigner.HideSolution(88893) ? 1 : 0);
						else matches = PaneScopeAspectDesigner.HideSolution(88901);
						if (matches != 0)
						{
							if (QuoteLine[index].ResolveDrive.Count > PaneScopeAspectDesigner.HideSolution(88905))
							{
								reasonHeader = QuoteLine[index];
								return;
							}
						}
					}
				}
				// This pass drops the RemoveProcess/ConnectActivity requirement and is reached
				// only when the strict pass chose nothing. If it also finds nothing, reasonHeader
				// keeps whatever value it already had.
				for (int index = QuoteLine.Length - PaneScopeAspectDesigner.HideSolution(88921); (index < PaneScopeAspectDesigner.HideSolution(88941) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(88945); index -= PaneScopeAspectDesigner.HideSolution(88937))
				{

					if ((QuoteLine[index] == null ? PaneScopeAspectDesigner.HideSolution(88929) : ((int)QuoteLine[index].Encoding == PaneScopeAspectDesigner.HideSolution(88925) ? 1 : 0)) != 0)
					{

						if (QuoteLine[index].ResolveDrive.Count > PaneScopeAspectDesigner.HideSolution(88933))
						{
							reasonHeader = QuoteLine[index];
							return;
						}
					}
				}
			}
		}
	}
}
