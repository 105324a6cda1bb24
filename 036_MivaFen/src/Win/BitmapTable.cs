/*
 * Parses a binary font resource from a stream into a ClientToken. A fixed-order header is read
 * from the stream's current position, and the offsets in that header then direct seeks to a
 * metrics block, a 256-byte name field and a table of per-character widths. DeleteControl drives
 * the sequence, and all the private readers share one reader object, so each seek sets the
 * position for the reads that follow it. When the stored name decodes to an empty string, a name
 * is cut from the string given to the constructor instead.
 */
using System.IO;

namespace MivaFen.Win
{

    internal class BitmapTable
    {
        /// <summary>
        /// Used only as the source of the fallback name when the resource stores none.
        /// </summary>
        protected string namesList;

        internal BitmapTable(string namesList)
        {
            this.namesList = namesList;
        }


        /// <summary>
        /// The header must be read first, because the position of every other block comes from its
        /// fields. The width table is read last, so the caller's stream is left positioned after
        /// it.
        /// </summary>
        internal ClientToken DeleteControl(Stream namesList)
        {
            SelectionAttribute reader = new SelectionAttribute(namesList);
            ProcessEventArgs header = SelectConnection(reader);
            ImageLoader metrics = JoinIcon(reader, header.parentPath);
            string fontName = FormatGroup(reader, header.windowPosition);
            if (fontName == "")
            {
                // Fallback name: the text after the last occurrence of one marker (or from the
                // start if that marker is absent) up to the last occurrence of a second marker (or
                // to the end if that marker is absent).
                int start = this.namesList.LastIndexOf(DeploymentList.DeleteControl(71706));
                start = start == -1 ? 0 : start + 1;
                int end = this.namesList.LastIndexOf(DeploymentList.DeleteControl(25112));
                end = end == -1 ? this.namesList.Length : end;
                fontName = this.namesList.Substring(start, end - start);
            }

            int[] widths = ViewForm(reader, header.queryMap, header.parentVersion, header.nextLock);
            ClientToken token = new ClientToken();
            token.DeployTextFile = fontName;
            // True when bit 0 of firstLine is set or currentHandler equals childWindow. For
            // example, firstLine 2 with currentHandler 7 and childWindow 9 gives false.
            token.UncheckResource = (header.firstLine & 1) != 1 && header.currentHandler != header.childWindow ? false : true;
            token.QuoteForm = header.currentQuery;
            token.NavigateBuilder = metrics.nameInstance;
            token.RegisterGroup = metrics.containerSet;
            // Four values derived from the header and metrics. For example, containerSet 12 gives
            // a second entry of -17, and the first entry is -20 or -100 depending on the flag
            // above.
            token.PublishVector = new double[] { token.UncheckResource ? -20 : -100, -(metrics.containerSet + 5), header.childWindow + 10, header.currentQuery + 5 };
            // Float division keeps the fraction, so 125 becomes 12.5 rather than 12.
            token.JoinForm = metrics.activeVariable / 10f;
            token.DisposeStore = 80;
            token.RemoveAssistant = metrics.lineHeader;
            token.HideRegistry = header.parentVersion;
            token.SearchImage = header.nextLock;
            double spaceWidth = 0;
            // Inclusive range of character codes. Because widths is indexed from zero, a
            // parentVersion of 32 makes code 65 read widths[33].
            for (int code = header.parentVersion; code <= header.nextLock; code++)
            {
                token.EnableOutline[code] = widths[code - header.parentVersion];
                // Code 32 is the space character. If it lies outside the range, BuildFunction
                // stays 0.
                if (code == 32)
                {
                    spaceWidth = widths[code - header.parentVersion];
                }
            }
            token.BuildFunction = spaceWidth;
            return token;
        }

        /// <summary>
        /// Reads the header field by field. The initializer runs in written order, which matches
        /// the layout in the stream, so moving or dropping an entry shifts every later field.
        /// </summary>
        private ProcessEventArgs SelectConnection(AddinStack namesList)
        {
            return new ProcessEventArgs()
            {
                namesList = namesList.JoinIcon(),
                nextUri = namesList.ViewForm(),
                nameInstance = namesList.EnableEmulator(60),
                lineHeader = namesList.JoinIcon(),
                outputID = namesList.JoinIcon(),
                containerSet = namesList.JoinIcon(),
                activeVariable = namesList.JoinIcon(),
                currentQuery = namesList.JoinIcon(),
                colorMap = namesList.JoinIcon(),
                pathInitialized = namesList.JoinIcon(),
                filterCollection = (byte)namesList.SearchContext(),
                reasonLength = (byte)namesList.SearchContext(),
                fontList = (byte)namesList.SearchContext(),
                outputAvailable = namesList.JoinIcon(),
                activeId = (byte)namesList.SearchContext(),
                idCount = namesList.JoinIcon(),
                uriCollection = namesList.JoinIcon(),
                firstLine = (byte)namesList.SearchContext(),
                currentHandler = namesList.JoinIcon(),
                childWindow = namesList.JoinIcon(),
                parentVersion = (byte)namesList.SearchContext(),
                nextLock = (byte)namesList.SearchContext(),
                lastCaption = (byte)namesList.SearchContext(),
                urlCache = (byte)namesList.SearchContext(),
                messageDisposed = namesList.JoinIcon(),
                cancelID = namesList.ViewForm(),
                queryHeader = namesList.ViewForm(),
                containerHeader = namesList.ViewForm(),
                nextQuery = namesList.ViewForm(),
                reason = namesList.JoinIcon(),
                parentPath = namesList.ViewForm(),
                queryMap = namesList.ViewForm(),
                nextCancel = namesList.ViewForm(),
                categoryInitialized = namesList.ViewForm(),
                nextVersion = namesList.ViewForm(),
                windowPosition = namesList.ViewForm()
            };
        }

        /// <summary>
        /// Seeks to the metrics block at the given offset and reads its fields in the same strict
        /// order.
        /// </summary>
        private ImageLoader JoinIcon(AddinStack namesList, long nextUri)
        {
            namesList.Allocate.Seek(nextUri, SeekOrigin.Begin);
            return new ImageLoader()
            {
                namesList = namesList.JoinIcon(),
                nextUri = namesList.EnableEmulator(12),
                nameInstance = namesList.JoinIcon(),
                lineHeader = namesList.JoinIcon(),
                outputID = namesList.JoinIcon(),
                containerSet = namesList.JoinIcon(),
                activeVariable = namesList.SelectConnection(),
                currentQuery = namesList.SelectConnection(),
                colorMap = namesList.SelectConnection(),
                pathInitialized = namesList.SelectConnection(),
                filterCollection = namesList.SelectConnection(),
                reasonLength = namesList.SelectConnection(),
                fontList = namesList.SelectConnection()
            };
        }

        /// <summary>
        /// Reads a fixed 256-byte field and decodes only the bytes before the first zero. With no
        /// zero byte all 256 are used, and a zero first byte gives length 0.
        /// </summary>
        private string FormatGroup(AddinStack namesList, long nextUri)
        {
            namesList.Allocate.Seek(nextUri, SeekOrigin.Begin);
            byte[] buffer = namesList.EnableEmulator(256);
            int length = 0;
            for (; length < 256; length++)
            {
                if (buffer[length] == 0)
                {
                    break;
                }
            }

            return PaneOptions.LoadPath.ReduceCondition(buffer, 0, length);
        }

        /// <summary>
        /// Widths are stored contiguously, one value per code from the first code to the last, so a
        /// range of 32..126 reads 95 values. A last code one below the first gives an empty array.
        /// </summary>
        private int[] ViewForm(AddinStack namesList, long nextUri, byte nameInstance, byte lineHeader)
        {
            int[] widths = new int[(lineHeader - nameInstance) + 1];
            namesList.Allocate.Seek(nextUri, SeekOrigin.Begin);
            for (int index = 0; index < widths.Length; index++)
            {
                widths[index] = namesList.JoinIcon();
            }

            return widths;
        }
    }
}
