/*
 * Reads the vertices of a PDF mesh shading from its bit-packed stream, alongside version
 * constants, a vertex record and a loader for an embedded assembly. MeshShadingReader.Initialize
 * must succeed first: it takes bit widths and Decode ranges from the shading dictionary and opens
 * a BitStreamReader on the decoded data. ReadVertex or ReadVertices then scale each packed value
 * into its Decode range, map the point through the given matrix and turn the color into RGB
 * fractions. Every vertex record ends byte-aligned.
 */
using System;
using System.IO;
using System.Reflection;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering.Core;


namespace Mivoza.Graphics.Wpf.Gdi
{
	internal class VersionInfo
	{
		private const string ProductVersion = "14.0.6";

		internal const string AssemblyVersion = "14.0.6.0";

		internal const string FileVersion = "14.0.6";
	}

	/// <summary>
	/// Filled by MeshShadingReader: X and Y after the matrix transform, and Red, Green and Blue as
	/// fractions from 0 to 1.
	/// </summary>
	internal class ShadingVertex
	{
		internal double X;

		internal double Y;

		internal double Red;

		internal double Green;

		internal double Blue;
	}

	internal class EmbeddedAssemblyLoader
	{
		/// <summary>
		/// The handlers are registered before Assembly.Load, so the resolve event raised for this
		/// made-up name can be answered by OnAssemblyResolve.
		/// </summary>
		static EmbeddedAssemblyLoader()
		{
			AppDomain.CurrentDomain.ResourceResolve += OnResourceResolve;
			AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string resName = GetResourceName(executingAssembly);
			loadedAssembly = Assembly.Load(resName);
		}

		/// <summary>
		/// Empty on purpose: calling any static member makes the static constructor run once.
		/// </summary>
		internal static void Initialize()
		{
		}

		private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string text = GetResourceName(executingAssembly);
			// Only requests whose name starts with the resource name are served; every other
			// request gets null so other resolvers can try.
			if (args.Name.StartsWith(text))
			{
				using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(text))
				{
					byte[] array = DialogSet.DisableDevice(97L, manifestResourceStream);
					return Assembly.Load(array);
				}
			}
			return null;
		}

		private static string GetResourceName(Assembly assembly)
		{
			string text = assembly.FullName;
			int num = text.IndexOf(',');
			if (num >= 0)
			{
				text = text.Substring(0, num);
			}
			return string.Concat(text, '&');
		}

		private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
		{
			// A resource request is answered by the loaded assembly only when it lists a manifest
			// resource with exactly that name.
			if (loadedAssembly != null)
			{
				string[] manifestResourceNames = loadedAssembly.GetManifestResourceNames();
				for (int i = 0; i < manifestResourceNames.Length; i++)
				{
					if (manifestResourceNames[i] == args.Name)
					{
						return loadedAssembly;
					}
				}
				return null;
			}
			return loadedAssembly;
		}

		private static readonly Assembly loadedAssembly;
	}

	internal class MeshShadingReader
	{
		internal bool EndOfData
		{
			get
			{
				return reader.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false, leaving the reader unusable, when the shading is not a stream, a bit
		/// width is zero, there are more than eight components, or Decode lacks exactly 4 + 2n
		/// numbers.
		/// </summary>
		internal bool Initialize(GraphicShading shading)
		{
			PdfCosStream pdfCosStream = shading.CosShading as PdfCosStream;
			if (pdfCosStream == null)
			{
				return false;
			}
			bitsPerCoordinate = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0.0);
			bitsPerComponent = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10.0);
			bitsPerFlag = (int)pdfCosStream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1.0);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			colorComponentCount = shading.ColorSpace.ColorComponentCount;
			if (colorComponentCount > 8)
			{
				return false;
			}
			// With functions, the stream holds one parametric value per vertex, and the functions
			// expand it into color components later.
			if (shading.Functions.Length != 0)
			{
				colorComponentCount = 1;
			}
			// With 32 bits, (1 << 32) would wrap to 1 in C#, so the all-ones value is written as
			// -1 instead; the scaling reads it back as unsigned.
			maxCoordinateValue = ((bitsPerCoordinate == 32) ? -1 : ((1 << bitsPerCoordinate) - 1));
			maxComponentValue = (1 << bitsPerComponent) - 1;
			PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Decode] as PdfCosArray;
			if (pdfCosArray == null || pdfCosArray.Length != 4 + colorComponentCount * 2)
			{
				return false;
			}
			xMin = pdfCosArray.GetElementAsNumber(0);
			xMax = pdfCosArray.GetElementAsNumber(1);
			yMin = pdfCosArray.GetElementAsNumber(2);
			yMax = pdfCosArray.GetElementAsNumber(3);
			componentMin = new double[colorComponentCount];
			componentMax = new double[colorComponentCount];
			for (int i = 0; i < colorComponentCount; i++)
			{
				componentMin[i] = pdfCosArray.GetElementAsNumber(i * 2 + 4);
				componentMax[i] = pdfCosArray.GetElementAsNumber(i * 2 + 5);
			}
			reader = new BitStreamReader(pdfCosStream.DecodedStream);
			reader.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}

		private int ReadFlag()
		{
			// Only the low two bits are kept, so the flag is always in the range 0 to 3.
			return reader.ReadBits(bitsPerFlag) & 3;
		}

		private void ReadCoordinates(ref double x, ref double y)
		{
			// The raw value is scaled linearly into the Decode range: with 8 bits, 0 gives xMin,
			// 255 gives xMax and 51 gives xMin plus one fifth of the span.
			x = xMin + (uint)reader.ReadBits(bitsPerCoordinate) * (xMax - xMin) / (uint)maxCoordinateValue;
			y = yMin + (uint)reader.ReadBits(bitsPerCoordinate) * (yMax - yMin) / (uint)maxCoordinateValue;
		}

		private void ReadColor(ref double red, ref double green, ref double blue, int renderingIntent)
		{
			// Eight slots match the component limit checked in Initialize.
			double[] array = new double[8];
			for (int i = 0; i < colorComponentCount; i++)
			{
				// With 8 bits and Decode 0 to 1, a raw 51 becomes 51/255 = 0.2.
				array[i] = componentMin[i] + reader.ReadBits(bitsPerComponent) * (componentMax[i] - componentMin[i]) / maxComponentValue;
			}
			byte[] array2 = new byte[3];
			if (functions.Length != 0)
			{
				// A single function yields all components; otherwise each function yields one.
				if (functions.Length == 1)
				{
					array = functions[0].Calculate(array);
				}
				else
				{
					double[] array3 = new double[8];
					for (int j = 0; j < functions.Length; j++)
					{
						array3[j] = functions[j].Calculate(array)[0];
					}
					array = array3;
				}
			}
			// Colors are converted to RGB bytes and then divided by 255 into fractions.
			colorSpace.ConvertToRgb(array, 0, array2, 0, renderingIntent);
			red = (double)array2[0] / 255.0;
			green = (double)array2[1] / 255.0;
			blue = (double)array2[2] / 255.0;
		}

		internal int ReadVertex(ShadingVertex vertex, PdfMatrix matrix, int renderingIntent)
		{
			// The flag comes before the coordinates and the color, following the bit order of a
			// flagged vertex record.
			int num = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.Red, ref vertex.Green, ref vertex.Blue, renderingIntent);
			// Bits left over after the color are skipped, so the next vertex starts on a byte
			// boundary.
			reader.ByteAlign();
			return num;
		}

		/// <summary>
		/// Reads vertices that carry no flag into the slots from start up to start + count, which
		/// must already hold objects, and returns false if the data runs out first.
		/// </summary>
		internal bool ReadVertices(ShadingVertex[] vertices, int start, int count, PdfMatrix matrix, int renderingIntent)
		{
			for (int i = start; i < start + count; i++)
			{
				if (reader.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref vertices[i].X, ref vertices[i].Y);
				matrix.TransformPoint(ref vertices[i].X, ref vertices[i].Y);
				ReadColor(ref vertices[i].Red, ref vertices[i].Green, ref vertices[i].Blue, renderingIntent);
				reader.ByteAlign();
			}
			return true;
		}

		/// <summary>
		/// Bit widths taken from the shading dictionary in Initialize.
		/// </summary>
		private int bitsPerCoordinate;

		private int bitsPerComponent;

		private int bitsPerFlag;

		private int colorComponentCount;

		private int maxCoordinateValue;

		private int maxComponentValue;

		/// <summary>
		/// The first four Decode entries give the coordinate ranges.
		/// </summary>
		private double xMin;

		private double xMax;

		private double yMin;

		private double yMax;

		/// <summary>
		/// The Decode range for each color component, or for the single parametric value when
		/// functions are present.
		/// </summary>
		private double[] componentMin;

		private double[] componentMax;

		private PdfColorSpace colorSpace;

		private PdfFunction[] functions;

		private BitStreamReader reader;
	}

}
