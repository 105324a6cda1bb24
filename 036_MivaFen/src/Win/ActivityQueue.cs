/*
 * Reads one substitution lookup and runs its subtables. EnableConfig reads the shared header
 * through OutlineLayout.EditPartition, then seeks to each subtable offset and picks a parser by
 * the lookup type, using the codes in BuilderTree. Each parsed subtable is tagged through
 * ReduceBookmark with the type it holds, which for type 7 is the type that BookmarkProvider
 * reports. Glyph mapping passes glyphs through the subtables in stored order, with each subtable
 * working on the previous one's output.
 */
using System;
using System.IO;

namespace MivaFen.Win
{
    internal class ActivityQueue : OutlineLayout
    {
        private ComponentResolver[] subTables;

        internal ActivityQueue() { }

        internal ComponentResolver[] OpenActivity
        {
            get { return subTables; }
            set { subTables = value; }
        }

        internal static ActivityQueue EnableConfig(Stream stream, int length, VectorManager context)
        {
            // Captured before the header is read, because the subtable offsets in lastColor are
            // relative to the lookup start.
            long start = stream.Position;
            ActivityQueue lookup = new ActivityQueue();

            // With a non-positive length the bounds check is skipped, and IsValid is not set here.
            if (length > 0)
            {
                lookup.IsValid = (start + length) <= stream.Length;
            }

            EditPartition(lookup, stream);

            // Written only by the type-7 parser, and read only for that type at the tagging step
            // below.
            ushort extensionType = 0;

            lookup.subTables = new ComponentResolver[lookup.lastColor.Length];
            for (int i = 0; i < lookup.lastColor.Length; i++)
            {
                stream.Seek(start + lookup.lastColor[i], SeekOrigin.Begin);

                switch (lookup.managerEnabled)
                {
                    case BuilderTree.reasonSet:
                        lookup.subTables[i] = PaneQueue.EnableConfig(stream);
                        break;
                    case BuilderTree.wrapperSet:
                        lookup.subTables[i] = ActivatorList.EnableConfig(stream);
                        break;
                    case BuilderTree.queryID:
                        lookup.subTables[i] = CommandDictionary.EnableConfig(stream);
                        break;
                    case BuilderTree.containerHeader:
                        lookup.subTables[i] = ViewTree.EnableConfig(stream);
                        break;
                    case BuilderTree.valuesSet:
                        lookup.subTables[i] = DirectoryToken.EnableConfig(stream, context);
                        break;
                    case BuilderTree.dataPosition:
                        lookup.subTables[i] = DatabaseContext.EnableConfig(stream, context);
                        break;
                    case BuilderTree.messageMap:
                        // BookmarkProvider returns the subtable and reports, through
                        // extensionType, the type to record for it.
                        lookup.subTables[i] = BookmarkProvider.EnableConfig(stream, context, out extensionType);
                        break;
                    case BuilderTree.colorToken:
                        throw new NotImplementedException();
                }
                // Records the subtable's own type. For example, a type-7 lookup whose provider
                // reports 4 stores 4, while a type-2 lookup stores 2.
                lookup.subTables[i].ReduceBookmark = (lookup.managerEnabled == BuilderTree.messageMap ? extensionType : lookup.managerEnabled);
            }

            return lookup;
        }

        /// <summary>
        /// True when the lookup holds type 8, either directly or through type 7. For type 7 only
        /// the first subtable is checked, and an empty list gives false.
        /// </summary>
        internal override bool EnableSolution()
        {
            if (managerEnabled == BuilderTree.messageMap)
            {
                return (subTables.Length > 0) && (subTables[0].ReduceBookmark == BuilderTree.colorToken);
            }

            return (managerEnabled == BuilderTree.colorToken);
        }

        /// <summary>
        /// Returns true as soon as one subtable covers the glyph; later subtables are not
        /// consulted.
        /// </summary>
        internal override bool CopyFile(int glyph)
        {
            bool found = false;

            for (int i = 0; i < subTables.Length; i++)
            {
                found = subTables[i].CopyFile(glyph);
                if (found)
                {
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Chains the subtables so that each one receives the previous result. Example: if subtable
        /// 0 maps 10 to 20 and subtable 1 maps 20 to 30, glyph 10 becomes 30.
        /// </summary>
        internal int AttachConnection(int glyph)
        {
            int result = glyph;

            for (int i = 0; i < subTables.Length; i++)
            {
                result = subTables[i].AttachConnection(result);
            }

            return result;
        }

        /// <summary>
        /// Chains whole arrays the same way. The array length can change between subtables, because
        /// expansion subtables return longer or shorter arrays.
        /// </summary>
        internal ushort[] SaveComponent(ushort[] glyphs)
        {
            ushort[] result = glyphs;

            for (int i = 0; i < subTables.Length; i++)
            {
                result = subTables[i].SaveComponent(result);
            }

            return result;
        }

        public override string ToString()
        {
            // Fallback text for a type outside 1 to 8.
            string name = ProcessAttribute.JoinLine(163634);

            switch (managerEnabled)
            {
                case BuilderTree.reasonSet:
                    name = ProcessAttribute.JoinLine(164765);
                    break;
                case BuilderTree.wrapperSet:
                    name = ProcessAttribute.JoinLine(164778);
                    break;
                case BuilderTree.queryID:
                    name = ProcessAttribute.JoinLine(164795);
                    break;
                case BuilderTree.containerHeader:
                    name = ProcessAttribute.JoinLine(164814);
                    break;
                case BuilderTree.valuesSet:
                    name = ProcessAttribute.JoinLine(164831);
                    break;
                case BuilderTree.dataPosition:
                    name = ProcessAttribute.JoinLine(164846);
                    break;
                case BuilderTree.messageMap:
                    name = ProcessAttribute.JoinLine(164877);
                    break;
                case BuilderTree.colorToken:
                    name = ProcessAttribute.JoinLine(164920);
                    break;
            }

            return name;
        }
    }
}
