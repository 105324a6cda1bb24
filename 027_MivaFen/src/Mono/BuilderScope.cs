/*
 * Base for the lookup subtables in this document. It holds one integer flag behind CopyXmlFile and
 * defines four virtual operations that derived classes override. By default CloneRegistry and
 * FormatConnection throw NotSupportedException, PrintDevice returns -1 and OrderPage returns null,
 * so callers get real results only from a subclass that overrides them.
 */
using System;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    /// <summary>
    /// GPOSLookupSubtable
    /// </summary>
    internal class BuilderScope : OtfTable
    {
        /// <summary>
        /// Backing store for CopyXmlFile; nothing else in this class reads or writes it.
        /// </summary>
        private int filterListFlag;

        /// <summary>
        /// GPOSLookupSubtable
        /// </summary>
        public BuilderScope()
        { }

        /// <summary>
        /// FilterListFlag
        /// </summary>
        internal int CopyXmlFile
        { get { return this.filterListFlag; } set { this.filterListFlag = value; } }

        /// <summary>
        /// CanSubstitute
        /// </summary>
        /// <returns></returns>
        internal virtual bool CloneRegistry()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// IsMatch
        /// </summary>
        /// <param name="glyph"></param>
        /// <returns></returns>
        internal virtual bool FormatConnection(int glyph)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// GetAdvance
        /// </summary>
        /// <param name="glyph"></param>
        /// <returns></returns>
        internal virtual int PrintDevice(int glyph)
        {
            // -1 is the result when a subclass supplies no per-glyph mapping.
            return -1;
        }

        /// <summary>
        /// Substitute
        /// </summary>
        /// <param name="glyphs"></param>
        /// <returns></returns>
        internal virtual ushort[] OrderPage(params ushort[] glyphs)
        {
            // Null, not an empty array, is returned when no substitution is implemented.
            return null;
        }
    } // GPOSLookupSubtable
}
