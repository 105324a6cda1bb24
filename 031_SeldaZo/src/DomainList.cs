/*
 * Decodes vertices from a shading's packed bit stream. DisconnectAspect must succeed first: it
 * reads the bit widths and Decode ranges and creates the bit reader that the other methods share.
 * NavigateIcon reads a flag and one vertex, and RemoveDevice reads a run of vertices without
 * flags. Each maps raw coordinates into the Decode range, applies the matrix and converts colour
 * to red, green and blue from 0 to 1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class DomainList
	{
		private int temp_bPDC;
		private int temp_bPC;
		private int temp_bPF;
		private int n_comps;
		private int ncomps;
		private int vertices_per_row;
		private double temp_x_min;
		private double temp_x_max;
		private double temp_y_min;
		private double temp_y_max;
		private double[] temp_c_min;
		private double[] temp_c_max;
		private PdfColorSpace temp_pColorSpace;
		private PdfFunctions.PdfFunction[] temp_fn_funcs;
		private BitStreamReader input;

		internal DomainList()
		{
		}

		internal bool ConnectFile
		{
			get
			{
				return this.input.NoMoreData;
			}
		}

		/// <summary>
		/// Returns false without creating a reader in these cases: the shading is not a stream,
		/// either width is zero, there are more than eight colour components, or the Decode array
		/// is missing or the wrong length.
		/// </summary>
		internal bool DisconnectAspect(GraphicShading shading)
		{
			var stream = shading.CosShading as PdfCosStream;
			if (stream == null)
			{
				return false;
			}

			temp_bPC = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerCoordinate, 0);
			temp_bPDC = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerComponent, 10);
			temp_bPF = (int)stream.GetKeyValueAsNumber(PdfNames.BitsPerFlag, 1);
			if (temp_bPC == 0 || temp_bPDC == 0)
			{
				return false;
			}

			this.n_comps = shading.ColorSpace.ColorComponentCount;
			// RegisterPackage reads components into a fixed buffer of eight, so more than eight
			// cannot be decoded.
			if (this.n_comps > 8)
			{
				return false; /* too many colorants, can't possibly work */
			}
			if (shading.Functions.Length != 0)
			{
				/* using a function */
				this.n_comps = 1;
			}

			// A value k bits wide maps 0 to the minimum and 2^k-1 to the maximum; for example, 8
			// bits divide by 255. A 32-bit width stores -1, because 1 << 32 wraps to 1 in C#; read
			// as unsigned, -1 is 2^32-1.
			vertices_per_row = temp_bPC == 32 ? -1 : (1 << temp_bPC) - 1;
			ncomps = (1 << temp_bPDC) - 1;
			var decodearray = stream[PdfNames.Decode] as PdfCosArray;
			// Four entries hold the x and y ranges, then a min and max per component. An RGB
			// shading without functions needs 10 entries, and one with a function needs 6.
			if (decodearray == null || decodearray.Length != 4 + this.n_comps * 2)
			{
				return false;
			}

			temp_x_min = decodearray.GetElementAsNumber(0);
			temp_x_max = decodearray.GetElementAsNumber(1);
			temp_y_min = decodearray.GetElementAsNumber(2);
			temp_y_max = decodearray.GetElementAsNumber(3);
			temp_c_min = new double[this.n_comps];
			temp_c_max = new double[this.n_comps];
			for (int i = 0; i < this.n_comps; i++)
			{
				temp_c_min[i] = decodearray.GetElementAsNumber(i * 2 + 4);
				temp_c_max[i] = decodearray.GetElementAsNumber(i * 2 + 5);
			}

			this.input = new BitStreamReader(stream.DecodedStream);
			this.input.Init();
			temp_pColorSpace = shading.ColorSpace;
			temp_fn_funcs = shading.Functions;
			return true;
		}

		/// <summary>
		/// Reads BitsPerFlag bits and keeps only the low two, so the flag is 0 to 3; an 8-bit flag
		/// of 6 gives 2.
		/// </summary>
		private int AttachQueue()
		{
			// read (and truncate) flag
			return input.ReadBits(temp_bPF) & 3;
		}

		private void EditAssistant(ref double x, ref double y)
		{
			// With 8 bits and an x range of 0 to 612, raw 255 gives 612 and raw 0 gives 0; the
			// unsigned casts keep full 32-bit values positive.
			x = temp_x_min + (uint)input.ReadBits(temp_bPC) * (temp_x_max - temp_x_min) / (uint)vertices_per_row;
			y = temp_y_min + (uint)input.ReadBits(temp_bPC) * (temp_y_max - temp_y_min) / (uint)vertices_per_row;
		}

		private void RegisterPackage(ref double r, ref double g, ref double b, int maxValue)
		{
			int i;
			var input = new double[8];
			for (i = 0; i < n_comps; i++)
			{
				// Component values scale by the same rule, using the BitsPerComponent maximum;
				// buffer entries past n_comps stay zero.
				input[i] = temp_c_min[i] + this.input.ReadBits(temp_bPDC) * (temp_c_max[i] - temp_c_min[i]) / ncomps;
			}
			byte[] output = new byte[3];
			if (temp_fn_funcs.Length == 1)
			{
				// A single function yields all colour components.
				input = temp_fn_funcs[0].Calculate(input);
			}
			else if (temp_fn_funcs.Length > 1)
			{
				// One function per colour component.
				var t = input;
				input = new double[temp_fn_funcs.Length];
				for (i = 0; i < temp_fn_funcs.Length; i++)
				{
					input[i] = temp_fn_funcs[i].Calculate(t)[0];
				}
			}
			temp_pColorSpace.ConvertToRgb(input, 0, output, 0, maxValue);
			r = output[0] / 255.0;
			g = output[1] / 255.0;
			b = output[2] / 255.0;
		}

		internal int NavigateIcon(VectorManager v, PdfMatrix ctm, int n_comps)
		{
			int v_flag = AttachQueue();
			EditAssistant(ref v.x, ref v.y);
			ctm.TransformPoint(ref v.x, ref v.y);
			RegisterPackage(ref v.r, ref v.g, ref v.b, n_comps);
			// Each vertex ends on a byte boundary, so leftover bits are skipped before the next
			// read.
			this.input.ByteAlign();
			return v_flag;
		}

		internal bool RemoveDevice(VectorManager[] ver, int offset_vert, int n_vert, PdfMatrix ctm, int n_comps)
		{
			// Stops with false as soon as data runs out; vertices already read stay written to the
			// array.
			for (int i = offset_vert; i < offset_vert + n_vert; i++)
			{
				if (input.NoMoreData)
				{
					return false;
				}
				EditAssistant(ref ver[i].x, ref ver[i].y);
				ctm.TransformPoint(ref ver[i].x, ref ver[i].y);
				RegisterPackage(ref ver[i].r, ref ver[i].g, ref ver[i].b, n_comps);
				this.input.ByteAlign();
			}
			return true;
		}
	}
}
