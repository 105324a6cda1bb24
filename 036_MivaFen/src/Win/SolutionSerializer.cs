/*
 * Parses a segment header from a byte array and decodes the segment into a set of equal-width
 * IconConverter bitmaps. RegisterClient reads a 7-byte header into a ControlEventArgs and hands
 * the rest of the data to ConnectActivity. ConnectActivity decodes one wide bitmap, either through
 * AspectCollection.OpenRegistry or Drive.AllocatePartition. InsertMethod then slices that bitmap
 * into propStoreHeader + 1 pieces returned in a FunctionProvider. SelectSolution reads a
 * different, longer header layout, and the small classes at the end hold plain data.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Win
{
    /// <summary>
    /// Static helpers that share no state; each call works only on the DeviceTree, AspectService
    /// and byte arrays passed in.
    /// </summary>
    class SolutionSerializer
    {
        internal static FunctionProvider InsertMethod(DeviceTree lastFont, ControlEventArgs lastPath, IconConverter wrapperCount)
        {

            // The header stores the piece count minus one, so a stored 2 gives 3 pieces.
            uint handlerHandle = lastPath.propStoreHeader + 1; 
            uint previousNode = lastPath.lastPath; 
            uint wrapperMap = lastPath.wrapperCount; 

            FunctionProvider boundAssembly = new FunctionProvider();
            boundAssembly.lastPath = new IconConverter[handlerHandle];
            boundAssembly.lastFont   = (int)handlerHandle;
            boundAssembly.wrapperCount = (int)previousNode;
            boundAssembly.propStoreHeader = (int)wrapperMap;

            // Each piece is previousNode wide and wrapperMap high, so the wide bitmap holds the
            // pieces side by side.
            for (int propStore = 0; propStore < handlerHandle; ++propStore)
            {
                // The shift is negative, so piece n takes columns n*previousNode onward of the
                // source. With previousNode = 4, pieces 0, 1 and 2 start at offsets 0, -4 and -8.
                boundAssembly.lastPath[propStore] = IconConverter.SelectSolution(lastFont, (int)previousNode, (int)wrapperMap);

                int error = IconConverter.FindTemplate(lastFont,
                                                     boundAssembly.lastPath[propStore],
                                                     wrapperCount, -propStore * (int)previousNode,
                                                     0,
                                                     NetworkQueue.handlerHandle);
            }

            return boundAssembly;
        }

        internal static FunctionProvider ConnectActivity(DeviceTree lastFont, AspectService lastPath, ControlEventArgs wrapperCount, byte[] propStoreHeader, int handlerHandle,
                                    int wrapperMap, byte[] rootUrl)
        {
            MenuDesigner outline = new MenuDesigner(); 
            
            // The combined bitmap is as wide as all pieces together. For example, lastPath = 4
            // with propStoreHeader = 2 gives a width of 12, and wrapperCount is the height.
            IconConverter key = IconConverter.SelectSolution(lastFont, (int)wrapperCount.lastPath * ((int)wrapperCount.propStoreHeader + 1), (int)wrapperCount.wrapperCount);

            int error;

            outline.lastFont = wrapperCount.lastFont;
            outline.lastPath = wrapperCount.handlerHandle;
            outline.wrapperCount = false;
            outline.propStoreHeader = false;
            // The value is cast to byte, so a width of 3 is stored as 253, which is -3 as a signed
            // byte. The other seven entries are fixed.
            outline.handlerHandle[0] = (byte)(-(int)wrapperCount.lastPath);
            outline.handlerHandle[1] = 0;
            outline.handlerHandle[2] = 0xfd;
            outline.handlerHandle[3] = 0xff;
            outline.handlerHandle[4] = 2;
            outline.handlerHandle[5] = 0xfe;
            outline.handlerHandle[6] = 0xfe;
            outline.handlerHandle[7] = 0xfe;

            // The header flag picks the decoder. When it is set, the raw bytes go straight to
            // OpenRegistry and rootUrl is not used. When it is clear, the bytes are wrapped by
            // OutlineCollection.RegisterClient and decoded with the rootUrl buffer.
            if (wrapperCount.lastFont)
            {
                error = AspectCollection.OpenRegistry(lastFont,
                                                     lastPath,
                                                     outline,
                                                     propStoreHeader, handlerHandle,
                                                     wrapperMap,
                                                     key);
            }
            else
            {
                ActivatorToken host = OutlineCollection.RegisterClient(propStoreHeader, handlerHandle);

                error = Drive.AllocatePartition(lastFont,
                                                         lastPath,
                                                         outline,
                                                         host,
                                                         key,
                                                         rootUrl);
            }

            // Any nonzero decoder result stops the work before slicing, so the caller receives
            // null.
            if (error != 0)
            {
                return null;
            }

            return SolutionSerializer.InsertMethod(lastFont, wrapperCount, key);
        }

        internal static int RegisterClient(DeviceTree lastFont, AspectService lastPath, byte[] wrapperCount)
        {
            ControlEventArgs gifData = new ControlEventArgs();
            byte[] actBuffer = null;

            int xmp = 0;

            // Seven bytes are the whole fixed header: one flag byte, two single-byte fields and a
            // four-byte field at offset 3.
            if (lastPath.propStoreHeader < 7)
            {
                throw new OptionsAttribute(String.Format(ActivatorEditor.ConnectActivity(541394), lastPath.lastFont));
            }

            byte packedData1 = wrapperCount[0];

            // Bit 0 selects the decoder in ConnectActivity, and bits 1-2 give a value from 0 to 3
            // that sizes the buffer below.
            gifData.lastFont = (packedData1 & 0x1) != 0;
            gifData.handlerHandle = ((packedData1 & 0x6) >> 1);
            gifData.lastPath = wrapperCount[1];
            gifData.wrapperCount = wrapperCount[2];
            gifData.propStoreHeader = (uint)ActionFactory.ConnectActivity(wrapperCount, 3);

            // The check is done in ulong so that neither the piece count nor the combined width
            // (width × count) can overflow when later cast to int for array sizes and bitmap
            // dimensions.
            if ((ulong)gifData.propStoreHeader + 1 > int.MaxValue ||
                (ulong)gifData.lastPath * ((ulong)gifData.propStoreHeader + 1) > int.MaxValue)
            {
                throw new OptionsAttribute(String.Format(ActivatorEditor.ConnectActivity(541394), lastPath.lastFont));
            }

            xmp += 7;

            if (!gifData.lastFont)
            {
                // The buffer is only needed on the path where bit 0 is clear; otherwise it stays
                // null.
                actBuffer = new byte[Drive.InsertMethod(gifData.handlerHandle)];
            }

            // The decoder is given the data start (7) and the bytes left after the header.
            lastPath.rootUrl = ConnectActivity(lastFont, lastPath, gifData, wrapperCount, xmp,
                                              (int)(lastPath.propStoreHeader - xmp), actBuffer);

            // Returns 1 when decoding failed and 0 otherwise, and stores the FunctionProvider on
            // lastPath.rootUrl either way.
            return lastPath.rootUrl == null ? 1 : 0;
        }

        internal static int OrderDockingPane(DeviceTree lastFont, AspectService lastPath, PaneContext wrapperCount, byte[] propStoreHeader, int handlerHandle,
                                   int wrapperMap, IconConverter rootUrl, byte[] urlHandle)
        {
            return 0;
        }

        internal static int SelectSolution(DeviceTree lastFont, AspectService lastPath, byte[] wrapperCount, int propStoreHeader)
        {
            int xmp = propStoreHeader;

            MenuItemResolver xmf = new MenuItemResolver();
            PaneContext gifData = new PaneContext();

            IconConverter key = null;
            byte[] actBuffer = null;

            // These length checks compare the total data length, not the length counted from
            // propStoreHeader.
            if (lastPath.propStoreHeader < 17)
            {
                throw new OptionsAttribute(String.Format(ActivatorEditor.ConnectActivity(541394), lastPath.lastFont));
            }

            // FindComponent fills xmf from the 17 bytes at propStoreHeader, and xmf's first two
            // fields later size key.
            AspectService.FindComponent(xmf, wrapperCount, propStoreHeader);

            xmp += 17;

            if (lastPath.propStoreHeader < 18)
            {
                throw new OptionsAttribute(String.Format(ActivatorEditor.ConnectActivity(541394), lastPath.lastFont));
            }

            // Splits one flag byte. Bit 0 and bit 3 become booleans, bits 1-2 a value from 0 to 3,
            // bits 4-6 a NetworkQueue value from 0 to 7, and bit 7 a boolean.
            gifData.lastFont = wrapperCount[xmp];
            gifData.urlHandle = (gifData.lastFont & 0x1) != 0;
            gifData.previousNode = (gifData.lastFont & 0x6) >> 1;
            gifData.handlerInstance = ((gifData.lastFont & 0x08) >> 3) != 0;
            gifData.nameHandle = (NetworkQueue)((gifData.lastFont & 0x70) >> 4);
            gifData.pathSet = ((gifData.lastFont & 0x80) >> 7) != 0;

            xmp += 1;

            if (lastPath.propStoreHeader - xmp < 16)
            {
                throw new OptionsAttribute(String.Format(ActivatorEditor.ConnectActivity(541394), lastPath.lastFont));
            }

            // Four consecutive four-byte fields at offsets 0, 4, 8 and 12, which is why 16 bytes
            // are required first.
            gifData.lastPath = (uint)ActionFactory.ConnectActivity(wrapperCount, xmp);
            gifData.wrapperCount = (uint)ActionFactory.ConnectActivity(wrapperCount, xmp + 4);
            gifData.propStoreHeader = ActionFactory.ConnectActivity(wrapperCount, xmp + 8);
            gifData.handlerHandle = ActionFactory.ConnectActivity(wrapperCount, xmp + 12);

            xmp += 16;

            if (lastPath.propStoreHeader - xmp < 4)
            {
                throw new OptionsAttribute(String.Format(ActivatorEditor.ConnectActivity(541394), lastPath.lastFont));
            }

            // Two two-byte fields, which is why 4 bytes are required first.
            gifData.wrapperMap = (uint)ActionFactory.RegisterClient(wrapperCount, xmp);
            gifData.rootUrl = (uint)ActionFactory.RegisterClient(wrapperCount, xmp + 2);

            xmp += 4;


            if (!gifData.urlHandle)
            {
                actBuffer = new byte[Drive.InsertMethod(gifData.previousNode)];
            }

            key = IconConverter.SelectSolution(lastFont, xmf.lastFont, xmf.lastPath);

            // Passes the data offset past all headers (start + 38) and the remaining length.
            return OrderDockingPane(lastFont, lastPath, gifData, wrapperCount, xmp,
                                   (int)(lastPath.propStoreHeader - xmp), key, actBuffer);
        }
    }

    internal class XmlFileStream
    {
        internal uint lastFont;
        internal uint lastPath;
        internal int wrapperCount;
        internal int propStoreHeader;
        internal byte[] handlerHandle;
        /// <summary>
        /// The three constants are powers of two (1, 2, 4), so they can be combined as separate
        /// bits of one value.
        /// </summary>
        internal const int wrapperMap = 1;
        internal const int rootUrl = 2;
        internal const int urlHandle = 4;
    }

    internal class ConditionResolver
    {
        internal int lastFont;
        /// <summary>
        /// ConditionResolver and XmlFileTable refer to each other: a table holds an array of
        /// resolvers, and each resolver can point back to a table.
        /// </summary>
        internal XmlFileTable lastPath;
        internal byte wrapperCount;
        internal byte propStoreHeader;
        internal byte handlerHandle;
    }

    internal class XmlFileTable
    {
        internal int lastFont;
        internal ConditionResolver[] lastPath;
    }

    internal class PaneList
    {
        internal int lastFont;
        internal int lastPath;
        internal int wrapperCount;

        /// <summary>
        /// The parameterless constructor leaves all three fields at zero.
        /// </summary>
        internal PaneList()
        {
        }

        internal PaneList(int lastFont, int lastPath, int wrapperCount)
        {
            this.lastFont = lastFont;
            this.lastPath = lastPath;
            this.wrapperCount = wrapperCount;
        }
    }

    internal class FormManager
    {
        internal bool lastFont;
        internal int lastPath;
        internal List<PaneList> wrapperCount;

        /// <summary>
        /// This constructor leaves wrapperCount null, so code using it must assign the list before
        /// reading it.
        /// </summary>
        internal FormManager()
        {
        }

        internal FormManager(bool lastFont, int lastPath, PaneList[] wrapperCount)
        {
            this.lastFont = lastFont;
            this.lastPath = lastPath;
            // The list constructor copies the array's elements, so later changes to the array's
            // slots do not change the list. The PaneList objects themselves are still shared.
            this.wrapperCount = new List<PaneList>(wrapperCount);
        }
    }
}
