/*
 * Carries one render request for ConfigFactory's worker: the context to post results to, the pane,
 * an optional SymbolStack that narrows the work to one element, and the ProjectInvoker that
 * receives the output. Only the exception and the boolean flag can change after construction.
 */
namespace MivaFen.Inspector {
	using System;
	using System.Threading;

	internal class ProjectDictionary {
		private SynchronizationContext lineAvailable;
		private PaneInvoker managerInitialized;
		private SymbolStack activeMessage;
		private ProjectInvoker lastPropStore;
		private Exception childVariable;
		private bool messageCollection;

		internal ProjectDictionary(SynchronizationContext lineAvailable, PaneInvoker managerInitialized, SymbolStack activeMessage, ProjectInvoker lastPropStore) {
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			this.activeMessage = activeMessage;
			this.lastPropStore = lastPropStore;
			messageCollection = PaneManagerContextEditor.SaveLine(6076) != 0;
		}
		internal SynchronizationContext ToggleDatabase {
			get {
				return lineAvailable;
			}
		}

		internal PaneInvoker EditConfig {
			get {
				return managerInitialized;
			}
		}

		internal SymbolStack RemoveProcess {
			get {
				return activeMessage;
			}
		}

		internal ProjectInvoker DisposeMethod {
			get {
				return lastPropStore;
			}
		}

		/// <summary>
		/// Set by the worker thread when the pane's main render throws, instead of letting the
		/// exception end that thread.
		/// </summary>
		internal Exception ExitAssistant {
			get {
				return childVariable;
			}
			set {
				childVariable = value;
			}
		}
		internal bool EditSymbol {
			get {
				return messageCollection;
			}
			set {
				messageCollection = value;
			}
		}
	}
}
