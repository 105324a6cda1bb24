/*
 * Parses a name table to get the family, PostScript and full names. It reads the header and every
 * record, then seeks to each record's string and keeps the first string found for name IDs 1, 4
 * and 6. It stops once all three are found. Missing names keep the
 * SelectionResolver.NavigateProcess(891) value, which FormatWindow and NavigateResource treat as
 * absent when falling back. Afterwards the stream stays wherever the last string read left it.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen.Xamarin.iOS
{
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class PaneEventArgs : OtfTable
	{
		private string family;
		private string postScriptName;
		private string fullName;
		private ushort format;
		private ushort count;
		private ushort stringOffset;
		private DirectoryAttribute[] records;

		internal PaneEventArgs()	
			: base()
		{
			tag = 0x6E616D65; //"name"

			fullName = SelectionResolver.NavigateProcess(891);
			family = SelectionResolver.NavigateProcess(891);
			postScriptName = SelectionResolver.NavigateProcess(891);
		}

		internal string SearchBuilder
		{
			get { return family; }
			set { family = value; }
		}

		internal string EnableBookmark
		{
			get { return postScriptName; }
			set { postScriptName = value; }
		}

		internal string CloneControl
		{
			get { return fullName; }
			set { fullName = value; }
		}

		internal ushort ProcessFunction
		{
			get { return format; }
			set { format = value; }
		}

		internal ushort CloneReference
		{
			get { return count; }
			set { count = value; }
		}

		internal ushort FormatRegistry
		{
			get { return stringOffset; }
			set { stringOffset = value; }
		}

		internal DirectoryAttribute[] AllocateForm
		{
			get { return records; }
			set { records = value; }
		}
		
		internal string FormatWindow()
		{
			// Prefers the PostScript name, then the family, then the full name.
			string name = postScriptName;

			if (name == SelectionResolver.NavigateProcess(891))
				name = family;

			if (name == SelectionResolver.NavigateProcess(891))
				name = fullName;

			return name;
		}

		internal string NavigateResource()
		{
			// Prefers the family, then the PostScript name, then the full name.
			string family = this.family;

			if (family == SelectionResolver.NavigateProcess(891))
				family = postScriptName;

			if (family == SelectionResolver.NavigateProcess(891))
				family = fullName;

			return family;
		}

		internal static PaneEventArgs CopyTreeNode(Stream stream, uint length)
		{
			long pos = stream.Position;
			PaneEventArgs result = new PaneEventArgs();

			if (length > 0)
				result.IsValid = pos + length <= stream.Length;

			result.format = ProcessEditor(stream, ref result.isValid);
			result.count = ProcessEditor(stream, ref result.isValid);//namerecorcount;
			result.stringOffset = ProcessEditor(stream, ref result.isValid);

			// A count of 0 yields no records, and all three names keep their defaults.
			result.records = new DirectoryAttribute[result.count];
			for (int i = 0; i < result.count; i++)
				result.records[i] = DirectoryAttribute.CopyTreeNode(stream, 0);

			Dictionary<int, string> strings = new Dictionary<int, string>();
			string txt;

			for (int i = 0; i < result.count; i++)
			{
				int platformID = result.records[i].ClearNode;
				int nameID = result.records[i].SaveActivator;
				int len = result.records[i].PublishStore;
				int offset = result.records[i].ListDisk;

				// With the table at 5000, stringOffset 100 and a record offset of 12, the seek
				// goes to 5112. The seek and read come before the name ID filter, so records that
				// are skipped are still read.
				long s = stream.Seek(pos + result.stringOffset + offset, System.IO.SeekOrigin.Begin);
				byte[] b = new byte[len];
				int r = stream.Read(b, 0, len);

				switch (nameID)
				{
					case 1:
					case 4:
					case 6:
						break;
					default:
						continue; //not a font name. let's search next one
				}

				if (platformID == 0 || platformID == 3)
				{
					// Platforms 0 and 3 with an even byte length decode as big-endian UTF-16. An
					// odd length goes through FreeAddin, as all other platforms do.
					txt = (len % 2 == 0) ? System.Text.Encoding.BigEndianUnicode.GetString(b, 0, b.Length) : ImageInfo.ReduceOutline.FreeAddin(b, 0, b.Length);
				}
				else
				{
					txt = ImageInfo.ReduceOutline.FreeAddin(b, 0, b.Length);
				}

				// Keeps only the first record per name ID, whatever its platform or language.
				if (!strings.ContainsKey(nameID))
					strings[nameID] = txt;

				if (strings.Count == 3)
					break;
			}

			// Removes every occurrence of the SelectionResolver.NavigateProcess(127094) string
			// from each name found.
			if (strings.ContainsKey(1))
				result.family = strings[1].Replace(SelectionResolver.NavigateProcess(127094), "");

			if (strings.ContainsKey(6))
				result.postScriptName = strings[6].Replace(SelectionResolver.NavigateProcess(127094), "");

			if (strings.ContainsKey(4))
				result.fullName = strings[4].Replace(SelectionResolver.NavigateProcess(127094), "");

			return result;
		}
	}
}
