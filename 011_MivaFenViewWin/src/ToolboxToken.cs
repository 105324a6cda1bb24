/*
 * Wraps a check widget for the MethoselneNoer base. It declares two states through ChangeToolbox
 * and allocates one dictionary per state in ReplaceResource. ClearDisk reports the widget's
 * current state from its Checked flag.
 */
using System.Collections.Generic;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class ToolboxToken : MethoselneNoer
	{
		
		internal ToolboxToken(PdfVisualCheckWidget activeMessage, PartitionSerializer nextReason)
			: base(activeMessage, nextReason)
		{
		}

		
		internal override int ChangeToolbox
		{
			get
			{
				return 2;
			}
		}

		
		protected override void ReplaceResource()
		{
			// The array length comes from ChangeToolbox, so with 2 this creates two empty
			// dictionaries at indices 0 and 1.
			this.@lock = new Dictionary<long, ConditionConverter>[this.ChangeToolbox];
			for (int i = 0; i < this.@lock.Length; i++)
			{
				this.@lock[i] = new Dictionary<long, ConditionConverter>();
			}
		}

		
		internal override int ClearDisk()
		{
			// Checked gives 1 and unchecked gives 0, so the result stays within 0 to ChangeToolbox
			// minus 1.
			return (((PdfVisualCheckWidget)this.rootMessage).Checked) ? 1 : 0;
		}
	}
}
