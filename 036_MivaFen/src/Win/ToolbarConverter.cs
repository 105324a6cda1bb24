/*
 * Reads a ushort value into LoadAssembly and a ushort count, then fills JoinPath with one value
 * fewer than that count; a count of 4 gives three entries. The properties are settable, so callers
 * can also fill the object by hand.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	internal class ToolbarConverter : OtfTable
	{
		private int urlDisposed;
		private int[] lastWrapper;


		public ToolbarConverter()
			: base()
		{
		}


		// property

		internal int LoadAssembly
		{
			get { return urlDisposed; }
			set { urlDisposed = value; }
		}

		internal int[] JoinPath
		{
			get { return lastWrapper; }
			set { lastWrapper = value; }
		}




		// static methods
		internal static ToolbarConverter DisposeActivator(Stream dataSet)
		{
			ToolbarConverter act = new ToolbarConverter();

			act.urlDisposed = PrintActivator(dataSet, ref act.isValid);

			ushort nClasses = PrintActivator(dataSet, ref act.isValid);

			act.lastWrapper = new int[nClasses - 1];

			DisableToolbox(dataSet, act.lastWrapper, ref act.isValid);

			return act;
		}
	}
}
