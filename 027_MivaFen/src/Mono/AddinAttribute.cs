/*
 * Reads an extension substitution subtable and hands parsing on to the reader for the lookup type
 * it names. UncheckGroup reads the format, the wrapped lookup type and a 32-bit offset, seeks to
 * the wrapped subtable and returns whatever that type's reader builds, reporting the type to the
 * caller through an out parameter.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Extension substitution subtable[GSUB LookupType=7,ExtensionSubstFormat=1].
    /// It points to a substitution subtable of another lookup type through
    /// a 32-bit offset.
    /// </summary>
    internal class AddinAttribute : DatabaseToken
    {
        /// <summary>
        /// Initializes new AddinAttribute instance.
        /// </summary>
        public AddinAttribute()
        {
        }

        /// <summary>
        /// Reads extension subtable from stream.
        /// </summary>
        internal static DatabaseToken UncheckGroup(Stream categoryList, MemorySettings parentValues, out ushort nodeCache)
        {
            // The wrapped subtable's offset counts from the start of this extension subtable, so
            // that start is kept before any field is read; a subtable at 200 with offset 16 leads
            // to a seek to 216.
            long position = categoryList.Position;

            bool isValid = true;
            //get substFormat.
            ushort substFormat = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref isValid);

            //get LookupType.
            nodeCache = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref isValid);
            //get offset to responsible lookup table.
            uint lookupTypeOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearPartition(categoryList, ref isValid);
            categoryList.Seek(position + lookupTypeOffset, SeekOrigin.Begin);
            // nodeCache is already set for the caller here, so it reports the wrapped type even
            // when no subtable is returned.
            switch (nodeCache)
            {
                case 1:
                    {
                        return ComponentList.UncheckGroup(categoryList);
                    }
                case 2:
                    {
                        return MethodQueue.UncheckGroup(categoryList);
                    }
                case 3:
                    {
                        return PathHelper.UncheckGroup(categoryList);
                    }
                case 4:
                    {
                        return PartitionFactory.UncheckGroup(categoryList);
                    }
                case 5:
                    {
                        // Types 5 and 6 also receive parentValues, which the readers for types 1
                        // to 4 do not take.
                        return PageEditor.UncheckGroup(categoryList, parentValues);
                    }
                case 6:
                    {
                        return NodeProvider.UncheckGroup(categoryList, parentValues);

                    }
                // A nested extension type yields null instead of being followed again, as does any
                // type outside 1 to 8 through the default branch.
                case 7:
                    {
                        return null;
                    }
                case 8:
                    {
                        // Type 8 ends parsing of the subtable with NotSupportedException instead
                        // of returning a value.
                        throw new NotSupportedException();
                    }
                default:
                    return null;
            }//switch
        }

        public override string ToString()
        {
            return PaneStack.CleanServer(130918);
        }
    }
}
