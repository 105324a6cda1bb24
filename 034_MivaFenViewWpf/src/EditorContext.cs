/*
 * Canvas that holds one page's content elements and is tied to its DialogSettings page.
 */
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
	internal class EditorContext : Canvas
	{
		private DialogSettings page;

		internal EditorContext(DialogSettings page)
		{
			this.page = page;
		}
	}
}
