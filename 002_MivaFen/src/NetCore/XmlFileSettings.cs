using MivaFen.Graphics;

namespace MivaFen.NetCore
{
	internal class XmlFileSettings : PdfFontMetrics
	{
		int[] widths;

		internal XmlFileSettings(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
			double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
			: base(name, ascent, descent, leading, capHeight, xHeight,
			stemV, stemH, averageWidth, maxWidth, boundingBox)
		{
			widths = new int[256];
		}

		internal int[] BatchBuildMemory
		{
			get
			{
				return widths;
			}
			set
			{
				widths = value;
			}
		}

		internal override int DisposeView(int code)
		{
			int width = 0;
			if ((code >= 0) && (code < widths.Length))
			{
				width = widths[code];
			}
			return width;
		}
	}
}
