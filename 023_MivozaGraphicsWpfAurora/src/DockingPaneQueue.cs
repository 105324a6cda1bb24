using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora;

internal class DockingPaneQueue
{
    private int lastPropStore;

    private int userDataSet;

    private int nextFilter;

    private int generatorID;

    private int variableLength;

    private int previousLog;

    private double categoryAvailable;

    private double firstUrl;

    private double sessionEnabled;

    private double logCollection;

    private double[] lineID;

    private double[] rootUri;

    private PdfColorSpace childCategory;

    private PdfFunction[] previousVersion;

    private BitStreamReader currentOptions;

    internal DockingPaneQueue()
    {
    }

    internal bool DisablePage => currentOptions.NoMoreData;

    internal bool ExitResource(GraphicShading lastPropStore)
    {
        PdfCosStream pdfCosStream = lastPropStore!.CosShading as PdfCosStream;
        if (pdfCosStream == null)
        {
            return false;
        }
        this.lastPropStore = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
        userDataSet = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
        nextFilter = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
        // A width of zero for coordinates or components leaves no data to scale, so the shading is
        // rejected.
        if (this.lastPropStore == 0 || userDataSet == 0)
        {
            return false;
        }
        generatorID = lastPropStore.ColorSpace.ColorComponentCount;
        // Colour values are gathered into an 8-slot buffer, so more than 8 components cannot be
        // read.
        if (generatorID > 8)
        {
            return false;
        }
        // When functions are present, each vertex carries a single parametric value rather than
        // one value per colour component.
        if (lastPropStore.Functions.Length != 0)
        {
            generatorID = 1;
        }
        // A 32-bit shift would wrap in C#, so the all-ones mask for 32 bits is written as -1
        // instead of being shifted.
        variableLength = ((this.lastPropStore == 32) ? (-1) : ((1 << this.lastPropStore) - 1));
        previousLog = (1 << userDataSet) - 1;
        // Decode needs two numbers for x, two for y, and a pair per colour component. With three
        // components that makes 10 entries. Any other length rejects the shading.
        if (!(pdfCosStream[PdfNames.Decode] is PdfCosArray pdfCosArray) || pdfCosArray.Length != 4 + generatorID * 2)
        {
            return false;
        }
        categoryAvailable = pdfCosArray.GetElementAsNumber(0);
        firstUrl = pdfCosArray.GetElementAsNumber(1);
        sessionEnabled = pdfCosArray.GetElementAsNumber(2);
        logCollection = pdfCosArray.GetElementAsNumber(3);
        lineID = new double[generatorID];
        rootUri = new double[generatorID];
        for (int i = 0; i < generatorID; i++)
        {
            lineID[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
            rootUri[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
        }
        currentOptions = new BitStreamReader(pdfCosStream.DecodedStream);
        currentOptions.Init();
        childCategory = lastPropStore.ColorSpace;
        previousVersion = lastPropStore.Functions;
        return true;
    }

    private int FreeContext()
    {
        // Only the low two bits of the flag are kept, which keeps the result in the range 0 to 3.
        return currentOptions.ReadBits(nextFilter) & 3;
    }

    private void ReduceBookmark(ref double lastPropStore, ref double userDataSet)
    {
        // Maps a raw coordinate code linearly into the Decode range: a code of 0 gives the first
        // bound and the all-ones code gives the second. With 8 bits, a code of 255 gives firstUrl
        // exactly.
        lastPropStore = categoryAvailable + (uint)currentOptions.ReadBits(this.lastPropStore) * (firstUrl - categoryAvailable) / (uint)variableLength;
        userDataSet = sessionEnabled + (uint)currentOptions.ReadBits(this.lastPropStore) * (logCollection - sessionEnabled) / (uint)variableLength;
    }

    private void ExitMethod(ref double lastPropStore, ref double userDataSet, ref double nextFilter, int generatorID)
    {
        int i;
        double[] array = new double[8];
        for (i = 0; i < this.generatorID; i++)
        {
            array[i] = lineID[i] + (double)currentOptions.ReadBits(this.userDataSet) * (rootUri[i] - lineID[i]) / (double)previousLog;
        }
        byte[] array2 = new byte[3];
        if (previousVersion.Length == 1)
        {
            array = previousVersion[0].Calculate(array);
        }
        else if (previousVersion.Length != 0)
        {
            // An array of functions gives one component value each.
            double[] input = array;
            array = new double[previousVersion.Length];
            for (i = 0; i < previousVersion.Length; i++)
            {
                array[i] = previousVersion[i].Calculate(input)[0];
            }
        }
        childCategory.ConvertToRgb(array, 0, array2, 0, generatorID);
        lastPropStore = (double)(int)array2[0] / 255.0;
        userDataSet = (double)(int)array2[1] / 255.0;
        nextFilter = (double)(int)array2[2] / 255.0;
    }

    internal int DisconnectIcon(DeploymentType lastPropStore, PdfMatrix userDataSet, int nextFilter)
    {
        int result = FreeContext();
        ReduceBookmark(ref lastPropStore.lastPropStore, ref lastPropStore.userDataSet);
        userDataSet.TransformPoint(ref lastPropStore.lastPropStore, ref lastPropStore.userDataSet);
        ExitMethod(ref lastPropStore.nextFilter, ref lastPropStore.generatorID, ref lastPropStore.variableLength, nextFilter);
        // Every vertex starts on a byte boundary, so leftover padding bits are skipped after each
        // one.
        currentOptions.ByteAlign();
        return result;
    }

    /// <summary>
    /// Fills a run of vertices that carry no edge flag, starting at the given index.
    /// </summary>
    internal bool ClearDirectory(DeploymentType[] lastPropStore, int userDataSet, int nextFilter, PdfMatrix generatorID, int variableLength)
    {
        for (int i = userDataSet; i < userDataSet + nextFilter; i++)
        {
            // Returns false as soon as the stream runs out. Vertices already filled in this call
            // keep their values.
            if (currentOptions.NoMoreData)
            {
                return false;
            }
            ReduceBookmark(ref lastPropStore[i].lastPropStore, ref lastPropStore[i].userDataSet);
            generatorID.TransformPoint(ref lastPropStore[i].lastPropStore, ref lastPropStore[i].userDataSet);
            ExitMethod(ref lastPropStore[i].nextFilter, ref lastPropStore[i].generatorID, ref lastPropStore[i].variableLength, variableLength);
            currentOptions.ByteAlign();
        }
        return true;
    }
}
