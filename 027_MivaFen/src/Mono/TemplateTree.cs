/*
 * Reads a header and an array of name records, then seeks to each record's string and decodes
 * those with name ids 1, 4 and 6 into family, full and PostScript names. Names start as the string
 * from ClientSettings.CloneDirectory(891), which both getters treat as unset when choosing a
 * fallback. Decoding reads the stream at arbitrary positions, so the stream must be seekable, and
 * it ends wherever the last string read stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Mono;

namespace MivaFen.Mono
{
	internal class TemplateTree : OtfTable
	{
		private string familyName;

		private string postScriptName;

		private string fullName;

		private ushort format;

		private ushort recordCount;

		private ushort stringOffset;

		private ConfigStream[] records;

		internal string DeleteTemplate
		{
			get
			{
				return familyName;
			}
			set
			{
				familyName = value;
			}
		}

		internal string EditPartition
		{
			get
			{
				return postScriptName;
			}
			set
			{
				postScriptName = value;
			}
		}

		internal string ToggleDirectory
		{
			get
			{
				return fullName;
			}
			set
			{
				fullName = value;
			}
		}

		internal ushort DisconnectResource
		{
			get
			{
				return format;
			}
			set
			{
				format = value;
			}
		}

		internal ushort IncreaseBitmap
		{
			get
			{
				return recordCount;
			}
			set
			{
				recordCount = value;
			}
		}

		internal ushort ProcessAddin
		{
			get
			{
				return stringOffset;
			}
			set
			{
				stringOffset = value;
			}
		}

		internal ConfigStream[] BuildProcess
		{
			get
			{
				return records;
			}
			set
			{
				records = value;
			}
		}

		internal TemplateTree()
		{
			tag = 1851878757u;
			fullName = ClientSettings.CloneDirectory(891);
			familyName = ClientSettings.CloneDirectory(891);
			postScriptName = ClientSettings.CloneDirectory(891);
		}

		/// <summary>
		/// Prefers postScriptName, then familyName, then fullName; if all three are unset, the
		/// unset marker itself is returned.
		/// </summary>
		internal string GenerateRegistry()
		{
			string text = postScriptName;
			if (text == ClientSettings.CloneDirectory(891))
			{
				text = familyName;
			}
			if (text == ClientSettings.CloneDirectory(891))
			{
				text = fullName;
			}
			return text;
		}

		/// <summary>
		/// Same fallback as GenerateRegistry but starting from familyName.
		/// </summary>
		internal string CloseMenu()
		{
			string text = familyName;
			if (text == ClientSettings.CloneDirectory(891))
			{
				text = postScriptName;
			}
			if (text == ClientSettings.CloneDirectory(891))
			{
				text = fullName;
			}
			return text;
		}

		internal static TemplateTree AllocateMenu(Stream stream, uint length)
		{
			long position = stream.Position;
			TemplateTree templateTree = new TemplateTree();
			if (length > 0)
			{
				templateTree.IsValid = position + length <= stream.Length;
			}
			templateTree.format = OtfTable.JoinImage(stream, ref templateTree.isValid);
			templateTree.recordCount = OtfTable.JoinImage(stream, ref templateTree.isValid);
			templateTree.stringOffset = OtfTable.JoinImage(stream, ref templateTree.isValid);
			templateTree.records = new ConfigStream[templateTree.recordCount];
			// Records are read back to back before any string, since the string reads below move
			// the stream.
			for (int i = 0; i < templateTree.recordCount; i++)
			{
				templateTree.records[i] = ConfigStream.AllocateMenu(stream, 0);
			}
			Dictionary<int, string> dictionary = new Dictionary<int, string>();
			for (int j = 0; j < templateTree.recordCount; j++)
			{
				int platformId = templateTree.records[j].RegisterImage;
				int nameId = templateTree.records[j].ReplaceAssistant;
				int stringLength = templateTree.records[j].SortDeployment;
				int offset = templateTree.records[j].DetachVector;
				// Strings are located relative to the table start: position 1000, stringOffset 54
				// and record offset 12 seek to byte 1066.
				stream.Seek(position + templateTree.stringOffset + offset, SeekOrigin.Begin);
				byte[] array = new byte[stringLength];
				int num = stream.Read(array, 0, stringLength);
				switch (nameId)
				{
				case 1:
				case 4:
				case 6:
				{
					string text;
					// Platforms 0 and 3 with an even byte count decode as big-endian UTF-16, so 10
					// bytes give 5 characters; odd counts and other platforms go through
					// NavigateLine.
					if (platformId == 0 || platformId == 3)
					{
						text = ((stringLength % 2 != 0) ? DatabaseSerializer.AttachConfig.NavigateLine(array, 0, array.Length) : Encoding.BigEndianUnicode.GetString(array, 0, array.Length));
					}
					else
					{
						text = DatabaseSerializer.AttachConfig.NavigateLine(array, 0, array.Length);
					}
					// The first record for each id wins; later duplicates for other platforms or
					// languages are ignored.
					if (!dictionary.ContainsKey(nameId))
					{
						dictionary[nameId] = text;
					}
					break;
				}
				}
				// Stops scanning once all three wanted ids have been seen.
				if (dictionary.Count == 3)
				{
					break;
				}
			}
			if (dictionary.ContainsKey(1))
			{
				// Every occurrence of the CloneDirectory(127024) string is removed; ids that never
				// appeared keep the unset marker.
				templateTree.familyName = dictionary[1].Replace(ClientSettings.CloneDirectory(127024), "");
			}
			if (dictionary.ContainsKey(6))
			{
				templateTree.postScriptName = dictionary[6].Replace(ClientSettings.CloneDirectory(127024), "");
			}
			if (dictionary.ContainsKey(4))
			{
				templateTree.fullName = dictionary[4].Replace(ClientSettings.CloneDirectory(127024), "");
			}
			return templateTree;
		}
	}
}
