/*
 * Parses a table header of version fields and 16-bit offsets, then follows each nonzero offset to
 * parse a sub-table positioned relative to the table start. It exposes a per-glyph flag lookup
 * built from the class tables. RebuildTeltanex requires glyphClassDef to be present, which
 * FreeDirectory reports. The stream is left wherever the last sub-table parse ended, so callers
 * must reposition it before reading anything else.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class FileAttribute : OtfTable
	{
		/// <summary>
		/// Flag values are distinct single bits so they can be combined. childOutput (0x70) is the
		/// union of timerDisposed, reason and timerCount: 0x10 | 0x20 | 0x40.
		/// </summary>
		internal const int uriCount = 0x00000002;
		
		internal const int fontEnabled = 0x00000004;
		
		internal const int userDataCollection = 0x00000008;
		
		internal const int timerDisposed = 0x00000010;

		internal const int reason = 0x00000020;
		
		internal const int timerCount = 0x00000040;
		
		internal const int childOutput = 0x00000070;

		private ushort majorVersion;
		private ushort minorVersion;
		
		private AspectSettings glyphClassDef;
		private LineSite attachList;
		private ushort ligCaretListOffset;
		private AspectSettings markAttachClassDef;
		private DomainToken markGlyphSets;

		internal FileAttribute()
		{
			tag = 0x47444546; // 'GDEF'
		}

		internal ushort ClearProcess
		{
			get
			{
				return majorVersion;
			}
			set
			{
				majorVersion = value;
			}
		}

		internal ushort CheckDeployment
		{
			get
			{
				return minorVersion;
			}
			set
			{
				minorVersion = value;
			}
		}

		internal AspectSettings FindMenu
		{
			get
			{
				return glyphClassDef;
			}
			set
			{
				glyphClassDef = value;
			}
		}

		internal LineSite BatchBuildActivator
		{
			get
			{
				return attachList;
			}
			set
			{
				attachList = value;
			}
		}

		internal ushort DisconnectSymbol
		{
			get
			{
				return ligCaretListOffset;
			}
			set
			{
				ligCaretListOffset = value;
			}
		}

		internal AspectSettings AddLine
		{
			get
			{
				return markAttachClassDef;
			}
			set
			{
				markAttachClassDef = value;
			}
		}

		internal DomainToken InsertPlugin
		{
			get
			{
				return markGlyphSets;
			}
			set
			{
				markGlyphSets = value;
			}
		}

		/// <summary>
		/// Tells callers whether RebuildTeltanex can run. It is false when the header's first
		/// class-table offset was zero.
		/// </summary>
		internal bool FreeDirectory
		{
			get
			{
				return glyphClassDef != null;
			}
		}

		internal static FileAttribute CloseDockingPane(Stream fontStream, uint expectedTableLength)
		{
			// All sub-table offsets are added to this start position, so it is captured before any
			// header read.
			long tableStartPosition = fontStream.Position;
			FileAttribute table = new FileAttribute();

			if (expectedTableLength > 0)
			{
				table.IsValid = tableStartPosition + expectedTableLength <= fontStream.Length;
			}

			table.majorVersion = ConnectBitmap(fontStream, ref table.isValid);
			table.minorVersion = ConnectBitmap(fontStream, ref table.isValid);

			var glyphClassDefOffset = ConnectBitmap(fontStream, ref table.isValid);
			var attachListOffset = ConnectBitmap(fontStream, ref table.isValid);
			table.ligCaretListOffset = ConnectBitmap(fontStream, ref table.isValid);

			var markAttachClassDefOffset = ConnectBitmap(fontStream, ref table.isValid);
			ushort markGlyphSetsOffset = 0;
			
			// The extra offset exists only from minor version 2 onward. Earlier headers stop after
			// markAttachClassDefOffset, and markGlyphSets stays null.
			if (table.minorVersion >= 2)
			{
				markGlyphSetsOffset = ConnectBitmap(fontStream, ref table.isValid);
			}

			// Every header field is read before any seek, because the seeks move the stream away
			// from the header. A zero offset means the sub-table is absent, and its property stays
			// null.
			if (glyphClassDefOffset > 0)
			{
				fontStream.Seek(tableStartPosition + glyphClassDefOffset, SeekOrigin.Begin);
				table.glyphClassDef = AspectSettings.CloseDockingPane(fontStream);
			}

			if (attachListOffset > 0)
			{
				long localOffset = fontStream.Seek(tableStartPosition + attachListOffset, SeekOrigin.Begin);
				table.attachList = LineSite.CloseDockingPane(fontStream);
			}

			if (markAttachClassDefOffset > 0)
			{
				fontStream.Seek(tableStartPosition + markAttachClassDefOffset, SeekOrigin.Begin);
				table.markAttachClassDef = AspectSettings.CloseDockingPane(fontStream);
			}

			if (markGlyphSetsOffset > 0)
			{
				fontStream.Seek(tableStartPosition + markGlyphSetsOffset, SeekOrigin.Begin);
				table.markGlyphSets = DomainToken.CloseDockingPane(fontStream);
			}

			return table;
		}

		internal short RebuildTeltanex(int blockIndex)
		{
			int attachmentPoint;

			// This throws if glyphClassDef is null, so callers should check FreeDirectory first.
			attachmentPoint = glyphClassDef.IncreaseOutline(blockIndex);

			switch (attachmentPoint)
			{
				case 1:
					return uriCount;

				case 2:
					return fontEnabled;

				case 3:
					attachmentPoint = 0;
					if (markAttachClassDef != null)
					{
						attachmentPoint = markAttachClassDef.IncreaseOutline(blockIndex);
					}
					// Class 3 combines its flag with the mark-attach class in the high byte. For
					// example, a mark class of 2 gives 0x08 | 0x200 = 0x208. With no
					// markAttachClassDef, the result is just 0x08.
					return (short)((userDataCollection) | attachmentPoint << 8);
			}

			// Class values other than 1, 2 and 3 produce no flags.
			return 0;
		}


	}
}
