using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Kerning table (kern) holds the subtables with values that adjust
	/// the spacing between glyphs.
	/// </summary>
	internal class PackageInfo : OtfTable
	{
		ushort lookupCountValue = 0;
		ComponentDictionary[] lookupsValue = null;

		/// <summary>
		/// Initializes kerning table.
		/// </summary>
		internal PackageInfo()
		{
			tag = 1801810542; // 'kern'
		}

		/// <summary>
		/// Gets kerning subtables.
		/// </summary>
		internal ComponentDictionary[] OpenActivity
		{
			get
			{
				return lookupsValue;
			}
		}

		/// <summary>
		/// Whether kerning table contains pair adjustment subtables.
		/// </summary>
		internal bool ProcessEditor
		{
			get
			{
				// Throws if the table was never read, because the subtable array is only set by
				// EnableConfig.
				for (int i = 0; i < lookupsValue.Length; i++)
				{
					if (lookupsValue[i].DisconnectDrive)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Whether kerning table contains cursive attachment subtables.
		/// </summary>
		internal bool EditTextFile
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Reads kerning table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Kerning table length.</param>
		/// <param name="lookupListOffset">Offset passed to each subtable.</param>
		/// <returns>Kerning table.</returns>
		internal static PackageInfo EnableConfig(Stream stream, uint length, ushort lookupListOffset)
		{
			long position = stream.Position;

			PackageInfo table = new PackageInfo();

			if (length > 0)
			{
				table.IsValid = position + length <= stream.Length;
			}

			// The first header field is stored as a count but not used for the loop; the second
			// field sets the number of subtables read.
			table.lookupCountValue = OtfTable.SortAspect(stream, ref table.isValid);

			ushort lookupCount = OtfTable.SortAspect(stream, ref table.isValid);
			table.lookupsValue = new ComponentDictionary[lookupCount];
			for (int i = 0; i < lookupCount; i++)
			{
				// Subtables are read one after another from the current position, so each reader
				// must leave the stream at the end of its subtable.
				table.lookupsValue[i] = ComponentDictionary.EnableConfig(stream, 0, lookupListOffset);
			}

			return table;
		}
	}
}
