/*
 * Decodes a segment of a byte buffer into a row of equally sized ViewToken images. QuoteTeltanex
 * parses a seven-byte header into DirectorySettings, RemoveMethod decodes the following bytes into
 * one wide image using one of two decoders chosen by a header flag, and ClonePlugin cuts that
 * image into equal-width pieces. The result is stored on the MemoryConverter passed in. LoadDisk
 * parses a longer fixed layout the same way, checking the length before each group of reads.
 */
namespace MivaFen.Wpf
{
    internal class DomainSettings
    {
        public DomainSettings()
        {
        }

        /// <summary>
        /// Builds timerCount+1 pieces, each firstCancel wide and logLength high; piece i is copied
        /// from the source shifted left by i widths. Example: width 8 and count field 3 give four
        /// pieces, and piece 2 is taken from offset -16.
        /// </summary>
        internal static ServerInfo ClonePlugin(AddinHelper firstCancel, DirectorySettings logLength, ViewToken timerCount)
        {
            // The +1 means a stored zero still yields one piece.
            uint num = logLength.timerCount + 1;
            uint num2 = logLength.firstCancel;
            uint num3 = logLength.logLength;
            ServerInfo obj = new ServerInfo();
            obj.firstCancel = new ViewToken[num];
            obj.activeColor = (int)num;
            obj.logLength = (int)num2;
            obj.timerCount = (int)num3;
            for (int i = 0; i < num; i++)
            {
                obj.firstCancel[i] = ViewToken.LoadDisk(firstCancel, (int)num2, (int)num3);
                ViewToken.CloneCondition(firstCancel, obj.firstCancel[i], timerCount, -i * (int)num2, 0, NodeType.wrapperInstance);
            }

            return obj;
        }

        /// <summary>
        /// Decodes activeName bytes starting at windowHeader into a single image wide enough to
        /// hold every piece side by side, then splits it with ClonePlugin.
        /// </summary>
        internal static ServerInfo RemoveMethod(AddinHelper firstCancel, MemoryConverter logLength, DirectorySettings timerCount, byte[] wrapperInstance, int windowHeader, int activeName, byte[] pathToken)
        {
            DiskStack diskStack = new DiskStack();
            // Example: width 8 and count field 3 give a 32-wide image.
            ViewToken directionToken = ViewToken.LoadDisk(firstCancel, (int)timerCount.firstCancel * (int)(timerCount.timerCount + 1), (int)timerCount.logLength);
            diskStack.activeColor = timerCount.activeColor;
            diskStack.firstCancel = timerCount.wrapperInstance;
            diskStack.logLength = false;
            diskStack.timerCount = false;
            // The first byte of this eight-byte table is the piece width, which always fits
            // because it was read from a single header byte; the other seven bytes are fixed.
            diskStack.wrapperInstance[0] = (byte)timerCount.firstCancel;
            diskStack.wrapperInstance[1] = 0;
            diskStack.wrapperInstance[2] = 253;
            diskStack.wrapperInstance[3] = byte.MaxValue;
            diskStack.wrapperInstance[4] = 2;
            diskStack.wrapperInstance[5] = 254;
            diskStack.wrapperInstance[6] = 254;
            diskStack.wrapperInstance[7] = 254;
            // Flag set: ProcessResolver.FreeQueue decodes the raw bytes. Flag clear: the bytes are
            // wrapped in an ActivatorManager and decoded by ContextType.DisableStore, with
            // pathToken as its scratch array.
            if (timerCount.activeColor)
            {
                int num = ProcessResolver.FreeQueue(firstCancel, logLength, diskStack, wrapperInstance, windowHeader, activeName, directionToken);
            }
            else
            {
                ActivatorManager plugWorker = ConditionOptions.QuoteTeltanex(wrapperInstance, windowHeader);
                int num2 = ContextType.DisableStore(firstCancel, logLength, diskStack, plugWorker, directionToken, pathToken);
            }

            return ClonePlugin(firstCancel, timerCount, directionToken);
        }

        /// <summary>
        /// Returns 0 when an image was produced and 1 when none was; throws TemplateProvider if the
        /// declared length is under seven bytes.
        /// </summary>
        internal static int QuoteTeltanex(AddinHelper firstCancel, MemoryConverter logLength, byte[] timerCount)
        {
            DirectorySettings directorySettings = new DirectorySettings();
            byte[] array = null;
            int num = 0;
            if (logLength.timerCount < 7)
            {
                throw new TemplateProvider(string.Format(VectorSite.RemoveMethod(506741), logLength.activeColor));
            }

            // Bit 0 selects the decoder, and bits 1-2 give a selector from 0 to 3. Example: 0x05
            // gives true and 2.
            byte b = timerCount[0];
            directorySettings.activeColor = (b & 1) != 0;
            directorySettings.wrapperInstance = (b & 6) >> 1;
            directorySettings.firstCancel = timerCount[1];
            directorySettings.logLength = timerCount[2];
            // Bytes 3 to 6 hold the count field, completing the seven-byte header.
            directorySettings.timerCount = (uint)EditorService.RemoveMethod(timerCount, 3);
            num += 7;
            // The scratch array is sized and created only for the ContextType path; otherwise it
            // stays null.
            if (!directorySettings.activeColor)
            {
                array = new byte[ContextType.ClonePlugin(directorySettings.wrapperInstance)];
            }

            // Data begins right after the header and runs for the declared length minus seven.
            logLength.activeName = RemoveMethod(firstCancel, logLength, directorySettings, timerCount, num, (int)((long)logLength.timerCount - num), array);

            if (logLength.activeName == null)
            {
                return 1;
            }

            return 0;
        }

        internal static int FreeBuilder(AddinHelper firstCancel, MemoryConverter logLength, VectorFactory timerCount, byte[] wrapperInstance, int windowHeader, int activeName, ViewToken pathToken, byte[] firstCaption)
        {
            return 0;
        }

        /// <summary>
        /// Reads a 17-byte block into PaneCollection, one flags byte, four four-byte values and two
        /// two-byte values, then passes an image sized from PaneCollection and the remaining length
        /// to FreeBuilder.
        /// </summary>
        internal static int LoadDisk(AddinHelper firstCancel, MemoryConverter logLength, byte[] timerCount, int wrapperInstance)
        {
            int num = wrapperInstance;
            PaneCollection paneCollection = new PaneCollection();
            VectorFactory vectorFactory = new VectorFactory();
            ViewToken viewToken = null;
            byte[] array = null;
            if (logLength.timerCount < 17)
            {
                throw new TemplateProvider(string.Format(VectorSite.RemoveMethod(506741), logLength.activeColor));
            }

            MemoryConverter.ClearLine(paneCollection, timerCount, wrapperInstance);
            num += 17;
            if (logLength.timerCount < 18)
            {
                throw new TemplateProvider(string.Format(VectorSite.RemoveMethod(506741), logLength.activeColor));
            }

            // Bit 0 pathToken, bits 1-2 firstCaption, bit 3 managerToken, bits 4-6 rootFont, bit 7
            // messageToken. Example: 0x19 sets pathToken and managerToken, firstCaption 0,
            // rootFont 1.
            vectorFactory.activeColor = timerCount[num];
            vectorFactory.pathToken = (vectorFactory.activeColor & 1) != 0;
            vectorFactory.firstCaption = (vectorFactory.activeColor & 6) >> 1;
            vectorFactory.managerToken = (vectorFactory.activeColor & 8) >> 3 != 0;
            vectorFactory.rootFont = (NodeType)((vectorFactory.activeColor & 112) >> 4);
            vectorFactory.messageToken = (vectorFactory.activeColor & 0x80) >> 7 != 0;
            num++;
            if ((long)logLength.timerCount - num < 16)
            {
                throw new TemplateProvider(string.Format(VectorSite.RemoveMethod(506741), logLength.activeColor));
            }

            vectorFactory.firstCancel = (uint)EditorService.RemoveMethod(timerCount, num);
            vectorFactory.logLength = (uint)EditorService.RemoveMethod(timerCount, num + 4);
            vectorFactory.timerCount = EditorService.RemoveMethod(timerCount, num + 8);
            vectorFactory.wrapperInstance = EditorService.RemoveMethod(timerCount, num + 12);
            num += 16;
            if ((long)logLength.timerCount - num < 4)
            {
                throw new TemplateProvider(string.Format(VectorSite.RemoveMethod(506741), logLength.activeColor));
            }

            vectorFactory.windowHeader = (uint)EditorService.QuoteTeltanex(timerCount, num);
            vectorFactory.activeName = (uint)EditorService.QuoteTeltanex(timerCount, num + 2);
            num += 4;
            if (!vectorFactory.pathToken)
            {
                array = new byte[ContextType.ClonePlugin(vectorFactory.firstCaption)];
            }

            viewToken = ViewToken.LoadDisk(firstCancel, paneCollection.activeColor, paneCollection.firstCancel);
            return FreeBuilder(firstCancel, logLength, vectorFactory, timerCount, num, (int)((long)logLength.timerCount - num), viewToken, array);
        }
    }
}
