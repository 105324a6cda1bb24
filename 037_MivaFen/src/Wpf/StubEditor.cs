/*
 * Maps glyph numbers to coverage indices in a dictionary. UncheckOutline reads a format and a
 * count: format 1 lists glyphs one by one, each mapped to its position, and format 2 lists ranges
 * of three values. RegisterSolution and CloneTextFile query the map, and EditSelection removes a
 * glyph from it.
 */
using System.Collections.Generic;
using System.Linq;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Class which encapsulates Coverage table.
    /// </summary>
    class StubEditor : OtfTable
	{
		#region Past
		private Dictionary<int, int> _CacheCollection;
		#endregion

		#region Constructors & Initializer
		internal StubEditor()
		{
			this._CacheCollection = new Dictionary<int, int>();
		}

		/// <summary>
		/// Maps each of the first InvokeValue glyphs to its position in the array. A repeated glyph
		/// keeps its last position, and an InvokeValue larger than the array length throws.
		/// </summary>
		internal StubEditor(int[] BuildParameter, int InvokeValue)
			: this()
		{
			for (int tmpStability = 0; tmpStability < InvokeValue; tmpStability++)
			{
				this._CacheCollection[BuildParameter[tmpStability]] = tmpStability;
			}
		}
		#endregion

		#region Public Methods

		internal static StubEditor UncheckOutline(System.IO.Stream BuildParameter)
		{
			bool isSuccessed = true;

			StubEditor ObjectSet = new StubEditor();

			ushort format = OtfTable.BuildTreeNode(BuildParameter, ref isSuccessed);
			ushort tmpCount = OtfTable.BuildTreeNode(BuildParameter, ref isSuccessed);

			int tmpLength = 0;
			// An unknown format or a zero count leaves the map empty.
			switch (format)
			{
				case 1:
					tmpLength = tmpCount;
					break;

				case 2:
					tmpLength = tmpCount * 3;
					break;

				default:
				{
					isSuccessed = false;
					break;
				}
			}

			if (tmpLength != 0)
			{
				var buildList = new ushort[tmpLength];
				OtfTable.EnableMethod(BuildParameter, buildList, ref isSuccessed);

				switch (format)
				{
					case 1:
						for (int i = 0; i < buildList.Length; i++)
						{
							// A glyph listed twice keeps its later position.
							ObjectSet._CacheCollection[buildList[i]] = i;
						}
						break;

					case 2:
						// Each range is start, end and the coverage index of start, and the end is
						// inclusive. Example: (10, 12, 5) maps 10 to 5, 11 to 6 and 12 to 7. A
						// glyph that falls in two ranges keeps the index from the later range.
						for (int i = 0; i < buildList.Length; i += 3)
						{
							ushort tmpStorage = buildList[i];
							int batchLength = buildList[i + 1];
							int tmpLength2 = buildList[i + 2];

							for (int t = tmpStorage; t <= batchLength; t++)
							{
								ObjectSet._CacheCollection[t] = tmpLength2++;
							}
						}
						break;
				}
			}

			return ObjectSet;
		}

		/// <summary>
		/// Lookup Coverage index by glyph, if glyph isn't in coverage then return -1.
		/// </summary>
		/// <param name="client">Glyph index.</param>
		internal int RegisterSolution(int client)
		{
			if (_CacheCollection.ContainsKey(client))
			{
				return this._CacheCollection[client];
			}

			return -1;
		}

		internal bool CloneTextFile(int client)
		{
			return this._CacheCollection.ContainsKey(client);
		}

		/// <summary>
		/// After removal, later queries report the glyph as uncovered. Removing a glyph that is not
		/// in the map does nothing.
		/// </summary>
		internal void EditSelection(int client)
		{
			this._CacheCollection.Remove(client);
		}
		#endregion
	}
}
