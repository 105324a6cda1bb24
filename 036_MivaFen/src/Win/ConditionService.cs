/*
 * Chooses one pattern ID for the current window and passes it to SearchBuilder. The window's
 * UpdateBitmap selects a list from ProcessDeployment, and the ChangeAddin bits under the window's
 * DisableEditor mask give a one-based index into it.
 */
using System;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Font;

namespace MivaFen.Win
{
	internal class ConditionService : DatabaseLayout
	{
		NetworkCollection activeLock;
		internal ConditionService(NetworkCollection activeMessage)
		{
			this.activeLock = activeMessage;
		}
		public override bool GeneratePane(FormList activeMessage)
		{
			bool ok = false;
			PackageManager bar = activeMessage.DisconnectIcon.RegisterWindow();
			int reqBarSize = bar.UpdateBitmap;
			int barkey = this.activeLock.CloneTemplate.OrderMethod(bar.UpdateBitmap);
			if (barkey >= 0 &&
				barkey < this.activeLock.ProcessDeployment.Length)
			{
				UInt16[] patternIDs = this.activeLock.ProcessDeployment[barkey];
				int ln = patternIDs.Length;
				if (ln > 0)
				{
					int genMask = activeMessage.DisconnectIcon.RegisterWindow().DisableEditor;
					int attributes = activeMessage.ChangeAddin;
					int attrBits = PrintOutline(genMask);
					int patternNdx = (attributes & genMask) >> attrBits;
					// Index 0xFF asks for a random pick when UpdateAddin is set: FormatWindow runs
					// over 0 to BatchBuildAction, then the index becomes 1 to ln.
					if (patternNdx == 0xFF)
					{
						if (activeMessage.UpdateAddin)
						{
							activeMessage.DisconnectIcon.FormatWindow(0, activeMessage.DisconnectIcon.BatchBuildAction);
							patternNdx = (new Random()).Next() % ln + 1;
						}
					}
					if (patternNdx > 0 && patternNdx <= ln)
					{
						activeMessage.SearchBuilder(patternIDs[patternNdx - 1]);
						ok = true;
					}
				}
			}
			return ok;
		}
		/// <summary>
		/// Counts trailing zero bits by isolating the lowest set bit; mask 0x0C gives 2, so bits
		/// 0x0C yield index 3, and 0 gives 32.
		/// </summary>
		int PrintOutline(int activeMessage)
		{
			int n = 32;
			activeMessage &= -activeMessage;
			if (activeMessage != 0) n--;
			if ((activeMessage & 0x0000FFFF) != 0) n -= 16;
			if ((activeMessage & 0x00FF00FF) != 0) n -= 8;
			if ((activeMessage & 0x0F0F0F0F) != 0) n -= 4;
			if ((activeMessage & 0x33333333) != 0) n -= 2;
			if ((activeMessage & 0x55555555) != 0) n--;
			return n;
		}
	}
}
