/*
 * Recognises a byte signature and reads raster rows from a stream into an
 * ActivatorServiceContextEditor image. managerInitialized binds a ProcessStackContextEditor to the
 * stream through DeviceServiceContextEditor, with GroupFactoryContextEditor receiving its
 * messages, runs the reader's managerInitialized step and hands the reader to SaveLine. SaveLine
 * picks the sample count, component count and color space from the reader's ab_ value. It builds
 * one component per channel using the subsampling and origin from the options. It then pulls lines
 * through lastPropStore and spreads each row into the component planes with converters looked up
 * in CommandManagerContextEditor's tables.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal static class DriveOptionsContextEditor
    {
        private const ushort MarkerLength = 8;

        /// <summary>
        /// Reference bytes for the signature check; built once in the static constructor and shared
        /// by every call.
        /// </summary>
        private static readonly byte[] signature;

        /// <summary>
        /// Positions not assigned here keep the default zero of a new byte array.
        /// </summary>
        static DriveOptionsContextEditor()
        {
            byte[] lineAvailable = new byte[PaneManagerContextEditor.SaveLine(2974342)];
            lineAvailable[PaneManagerContextEditor.SaveLine(2974346)] = (byte)PaneManagerContextEditor.SaveLine(2974350);
            lineAvailable[PaneManagerContextEditor.SaveLine(2974354)] = (byte)PaneManagerContextEditor.SaveLine(2974358);
            signature = lineAvailable;
        }

        /// <summary>
        /// Compares the input against signature over signature.Length bytes, delegating the
        /// comparison to ContextScopeContextEditor.OrderPartition.
        /// </summary>
        public static bool lineAvailable(byte[] lineAvailable)
        {
            return ContextScopeContextEditor.OrderPartition(lineAvailable, signature, signature.Length);
        }

        public static ActivatorServiceContextEditor managerInitialized(Stream lineAvailable,DialogTreeContextEditor managerInitialized)
        {
            // v_ is assigned before managerInitialized is called, so the reader is bound to the
            // stream before any of its steps run.
            ProcessStackContextEditor activeMessage = new ProcessStackContextEditor(new GroupFactoryContextEditor());
            activeMessage.v_ = new DeviceServiceContextEditor(activeMessage,lineAvailable);
            ConfigInfoContextEditor config = activeMessage.managerInitialized(PaneManagerContextEditor.SaveLine(2974150) != 0);
            return SaveLine(activeMessage,managerInitialized);
        }

        /// <summary>
        /// Turns an already started reader into an image; the DialogTreeContextEditor supplies the
        /// subsampling steps and the image origin.
        /// </summary>
        private static ActivatorServiceContextEditor SaveLine(ProcessStackContextEditor lineAvailable, DialogTreeContextEditor managerInitialized)
        {
            // Only three ab_ values are accepted; any other throws a J2kException before the
            // reader is used further.
            if ((int)lineAvailable.ab_ != PaneManagerContextEditor.SaveLine(2974154))
                if ((int)lineAvailable.ab_ != PaneManagerContextEditor.SaveLine(2974158) && (int)lineAvailable.ab_ != PaneManagerContextEditor.SaveLine(2974162))
                    throw new BitMiracle.Jpeg2k.J2kException(IconConverterContextEditor.NavigateXmlFile(794725));
            lineAvailable.categoryEnabled();
            // Defaults, replaced by the switch when ab_ minus the base value is 0, 1 or 3.
            ushort sampleCount = (ushort)PaneManagerContextEditor.SaveLine(2974166);
            int componentCount = PaneManagerContextEditor.SaveLine(2974170);
            DiskLoaderContextEditor colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2974174);
            switch ((int)lineAvailable.ab_ - PaneManagerContextEditor.SaveLine(2974178))
            {
                case 1:
                    sampleCount = (ushort)PaneManagerContextEditor.SaveLine(2974182);
                    colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2974186);
                    componentCount = PaneManagerContextEditor.SaveLine(2974190);
                    break;
                case 3:
                    sampleCount = (ushort)PaneManagerContextEditor.SaveLine(2974194);
                    colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2974198);
                    componentCount = PaneManagerContextEditor.SaveLine(2974202);
                    break;
                case 0:
                    sampleCount = (ushort)PaneManagerContextEditor.SaveLine(2974206);
                    colorSpace = (DiskLoaderContextEditor)PaneManagerContextEditor.SaveLine(2974210);
                    componentCount = PaneManagerContextEditor.SaveLine(2974214);
                    break;
            }
            // unpackRow is a fixed entry from aln, while storeRow is chosen from alm by
            // componentCount, so the store step matches the number of planes being filled.
            CommandManagerContextEditor.PaneLayoutContextEditor unpackRow = CommandManagerContextEditor.aln[PaneManagerContextEditor.SaveLine(2974218)];
            CommandManagerContextEditor.NetworkTableContextEditor storeRow =
                CommandManagerContextEditor.alm[componentCount];
            ControlManagerContextEditor[] components = new ControlManagerContextEditor[PaneManagerContextEditor.SaveLine(2974222)];
            int stepX = managerInitialized.SubsamplingDx;
            int stepY = managerInitialized.SubsamplingDy;
            int width = lineAvailable.keywordsLength;
            int remainingRows = lineAvailable.generatorSet;
            // Every component gets the same subsampling steps together with the reader's full
            // width and row count.
            for (int index = PaneManagerContextEditor.SaveLine(2974226); index < componentCount; index += PaneManagerContextEditor.SaveLine(2974238))
                components[index] = new ControlManagerContextEditor
                {
                    activeManager = (uint)PaneManagerContextEditor.SaveLine(2974230),
                    addressAvailable = (uint)PaneManagerContextEditor.SaveLine(2974234),
                    lineAvailable = (uint)stepX,
                    managerInitialized = (uint)stepY,
                    activeMessage = (uint)width,
                    lastPropStore = (uint)remainingRows
                };
            ActivatorServiceContextEditor image = new ActivatorServiceContextEditor((uint)componentCount, components, colorSpace);
            // The origin comes from the options; gi and gj are then computed from the origin, the
            // size and the subsampling step.
            image.gg = (uint)managerInitialized.ImageLeft;
            image.gh = (uint)managerInitialized.ImageTop;
            // With a zero origin the origin term drops out; otherwise the value is gg plus (width
            // minus a constant) times stepX plus a constant, and gj follows the same shape with
            // remainingRows, gh and stepY.
            image.gi = (image.gg == 0) ? (uint)((width - PaneManagerContextEditor.SaveLine(2974250)) * stepX + PaneManagerContextEditor.SaveLine(2974254)) : (uint)((int)image.gg + (width - PaneManagerContextEditor.SaveLine(2974242)) * stepX + PaneManagerContextEditor.SaveLine(2974246));
            image.gj = (image.gh == 0) ? (uint)((remainingRows - PaneManagerContextEditor.SaveLine(2974266)) * stepY + PaneManagerContextEditor.SaveLine(2974270)) : (uint)((int)image.gh + (remainingRows - PaneManagerContextEditor.SaveLine(2974258)) * stepY + PaneManagerContextEditor.SaveLine(2974262));
            int[][] planes = new int[PaneManagerContextEditor.SaveLine(2974274)][];
            // planes collects each component's categoryEnabled array, so storeRow can write all
            // channels by index in one call.
            for (int component = PaneManagerContextEditor.SaveLine(2974278); component < componentCount; component += PaneManagerContextEditor.SaveLine(2974282)) planes[component] = image.activeManager[component].categoryEnabled;
            // Only the last component receives this childAddress value.
            image.activeManager[componentCount - PaneManagerContextEditor.SaveLine(2974286)].childAddress = (ushort)PaneManagerContextEditor.SaveLine(2974290);
            // rowSize is the byte length of one reader line, keywordsLength times lastSyncObject;
            // the single buffer is reused for every read through the buffers wrapper.
            int rowSize = lineAvailable.keywordsLength * lineAvailable.lastSyncObject;
            byte[] buffer = new byte[rowSize];
            byte[][] buffers = new byte[PaneManagerContextEditor.SaveLine(2974294)][];
            buffers[PaneManagerContextEditor.SaveLine(2974298)] = buffer;
            bool prepared = lineAvailable.activeMessage();
            // rowBytes is derived from width and sampleCount by scaling, adding a constant and
            // integer division; the inner loop consumes input in steps of this size.
            uint rowBytes = (uint)(width * sampleCount * PaneManagerContextEditor.SaveLine(2974302) + PaneManagerContextEditor.SaveLine(2974306)) / (uint)PaneManagerContextEditor.SaveLine(2974310);
            // samples holds one unpacked row of width times sampleCount values.
            int[] samples = new int[width * sampleCount];
            // Stops once remainingRows falls to the limit or row reaches generatorSet;
            // remainingRows drops once per stored row, so it can end the loop before generatorSet
            // is reached.
            for (int offset = PaneManagerContextEditor.SaveLine(2974314), row = PaneManagerContextEditor.SaveLine(2974318); remainingRows > PaneManagerContextEditor.SaveLine(2974338) && row < lineAvailable.generatorSet; row += PaneManagerContextEditor.SaveLine(2974334))
            {
                // available is the count returned by lastPropStore times rowSize. Each pass
                // consumes rowBytes from it. Leftover bytes smaller than rowBytes are not carried
                // over, because the next read starts again from the initial position.
                for (uint position = (uint)PaneManagerContextEditor.SaveLine(2974322), available = (uint)(lineAvailable.lastPropStore(buffers, PaneManagerContextEditor.SaveLine(2974326)) * rowSize); available >= rowBytes; position += rowBytes, available -= rowBytes, remainingRows -= PaneManagerContextEditor.SaveLine(2974330))
                {
                    // Expands the packed row at position in buffer into width times sampleCount
                    // samples.
                    unpackRow(buffer, position, samples, (uint)(width * sampleCount));
                    // Scatters the samples into the planes starting at offset; offset then
                    // advances by one row width, so the planes fill row by row.
                    storeRow(samples, planes, offset, (uint)width);
                    offset += width;
                }
            }
            return image;
        }
    }
}
