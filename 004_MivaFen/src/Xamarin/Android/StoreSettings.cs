/*
 * Builds a new page dictionary from a given one by copying its top-level entries. It then gives
 * the copy its own Annots and Contents arrays. ShowDomain must run first so that JoinImage and
 * ReduceOutline change the copy and leave the caller's dictionary as it was.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class StoreSettings
	{
		internal static PdfCosDictionary ConnectForm(PdfCosDictionary dictionary)
		{
			dictionary = ShowDomain(dictionary);

			JoinImage(dictionary);

			ReduceOutline(dictionary);

			return dictionary;
		}

		internal static PdfCosDictionary ShowDomain(PdfCosDictionary dictionary)
		{
			// Keeps the container subtype of the source, while the nested values are moved across
			// as they are.
			var copy = dictionary is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();
			foreach (var keyValuePair in dictionary.FindOptions)
			{
				copy[keyValuePair.Key] = keyValuePair.Value;
			}
			return copy;
		}

		internal static void JoinImage(PdfCosDictionary dictionary)
		{
			// Inline annotation dictionaries are copied one level deep and indirect references are
			// kept. Any other kind of entry is left out of the new array.
			var cosArray = dictionary[PdfNames.Annots] as PdfCosArray;
			if (cosArray != null)
			{
				var cosArray2 = new PdfCosArray();
				for (var i = 0; i < cosArray.Length; i++)
				{
					var cosDictionary = cosArray[i] as PdfCosDictionary;
					if (cosDictionary != null)
					{
						cosDictionary = ShowDomain(cosDictionary);
						cosArray2.Add(cosDictionary);
						continue;
					}
					var cosIndirectReference = cosArray[i] as PdfCosIndirectReference;
					if (cosIndirectReference != null)
					{
						cosArray2.Add(cosIndirectReference);
					}
				}
				dictionary[PdfNames.Annots] = cosArray2;
			}
		}

		internal static void ReduceOutline(PdfCosDictionary dictionary)
		{
			// Fills a new Contents array with the same items, so adding to or removing from the
			// copy's list does not change the source's array.
			var cosArray = dictionary[PdfNames.Contents] as PdfCosArray;
			if (cosArray != null)
			{
				var cosArray2 = new PdfCosArray();
				for (var i = 0; i < cosArray.Length; i++)
				{
					cosArray2.Add(cosArray[i]);
				}
				dictionary[PdfNames.Contents] = cosArray2;
			}
		}
	}
}
