/*
 * Holds an offset, a length and an array of long values, each exposed unchanged through a
 * read-write property with no validation.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConfigToken
	{
		long
		offset;
		long
		length;
		long
		[]values;

		public ConfigToken()
		{}

		internal long NavigateTemplate
		{
			get{ return offset; }
			set{ offset = value; }
		}

		internal long SplitStore
		{
			get{ return length; }
			set{ length = value; }
		}

		internal long[] ProcessDockingPane
		{
			get{ return values; }
			set{ values = value; }
		}
	}
}
