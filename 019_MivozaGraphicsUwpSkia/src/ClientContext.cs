/*
 * Decodes vertex records of a stream-based mesh shading. SortImage must return true first: it
 * reads the bit widths and Decode ranges from the shading stream and opens the bit reader that
 * every later read shares. CleanServer then reads one flagged vertex, and BuildAction reads a run
 * of unflagged ones. Both scale raw bits through the Decode ranges, transform the point by the
 * given matrix, turn the color into RGB and byte-align before the next vertex.
 */
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ClientContext
	{
        int bpcoor, bpcomp, bpflag;
        int numcomps;

        /// <summary>
        /// maxval scales coordinate bits and max_coor scales component bits. Each is the largest
        /// raw value for its width, so a raw maximum lands on the top of its Decode range.
        /// </summary>
        uint maxval, max_coor;
        double x_min, x_max, y_min, y_max;

        double[] c_min, c_max;
        MivaFen.Graphics.PdfColorSpace colorSpace;
        MivaFen.PdfFunctions.PdfFunction[] funcs;
        MivaFen.Core.BitStreamReader str;

        internal ClientContext() { }  

        /// <summary>
        /// Reports whether the bit reader is exhausted; str is set only by a successful SortImage,
        /// so this must not be read before one.
        /// </summary>
        internal bool ReduceComponent
        {
            get
            {
                return str.NoMoreData;
            }
        }
      
        internal bool SortImage(GraphicShading av)
        {
            var stream = av.CosShading as PdfCosStream;

            if (stream == null)
            {
                return false;
            }

            bpcoor = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            bpcomp = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            bpflag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

            if (bpcoor == 0 || bpcomp == 0)
            {
                return false;
            }

            numcomps = av.ColorSpace.ColorComponentCount;

            if (numcomps > 8)
            {
                return false;
            }

            // With functions, each vertex carries a single value that the functions later expand
            // into color components.
            if (av.Functions.Length != 0)
            {
                numcomps = 1;
            }

            // At 32 bits the shift would not give the mask, so int -1 is used, which converts to
            // uint.MaxValue; 8 bits gives 255.
            maxval = (uint)((bpcoor == 32) ? -1 : (1 << bpcoor) - 1);
            max_coor = (1u << bpcomp) - 1;

            var decode = stream[PdfNames.Decode] as PdfCosArray;


            // Decode holds the x and y ranges, then a min/max pair per component; three components
            // need ten numbers.
            if (decode == null || decode.Length != 4 + numcomps * 2)
            {
                return false;
            }

            x_min = decode.GetElementAsNumber(0);
            x_max = decode.GetElementAsNumber(1);
            y_min = decode.GetElementAsNumber(2);
            y_max = decode.GetElementAsNumber(3);

            c_min = new double[numcomps];
            c_max = new double[numcomps];
            for (int i = 0; i < numcomps; i++)
            {
                c_min[i] = decode.GetElementAsNumber(i * 2 + 4);
                c_max[i] = decode.GetElementAsNumber(i * 2 + 5);
            }

            str = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
            str.Init();

            colorSpace = av.ColorSpace;
            funcs = av.Functions;
            return true;
        }

        /// <summary>
        /// Keeps only the low two bits of the flag, so the result is 0 to 3.
        /// </summary>
        private int UncheckAssembly()
        {
            return str.ReadBits(bpflag) & 3;
        }

        private void RebuildAssembly(ref double x, ref double y)
        {
            // Example: 16-bit coordinates with an x range of 0 to 612 map raw 32768 to 32768 * 612
            // / 65535, about 306.
            x = x_min + ((uint)str.ReadBits(bpcoor) * (x_max - x_min) / maxval);
            y = y_min + ((uint)str.ReadBits(bpcoor) * (y_max - y_min) / maxval);
        }

        private void ShowPlugin(ref double r, ref double g, ref double b, int n)
        {
            int i;
            double[] comps = new double[8];

            for (i = 0; i < numcomps; i++)
            {
                comps[i] = c_min[i] + (str.ReadBits(bpcomp) * (c_max[i] - c_min[i]) / max_coor);
            }

            byte[] pixel = new byte[3];
            if (funcs.Length != 0)
            {
                // A single function yields all components; an array of functions yields one each.
                if (funcs.Length == 1)
                {
                    comps = funcs[0].Calculate(comps);
                }
                else
                {
                    double[] input = comps;
                    comps = new double[funcs.Length];
                    for (i = 0; i < funcs.Length; i++)
                    {
                        comps[i] = funcs[i].Calculate(input)[0];
                    }
                }
            }
            // pixel receives RGB bytes from 0 to 255, which the lines below scale to 0 to 1.
            colorSpace.ConvertToRgb(comps, 0, pixel, 0, n);

            r = pixel[0] / 255d;
            g = pixel[1] / 255d;
            b = pixel[2] / 255d;
        }

        /// <summary>
        /// Reads one flag-prefixed vertex: the transformed point goes to positionX/positionY, and
        /// red, green and blue go to positionZ, height and width. Returns the flag.
        /// </summary>
        internal int CleanServer(ConfigManager patch, PdfMatrix matrix, int n)
        {
            int flag = UncheckAssembly();

            RebuildAssembly(ref patch.positionX, ref patch.positionY);

            matrix.TransformPoint(ref patch.positionX, ref patch.positionY);

            ShowPlugin(ref patch.positionZ, ref patch.height, ref patch.width, n);
            str.ByteAlign();
            return flag;

        }

        /// <summary>
        /// Fills patch[start] through patch[start+count-1] with unflagged vertices. Returns false
        /// when data runs out before a vertex, leaving the entries already read in place.
        /// </summary>
        internal bool BuildAction(ConfigManager[] patch, int start, int count, PdfMatrix matrix, int n)
        {

            for (int i = start; i < start + count; i++)
            {
                if (str.NoMoreData)
                {
                    return false;
                }

                RebuildAssembly(ref patch[i].positionX, ref patch[i].positionY);

                matrix.TransformPoint(ref patch[i].positionX, ref patch[i].positionY);

                ShowPlugin(ref patch[i].positionZ, ref patch[i].height, ref patch[i].width, n);
                str.ByteAlign();

            }
            return true;

        }
    }

 }
