/*
 * Reads an OpenType feature list: a count, a tag and offset per feature record, then the feature
 * table each offset points to. Offsets count from the list's start position, and records sharing
 * an offset share one loaded OtfFeatureTable.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class OtfFeatureList : OtfTable
	{
		#region Private fields
		private OtfFeatureRecord[] featureRecords;
		#endregion

		#region Constructors
		internal OtfFeatureList()
		{
		}
		#endregion

		#region Members
		internal OtfFeatureRecord[] FeatureRecords
		{
			get
			{
				return featureRecords;
			}
			set
			{
				featureRecords = value;
			}
		}
		#endregion
		#region Load
		internal static OtfFeatureList Load(Stream stream, int length, PdfTrueTypeFontFeatures features)
		{
			long startPosition = stream.Position;

			OtfFeatureList table = new OtfFeatureList();

			if (length > 0)
			{
				// A length of zero or less skips this bounds check.
				table.IsValid = (startPosition + length <= stream.Length);
			}
			int featureCount = BuildStream(stream, ref table.isValid);
			long remaining = stream.Length - stream.Position;
			// Each record takes 6 bytes, so a count the stream cannot hold marks the table invalid
			// and is cut down; with 20 bytes left, a count of 5 needs 30 and becomes 3.
			if ((long)featureCount * 6 > remaining)
			{
				table.isValid = false;
				featureCount = remaining > 0 ? (int)(remaining / 6) : 0;
			}
			int[] tags = new int[featureCount];
			int[] offsets = new int[featureCount];
			for (int index = 0; index < featureCount; ++index)
			{
				tags[index] = (int)DeletePackage(stream, ref table.isValid);
				offsets[index] = BuildStream(stream, ref table.isValid);
			}
			table.featureRecords = new OtfFeatureRecord[featureCount];
			Dictionary<int, OtfFeatureTable> loadedFeatures = new Dictionary<int, OtfFeatureTable>();

			for (int index = 0; index < featureCount; ++index)
			{
				table.featureRecords[index] = new OtfFeatureRecord();
				table.featureRecords[index].Tag = (ReferenceType)tags[index];
				OtfFeatureTable feature;
				// Records with equal offsets reuse the table already loaded, so each table is read
				// once.
				if (!loadedFeatures.TryGetValue(offsets[index], out feature))
				{
					// Seeking leaves the record data, which is why every tag and offset is read in
					// the loop above first.
					stream.Seek(startPosition + offsets[index], SeekOrigin.Begin);
					feature = OtfFeatureTable.Load(stream, 0);
					loadedFeatures[offsets[index]] = feature;
				}
				table.featureRecords[index].Feature = feature;
			}
			return table;
		}
		#endregion
	}
}
