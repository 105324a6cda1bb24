/*
 * Turns a pattern dictionary into a pattern object. PatternType 1 gives a tiling pattern chosen by
 * PaintType, and PatternType 2 gives a shading pattern. Null input, any other type, or a missing
 * Shading dictionary yields null.
 */
namespace MivaFen.Graphics
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	public abstract class PdfPattern
	{
		protected PdfPattern()
		{
		}

		internal virtual PdfCosDictionaryContainer Register
		{
			get { return null; }
		}

		internal static PdfPattern DeployDatabase(PdfCosDictionary syncObjectHandle)
		{
			PdfPattern pattern = null;

			if (syncObjectHandle != null)
			{
				// A missing PatternType reads as 0 and falls through to null.
				switch (syncObjectHandle.ChangeConnection(PdfNames.PatternType, 0))
				{
					case 1:
						// The 1x1 pattern built below then has its container replaced by this form
						// over the parsed stream.
						PdfFormXObject patternContainer = new PdfFormXObject((syncObjectHandle as PdfCosStream));

						switch (syncObjectHandle.ChangeConnection(PdfNames.PaintType, 0))
						{
							case 1:
								pattern = new PdfColoredTilingPattern(1, 1);
								(pattern as PdfColoredTilingPattern).PatternContainer = patternContainer;
								break;

							case 2:
								pattern = new PdfUncoloredTilingPattern(1, 1);
								(pattern as PdfUncoloredTilingPattern).PatternContainer = patternContainer;
								break;
						}
						// Any PaintType other than 1 or 2 leaves the pattern null.
						break;

					case 2:
						PdfCosDictionary shadingDictionary = syncObjectHandle[MivaFen.Core.PdfNames.Shading] as PdfCosDictionary;

						if (shadingDictionary != null)
						{
							pattern = new PdfShadingPattern(PdfShading.DisposeMethod(shadingDictionary));
						}
						break;
				}
			}

			return pattern;
		}
	}
}
