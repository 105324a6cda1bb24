using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Script list table (ScriptListTable) identifies all of the scripts for which
	/// this font supplies glyph data.
	/// </summary>
	internal class PluginToken : OtfTable
	{
		ushort scriptCountValue = 0;
		ProcessToken[] scripsValue = null;

		internal PluginToken() { }

		/// <summary>
		/// Gets or sets script count.
		/// </summary>
		internal ushort SortQueue
		{
			get
			{
				return scriptCountValue;
			}
			set
			{
				scriptCountValue = value;
			}
		}

		/// <summary>
		/// Gets or sets script records.
		/// </summary>
		internal ProcessToken[] FormatActivity
		{
			get
			{
				return scripsValue;
			}
			set
			{
				scripsValue = value;
			}
		}

		/// <summary>
		/// Reads script list table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Script list table length.</param>
		/// <returns>Script list table.</returns>
		internal static PluginToken EnableConfig(Stream stream, int length)
		{
			// Script records use offsets relative to this start, which is passed down to each
			// record.
			long position = stream.Position;

			PluginToken table = new PluginToken();

			if (length > 0)
			{
				table.IsValid = position + length <= stream.Length;
			}

			table.scriptCountValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.scripsValue = new ProcessToken[table.scriptCountValue];

			for (int i = 0; i < table.scriptCountValue; i++)
				table.scripsValue[i] = ProcessToken.EnableConfig(stream, 0, position);

			return table;
		}
	}
}
