/*
 * Builds a pattern object from a pattern dictionary, choosing the subclass by PatternType and, for
 * tiling patterns, by PaintType. Tiling patterns take a form XObject over the same dictionary as
 * their container, and shading patterns wrap a shading built from the Shading entry.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	/// <summary>Represents a PDF pattern.</summary>
	public abstract class PdfPattern
	{
		protected PdfPattern()
		{
		}

		internal virtual PdfCosDictionaryContainer NavigateMenuItem => null;

		internal static PdfPattern OrderMenuItem(PdfCosDictionary patternDictionary)
		{
			PdfPattern pdfPattern = null;
			int num = patternDictionary.PublishPartition(Core.PdfNames.PatternType, 0);
			// A PatternType other than 1 or 2 returns null.
			switch (num)
			{
			case 1:
				var pdfFormXObject = new PdfFormXObject(patternDictionary as PdfCosStream);
				switch (patternDictionary.PublishPartition(Core.PdfNames.PaintType, 0))
				{
				case 1:
					// The 1 by 1 size matters little, because the container is replaced next by
					// the form built from the dictionary.
					pdfPattern = new PdfColoredTilingPattern(1, 1);
					(pdfPattern as PdfColoredTilingPattern).PatternContainer = pdfFormXObject;
					break;

				case 2:
					pdfPattern = new PdfUncoloredTilingPattern(1, 1);
					(pdfPattern as PdfUncoloredTilingPattern).PatternContainer = pdfFormXObject;
					break;

				default:
					break;
				}

				break;

			case 2:
				PdfCosDictionary pdfCosDictionary = patternDictionary[Core.PdfNames.Shading] as PdfCosDictionary;
				// A missing or non-dictionary Shading entry leaves the result null.
				if (pdfCosDictionary != null)
				{
					var shading = PdfShading.RebuildToolbar(pdfCosDictionary);
					pdfPattern = new PdfShadingPattern(shading);
				}

				break;

			default:
				break;
			}

			return pdfPattern;
		}
	}
}
