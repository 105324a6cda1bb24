/*
 * Reads one lookup and its subtables, then runs glyphs through those subtables in order.
 * CheckDialog first reads the shared header through MenuContext.ViewStore. It then seeks to each
 * subtable offset, relative to the position on entry, and chooses a reader by the lookup type.
 * Each subtable it creates is stamped with the type, or for type 7 with the value that reader
 * returns. AllocateControl and AttachConnection feed the output of each non-null subtable into the
 * next one. EnableTreeNode asks the subtables in turn until one returns true.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    /// <summary>
    /// Lookup list table.
    /// </summary>
    internal class TextFileStream : MenuContext
    {
        private GroupDesigner[] filter;

        internal TextFileStream() { }


        internal GroupDesigner[] OpenPartition { get { return this.filter; } set { this.filter = value; } }

        internal static TextFileStream CheckDialog(Stream buffer, int tableLength, LineToken featureList)
        {
            long tableStartPosition = buffer.Position;
            TextFileStream listTable = new TextFileStream();

            if (tableLength > 0)
            {
                // When a length is given, the lookup is marked valid only if it fits inside the
                // stream; a length of 0 or less skips this check.
                listTable.IsValid = tableStartPosition + tableLength <= buffer.Length;
            }

            MenuContext.ViewStore(listTable, buffer);

            // Set only by the type 7 reader; it is then stored on that subtable in place of the
            // type.
            ushort subTableLength = 0;

            // One slot per offset. A slot stays null when the type is not one of the handled
            // values, and later loops skip null slots.
            listTable.filter = new GroupDesigner[listTable.categoryCount.Length];
            for (int i = 0; i < listTable.categoryCount.Length; i++)
            {
                long subTablePosition = buffer.Seek(tableStartPosition + listTable.categoryCount[i], SeekOrigin.Begin);
                // A type outside the listed cases marks the lookup invalid.
                switch (listTable.nodeEnabled)
                {
                    case 1:
                        listTable.filter[i] = DiskInfo.CheckDialog(buffer);
                        break;
                    case 2:
                        listTable.filter[i] = ControlHelper.CheckDialog(buffer);
                        break;
                    case 3:
                        listTable.filter[i] = PackageEditor.CheckDialog(buffer);
                        break;
                    case 4:
                        listTable.filter[i] = StubLayout.CheckDialog(buffer);
                        break;
                    case 5:
                        listTable.filter[i] = FunctionQueue.CheckDialog(buffer, featureList);
                        break;
                    case 6:
                        listTable.filter[i] = TemplateManager.CheckDialog(buffer, featureList);
                        break;
                    case 7:
                        listTable.filter[i] = XmlFile.CheckDialog(buffer, featureList, out subTableLength);
                        break;
                    case 8:
                        throw new System.NotImplementedException();
                    default:
                        listTable.isValid = false;
                        break;
                }
                if (listTable.filter[i] != null)
                {
                    // Example: for a type 7 lookup whose reader reports 8, the subtable is stamped
                    // with 8, which ToggleMemory later reads.
                    listTable.filter[i].OpenDatabase = listTable.nodeEnabled == 7 ? subTableLength : listTable.nodeEnabled;
                }
            }

            return listTable;
        }

        internal override bool ToggleMemory()
        {
            // For type 7, the answer comes from the value stamped on the first subtable in
            // CheckDialog; an empty list gives false.
            if (this.nodeEnabled == 7)
            {
                return this.filter.Length != 0 && this.filter[0] != null && this.filter[0].OpenDatabase == 8;
            }
            return this.nodeEnabled == 8;
        }

        internal override bool EnableTreeNode(int chars)
        {
            // Returns true at the first subtable that accepts the glyph. Null slots are skipped,
            // and an empty list gives false.
            bool found = false;

            for (int i = 0; i < this.filter.Length; i++)
            {
                if (this.filter[i] == null)
                {
                    continue;
                }
                found = this.filter[i].EnableTreeNode(chars);
                if (found)
                {
                    break;
                }
                else
                {
                    continue;
                }
            }

            return found;
        }

        internal int AllocateControl(int chars)
        {
            int result = chars;

            // Each subtable sees the result of the ones before it. Example: if the first maps 10
            // to 11 and the second maps 11 to 12, glyph 10 comes out as 12.
            for (int i = 0; i < this.filter.Length; i++)
            {
                if (this.filter[i] != null)
                {
                    result = this.filter[i].AllocateControl(result);
                }
            }

            return result;
        }

        internal ushort[] AttachConnection(ushort[] chars)
        {
            // A subtable may return an array of another length, as StubLayout and ControlHelper
            // can; each subtable receives whatever the previous one returned.
            ushort[] result = chars;

            for (int i = 0; i < this.filter.Length; i++)
            {
                if (this.filter[i] != null)
                {
                    result = this.filter[i].AttachConnection(result);
                }
            }

            return result;
        }

        public override string ToString()
        {
            string result = "LookupList";

            // Names the lookup by its type; any other value keeps the default name.
            switch (this.nodeEnabled)
            {
                case 1:
                    result = "SingleSubstitution";
                    break;
                case 2:
                    result = "MultipleSubstitution";
                    break;
                case 3:
                    result = "AlternateSubstitution";
                    break;
                case 4:
                    result = "LigatureSubstitution";
                    break;
                case 5:
                    result = "ReverseChainingSingleSubstitution";
                    break;
                case 6:
                    result = "GsubChainingContext";
                    break;
                case 7:
                    result = "ContextSubstitution";
                    break;
                case 8:
                    result = "FeatureVariations";
                    break;
            }

            return result;
        }
    }
}
