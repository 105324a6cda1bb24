/*
 * Evaluates a sampled function by looking up a grid of stored samples and interpolating between
 * them. The function dictionary and the sample bytes live in RegisterView, which the properties
 * read and write directly. On first use, Calculate calls LoadSamples to unpack the sample bytes
 * into a cached array of normalized doubles. Each input is clamped and encoded into a grid
 * coordinate, the neighbouring samples are blended linearly per dimension, and each result is
 * decoded and clamped to Range. RebuildActivity can collapse a three-channel RGB table into one
 * channel, then drops the cache so the next call reloads it.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;
using System.IO;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Represents a type 0 sampled function.
	/// </summary>
	/// <remarks> http://partners.adobe.com/public/developer/en/ps/sdk/TN5600.SampledFunctions.pdf</remarks>
	public class PdfSampleFunction : PdfFunction
	{
		/// <summary>
		/// Normalized samples from 0 to 1, laid out with all outputs of one grid point next to each
		/// other; null until LoadSamples runs, and again after RebuildActivity replaces the
		/// samples.
		/// </summary>
		private double[] data;

		internal PdfSampleFunction(PdfCosDictionary cosObject)
			: base(cosObject)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfSampleFunction class.
		/// </summary>
		public PdfSampleFunction()
		{
			// Type 0 marks the dictionary as a sampled function.
			RegisterView[PdfNames.FunctionType] = new PdfCosNumber(0);
		}

		/// <summary>
		/// Initializes a new instance of the PdfSampleFunction class.
		/// </summary>
		public PdfSampleFunction(int[] size, int bitsPerSample, PdfFunctionInterpolationMode interpolationMode, double[] encode, double[] decode, byte[] samples)
			: this()
		{
			this.Size = size;
			this.BitsPerSample = bitsPerSample;
			this.InterpolationMode = interpolationMode;
			this.Encode = encode;
			this.Decode = decode;
			this.Samples = samples;
		}

		/// <summary>
		/// Gets or sets the function table (samples).
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if 'value' is null.</exception>
		public byte[] Samples
		{
			get
			{
				return ((RegisterView as PdfCosStream).Stream);
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Samples");
				}

				(RegisterView as PdfCosStream).Stream = value;
			}
		}

		/// <summary>
		/// Gets or sets an array of length m, whose K-th element is the number of samples in the K-th input dimension.
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown if 'value' is null.</exception>
		public int[] Size
		{
			get
			{
				int[] size = null;
				PdfCosArray array = RegisterView[PdfNames.Size] as PdfCosArray;

				if (array != null)
				{
					size = array.UncheckOptions();
				}
				return size;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Size");
				}
				RegisterView[PdfNames.Size] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Gets or sets an array of 2 x m numbers specifying the linear mapping of input values into the domain of the function's sample table.
		/// </summary>
		public double[] Encode
		{
			get
			{
				double[] encode = null;
				PdfCosArray array = RegisterView[PdfNames.Encode] as PdfCosArray;

				if (array != null)
				{
					encode = array.DisableDeployment();
				}
				return encode;
			}
			set
			{
				if (value != null)
				{
					RegisterView[PdfNames.Encode] = new PdfCosArray(value);
				}
				else
				{
					RegisterView[PdfNames.Encode] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets an array of 2 x n numbers specifying the linear mapping of sample values into the range appropriate for the function's output values.
		/// </summary>
		public double[] Decode
		{
			get
			{
				double[] decode = null;
				PdfCosArray array = RegisterView[PdfNames.Decode] as PdfCosArray;

				if (array != null)
				{
					decode = array.DisableDeployment();
				}
				return decode;
			}
			set
			{
				if (value != null)
				{
					RegisterView[PdfNames.Decode] = new PdfCosArray(value);
				}
				else
				{
					RegisterView[PdfNames.Decode] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of bits that represent each sample.
		/// </summary>
		public int BitsPerSample
		{
			get
			{
				return RegisterView.HideIcon("/BitsPerSample", 0);
			}
			set
			{
				RegisterView[PdfNames.BitsPerSample] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the interpolation order.
		/// </summary>
		public PdfFunctionInterpolationMode InterpolationMode
		{
			get
			{
				return ((PdfFunctionInterpolationMode)RegisterView.HideIcon("/Order", 1));
			}

			set
			{
				RegisterView[PdfNames.Order] = new PdfCosNumber((int)value);
			}
		}


		/// <summary>
		/// Calculates the function value.
		/// </summary>
		/// <param name="input">The input values.</param>
		/// <returns>The result of calculation.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			// The sample table is decoded only once and then reused across calls.
			if (data == null)
			{
				this.LoadSamples();
			}

			int[] x0 = new int[32];
			int[] xn = new int[32];
			int[] e = new int[32];
			double[] r = new double[32];

			double x;
			int j;

			int[] size = this.Size;
			int m = this.ExtractResource;
			int n = this.HideRegistry;

			double[] output = new double[n];

			double[] domain = this.Domain;
			double[] range = this.Range;

			double[] encode = this.Encode;
			// Without Encode, each input's encode pair is 0 and size minus 1, the full grid index
			// span; for size 5 the pair is 0 and 4.
			if (encode == null)
			{
				encode = new double[2 * m];
				for (j = 0; j < m; j++)
				{
					encode[2 * j] = 0;
					encode[2 * j + 1] = size[j] - 1;
				}
			}

			double[] decode = this.Decode;
			// Without Decode, the Range pairs are used in its place.
			if (decode == null)
			{
				decode = new double[2 * n];
				for (j = 0; j < n; j++)
				{
					decode[2 * j] = range[2 * j];
					decode[2 * j + 1] = range[2 * j + 1];
				}
			}

			for (j = 0; j < m; j++)
			{
				// The input is first clamped to its domain pair, then encoded, then clamped again
				// to valid grid indices so the lookups below stay inside the table.
				x = input[j] > domain[2 * j + 1] ? domain[2 * j + 1] : input[j] < domain[2 * j] ? domain[2 * j] : input[j];
				x = EmulatorToken.UnregisterClient(x, domain[2 * j], domain[2 * j + 1], encode[2 * j], encode[2 * j + 1]);
				x = x > size[j] - 1 ? size[j] - 1 : x < 0 ? 0 : x;


				// Closest sample coordinates
				x0[j] = (int)Math.Floor(x);
				// For x = 2.3 this gives x0 = 2, xn = 3 and r = 0.3; at an exact grid point x0 and
				// xn coincide and r is 0.
				xn[j] = (int)Math.Ceiling(x);

				// Interpolation coefficient
				r[j] = x - x0[j];
			}

			// e holds the table stride of each input dimension, with outputs innermost: for n = 3
			// and size = [4, 5] the strides are 3 and 12.
			e[0] = n;
			for (j = 1; j < m; j++)
			{
				e[j] = e[j - 1] * size[j - 1];
			}

			for (j = 0; j < n; j++)
			{
				if (m == 1)
				{
					// linear
					double a = data[x0[0] * n + j];
					double b = data[xn[0] * n + j];
					double y = a + (b - a) * r[0];
					// The samples were normalized to the span 0 to 1, so 0 and 1 are passed
					// alongside the Decode pair, and the result is then clamped to the Range pair.
					output[j] = EmulatorToken.UnregisterClient(y, 0, 1, decode[2 * j], decode[2 * j + 1]);
					output[j] = output[j] > range[2 * j + 1] ? range[2 * j + 1] : output[j] < range[2 * j] ? range[2 * j] : output[j];
				}
				else if (m == 2)
				{
					//bilinear
					int n02 = n;
					int n12 = n02 * size[0];

					double a00 = data[x0[0] * n02 + x0[1] * n12 + j];
					double a10 = data[xn[0] * n02 + x0[1] * n12 + j];
					double a01 = data[x0[0] * n02 + xn[1] * n12 + j];
					double a11 = data[xn[0] * n02 + xn[1] * n12 + j];

					double a0 = a00 + (a10 - a00) * r[0];
					double a1 = a01 + (a11 - a01) * r[0];
					// Blends along the first dimension in both rows, then blends between the rows
					// using r[1].
					double aN = a0 + (a1 - a0) * r[1];

					output[j] = EmulatorToken.UnregisterClient(aN, 0, 1, decode[2 * j], decode[2 * j + 1]);
					output[j] = output[j] > range[2 * j + 1] ? range[2 * j + 1] : output[j] < range[2 * j] ? range[2 * j] : output[j];
				}
				else
				{
					// multilinear
					x = this.InterpolateMultilinear(data, e, x0, xn, r, m - 1, j);
					output[j] = EmulatorToken.UnregisterClient(x, 0, 1, decode[2 * j], decode[2 * j + 1]);
					output[j] = output[j] > range[2 * j + 1] ? range[2 * j + 1] : output[j] < range[2 * j] ? range[2 * j] : output[j];
				}
			}
			return output;
		}


		/// <summary>
		/// Recursively blends along dimension i. Each level adds its floor or ceiling coordinate
		/// times that dimension's stride to the offset, and dimension 0 reads the two samples
		/// directly, so m inputs read 2^m samples.
		/// </summary>
		private double InterpolateMultilinear(double[] samples, int[] e, int[] x0, int[] xn, double[] r, int i, int offset)
		{
			double p0, pn;
			int d1 = (x0[i]) * e[i] + offset;
			int d2 = (xn[i]) * e[i] + offset;

			if (i == 0)
			{
				p0 = samples[d1];
				pn = samples[d2];
			}
			else
			{
				p0 = InterpolateMultilinear(samples, e, x0, xn, r, i - 1, d1);
				pn = InterpolateMultilinear(samples, e, x0, xn, r, i - 1, d2);
			}
			return p0 + (pn - p0) * r[i];
		}

		private void LoadSamples()
		{
			int i = 0;
			// total starts at the output count and is multiplied by each dimension size as a long,
			// so a product past int.MaxValue is caught before allocating; for 3 outputs and size
			// [256, 256] it is 196608.
			long total = this.HideRegistry;
			int dims = this.ExtractResource;
			int[] sz = this.Size;

			if (total < 0)
			{
				throw new InvalidDataException("Invalid number of sampled function outputs.");
			}

			for (i = 0; i < dims; i++)
			{
				if (sz[i] <= 0)
				{
					throw new InvalidDataException("Invalid sampled function size.");
				}
				total *= sz[i];
				if (total > int.MaxValue)
				{
					throw new InvalidDataException("Sampled function table is too large.");
				}
			}


			data = new double[(int)total];

			Stream decodedStream = (RegisterView as PdfCosStream).DecodedStream;
			BitStreamReader reader = new BitStreamReader(decodedStream);

			int bitsPerSample = this.BitsPerSample;
			double value = 0;

			// Each sample is divided by 2^bits minus 1 so the table holds values from 0 to 1.
			// Byte-aligned widths read big-endian bytes straight from the decoded stream, while 1,
			// 2, 4 and 12 bits go through the bit reader.
			for (i = 0; i < total; i++)
			{
				switch (bitsPerSample)
				{
					case 1:
						value = reader.ReadBits(1);
						break;
					case 2:
						value = reader.ReadBits(2) / 3.0;
						break;
					case 4:
						value = reader.ReadBits(4) / 15.0;
						break;
					case 8:
						value = decodedStream.ReadByte() / 255.0;
						break;
					case 12:
						value = reader.ReadBits(12) / 4095.0;
						break;
					case 16:
						value = (uint)((decodedStream.ReadByte() << 8) | decodedStream.ReadByte()) / 65535.0;
						break;
					case 24:
						value = (uint)((decodedStream.ReadByte() << 16) | (decodedStream.ReadByte() << 8) | decodedStream.ReadByte()) / 16777215.0;
						break;
					case 32:
						value = (uint)((decodedStream.ReadByte() << 24) | (decodedStream.ReadByte() << 16) | (decodedStream.ReadByte() << 8) | decodedStream.ReadByte()) / 4294967295.0;
						break;
				}
				data[i] = value;
			}
		}

		internal override void RebuildActivity(PdfColorSpace pColorSpace)
		{
			// Only an RGB color space with a three-output range is converted; anything else leaves
			// the function unchanged.
			if (pColorSpace.Type == PdfColorSpaceType.Rgb)
			{
				double[] rng = this.Range;

				//rgb
				if (rng.Length == 6)
				{

					double[] newRange = new double[2];
					// Collapses the three output bounds into one using the luma weights 0.2126,
					// 0.7152 and 0.0722, applied separately to the lower and upper bounds.
					newRange[0] = 0.2126 * rng[0] + 0.7152 * rng[2] + 0.0722 * rng[4];
					newRange[1] = 0.2126 * rng[1] + 0.7152 * rng[3] + 0.0722 * rng[5];

					double[] decode = this.Decode;
					double[] newDecode = null;
					if (decode != null && decode.Length == 6)
					{
						newDecode = new double[2];
						newDecode[0] = 0.2126 * decode[0] + 0.7152 * decode[2] + 0.0722 * decode[4];
						newDecode[1] = 0.2126 * decode[1] + 0.7152 * decode[3] + 0.0722 * decode[5];
					}

					// szo is the number of grid points, the product of all Size entries; in the
					// old table each point holds three interleaved bytes.
					int szo = 1;
					foreach (int s in Size)
					{
						szo *= s;
					}
					byte[] newSamples = null;
					byte[] samples = this.Samples;
					// Only 8-bit tables are rewritten; for other widths newSamples stays null, and
					// the range, decode and samples all stay as they were.
					if (this.BitsPerSample == 8)
					{
						newSamples = new byte[szo];
						for (int i = 0; i < szo; i++)
						{
							// For a point of (255, 0, 0) this gives 54.213, which the cast
							// truncates to 54.
							newSamples[i] = (byte)(0.2126 * samples[3 * i] + 0.7152 * samples[3 * i + 1] + 0.0722 * samples[3 * i + 2]);
						}
					}

					if (newSamples != null)
					{
						this.Samples = newSamples;
						// Clearing the cache makes the next Calculate unpack the new
						// single-channel table.
						this.data = null;
						this.Range = newRange;
						if (newDecode != null)
						{
							this.Decode = newDecode;
						}
					}
				}
			}
		}
	}
}
