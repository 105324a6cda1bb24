using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class DictionaryUncontainer
	{
		public DictionaryUncontainer()
		{
		}

		// It expected that dictionary is of container type
		// The aim of that function is to be used as copy constructor for dictionaries of container types.
		// By calling it we perform uncontainer of all items inside container.
		internal static PdfCosDictionary UncontainPageDictionary(PdfCosDictionary cosDictionary)
		{
			// The page is copied first so that replacing Annots and Contents does not alter the
			// caller's dictionary.
			cosDictionary = CopyDictionary(cosDictionary);

			UncontainAnnotations(cosDictionary);
			UncontainContents(cosDictionary);

			return cosDictionary;
		}

		internal static PdfCosDictionary CopyDictionary(PdfCosDictionary cosDictionary)
		{
			// The copy keeps the container or plain kind of the source. It is shallow, so values
			// are shared with the source.
			PdfCosDictionary uncontainedDictionary = cosDictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

			foreach (var item in cosDictionary.Children)
			{
				uncontainedDictionary[item.Key] = item.Value;
			}

			return uncontainedDictionary;
		}

		// It expected that dictionary is of container type
		// It removes containers from annotation of page if any.
		internal static void UncontainAnnotations(PdfCosDictionary cosDictionary)
		{
			PdfCosArray cosArray = cosDictionary[PdfNames.Annots] as PdfCosArray;

			if (cosArray != null)
			{
				PdfCosArray newCosArray = new PdfCosArray();

				for (int i = 0; i < cosArray.Length; i++)
				{
					// Direct annotation dictionaries are copied one level deep. Indirect
					// references are kept as they are, and any other entry is dropped.
					PdfCosDictionary cosDictionaryItem = cosArray[i] as PdfCosDictionary;

					if (cosDictionaryItem != null)
					{
						cosDictionaryItem = CopyDictionary(cosDictionaryItem);
						newCosArray.Add(cosDictionaryItem);
					}
					else
					{
						PdfCosIndirectReference cosIndirectReference = cosArray[i] as PdfCosIndirectReference;

						if (cosIndirectReference != null)
						{
							newCosArray.Add(cosIndirectReference);
						}
					}
				}

				// The new array replaces Annots only in the copy, leaving the source array
				// untouched.
				cosDictionary[PdfNames.Annots] = newCosArray;
			}
		}

		// It expected that dictionary is of container type
		// It removes may be not necessary containers from content array
		internal static void UncontainContents(PdfCosDictionary cosDictionary)
		{
			PdfCosArray cosArray = cosDictionary[PdfNames.Contents] as PdfCosArray;

			if (cosArray != null)
			{
				// A fresh array holding the same elements, so later changes to the copy's Contents
				// list leave the source's array unchanged.
				PdfCosArray newCosArray = new PdfCosArray();

				for (int i = 0; i < cosArray.Length; i++)
				{
					newCosArray.Add(cosArray[i]);
				}

				cosDictionary[PdfNames.Contents] = newCosArray;
			}
		}
	}
}
