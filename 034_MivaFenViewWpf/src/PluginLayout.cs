/*
 * Pairs a ReferenceTable fixed at construction with one settable slot of any type, read through
 * NavigateDialog and ChangeDialog.
 */
namespace MivaFen.View.Wpf
{
	internal class PluginLayout
	{
		protected ReferenceTable categoryMap;
		protected object fontInstance;

		internal PluginLayout(ReferenceTable table)
		{
			this.categoryMap = table;
		}

		internal ReferenceTable NavigateDialog => this.categoryMap;

		internal object ChangeDialog
		{
			get { return this.fontInstance; }
			set { this.fontInstance = value; }
		}
	}
}
