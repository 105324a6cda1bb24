/*
 * Reads a lookup subtable header and hands off to a type-specific loader. LoadGroup reads one
 * ushort, then the type code returned through filterList, then a 32-bit offset. It seeks to that
 * offset from where the header began and lets the loader for codes 1 to 6 continue from there.
 * Codes 7, 8 and any other value return null, so callers must test for null and can use filterList
 * to see which case ran.
 */
using System;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    /// <summary>
    /// GPOSLookupSubtable
    /// </summary>
    internal class DomainResolver : BuilderScope
    {
        /// <summary>
        /// GPOSLookupSubtable
        /// </summary>
        public DomainResolver()
        { }

        /// <summary>
        /// LoadGPOSLookupSubtable
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="table"></param>
        /// <param name="filterList"></param>
        /// <returns></returns>
        internal static BuilderScope LoadGroup(System.IO.Stream stream, ServerConverter table, out ushort filterList)
        {
            // The subtable offset is measured from this position, so it is taken before the header
            // reads move the stream.
            long currentPosition = stream.Position;

            bool isValid = true;

            ushort formatType = OtfTable.ExitBitmap(stream, ref isValid);

            filterList = OtfTable.ExitBitmap(stream, ref isValid);

            uint subtableOffset = OtfTable.CloneVector(stream, ref isValid);

            long seekResult = stream.Seek(currentPosition + subtableOffset, System.IO.SeekOrigin.Begin);

            switch (filterList)
            {
                case 1:
                    return ResourceResolver.LoadGroup(stream);

                case 2:
                    return StoreOptions.LoadGroup(stream);

                case 3:
                    return DriveInvoker.LoadGroup(stream);

                case 4:
                    return DialogQueue.LoadGroup(stream);

                case 5:
                    // Codes 5 and 6 also receive table; the other loaders read from the stream
                    // alone.
                    return MenuItemResolver.LoadGroup(stream, table);

                case 6:
                    return StubInfo.LoadGroup(stream, table);

                case 7: // Not used
                    return null;

                case 8:
                    // Reserved
                    return null;

                default:
                    return null;
            } // switch
        } // GPOSLookupSubtable

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return EmulatorEventArgs.EditComponent(131234);
        }
    } // GPOSLookupSubtable
}
