/*
 * Decodes the packed vertex data of a stream-based mesh shading. IncreaseGroup reads the bit
 * widths and the Decode array from the shading's stream dictionary and opens a bit reader over the
 * decoded data. RegisterResource then reads one flagged vertex, and TestIcon reads a run of
 * unflagged vertices. Each vertex's coordinates are scaled into the Decode range and mapped
 * through the given matrix. Its color components are scaled, passed through the shading functions
 * if there are any, and converted to RGB in the 0–1 range. IncreaseGroup must return true before
 * any other member is used, since it creates the reader that SaveProject reports on.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ToolbarFactory
	{
		#region Constructors and Destructors
		internal ToolbarFactory()
		{
			m_BitsPerCoordinate = 0;
			m_BitsPerComponent = 0;
			m_BitsPerFlag = 0;
		}
		#endregion

		#region Internal Properties
		internal bool SaveProject
		{
			get
			{
				return m_StreamReader.NoMoreData;
			}
		}
		#endregion

		#region Internal Methods
		internal bool IncreaseGroup(GraphicShading shading)
		{
			if (shading.CosShading as PdfCosStream == null)
			{
				return false;
			}

            // A missing BitsPerCoordinate yields 0, which rejects the shading below, while a
            // missing BitsPerComponent or BitsPerFlag falls back to 10 or 1.
            this.m_BitsPerCoordinate = (int)(shading.CosShading as PdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
            this.m_BitsPerComponent = (int)(shading.CosShading as PdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
            this.m_BitsPerFlag = (int)(shading.CosShading as PdfCosStream).GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (this.m_BitsPerCoordinate == 0 || this.m_BitsPerComponent == 0)
			{
				return false;
			}

            this.m_ColorComponent = shading.ColorSpace.ColorComponentCount;

			if (this.m_ColorComponent > 8)
			{
				return false;
			}

			// With functions, each vertex carries a single parametric value, so the Decode array
			// holds just one color range.
			if (shading.Functions.Length != 0)
			{
                this.m_ColorComponent = 1;
			}

            // A 32-bit shift would wrap, so -1 is used instead; cast to uint in ReadCoordinates it
            // becomes 4294967295, the 32-bit maximum. For example, 8 bits gives 255.
            this.m_MaxCoordinateValue = this.m_BitsPerCoordinate == 32 ? -1 : (1 << this.m_BitsPerCoordinate) - 1;

            this.m_MaxComponentValue = (1 << this.m_BitsPerComponent) - 1;

			//Takes Decode.
            PdfCosArray decodeArr = (shading.CosShading as PdfCosStream)[PdfNames.Decode] as PdfCosArray;

            if (decodeArr == null)
            {
                return false;
            }

            // Decode holds the x and y ranges followed by a min/max pair per color component, so 3
            // components need 10 entries.
            if (decodeArr.Length != 4 + this.m_ColorComponent * 2)
			{
				return false;
			}

            this.m_MinX = decodeArr.GetElementAsNumber(0);

            this.m_MaxX = decodeArr.GetElementAsNumber(1);
            
            this.m_MinY = decodeArr.GetElementAsNumber(2);

            this.m_MaxY = decodeArr.GetElementAsNumber(3);

            this.m_Min = new double[this.m_ColorComponent];

            this.m_Max = new double[this.m_ColorComponent];

            for (int i = 0; i < this.m_ColorComponent; i++)
			{
                this.m_Min[i] = decodeArr.GetElementAsNumber(i * 2 + 4);
                this.m_Max[i] = decodeArr.GetElementAsNumber(i * 2 + 5);
			}

            this.m_StreamReader = new Core.BitStreamReader((shading.CosShading as PdfCosStream).DecodedStream);
            this.m_StreamReader.Init();

            this.m_ColorSpace = shading.ColorSpace;

            this.m_Functions = shading.Functions;

			return true;
		}

		internal int RegisterResource(ViewCollection vertex, PdfMatrix matrix, int conversionFlags)
		{
			// Fields are read in stream order: flag, then x and y, then the color components.
			int flag = this.ReadFlag();

            this.ReadCoordinates(ref vertex.x, ref vertex.y);

            matrix.TransformPoint(ref vertex.x, ref vertex.y);

			this.ReadColor(ref vertex.r, ref vertex.g, ref vertex.b, conversionFlags);

            // Each vertex starts on a byte boundary, so any leftover bits are skipped.
            this.m_StreamReader.ByteAlign();

			return flag;
		}

        /// <summary>
        /// Fills vertices[start] through vertices[start + count - 1] without reading flags. It
        /// returns false if the data runs out before the run is complete, and entries read before
        /// that stay filled.
        /// </summary>
        internal bool TestIcon(ViewCollection[] vertices, int start, int count, PdfMatrix matrix, int conversionFlags)
		{
            for (int i = start; i < start + count; i++)
			{
                if (this.m_StreamReader.NoMoreData)
				{
					return false;
				}

                this.ReadCoordinates(ref vertices[i].x, ref vertices[i].y);
                matrix.TransformPoint(ref vertices[i].x, ref vertices[i].y);

                this.ReadColor(ref vertices[i].r, ref vertices[i].g, ref vertices[i].b, conversionFlags);

                this.m_StreamReader.ByteAlign();
			}

			return true;
		}
		#endregion

		#region Private Methods
		private int ReadFlag()
		{
			// Only the low two bits carry the flag, so the result is 0 to 3.
			return this.m_StreamReader.ReadBits(this.m_BitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
            // Linear map from the raw integer to the Decode range: with 8 bits and a Decode range
            // of 0 to 100, raw 255 gives 100 and raw 0 gives MinX.
            x = this.m_MinX + (uint)this.m_StreamReader.ReadBits(this.m_BitsPerCoordinate) * (this.m_MaxX - this.m_MinX) / (uint)this.m_MaxCoordinateValue;
            
            y = this.m_MinY + (uint)this.m_StreamReader.ReadBits(this.m_BitsPerCoordinate) * (this.m_MaxY - this.m_MinY) / (uint)this.m_MaxCoordinateValue;
		}
          
        private void ReadColor(ref double r, ref double g, ref double b, int conversionFlags)
        {
            int i;
            // Sized for the at most eight components that IncreaseGroup allows.
            double[] c = new double[8];
            for (i = 0; i < this.m_ColorComponent; i++)
            {
                c[i] = this.m_Min[i] + this.m_StreamReader.ReadBits(this.m_BitsPerComponent) * (this.m_Max[i] - this.m_Min[i]) / this.m_MaxComponentValue;
            }

            byte[] values = new byte[3];
            if (this.m_Functions.Length != 0)
            {
                // A single function yields all components; several functions yield one component each.
                if (this.m_Functions.Length == 1)
                {
                    c = this.m_Functions[0].Calculate(c);
                }
                else
                {
                    double[] outputs = new double[this.m_Functions.Length];
                    for (i = 0; i < this.m_Functions.Length; i++)
                    {
                        // Only the first output of each function is kept.
                        outputs[i] = this.m_Functions[i].Calculate(c)[0];
                    }
                    c = outputs;
                }
            }

            // ConvertToRgb writes byte values, which are scaled to 0–1 below.
            this.m_ColorSpace.ConvertToRgb(c, 0, values, 0, conversionFlags);

            r = values[0] / 255.0;
            g = values[1] / 255.0;
            b = values[2] / 255.0;
        }
        #endregion

        #region Fields
        private int m_BitsPerCoordinate;

        private int m_BitsPerComponent;

        private int m_BitsPerFlag;

        private int m_MaxCoordinateValue;

        private int m_MaxComponentValue;

        private int m_ColorComponent;

        private double m_MinX;

        private double m_MaxX;

        private double m_MinY;

        private double m_MaxY;

        private double[] m_Min;

        private double[] m_Max;

        private PdfColorSpace m_ColorSpace;

        private PdfFunction[] m_Functions;

        private BitStreamReader m_StreamReader;
        #endregion
	}
}
