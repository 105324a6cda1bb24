/*
 * Decodes vertex records from a PDF mesh shading stream into ActionSite values. DeployImage must
 * succeed first: it reads the bit widths and Decode ranges, then opens a bit reader on the decoded
 * stream that the other members share. ProcessNetwork reads one vertex that is preceded by a flag
 * and returns that flag. ConnectPage fills a run of vertices that have no flags. DeploySelection
 * reports when the shared reader has run out of data.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class ControlStack
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinateValue;
		private int maxComponentValue;
		private double minX;
		private double maxX;
		private double minY;
		private double maxY;
		private double[] minComponents;
		private double[] maxComponents;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private PdfFunction[] functions;
		private BitStreamReader reader;

    internal ControlStack()
    {
    }
    internal bool DeploySelection
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		internal bool DeployImage(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			// A zero width for coordinates or components cannot be decoded, so setup fails.
			if ((bitsPerCoordinate == 0) || (bitsPerComponent == 0))
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor uses a fixed buffer of eight components, so any larger colour space is
			// rejected.
			if (componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries a single parametric value instead of
			// a full colour, so only one Decode pair is expected.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// In C#, 1 << 32 shifts by 0 and yields 1, so a width of 32 uses -1 instead. ReadPoint
			// casts that -1 to uint 4294967295. A width of 8 gives 255.
			maxCoordinateValue = ((bitsPerCoordinate != 32) ? ((1 << bitsPerCoordinate) - 1) : -1);
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Four coordinate bounds plus a min/max pair per component, e.g. RGB without functions
			// needs 4 + 3 * 2 = 10 entries.
			if ((decode == null) || (decode.Length != 4 + (componentCount * 2)))
			{
				return false;
			}
			minX = decode.GetElementAsNumber(0);
			maxX = decode.GetElementAsNumber(1);
			minY = decode.GetElementAsNumber(2);
			maxY = decode.GetElementAsNumber(3);
			minComponents = new double[componentCount];
			maxComponents = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				minComponents[i] = decode.GetElementAsNumber(i * 2 + 4);
				maxComponents[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return (reader.ReadBits(bitsPerFlag) & 0x03);
		}

		private void ReadPoint(ref double x, ref double y)
		{
			// The raw value is scaled linearly into the Decode range, e.g. 8-bit raw 128 with
			// range 0..510 gives 0 + 128 * 510 / 255 = 256. The uint casts keep 32-bit reads
			// non-negative.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinateValue;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int count)
		{
			int i;
			double[] components = new double[8];
			for (i = 0; i < componentCount; i++)
			{
				components[i] = minComponents[i] + reader.ReadBits(bitsPerComponent) * (maxComponents[i] - minComponents[i]) / maxComponentValue;
			}
			byte[] rgb = new byte[3];
			// A single function maps the parametric value to every colour component at once.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				double[] input = components;
				components = new double[functions.Length];
				for (i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}
			// The RGB bytes 0..255 are scaled to 0..1 for the vertex.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, count);
			red = rgb[0] / 255.0;
			green = rgb[1] / 255.0;
			blue = rgb[2] / 255.0;
		}

		internal int ProcessNetwork(ActionSite vertex, MivaFen.Graphics.PdfMatrix matrix, int count)
		{
			int flag = ReadFlag();
			ReadPoint(ref vertex.nextPath, ref vertex.userDataHeader);
			matrix.TransformPoint(ref vertex.nextPath, ref vertex.userDataHeader);
			ReadColor(ref vertex.variableHandle, ref vertex.categoryAvailable, ref vertex.currentPropStore, count);
			// Padding to the next byte boundary lets the next vertex record start on a whole byte.
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Fills vertices[start] through vertices[start + length - 1]. It returns false as soon as
		/// data runs out, and any entries already read stay written.
		/// </summary>
		internal bool ConnectPage(ActionSite[] vertices, int start, int length, MivaFen.Graphics.PdfMatrix matrix, int count)
		{
			for (int i = start; i < start + length; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadPoint(ref vertices[i].nextPath, ref vertices[i].userDataHeader);
				matrix.TransformPoint(ref vertices[i].nextPath, ref vertices[i].userDataHeader);
				ReadColor(ref vertices[i].variableHandle, ref vertices[i].categoryAvailable, ref vertices[i].currentPropStore, count);
				reader.ByteAlign();
			}
			return true;
		}
	}
}
