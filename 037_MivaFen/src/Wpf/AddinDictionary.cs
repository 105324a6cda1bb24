/*
 * Parses four count-prefixed int arrays read back to back from the current stream position, with
 * no seeking, and exposes them read-only. Each count is read with ExtractLine and each array is
 * filled with GenerateComponent. All reads share one isValid flag, so any failed read marks the
 * whole object invalid.
 */
namespace MivaFen.Wpf
{
	internal class AddinDictionary : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private int[] log;

		private ushort uriList;

		private int[] filterHandle;

		private int[] generatorLength;

		private int[] activeGenerator;

		public AddinDictionary()
		{
		}

		internal int[] DeployNetwork
		{
			get
			{
				return this.log;
			}
		}

		internal int[] ExtractMenu
		{
			get
			{
				return this.filterHandle;
			}
		}

		internal int[] CheckCommand
		{
			get
			{
				return this.generatorLength;
			}
		}

		internal int[] EnableRegistry
		{
			get
			{
				return this.activeGenerator;
			}
		}

		internal static AddinDictionary EnableFunction(System.IO.Stream valuesEnabled)
		{
			AddinDictionary addinDictionary = new AddinDictionary();
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref addinDictionary.isValid);
			addinDictionary.log = new int[num];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, addinDictionary.log, ref addinDictionary.isValid);
			addinDictionary.uriList = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref addinDictionary.isValid);
			// The stored array holds one fewer element than this count: a count of 5 reads 4
			// values. A count of 0 is clamped to an empty array instead of a negative size.
			addinDictionary.filterHandle = new int[System.Math.Max(addinDictionary.uriList - 1, 0)];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, addinDictionary.filterHandle, ref addinDictionary.isValid);
			ushort num1 = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref addinDictionary.isValid);
			addinDictionary.generatorLength = new int[num1];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, addinDictionary.generatorLength, ref addinDictionary.isValid);
			ushort num2 = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref addinDictionary.isValid);
			// This count describes pairs, so twice as many values are read: a count of 3 fills six
			// ints.
			addinDictionary.activeGenerator = new int[num2 * 2];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, addinDictionary.activeGenerator, ref addinDictionary.isValid);
			return addinDictionary;
		}
	}
}
