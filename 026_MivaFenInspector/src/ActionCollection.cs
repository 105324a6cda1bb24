/*
 * Wraps a non-null PaneInvoker and hands it as FreeView to any WindowResolver passed to
 * NavigateXmlFile, then runs that resolver's ReplaceTextFile pass.
 */
using System;
namespace MivaFen.Inspector {
	public class ActionCollection {
		#region Member variables
		PaneInvoker panel;
		#endregion

		#region Constructor
		public ActionCollection(PaneInvoker panel) {

			if (panel == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(15819));

			this.panel = panel;
		}
		#endregion
		#region Methods
		public void NavigateXmlFile(WindowResolver item) {
			item.FreeView = this.panel;
			item.ReplaceTextFile();
		}
		#endregion
	}
}
