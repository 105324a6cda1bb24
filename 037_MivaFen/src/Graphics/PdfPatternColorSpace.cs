/*
 * Describes the PDF Pattern color space over a PdfCosArray. The public constructor keeps the given
 * pattern and appends Pattern then DeviceRGB, while the internal one wraps an existing array and
 * leaves Pattern null. Both set the same stroke and fill operators, and HideDialog ignores its
 * components, returning a PdfPatternColor.
 */
using MivaFen.Core.Cos;
namespace MivaFen.Graphics
{
	public class PdfPatternColorSpace : PdfColorSpace
	{
		private PdfPattern colorPattern;

		internal PdfCosArray UncheckDirectory {
			get {
				return base.ChangeEditor as PdfCosArray;
			}
		}

		public PdfPattern Pattern {
			get {
				return colorPattern;
			}
		}

		public PdfPatternColorSpace(PdfPattern pattern)
			: base(new PdfCosArray())
		{
			colorPattern = pattern;
			type = PdfColorSpaceType.Pattern;
			strokeOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 35842);
			fillOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 35849);
			UncheckDirectory.Add(MivaFen.Core.PdfNames.Pattern);
			UncheckDirectory.Add(MivaFen.Core.PdfNames.DeviceRGB);
		}

		internal PdfPatternColorSpace(PdfCosArray cosArray)
			: base(cosArray)
		{
			type = PdfColorSpaceType.Pattern;
			strokeOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 35842);
			fillOperator = MivaFen.Wpf.MemoryInfo.BatchBuildMethod( 35849);
		}

		internal override PdfColor HideDialog(double[] components)
		{
			return new PdfPatternColor(this);
		}
	}
}
