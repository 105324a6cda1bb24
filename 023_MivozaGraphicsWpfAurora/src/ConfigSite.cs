using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ConfigSite
    {
        private int queryToken;
        private int dataInitialized;
        private int currentNames;
        private int nextTimer;
        private int activeValues;
        private int parentNames;
        private double queryCount;
        private double managerEnabled;
        private double filterLength;
        private double handlerMap;
        private double[] lastSession;
        private double[] rootOptions;
        private PdfColorSpace rootOutput;
        private PdfFunction[] firstTimer;
        private BitStreamReader reasonSet;

        internal ConfigSite()
        {
        }

        internal bool ConnectFile
        {
            get
            {
                return reasonSet.NoMoreData;
            }
        }

        internal bool DisconnectAspect(GraphicShading queryToken)
        {
            var attachFile = queryToken.CosShading as PdfCosStream;
            if (attachFile == null)
            {
                return false;
            }

            // Missing bit sizes fall back to 0, 10 and 1; a zero coordinate or component size
            // rejects the shading.
            this.queryToken = (int)attachFile.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            dataInitialized = (int)attachFile.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            currentNames = (int)attachFile.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (this.queryToken == 0 || dataInitialized == 0)
            {
                return false;
            }

            nextTimer = queryToken.ColorSpace.ColorComponentCount;
            // The per-vertex buffer in RegisterPackage holds at most 8 values.
            if (nextTimer > 8)
            {
                return false;
            }

            // convert to 1 component using function
            if (queryToken.Functions.Length != 0)
            {
                nextTimer = 1;
            }

            // At 32 bits, 1 << 32 would wrap to 1 << 0 in C#, so the all-ones value is written as
            // -1 instead; the coordinate decode reads it as unsigned, 2^32 - 1.
            activeValues = this.queryToken == 32 ? -1 : (1 << this.queryToken) - 1;
            parentNames = (1 << dataInitialized) - 1;

            var decode = attachFile[PdfNames.Decode] as PdfCosArray;
            // Decode holds x min/max, y min/max, then one min/max pair per colour value, so 2
            // colour values need exactly 8 entries.
            if (decode == null || decode.Length != 4 + nextTimer * 2)
            {
                return false;
            }

            queryCount = decode.GetElementAsNumber(0);
            managerEnabled = decode.GetElementAsNumber(1);
            filterLength = decode.GetElementAsNumber(2);
            handlerMap = decode.GetElementAsNumber(3);

            lastSession = new double[nextTimer];
            rootOptions = new double[nextTimer];

            for (int childNames = 0; childNames < nextTimer; childNames++)
            {
                lastSession[childNames] = decode.GetElementAsNumber(childNames * 2 + 4);
                rootOptions[childNames] = decode.GetElementAsNumber(childNames * 2 + 5);
            }

            reasonSet = new BitStreamReader(attachFile.DecodedStream);
            reasonSet.Init();

            rootOutput = queryToken.ColorSpace;
            firstTimer = queryToken.Functions;
            return true;
        }

        private int AttachQueue()
        {
            // Flags are 0 to 3, so higher bits of a wider flag field are dropped.
            return reasonSet.ReadBits(currentNames) & 3;
        }

        private void EditAssistant(ref double queryToken, ref double dataInitialized)
        {
            // Coordinates are scaled into the Decode x and y ranges using the full range of the
            // coordinate bit width.
            queryToken = queryCount + (uint)reasonSet.ReadBits(this.queryToken) * (managerEnabled - queryCount) / (uint)activeValues;
            dataInitialized = filterLength + (uint)reasonSet.ReadBits(this.queryToken) * (handlerMap - filterLength) / (uint)activeValues;
        }

        private void RegisterPackage(ref double queryToken, ref double dataInitialized, ref double currentNames, int nextTimer)
        {
            int lastPackage;
            double[] values = new double[8];

            for (lastPackage = 0; lastPackage < this.nextTimer; lastPackage++)
            {
                // Maps the raw integer linearly onto [min, max]; with 8 bits, raw 255 gives max
                // and raw 0 gives min.
                values[lastPackage] = lastSession[lastPackage] + reasonSet.ReadBits(this.dataInitialized) * (rootOptions[lastPackage] - lastSession[lastPackage]) / parentNames;
            }

            byte[] rgb = new byte[3];

            // One function gives all values; an array gives one function per colour component.
            if (firstTimer.Length == 1)
            {
                values = firstTimer[0].Calculate(values);
            }
            else if (firstTimer.Length != 0)
            {
                double[] input = values;
                values = new double[8];
                for (lastPackage = 0; lastPackage < firstTimer.Length; lastPackage++)
                {
                    values[lastPackage] = firstTimer[lastPackage].Calculate(input)[0];
                }
            }

            rootOutput.ConvertToRgb(values, 0, rgb, 0, nextTimer);
            queryToken = rgb[0] / 255d;
            dataInitialized = rgb[1] / 255d;
            currentNames = rgb[2] / 255d;
        }

        internal int NavigateIcon(MeshVertex queryToken, PdfMatrix dataInitialized, int currentNames)
        {
            // The flag is read before the coordinates because that is the order within each
            // vertex.
            int bufferData = AttachQueue();
            EditAssistant(ref queryToken.X, ref queryToken.Y);
            // Positions are moved into device space before the colour is read; the colour reads do
            // not depend on them.
            dataInitialized.TransformPoint(ref queryToken.X, ref queryToken.Y);
            RegisterPackage(ref queryToken.Red, ref queryToken.Green, ref queryToken.Blue, currentNames);
            // Each vertex starts on a byte boundary, so leftover bits are skipped after every
            // vertex.
            reasonSet.ByteAlign();

            return bufferData;
        }

        internal bool RemoveDevice(MeshVertex[] queryToken, int dataInitialized, int currentNames, PdfMatrix nextTimer, int activeValues)
        {
            // Fills the given number of vertices starting at the given index, and stops with false
            // as soon as the data runs out, leaving the remaining entries unchanged.
            for (int lastPackage = dataInitialized; lastPackage < dataInitialized + currentNames; lastPackage++)
            {
                if (reasonSet.NoMoreData)
                {
                    return false;
                }

                EditAssistant(ref queryToken[lastPackage].X, ref queryToken[lastPackage].Y);
                nextTimer.TransformPoint(ref queryToken[lastPackage].X, ref queryToken[lastPackage].Y);
                RegisterPackage(ref queryToken[lastPackage].Red, ref queryToken[lastPackage].Green, ref queryToken[lastPackage].Blue, activeValues);
                reasonSet.ByteAlign();
            }
            return true;
        }
    }
}
