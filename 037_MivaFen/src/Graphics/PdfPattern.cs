using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Defines a base Pdf pattern of the tiling or shading type.
	/// </summary>
	public abstract class PdfPattern
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfPattern"/> class.
		/// </summary>
		protected PdfPattern()
		{
		}

		/// <summary>
		/// Gets the container.
		/// </summary>
		/// <returns>
		/// The container.
		/// </returns>
		internal virtual PdfCosDictionaryContainer Container
		{
			get
			{
				return null;
			}
		}
		
		/// <summary>
		/// Creates from internal.
		/// </summary>
		/// <param name="patternDict">
		/// The pattern dictionary.
		/// </param>
		/// <returns>
		/// PdfPattern.
		/// </returns>
		internal static PdfPattern CreateFromInternal(PdfCosDictionary patternDict)
		{
			PdfPattern pattern = null;

			if (patternDict != null)
			{
				// Missing PatternType or PaintType entries read as 0 and match no case, so the
				// result is null.
				var patternType = patternDict.AddQueue(PdfNames.PatternType, 0);

				switch (patternType)
				{
					case 1:
						// Tiling patterns wrap the existing dictionary as a form stream; the 1 by
						// 1 size given to the new pattern is replaced when its container is
						// swapped in.
						PdfFormXObject formXObject = new PdfFormXObject(patternDict as PdfCosStream);

						switch (patternDict.AddQueue(PdfNames.PaintType, 0))
						{
							case 1:
								pattern = new PdfColoredTilingPattern(1, 1);
								(pattern as PdfColoredTilingPattern).PatternContainer = formXObject;
								break;
							case 2:
								pattern = new PdfUncoloredTilingPattern(1, 1);
								(pattern as PdfUncoloredTilingPattern).PatternContainer = formXObject;
								break;
						}												
						break;
					case 2:
						var shadingDict = patternDict[PdfNames.Shading] as PdfCosDictionary;
						// A shading pattern without a Shading dictionary yields null.
						if (shadingDict != null)				
						{
							pattern = new PdfShadingPattern(PdfShading.CheckBuilder(shadingDict));
						}
						break;
				}
			}

			return pattern;
		}
	}
}
