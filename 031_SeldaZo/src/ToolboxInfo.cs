/*
 * Decodes vertices from a PDF mesh shading stream into ToolbarHelper objects. UnregisterTemplate
 * must run first and return true: it reads BitsPerCoordinate, BitsPerComponent, BitsPerFlag and
 * the Decode array, builds the bit masks and opens a bit reader on the decoded stream data, and
 * every later call reads from that same reader. UncheckAssembly then reads one vertex that has a
 * flag, while DeleteFunction fills a run of vertices that have no flags. Both scale raw values
 * through the Decode ranges, map the position through a matrix, turn the colour into RGB fractions
 * and skip to the next byte. JoinToolbar reports when the stream is used up.
 */
namespace SeldaZo
{
	internal class ToolboxInfo
	{
		
		
		
		
		
		
		
		
		private System.Int32 bitsPerCoordinate;
		
		
		
		
		
		
		
		private System.Int32 bitsPerComponent;
		
		
		
		
		
		
		
		private System.Int32 bitsPerFlag;
		
		
		
		
		
		
		
		private System.Int32 colorComponentCount;
		
		
		
		
		
		
		
		private System.Int32 coordinateMask;
		
		
		
		
		
		
		
		private System.Int32 colorComponentMask;
		
		
		
		
		
		
		
		private System.Double decodeXMin;
		
		
		
		
		
		
		
		private System.Double decodeXMax;
		
		
		
		
		
		
		
		private System.Double decodeYMin;
		
		
		
		
		
		
		
		private System.Double decodeYMax;
		
		
		
		
		
		
		
		private System.Double[] decodeComponentMin;
		
		
		
		
		
		
		
		private System.Double[] decodeComponentMax;
		
		
		
		
		
		
		
		private MivaFen.Graphics.PdfColorSpace colorSpace;
		
		
		
		
		
		
		
		private MivaFen.PdfFunctions.PdfFunction[] functions;
		
		
		
		
		
		
		
		private MivaFen.Core.BitStreamReader bitStream;
		
		
		
		
		
		
		internal ToolboxInfo()
		{
		}
		
		
		
		
		internal System.Boolean JoinToolbar
		{
			get
			{
				return bitStream.NoMoreData;
			}
		}
		
		
		
		
		
		
		
		
		
		internal System.Boolean UnregisterTemplate(MivaFen.Rendering.Core.GraphicShading shading)
		{
			MivaFen.Core.Cos.PdfCosStream shadingStream = shading.CosShading as MivaFen.Core.Cos.PdfCosStream;
			if (shadingStream == null)
			{
				return false;
			}
			MivaFen.Core.Cos.PdfCosDictionary shadingDictionary = shadingStream;
			// A missing BitsPerCoordinate gives 0, which the check below rejects.
			bitsPerCoordinate = (System.Int32)shadingDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerCoordinate, 0d);
			bitsPerComponent = (System.Int32)shadingDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerComponent, 10d);
			bitsPerFlag = (System.Int32)shadingDictionary.GetKeyValueAsNumber(MivaFen.Core.PdfNames.BitsPerFlag, 1d);
			if (bitsPerCoordinate == 0 || bitsPerComponent == 0)
			{
				return false;
			}
			colorComponentCount = shading.ColorSpace.ColorComponentCount;
			// ReadColor's component buffer holds 8 entries, so more components are refused here.
			if (colorComponentCount > 8)
			{
				return false;
			}
			// With functions, each vertex stores one input value for the functions instead of a
			// full colour.
			if (shading.Functions.Length != 0)
			{
				colorComponentCount = 1;
			}
			// In C#, 1 << 32 shifts by 0 and gives 1, so 32 bits needs a special case: -1 has all
			// bits set. For example, 8 bits gives 255.
			coordinateMask = bitsPerCoordinate == 32 ? -1 : (1 << bitsPerCoordinate) - 1;
			// For example, 16 bits gives 65535.
			colorComponentMask = (1 << bitsPerComponent) - 1;
			MivaFen.Core.Cos.PdfCosArray decodeArray = shadingDictionary[MivaFen.Core.PdfNames.Decode] as MivaFen.Core.Cos.PdfCosArray;
			// The array needs an X pair, a Y pair and one pair per component: 3 components need 10
			// entries, and function-driven shading needs 6.
			if (decodeArray == null || decodeArray.Length != 4 + colorComponentCount * 2)
			{
				return false;
			}
			decodeXMin = decodeArray.GetElementAsNumber(0);
			decodeXMax = decodeArray.GetElementAsNumber(1);
			decodeYMin = decodeArray.GetElementAsNumber(2);
			decodeYMax = decodeArray.GetElementAsNumber(3);
			decodeComponentMin = new System.Double[colorComponentCount];
			decodeComponentMax = new System.Double[colorComponentCount];
			for (System.Int32 i = 0; i < colorComponentCount; i++)
			{
				decodeComponentMin[i] = decodeArray.GetElementAsNumber(i * 2 + 4);
				decodeComponentMax[i] = decodeArray.GetElementAsNumber(i * 2 + 5);
			}
			bitStream = new MivaFen.Core.BitStreamReader(shadingStream.DecodedStream);
			// Init must run before any ReadBits call.
			bitStream.Init();
			colorSpace = shading.ColorSpace;
			functions = shading.Functions;
			return true;
		}
		
		
		
		
		private System.Int32 ReadFlag()
		{
			// Only the low two bits are kept, so the flag is 0 to 3.
			return bitStream.ReadBits(bitsPerFlag) & 3;
		}
		
		
		
		
		private void ReadCoordinates(ref System.Double x, ref System.Double y)
		{
			// The raw value maps linearly onto the Decode range. For example, 8 bits with Decode 0
			// to 100 turns 128 into 128*100/255 ≈ 50.2. The UInt32 casts make a 32-bit mask of -1
			// act as 4294967295.
			x = decodeXMin + (System.UInt32)bitStream.ReadBits(bitsPerCoordinate) * (decodeXMax - decodeXMin) / (System.UInt32)coordinateMask;
			y = decodeYMin + (System.UInt32)bitStream.ReadBits(bitsPerCoordinate) * (decodeYMax - decodeYMin) / (System.UInt32)coordinateMask;
		}
		
		
		
		
		private void ReadColor(ref System.Double r, ref System.Double g, ref System.Double b, System.Int32 colorGenOption)
		{
			System.Double[] components = new System.Double[8];
			for (System.Int32 i = 0; i < colorComponentCount; i++)
			{
				// This is the same linear mapping per component: an 8-bit 255 with range 0 to 1
				// gives 1.
				components[i] = decodeComponentMin[i] + bitStream.ReadBits(bitsPerComponent) * (decodeComponentMax[i] - decodeComponentMin[i]) / colorComponentMask;
			}
			System.Byte[] rgb = new System.Byte[3];
			if (functions.Length != 0)
			{
				// A single function gives all components; otherwise each function gives one.
				if (functions.Length == 1)
				{
					components = functions[0].Calculate(components);
				}
				else
				{
					System.Double[] outputs = new System.Double[functions.Length];
					for (System.Int32 i = 0; i < functions.Length; i++)
					{
						outputs[i] = functions[i].Calculate(components)[0];
					}
					components = outputs;
				}
			}
			// ConvertToRgb writes bytes from 0 to 255, and dividing by 255 turns them into
			// fractions.
			colorSpace.ConvertToRgb(components, 0, rgb, 0, colorGenOption);
			r = rgb[0] / 255d;
			g = rgb[1] / 255d;
			b = rgb[2] / 255d;
		}
		
		
		
		
		
		internal System.Int32 UncheckAssembly(ToolbarHelper vertex, MivaFen.Graphics.PdfMatrix matrix, System.Int32 colorGenOption)
		{
			// The reads follow the stream layout of flag, coordinates, colour. ByteAlign drops the
			// unused bits so the next vertex starts on a byte.
			System.Int32 flag = ReadFlag();
			ReadCoordinates(ref vertex.X, ref vertex.Y);
			matrix.TransformPoint(ref vertex.X, ref vertex.Y);
			ReadColor(ref vertex.R, ref vertex.G, ref vertex.B, colorGenOption);
			bitStream.ByteAlign();
			return flag;
		}
		
		
		
		
		
		
		
		
		
		internal System.Boolean DeleteFunction(ToolbarHelper[] verticies, System.Int32 index, System.Int32 count, MivaFen.Graphics.PdfMatrix matrix, System.Int32 colorGenOption)
		{
			// This fills entries index through index+count-1, which must already exist. If the
			// data runs out partway, it returns false, and the entries it already filled stay
			// overwritten.
			for (System.Int32 i = index; i < index + count; i++)
			{
				if (bitStream.NoMoreData)
				{
					return false;
				}
				ReadCoordinates(ref verticies[i].X, ref verticies[i].Y);
				matrix.TransformPoint(ref verticies[i].X, ref verticies[i].Y);
				ReadColor(ref verticies[i].R, ref verticies[i].G, ref verticies[i].B, colorGenOption);
				bitStream.ByteAlign();
			}
			return true;
		}
	}
}
