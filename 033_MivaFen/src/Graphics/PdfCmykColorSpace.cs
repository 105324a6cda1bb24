/*
 * Describes the device CMYK space, with four components that are copied through unchanged. RGB
 * output is produced by the multilinear CMYK model in PdfColorUtility.
 */
namespace MivaFen.Graphics
{
	using System.ComponentModel;
	using MivaFen.Core;

	public class PdfCmykColorSpace : PdfColorSpace
	{
		/// <summary>
		/// The constructor is public, so other instances can exist next to Instance; Equals treats
		/// every PdfCmykColorSpace as equal.
		/// </summary>
		public PdfCmykColorSpace() : base(PdfNames.DeviceCMYK)
		{
			type = PdfColorSpaceType.Cmyk;
		}

		private static PdfCmykColorSpace _instance = new PdfCmykColorSpace();

		public override bool Equals(object obj)
		{
			var colorSpace = obj as PdfCmykColorSpace;
			if (colorSpace == null)
				return false;

			return true;
		}

		public static PdfCmykColorSpace Instance
		{
			get { return _instance; }
		}

		internal override string ShowPlugin
		{
			// Returns the fixed resource name in place of the generated /CS_ name from the base
			// class.
			get { return @"/DeviceCMYK"; }
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override int ColorComponentCount
		{
			get { return 4; }
		}

		internal override PdfColorSpaceType SortImage
		{
			get { return PdfColorSpaceType.Cmyk; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset, int threadID)
		{
			double r = 0;
			double g = 0;
			double b = 0;
			// The utility returns r, g and b in 0..1; each is scaled to 0..255 and rounded.
			PdfColorUtility.ConvertCmykToRgb(color, colorOffset, ref r, ref g, ref b);
			rgb[rgbOffset] = (byte) (r*255 + 0.5);
			rgb[rgbOffset + 1] = (byte) (g*255 + 0.5);
			rgb[rgbOffset + 2] = (byte) (b*255 + 0.5);
		}

		/// <summary>
		/// Copies the four components at lastData to reasonHeader without conversion.
		/// </summary>
		internal override void UncheckAssembly(double[] versionID, int lastData, double[] colorInitialized, int reasonHeader)
		{
			colorInitialized[reasonHeader] = versionID[lastData];
			colorInitialized[reasonHeader + 1] = versionID[lastData + 1];
			colorInitialized[reasonHeader + 2] = versionID[lastData + 2];
			colorInitialized[reasonHeader + 3] = versionID[lastData + 3];
		}

		internal override PdfColor RebuildAssembly(double[] versionID)
		{
			return new PdfCmykColor(versionID[0], versionID[1], versionID[2], versionID[3]);
		}
	}
}
