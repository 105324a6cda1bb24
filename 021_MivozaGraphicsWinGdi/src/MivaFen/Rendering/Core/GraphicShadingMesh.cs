/*
 * Reads packed vertex records from a shading's decoded stream into device-space points with RGB
 * colours. Initialize must succeed first: it reads the bit widths, Decode ranges, colour space and
 * functions, and opens the bit reader. ReadVertex and ReadVertices then read each vertex as
 * coordinates scaled by the Decode ranges, transformed by the caller's matrix, and a colour
 * converted to RGB in 0..1. Every vertex record is padded to a byte boundary.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.PdfFunctions;

namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Colour channels hold RGB fractions in 0..1, not raw component values.
	/// </summary>
	internal class MeshVertex
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}

	internal class ShadingMeshReader
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int componentsCount;
		int compMask;		  // (1 << bitsPerComponent) - 1
		int coordMask;		  // (1 << bitsPerCoordinate) - 1
		double xmin, ymin, xmax, ymax;
		double[] cmin;
		double[] cmax;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;
		BitStreamReader stream;
		internal ShadingMeshReader() {
		}

		/// <summary>
		/// Callers check this before reading so that a truncated stream ends the mesh instead of
		/// yielding garbage vertices.
		/// </summary>
		internal bool NoMoreData {
			get {
				return stream.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false and leaves the reader unusable if the shading is not a stream, a bit width
		/// is zero, there are more than 8 components, or Decode has the wrong length.
		/// </summary>
		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream meshStream = shading.CosShading as PdfCosStream;
			if (meshStream == null)
				return false;
			bitsPerCoordinate = (int)meshStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)meshStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)meshStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0) //bitsPerFlag == 0 is legal for some Type 4 streams
				return false;

			componentsCount = shading.ColorSpace.ColorComponentCount;
		// no more than 8 color components are allowed according to the specification
			if (componentsCount > 8)
				return false;

			// With functions, each vertex carries one parametric value t instead of colour
			// components.
			if (shading.Functions.Length > 0)	// per-spec
				componentsCount = 1;

			// In C#, 1 << 32 shifts by 0 and gives 1, so a 32-bit width needs an explicit all-ones
			// mask.
			coordMask = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			compMask = (1 << bitsPerComponent) - 1;

			PdfCosArray decodeArray = meshStream[PdfNames.Decode] as PdfCosArray;
			// The array holds x and y ranges plus a min/max pair per component: for RGB without
			// functions that is 4 + 3*2 = 10 numbers.
			if (decodeArray == null || decodeArray.Length != (4 + componentsCount * 2))
				return false;

			xmin = decodeArray.GetElementAsNumber(0);
			xmax = decodeArray.GetElementAsNumber(1);
			ymin = decodeArray.GetElementAsNumber(2);
			ymax = decodeArray.GetElementAsNumber(3);
			cmin = new double[componentsCount];
			cmax = new double[componentsCount];
			for (int i = 0; i < componentsCount; i++)
			{
				cmin[i] = decodeArray.GetElementAsNumber(i*2 + 4);
				cmax[i] = decodeArray.GetElementAsNumber(i*2 + 5);
			}

			stream = new BitStreamReader(meshStream.DecodedStream);
			stream.Init();

			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		int ReadFlag()
		{
			int flag = stream.ReadBits(bitsPerFlag);
			// Only the low two bits carry the edge flag, so values 0 to 3 result.
			return flag & 3;
		}

//reads double, does not take into account bitsPerFlag
		void ReadCoordinates(ref double x, ref double y)
		{
			// Raw values map linearly onto the range: with 8 bits (mask 255) and x range 0..100, a
			// raw 255 gives 100 and a raw 0 gives xmin.
			x = xmin + (double)(uint)stream.ReadBits(bitsPerCoordinate) * (xmax - xmin) / (uint)coordMask;
			y = ymin + (double)(uint)stream.ReadBits(bitsPerCoordinate) * (ymax - ymin) / (uint)coordMask;
		}

		void ReadColor(ref double red, ref double gree, ref double blue, int componentsCount)
		{
			int i;
			double[] ff = new double[8];

// get parametric or coded color components
			for (i = 0; i < this.componentsCount; i++)
			{
				double val = (double)stream.ReadBits(bitsPerComponent);
				ff[i] = cmin[i] + val * (cmax[i] - cmin[i]) / compMask;
			}
// transform by function, if any
			byte[] col = new byte[3];	// dst color after [function] transformation
			// One function maps the inputs to all outputs, while several functions each supply one
			// output from the same input.
			if (functions.Length == 1)
				ff = functions[0].Calculate(ff);
			else if (functions.Length > 0)
			{
				double[] input = ff;
				ff = new double[8];
				for (i = 0; i < functions.Length; i++)
					ff[i] = functions[i].Calculate(input)[0];
			}
			colorSpace.ConvertToRgb(ff, 0, col, 0, componentsCount);
			red = ((double)col[0]) / 255;
			gree = ((double)col[1]) / 255;
			blue = ((double)col[2]) / 255;
		}

		internal int ReadVertex(MeshVertex vertex, PdfMatrix matrix, int componentCount)
		{
			int flags;		// edge/vertex flag

			flags = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, componentCount);
			// Each vertex record starts on a byte boundary, so leftover padding bits are skipped.
			stream.ByteAlign();
			return flags;
		}
		/// <summary>
		/// Fills points[startIndex..startIndex+count) in order. It reads no flag per vertex and
		/// returns false once the stream ends mid-row.
		/// </summary>
		internal bool ReadVertices(MeshVertex[] points, int startIndex, int count,
			PdfMatrix matrix, int componentCount)
		{
			int k;
			for (k = startIndex; k < startIndex + count; k++)
			{
				if (stream.NoMoreData)
					return false;	// error, stream is over

				ReadCoordinates(ref points[k].X, ref points[k].Y);
				matrix.TransformPoint(ref points[k].X, ref points[k].Y);
				ReadColor(ref points[k].Red, ref points[k].Green, ref points[k].Blue, componentCount);
				stream.ByteAlign();
			}
			return true;
		}
	}
}
