/*
 * Reads a substitution subtable whose header is followed directly by nameCount records, then
 * resolves its coverage table from an offset. BuildConfig reads the header, passes the stream to
 * MemorySerializer.ChangeAspect while it still sits on the records, and only then seeks to the
 * coverage.
 */
using System.IO;

namespace MivaFen.Mono
{
    /// <summary>
    /// Collection of composition rules.
    /// </summary>
    internal class ServerAttribute : Toolbox
    {
        private MemorySerializer sessionAvailable;
        internal ServerAttribute()
        {
        }
        internal MemorySerializer InsertMenuItem
        {
            get
            {
                return sessionAvailable;
            }
        }

        internal static ServerAttribute BuildConfig(Stream categoryList)
        {
            // The coverage offset is relative to this start position.
            long position = categoryList.Position;

            ServerAttribute result = new ServerAttribute();

            result.parentData = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildPackage(categoryList, ref result.isValid);

            //coverage offset
            ushort coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.DisposeProcess(categoryList, ref result.isValid);

            result.nameCount = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildPackage(categoryList, ref result.isValid);

            // Must run before the coverage seek, because ChangeAspect reads from the current
            // stream position right after the header.
            result.sessionAvailable = MemorySerializer.ChangeAspect(categoryList, result.nameCount);

            // A zero offset leaves the inherited coverage unset.
            if (coverageOffset > 0)
            {
                categoryList.Seek(position + coverageOffset, SeekOrigin.Begin);
                result.optionsPosition = StreamFactory.UncheckGroup(categoryList);

            }
            return result;
        }

        public override string ToString()
        {
            return MivaFen.Mono.PaneStack.CleanServer(131807);
        }
    }
}
