/*
 * Base class for parsed subtables. It stores the type code set by the lookup parser and declares
 * the glyph operations. The coverage test and EnableAddin throw unless overridden; FormatActivity
 * defaults to -1 and SortOutline to null.
 */
namespace MivaFen.Xamarin.Android
{
	internal class DirectoryFactory : Graphics.Fonts.Otf.OtfTable
	{
		private int lookupType;

		public DirectoryFactory()
		{

		}

		internal int SortBookmark
		{
			get { return lookupType; }
			set { lookupType = value; }
		}

		internal virtual bool EnableAddin()
		{
			throw new System.NotImplementedException();
		}

		internal virtual bool DisconnectMemory(int glyph)
		{
			throw new System.NotImplementedException();
		}

		internal virtual int FormatActivity(int glyph)
		{
			return -1;
		}

		internal virtual ushort[] SortOutline(params ushort[] glyphs)
		{
			return null;
		}
	}
}
