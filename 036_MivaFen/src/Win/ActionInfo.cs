using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;

namespace MivaFen.Win
{
	/// <summary>
	/// Naming table (name) holds the font names, such as the family name,
	/// the full name and the PostScript name.
	/// </summary>
	internal class ActionInfo : OtfTable
	{
		/// <summary>
		/// Empty-name placeholder; a name keeps this value when the font has no record for it, and
		/// the lookup methods below test for it.
		/// </summary>
		string familyNameValue = ProcessAttribute.JoinLine(32); // Font family name
		string postScriptNameValue = ProcessAttribute.JoinLine(32); // PostScript name
		string fullNameValue = ProcessAttribute.JoinLine(32); // Full font name

		ushort formatValue = 0; // Naming table format
		ushort countValue = 0; // Number of name records
		ushort stringOffsetValue = 0; // Offset to string storage
		ViewService[] nameRecordsValue = null; // Name records

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal ActionInfo()
		{
			tag = 1851878757; // 'name'
		}

		/// <summary>
		/// Gets or sets font family name.
		/// </summary>
		internal string TogglePane
		{
			get
			{
				return familyNameValue;
			}
			set
			{
				familyNameValue = value;
			}
		}

		/// <summary>
		/// Gets or sets PostScript name.
		/// </summary>
		internal string UpdateAction
		{
			get
			{
				return postScriptNameValue;
			}
			set
			{
				postScriptNameValue = value;
			}
		}

		/// <summary>
		/// Gets or sets full font name.
		/// </summary>
		internal string SaveNode
		{
			get
			{
				return fullNameValue;
			}
			set
			{
				fullNameValue = value;
			}
		}

		/// <summary>
		/// Gets or sets naming table format.
		/// </summary>
		internal ushort DetachMethod
		{
			get
			{
				return formatValue;
			}
			set
			{
				formatValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of name records.
		/// </summary>
		internal ushort CleanMemory
		{
			get
			{
				return countValue;
			}
			set
			{
				countValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the offset to string storage.
		/// </summary>
		internal ushort AllocateServer
		{
			get
			{
				return stringOffsetValue;
			}
			set
			{
				stringOffsetValue = value;
			}
		}

		/// <summary>
		/// Gets or sets name records.
		/// </summary>
		internal ViewService[] UpdateOutline
		{
			get
			{
				return nameRecordsValue;
			}
			set
			{
				nameRecordsValue = value;
			}
		}

		/// <summary>
		/// Gets font name, preferring the PostScript name.
		/// </summary>
		/// <returns>Font name.</returns>
		internal string LoadMethod()
		{
			// Falls back from PostScript to family to full name, taking the first one that was
			// found in the font.
			string name = postScriptNameValue;

			if (name == ProcessAttribute.JoinLine(32))
			{
				name = familyNameValue;
			}

			if (name == ProcessAttribute.JoinLine(32))
			{
				name = fullNameValue;
			}

			return name;
		}

		/// <summary>
		/// Gets font name, preferring the family name.
		/// </summary>
		/// <returns>Font name.</returns>
		internal string CleanClient()
		{
			// Same fallback as the method above, but family name first.
			string name = familyNameValue;

			if (name == ProcessAttribute.JoinLine(32))
			{
				name = postScriptNameValue;
			}

			if (name == ProcessAttribute.JoinLine(32))
			{
				name = fullNameValue;
			}

			return name;
		}

		/// <summary>
		/// Reads naming table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">Naming table length.</param>
		/// <returns>Naming table.</returns>
		internal static ActionInfo EnableConfig(Stream stream, uint length)
		{
			// The string storage offset and each record's offset are added to this start position.
			long position = stream.Position;

			ActionInfo table = new ActionInfo();

			if (length > 0)
			{
				table.IsValid = position + length <= stream.Length;
			}

			table.formatValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.countValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.stringOffsetValue = OtfTable.SortAspect(stream, ref table.isValid);

			// A zero count gives an empty record array and leaves all three names at their
			// placeholder.
			table.nameRecordsValue = new ViewService[table.countValue];

			for (int i = 0; i < table.countValue; i++)
			{
				table.nameRecordsValue[i] = ViewService.EnableConfig(stream, 0);
			}

			Dictionary<int, string> names = new Dictionary<int, string>();

			for (int i = 0; i < table.countValue; i++)
			{
				int platformId = table.nameRecordsValue[i].DisconnectServer;
				int nameId = table.nameRecordsValue[i].DisposeSymbol;
				int nameLength = table.nameRecordsValue[i].OpenView;
				int nameOffset = table.nameRecordsValue[i].LoadBookmark;

				// Each string is read before its name id is tested, so the stream always ends
				// after the last string read.
				stream.Seek(position + table.stringOffsetValue + nameOffset, SeekOrigin.Begin);
				byte[] nameData = new byte[nameLength];
				stream.Read(nameData, 0, nameLength);

				// Only ids 1 (family), 4 (full) and 6 (PostScript) are kept.
				if (nameId != 1 && nameId != 4 && nameId != 6)
				{
					continue;
				}

				string name;
				if (platformId == 0 || platformId == 3)
				{
					// Platforms 0 and 3 store UTF-16 big-endian, which needs an even byte count;
					// an odd length is decoded with the single-byte decoder instead.
					name = nameLength % 2 == 0 ? Encoding.BigEndianUnicode.GetString(nameData, 0, nameData.Length) : EditorEditor.ResolveTeltanex.ListFile(nameData, 0, nameData.Length);
				}
				else
				{
					name = EditorEditor.ResolveTeltanex.ListFile(nameData, 0, nameData.Length);
				}

				// The first record found for each id wins, whatever its platform or language.
				if (!names.ContainsKey(nameId))
				{
					names[nameId] = name;
				}

				// All three wanted names found, so the remaining records are not read.
				if (names.Count == 3)
				{
					break;
				}
			}

			if (names.ContainsKey(1))
			{
				table.familyNameValue = names[1].Replace(ProcessAttribute.JoinLine(159811), "");
			}

			if (names.ContainsKey(6))
			{
				table.postScriptNameValue = names[6].Replace(ProcessAttribute.JoinLine(159811), "");
			}

			if (names.ContainsKey(4))
			{
				table.fullNameValue = names[4].Replace(ProcessAttribute.JoinLine(159811), "");
			}

			return table;
		}
	}
}
