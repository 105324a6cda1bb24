/*
 * Decodes packed vertex records from a shading stream into CommandInfo objects. ShowNode must
 * succeed first: it reads the bit widths and the Decode ranges and opens a bit reader over the
 * decoded stream, and every later read depends on that state. AllocateDomain then reads one vertex
 * that is preceded by a flag, and DisposeControl reads a run of vertices that have no flags. Each
 * vertex's position goes through the caller's matrix, and its color goes through the shading's
 * functions and color space. IncreaseConnection reports when the stream has run out.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Core;
using MivaFen.Core.Cos;

using BitStreamReader = MivaFen.Core.BitStreamReader;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class ControlSite
	{
		private int bitsPerCoordinate;
		private int bitsPerComponent;
		private int bitsPerFlag;
		private int componentCount;
		private int maxCoordinate;
		private int maxComponent;
		private Double xMin;
		private Double xMax;
		private Double yMin;
		private Double yMax;
		private Double[] componentMin;
		private Double[] componentMax;
		private PdfColorSpace colorSpace;
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		private BitStreamReader reader;
		/// <summary>
		/// This is meaningful only after ShowNode has returned true, because the reader is created
		/// there.
		/// </summary>
		internal Boolean IncreaseConnection { get { return reader.NoMoreData; } }
		/// <summary>
		/// Returns false when the shading is not a stream, either bit width is zero, there are more
		/// than 8 components, or the Decode array has the wrong length. On true, all fields are set
		/// for reading.
		/// </summary>
		internal Boolean ShowNode(GraphicShading shading)
		{
			var opts = shading.CosShading as PdfCosStream;
			if (opts == null)
			{
				return false;
			}
			bitsPerCoordinate = (Int32)opts.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0d);
			bitsPerComponent = (Int32)opts.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10d);
			bitsPerFlag = (Int32)opts.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1d);
			// BitsPerCoordinate defaults to 0, so a missing key rejects the shading.
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			componentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor holds the components in an 8-slot buffer, so more than 8 would not fit.
			if (componentCount > 8)
			{
				return false;
			}
			// When functions are present, each vertex carries a single input value that the
			// functions expand into the color.
			if (shading.Functions.Length != 0)
			{
				componentCount = 1;
			}
			// In C#, 1 << 32 on an int wraps to 1, so 32 bits is special-cased as -1, which
			// ReadCoordinates casts to uint as 4294967295. For 16 bits the maximum is 65535.
			maxCoordinate = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;
			var indexes = opts[PdfNames.Decode] as PdfCosArray;
			// Decode needs the x and y min/max pairs plus one min/max pair per component. For
			// example, 3 components need 4 + 6 = 10 entries.
			if (indexes == null || indexes.Length != (4 + (componentCount << 1)))
			{
				return false;
			}
			xMin = indexes.GetElementAsNumber(0);
			xMax = indexes.GetElementAsNumber(1);
			yMin = indexes.GetElementAsNumber(2);
			yMax = indexes.GetElementAsNumber(3);
			componentMin = new Double[componentCount];
			componentMax = new Double[componentCount];
			for (int i = 0; i < componentCount; ++i)
			{
				componentMin[i] = indexes.GetElementAsNumber((i << 1) + 4);
				componentMax[i] = indexes.GetElementAsNumber((i << 1) + 5);
			}
			reader = new BitStreamReader(opts.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}
		private Int32 ReadFlag()
		{
			// Only the two low bits are kept, so the flag is always 0 to 3 whatever bitsPerFlag
			// is.
			return reader.ReadBits(bitsPerFlag) & 3;
		}
		private void ReadCoordinates(ref Double x, ref Double y)
		{
			// This maps the raw code linearly onto [xMin, xMax]. With 8 bits, a code of 0 gives
			// xMin and 255 gives xMax. The uint casts keep 32-bit codes unsigned.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinate;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinate;
		}
		/// <summary>
		/// Each component code is scaled into its Decode range and then passed through the
		/// functions. The result is converted to RGB bytes, and each byte is divided by 255.
		/// </summary>
		private void ReadColor(ref Double red, ref Double green, ref Double blue, int pixelCount)
		{
			int i;
			// This is always 8 long, so slots past componentCount stay 0 for the function or
			// color-space input.
			var componentValues = new Double[8];
			for (i = 0; i < componentCount; ++i)
			{
				componentValues[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponent;
			}
			var pixel = new Byte[3];
			// A single function produces every output component from the same input.
			if (functions.Length == 1)
			{
				componentValues = functions[0].Calculate(componentValues);
			}
			else if (functions.Length != 0)
			{
				// An array of functions gives one component each.
				var input = componentValues;
				componentValues = new Double[8];
				for (i = 0; i < functions.Length; ++i)
				{
					componentValues[i] = functions[i].Calculate(input)[0];
				}
			}
			colorSpace.ConvertToRgb(componentValues, 0, pixel, 0, pixelCount);
			red = pixel[0] / 255.0;
			green = pixel[1] / 255.0;
			blue = pixel[2] / 255.0;
		}
		/// <summary>
		/// Reads the flag, then the position (which is transformed), then the color, then skips to
		/// the next byte boundary. The flag is returned so the caller can decide how the vertex
		/// joins the mesh.
		/// </summary>
		internal Int32 AllocateDomain(CommandInfo vertex, PdfMatrix matrix, int pixelCount)
		{
			int flag = ReadFlag();
			ReadCoordinates(ref vertex.valuesDisposed, ref vertex.activeTimer);
			matrix.TransformPoint(ref vertex.valuesDisposed, ref vertex.activeTimer);
			ReadColor(ref vertex.currentContainer, ref vertex.previousReason, ref vertex.timerCollection, pixelCount);
			// Any padding bits are dropped here, so the next vertex starts at a byte boundary.
			reader.ByteAlign();
			return flag;
		}
		/// <summary>
		/// Fills vertices[start] to vertices[start + count - 1] with flag-less vertices. It returns
		/// false as soon as data runs out, which leaves the earlier entries already filled.
		/// </summary>
		internal Boolean DisposeControl(CommandInfo[] vertices, int start, int count, PdfMatrix matrix, int pixelCount)
		{
			for (int i = start; i < start + count; ++i)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].valuesDisposed, ref vertices[i].activeTimer);
				matrix.TransformPoint(ref vertices[i].valuesDisposed, ref vertices[i].activeTimer);
				ReadColor(ref vertices[i].currentContainer, ref vertices[i].previousReason, ref vertices[i].timerCollection, pixelCount);
				reader.ByteAlign();
			}
			return true;
		}
	}
}
