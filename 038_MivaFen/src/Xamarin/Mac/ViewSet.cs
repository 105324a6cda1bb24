/*
 * Merges duplicate font resources across a document's pages, grouping candidates by their BaseFont
 * name. Both entry points pass each page's Resources to DetachQueue, along with a table from
 * BaseFont to the first font seen with that name and a set of visited XObjects, both shared for
 * the whole pass. A later font whose name is already stored has its entry replaced by the stored
 * font when ExtractWindow finds them equal. ExtractWindow compares subtype, encoding, embedded
 * font file lengths and widths, and JoinPlugin handles dictionary encodings. Form XObjects are
 * descended into once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	internal class ViewSet
	{
		internal static void GeneratePlugin(PartitionQueue addressInstance)
		{
			// Keyed by BaseFont name, so each name has exactly one candidate: the first font seen
			// with it.
			var queryHeader = new Dictionary<string, PdfCosDictionary>();
			var currentCategory = new HashSet<PdfCosDictionaryContainer>();

			PdfCosDictionary activityImage = addressInstance.LoadToolbox[PdfNames.Pages] as PdfCosDictionary;
			// DeployActivity is cleared before LoadImage is given the Pages dictionary from
			// LoadToolbox; the loop then reads DeployActivity as that call leaves it.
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
			var queryHeader = new Dictionary<string, PdfCosDictionary>();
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

		private static void DetachQueue(PdfCosDictionary addressInstance, Dictionary<string, PdfCosDictionary> queryHeader, HashSet<PdfCosDictionaryContainer> currentCategory)
		{
			PdfCosDictionary addressImage = addressInstance[PdfNames.Font] as PdfCosDictionary;
			if (addressImage != null)
			{
				string[] addressVersion = addressImage.Keys;
				foreach (string profileRevision in addressVersion)
				{
					PdfCosDictionaryContainer addressValue = addressImage[profileRevision] as PdfCosDictionaryContainer;
					if (addressValue != null)
					{
						// Fonts without a BaseFont entry read as "" and are neither stored nor
						// replaced.
						string queryLog = addressValue.GetKeyValueAsString(PdfNames.BaseFont, "");
						if (queryLog != "")
						{
							// A font whose name is already stored is compared only with that first
							// font. If they differ, it stays in place and is not stored, so a
							// third font with the same name is also compared only with the first.
							if (queryHeader.ContainsKey(queryLog))
							{
								if (ExtractWindow(queryHeader[queryLog], addressValue))
								{
									addressImage[profileRevision] = queryHeader[queryLog];
								}
							}
							else
							{
								queryHeader[queryLog] = addressValue;
							}
						}
					}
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
						// Every XObject is added to the visited set before its Subtype is checked,
						// so images are recorded too. A form reached again, through another page
						// or its own resources, is skipped.
						if (!currentCategory.Contains(addressValue))
						{
							currentCategory.Add(addressValue);
							if (addressValue.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
							{
								PdfCosDictionary resources = addressValue[PdfNames.Resources] as PdfCosDictionary;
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
		/// Both fonts must share a non-empty Subtype. Each key checked after that must be present
		/// in both fonts or absent in both; a key present on only one side fails the match.
		/// </summary>
		private static bool ExtractWindow(PdfCosDictionary addressInstance, PdfCosDictionary queryHeader)
		{
			string performanceName = addressInstance.GetKeyValueAsString(PdfNames.Subtype, "");
			string performanceVersion = queryHeader.GetKeyValueAsString(PdfNames.Subtype, "");
			if (performanceName != performanceVersion || (performanceName == performanceVersion && performanceName == ""))
			{
				return false;
			}

			// An Encoding given as a name must be equal on both sides; a name on one side and a
			// dictionary or nothing on the other fails here.
			PdfCosName a1 = addressInstance[PdfNames.Encoding] as PdfCosName;
			PdfCosName q1 = queryHeader[PdfNames.Encoding] as PdfCosName;
			if (a1 != null && q1 != null)
			{
				if (!a1.Equals(q1))
				{
					return false;
				}
			}
			else if (a1 != null || q1 != null)
			{
				return false;
			}

			PdfCosDictionary a2 = addressInstance[PdfNames.Encoding] as PdfCosDictionary;
			PdfCosDictionary q2 = queryHeader[PdfNames.Encoding] as PdfCosDictionary;
			if ((a2 == null && q2 != null) || (a2 != null && q2 == null))
			{
				return false;
			}
			else if (a2 != null && q2 != null)
			{
				if (!JoinPlugin(a2, q2))
				{
					return false;
				}
			}

			// When both fonts have DescendantFonts, the checks below switch to the first element
			// of each array, so FontDescriptor, Widths and W are read from the descendant fonts.
			PdfCosArray a3 = addressInstance[PdfNames.DescendantFonts] as PdfCosArray;
			PdfCosArray q3 = queryHeader[PdfNames.DescendantFonts] as PdfCosArray;
			if ((a3 == null && q3 != null) || (a3 != null && q3 == null))
			{
				return false;
			}
			else if (a3 != null && q3 != null)
			{
				addressInstance = a3[0] as PdfCosDictionary;
				queryHeader = q3[0] as PdfCosDictionary;
			}

			PdfCosDictionary a4 = addressInstance[PdfNames.FontDescriptor] as PdfCosDictionary;
			PdfCosDictionary q4 = queryHeader[PdfNames.FontDescriptor] as PdfCosDictionary;
			if ((a4 == null && q4 != null) || (a4 != null && q4 == null))
			{
				return false;
			}
			else if (a4 != null && q4 != null)
			{
				// Embedded font files are compared only by their Length entries, not by content; a
				// missing Length reads as -1 on both sides and counts as equal.
				PdfCosDictionary a5 = a4[PdfNames.FontFile] as PdfCosDictionary;
				PdfCosDictionary q5 = q4[PdfNames.FontFile] as PdfCosDictionary;
				if ((a5 == null && q5 != null) || (a5 != null && q5 == null))
				{
					return false;
				}
				else if (a5 != null && q5 != null)
				{
					int length1 = a5.OrderStub(PdfNames.Length, -1);
					int length2 = q5.OrderStub(PdfNames.Length, -1);
					if (length1 != length2)
					{
						return false;
					}
				}

				PdfCosDictionary a6 = a4[PdfNames.FontFile2] as PdfCosDictionary;
				PdfCosDictionary q6 = q4[PdfNames.FontFile2] as PdfCosDictionary;
				if ((a6 == null && q6 != null) || (a6 != null && q6 == null))
				{
					return false;
				}
				else if (a6 != null && q6 != null)
				{
					int length1 = a6.OrderStub(PdfNames.Length, -1);
					int length2 = q6.OrderStub(PdfNames.Length, -1);
					if (length1 != length2)
					{
						return false;
					}
				}

				PdfCosDictionary a7 = a4[PdfNames.FontFile3] as PdfCosDictionary;
				PdfCosDictionary q7 = q4[PdfNames.FontFile3] as PdfCosDictionary;
				if ((a7 == null && q7 != null) || (a7 != null && q7 == null))
				{
					return false;
				}
				else if (a7 != null && q7 != null)
				{
					int length1 = a7.OrderStub(PdfNames.Length, -1);
					int length2 = q7.OrderStub(PdfNames.Length, -1);
					if (length1 != length2)
					{
						return false;
					}
				}
			}

			PdfCosArray a8 = addressInstance[PdfNames.Widths] as PdfCosArray;
			PdfCosArray q8 = queryHeader[PdfNames.Widths] as PdfCosArray;
			if ((a8 == null && q8 != null) || (a8 != null && q8 == null))
			{
				return false;
			}
			else if (a8 != null && q8 != null)
			{
				if (a8.Length != q8.Length)
				{
					return false;
				}
				int length = a8.Length;
				// Widths must match element by element as numbers, so [250 500] matches only
				// another [250 500].
				for (int i = 0; i < length; i++)
				{
					if (a8.GetElementAsNumber(i) != q8.GetElementAsNumber(i))
					{
						return false;
					}
				}
			}


			a8 = addressInstance[PdfNames.W] as PdfCosArray;
			q8 = queryHeader[PdfNames.W] as PdfCosArray;
			if ((a8 == null && q8 != null) || (a8 != null && q8 == null))
			{
				return false;
			}
			else if (a8 != null && q8 != null)
			{
				if (a8.Length != q8.Length)
				{
					return false;
				}
				// W entries must agree in type at each position. Arrays are compared number by
				// number and numbers directly, while other element types pass once their types
				// agree. For example, [1 [500 600]] matches only a W whose second element is an
				// array holding 500 and 600.
				int length = a8.Length;
				for (int i = 0; i < length; i++)
				{
					if (a8[i].Type != q8[i].Type)
					{
						return false;
					}
					if (a8[i].Type == PdfCosObjectType.Array)
					{
						PdfCosArray queryWindow = a8[i] as PdfCosArray;
						PdfCosArray queryLog = q8[i] as PdfCosArray;
						if (queryWindow.Length != queryLog.Length)
						{
							return false;
						}
						for (int j = 0; j < queryWindow.Length; j++)
						{
							if (queryWindow.GetElementAsNumber(j) != queryLog.GetElementAsNumber(j))
							{
								return false;
							}
						}
					}
					else if (a8[i].Type == PdfCosObjectType.Number)
					{
						if (a8.GetElementAsNumber(i) != q8.GetElementAsNumber(i))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Both encodings must name the same non-empty BaseEncoding, so a dictionary encoding
		/// without one never matches. Differences arrays must both be absent, or else have the same
		/// length and be equal by Equals at every position.
		/// </summary>
		private static bool JoinPlugin(PdfCosDictionary addressInstance, PdfCosDictionary queryHeader)
		{
			string startPlugin = addressInstance.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			string queryWindow = queryHeader.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			if (startPlugin != queryWindow || (startPlugin == queryWindow && startPlugin == ""))
			{
				return false;
			}

			PdfCosArray startExpand = addressInstance[PdfNames.Differences] as PdfCosArray;
			PdfCosArray queryLog = queryHeader[PdfNames.Differences] as PdfCosArray;
			if (startExpand == null && queryLog != null || (startExpand != null && queryLog == null))
			{
				return false;
			}
			else if (startExpand != null && queryLog != null)
			{
				if (startExpand.Length != queryLog.Length)
				{
					return false;
				}

				for (int i = 0; i < startExpand.Length; i++)
				{
					if (!startExpand[i].Equals(queryLog[i]))
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
