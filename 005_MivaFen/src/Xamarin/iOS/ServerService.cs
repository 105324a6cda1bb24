/*
 * Merges duplicate font resources so that pages and forms point at one shared font dictionary
 * instead of several equivalent copies. Both ResolveVector overloads walk every page's Resources
 * dictionary and hand it to ShowVector, along with one BaseFont map and one visited set.
 * ShowVector keeps the first font dictionary seen for each BaseFont and swaps later entries for it
 * when AttachNode judges them equivalent. It then recurses into XObject resources. AttachNode
 * compares font structure, and ProcessAction compares encoding dictionaries on its behalf.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Provides routines that merge duplicate font resources.
	/// </summary>
	internal class ServerService
	{
		internal ServerService() { }

		/// <summary>
		/// UpdateEditor is cleared before HideMethod is given the Pages object, so the loop reads
		/// only what that call leaves in the list rather than entries from an earlier pass.
		/// </summary>
		internal static void ResolveVector(SelectionDesigner document)
		{
			// Created once per document, not per page, so a font first recorded on page 1 can
			// replace an equivalent font on any later page or nested form.
			Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
			// Shared across the whole walk, so a form used by several pages, or one that refers
			// back to itself, is descended into at most once.
			HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();

			PdfCosDictionary dereferencedObject = document.DisableDomain[PdfNames.Pages] as PdfCosDictionary;

			document.UpdateEditor.Clear();
			document.HideMethod(dereferencedObject);

			for (int i = 0; i < document.UpdateEditor.Count; i++)
			{
				PdfCosDictionary resources = document.UpdateEditor[i][PdfNames.Resources] as PdfCosDictionary;

				if (resources != null)
					ShowVector(resources, fontsByName, visitedXObjects);
			}
		}

		/// <summary>
		/// Same walk as the other overload, but it reads each page's Cos dictionary directly from
		/// the Pages collection.
		/// </summary>
		internal static void ResolveVector(PdfFixedDocument document)
		{
			Dictionary<string, PdfCosDictionary> fontsByName = new Dictionary<string, PdfCosDictionary>();
			HashSet<PdfCosDictionaryContainer> visitedXObjects = new HashSet<PdfCosDictionaryContainer>();

			for (int i = 0; i < document.Pages.Count; i++)
			{
				PdfCosDictionary resources = document.Pages[i].CosDictionary[PdfNames.Resources] as PdfCosDictionary;

				if (resources != null)
					ShowVector(resources, fontsByName, visitedXObjects);
			}
		}

		private static void ShowVector(PdfCosDictionary resources, Dictionary<string, PdfCosDictionary> fontsByName, HashSet<PdfCosDictionaryContainer> visitedXObjects)
		{

			PdfCosDictionary fontsdict = resources[PdfNames.Font] as PdfCosDictionary;

			if (fontsdict != null)
			{
				foreach (string fontkey in fontsdict.Keys)
				{
					PdfCosDictionaryContainer fontdict = fontsdict[fontkey] as PdfCosDictionaryContainer;

					if (fontdict != null)
					{
						string basefont = fontdict.GetKeyValueAsString(PdfNames.BaseFont, "");

						// Fonts without a BaseFont are neither recorded nor replaced.
						if (basefont != "")
						{
							// Example: page 1's /F1 with BaseFont Helvetica is recorded first. If
							// page 2's /F3 also names Helvetica and AttachNode returns true, /F3
							// is pointed at page 1's dictionary. If it returns false, /F3 stays as
							// is and the map keeps the first dictionary, so later Helvetica fonts
							// are compared only against that one.
							if (fontsByName.ContainsKey(basefont))
							{
								if (AttachNode(fontsByName[basefont], fontdict))
									fontsdict[fontkey] = fontsByName[basefont];
							}
							else
								fontsByName[basefont] = fontdict;
						}
					}
				}
			}

			PdfCosDictionary xobjectdict = resources[PdfNames.XObject] as PdfCosDictionary;

			if (xobjectdict != null)
			{
				foreach (string xobjectkey in xobjectdict.Keys)
				{
					PdfCosDictionaryContainer xobjectdictcont = xobjectdict[xobjectkey] as PdfCosDictionaryContainer;

					if (xobjectdictcont != null)
					{
						if (visitedXObjects.Contains(xobjectdictcont) == false)
						{
							bool addtolist = visitedXObjects.Add(xobjectdictcont);

							// Every XObject is marked visited, but only those whose Subtype equals
							// the string from DiskService.ShowVector have their own Resources
							// walked.
							if (xobjectdictcont.GetKeyValueAsString(PdfNames.Subtype, "") == DiskService.ShowVector(14871))
							{
								PdfCosDictionary xobjectresdict = xobjectdictcont[PdfNames.Resources] as PdfCosDictionary;

								if (xobjectresdict != null)
									ShowVector(xobjectresdict, fontsByName, visitedXObjects);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when every check below passes, and it returns at the first mismatch. A
		/// font with no Subtype is never merged, even with another font that also lacks one.
		/// </summary>
		private static bool AttachNode(PdfCosDictionary font1, PdfCosDictionary font2)
		{

			// check font subtypes:
			string subtype1 = font1.GetKeyValueAsString(PdfNames.Subtype, "");
			string subtype2 = font2.GetKeyValueAsString(PdfNames.Subtype, "");

			if ((subtype1 != subtype2) || ((subtype1 == subtype2) && (subtype1 == "")))
				return false;

			// check Encoding:
			PdfCosName encodingname1 = font1[PdfNames.Encoding] as PdfCosName;
			PdfCosName encodingname2 = font2[PdfNames.Encoding] as PdfCosName;

			// Name encodings must either both be absent or be equal names; a name on one side only
			// rejects the pair.
			if ((encodingname1 != null) && (encodingname2 != null))
			{
				if (encodingname1.Equals(encodingname2) == false)
					return false;
			}
			else if ((encodingname1 != null) || (encodingname2 != null))
				return false;

			// Dictionary encodings must appear on both fonts or on neither, and ProcessAction
			// compares their content.
			PdfCosDictionary encoding1 = font1[PdfNames.Encoding] as PdfCosDictionary;
			PdfCosDictionary encoding2 = font2[PdfNames.Encoding] as PdfCosDictionary;

			if ((encoding1 == null && encoding2 != null) || (encoding1 != null && encoding2 == null))
				return false;

			if ((encoding1 != null && encoding2 != null) && (ProcessAction(encoding1, encoding2) == false))
				return false;

			// check DescendantFonts:
			PdfCosArray descendants1 = font1[PdfNames.DescendantFonts] as PdfCosArray;
			PdfCosArray descendants2 = font2[PdfNames.DescendantFonts] as PdfCosArray;

			if ((descendants1 == null && descendants2 != null) || (descendants1 != null && descendants2 == null))
				return false;

			// For composite fonts, the rest of the comparison runs on the first descendant of each
			// font, so the descriptor and width checks apply to those descendants.
			if (descendants1 != null && descendants2 != null)
			{
				font1 = descendants1[0] as PdfCosDictionary;
				font2 = descendants2[0] as PdfCosDictionary;
			}

			// check descriptors:
			PdfCosDictionary descriptor1 = font1[PdfNames.FontDescriptor] as PdfCosDictionary;
			PdfCosDictionary descriptor2 = font2[PdfNames.FontDescriptor] as PdfCosDictionary;

			if ((descriptor1 == null && descriptor2 != null) || (descriptor1 != null && descriptor2 == null))
				return false;

			if (descriptor1 != null && descriptor2 != null)
			{
				PdfCosDictionary fontfile1 = descriptor1[PdfNames.FontFile] as PdfCosDictionary;
				PdfCosDictionary fontfile2 = descriptor2[PdfNames.FontFile] as PdfCosDictionary;

				if ((fontfile1 == null && fontfile2 != null) || (fontfile1 != null && fontfile2 == null))
					return false;

				if (fontfile1 != null && fontfile2 != null)
				{
					// Font programs are compared only by their Length entry, with -1 standing for
					// a missing length, so two programs with equal lengths pass this check.
					int fif1len = fontfile1.DisposeFile(PdfNames.Length, -1);
					int fif2len = fontfile2.DisposeFile(PdfNames.Length, -1);

					if (fif1len != fif2len)
						return false;
				}

				PdfCosDictionary fontfile2_1 = descriptor1[PdfNames.FontFile2] as PdfCosDictionary;
				PdfCosDictionary fontfile2_2 = descriptor2[PdfNames.FontFile2] as PdfCosDictionary;

				if ((fontfile2_1 == null && fontfile2_2 != null) || (fontfile2_1 != null && fontfile2_2 == null))
					return false;

				if (fontfile2_1 != null && fontfile2_2 != null)
				{
					int fif1len = fontfile2_1.DisposeFile(PdfNames.Length, -1);
					int fif2len = fontfile2_2.DisposeFile(PdfNames.Length, -1);

					if (fif1len != fif2len)
						return false;
				}

				PdfCosDictionary fontfile3_1 = descriptor1[PdfNames.FontFile3] as PdfCosDictionary;
				PdfCosDictionary fontfile3_2 = descriptor2[PdfNames.FontFile3] as PdfCosDictionary;

				if ((fontfile3_1 == null && fontfile3_2 != null) || (fontfile3_1 != null && fontfile3_2 == null))
					return false;

				if (fontfile3_1 != null && fontfile3_2 != null)
				{
					int fif1len = fontfile3_1.DisposeFile(PdfNames.Length, -1);
					int fif2len = fontfile3_2.DisposeFile(PdfNames.Length, -1);

					if (fif1len != fif2len)
						return false;
				}
			}

			// check widths:
			PdfCosArray widths1 = font1[PdfNames.Widths] as PdfCosArray;
			PdfCosArray widths2 = font2[PdfNames.Widths] as PdfCosArray;

			if ((widths1 == null && widths2 != null) || (widths1 != null && widths2 == null))
				return false;

			if (widths1 != null && widths2 != null)
			{
				// Widths must match in count and then element by element as numbers; for example,
				// [500 600] against [500 610] fails at index 1.
				if (widths1.Length != widths2.Length)
					return false;

				int length = widths1.Length;
				for (int i = 0; i < length; i++)
				{
					if (widths1.GetElementAsNumber(i) != widths2.GetElementAsNumber(i))
						return false;
				}
			}

			// all checks passed:
			return true;
		}

		/// <summary>
		/// Both encodings need the same non-empty BaseEncoding. Their Differences arrays must both
		/// be absent, or have equal length with each pair of elements equal by Equals.
		/// </summary>
		private static bool ProcessAction(PdfCosDictionary encoding1, PdfCosDictionary encoding2)
		{

			string baseencoding1 = encoding1.GetKeyValueAsString(PdfNames.BaseEncoding, "");
			string baseencoding2 = encoding2.GetKeyValueAsString(PdfNames.BaseEncoding, "");

			if ((baseencoding1 != baseencoding2) || ((baseencoding1 == baseencoding2) && (baseencoding1 == "")))
				return false;

			// check differences:
			PdfCosArray differences1 = encoding1[PdfNames.Differences] as PdfCosArray;
			PdfCosArray differences2 = encoding2[PdfNames.Differences] as PdfCosArray;

			if ((differences1 == null && differences2 != null) || (differences1 != null && differences2 == null))
				return false;

			if (differences1 != null && differences2 != null)
			{
				if (differences1.Length != differences2.Length)
					return false;

				for (int i = 0; i < differences1.Length; i++)
				{
					if (differences1[i].Equals(differences2[i]) == false)
						return false;
				}
			}

			// all checks passed:
			return true;
		}
	}
}
