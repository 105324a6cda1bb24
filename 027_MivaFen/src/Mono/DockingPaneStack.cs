/*
 * Reads a table whose first ushort selects a format subclass, and maps a glyph index to a class
 * through the virtual ProcessMenu; this base class answers -1 for every glyph.
 */
using System.IO;

namespace MivaFen.Mono
{
	internal class DockingPaneStack : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		protected ushort urlInstance;

		internal ushort ReduceQueue
		{
			get
			{
				return this.urlInstance;
			}
			set
			{
				this.urlInstance = value;
			}
		}

		public DockingPaneStack()
		{
		}

		internal static DockingPaneStack AllocateMenu(Stream stream)
		{
			bool valid = true;
			DockingPaneStack dockingPaneStack = null;
			ushort format = MivaFen.Graphics.Fonts.Otf.OtfTable.JoinImage(stream, ref valid);
			// Format 1 is parsed by StubProvider and format 2 by ClientContext; any other value
			// returns null.
			if (format != 1)
			{
				if (format == 2)
				{
					dockingPaneStack = ClientContext.SearchDevice(stream);
				}
			}
			else
			{
				dockingPaneStack = StubProvider.RemoveDialog(stream);
			}
			return dockingPaneStack;
		}

		internal virtual int ProcessMenu(int glyph)
		{
			return -1;
		}
	}
}
