using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Contains feature record with feature tag and feature reference.
	/// </summary>
	internal class VectorFactory : OtfTable
	{
		MenuSet tagValue = 0;
		ushort offsetValue = 0;

		ActivitySet featureValue = null;

		internal VectorFactory() { }

		/// <summary>
		/// Gets or sets feature tag.
		/// </summary>
		internal MenuSet FindStub
		{
			get
			{
				return tagValue;
			}
			set
			{
				tagValue = value;
			}
		}

		/// <summary>
		/// Gets or sets feature offset.
		/// </summary>
		internal ushort ConnectMenuItem
		{
			get
			{
				return offsetValue;
			}
			set
			{
				offsetValue = value;
			}
		}

		/// <summary>
		/// Gets feature.
		/// </summary>
		internal ActivitySet Enable
		{
			get
			{
				return featureValue;
			}
			set
			{
				featureValue = value;
			}
		}

		/// <summary>
		/// Reads feature record from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Feature record length.</param>
		/// <param name="globalOffset">Global offset.</param>
		/// <returns>Feature record.</returns>
		internal static VectorFactory EnableConfig(Stream stream, int length, long globalOffset)
		{
			VectorFactory record = new VectorFactory();

			if (length > 0)
			{
				record.IsValid = stream.Position + length <= stream.Length;
			}

			// The four-byte tag is read as a whole number and cast to the tag enumeration.
			record.tagValue = (MenuSet)(int)OtfTable.TestDeployment(stream, ref record.isValid);
			record.offsetValue = OtfTable.SortAspect(stream, ref record.isValid);

			// The record's end is saved so the next record in the list can be read after the jump
			// to the feature table.
			long offset = stream.Position;

			// The feature offset is relative to the start of the feature list, passed as
			// globalOffset.
			long newPosition = stream.Seek(globalOffset + record.offsetValue, SeekOrigin.Begin);

			record.featureValue = ActivitySet.EnableConfig(stream, 0);

			stream.Position = offset;

			return record;
		}
	}
}
