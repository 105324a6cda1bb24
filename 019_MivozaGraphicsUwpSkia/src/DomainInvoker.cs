/*
 * Reads vertices from the packed bit stream of a mesh shading, turning each into a device-space
 * point with an RGB colour. LoadDeployment must succeed first: it reads the bit widths and the
 * Decode ranges and opens the bit reader. After that, HideDisk reads one vertex that starts with a
 * flag, and HideQueue reads a run of vertices without flags. Each vertex's coordinates are scaled
 * into the Decode range and passed through the matrix. Its colour is decoded, optionally run
 * through the shading functions, and converted to RGB.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Uwp.Skia
{
	internal class DomainInvoker
	{
		int bitsPerCoordinate;
		int bitsPerComponent;
		int bitsPerFlag;
		int numComp;
		int maxVert;
		int maxComponent;

		double xMin;
		double xMax;
		double yMin;
		double yMax;
		double[] decodeMin;
		double[] decodeMax;
		PdfColorSpace colorSpace;
		PdfFunction[] functions;

		BitStreamReader stream;

		internal DomainInvoker() { }

		/// <summary>
		/// Becomes true once the bit reader has run out of data. It is only usable after
		/// LoadDeployment returned true, since the stream is created there.
		/// </summary>
		internal bool SplitTemplate { get { return stream.NoMoreData; } }

		internal bool LoadDeployment(GraphicShading shading)
		{
			PdfCosStream shadingDictionary = shading.CosShading as PdfCosStream;

			if (shadingDictionary == null)
			{
				return false;
			}

			// A missing BitsPerCoordinate reads as 0, and the check below then rejects the
			// shading.
			bitsPerCoordinate = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			bitsPerComponent = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			bitsPerFlag = (int)shadingDictionary.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);

			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}

			numComp = shading.ColorSpace.ColorComponentCount;

			// ReadColor buffers at most 8 components, so any colour space with more components is
			// refused.
			if (numComp > 8)
			{
				return false;
			}

			// When functions are present, each vertex carries a single parametric value instead of
			// one value per colour component.
			if (shading.Functions.Length != 0)
			{
				numComp = 1;
			}

			// This is the largest coded coordinate, for example 255 for 8 bits. For 32 bits, C#
			// would wrap the shift, so -1 is used; cast to uint it becomes 4294967295.
			maxVert = (bitsPerCoordinate == 32) ? -1 : (1 << bitsPerCoordinate) - 1;
			maxComponent = (1 << bitsPerComponent) - 1;

			PdfCosArray array = shadingDictionary[PdfNames.Decode] as PdfCosArray;

			// Decode must hold the x and y ranges plus one min/max pair per component, for example
			// 10 entries for 3 components.
			if (array == null || array.Length != 4 + numComp * 2)
			{
				return false;
			}

			xMin = array.GetElementAsNumber(0);
			xMax = array.GetElementAsNumber(1);
			yMin = array.GetElementAsNumber(2);
			yMax = array.GetElementAsNumber(3);

			decodeMin = new double[numComp];
			decodeMax = new double[numComp];

			for (int i = 0; i < numComp; i++)
			{
				decodeMin[i] = array.GetElementAsNumber(i * 2 + 4);
				decodeMax[i] = array.GetElementAsNumber(i * 2 + 5);
			}

			stream = new BitStreamReader(shadingDictionary.DecodedStream);

			stream.Init();

			colorSpace = shading.ColorSpace;

			functions = shading.Functions;

			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always 0 to 3.
			return stream.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// This is a linear map from the coded range onto the Decode range. For example, code
			// 128 of 255 with an x range of 0 to 100 gives about 50.2.
			x = xMin + ((uint)stream.ReadBits(bitsPerCoordinate) * (xMax - xMin)) / (uint)maxVert;
			y = yMin + ((uint)stream.ReadBits(bitsPerCoordinate) * (yMax - yMin)) / (uint)maxVert;
		}

		private void ReadColor(ref double r, ref double g, ref double b, int numComp)
		{
			int i;
			// The buffer has 8 slots, matching the limit checked in LoadDeployment. The loop below
			// counts with the field numComp, not with the parameter.
			double[] components = new double[8];

			for (i = 0; i < this.numComp; i++)
			{
				components[i] = decodeMin[i] + (stream.ReadBits(this.bitsPerComponent) * (decodeMax[i] - decodeMin[i]) / maxComponent);
			}

			byte[] cc = new byte[3];

			// A single function maps the decoded value to every output component. With several
			// functions, each one yields one component from the same input.
			if (functions.Length == 1)
			{
				components = functions[0].Calculate(components);
			}
			else if (functions.Length > 1)
			{
				double[] input = components;
				components = new double[functions.Length];
				for (int k = 0; k < functions.Length; k++)
				{
					components[k] = functions[k].Calculate(input)[0];
				}
			}

			colorSpace.ConvertToRgb(components, 0, cc, 0, numComp);

			r = cc[0] / 255.0;
			g = cc[1] / 255.0;
			b = cc[2] / 255.0;
		}

		internal int HideDisk(ActivatorProvider point, PdfMatrix matrix, int numComponents)
		{
			int flag = ReadFlag();

			ReadCoordinates(ref point.startObject, ref point.middleEvent);
			matrix.TransformPoint(ref point.startObject, ref point.middleEvent);

			ReadColor(ref point.trailerSize, ref point.nextModal, ref point.userDataWrapper, numComponents);

			// Every vertex starts on a byte boundary, so any bits left over in the current byte
			// are skipped.
			stream.ByteAlign();

			return flag;
		}

		/// <summary>
		/// Fills the entries from startIndex up to startIndex + vertexNum - 1, reading no flags. It
		/// returns false if the data runs out first, leaving the remaining entries unchanged.
		/// </summary>
		internal bool HideQueue(ActivatorProvider[] point, int startIndex, int vertexNum, PdfMatrix matrix, int numComponents)
		{
			for (int i = startIndex; i < startIndex + vertexNum; i++)
			{
				if (stream.NoMoreData)
				{
					return false;
				}

				ReadCoordinates(ref point[i].startObject, ref point[i].middleEvent);
				matrix.TransformPoint(ref point[i].startObject, ref point[i].middleEvent);

				ReadColor(ref point[i].trailerSize, ref point[i].nextModal, ref point[i].userDataWrapper, numComponents);

				stream.ByteAlign();
			}

			return true;
		}
	}
}
