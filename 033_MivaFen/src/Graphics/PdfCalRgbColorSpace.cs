/*
 * Converts colours in a calibrated RGB space, stored as a two-element array of the /CalRGB name
 * and a parameter dictionary, into device RGB. The WhitePoint, BlackPoint, Gamma and Matrix
 * properties read and write entries of that dictionary. Both conversion methods read Gamma and
 * Matrix on each call and fall back to 1.0 and the identity when they are absent. Each component
 * is gamma-adjusted, mixed by the matrix into XYZ, turned into linear sRGB with the standard
 * XYZ-to-sRGB matrix, then sRGB-encoded and clamped to 0..1.
 */
namespace MivaFen.Graphics
{
	using System;
	using System.ComponentModel;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	
	public class PdfCalRgbColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Scratch buffer for this instance, used by both conversion methods; each call overwrites
		/// its first three slots with the gamma-adjusted input.
		/// </summary>
		private double[] _lastData;

		/// <summary>
		/// Wraps an array read from a document; every property below expects element 1 to be the
		/// parameter dictionary.
		/// </summary>
		internal PdfCalRgbColorSpace(PdfCosArray versionID) : base(versionID)
		{
			type = PdfColorSpaceType.CalRgb;
			_lastData = new double[32];
		}

		public PdfCalRgbColorSpace() : base(new PdfCosArray())
		{
			// The dictionary has to be added before WhitePoint is set, because the WhitePoint
			// setter writes into element 1.
			GenerateServer.Add(PdfNames.CalRGB);
			GenerateServer.Add(new PdfCosDictionary());
			WhitePoint = new double[] {0.9505, 1.0, 1.089};
			type = PdfColorSpaceType.CalRgb;
			_lastData = new double[32];
		}

		internal PdfCosArray GenerateServer
		{
			get { return DisconnectBookmark as PdfCosArray; }
		}

		public double[] WhitePoint
		{
			get
			{
				var results = default(double[]);
				// A missing entry, or one that is not an array, makes the getter return null.
				var array = (GenerateServer[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
				if ((array != null))
					results = array.DisableDeployment();

				return results;
			}
			set
			{
				// WhitePoint must always hold three values and cannot be cleared, unlike
				// BlackPoint, Gamma and Matrix, which accept null.
				if ((value == null) || (value.Length != 3))
				{
					throw new ArgumentOutOfRangeException("WhitePoint", @"WhitePoint array must have 3 elements.");
				}
				(GenerateServer[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}

		public double[] BlackPoint
		{
			get
			{
				var results = default(double[]);
				var array = (GenerateServer[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
				if ((array != null))
					results = array.DisableDeployment();

				return results;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException("BlackPoint", @"BlackPoint array must have 3 elements.");
					}
				}
				var dictionary = GenerateServer[1] as PdfCosDictionary;
				if (value != null)
				{
					dictionary[PdfNames.BlackPoint] = new PdfCosArray(value);
				}
				else
				{
					// A null value assigns null to the entry instead of storing an array.
					dictionary[PdfNames.BlackPoint] = null;
				}
			}
		}

		public double[] Gamma
		{
			get
			{
				var results = default(double[]);
				var array = (GenerateServer[1] as PdfCosDictionary)[PdfNames.Gamma] as PdfCosArray;
				if ((array != null))
					results = array.DisableDeployment();

				return results;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
					{
						throw new ArgumentOutOfRangeException("Gamma", @"Gamma array must have 3 elements.");
					}
				}
				var dictionary = GenerateServer[1] as PdfCosDictionary;
				if (value != null)
				{
					dictionary[PdfNames.Gamma] = new PdfCosArray(value);
				}
				else
				{
					dictionary[PdfNames.Gamma] = null;
				}
			}
		}

		public double[] Matrix
		{
			get
			{
				var results = default(double[]);
				var array = (GenerateServer[1] as PdfCosDictionary)[PdfNames.Matrix] as PdfCosArray;
				if ((array != null))
					results = array.DisableDeployment();

				return results;
			}
			set
			{
				// The matrix is nine numbers, read below in column order: a = m0*r + m3*g + m6*b.
				if ((value != null) && (value.Length != 9))
				{
					throw new ArgumentOutOfRangeException("Matrix", @"Matrix array must have 9 elements.");
				}
				var dictionary = GenerateServer[1] as PdfCosDictionary;
				if (value != null)
				{
					dictionary[PdfNames.Matrix] = new PdfCosArray(value);
				}
				else
				{
					dictionary[PdfNames.Matrix] = null;
				}
			}
		}

		public override int ColorComponentCount
		{
			get { return 3; }
		}

		/// <summary>
		/// SortImage reports Rgb for this space, while Type reports CalRgb.
		/// </summary>
		internal override PdfColorSpaceType SortImage
		{
			get { return PdfColorSpaceType.Rgb; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			var array = Gamma;
			if (array == null)
				array = new double[] {1.0, 1.0, 1.0};

			// Only the first three values from colorOffset are read.
			Array.Copy(color, colorOffset, _lastData, 0, 3);

			// Each component is rounded to 0..255, raised to its gamma and rounded again; for
			// example 0.5 with gamma 2.2 gives 128, then 56, then about 0.2196.
			for (var i = 0; i < 3; i++)
			{
				_lastData[i] = (int) (255.0*_lastData[i] + 0.5);
				_lastData[i] = (int) (255.0*Math.Pow(_lastData[i]/255.0, array[i]) + 0.5);
				_lastData[i] = _lastData[i]/255.0;
			}

			var matrix = Matrix;
			if (matrix == null)
				matrix = new double[] {1.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 1.0};

			var a = (matrix[0]*_lastData[0] + matrix[3]*_lastData[1] + matrix[6]*_lastData[2]);
			var b = (matrix[1]*_lastData[0] + matrix[4]*_lastData[1] + matrix[7]*_lastData[2]);
			var c = (matrix[2]*_lastData[0] + matrix[5]*_lastData[1] + matrix[8]*_lastData[2]);
			var d = new double[3];
			// Converts XYZ to linear sRGB.
			d[0] = (a*3.240479 - b*1.53715 - c*0.498535);
			d[1] = (-a*0.969256 + b*1.875992 + c*0.041556);
			d[2] = (a*0.055648 - b*0.204043 + c*1.057311);

			for (var i = 0; i < 3; i++)
			{
				// Applies the sRGB transfer curve, then clamps to 0..1. For white (1,1,1) with the
				// defaults, red comes out near 1.2048 before clamping and ends up as 255.
				d[i] = (d[i] <= 0.0031308) ? 12.92*d[i] : 1.055*Math.Pow(d[i], 1.0/2.4) - 0.055;
				d[i] = (d[i] > 1.0) ? 1.0 : ((d[i] < 0.0) ? 0.0 : d[i]);
			}

			// Adding 0.5 before the byte cast rounds to the nearest value.
			rgb[rgbOffset] = (byte) (255.0*d[0] + 0.5);
			rgb[rgbOffset + 1] = (byte) (255.0*d[1] + 0.5);
			rgb[rgbOffset + 2] = (byte) (255.0*d[2] + 0.5);
		}

		/// <summary>
		/// Runs the same pipeline as ConvertToRgb but writes the clamped 0..1 doubles at
		/// reasonHeader instead of bytes.
		/// </summary>
		internal override void UncheckAssembly(double[] versionID, int lastData, double[] colorInitialized, int reasonHeader)
		{
			var array = Gamma;
			if (array == null)
				array = new double[] {1.0, 1.0, 1.0};

			Array.Copy(versionID, lastData, _lastData, 0, 3);

			for (var i = 0; i < 3; i++)
			{
				_lastData[i] = (int) (255.0*_lastData[i] + 0.5);
				_lastData[i] = (int) (255.0*Math.Pow(_lastData[i]/255.0, array[i]) + 0.5);
				_lastData[i] = _lastData[i]/255.0;
			}

			var matrix = Matrix;
			if (matrix == null)
				matrix = new double[] {1.0, 0.0, 0.0, 0.0, 1.0, 0.0, 0.0, 0.0, 1.0};

			var a = (matrix[0]*_lastData[0] + matrix[3]*_lastData[1] + matrix[6]*_lastData[2]);
			var b = (matrix[1]*_lastData[0] + matrix[4]*_lastData[1] + matrix[7]*_lastData[2]);
			var c = (matrix[2]*_lastData[0] + matrix[5]*_lastData[1] + matrix[8]*_lastData[2]);
			colorInitialized[reasonHeader] = (a*3.240479 - b*1.53715 - c*0.498535);
			colorInitialized[reasonHeader + 1] = (-a*0.969256 + b*1.875992 + c*0.041556);
			colorInitialized[reasonHeader + 2] = (a*0.055648 - b*0.204043 + c*1.057311);

			for (var i = 0; i < 3; i++)
			{
				colorInitialized[reasonHeader + i] = (colorInitialized[reasonHeader + i] <= 0.0031308) ? 12.92*colorInitialized[reasonHeader + i] : 1.055*Math.Pow(colorInitialized[reasonHeader + i], 1.0/2.4) - 0.055;
				colorInitialized[reasonHeader + i] = (colorInitialized[reasonHeader + i] > 1.0) ? 1.0 : ((colorInitialized[reasonHeader + i] < 0.0) ? 0.0 : colorInitialized[reasonHeader + i]);
			}
		}

		/// <summary>
		/// Builds a colour in this space from the first three values; any further values are
		/// ignored.
		/// </summary>
		internal override PdfColor RebuildAssembly(double[] versionID)
		{
			var results = new PdfCalRgbColor(this);
			results.Red = versionID[0];
			results.Green = versionID[1];
			results.Blue = versionID[2];
			return results;
		}
	}
}
