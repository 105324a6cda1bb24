/*
 * Decodes mesh vertices from a PDF shading stream. FindPlugin must succeed first: it reads the bit
 * widths and the Decode array and opens a bit reader on the decoded stream. After that,
 * CloneReference reads one flagged vertex and TestAction reads a run of unflagged vertices, all
 * sharing that reader's position. UncheckGroup reports when the data is used up.
 */
namespace MivaFen.Render.Mono
{
	class DomainToken
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private uint maxCoordinateValue;
		private uint maxComponentValue;
		private double xMin;
		private double xMax;
		private double yMin;
		private double yMax;
		private double[] componentMin;
		private double[] componentMax;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;

		internal DomainToken()
		{
		}

		internal bool UncheckGroup
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		internal bool FindPlugin(MivaFen.Rendering.Core.GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream stream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;

			if (stream == null)
			{
				return false;
			}

			this.bitsPerCoordinate = (int)((MivaFen.Core.Cos.PdfCosDictionary)stream).GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0d);
			this.bitsPerComponent = (int)((MivaFen.Core.Cos.PdfCosDictionary)stream).GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10d);
			this.bitsPerFlag = (int)((MivaFen.Core.Cos.PdfCosDictionary)stream).GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1d);

			// BitsPerCoordinate defaults to 0, so a stream without it is rejected here.
			if (this.bitsPerCoordinate == 0 || this.bitsPerComponent == 0)
			{
				return false;
			}

			componentCount = shading.ColorSpace.ColorComponentCount;

			// ReadColor decodes into an 8-slot buffer, so more components cannot be held.
			if (componentCount > 8)
			{
				return false;
			}

			// With functions, each vertex carries a single value that the functions later turn
			// into the colour.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}

			// In C# an int shift count is masked to 5 bits, so 1 << 32 would give 1; 32 bits
			// therefore takes -1, which casts to uint 0xFFFFFFFF. With 8 bits the maximum is 255.
			maxCoordinateValue = (uint)(this.bitsPerCoordinate == 32 ? -1 : (1 << this.bitsPerCoordinate) - 1);
			maxComponentValue = (1U << this.bitsPerComponent) - 1U;
			MivaFen.Core.Cos.PdfCosArray decode = ((MivaFen.Core.Cos.PdfCosDictionary)stream)[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;

			// The Decode array needs x and y ranges plus a min/max pair per component; RGB with no
			// functions needs 4 + 3 * 2 = 10 entries.
			if (decode == null || decode.Length != (4 + componentCount * 2))
			{
				return false;
			}

			xMin = decode.GetElementAsNumber(0);
			xMax = decode.GetElementAsNumber(1);
			yMin = decode.GetElementAsNumber(2);
			yMax = decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];

			for (int i = 0; (i < componentCount); i++)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}

			reader = new MivaFen.Core.BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return (reader.ReadBits(bitsPerFlag) & 3);
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// The raw value is scaled linearly into the Decode range: with 8 bits and x range 0 to
			// 100, raw 51 gives 20 and raw 255 gives 100.
			x = xMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (xMax - xMin) / maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(this.bitsPerCoordinate) * (yMax - yMin) / maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int colorComponentCount)
		{
			int i;
			double[] values = new double[8];

			for (i = 0; (i < componentCount); i++)
			{
				// Components use the same linear scaling, each with its own Decode pair.
				values[i] = componentMin[i] + reader.ReadBits(this.bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}

			byte[] rgb = new byte[3];

			if (functions.Length != 0)
			{
				// A single function maps the decoded value to all components; otherwise each
				// function yields one component.
				if (functions.Length == 1)
				{
					values = functions[0].Calculate(values);
				}
				else
				{
					double[] output = new double[functions.Length];

					for (i = 0; (i < functions.Length); i++)
					{
						output[i] = functions[i].Calculate(values)[0];
					}

					values = output;
				}
			}

			// ConvertToRgb yields bytes, and dividing by 255 puts each channel between 0 and 1.
			colorSpace.ConvertToRgb(values, 0, rgb, 0, colorComponentCount);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		/// <summary>
		/// Reads the flag, the position mapped through the matrix, then the colour, and byte-aligns
		/// so the next vertex starts on a fresh byte; returns the flag.
		/// </summary>
		internal int CloneReference(ActivatorHelper vertex, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.syncObjectHandle, ref vertex.firstNode);
			matrix.TransformPoint(ref vertex.syncObjectHandle, ref vertex.firstNode);
			ReadColor(ref vertex.nodeInstance, ref vertex.handlerID, ref vertex.nodeID, colorComponentCount);
			reader.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills vertices[start] to vertices[start + count - 1] without flags, and returns false as
		/// soon as the data runs out; earlier slots keep the values already read.
		/// </summary>
		internal bool TestAction(ActivatorHelper[] vertices, int start, int count, MivaFen.Graphics.PdfMatrix matrix, int colorComponentCount)
		{
			for (int i = start; i < (start + count); i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref vertices[i].syncObjectHandle, ref vertices[i].firstNode);
				matrix.TransformPoint(ref vertices[i].syncObjectHandle, ref vertices[i].firstNode);
				ReadColor(ref vertices[i].nodeInstance, ref vertices[i].handlerID, ref vertices[i].nodeID, colorComponentCount);
				reader.ByteAlign();
			}

			return true;
		}
	}
}
