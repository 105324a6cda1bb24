/*
 * Lists class values for a run of consecutive glyphs. HideSymbol reads the first glyph and a
 * count, then that many class values, and CloneActivator indexes into those values by the glyph's
 * distance from the first glyph.
 */
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Class definition table with a start glyph and an array of class values.
    /// </summary>
    class CommandSettings : MenuService
	{
		#region Past
		private ushort _LogMessage;
		private ushort[] _WindowCollection;
		#endregion


		#region Constructors & Initializer
		internal CommandSettings()
		{
			this._EarlyID = 1;
		}
		#endregion


		#region Lookup Method Translation Methods

		internal static CommandSettings HideSymbol(System.IO.Stream BuildParameter)
		{
			CommandSettings ObjectSet = new CommandSettings();
			ObjectSet._LogMessage = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			ushort tmpLength = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);

			if (ObjectSet.isValid)
			{
				ObjectSet._WindowCollection = new ushort[tmpLength];
				OtfTable.EnableMethod(BuildParameter, ObjectSet._WindowCollection, ref ObjectSet.isValid);
			}

			return ObjectSet;
		}

		/// <summary>
		/// The glyph's offset from the first glyph is used as the array index. Example: with start
		/// 100 and three values, glyph 102 maps to the third value, while glyphs 99 and 103 both
		/// give -1.
		/// </summary>
		internal override int CloneActivator(int client)
		{
			int tmpLength = client - this._LogMessage;

			if (tmpLength >= 0)
			{
				if (tmpLength < this._WindowCollection.Length)
				{
					return this._WindowCollection[tmpLength];
				}
			}

			return -1;
		}

		#endregion

	}
}
