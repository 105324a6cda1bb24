/*
 * Wraps another DockingPaneLayout and passes each of its members through to it, so a subclass can
 * change a few behaviours while the rest fall through unchanged. Every explicit interface member
 * calls a matching internal virtual member, and each virtual member forwards to the wrapped
 * instance held in currentWindow, so overriding a virtual member changes what interface callers
 * see. Attach is the only member left abstract, so every concrete subclass must supply it. The
 * wrapped instance is set once by the constructor and shared by all forwarding calls;
 * NavigateTreeNode and DetachLine also copy OrderIcon into managerLength after forwarding.
 */
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization.Formatters.Binary;
using System.Resources;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Implements DockingPaneLayout explicitly, so its members are reachable through the interface,
	/// while subclasses reach the internal virtual versions directly.
	/// </summary>
	internal abstract class ProcessManager : DockingPaneLayout
	{
		/// <summary>
		/// Inner layout that receives every forwarded call; it must hold a non-null instance before
		/// any forwarding member runs, because each one dereferences it.
		/// </summary>
		internal DockingPaneLayout currentWindow;
		/// <summary>
		/// Holds the OrderIcon value read after the latest NavigateTreeNode or DetachLine call, and
		/// stays zero until one of them runs.
		/// </summary>
		internal int managerLength;

		/// <summary>
		/// Unlike every other member, this has no forwarding default, so each subclass must produce
		/// the ActivityCollection itself.
		/// </summary>
		internal abstract ActivityCollection Attach(int currentWindow, int managerLength);

		/// <summary>
		/// Stores the given layout as passed, with no null check; managerLength keeps its default
		/// of zero.
		/// </summary>
		protected internal ProcessManager(DockingPaneLayout currentWindow)
		{
			this.currentWindow = currentWindow;
		}

		/// <summary>
		/// Each explicit member from here on only calls the same-named internal virtual member, so
		/// subclass overrides also apply to callers holding the interface.
		/// </summary>
		int DockingPaneLayout.ExtractTextFile
		{ get { return ExtractTextFile; } }

		int DockingPaneLayout.RemoveStream
		{ get { return RemoveStream; } }

		int DockingPaneLayout.ReduceEmulator
		{ get { return ReduceEmulator; } }

		int DockingPaneLayout.OrderIcon
		{ get { return OrderIcon; } }

		int DockingPaneLayout.EditToolbox
		{ get { return EditToolbox; } }

		int DockingPaneLayout.DeleteTemplate
		{ get { return DeleteTemplate; } }

		int DockingPaneLayout.GenerateLine(int currentWindow)
		{ return GenerateLine(currentWindow); }

		int DockingPaneLayout.QuoteToolbar(int currentWindow)
		{ return QuoteToolbar(currentWindow); }

		int DockingPaneLayout.CopyNetwork(int currentWindow)
		{ return CopyNetwork(currentWindow); }

		int DockingPaneLayout.PublishResource(int currentWindow)
		{ return PublishResource(currentWindow); }

		int DockingPaneLayout.ReplaceBookmark(int currentWindow)
		{ return ReplaceBookmark(currentWindow); }

		int DockingPaneLayout.IncreaseAddin(int currentWindow)
		{ return IncreaseAddin(currentWindow); }

		int DockingPaneLayout.ReplaceDisk(int currentWindow, int managerLength, int currentMessage)
		{ return ReplaceDisk(currentWindow, managerLength, currentMessage); }

		int DockingPaneLayout.DisconnectDockingPane(int currentWindow, int managerLength, int currentMessage)
		{ return DisconnectDockingPane(currentWindow, managerLength, currentMessage); }

		int DockingPaneLayout.ResolveDevice(int currentWindow, int managerLength)
		{ return ResolveDevice(currentWindow, managerLength); }

		int DockingPaneLayout.ProcessBuilder(int currentWindow, int managerLength)
		{ return ProcessBuilder(currentWindow, managerLength); }

		void DockingPaneLayout.NavigateTreeNode(int currentWindow, int managerLength)
		{ NavigateTreeNode(currentWindow, managerLength); }

		void DockingPaneLayout.DetachLine()
		{ DetachLine(); }

		ControlSettings DockingPaneLayout.ViewBuilder(ControlSettings currentWindow)
		{ return ViewBuilder(currentWindow); }

		int DockingPaneLayout.FreeStore(int currentWindow, int managerLength)
		{ return FreeStore(currentWindow, managerLength); }

		int DockingPaneLayout.DisconnectNode(int currentWindow, int managerLength)
		{ return DisconnectNode(currentWindow, managerLength); }

		int DockingPaneLayout.PublishPartition(int currentWindow)
		{ return PublishPartition(currentWindow); }

		int DockingPaneLayout.GenerateVector(int currentWindow)
		{ return GenerateVector(currentWindow); }

		ControlSettings DockingPaneLayout.SplitEmulator(ControlSettings currentWindow)
		{ return SplitEmulator(currentWindow); }

		int DockingPaneLayout.SplitEmulator()
		{ return SplitEmulator(); }

		/// <summary>
		/// Routes interface callers to the abstract Attach, so the result always comes from the
		/// concrete subclass.
		/// </summary>
		ActivityCollection DockingPaneLayout.Attach(int currentWindow, int managerLength)
		{ return Attach(currentWindow, managerLength); }

		/// <summary>
		/// These getters read from the wrapped layout on every access; nothing is cached here, so
		/// changes in the inner layout show up at once.
		/// </summary>
		internal virtual int ExtractTextFile
		{
			get { return currentWindow.ExtractTextFile; }
		}

		internal virtual int RemoveStream
		{
			get { return currentWindow.RemoveStream; }
		}

		internal virtual int ReduceEmulator
		{
			get { return currentWindow.ReduceEmulator; }
		}

		internal virtual int OrderIcon
		{
			get { return currentWindow.OrderIcon; }
		}

		internal virtual int EditToolbox
		{
			get { return currentWindow.EditToolbox; }
		}

		internal virtual int DeleteTemplate
		{
			get { return currentWindow.DeleteTemplate; }
		}

		/// <summary>
		/// The int parameter shadows the field, so this.currentWindow is needed to reach the
		/// wrapped layout; a bare currentWindow would mean the int and fail to compile.
		/// </summary>
		internal virtual int GenerateLine(int currentWindow)
		{ return this.currentWindow.GenerateLine(currentWindow); }

		internal virtual int QuoteToolbar(int currentWindow)
		{ return this.currentWindow.QuoteToolbar(currentWindow); }

		internal virtual int CopyNetwork(int currentWindow)
		{ return this.currentWindow.CopyNetwork(currentWindow); }

		internal virtual int PublishResource(int currentWindow)
		{ return this.currentWindow.PublishResource(currentWindow); }

		internal virtual int ReplaceBookmark(int currentWindow)
		{ return this.currentWindow.ReplaceBookmark(currentWindow); }

		internal virtual int IncreaseAddin(int currentWindow)
		{ return this.currentWindow.IncreaseAddin(currentWindow); }

		internal virtual int ReplaceDisk(int currentWindow, int managerLength, int currentMessage)
		{ return this.currentWindow.ReplaceDisk(currentWindow, managerLength, currentMessage); }

		internal virtual int DisconnectDockingPane(int currentWindow, int managerLength, int currentMessage)
		{ return this.currentWindow.DisconnectDockingPane(currentWindow, managerLength, currentMessage); }

		internal virtual int ResolveDevice(int currentWindow, int managerLength)
		{ return this.currentWindow.ResolveDevice(currentWindow, managerLength); }

		internal virtual int ProcessBuilder(int currentWindow, int managerLength)
		{ return this.currentWindow.ProcessBuilder(currentWindow, managerLength); }

		/// <summary>
		/// After forwarding, OrderIcon is read through the virtual property, so a subclass that
		/// overrides OrderIcon decides what value lands in managerLength.
		/// </summary>
		internal virtual void NavigateTreeNode(int currentWindow, int managerLength)
		{ this.currentWindow.NavigateTreeNode(currentWindow, managerLength); this.managerLength = OrderIcon; }

		/// <summary>
		/// No parameter shadows the field here, so the bare currentWindow is the wrapped layout;
		/// managerLength is refreshed the same way as in NavigateTreeNode.
		/// </summary>
		internal virtual void DetachLine()
		{ currentWindow.DetachLine(); managerLength = OrderIcon; }

		internal virtual ControlSettings ViewBuilder(ControlSettings currentWindow)
		{ return this.currentWindow.ViewBuilder(currentWindow); }

		internal virtual int FreeStore(int currentWindow, int managerLength)
		{ return this.currentWindow.FreeStore(currentWindow, managerLength); }

		internal virtual int DisconnectNode(int currentWindow, int managerLength)
		{ return this.currentWindow.DisconnectNode(currentWindow, managerLength); }

		internal virtual int PublishPartition(int currentWindow)
		{ return this.currentWindow.PublishPartition(currentWindow); }

		internal virtual int GenerateVector(int currentWindow)
		{ return this.currentWindow.GenerateVector(currentWindow); }

		internal virtual ControlSettings SplitEmulator(ControlSettings currentWindow)
		{ return this.currentWindow.SplitEmulator(currentWindow); }

		/// <summary>
		/// This overload takes no arguments, so currentWindow here is the field, and the call goes
		/// to the inner layout's parameterless SplitEmulator.
		/// </summary>
		internal virtual int SplitEmulator()
		{ return currentWindow.SplitEmulator(); }
	}
}
