/*
 * Parses an OpenType GDEF table header and follows its nonzero offsets to the glyph class
 * definition, the attach list, a second class definition and a variation store. All header fields
 * are read before any seek, because each seek moves the stream away from the header. FreeDisk
 * turns a glyph's class into flag bits and needs glyphClassDef, whose presence ChangeDrive
 * reports.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Xamarin.Android
{
	internal class IconConverter : OtfTable
	{
		#region IconConverter

		internal const int messageCollection = 2;
		internal const int managerID = 4;
		internal const int activeContainer = 8;
		internal const int addressCount = 16;
		internal const int firstSession = 32;
		internal const int queryList = 64;

		/// <summary>
		/// Combines the 16, 32 and 64 bits into 112.
		/// </summary>
		internal const int lineDisposed = addressCount | firstSession | queryList;

		private ushort majorVersion;
		private ushort minorVersion;
		private OptionsInvoker glyphClassDef;
		private ProjectStack attachList;
		private ushort ligCaretListOffset;

		private OptionsInvoker markClassDef;
		private DialogProvider variationStore;

		internal IconConverter() : base()
		{
			tag = 0x47444546; // 'GDEF'
		}

		internal ushort OrderVector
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

		internal ushort SaveDialog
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

		internal OptionsInvoker DeleteDevice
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

		internal ProjectStack ClearMenu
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

		internal ushort ViewXmlFile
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

		internal OptionsInvoker ExtractDialog
		{
			get
			{
				return markClassDef;
			}

			set
			{
				markClassDef = value;
			}
		}

		internal DialogProvider InsertView
		{
			get
			{
				return variationStore;
			}

			set
			{
				variationStore = value;
			}
		}

		internal bool ChangeDrive
		{
			get
			{
				return (glyphClassDef != null);
			}
		}

		/// <summary>
		/// Offsets are relative to the table start held in offset. A zero offset means the
		/// structure is absent and its field stays null. A length of 0 skips the bounds check.
		/// </summary>
		internal static IconConverter CleanQueue(Stream stream, uint length)
		{
			long offset = stream.Position;

			IconConverter table = new IconConverter();

			if (length > 0)
			{
				table.IsValid = (offset + length) <= stream.Length;
			}

			table.majorVersion = OtfTable.SelectSolution(stream, ref table.isValid);
			table.minorVersion = OtfTable.SelectSolution(stream, ref table.isValid);

			ushort glyphClassDefOffset = OtfTable.SelectSolution(stream, ref table.isValid);
			ushort attachListOffset = OtfTable.SelectSolution(stream, ref table.isValid);
			table.ligCaretListOffset = OtfTable.SelectSolution(stream, ref table.isValid);
			// The sixth header field is the offset that is later parsed into markClassDef.
			ushort markGlyphSetsDefOffset = OtfTable.SelectSolution(stream, ref table.isValid);

			uint itemVariationStoreOffset = 0;
			if (table.minorVersion >= 2)
			{
				// Mark glyph sets definition offset (not used).
				OtfTable.SelectSolution(stream, ref table.isValid);
			}
			// Only minor version 3 or higher carries a 32-bit variation store offset; older tables
			// leave it at 0.
			if (table.minorVersion >= 3)
			{
				itemVariationStoreOffset = OtfTable.QuoteGroup(stream, ref table.isValid);
			}

			if (glyphClassDefOffset > 0)
			{
				stream.Seek(offset + glyphClassDefOffset, SeekOrigin.Begin);
				table.glyphClassDef = OptionsInvoker.CleanQueue(stream);
			}

			if (attachListOffset > 0)
			{
				stream.Seek(offset + attachListOffset, SeekOrigin.Begin);
				table.ClearMenu = ProjectStack.CleanQueue(stream);
			}

			if (markGlyphSetsDefOffset > 0)
			{
				stream.Seek(offset + markGlyphSetsDefOffset, SeekOrigin.Begin);
				table.markClassDef = OptionsInvoker.CleanQueue(stream);
			}

			if (itemVariationStoreOffset > 0)
			{
				stream.Seek(offset + itemVariationStoreOffset, SeekOrigin.Begin);
				table.variationStore = DialogProvider.CleanQueue(stream);
			}


			return table;
		}

		/// <summary>
		/// Maps class 1 to 2, class 2 to 4, and class 3 to 8 with the markClassDef class in the
		/// high byte. For example, mark class 5 gives 8 | 1280 = 1288. Any other class gives 0.
		/// </summary>
		internal short FreeDisk(int glyphId)
		{
			int glyphClass = glyphClassDef.SelectClient(glyphId);
			switch (glyphClass)
			{
				case 1:
					return messageCollection;

				case 2:
					return managerID;

				case 3:
					glyphClass = 0;
					// Without markClassDef the high byte stays 0, so the result is just 8.
					if (markClassDef != null)
					{
						glyphClass = markClassDef.SelectClient(glyphId);
					}
					return (short)(activeContainer | (glyphClass << 8));
			}

			return 0;
		}

		#endregion
	}
}
