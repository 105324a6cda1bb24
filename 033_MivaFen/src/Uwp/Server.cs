/*
 * Parses a table that lists tagged entries, each pointing at a sub-table that holds a few header
 * values and an array of indices. Server.Join first reads a count and then, for each entry, a tag
 * and an offset, all through OtfTable read helpers that receive the shared isValid flag by
 * reference. It then seeks to each offset, measured from where the table began, and hands the
 * stream to SymbolSettings.Join. The stream therefore ends after the last sub-table read, not
 * after the entry list.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class Server : OtfTable
    {
        // Local Fields
        private ImageConverter[] nodeCount;

        // Constructor
        internal Server()
        {
        }

        // Internal Properties
        internal ImageConverter[] UncheckServer
        {
            get => nodeCount;
            set => nodeCount = value;
        }

        // Internal Methods
        internal static Server Join(Stream activeCategory, int nextLine, PdfTrueTypeFontFeatures manager)
        {
            var idToken = activeCategory.Position;
            var userDataToken = new Server();
            if (nextLine > 0)
                userDataToken.IsValid = idToken + nextLine <= activeCategory.Length;
            var lastReason = SortTemplate(activeCategory, ref userDataToken.isValid);
            // Tags and offsets are gathered first, because the seeks that follow move the stream
            // away from the entry list.
            var captionMap = new int[lastReason];
            var idAvailable = new int[lastReason];
            for (var ownerId = 0; ownerId < lastReason; ownerId++)
            {
                captionMap[ownerId] = (int)ReduceOptions(activeCategory, ref userDataToken.isValid);
                idAvailable[ownerId] = SortTemplate(activeCategory, ref userDataToken.isValid);
            }

            userDataToken.nodeCount = new ImageConverter[lastReason];
            for (var nodeId = 0; nodeId < lastReason; nodeId++)
            {
                // Offsets are relative to the table start, so a start of 200 with offset 14 seeks
                // to 214.
                activeCategory.Seek(idToken + idAvailable[nodeId], SeekOrigin.Begin);
                userDataToken.nodeCount[nodeId] = new ImageConverter();
                userDataToken.nodeCount[nodeId].NavigateBookmark = (PartitionDesigner)captionMap[nodeId];
                // Passing 0 skips the bounds check for the sub-table.
                userDataToken.nodeCount[nodeId].ListPartition = SymbolSettings.Join(activeCategory, 0);
            }

            return userDataToken;
        }
    }

    internal class ImageConverter : OtfTable
    {
        // Local Fields
        private PartitionDesigner messageAvailable; // Script Tag
        private SymbolSettings currentVariable; // Language System (DefLangSys or DefLanguageSystem)

        // Constructor
        internal ImageConverter()
        {
        }

        // Internal Properties
        internal PartitionDesigner NavigateBookmark
        {
            get => messageAvailable;
            set => messageAvailable = value;
        }

        internal SymbolSettings ListPartition
        {
            get => currentVariable;
            set => currentVariable = value;
        }

        // Public Methods
        public override string ToString()
        {
            return messageAvailable.ToString();
        }
    }

    internal class SymbolSettings : OtfTable
    {
        // Local Fields
        private ushort query; // LookupOrder (for language)
        private ushort idHeader; // Required Feature
        private ushort[] currentQuery; // Feature-Table Index List

        // Constructor
        internal SymbolSettings()
        {
        }

        // Internal Properties
        internal ushort GenerateOutline
        {
            get => query;
            set => query = value;
        }

        internal ushort TestComponent
        {
            get => idHeader;
            set => idHeader = value;
        }

        internal ushort[] DisableTemplate
        {
            get => currentQuery;
            set => currentQuery = value;
        }

        // Internal Methods
        internal static SymbolSettings Join(Stream activeCategory, int nextLine)
        {
            var idToken = activeCategory.Position;
            var userDataToken = new SymbolSettings();
            if (nextLine > 0)
                userDataToken.IsValid = idToken + nextLine <= activeCategory.Length;
            userDataToken.query = SortTemplate(activeCategory, ref userDataToken.isValid);
            userDataToken.idHeader = SortTemplate(activeCategory, ref userDataToken.isValid);
            // The third value read is the element count, so a count of 0 gives an empty array; the
            // array is then passed to RebuildImage along with the validity flag.
            userDataToken.currentQuery = new ushort[SortTemplate(activeCategory, ref userDataToken.isValid)];
            RebuildImage(activeCategory, userDataToken.currentQuery, ref userDataToken.isValid);
            return userDataToken;
        }
    }
}
