/*
 * Parses two version numbers and a row of ushort offsets, each relative to the table start, and
 * loads the structure that each nonzero offset points at. The fourth offset is present only when
 * the minor version is 2 or more. GetCFFCIIds asks offsetName for the class of an index and turns
 * it into a flag constant. For class 3 it also packs a value from columnHeader into the high byte.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	class EmulatorTree : OtfTable
	{
		 public const int HAS_VERT_ORIGINES = 0x2;
		 public const int HAS_STYSTEM_STRINGS = 0x4;
		 public const int HAS_CIS = 0x8;
		 public const int HAS_FD_ARRAY = 0x10;
		 public const int HAS_CHAR_ENCODING = 0x20;
		 public const int HAS_NAMES_MAP = 0x40;

		 /// <summary>
		 /// 0x70 equals HAS_FD_ARRAY | HAS_CHAR_ENCODING | HAS_NAMES_MAP.
		 /// </summary>
		 public const int HAS_2_ADDITIONAL_FIELDS = 0x70;

		 private ushort majorValues;
		 private ushort minorValues;
		 private TextFile offsetName;
		 private BitmapService parentCount;
		 private ushort modeValue;
		 private TextFile columnHeader;
		 private ContextDesigner positionKey;

		 public EmulatorTree()
		 {
			tag = 0x47444546; //GDEF
		 }

		 public ushort MajorValues {get{return majorValues;} set{majorValues = value;} }
		 public ushort MinorValues {get{return minorValues;} set{minorValues = value;} }
		 public TextFile OffsetName {get{return offsetName;} set{offsetName = value;} }
		 public BitmapService ParentCount {get{return parentCount;} set{parentCount = value;} }
		 public ushort ModeValue {get{return modeValue;} set{modeValue = value;} }
		 public TextFile ColumnHeader { get {return columnHeader;} set{columnHeader = value;} }
		 public ContextDesigner PositionKey {get{return positionKey;} set{positionKey = value;} }

		 /// <summary>
		 /// Check this before calling GetCFFCIIds, which reads offsetName directly.
		 /// </summary>
		 public bool HasCIS{get{return offsetName != null;} }

		 public static EmulatorTree Load(Stream stream,uint length)
		 {
			long offset = stream.Position;

			EmulatorTree table = new EmulatorTree();

			if(length > 0)
			{
				table.IsValid = offset + length <= stream.Length;
			}

			table.majorValues = OtfTable.SortAspect(stream, ref table.isValid);
			table.minorValues = OtfTable.SortAspect(stream, ref table.isValid);

			// An offset of 0 means the structure is absent. The offsets are followed only after
			// the whole header has been read, so the header reads stay sequential.
			ushort uiOffset = OtfTable.SortAspect(stream, ref table.isValid);
			ushort uiParentCount = OtfTable.SortAspect(stream, ref table.isValid);
			table.modeValue = OtfTable.SortAspect(stream, ref table.isValid);
			ushort uiCSTRING = OtfTable.SortAspect(stream, ref table.isValid);
			ushort uiOption = 0;

			// Only tables with minor version 2 or higher carry the extra offset used for
			// positionKey.
			if(table.minorValues >= 2)
			{
				uiOption = OtfTable.SortAspect(stream, ref table.isValid);
			}

			if(uiOffset > 0)
			{
				long posOffsetName = stream.Seek(offset + uiOffset, SeekOrigin.Begin);

				table.offsetName = TextFile.EnableConfig(stream);
			}

			if(uiParentCount > 0)
			{
				long posGIDMap = stream.Seek(offset + uiParentCount, SeekOrigin.Begin);

				table.parentCount = BitmapService.EnableConfig(stream);
			}

			if(uiCSTRING > 0)
			{
				long posColumnHeader = stream.Seek(offset + uiCSTRING, SeekOrigin.Begin);

				table.columnHeader = TextFile.EnableConfig(stream);
			}

			if(uiOption > 0)
			{
				long posPositionKey = stream.Seek(offset + uiOption, SeekOrigin.Begin);

				table.positionKey = ContextDesigner.EnableConfig(stream);
			}

			return table;
		 }

		 public short GetCFFCIIds(int idx)
		 {
			int i = offsetName.OrderEditor(idx);

			switch(i)
			{
			case 1:
				return HAS_VERT_ORIGINES;
			case 2:
				return HAS_STYSTEM_STRINGS;
			case 3:
				int c = 0;
				if(columnHeader != null)
				{
					c = columnHeader.OrderEditor(idx);
				}

				// For example, a columnHeader value of 5 gives 0x8 | 5 << 8 = 0x508. Without
				// columnHeader the result is plain 0x8.
				return (short)(HAS_CIS | c << 8);
			default:
				break;
			}
			
			// Classes other than 1, 2 and 3 yield 0.
			return 0;
		 }
	}
}
