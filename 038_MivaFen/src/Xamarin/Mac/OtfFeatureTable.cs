/*
 * Reads an OpenType feature table: a parameters value, a lookup count, then that many 16-bit
 * lookup indices, clearing the isValid flag when the stream is too short.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class OtfFeatureTable : OtfTable
	{
		#region Private fields
		private ushort featureParams;
		private ushort lookupCount;
		private ushort[] lookupListIndices;
		#endregion

		#region Constructors
		internal OtfFeatureTable()
		{
		}
		#endregion

		#region Members
		internal ushort FeatureParams
		{
			get
			{
				return featureParams;
			}
			set
			{
				featureParams = value;
			}
		}
		internal ushort LookupCount
		{
			get
			{
				return lookupCount;
			}
			set
			{
				lookupCount = value;
			}
		}
		internal ushort[] LookupListIndices
		{
			get
			{
				return lookupListIndices;
			}
			set
			{
				lookupListIndices = value;
			}
		}
		#endregion
		#region Load
		internal static OtfFeatureTable Load(Stream stream, int length)
		{
			long startPosition = stream.Position;

			OtfFeatureTable table = new OtfFeatureTable();

			if (length > 0)
			{
				table.IsValid = (startPosition + length <= stream.Length);
			}
			table.featureParams = BuildStream(stream, ref table.isValid);
			table.lookupCount = BuildStream(stream, ref table.isValid);
			int lookupCount = table.lookupCount;
			long remaining = stream.Length - stream.Position;
			// Each index takes 2 bytes; if 7 are declared but 9 bytes remain, the table is marked
			// invalid and both the local count and LookupCount become 4, so the array length
			// matches the stored count.
			if ((long)lookupCount * 2 > remaining)
			{
				table.isValid = false;
				lookupCount = remaining > 0 ? (int)(remaining / 2) : 0;
				table.lookupCount = (ushort)lookupCount;
			}
			table.lookupListIndices = new ushort[lookupCount];
			CloseDialog(stream, table.lookupListIndices, ref table.isValid);
			return table;
		}
		#endregion
	}
}
