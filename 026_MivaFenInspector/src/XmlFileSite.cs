/*
 * Loads a multi-entry container with TreeNodeLayout and exposes one entry at a time as the token's
 * property store. CopyLine parses the stream, records the entry count, then selects the requested
 * entry through DetachStore. That setter clamps the index, rejects an entry whose two values
 * multiply to a fixed result, and swaps in that entry's store and options.
 */
using System;

namespace MivaFen.Inspector
{
	public class XmlFileSite : PluginToken
	{
		/// <summary>
		/// Parsed container; its EditConfig list supplies the selectable entries.
		/// </summary>
		private TreeNodeLayout lineAvailable;
		/// <summary>
		/// Entry count captured at load time and returned by HidePartition.
		/// </summary>
		private int managerInitialized;
		private int activeMessage;

		public XmlFileSite(string lineAvailable) : this(lineAvailable, PaneManagerContextEditor.SaveLine(1391766))
		{
		}
		public XmlFileSite(string lineAvailable, int managerInitialized)
		{
			global::System.IO.FileStream fileStream = new global::System.IO.FileStream(lineAvailable, (global::System.IO.FileMode)PaneManagerContextEditor.SaveLine(1391770), (global::System.IO.FileAccess)PaneManagerContextEditor.SaveLine(1391774), (global::System.IO.FileShare)PaneManagerContextEditor.SaveLine(1391778));
			try
			{
				CopyLine(fileStream, managerInitialized);
			}
			finally
			{
				if (fileStream != null)
				{
					((global::System.IDisposable)fileStream).Dispose();
				}
			}
		}
		public XmlFileSite(global::System.IO.Stream lineAvailable) : this(lineAvailable, PaneManagerContextEditor.SaveLine(1391782))
		{
		}
		public XmlFileSite(global::System.IO.Stream lineAvailable, int managerInitialized)
		{
			CopyLine(lineAvailable, managerInitialized);
		}

		internal void CopyLine(global::System.IO.Stream lineAvailable, int managerInitialized)
		{
			this.lineAvailable = new TreeNodeLayout();
			this.lineAvailable.RemoveProcess(lineAvailable);
			// Resetting activeMessage before assigning DetachStore gives the setter's comparison a
			// fixed starting index.
			this.managerInitialized = this.lineAvailable.EditConfig.Count;
			activeMessage = PaneManagerContextEditor.SaveLine(1391710);
			DetachStore = managerInitialized;
		}

		public int HidePartition
		{
			get
			{
				return managerInitialized;
			}
		}

		public int DetachStore
		{
			get
			{
				return activeMessage;
			}
			set
			{
				// Work happens only when the comparison with the current index passes; otherwise
				// the assignment is ignored and the store is left unchanged.
				if ((value == activeMessage ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391714))
				{
					activeMessage = value;
					// Out-of-range indexes are clamped, not rejected: one above the last allowed
					// index drops to Count minus the offset, and one below the lower bound rises
					// to it.
					if (activeMessage > lineAvailable.EditConfig.Count - PaneManagerContextEditor.SaveLine(1391718))
					{
						activeMessage = lineAvailable.EditConfig.Count - PaneManagerContextEditor.SaveLine(1391722);
					}
					if (activeMessage < PaneManagerContextEditor.SaveLine(1391726))
					{
						activeMessage = PaneManagerContextEditor.SaveLine(1391730);
					}
					NetworkSite networkSite = lineAvailable.EditConfig[activeMessage];
					int num = networkSite.ExitAssistant;
					int num2 = networkSite.EditSymbol;
					// An entry whose ExitAssistant times EditSymbol equals the fixed value throws
					// QueueLayout, after activeMessage has already changed.
					if (num * num2 == PaneManagerContextEditor.SaveLine(1391734))
					{
						throw new QueueLayout(IconConverterContextEditor.NavigateXmlFile(95915));
					}
					// Replaces the whole store and sets messageCollection directly, leaving
					// firstMessage as the entry supplied it.
					ProcessMenu = networkSite.ReduceDialog(PaneManagerContextEditor.SaveLine(1391738) != 0);
					messageCollection = SolutionOptions.ViewVector(ProcessMenu[SelectionLoader.firstMessage]);
				}
			}
		}

		public override int AttachNetwork
		{
			get
			{
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(1391742));
			}
			set
			{
				if ((value > PaneManagerContextEditor.SaveLine(1391746) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391750))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14923), IconConverterContextEditor.NavigateXmlFile(95739));
				}
				ProcessMenu[SelectionLoader.lockList] = new Component(value);
			}
		}

		public override int ReduceDialog
		{
			get
			{
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(1391754));
			}
			set
			{
				if ((value > PaneManagerContextEditor.SaveLine(1391758) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391762))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
				}
				ProcessMenu[SelectionLoader.handlerDisposed] = new Component(value);
			}
		}

		internal static bool PublishReference(global::System.IO.Stream lineAvailable)
		{
			// Restores the caller's stream position after the TreeNodeLayout check, so the next
			// detector in SelectProcess starts where this one did.
			long position = lineAvailable.Position;
			bool result = TreeNodeLayout.DisposeMethod(lineAvailable);
			lineAvailable.Position = position;
			return result;
		}
	}
}
