/*
 * Merges duplicate color space resources across a document's pages so that matching entries share
 * one object. Both entry points pass each page's Resources to DetachQueue with a table of distinct
 * color spaces and a set of visited forms, both shared for the whole pass. DetachQueue replaces an
 * entry with the first stored object that IsLogicalMatch accepts and stores unmatched ones as
 * Cos0, Cos1 and so on. It descends into each form once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class TextFileToken
	{
		internal static void GeneratePlugin(PartitionQueue addressInstance)
		{
			var queryHeader = new Dictionary<string, PdfCosObject>();
			var currentCategory = new HashSet<PdfCosDictionaryContainer>();

			PdfCosDictionary activityImage = addressInstance.LoadToolbox[PdfNames.Pages] as PdfCosDictionary;
			// DeployActivity is cleared before LoadImage is given the Pages dictionary; the loop
			// then reads DeployActivity as that call leaves it.
			addressInstance.DeployActivity.Clear();
			addressInstance.LoadImage(activityImage);

			for (int i = 0; i < addressInstance.DeployActivity.Count; i++)
			{
				PdfCosDictionary resources = addressInstance.DeployActivity[i][PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					DetachQueue(resources, queryHeader, currentCategory);
				}
			}
		}

		internal static void GeneratePlugin(PdfFixedDocument addressInstance)
		{
			var queryHeader = new Dictionary<string, PdfCosObject>();
			var currentCategory = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < addressInstance.Pages.Count; i++)
			{
				PdfCosDictionary resources = addressInstance.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					DetachQueue(resources, queryHeader, currentCategory);
				}
			}
		}

		private static void DetachQueue(PdfCosDictionary addressInstance, Dictionary<string, PdfCosObject> queryHeader, HashSet<PdfCosDictionaryContainer> currentCategory)
		{
			PdfCosDictionary colorspaceImage = addressInstance[PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorspaceImage != null)
			{
				string[] addressVersion = colorspaceImage.Keys;
				foreach(string profileRevision in addressVersion)
				{
					// Every value in the ColorSpace dictionary is compared, whatever its kind,
					// against all stored values in turn.
					PdfCosObject queryLog = colorspaceImage[profileRevision] as PdfCosObject;
					bool queryWindow = false;
					foreach (var file in queryHeader)
					{
						if (ExtractWindow(file.Value, queryLog))
						{
							colorspaceImage[profileRevision] = file.Value;
							queryWindow = true;
							break;
						}
					}

					if (!queryWindow)
						queryHeader["Cos" + queryHeader.Count.ToString()] = queryLog;
				}
			}

			PdfCosDictionary addressIndex = addressInstance[PdfNames.XObject] as PdfCosDictionary;
			if (addressIndex != null)
			{
				string[] addressVersion = addressIndex.Keys;
				foreach (string profileRevision in addressVersion)
				{
					PdfCosDictionaryContainer addressValue = addressIndex[profileRevision] as PdfCosDictionaryContainer;
					if (addressValue != null)
					{
						// Only forms go into the visited set, and only after the Subtype test;
						// other XObject kinds are neither recorded nor descended into.
						if (addressValue.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
						{
							PdfCosDictionary resources = addressValue[PdfNames.Resources] as PdfCosDictionary;
							if (!currentCategory.Contains(addressValue))
							{
								currentCategory.Add(addressValue);
								if (resources != null)
								{
									DetachQueue(resources, queryHeader, currentCategory);
								}
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Matching is left to IsLogicalMatch, called on the stored object with the candidate as
		/// its argument.
		/// </summary>
		private static bool ExtractWindow(PdfCosObject addressInstance, PdfCosObject queryHeader)
		{
			bool currentReport = addressInstance.IsLogicalMatch(queryHeader);
			return currentReport;
		}
	}
}
