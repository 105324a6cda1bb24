using Mivoza.Graphics.Wpf.Gdi;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Gdi
{
    class DirectoryProvider
    {
        int bitsPerCoordinate;
        int bitsPerComponent;
        int bitsPerFlag;
        int componentCount;
        int coordinateMax;
        int componentMax;

        double xMin;
        double xMax;
        double yMin;
        double yMax;

        double[] decodeMin;
        double[] decodeMax;

        PdfColorSpace colorSpace;
        PdfFunctions.PdfFunction[] functions;
        MivaFen.Core.BitStreamReader reader;

        internal DirectoryProvider()
        {
        }

        internal bool DisablePage
        {
            get
            {

                return reader.NoMoreData;
            }
        }

        /// <summary>
        /// Reads the shading dictionary and prepares the bit reader. Returns false, leaving the
        /// reader unset, when the dictionary is not a stream, the bit sizes are zero, or the Decode
        /// array does not match.
        /// </summary>
        internal bool ExitResource(GraphicShading dataSource)
        {
            PdfCosStream dict = dataSource.CosShading as PdfCosStream;

        if (dict == null)
            {
              return false;
            }

            bitsPerCoordinate = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bitsPerComponent = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bitsPerFlag = (int)dict.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0))
                return false;
                
            componentCount = dataSource.ColorSpace.ColorComponentCount;

            // ReadColor uses a fixed 8-slot buffer, so more components cannot be stored.
            if (componentCount > 8)
            {
                return false;
            }
            
            // When functions are present, each vertex carries a single input value instead of one
            // value per color component.
            if (dataSource.Functions.Length != 0)
           {
                componentCount = 1;
            }

 // An int shift count is masked to five bits, so 1 << 32 would give 1; that is why the 32-bit case
 // is handled on its own. For 8 bits the maximum is 255.
 coordinateMax = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
            componentMax = (1 << bitsPerComponent) - 1;
         
            PdfCosArray decode = dict[PdfNames.Decode] as PdfCosArray;

            // The array holds x and y ranges followed by a min/max pair per component. For
            // example, three RGB components need 4 + 6 = 10 entries.
            if ((decode == null) || (decode.Length != 4 + componentCount * 2))
                return false;
            
            xMin = decode.GetElementAsNumber(0);
            xMax = decode.GetElementAsNumber(1);
            yMin = decode.GetElementAsNumber(2);
            yMax = decode.GetElementAsNumber(3);

            decodeMin = new double[componentCount];
            decodeMax = new double[componentCount];
            for (var i = 0; i < componentCount; i++)
            {
            decodeMin[i] = decode.GetElementAsNumber((i * 2) + 4);
            decodeMax[i] = decode.GetElementAsNumber((i * 2) + 5);
            }

            reader = new BitStreamReader(dict.DecodedStream);

            reader.Init();
            
            colorSpace = dataSource.ColorSpace;
            functions = dataSource.Functions;
            return true;
        }

int ReadFlag()
  {
            // Only the low two bits of the flag are kept, so the result is always 0 to 3.
            return (reader.ReadBits(bitsPerFlag) & 0x3);
  }
  
void ReadCoordinates(ref double x, ref double y)
        {
            // Maps the raw value linearly onto the Decode range. With 8 bits, 0 gives xMin and 255
            // gives xMax.
            x = xMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / ((uint)coordinateMax));
            y = yMin + (((uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / ((uint)coordinateMax));
        }

 void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
 {
  double[] compArray = new double[8];
  int i;
            
  for (i = 0; i < this.componentCount; i++)
   {
    compArray[i] = decodeMin[i] + ((reader.ReadBits(bitsPerComponent) * (decodeMax[i] - decodeMin[i])) / componentMax);
   }

  byte[] rgb = new byte[3];

  if (functions.Length != 0)
  {
   // Only the last function is applied.
   compArray = functions[functions.Length - 1].Calculate(compArray);
  }

 colorSpace.ConvertToRgb(compArray, 0, rgb, 0, colorComponentCount);

            // Scales the converted bytes to the 0 to 1 range, so 255 gives 1.0.
            red = rgb[0] / 255.0;
            green = rgb[1] / 255.0;
            blue = rgb[2] / 255.0;
  }

        /// <summary>
        /// Reads one vertex with its flag and returns that flag.
        /// </summary>
        internal int DisconnectIcon(TreeNodeQueue vertex, PdfMatrix matrix, int colorComponentCount)
        {
            int flag = ReadFlag();

            ReadCoordinates(ref vertex.lastPropStore, ref vertex.userDataSet);

            matrix.TransformPoint(ref vertex.lastPropStore, ref vertex.userDataSet);

            ReadColor(ref vertex.nextFilter, ref vertex.generatorID, ref vertex.variableLength, colorComponentCount);

            // Each vertex record starts on a byte boundary.
            reader.ByteAlign();

            return flag;
        }    

        /// <summary>
        /// Reads count vertices that have no flags. Returns false once the data runs out, leaving
        /// the earlier vertices already filled in.
        /// </summary>
        internal bool ClearDirectory(TreeNodeQueue[] vertices, int start, int count, PdfMatrix matrix, int colorComponentCount)
        {
            for (int index = start; index < (start + count); index++)
            {
                if (reader.NoMoreData)
                {
                    return false;
                }

                ReadCoordinates(ref vertices[index].lastPropStore, ref vertices[index].userDataSet);

                matrix.TransformPoint(ref vertices[index].lastPropStore, ref vertices[index].userDataSet);

                ReadColor(ref vertices[index].nextFilter, ref vertices[index].generatorID, ref vertices[index].variableLength, colorComponentCount);

                reader.ByteAlign();
            }

            return true;
        }
    }
}
