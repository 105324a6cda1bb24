/*
 * Parses a cursive-attachment positioning subtable and exposes its coverage and anchors.
 * FreeBookmark reads the header and the flat list of anchor offsets first. It then seeks back into
 * the subtable for the coverage table and for every nonzero anchor, so the anchors end up in the
 * same order as the offsets. EditDatabase answers coverage questions by delegating to the coverage
 * table read here.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class AddinEventArgs : TreeNodeToken
    {
        protected ushort colorList;

        protected NetworkFactory currentWindow;

        /// <summary>
        /// Entry and exit anchors are interleaved, two per record: the entry anchor sits at even
        /// index 2n and the exit anchor at odd index 2n+1. An entry is null where its offset was
        /// zero.
        /// </summary>
        protected AspectEventArgs[] lastWindow;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.AddinEventArgs class
        /// </summary>
        public AddinEventArgs() { }

        internal ushort QuoteFile
        {
            get
            {
                return this.colorList;
            }
            set
            {
                this.colorList = value;
            }
        }

        internal NetworkFactory ShowComponent
        {
            get
            {
                return this.currentWindow;
            }
        }

        internal AspectEventArgs[] IncreaseDomain
        {
            get
            {
                return this.lastWindow;
            }
        }

        /// <summary>
        ///     Reads the Cursive Positioning lookup (Lookup Type 3) subtable from the specified stream.
        /// </summary>
        /// <param name="stream">The source stream.</param>
        internal static AddinEventArgs FreeBookmark(Stream stream)
        {
            long startPosition = stream.Position;
            AddinEventArgs lookup = new AddinEventArgs();
            lookup.colorList = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort coverageOffset = OtfTable.CloseDomain(stream, ref lookup.isValid);
            ushort entryExitCount = OtfTable.CloseDomain(stream, ref lookup.isValid);
            // With an entry-exit count of 3 there are 6 offsets, and record 1's exit anchor lands
            // at index 3. The count is a ushort, so the doubled size stays well within int range.
            lookup.lastWindow = new AspectEventArgs[entryExitCount * 2];
            ushort[] anchorOffsets = new ushort[entryExitCount * 2];
            OtfTable.SearchTemplate(stream, anchorOffsets, ref lookup.isValid);
            if (coverageOffset > 0)
            {
                stream.Seek(startPosition + coverageOffset, SeekOrigin.Begin);
                lookup.currentWindow = NetworkFactory.FreeBookmark(stream);
            }

            for (int index = 0; index < anchorOffsets.Length; index++)
            {
                if (anchorOffsets[index] != 0)
                {
                    stream.Seek(startPosition + anchorOffsets[index], SeekOrigin.Begin);
                    lookup.lastWindow[index] = AspectEventArgs.FreeBookmark(stream);
                }
            }

            return lookup;
        }

        internal override bool EditDatabase(int glyph)
        {
            // This needs a nonzero coverage offset at read time, because otherwise currentWindow
            // is never assigned.
            return this.currentWindow.EditDatabase(glyph);
        }

        public override string ToString()
        {
            return "Cursive attachment lookup - format 1";
        }
    }
}
