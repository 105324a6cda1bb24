/*
 * Supplies one provider subclass and a ConfigOptions helper that marks items. PaneTable fixes its
 * flags, Package and ServerSite in its constructor and feeds a fixed sequence of codes and objects
 * to the StoreService's JoinNode in ResolvePackage. Its UpdateQueue builds a SolutionEventArgs,
 * and NavigateForm expects IncreaseComponent to hold an object of that type. SelectEditor reuses
 * the base UnregisterAssembly scan. LineToken walks a layout in groups bounded by CleanDialog and
 * marks the first item in each group whose ShowMenu is true.
 */
using System.Windows;
using MivaFen.Graphics;
using MivaFen.Graphics.FillPatterns;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Afm;
using System.Windows.Controls;
using MivaFen.Graphics.Text.Rendering;
using System.Windows.Threading;
using MivaFen.Graphics.Optimization;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Overrides ResolvePackage, UpdateQueue, SelectEditor, CopyAspect and NavigateForm.
	/// OrderPartition, EditSelection and CleanDialog keep the base behaviour and throw, and
	/// DisconnectBitmap keeps its false default.
	/// </summary>
	internal class PaneTable : BitmapProvider
	{
		#region Constructors

		/// <summary>
		/// Through the base properties, DisconnectTeltanex, CloseAspect, GenerateRegistry,
		/// DeployImage and InsertMenuItem read true, while ExtractStore, ViewComponent,
		/// RemoveWindow and RegisterComponent read false.
		/// </summary>
		internal PaneTable()
		{
			managerDisposed = true;
			currentGenerator = false;
			rootKeywords = true;
			uriInstance = true;
			lineLength = false;
			parentFilter = false;
			propStoreHandle = true;
			childId = true;
			childUserData = false;
			handlerToken = ServerSite.dataCount;
			optionsHandle = Package.optionsHandle;
		}

		#endregion

		#region Public fields

		/// <summary>
		/// Four codes that StoreTable.OrderAssistant builds from characters. This array is
		/// internal, so other code can read it, while the two arrays below have no modifier and are
		/// private to the class.
		/// </summary>
		internal static uint[] rootPath = new uint[] { StoreTable.OrderAssistant('i', 's', 'o', 'l'), StoreTable.OrderAssistant('i', 'n', 'i', 't'), StoreTable.OrderAssistant('m', 'e', 'd', 'i'), StoreTable.OrderAssistant('f', 'i', 'n', 'a') };
		static uint[] colorMap = new uint[] { StoreTable.OrderAssistant('r', 'k', 'r', 'f'), StoreTable.OrderAssistant('a', 'b', 'v', 'f'), StoreTable.OrderAssistant('b', 'l', 'w', 'f'), StoreTable.OrderAssistant('h', 'a', 'l', 'f'), StoreTable.OrderAssistant('p', 's', 't', 'f'), StoreTable.OrderAssistant('v', 'a', 't', 'u'), StoreTable.OrderAssistant('c', 'j', 'c', 't') };
		static uint[] reasonAvailable = new uint[] { StoreTable.OrderAssistant('a', 'b', 'v', 's'), StoreTable.OrderAssistant('b', 'l', 'w', 's'), StoreTable.OrderAssistant('h', 'a', 'l', 'n'), StoreTable.OrderAssistant('p', 'r', 'e', 's'), StoreTable.OrderAssistant('p', 's', 't', 's') };

		#endregion

		#region Internal methods

		internal override void ResolvePackage(StoreService activeCancel)
		{
            // JoinNode receives these calls in exactly this order. 'ccmp' and 'locl' are each
            // passed twice: first with managerDisposed after the PathTree, then with
            // propStoreHandle after the DeviceLayout.
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('s', 't', 'c', 'h'), TeltanexType.activeCancel, 1u);
            activeCancel.JoinNode.PublishFunction(new PathTree());
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('c', 'c', 'm', 'p'), TeltanexType.managerDisposed, 1u);
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('l', 'o', 'c', 'l'), TeltanexType.managerDisposed, 1u);
            activeCancel.JoinNode.PublishFunction(null);

            activeCancel.JoinNode.PublishFunction(new DeviceLayout());
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('l', 'o', 'c', 'l'), TeltanexType.propStoreHandle, 1u);
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('c', 'c', 'm', 'p'), TeltanexType.propStoreHandle, 1u);
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('n', 'u', 'k', 't'), TeltanexType.propStoreHandle, 1u);
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('a', 'k', 'h', 'n'), TeltanexType.propStoreHandle | TeltanexType.managerDisposed, 1u);

            activeCancel.JoinNode.PublishFunction(new AddinConverter());
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('r', 'p', 'h', 'f'), TeltanexType.propStoreHandle | TeltanexType.managerDisposed, 1u);

            activeCancel.JoinNode.PublishFunction(new BitmapEditor());

            activeCancel.JoinNode.PublishFunction(new AddinConverter());
            activeCancel.JoinNode.DeleteFile(StoreTable.OrderAssistant('p', 'r', 'e', 'f'), TeltanexType.propStoreHandle | TeltanexType.managerDisposed, 1u);

            activeCancel.JoinNode.PublishFunction(new LineToken());
            // Each of the seven colorMap codes is passed with the combined propStoreHandle |
            // managerDisposed flags.
            foreach (var feature in colorMap)
                activeCancel.JoinNode.DeleteFile(feature, TeltanexType.propStoreHandle | TeltanexType.managerDisposed, 1u);

            activeCancel.JoinNode.PublishFunction(new ProcessCollection());

            activeCancel.JoinNode.PublishFunction(null);
            // Apart from the first call, the rootPath codes are the only ones passed with
            // TeltanexType.activeCancel, and they sit between two PublishFunction(null) calls.
            foreach (var feature in rootPath)
                activeCancel.JoinNode.DeleteFile(feature, TeltanexType.activeCancel, 1u);
            activeCancel.JoinNode.PublishFunction(null);

            foreach (var feature in reasonAvailable)
                activeCancel.JoinNode.DeleteFile(feature, TeltanexType.managerDisposed, 1u);
		}

		internal override object UpdateQueue(PluginInfo activeCancel)
		{
			var optionsHandle = new SolutionEventArgs();
			// The code built from 'rphf' is cast to ProjectLoader for the lookup. ResolvePackage
			// passes the same code to DeleteFile.
			optionsHandle.activeCancel = activeCancel.FreeBitmap.UnregisterProcess((ProjectLoader)StoreTable.OrderAssistant('r', 'p', 'h', 'f'));
			// A nested AssistantEditor fills optionsHandle only when ConnectPartition accepts the
			// layout's DeleteConnection. Otherwise this method never assigns that field.
			if (DriveTree.ConnectPartition(activeCancel.SavePartition.DeleteConnection))
			{
				var optionsHelper = new AssistantEditor();
				optionsHandle.optionsHandle = (ConnectionSerializer)optionsHelper.UpdateQueue(activeCancel);
			}
			return optionsHandle;
		}

		internal override void SelectEditor(PluginInfo activeCancel, DeploymentLayout optionsHandle, OtfFont handlerToken)
		{
			UnregisterAssembly(activeCancel, optionsHandle, handlerToken);
		}

		internal override bool CopyAspect(ClientStream activeCancel, int optionsHandle, int handlerToken, out int dataCount)
		{
			// Assigned first so the early return below still meets the out-parameter rule.
			dataCount = 0;
			// When FormatMenu accepts the value mapped from optionsHandle, the method returns
			// false without calling ChangeActivity.
			if (ServerToken.FormatMenu(ComponentQueue.FormatResource(optionsHandle)))
				return false;
			return activeCancel.ChangeActivity(optionsHandle, handlerToken, out dataCount);
		}

		internal override void NavigateForm(PluginInfo activeCancel, DeploymentLayout optionsHandle, OtfFont handlerToken)
		{
			// This cast throws InvalidCastException if IncreaseComponent holds another type. If
			// IncreaseComponent is null, the cast yields null and the next line throws
			// NullReferenceException.
			var optionsHelper = (SolutionEventArgs)activeCancel.IncreaseComponent;
			if (optionsHelper.optionsHandle != null)
				AssistantEditor.NavigateForm(optionsHelper.optionsHandle, optionsHandle, activeCancel.SavePartition.DeleteConnection);
			var optionsHandle_count = optionsHandle.DisconnectProcess;
			var optionsHandle_ptrs = optionsHandle.SavePartition;
			// After the optional AssistantEditor step, each item's FreeBitmap is overwritten from
			// its own ExtractIcon. With a zero count, nothing is written.
			for (int i = 0; i < optionsHandle_count; i++)
				optionsHandle_ptrs[i].FreeBitmap = ConnectionSite.RegisterContext(optionsHandle_ptrs[i].ExtractIcon);
		}

		#endregion
	}

	internal class LineToken : ConfigOptions
	{
		#region Constructors

		public LineToken()
		{
		}

		#endregion

		#region Public methods

		public bool DeployPartition(PluginInfo activeCancel, OtfFont optionsHandle, DeploymentLayout handlerToken)
		{
			var clusters = handlerToken.SavePartition;
			var clusters_count = handlerToken.DisconnectProcess;
			var cluster = 0;
			// With no items, group_end is 0 and the loop never runs, so CleanDialog is not called.
			var group_end = clusters_count != 0 ? handlerToken.CleanDialog(0) : 0;
			while (cluster < clusters_count)
			{
				// Example: with five items, CleanDialog(0)=2 and CleanDialog(2)=5, the loop checks
				// items 0–1 and then items 2–4, setting FreeBitmap to 22 on the first item of each
				// group whose ShowMenu is true. CleanDialog(5) is still called once before the
				// loop ends. The loop advances only if CleanDialog returns a value above its
				// argument.
				for (int l = cluster; l < group_end; l++)
					if (clusters[l].ShowMenu())
					{
						clusters[l].FreeBitmap = 22;
						break;
					}

				cluster = group_end;
				group_end = handlerToken.CleanDialog(cluster);
			}
			// The result is false whether or not any item was marked.
			return false;
		}

		#endregion
	}
}
