using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Represents a feature table height method feature name identifiers.
	/// </summary>
	internal class DirectoryProvider : OtfTable
	{
		ushort methodIdValue = 0;
		ushort featureNameCountValue = 0;
		ushort[] featureNameIndices = null;

		internal DirectoryProvider() { }

		/// <summary>
		/// Gets or sets feature method identifier.
		/// </summary>
		internal ushort FindAssembly
		{
			get
			{
				return methodIdValue;
			}
			set
			{
				methodIdValue = value;
			}
		}

		/// <summary>
		/// Gets or sets feature name count.
		/// </summary>
		internal ushort ToggleNode
		{
			get
			{
				return featureNameCountValue;
			}
			set
			{
				featureNameCountValue = value;
			}
		}

		/// <summary>
		/// Gets or sets feature name indices.
		/// </summary>
		internal ushort[] OpenPage
		{
			get
			{
				return featureNameIndices;
			}
			set
			{
				featureNameIndices = value;
			}
		}

		/// <summary>
		/// Reads feature parameters table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Feature parameters table length.</param>
		/// <returns>Feature parameters table.</returns>
		internal static DirectoryProvider EnableConfig(Stream stream, int length)
		{
			long position = stream.Position;

			DirectoryProvider table = new DirectoryProvider();

			if (length > 0)
			{
				table.IsValid = position + length <= stream.Length;
			}

			table.methodIdValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.featureNameCountValue = OtfTable.SortAspect(stream, ref table.isValid);
			// The array is sized by the count read just before it, so a zero count gives an empty
			// array.
			table.featureNameIndices = new ushort[table.featureNameCountValue];
			OtfTable.FreePane(stream, table.featureNameIndices, ref table.isValid);

			return table;
		}
	}
}
