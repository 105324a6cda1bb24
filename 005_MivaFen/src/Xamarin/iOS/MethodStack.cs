/*
 * Reads one rule: a glyph count, a substitution count, then count − 1 class values and a pair list
 * used by ReduceToolbox.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class MethodStack : OtfTable
	{
		private ushort rootCaption;
		private int[] sessionMap;
		private int[] activeHandler;
		public MethodStack () {}

		internal int [] FindImage {
			get { return sessionMap; }
		}

		internal int [] DeployCondition {
			get { return activeHandler; }
		}

		internal static MethodStack DisconnectSolution (Stream wrapperHeader)
		{
			MethodStack table = new MethodStack ();
			table.rootCaption = OtfTable.FreeDrive (wrapperHeader, ref table.isValid);
			ushort substCount = OtfTable.FreeDrive (wrapperHeader, ref table.isValid);
			// A zero count marks the record invalid and yields an empty class array instead of a
			// negative size. For example, a count of 3 gives two classes after the first glyph.
			if (table.rootCaption == 0)
				table.isValid = false;
			table.sessionMap = new int[table.rootCaption > 0 ? table.rootCaption - 1 : 0];
			OtfTable.CloseForm (wrapperHeader, table.sessionMap, ref table.isValid);

			// Each substitution is two ints, (sequence index, lookup index), which is why the size
			// is doubled.
			table.activeHandler = new int [substCount * 2];
			OtfTable.CloseForm (wrapperHeader, table.activeHandler, ref table.isValid);

			return table;
		}
	}
}
