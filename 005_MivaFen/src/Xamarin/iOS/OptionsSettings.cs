/*
 * Bundles ushort, short and byte-array fields in one mutable record with no logic; numbers start
 * at zero and the array at null.
 */
namespace MivaFen.Xamarin.iOS {
	internal class OptionsSettings {
		internal ushort platformID;
		internal byte[] platformSpecificID;
		internal ushort languageID;
		internal ushort nameID;
		internal ushort dataTypeID;
		internal ushort recordCount;
		internal short xMin;
		internal short yMin;
		internal short xMax;
		internal short yMax;
		internal short ascent;
		internal short descent;
		internal short lineGap;
	}
}
