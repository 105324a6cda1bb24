using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
	internal delegate void FormSettings(PdfCosStream formXObject, PdfRenderingGraphicsState gs, bool isType3Glyph);

	internal delegate void OutlineAttribute(PdfRenderingGraphicsState gs);

	internal delegate void ResourceEditor(
		ExtensibleGraphicPath path, PdfRenderingGraphicsState gs, PdfFillMode fillMode, bool isTextPath);

	internal delegate void TemplateList(
		GraphicShading sh, PdfRenderingGraphicsState gs);

	internal delegate void IconResolver(
		PdfCosDictionary cosPattern, PdfRenderingGraphicsState gs, bool isStroke);

	internal delegate void PaneSet(
		PdfRenderingGraphicsState gs);

	internal class NetworkAttribute
	{
		internal bool GenerateSelection { get { return reader.NoMoreData; } }

		/// <summary>
		/// Prepares the reader from the shading stream; false means the stream or its keys cannot
		/// be used.
		/// </summary>
		internal bool HideEmulator(GraphicShading shading)
		{
			PdfCosStream stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// The colour buffer in ReadColor is fixed at 8 entries, so larger colour spaces are
			// refused here.
			if (componentCount > 8)
			{
				return false;
			}
			// With a colour function each vertex carries one parametric value, so only one
			// component is read and the decode check expects one pair.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// A 32-bit width would overflow the shift, so -1 is used; ReadCoordinates reads it
			// unsigned, as the largest 32-bit value. Example: 8 bits gives 255.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;
			PdfCosArray decode = stream[PdfNames.Decode] as PdfCosArray;
			// Decode must hold an x pair, a y pair and one min/max pair per read component, so
			// with a function it is always 6 entries.
			if (decode == null || decode.Length != 4 + componentCount * 2)
			{
				return false;
			}
			minX = decode.GetElementAsNumber(0);
			maxX = decode.GetElementAsNumber(1);
			minY = decode.GetElementAsNumber(2);
			maxY = decode.GetElementAsNumber(3);
			componentMin = new double[componentCount];
			componentMax = new double[componentCount];
			for (int i = 0; i < componentCount; i++)
			{
				componentMin[i] = decode.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = decode.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(stream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, giving a flag from 0 to 3 whatever the width.
			return (reader.ReadBits(bitsPerFlag) & 3);
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// Maps the raw integer linearly onto the decode range. Example: 8 bits, value 128,
			// range 0..100 gives about 50.2.
			x = minX + (uint)reader.ReadBits(bitsPerCoordinate) * (maxX - minX) / (uint)maxCoordinate;
			y = minY + (uint)reader.ReadBits(bitsPerCoordinate) * (maxY - minY) / (uint)maxCoordinate;
		}

		private void ReadColor(
			ref double red, ref double green, ref double blue,
			int colorCount)
		{
			var components = new double[8];
			for (int i = 0; i < componentCount; i++)
			{
				components[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) *
					   (componentMax[i] - componentMin[i]) / maxComponent;
			}
			var rgb = new byte[3];
			if (functions.Length == 1)
			{
				// A single function gives all the components.
				components = functions[0].Calculate(components);
			}
			else if (functions.Length != 0)
			{
				// One function per component, each giving one output.
				var input = components;
				components = new double[8];
				for (int i = 0; i < functions.Length; i++)
				{
					components[i] = functions[i].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorCount);
			red = rgb[0] / 255d;
			green = rgb[1] / 255d;
			blue = rgb[2] / 255d;
		}

		/// <summary>
		/// Reads one free-form vertex with its leading flag; the flag decides how the caller joins
		/// it to earlier vertices.
		/// </summary>
		internal int ChangeConnection(ToolbarHelper vertex, PdfMatrix matrix, int colorCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.rootPath, ref vertex.activeTimer);
			matrix.TransformPoint(ref vertex.rootPath, ref vertex.activeTimer);
			ReadColor(ref vertex.wrapperMap, ref vertex.variableSet, ref vertex.idToken, colorCount);
			// Each vertex starts on a byte boundary, so leftover bits after the colour are
			// skipped.
			reader.ByteAlign();
			return flag;
		}

		/// <summary>
		/// Reads flagless vertices into vertices[start..start+count); returns false if the data
		/// runs out first, leaving the rest unread.
		/// </summary>
		internal bool ProcessEmulator(
			ToolbarHelper[] vertices, int start, int count, PdfMatrix matrix,
			int colorCount)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].rootPath, ref vertices[i].activeTimer);
				matrix.TransformPoint(ref vertices[i].rootPath, ref vertices[i].activeTimer);
				ReadColor(
					ref vertices[i].wrapperMap, ref vertices[i].variableSet,
					ref vertices[i].idToken, colorCount);
				reader.ByteAlign();
			}
			return true;
		}

		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;
		private double minX;
		private double maxX;
		private double minY;
		private double maxY;
		private double[] componentMin;
		private double[] componentMax;
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private MivaFen.Core.BitStreamReader reader;
	}

	internal enum MethodCollection
	{
		rootPath,
		activeTimer,
		wrapperMap,
		variableSet
	}
}
