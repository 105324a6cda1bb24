/*
 * Parses a table whose header holds two leading values and three offsets, then follows each
 * offset, counted from the table start, to parse a MethodCollection, a CommandResolver and an
 * ImageTable in that order. The PdfTrueTypeFontFeatures argument reaches only the CommandResolver
 * parse. The ImageTable parse gets null as its third argument and this instance as its fourth, the
 * reverse of DeviceResolver's call, which shares this layout and tag value.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ClientSerializer : OtfTable
    {
        private ushort nodeInitialized;
        private ushort nextData;
        private ushort currentOutput;
        private ushort nextContainer;
        private ushort nextFilter;
        private MethodCollection urlSet;
        private CommandResolver handlerPosition;
        private ImageTable windowSet;

        internal ClientSerializer() : base()
        {
            // Same tag value as DeviceResolver; the two types differ in what CopyTreeNode builds
            // between the subtable parses.
            this.tag = 1196643650u;
        }

        internal ushort SortServer
        {
            get
            {
                return this.nodeInitialized;
            }
            set
            {
                this.nodeInitialized = value;
            }
        }

        internal ushort CloseReference
        {
            get
            {
                return this.nextData;
            }
            set
            {
                this.nextData = value;
            }
        }

        internal ushort IncreaseComponent
        {
            get
            {
                return this.currentOutput;
            }
            set
            {
                this.currentOutput = value;
            }
        }

        internal ushort AddTeltanex
        {
            get
            {
                return this.nextContainer;
            }
            set
            {
                this.nextContainer = value;
            }
        }

        internal ushort QuoteSymbol
        {
            get
            {
                return this.nextFilter;
            }
            set
            {
                this.nextFilter = value;
            }
        }

        internal MethodCollection DisableFile
        {
            get
            {
                return this.urlSet;
            }
            set
            {
                this.urlSet = value;
            }
        }

        internal CommandResolver BatchBuildContext
        {
            get
            {
                return this.handlerPosition;
            }
            set
            {
                this.handlerPosition = value;
            }
        }

        internal ImageTable AllocateDeployment
        {
            get
            {
                return this.windowSet;
            }
            set
            {
                this.windowSet = value;
            }
        }

        /// <summary>
        /// Parses from the stream's current position, so the caller must seek to the table start
        /// first; index, when non-zero, is the table length checked against the stream.
        /// </summary>
        internal static ClientSerializer CopyTreeNode(Stream filterInitialized, uint index, PdfTrueTypeFontFeatures classEntry)
        {
            long tableStart = filterInitialized.Position;
            ClientSerializer clientSerializer = new ClientSerializer();
            if (index > 0u)
            {
                // The uint index widens to long implicitly, with the same result as the explicit
                // casts elsewhere: start 100, index 54 and length 150 give 154 > 150, so IsValid
                // is false.
                clientSerializer.IsValid = (tableStart + index <= filterInitialized.Length);
            }

            clientSerializer.nodeInitialized = OtfTable.ProcessEditor(filterInitialized, ref clientSerializer.isValid);
            clientSerializer.nextData = OtfTable.ProcessEditor(filterInitialized, ref clientSerializer.isValid);
            clientSerializer.currentOutput = OtfTable.ProcessEditor(filterInitialized, ref clientSerializer.isValid);
            clientSerializer.nextContainer = OtfTable.ProcessEditor(filterInitialized, ref clientSerializer.isValid);
            clientSerializer.nextFilter = OtfTable.ProcessEditor(filterInitialized, ref clientSerializer.isValid);
            // All three offsets are followed unconditionally, each from tableStart; the header has
            // to be read first because these seeks move the stream.
            filterInitialized.Seek(tableStart + clientSerializer.currentOutput, SeekOrigin.Begin);
            clientSerializer.urlSet = MethodCollection.CopyTreeNode(filterInitialized, 0u);
            filterInitialized.Seek(tableStart + clientSerializer.nextContainer, SeekOrigin.Begin);
            // index 0 skips the subtable's own length check; the features argument passes through
            // unchanged.
            clientSerializer.handlerPosition = CommandResolver.CopyTreeNode(filterInitialized, 0u, classEntry);

            filterInitialized.Seek(tableStart + clientSerializer.nextFilter, SeekOrigin.Begin);
            // The stream is left where this last parse stopped.
            clientSerializer.windowSet = ImageTable.CopyTreeNode(filterInitialized, 0u, null, clientSerializer);
            return clientSerializer;
        }
    }
}
