/*
 * Adapts a check widget to ConnectionService with two states: ListComponent builds one empty
 * dictionary per state, and DisablePage picks the state, 0 when unchecked and 1 when checked.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class PluginSite : ConnectionService
	{
		internal override int EditFunction
		{
			get
			{
				return 2;
			}
		}

		internal PluginSite(PdfVisualCheckWidget visualWidget, ProcessTree processTree)
			: base(visualWidget, processTree)
		{
		}

		protected override void ListComponent()
		{
			// The array length comes from EditFunction (2), so both indices DisablePage can
			// return, 0 and 1, fall within it.
			lineAvailable = new Dictionary<long, ComponentAttribute>[EditFunction];
			for (int i = 0; i < lineAvailable.Length; i++)
			{
				lineAvailable[i] = new Dictionary<long, ComponentAttribute>();
			}
		}

		internal override int DisablePage()
		{
			if (!((PdfVisualCheckWidget)valuesInstance).Checked)
			{
				return 0;
			}
			return 1;
		}
	}
}
