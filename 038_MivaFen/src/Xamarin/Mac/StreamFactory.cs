/*
 * Runs a fixed chain of decoding stages over an input stream. IncreaseDevice reports only the
 * resulting image's width, height and component count, while CheckNode also decodes every tile
 * into interleaved 8-bit samples in a PdfStream. Both paths build the same objects in the same
 * order: a DialogSet over the input, an OutlineStack seeded from OrderMenuItem, and a ProjectInfo
 * that may reconfigure the store. After these comes a RegistryFactory whose methods turn each
 * stage's result into the next stage's input. Failures in each stage are rewrapped as plain
 * Exceptions with a stage-specific message, and the two timestamps let UpdateSelection report how
 * long a CheckNode run took.
 */
using System;
using System.IO;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class StreamFactory
    {
        /// <summary>
        /// Both stamps start equal, so UpdateSelection reads zero until a decode sets them.
        /// </summary>
        private DateTime startTime = new DateTime(100L);

        private DateTime endTime = new DateTime(100L);

        /// <summary>
        /// Difference of the two stamps. CheckNode sets both of them, while IncreaseDevice sets
        /// only startTime.
        /// </summary>
        internal TimeSpan UpdateSelection
        {
            get
            {
                return this.endTime - this.startTime;
            }
        }

        public StreamFactory()
        {
        }

        /// <summary>
        /// Runs the stage chain only as far as the final ClientSet and copies its dimensions into
        /// the out parameters. No sample data is decoded or written. The steps match CheckNode one
        /// for one, so a change to one chain normally has to be repeated in the other.
        /// </summary>
        internal void IncreaseDevice(Stream input, out int width, out int height, out int componentCount)
        {
            this.startTime = DateTime.Now;
            PackageFactory backingStore = new DialogSet(input);
            OutlineStack outlineStore = new OutlineStack(this.OrderMenuItem());
            ProjectInfo pdfPackage = new ProjectInfo(backingStore);
            // CheckVector must run before activeOptions is read. When activeOptions is set, the
            // store is reconfigured with the package's OrderMenuItem before the document is built
            // on top of it.
            pdfPackage.CheckVector();
            if (pdfPackage.activeOptions)
            {
                backingStore.IncreaseStore(pdfPackage.OrderMenuItem);
            }
            EmulatorSite stateManagerCache = new EmulatorSite();
            RegistryFactory pdfDocument;
            // Only IOException is translated here. Any other exception type from construction
            // propagates unchanged.
            try
            {
                pdfDocument = new RegistryFactory(backingStore, outlineStore, stateManagerCache);
            }
            catch (IOException ex)
            {
                throw new Exception(TreeNodeService.ClearVector(507311), ex);
            }
            // ListTreeNode is queried once for each index from 0 to UnregisterReference - 1.
            // SortBookmark and ConfigFactory later reuse the array, and a count of zero gives an
            // empty array.
            int unregisterReference = pdfDocument.UnregisterReference;
            DeviceSite deviceSite = pdfDocument.HideNode;
            int[] nodeValues = new int[unregisterReference];
            for (int i = 0; i < unregisterReference; i++)
            {
                nodeValues[i] = pdfDocument.ListTreeNode(i);
            }
            ConditionLayout pdfPages;
            try
            {
                // IOException and ArgumentException get distinct messages, so the failing cause
                // can be told apart after wrapping.
                pdfPages = ConditionLayout.AttachOptions(backingStore, pdfDocument, outlineStore, deviceSite, false, stateManagerCache);
            }
            catch (IOException ex2)
            {
                throw new Exception(TreeNodeService.ClearVector(507418), ex2);
            }
            catch (ArgumentException ex3)
            {
                throw new Exception(TreeNodeService.ClearVector(507533), ex3);
            }
            StubResolver commonResourcesCache;
            try
            {
                // Each following stage consumes the result of the one before it, so
                // UnregisterDevice, PublishEditor, SortBookmark and SelectEmulator must run in
                // this order.
                commonResourcesCache = pdfDocument.UnregisterDevice(pdfPages, outlineStore);
            }
            catch (ArgumentException ex4)
            {
                throw new Exception(TreeNodeService.ClearVector(507608), ex4);
            }
            VectorFactory fontDictionaryCache;
            try
            {
                fontDictionaryCache = pdfDocument.PublishEditor(commonResourcesCache, outlineStore, deviceSite);
            }
            catch (ArgumentException ex5)
            {
                throw new Exception(TreeNodeService.ClearVector(507679), ex5);
            }
            Drive pdfPageCache;
            try
            {
                pdfPageCache = pdfDocument.SortBookmark(fontDictionaryCache, nodeValues, deviceSite);
            }
            catch (ArgumentException ex6)
            {
                throw new Exception(TreeNodeService.ClearVector(507746), ex6);
            }
            TeltanexStream pdfPageContentStream;
            try
            {
                pdfPageContentStream = TeltanexStream.SelectEmulator(pdfPageCache, deviceSite);
            }
            catch (ArgumentException ex7)
            {
                throw new Exception(TreeNodeService.ClearVector(507809), ex7);
            }
            int sortLine = pdfPages.SortLine;
            // SortLine from the page object is copied onto the content stream before ConfigFactory
            // wraps it, so the wrapper sees this value from the start.
            pdfPageContentStream.RegisterDialog = sortLine;
            // The ReferenceProvider starts at position 0 over the content stream. This wrapper is
            // the result unless the extra stages below replace it.
            ConfigFactory pdfObjectWriteContext = new ConfigFactory(new ReferenceProvider(pdfPageContentStream, 0), deviceSite, nodeValues, outlineStore);
            ClientSet decoded = pdfObjectWriteContext;
            // The four extra stages run only when activeOptions is set and the option found under
            // ClearVector(507900) equals ClearVector(138270). OrderMenuItem adds an entry pairing
            // that same key with that same value.
            if (pdfPackage.activeOptions)
            {
                string text = outlineStore.IncreaseDevice(TreeNodeService.ClearVector(507900));
                if (text.Equals(TreeNodeService.ClearVector(138270)))
                {
                    try
                    {
                        RegistryContext pdfEncryptionContext = new RegistryContext(backingStore, pdfDocument, outlineStore);
                        // Each stage takes the previous stage's output plus the shared
                        // RegistryContext. An exception of any type from the chain is replaced by
                        // a new Exception that carries no message and no inner exception.
                        ClientSet firstStage = pdfDocument.RemoveOutline(pdfObjectWriteContext, pdfEncryptionContext);
                        ClientSet secondStage = pdfDocument.TogglePage(firstStage, pdfEncryptionContext);
                        ClientSet thirdStage = pdfDocument.ViewPackage(secondStage, pdfEncryptionContext);
                        decoded = pdfDocument.FormatGroup(thirdStage, pdfEncryptionContext);
                    }
                    catch (Exception)
                    {
                        throw new Exception();
                    }
                }
            }
            ClientSet source = decoded;
            // FormatGroup may return null. The freshly built ConfigFactory is then used instead,
            // so source is never null below.
            if (decoded == null)
            {
                source = pdfObjectWriteContext;
            }
            width = source.HideBookmark;
            height = source.SearchClient;
            componentCount = source.EnableDeployment;
        }

        /// <summary>
        /// Decodes into a new PdfBlockStream and returns it. width and height are overwritten with
        /// the image size.
        /// </summary>
        internal PdfBlockStream CheckNode(Stream input, ref int width, ref int height)
        {
            PdfBlockStream pdfBlockStream = new PdfBlockStream();
            this.CheckNode(input, pdfBlockStream, ref width, ref height);
            return pdfBlockStream;
        }

        /// <summary>
        /// Runs the same stage chain as IncreaseDevice, then decodes the image tile by tile. The
        /// output is first sized to width × components × height bytes, and each tile row is written
        /// at its absolute offset. Tiles can therefore be produced in any order without shifting
        /// earlier data. endTime is stamped only after every tile finishes, so an exception leaves
        /// it at its previous value.
        /// </summary>
        internal void CheckNode(Stream input, PdfStream output, ref int width, ref int height)
        {
            this.startTime = DateTime.Now;
            PackageFactory backingStore = new DialogSet(input);
            OutlineStack outlineStore = new OutlineStack(this.OrderMenuItem());
            ProjectInfo pdfPackage = new ProjectInfo(backingStore);
            pdfPackage.CheckVector();
            if (pdfPackage.activeOptions)
            {
                backingStore.IncreaseStore(pdfPackage.OrderMenuItem);
            }
            EmulatorSite stateManagerCache = new EmulatorSite();
            RegistryFactory pdfDocument;
            try
            {
                pdfDocument = new RegistryFactory(backingStore, outlineStore, stateManagerCache);
            }
            catch (IOException ex)
            {
                throw new Exception(TreeNodeService.ClearVector(507311), ex);
            }
            int unregisterReference = pdfDocument.UnregisterReference;
            DeviceSite deviceSite = pdfDocument.HideNode;
            int[] nodeValues = new int[unregisterReference];
            for (int i = 0; i < unregisterReference; i++)
            {
                nodeValues[i] = pdfDocument.ListTreeNode(i);
            }
            ConditionLayout pdfPages;
            try
            {
                pdfPages = ConditionLayout.AttachOptions(backingStore, pdfDocument, outlineStore, deviceSite, false, stateManagerCache);
            }
            catch (IOException ex2)
            {
                throw new Exception(TreeNodeService.ClearVector(507418), ex2);
            }
            catch (ArgumentException ex3)
            {
                throw new Exception(TreeNodeService.ClearVector(507533), ex3);
            }
            StubResolver commonResourcesCache;
            try
            {
                commonResourcesCache = pdfDocument.UnregisterDevice(pdfPages, outlineStore);
            }
            catch (ArgumentException ex4)
            {
                throw new Exception(TreeNodeService.ClearVector(507608), ex4);
            }
            VectorFactory fontDictionaryCache;
            try
            {
                fontDictionaryCache = pdfDocument.PublishEditor(commonResourcesCache, outlineStore, deviceSite);
            }
            catch (ArgumentException ex5)
            {
                throw new Exception(TreeNodeService.ClearVector(507679), ex5);
            }
            Drive pdfPageCache;
            try
            {
                pdfPageCache = pdfDocument.SortBookmark(fontDictionaryCache, nodeValues, deviceSite);
            }
            catch (ArgumentException ex6)
            {
                throw new Exception(TreeNodeService.ClearVector(507746), ex6);
            }
            TeltanexStream pdfPageContentStream;
            try
            {
                pdfPageContentStream = TeltanexStream.SelectEmulator(pdfPageCache, deviceSite);
            }
            catch (ArgumentException ex7)
            {
                throw new Exception(TreeNodeService.ClearVector(507809), ex7);
            }
            int sortLine = pdfPages.SortLine;
            pdfPageContentStream.RegisterDialog = sortLine;
            ConfigFactory pdfObjectWriteContext = new ConfigFactory(new ReferenceProvider(pdfPageContentStream, 0), deviceSite, nodeValues, outlineStore);
            ClientSet decoded = pdfObjectWriteContext;
            if (pdfPackage.activeOptions)
            {
                string text = outlineStore.IncreaseDevice(TreeNodeService.ClearVector(507900));
                if (text.Equals(TreeNodeService.ClearVector(138270)))
                {
                    try
                    {
                        RegistryContext pdfEncryptionContext = new RegistryContext(backingStore, pdfDocument, outlineStore);
                        ClientSet firstStage = pdfDocument.RemoveOutline(pdfObjectWriteContext, pdfEncryptionContext);
                        ClientSet secondStage = pdfDocument.TogglePage(firstStage, pdfEncryptionContext);
                        ClientSet thirdStage = pdfDocument.ViewPackage(secondStage, pdfEncryptionContext);
                        decoded = pdfDocument.FormatGroup(thirdStage, pdfEncryptionContext);
                    }
                    catch (Exception)
                    {
                        throw new Exception();
                    }
                }
            }
            ClientSet source = decoded;
            if (decoded == null)
            {
                source = pdfObjectWriteContext;
            }
            int componentCount = source.EnableDeployment;
            // rowStride is the number of bytes in one full image row. For a 640-pixel-wide image
            // with 3 components it is 1920, and the stream length becomes 1920 × height.
            int rowStride = source.HideBookmark * componentCount;
            output.SetLength((long)(rowStride * source.SearchClient));
            width = source.HideBookmark;
            height = source.SearchClient;
            // SelectServer(null) describes the tile grid: parentFilter serves as the number of
            // rows and activeOptions as the number of columns. tileIndex counts tiles in row-major
            // order and is the index passed to the per-tile queries.
            StubInfo tileGrid = source.SelectServer(null);
            int tileIndex = 0;
            for (int tileRow = 0; tileRow < tileGrid.parentFilter; tileRow++)
            {
                for (int tileColumn = 0; tileColumn < tileGrid.activeOptions; tileColumn++)
                {
                    // DisposeFile selects the tile at (column, row) before its size and origin are
                    // read. The queries that follow take tileIndex rather than coordinates.
                    source.DisposeFile(tileColumn, tileRow);
                    int tileHeight = source.FormatStub(tileIndex, 0);
                    int tileWidth = source.CloseWindow(tileIndex, 0);
                    // tileX and tileY are the tile's pixel origin in the output: a value for index
                    // 0 minus the ceiling of a quotient. The quotient is taken in float so it can
                    // round up. For example, 10 / 4f is 2.5, which ceils to 3.
                    int tileX = source.JoinDomain(0) - (int)Math.Ceiling(source.LoadControl / (float)source.ExitTextFile(0));
                    int tileY = source.CopyFunction(0) - (int)Math.Ceiling(source.RebuildView / (float)source.BatchBuildRegistry(0));
                    BuilderInvoker[] blocks = new BuilderInvoker[componentCount];
                    int[] levelShifts = new int[componentCount];
                    int[] maxValues = new int[componentCount];
                    int[] sampleShifts = new int[componentCount];
                    // levelShifts and maxValues come from OpenToolbox(0) for every component, and
                    // sampleShifts come from DeleteAction(0).
                    for (int c = 0; c < componentCount; c++)
                    {
                        blocks[c] = new BuilderInvoker();
                        // The minus binds tighter than the shift, so this is 1 << (depth - 1).
                        // Depth 8 gives a level shift of 128 and a maximum of 255. Depth 12 gives
                        // 2048 and 4095.
                        levelShifts[c] = 1 << source.OpenToolbox(0) - 1;
                        maxValues[c] = (1 << source.OpenToolbox(0)) - 1;
                        sampleShifts[c] = source.DeleteAction(0);
                    }
                    byte[] row = new byte[tileWidth * componentCount];
                    for (int y = 0; y < tileHeight; y++)
                    {
                        // For each output row y, every component's block is reset to describe a
                        // one-row strip of tileWidth samples at row y, and then CleanView fills
                        // it. Components are handled from last to first.
                        for (int c = componentCount - 1; c >= 0; c--)
                        {
                            blocks[c].activePropStore = 0;
                            blocks[c].userDataHeader = y;
                            blocks[c].pathSet = tileWidth;
                            blocks[c].versionPosition = 1;
                            source.CleanView(blocks[c], c);
                        }
                        int[] positions = new int[componentCount];
                        for (int c = componentCount - 1; c >= 0; c--)
                        {
                            // namesInstance marks where the row's samples begin in queryToken.
                            // positions starts at the last sample, so it stays aligned with x as
                            // both count down.
                            positions[c] = blocks[c].namesInstance + tileWidth - 1;
                        }
                        for (int x = tileWidth - 1; x >= 0; x--)
                        {
                            int[] samples = new int[componentCount];
                            for (int c = componentCount - 1; c >= 0; c--)
                            {
                                // Each sample is shifted right, level-shifted and clamped to
                                // 0..max. At depth 8 with shift 0, a raw -128 becomes 0 and a raw
                                // 127 becomes 255. A raw 200 becomes 328 and is clamped to 255.
                                samples[c] = (blocks[c].queryToken[positions[c]--] >> sampleShifts[c]) + levelShifts[c];
                                samples[c] = ((samples[c] < 0) ? 0 : ((samples[c] > maxValues[c]) ? maxValues[c] : samples[c]));
                                if (source.OpenToolbox(c) != 8)
                                {
                                    // Depths other than 8 are rescaled to 0..255 as value /
                                    // 2^depth × 255, rounded. At depth 12 the maximum 4095 gives
                                    // about 254.94, which rounds to 255. At depth 1 the value 1
                                    // gives 127.5, and Math.Round's default to-even rounding turns
                                    // that into 128.
                                    samples[c] = (int)Math.Round(samples[c] / Math.Pow(2.0, (double)source.OpenToolbox(c)) * 255.0);
                                }
                            }
                            int pixel = x * componentCount;
                            // Only 1, 3 and 4 components are copied. For any other count the row
                            // stays zero-filled but is still written.
                            switch (componentCount)
                            {
                                case 1:
                                    row[pixel] = (byte)samples[0];
                                    break;
                                case 3:
                                    row[pixel] = (byte)samples[0];
                                    row[pixel + 1] = (byte)samples[1];
                                    row[pixel + 2] = (byte)samples[2];
                                    break;
                                case 4:
                                    row[pixel] = (byte)samples[0];
                                    row[pixel + 1] = (byte)samples[1];
                                    row[pixel + 2] = (byte)samples[2];
                                    row[pixel + 3] = (byte)samples[3];
                                    break;
                            }
                        }
                        // Byte offset of this tile row in the output. Example: rowStride 1920,
                        // tileY 64, y 2, tileX 128 and 3 components give 66 × 1920 + 384 = 127104.
                        // A row that would run past the stream's length is skipped whole rather
                        // than cut short.
                        int position = (tileY + y) * rowStride + tileX * componentCount;
                        if (position + row.Length <= output.Length)
                        {
                            output.Position = (long)position;
                            output.Write(row, 0, row.Length);
                        }
                    }
                    tileIndex++;
                }
            }
            this.endTime = DateTime.Now;
        }

        /// <summary>
        /// Builds the default option table that every decode hands to its OutlineStack: 17
        /// key/value pairs, some with null values. The entry keyed by ClearVector(507900) pairs the
        /// same key and value that both decode methods later look up and compare.
        /// </summary>
        internal OutlineStack OrderMenuItem()
        {
            OutlineStack stackingStore = new OutlineStack();
            stackingStore.Add(TreeNodeService.ClearVector(507925), TreeNodeService.ClearVector(507940));
            stackingStore.Add(TreeNodeService.ClearVector(507945), TreeNodeService.ClearVector(507940));
            stackingStore.Add(TreeNodeService.ClearVector(507952), null);
            stackingStore.Add(TreeNodeService.ClearVector(507967), null);
            stackingStore.Add(TreeNodeService.ClearVector(508000), TreeNodeService.ClearVector(68062));
            stackingStore.Add(TreeNodeService.ClearVector(508007), TreeNodeService.ClearVector(508016));
            stackingStore.Add(TreeNodeService.ClearVector(508021), TreeNodeService.ClearVector(508016));
            stackingStore.Add(TreeNodeService.ClearVector(508034), TreeNodeService.ClearVector(507940));
            stackingStore.Add(TreeNodeService.ClearVector(508049), TreeNodeService.ClearVector(508016));
            stackingStore.Add(TreeNodeService.ClearVector(508066), TreeNodeService.ClearVector(508016));
            stackingStore.Add(TreeNodeService.ClearVector(508079), TreeNodeService.ClearVector(138270));
            stackingStore.Add(TreeNodeService.ClearVector(508096), TreeNodeService.ClearVector(508016));
            stackingStore.Add(TreeNodeService.ClearVector(508109), TreeNodeService.ClearVector(138270));
            stackingStore.Add(TreeNodeService.ClearVector(508122), TreeNodeService.ClearVector(507940));
            stackingStore.Add(TreeNodeService.ClearVector(508145), TreeNodeService.ClearVector(138270));
            stackingStore.Add(TreeNodeService.ClearVector(507900), TreeNodeService.ClearVector(138270));
            stackingStore.Add(TreeNodeService.ClearVector(508166), TreeNodeService.ClearVector(138270));
            return stackingStore;
        }
    }
}
