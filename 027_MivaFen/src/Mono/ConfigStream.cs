/*
 * Reads one fixed-size record of six 16-bit fields in order from the stream's current position:
 * platform, encoding, language and name ids, followed by a string length and an offset that
 * TemplateTree combines with its string offset to find the record's text.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class ConfigStream : OtfTable
	{
		private ushort platformId;

		private ushort encodingId;

		private ushort languageId;

		private ushort nameId;

		/// <summary>
		/// Byte count of the record's string, not the length of this record.
		/// </summary>
		private ushort length;

		private ushort offset;

		internal ushort RegisterImage
		{
			get
			{
				return platformId;
			}
			set
			{
				platformId = value;
			}
		}

		internal ushort IncreaseWindow
		{
			get
			{
				return encodingId;
			}
			set
			{
				encodingId = value;
			}
		}

		internal ushort BatchBuildPartition
		{
			get
			{
				return languageId;
			}
			set
			{
				languageId = value;
			}
		}

		internal ushort ReplaceAssistant
		{
			get
			{
				return nameId;
			}
			set
			{
				nameId = value;
			}
		}

		internal ushort SortDeployment
		{
			get
			{
				return length;
			}
			set
			{
				length = value;
			}
		}

		internal ushort DetachVector
		{
			get
			{
				return offset;
			}
			set
			{
				offset = value;
			}
		}

		/// <summary>
		/// Unlike the table types, this constructor leaves the inherited tag unset.
		/// </summary>
		internal ConfigStream()
		{
		}

		internal static ConfigStream AllocateMenu(Stream stream, int recordLength)
		{
			long position = stream.Position;
			ConfigStream configStream = new ConfigStream();
			// A recordLength of 0, as TemplateTree passes, skips the bounds check; a positive
			// value marks the record invalid when it would pass the stream's end.
			if (recordLength > 0)
			{
				configStream.IsValid = position + recordLength <= stream.Length;
			}
			configStream.platformId = OtfTable.JoinImage(stream, ref configStream.isValid);
			configStream.encodingId = OtfTable.JoinImage(stream, ref configStream.isValid);
			configStream.languageId = OtfTable.JoinImage(stream, ref configStream.isValid);
			configStream.nameId = OtfTable.JoinImage(stream, ref configStream.isValid);
			configStream.length = OtfTable.JoinImage(stream, ref configStream.isValid);
			configStream.offset = OtfTable.JoinImage(stream, ref configStream.isValid);
			return configStream;
		}
	}
}
