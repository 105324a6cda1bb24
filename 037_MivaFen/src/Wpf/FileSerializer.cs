/*
 * Reads one 16-bit value and a count-prefixed int array from the current stream position without
 * seeking, and exposes both through settable properties.
 */
namespace MivaFen.Wpf
{
	internal class FileSerializer : MivaFen.Graphics.Fonts.Otf.OtfTable
	{
		private int wrapperAvailable;

		private int[] rootQuery;

		public FileSerializer()
		{
		}

		internal int GenerateContext
		{
			get
			{
				return this.wrapperAvailable;
			}
			set
			{
				this.wrapperAvailable = value;
			}
		}

		internal int[] QuoteXmlFile
		{
			get
			{
				return this.rootQuery;
			}
			set
			{
				this.rootQuery = value;
			}
		}

		internal static FileSerializer EnableFunction(System.IO.Stream valuesEnabled)
		{
			FileSerializer fileSerializer = new FileSerializer();
			fileSerializer.wrapperAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref fileSerializer.isValid);
			ushort num = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractLine(valuesEnabled, ref fileSerializer.isValid);
			// The array holds one fewer element than the count read: a count of 4 reads 3 values,
			// and a count of 0 yields an empty array.
			fileSerializer.rootQuery = new int[System.Math.Max(num - 1, 0)];
			MivaFen.Graphics.Fonts.Otf.OtfTable.GenerateComponent(valuesEnabled, fileSerializer.rootQuery, ref fileSerializer.isValid);
			return fileSerializer;
		}
	}
}
