/*
 * Parses a feature record from the stream's current position: a params word, a lookup index count,
 * then that many lookup indices, with one validity flag passed by reference through every read.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
	internal class OtfFeatureTable : OtfTable
	{
		private ushort featureParams;

		private ushort lookupIndexCount;

		private ushort[] lookupListIndices;

		internal OtfFeatureTable()
		{
		}

		internal ushort FeatureParams
		{
			get
			{
				return this.featureParams;
			}
			set
			{
				this.featureParams = value;
			}
		}

		internal ushort LookupIndexCount
		{
			get
			{
				return this.lookupIndexCount;
			}
			set
			{
				this.lookupIndexCount = value;
			}
		}

		internal ushort[] LookupListIndices
		{
			get
			{
				return this.lookupListIndices;
			}
			set
			{
				this.lookupListIndices = value;
			}
		}

		internal static OtfFeatureTable Read(Stream stream, int length)
		{
			long position = stream.Position;
			OtfFeatureTable featureTable = new OtfFeatureTable();
			if (length > 0)
			{
				// The bounds check runs only when a length is given. For example, position 100
				// with length 20 on a 110-byte stream gives 120 > 110, so the table is marked
				// invalid.
				featureTable.IsValid = (position + (long)length <= stream.Length);
			}
			featureTable.featureParams = OtfTable.JoinImage(stream, ref featureTable.isValid);
			featureTable.lookupIndexCount = OtfTable.JoinImage(stream, ref featureTable.isValid);
			// The array is sized from the count just read, so a count of 0 gives an empty array.
			featureTable.lookupListIndices = new ushort[(int)featureTable.lookupIndexCount];
			OtfTable.RegisterBitmap(stream, featureTable.lookupListIndices, ref featureTable.isValid);
			return featureTable;
		}
	}
}
