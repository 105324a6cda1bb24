/*
 * Maps glyphs to classes through glyph ranges. SearchTextFile reads a range count and then three
 * unsigned values per range, and CloneActivator scans those values to find a glyph's class.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Class definition table with glyph ranges.
    /// </summary>
    class AssemblyEditor : MenuService
	{
		#region Past
		private ushort[] _WindowEnabled;
		#endregion


		#region Constructors & Initializer
		internal AssemblyEditor()
		{
			this._EarlyID = 2;
		}
		#endregion


		#region Lookup Method Translation Methods
        
		internal static AssemblyEditor SearchTextFile(System.IO.Stream BuildParameter)
		{
			AssemblyEditor ObjectSet = new AssemblyEditor();
			var tmpLength = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);

			if (ObjectSet.isValid)
			{
				// Each range is stored flat as start, end and class, so the array holds three
				// entries per range.
				ObjectSet._WindowEnabled = new ushort[tmpLength * 3];
				OtfTable.EnableMethod(BuildParameter, ObjectSet._WindowEnabled, ref ObjectSet.isValid);
			}

			return ObjectSet;
		}

		/// <summary>
		/// Ranges are checked in stream order and the first one containing the glyph wins. Both
		/// ends of a range are inclusive. Example: a range (5, 9, 2) maps glyph 7 to class 2, and a
		/// glyph outside every range gives -1.
		/// </summary>
		internal override int CloneActivator(int client)
		{
			for (int tmpPane = 0; tmpPane < this._WindowEnabled.Length; tmpPane += 3)
			{
				if ((this._WindowEnabled[tmpPane] <= client) && (client <= this._WindowEnabled[tmpPane + 1]))
				{
					return this._WindowEnabled[tmpPane + 2];
				}
			}
			return -1;
		}
		#endregion
	}
}
