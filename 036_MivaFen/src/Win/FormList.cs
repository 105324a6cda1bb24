/*
 * Parses the header and directory chain of a TIFF stream into a list of PageScope objects. The
 * first two bytes pick a byte-order reader, Queue for "II" and CommandLoader for "MM", and that
 * reader does every later read; the word 42 must follow. Directories are followed by offset from a
 * base position, and each entry decoded by CloneStore is stored on its PageScope by tag. Once the
 * whole chain is read, every directory gets up to four passes in a fixed order.
 */
namespace MivaFen.Win
{
    #region Pdf namespace

    using System.Collections.Generic;
    using System.IO;

    #endregion

    #region Pdf namespace

    using MivaFen;
    using MivaFen.Core;
    using MivaFen.Security;
    using MivaFen.Graphics;
    using MivaFen.Imaging.Tiff;

    #endregion

    #region FormList (type)

    /// <summary>
    /// Holds the directories read from one TIFF stream, in the order they are linked in the file;
    /// the list starts empty and only SortTeltanex adds to it.
    /// </summary>
    internal class FormList
    {
        internal FormList()
        {
            this.reasonSet = new List<PageScope>();
        }

        /// <summary>
        /// Returns the live list itself, so callers see directories added by any later parse on
        /// this instance.
        /// </summary>
        internal List<PageScope> JoinLine
        {
            get { return this.reasonSet; }
        }

        /// <summary>
        /// Parses with a base offset of 0 and with both optional passes enabled.
        /// </summary>
        internal void SortTeltanex(Stream reasonSet)
        {
            this.SortTeltanex(reasonSet, 0, true, true);
        }

        /// <summary>
        /// The header bytes are read from the stream's current position. wrapperSet is added to
        /// every directory offset before it is checked and seeked to. queryID is passed negated to
        /// each PageScope and gates the ProcessDockingPane pass; containerHeader gates the
        /// FormatOutline pass.
        /// </summary>
        internal void SortTeltanex(Stream reasonSet, long wrapperSet, bool queryID, bool containerHeader)
        {
            PartitionManager byteStreamReader = null;

            var byte1 = reasonSet.ReadByte();
            var byte2 = reasonSet.ReadByte();
            if (byte1 == 0x49 && byte2 == 0x49) // II for intel
            {
                byteStreamReader = new Queue(reasonSet);
            }
            else if (byte1 == 0x4D && byte2 == 0x4D) // MM for motorola
            {
                byteStreamReader = new CommandLoader(reasonSet);
            }
            else
            {
                throw new TiffDecodeException(ProcessAttribute.JoinLine(27724));
            }

            // The word after the byte-order mark must be 42; any other value is put into the
            // exception message.
            var tiffHeader = byteStreamReader.SortTeltanex();
            if (tiffHeader != 42)
            {
                throw new TiffDecodeException(string.Format(ProcessAttribute.JoinLine(27803), tiffHeader));
            }

            var visitedOffsets = new HashSet<long>();
            // Each pass reads the offset of the next directory: first the header's first-directory
            // offset, then the word just after the previous directory's last entry. The chain ends
            // at a zero or negative offset, at an offset at or past the end of the stream, or at
            // an offset already visited, so a looping chain cannot repeat forever.
            while (true)
            {
                var offsetToFirstIFD = byteStreamReader.InsertOutline();
                if (offsetToFirstIFD <= 0)
                    break;

                if (wrapperSet + offsetToFirstIFD >= reasonSet.Length)
                    break;

                if (!visitedOffsets.Add(wrapperSet + offsetToFirstIFD))
                    break;

                reasonSet.Seek(wrapperSet + offsetToFirstIFD, SeekOrigin.Begin);

                var numEntries = byteStreamReader.SortTeltanex();
                if (numEntries < 0)
                    break;

                // A directory is added before its entries are read, so a directory whose entries
                // stop early is still kept.
                var tiffDirectory = new PageScope(byteStreamReader, !queryID);
                this.reasonSet.Add(tiffDirectory);

                // Entries are stored by tag. Reading stops early when CloneStore returns null for
                // a non-positive tag.
                for (; numEntries > 0; numEntries--)
                {
                    var entry = this.CloneStore(byteStreamReader);
                    if (entry == null) break;
                    tiffDirectory.DisconnectView[entry.InsertOutline] = entry;
                }
            }

            // The passes run only after the whole chain is read. Each pass covers every directory
            // before the next pass starts, in this order: RegisterMethod, NavigateView, then
            // ProcessDockingPane and FormatOutline if their flags are set.
            for (var i = 0; i < this.reasonSet.Count; i++)
            {
                this.reasonSet[i].RegisterMethod();
            }

            for (var i = 0; i < this.reasonSet.Count; i++)
            {
                this.reasonSet[i].NavigateView();
            }

            if (queryID)
            {
                for (var i = 0; i < this.reasonSet.Count; i++)
                {
                    this.reasonSet[i].ProcessDockingPane();
                }
            }

            if (containerHeader)
            {
                for (var i = 0; i < this.reasonSet.Count; i++)
                {
                    this.reasonSet[i].FormatOutline();
                }
            }
        }

        /// <summary>
        /// Reads one directory entry, in this order: tag, data type, value count, then the
        /// value-or-offset field. Returns null when the tag is zero or negative.
        /// </summary>
        private ConfigFactory CloneStore(PartitionManager reasonSet)
        {
            var tiffTag = reasonSet.CloneStore();
            if (tiffTag <= 0)
                return null;

            var tiffDataType = (SymbolCollection)reasonSet.SortTeltanex();

            var numData = reasonSet.SearchQueue();

            uint dataOffset = 0;
            // For this data type with a single value, the value is read with the same call used
            // for the tag, and a second read skips the rest of the field so the next entry starts
            // in the right place. Every other field is read whole.
            if (tiffDataType == SymbolCollection.wrapperSet && numData == 1)
            {
                dataOffset = reasonSet.CloneStore();
                var unusedSpace = reasonSet.SortTeltanex();
            }
            else
            {
                dataOffset = reasonSet.InsertOutline();
            }

            var tagEntry = new ConfigFactory();
            tagEntry.InsertOutline = (FormSite)tiffTag;
            tagEntry.IncreaseStream = tiffDataType;
            tagEntry.ProcessResource = dataOffset;
            tagEntry.ReplaceEmulator = numData;

            // For this type the field is an offset to two numbers. They are read there, and the
            // stream position is restored so the next entry is read from the right place.
            // DetachPane gets their quotient, e.g. 300 and 1 give 300.0, and is left unset when
            // the denominator is zero.
            if (tiffDataType == SymbolCollection.containerHeader)
            {
                var savedPosition = reasonSet.ProcessResource.Position;

                var stream = reasonSet.ProcessResource.Seek((long)dataOffset, SeekOrigin.Begin);

                var Numerator = reasonSet.InsertOutline();
                var denominator = reasonSet.InsertOutline();

                reasonSet.ProcessResource.Position = savedPosition;

                if (denominator != 0)
                {
                    tagEntry.DetachPane = (double)Numerator / (double)denominator;
                }
            }

            return tagEntry;
        }

        /// <summary>
        /// Directories in file order; callers reach this list through JoinLine.
        /// </summary>
        private List<PageScope> reasonSet;
    }

    #endregion
}
