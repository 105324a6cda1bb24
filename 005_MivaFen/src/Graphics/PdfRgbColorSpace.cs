/*
 * Models the three-component device RGB colour space, named by PdfNames.DeviceRGB, with a shared
 * Instance that PdfRgbColor binds to. Component doubles in 0–1 become bytes through ConvertToRgb
 * and FreeAddin, and ChangeResource copies them unchanged.
 */
using System.ComponentModel;
using MivaFen.Core;

namespace MivaFen.Graphics
{
	public class PdfRgbColorSpace : PdfColorSpace
	{
		public PdfRgbColorSpace()
			: base(PdfNames.DeviceRGB)
		{
			type = PdfColorSpaceType.Rgb;
		}

		/// <summary>
		/// Equals tests only the type, so separately constructed instances still compare equal to
		/// this one.
		/// </summary>
		private static PdfRgbColorSpace instance = new PdfRgbColorSpace();

		public override bool Equals(object obj)
		{
			return obj is PdfRgbColorSpace;
		}

		public static PdfRgbColorSpace Instance => instance;

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal override string ConnectDeployment => PdfNames.DeviceRGB;

		public override int ColorComponentCount => 3;

		internal override PdfColorSpaceType OrderForm => PdfColorSpaceType.Rgb;

		/// <summary>
		/// Values above 1 are clamped in the caller's array itself before conversion. Each
		/// component is then scaled and rounded, so 0.5 gives 0.5 × 255 + 0.5 = 128.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			if (color[colorOffset] > 1.0)
			{
				color[colorOffset] = 1.0;
			}
			if (color[colorOffset + 1] > 1.0)
			{
				color[colorOffset + 1] = 1.0;
			}
			if (color[colorOffset + 2] > 1.0)
			{
				color[colorOffset + 2] = 1.0;
			}
			rgb[rgbOffset] = (byte)(color[colorOffset] * 255.0 + 0.5);
			rgb[rgbOffset + 1] = (byte)(color[colorOffset + 1] * 255.0 + 0.5);
			rgb[rgbOffset + 2] = (byte)(color[colorOffset + 2] * 255.0 + 0.5);
		}

		internal override void ChangeResource(double[] source, int sourceOffset, double[] target, int targetOffset)
		{
			target[targetOffset] = source[sourceOffset];
			target[targetOffset + 1] = source[sourceOffset + 1];
			target[targetOffset + 2] = source[sourceOffset + 2];
		}

		/// <summary>
		/// A null array or one without exactly three components yields black.
		/// </summary>
		internal override PdfColor FreeAddin(double[] components)
		{
			if (components == null || components.Length != 3)
			{
				return new PdfRgbColor();
			}
			return new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
		}
	}
}
