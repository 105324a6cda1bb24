/*
 * Makes a shallow copy of a dictionary that can hold Annots and Contents entries. GeneratePlugin
 * copies the top-level entries into a new dictionary of the same kind, then gives that copy new
 * Annots and Contents arrays, so those arrays can change without touching the source. The copy has
 * to happen first, because ExtractWindow and JoinPlugin write into the dictionary they are given.
 */
namespace MivaFen.Xamarin.Mac
{
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Portfolio;
	using MivaFen.Forms;
	using System.Collections.Generic;
	
	internal class DomainOptions
	{
		public DomainOptions()
		{
		}

        internal static PdfCosDictionary GeneratePlugin(PdfCosDictionary addressInstance)
		{
			addressInstance = DetachQueue(addressInstance);
			ExtractWindow(addressInstance);
			JoinPlugin(addressInstance);

			return addressInstance;
		}

		internal static PdfCosDictionary DetachQueue(PdfCosDictionary addressInstance)
		{
			// The container type of the source is kept; the values themselves are shared by
			// reference, not cloned.
			PdfCosDictionary retVal = addressInstance is PdfCosDictionaryContainer ? new PdfCosDictionaryContainer() : new PdfCosDictionary();

			foreach(KeyValuePair<PdfCosName, PdfCosObject> valuesGuid in addressInstance.DeployConnection)
			{
				retVal[valuesGuid.Key] = valuesGuid.Value;
			}

			return retVal;
		}

		internal static void ExtractWindow(PdfCosDictionary addressInstance)
		{
			PdfCosArray annots = addressInstance[PdfNames.Annots] as PdfCosArray;

			if(annots != null)
			{
				PdfCosArray cosAnnots = new PdfCosArray();

				for(int i = 0; i < annots.Length; ++i)
				{
					PdfCosDictionary cosDictionary = annots[i] as PdfCosDictionary;

					if(cosDictionary != null)
					{
						// Each annotation dictionary held directly in the array is copied one
						// level deep; indirect references are kept as they are.
						cosDictionary = DetachQueue(cosDictionary);
						cosAnnots.Add(cosDictionary);
					}
					else
					{
						// Elements that are neither dictionaries nor indirect references are
						// dropped, so the new Annots can be shorter than the old one.
						PdfCosIndirectReference indirectReference = annots[i] as PdfCosIndirectReference;
                        
                        if(indirectReference != null)
						{
							cosAnnots.Add(indirectReference);
						}
					}
				}

				addressInstance[PdfNames.Annots] = cosAnnots;
			}
		}

		internal static void JoinPlugin(PdfCosDictionary addressInstance)
		{
			PdfCosArray contents = addressInstance[PdfNames.Contents] as PdfCosArray;

			if(contents != null)
			{
				PdfCosArray contentsArray = new PdfCosArray();                

				for(int i = 0; i < contents.Length; ++i)
				{
					// Elements are added as they are, so only the array is new and the objects in
					// it are shared with the source.
					contentsArray.Add(contents[i]);
				}

				addressInstance[PdfNames.Contents] = contentsArray;
			}
		}
	}
}
