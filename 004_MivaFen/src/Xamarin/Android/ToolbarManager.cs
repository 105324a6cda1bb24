/*
 * Reads one ligature entry: the glyph that replaces the sequence, then a component count and the
 * component glyph ids.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ToolbarManager : Graphics.Fonts.Otf.OtfTable
	{
		private int ligatureGlyph;
		private int[] components;

		public ToolbarManager()
		{

		}

		internal int ChangeProcess
		{
			get { return ligatureGlyph; }
			set { ligatureGlyph = value; }
		}

		internal int[] ProcessSelection
		{
			get { return components; }
			set { components = value; }
		}

		internal static ToolbarManager UnregisterAssembly(System.IO.Stream stream)
		{
			ToolbarManager ligature = new ToolbarManager();

			ligature.ligatureGlyph = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref ligature.isValid);
			ushort componentCount = Graphics.Fonts.Otf.OtfTable.ToggleEmulator(stream, ref ligature.isValid);

			// The array holds one fewer entry than the stored count, so a count of 3 reads two
			// glyph ids, and a count of 0 reads none instead of going negative.
			ligature.components = new int[componentCount > 0 ? componentCount - 1 : 0];

			Graphics.Fonts.Otf.OtfTable.ExtractPartition(stream, ligature.components, ref ligature.isValid);

			return ligature;
		}
	}
}
