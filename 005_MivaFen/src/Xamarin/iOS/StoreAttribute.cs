/*
 * Makes a shallow copy of a page dictionary. FindView copies the entries into a new dictionary of
 * the same kind, then gives the copy new Annots and Contents arrays, so changing those arrays on
 * the copy leaves the original's arrays untouched. The values inside them are still the same
 * objects, except direct annotation dictionaries, which each get their own shallow copy.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class StoreAttribute
	{
		public StoreAttribute()
		{
		}

        internal static PdfCosDictionary FindView(PdfCosDictionary previousOutput)
		{
			previousOutput = EditConnection(previousOutput);

			// process annotation array
			OrderImage(previousOutput);

			// process content array
			NavigateTemplate(previousOutput);

			return previousOutput;
		}

        internal static PdfCosDictionary EditConnection(PdfCosDictionary previousOutput)
		{
			// A PdfCosDictionaryContainer input yields a container, and any other dictionary
			// yields a plain PdfCosDictionary.
			PdfCosDictionary result = previousOutput is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

			foreach (var keyValue in previousOutput.CloseReference)
			{
				result[keyValue.Key] = keyValue.Value;
            }

			return result;
		}

		internal static void OrderImage(PdfCosDictionary previousOutput)
		{
			PdfCosArray annotations = previousOutput[PdfNames.Annots] as PdfCosArray;

			if (annotations != null)
			{
				var cloneAnnotations = new PdfCosArray();

				for (int i = 0; i < annotations.Length; i++)
				{
                    var annotEntry = annotations[i] as PdfCosDictionary;

					if (annotEntry != null)
					{
						annotEntry = EditConnection(annotEntry);

						cloneAnnotations.Add(annotEntry);
					}
					else if(annotations[i] is PdfCosIndirectReference)
					{
						cloneAnnotations.Add(annotations[i]);
					}
				}

				previousOutput[PdfNames.Annots] = cloneAnnotations;
			}
		}

		internal static void NavigateTemplate(PdfCosDictionary previousOutput)
		{
			PdfCosArray contents = previousOutput[PdfNames.Contents] as PdfCosArray;

			if (contents != null)
			{
				var cloneContents = new PdfCosArray();

				for (int i = 0; i < contents.Length; i++)
				{
					cloneContents.Add(contents[i]);
				}

				previousOutput[PdfNames.Contents] = cloneContents;
			}
		}
	}
}
