/*
 * Builds a PluginToken by parsing the stream with DockingPaneInvoker and taking its EditConfig
 * result as the property store, then derives SolutionOptions from the store's firstMessage entry.
 * ReplaceTextFile is the last header test PluginToken.SelectProcess tries.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
	public class QueueHelper : PluginToken
	{
		public QueueHelper(global::System.IO.Stream lineAvailable)
		{
			CopyLine(lineAvailable);
		}
		public QueueHelper(string lineAvailable)
		{
			global::System.IO.FileStream fileStream = global::System.IO.File.OpenRead(lineAvailable);
			try
			{
				CopyLine(fileStream);
			}
			finally
			{
				if (fileStream != null)
				{
					((global::System.IDisposable)fileStream).Dispose();
				}
			}
		}

		internal void CopyLine(global::System.IO.Stream lineAvailable)
		{
			DockingPaneInvoker docParser = new DockingPaneInvoker();
			docParser.ToggleDatabase(lineAvailable);
			// Replaces the store seeded by the base constructor outright. messageCollection is set
			// directly, bypassing SaveAspect, so firstMessage is not rewritten.
			base.ProcessMenu = docParser.EditConfig();
			base.messageCollection = SolutionOptions.ViewVector(base.ProcessMenu[SelectionLoader.firstMessage]);
		}

		public override int AttachNetwork
		{
			get
			{
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31554), PaneManagerContextEditor.SaveLine(1391646));
			}
			set
			{
				// A value on the wrong side of a fixed bound throws ArgumentOutOfRangeException;
				// any other value is wrapped in a Component under lockList.
				if ((value > PaneManagerContextEditor.SaveLine(1391650) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391654))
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
				return ProcessMenu.AttachConnection(IconConverterContextEditor.NavigateXmlFile(31567), PaneManagerContextEditor.SaveLine(1391658));
			}
			set
			{
				if ((value > PaneManagerContextEditor.SaveLine(1391662) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391666))
				{
					throw new global::System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(14934), IconConverterContextEditor.NavigateXmlFile(95826));
				}
				ProcessMenu[SelectionLoader.handlerDisposed] = new Component(value);
			}
		}

		/// <summary>
		/// Reads a fixed number of leading bytes, seeks the stream and compares two byte positions
		/// with fixed values. Unlike DetachVector it checks no length first, so on a short stream
		/// the unread positions are compared as the zeros the new buffer holds.
		/// </summary>
		internal static bool ReplaceTextFile(global::System.IO.Stream lineAvailable)
		{
			byte[] array = new byte[PaneManagerContextEditor.SaveLine(1391670)];
			long num = (long)lineAvailable.Read(array, PaneManagerContextEditor.SaveLine(1391674), PaneManagerContextEditor.SaveLine(1391678));
			lineAvailable.Seek((long)PaneManagerContextEditor.SaveLine(1391682), (global::System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1391686));
			bool flag = (array[PaneManagerContextEditor.SaveLine(1391690)] != PaneManagerContextEditor.SaveLine(1391694) ? PaneManagerContextEditor.SaveLine(1391706) : ((array[PaneManagerContextEditor.SaveLine(1391698)] == PaneManagerContextEditor.SaveLine(1391702)) ? 1 : 0)) != 0;
			return flag;
		}
	}
}
