/*
 * Checks a PDF document's object tree against a chosen PDF/A level and, when no rule fails, sets
 * the XMP metadata for that level and writes the document. The static Save methods build a
 * formatter and run ValidateDocument over the catalog. If any rule failed they throw one
 * PdfAAggregateException carrying every collected PdfAException; otherwise they call DisposeMethod
 * and document.Save. ValidateDocument walks from catalog entries down through pages, annotations
 * and resource dictionaries, and CheckResources recurses into form XObjects and patterns.
 * ReadOutputIntents must run before the page walk, because the colour checks read the RGB and CMYK
 * profile flags it sets.
 */
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Standards
{
	/// <summary>
	/// Provides method for saving PDF/A complaint documents.
	/// </summary>
	public class PdfAFormatter : PdfStandardFormatter
	{
		/// <summary>
		/// Marks XObject streams that have already been checked during one ValidateDocument run, so
		/// a stream shared by several resource dictionaries is reported once. Only key membership
		/// matters, and the stored value is always true.
		/// </summary>
		private Dictionary<PdfCosDictionary, bool> visitedXObjects;

		/// <summary>
		/// Selects which format-specific checks run (several run only for PdfA1b) and which
		/// metadata values DisposeMethod writes.
		/// </summary>
		private PdfAFormat format;

		/// <summary>
		/// Inserted into nearly every error message, between a rule-specific prefix and the common
		/// suffix string.
		/// </summary>
		private string formatName;

		/// <summary>
		/// Violations are appended here instead of being thrown, so a single validation pass can
		/// report every problem in one aggregate exception.
		/// </summary>
		private List<PdfAException> errors;

		/// <summary>
		/// Set by ReadOutputIntents and never cleared afterwards; read by the content, annotation
		/// colour, colour space and shading checks.
		/// </summary>
		private bool hasRgbOutputProfile;

		private bool hasCmykOutputProfile;

		/// <summary>
		/// Every public construction chains through here, so errors is never null when validation
		/// starts.
		/// </summary>
		private PdfAFormatter()
		{
			errors = new List<PdfAException>();
		}

		/// <summary>
		/// Creates new <see cref="T:MivaFen.Standards.PdfAFormatter" />.
		/// </summary>
		/// <param name="format">PDF/A format</param>
		public PdfAFormatter(PdfAFormat format)
			: this()
		{
			this.format = format;
			// This default name is kept for any PdfAFormat value that none of the cases below
			// handles.
			formatName = Mono.ClientSettings.CloneDirectory(23600);
			switch (format)
			{
			case PdfAFormat.PdfA1b:
				formatName = Mono.ClientSettings.CloneDirectory(23611);
				break;
			case PdfAFormat.PdfA2a:
			case PdfAFormat.PdfA2b:
			case PdfAFormat.PdfA2u:
				formatName = Mono.ClientSettings.CloneDirectory(23626);
				break;
			case PdfAFormat.PdfA3a:
			case PdfAFormat.PdfA3b:
			case PdfAFormat.PdfA3u:
				formatName = Mono.ClientSettings.CloneDirectory(23641);
				break;
			}
			// Created fresh for each formatter; ValidateDocument also clears it at the start of
			// each run.
			visitedXObjects = new Dictionary<PdfCosDictionary, bool>();
		}

		/// <summary>
		/// Saves PDF/A document to the specified file.
		/// </summary>
		/// <param name="document">PDF document.</param>
		/// <param name="fileName">File to save PDF document.</param>
		/// <param name="format">PDF/A format.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfAFormat format)
		{
			// FileMode.Create truncates or creates the file before validation runs, so the file
			// exists even when the stream overload throws.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				// Flush and Close run only if validation and saving succeed; on an exception the
				// using block still disposes the stream.
				Save(document, fileStream, format);
				fileStream.Flush();
				fileStream.Close();
			}
		}

		/// <summary>
		/// Saves PDF/A document to the specified stream.
		/// </summary>
		/// <param name="document">PDF document.</param>
		/// <param name="stream">Stream to save PDF document.</param>
		/// <param name="format">PDF/A format.</param>
		public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
		{
			// The token is taken before validation and handed both to HideQueue and, after
			// validation succeeds, to PublishActivator just before saving.
			int saveToken = document.QuoteNode.CleanSolution().Next();
			PdfAFormatter formatter = new PdfAFormatter(format);
			document.HideQueue(saveToken);
			// Static saving always passes true, so TrueType fonts without an embedded FontFile2
			// stream count as violations here.
			formatter.ValidateDocument(document.CosDictionary, true);
			// A new formatter starts with an empty list, so any entry here came from this
			// document; a single failure stops the save before the metadata is touched.
			if (formatter.errors.Count > 0)
			{
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, Mono.ClientSettings.CloneDirectory(15546), formatter.errors);
			}
			// Runs only after validation has passed, so a rejected document's XMP metadata is left
			// unchanged.
			formatter.DisposeMethod(document);
			document.PublishActivator = saveToken;
			document.Save(stream);
		}

		internal override void DisconnectFile(PdfFixedDocument document, bool checkTrueTypeFonts)
		{
			errors.Clear();
			ValidateDocument(document.CosDictionary, checkTrueTypeFonts);
			if (errors.Count > 0)
			{
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, Mono.ClientSettings.CloneDirectory(15546), errors);
			}
		}

		/// <summary>
		/// Writes two XMP values chosen by format. In the shown cases the first value depends only
		/// on the number in the format name (1b; 2a/2b/2u; 3a/3b/3u) and the second only on the
		/// trailing letter. For example, PdfA2b gets 15611 and 12252, and PdfA3b gets 15620 and the
		/// same 12252.
		/// </summary>
		internal override void DisposeMethod(PdfFixedDocument document)
		{
			document.XmpMetadata.DeleteNode = true;
			// A format outside these cases still gets DeleteNode set but leaves both values
			// untouched.
			switch (format)
			{
			case PdfAFormat.PdfA1b:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(12249);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(12252);
				break;
			case PdfAFormat.PdfA2a:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(15611);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(15614);
				break;
			case PdfAFormat.PdfA2b:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(15611);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(12252);
				break;
			case PdfAFormat.PdfA2u:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(15611);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(15617);
				break;
			case PdfAFormat.PdfA3a:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(15620);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(15614);
				break;
			case PdfAFormat.PdfA3b:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(15620);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(12252);
				break;
			case PdfAFormat.PdfA3u:
				document.XmpMetadata.CloneTextFile = Mono.ClientSettings.CloneDirectory(15620);
				document.XmpMetadata.ReplaceGroup = Mono.ClientSettings.CloneDirectory(15617);
				break;
			}
		}

		/// <summary>
		/// Runs the catalog-level checks, then the page walk. Order matters: ReadOutputIntents has
		/// to fill the profile flags before CheckPages reads them.
		/// </summary>
		private void ValidateDocument(PdfCosDictionary catalog, bool checkTrueTypeFonts)
		{
			// Clearing here lets one formatter validate again without skipping XObjects it marked
			// on an earlier run.
			this.visitedXObjects.Clear();
			// The attachment and optional-content bans are applied only for PdfA1b; the other
			// formats skip both checks.
			if (this.format == PdfAFormat.PdfA1b)
			{
				CheckAttachments(catalog, formatName);
			}
			if (this.format == PdfAFormat.PdfA1b)
			{
				CheckOptionalContent(catalog, formatName);
			}
			CheckActions(catalog, formatName);
			CheckMetadata(catalog, formatName);
			CheckAcroForm(catalog, formatName);
			// Reads only; it adds no errors itself.
			ReadOutputIntents(catalog);
			CheckPages(catalog, checkTrueTypeFonts, this.format, formatName);
		}

		/// <summary>
		/// Reports an error only when the catalog's Names entry is a dictionary and that dictionary
		/// holds an EmbeddedFiles dictionary; any other shape passes.
		/// </summary>
		private void CheckAttachments(PdfCosDictionary catalog, string formatName)
		{
			if (catalog[PdfNames.Names] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary[PdfNames.EmbeddedFiles] is PdfCosDictionary)
			{
				errors.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, Mono.ClientSettings.CloneDirectory(15623) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Applies only to PdfA1b (see ValidateDocument); the presence of an OCProperties
		/// dictionary alone is the violation.
		/// </summary>
		private void CheckOptionalContent(PdfCosDictionary catalog, string formatName)
		{
			if (catalog[PdfNames.OCProperties] is PdfCosDictionary)
			{
				errors.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, Mono.ClientSettings.CloneDirectory(15741) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Two independent catalog checks, so a document can collect both errors.
		/// </summary>
		private void CheckActions(PdfCosDictionary catalog, string formatName)
		{
			if (catalog[PdfNames.AA] is PdfCosDictionary)
			{
				errors.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, Mono.ClientSettings.CloneDirectory(15836) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Only an OpenAction that is a dictionary is inspected. Its type name is read with an
			// empty default and tested against IsForbiddenActionType.
			if (catalog[PdfNames.OpenAction] is PdfCosDictionary pdfCosDictionary)
			{
				string text = pdfCosDictionary.ViewCommand(Mono.ClientSettings.CloneDirectory(496), "");
				if (IsForbiddenActionType(text))
				{
					errors.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, Mono.ClientSettings.CloneDirectory(15955) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
		}

		/// <summary>
		/// Fails when Metadata is missing and also when it is present but not a stream.
		/// </summary>
		private void CheckMetadata(PdfCosDictionary catalog, string formatName)
		{
			if (!(catalog[PdfNames.Metadata] is PdfCosStream))
			{
				errors.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, Mono.ClientSettings.CloneDirectory(16095) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// The boolean under key 16188 defaults to false, so an AcroForm dictionary without that
		/// key passes.
		/// </summary>
		private void CheckAcroForm(PdfCosDictionary catalog, string formatName)
		{
			if (catalog[PdfNames.AcroForm] is PdfCosDictionary pdfCosDictionary)
			{
				if (pdfCosDictionary.ViewDomain(Mono.ClientSettings.CloneDirectory(16188), false))
				{
					errors.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, Mono.ClientSettings.CloneDirectory(16221) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
		}

		/// <summary>
		/// Scans every output intent and raises flags; it never removes one, so several intents can
		/// set both RGB and CMYK.
		/// </summary>
		private void ReadOutputIntents(PdfCosDictionary catalog)
		{
			if (!(catalog[PdfNames.OutputIntents] is PdfCosArray pdfCosArray))
			{
				return;
			}
			for (int i = 0; i < pdfCosArray.Length; i++)
			{
				// An entry counts only if it is a dictionary, its name under key 496 equals 520
				// and its DestOutputProfile is a stream; anything else is skipped silently.
				if (pdfCosArray[i] is PdfCosDictionary && ((PdfCosDictionary)pdfCosArray[i]).ViewCommand(Mono.ClientSettings.CloneDirectory(496), "") == Mono.ClientSettings.CloneDirectory(520) && ((PdfCosDictionary)pdfCosArray[i])[PdfNames.DestOutputProfile] is PdfCosStream pdfCosStream)
				{
					// The integer read from the profile stream defaults to 0. Only 3 sets the RGB
					// flag and only 4 sets the CMYK flag, so a profile reading 1 or lacking the
					// key sets neither.
					int num = pdfCosStream.ChangeConnection(Mono.ClientSettings.CloneDirectory(16393), 0);
					if (num == 3)
					{
						hasRgbOutputProfile = true;
					}
					if (num == 4)
					{
						hasCmykOutputProfile = true;
					}
				}
			}
		}

		/// <summary>
		/// Walks only the Kids array of the catalog's Pages dictionary; without Pages or Kids no
		/// page checks run at all.
		/// </summary>
		private void CheckPages(PdfCosDictionary catalog, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			if (!(catalog[PdfNames.Pages] is PdfCosDictionary pdfCosDictionary))
			{
				return;
			}
			// Zero-based position used in every page-level error location.
			int pageIndex = 0;
			if (!(pdfCosDictionary[PdfNames.Kids] is PdfCosArray pdfCosArray))
			{
				return;
			}
			for (int i = 0; i < pdfCosArray.Length; i++)
			{
				if (pdfCosArray[i] is PdfCosDictionary page)
				{
					CheckPage(page, pageIndex, checkTrueTypeFonts, format, formatName);
				}
				// Incremented for non-dictionary entries too, so reported indexes always match
				// positions in Kids.
				pageIndex++;
			}
		}

		/// <summary>
		/// Order of checks: annotations, the PdfA1b page-group ban, content-stream colour use, then
		/// page resources. The location string for resources is the 16398 prefix followed by the
		/// page index.
		/// </summary>
		private void CheckPage(PdfCosDictionary page, int pageIndex, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			CheckAnnotations(page, pageIndex, checkTrueTypeFonts, format, formatName);
			if (format == PdfAFormat.PdfA1b)
			{
				CheckPageGroup(page, pageIndex, formatName);
			}
			CheckPageContent(page, pageIndex, formatName);
			// May be null; CheckResources then returns without checking anything.
			PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
			CheckResources(resources, Mono.ClientSettings.CloneDirectory(16398) + pageIndex, checkTrueTypeFonts, format, formatName);
		}

		/// <summary>
		/// Flags a page Group dictionary whose name under key 496 equals 16409; the same pair of
		/// strings is tested on XObjects in CheckXObjectTransparency.
		/// </summary>
		private void CheckPageGroup(PdfCosDictionary page, int pageIndex, string formatName)
		{
			if (page[PdfNames.Group] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary.ViewCommand(Mono.ClientSettings.CloneDirectory(496), "") == Mono.ClientSettings.CloneDirectory(16409))
			{
				errors.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16436) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Parses every content stream of the page and reports the RgbCmykMixIsNotAllowed error
		/// when the parser signalled device colour use but the document has neither output profile.
		/// </summary>
		private void CheckPageContent(PdfCosDictionary page, int pageIndex, string formatName)
		{
			// Normalises Contents into an array: an array is used as is, a single stream is
			// wrapped, and a missing or other value becomes an empty array, so the loop does not
			// run.
			PdfCosArray pdfCosArray = page[PdfNames.Contents] as PdfCosArray;
			if (pdfCosArray == null)
			{
				pdfCosArray = new PdfCosArray();
				if (page[PdfNames.Contents] is PdfCosStream value)
				{
					pdfCosArray.Add(value);
				}
			}
			// Accumulated across streams with OR, so a flag set by any one stream stays set for
			// the whole page.
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			// One parser is shared by all of the page's streams, with the page as its Context and
			// one contextStack, so state set in one stream carries into the next.
			Mono.ToolbarType contentToken = new Mono.ToolbarType(null, null);
			contentToken.Context = page;
			HashSet<PdfCosDictionary> contextStack = new HashSet<PdfCosDictionary>();
			for (int i = 0; i < pdfCosArray.Length; i++)
			{
				if (pdfCosArray[i] is PdfCosStream pdfCosStream)
				{
					contentToken.ParseContent(pdfCosStream.DecodedStream, false, false, contextStack);
				}
				// The parser's properties are read after each stream, and OR keeps earlier results
				// if a later stream resets them.
				flag = (flag || contentToken.CleanAssembly);
				flag2 = (flag2 || contentToken.SortSelection);
				flag3 = (flag3 || contentToken.CheckQueue);
			}
			// Called once after the last stream, not once per stream.
			contentToken.HandleEndParsing();
			// Either parser signal is enough, and either output profile satisfies the rule. For
			// example, if CleanAssembly is set and only a CMYK profile exists, no error is raised.
			if ((flag || flag2) && !hasRgbOutputProfile && !hasCmykOutputProfile)
			{
				errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16529)));
			}
		}

		/// <summary>
		/// Reads the array under key 16713; a page without it has no annotations to check. Every
		/// entry is passed to CheckAnnotation, and entries whose name under key 439 equals 12772
		/// also get the widget checks.
		/// </summary>
		private void CheckAnnotations(PdfCosDictionary page, int pageIndex, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			PdfCosArray kidsArray = page.DeleteIcon(Mono.ClientSettings.CloneDirectory(16713), null);
			if (kidsArray == null)
			{
				return;
			}
			for (int i = 0; i < kidsArray.Length; i++)
			{
				// The array position doubles as the annotation index in error locations.
				PdfCosDictionary pdfCosDictionary = kidsArray[i] as PdfCosDictionary;
				string text = pdfCosDictionary.ViewCommand(Mono.ClientSettings.CloneDirectory(439), "");
				CheckAnnotation(pdfCosDictionary, pageIndex, i, checkTrueTypeFonts, format, formatName);
				// 12772 is also on CheckAnnotation's allow-list, so widgets pass the type test and
				// then receive the extra field rules.
				if (text == Mono.ClientSettings.CloneDirectory(12772))
				{
					CheckWidget(pdfCosDictionary, pageIndex, i, format, formatName);
				}
			}
		}

		/// <summary>
		/// Applies a series of independent rules to one annotation, adding an error for each one
		/// broken. Only the appearance section returns early, because later appearance steps need
		/// the N entry.
		/// </summary>
		private void CheckAnnotation(PdfCosDictionary annotation, int pageIndex, int annotationIndex, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			string text = annotation.ViewCommand(Mono.ClientSettings.CloneDirectory(439), "");
			// Allow-list of sixteen type names; any other name, including a missing one (read as
			// the empty default), is rejected.
			if (text != Mono.ClientSettings.CloneDirectory(16728) && text != Mono.ClientSettings.CloneDirectory(16739) && text != Mono.ClientSettings.CloneDirectory(16750) && text != Mono.ClientSettings.CloneDirectory(16769) && text != Mono.ClientSettings.CloneDirectory(16780) && text != Mono.ClientSettings.CloneDirectory(16795) && text != Mono.ClientSettings.CloneDirectory(16810) && text != Mono.ClientSettings.CloneDirectory(16831) && text != Mono.ClientSettings.CloneDirectory(16852) && text != Mono.ClientSettings.CloneDirectory(16871) && text != Mono.ClientSettings.CloneDirectory(16892) && text != Mono.ClientSettings.CloneDirectory(16905) && text != Mono.ClientSettings.CloneDirectory(16914) && text != Mono.ClientSettings.CloneDirectory(12772) && text != Mono.ClientSettings.CloneDirectory(16927) && text != Mono.ClientSettings.CloneDirectory(16952))
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(16994) + text + Mono.ClientSettings.CloneDirectory(17033) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// This error carries only the common suffix string, without a page or annotation
			// location.
			if (annotation[PdfNames.AA] is PdfCosDictionary)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Only a dictionary A entry is tested, with the same forbidden-type list used for the
			// document's OpenAction.
			if (annotation[PdfNames.A] is PdfCosDictionary pdfCosDictionary)
			{
				string text2 = pdfCosDictionary.ViewCommand(Mono.ClientSettings.CloneDirectory(496), "");
				if (IsForbiddenActionType(text2))
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17078) + text2 + Mono.ClientSettings.CloneDirectory(17033) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
			if (format == PdfAFormat.PdfA1b)
			{
				// A missing value reads as 1, so only an explicit value below 1 is rejected; this
				// check runs only for PdfA1b.
				double num = annotation.ToggleAssembly(Mono.ClientSettings.CloneDirectory(17131), 1d);
				if (num < 1d)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17138) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
			// A missing F key is one error; when F is present its bits are tested instead, so the
			// two branches never both report.
			if (annotation[PdfNames.F] == null)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17235) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			else
			{
				// Bit tests on the flag integer: bits 1 and 2 must be clear and bit 4 must be set.
				// For example, F = 4 passes, F = 6 fails on bit 2, and F = 0 fails on bit 4.
				int flags = annotation.ChangeConnection(Mono.ClientSettings.CloneDirectory(463), 0);
				if ((flags & 1) == 1)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17326) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				if ((flags & 2) == 2)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsHidden, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17413) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				if ((flags & 4) == 0)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17484) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				// Annotations of type 16728 must also have bits 8 and 16 set, so the smallest
				// passing flag value for them is 4 + 8 + 16 = 28.
				if (text == Mono.ClientSettings.CloneDirectory(16728))
				{
					if ((flags & 8) == 0)
					{
						this.errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17575) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
					}
					if ((flags & 0x10) == 0)
					{
						this.errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17713) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
					}
				}
			}
			// A colour array of three elements passes only when an RGB output profile was found.
			// Any other array length fails regardless of profiles.
			if (annotation[PdfNames.C] != null)
			{
				bool flag = true;
				if (annotation[PdfNames.C] is PdfCosArray pdfCosArray && (pdfCosArray.Length != 3 || (pdfCosArray.Length == 3 && !hasRgbOutputProfile)))
				{
					flag = false;
				}
				if (!flag)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(17855) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
			// Same rule as for C, applied to the IC entry and reported with the interior-colour
			// error.
			if (annotation[PdfNames.IC] != null)
			{
				bool flag2 = true;
				if (annotation[PdfNames.IC] is PdfCosArray pdfCosArray2 && (pdfCosArray2.Length != 3 || (pdfCosArray2.Length == 3 && !hasRgbOutputProfile)))
				{
					flag2 = false;
				}
				if (!flag2)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(18009) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
			// Without an AP dictionary the appearance checks and the resource walk for this
			// annotation are skipped.
			if (!(annotation[PdfNames.AP] is PdfCosDictionary pdfCosDictionary2))
			{
				return;
			}
			// N is required; returning here avoids reading a missing normal appearance below.
			if (pdfCosDictionary2[PdfNames.N] == null)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(18181) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				return;
			}
			// Any entry besides N makes the count exceed 1 and is reported, but checking continues
			// with N.
			if (pdfCosDictionary2.Count != 1)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(18280) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// N that is present but not a dictionary is reported with the same missing-appearance
			// error.
			if (!(pdfCosDictionary2[PdfNames.N] is PdfCosDictionary pdfCosDictionary3))
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(18181) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				return;
			}
			// A BBox marks N as a single appearance stream, whose resources are checked directly.
			// Without BBox, N is treated as a dictionary of appearance states whose values must
			// each be streams.
			if (pdfCosDictionary3[PdfNames.BBox] != null)
			{
				PdfCosDictionary resources = pdfCosDictionary3[PdfNames.Resources] as PdfCosDictionary;
				CheckResources(resources, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex, checkTrueTypeFonts, format, formatName);
				return;
			}
			// Each state that is not a stream adds an error and is skipped; each stream state has
			// its resources checked under the same page and annotation location.
			foreach (string key in pdfCosDictionary3.Keys)
			{
				if (!(pdfCosDictionary3[key] is PdfCosStream pdfCosStream))
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex + Mono.ClientSettings.CloneDirectory(18410) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
					continue;
				}
				PdfCosDictionary streamResources = pdfCosStream[PdfNames.Resources] as PdfCosDictionary;
				CheckResources(streamResources, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(16969) + annotationIndex, checkTrueTypeFonts, format, formatName);
			}
		}

		/// <summary>
		/// Rules applied only to widget annotations, on top of those in CheckAnnotation.
		/// </summary>
		private void CheckWidget(PdfCosDictionary widget, int pageIndex, int annotationIndex, PdfAFormat format, string formatName)
		{
			// Any A dictionary on a widget is rejected, whatever its action type.
			if (widget[PdfNames.A] is PdfCosDictionary)
			{
				this.errors.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(18529) + annotationIndex + Mono.ClientSettings.CloneDirectory(18568) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Missing, non-dictionary or empty AP dictionaries all produce the same error.
			if (!(widget[PdfNames.AP] is PdfCosDictionary pdfCosDictionary) || pdfCosDictionary.Count == 0)
			{
				this.errors.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(18529) + annotationIndex + Mono.ClientSettings.CloneDirectory(18641) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Climbs the Parent chain until an entry is not a dictionary; each ancestor with an AA
			// dictionary adds its own error.
			PdfCosDictionary pdfCosDictionary2 = widget[PdfNames.Parent] as PdfCosDictionary;
			while (pdfCosDictionary2 != null)
			{
				if (pdfCosDictionary2[PdfNames.AA] is PdfCosDictionary)
				{
					this.errors.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, Mono.ClientSettings.CloneDirectory(16398) + pageIndex + Mono.ClientSettings.CloneDirectory(18529) + annotationIndex + Mono.ClientSettings.CloneDirectory(18732) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				pdfCosDictionary2 = (pdfCosDictionary2[PdfNames.Parent] as PdfCosDictionary);
			}
		}

		/// <summary>
		/// Dispatches each resource category that is present as a dictionary to its checker and
		/// passes the location through unchanged. It is reached from pages, annotation appearances,
		/// form XObjects and tiling patterns.
		/// </summary>
		private void CheckResources(PdfCosDictionary resources, string location, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			if (resources == null)
			{
				return;
			}
			if (resources[PdfNames.XObject] is PdfCosDictionary xObjects)
			{
				CheckXObjects(xObjects, location, checkTrueTypeFonts, format, formatName);
			}
			if (resources[PdfNames.Font] is PdfCosDictionary fonts)
			{
				CheckFonts(fonts, location, checkTrueTypeFonts, formatName);
			}
			if (resources[PdfNames.ExtGState] is PdfCosDictionary extGStates)
			{
				CheckExtGStates(extGStates, location, format, formatName);
			}
			if (resources[PdfNames.ColorSpace] is PdfCosDictionary colorSpaces)
			{
				CheckColorSpaces(colorSpaces, location, formatName);
			}
			if (resources[PdfNames.Pattern] is PdfCosDictionary patterns)
			{
				CheckPatterns(patterns, location, checkTrueTypeFonts, format, formatName);
			}
			if (resources[PdfNames.Shading] is PdfCosDictionary shadings)
			{
				CheckShadings(shadings, location);
			}
		}

		/// <summary>
		/// Checks each stream-valued XObject once per validation run and recurses into its
		/// Resources. Entries that are not streams are skipped.
		/// </summary>
		private void CheckXObjects(PdfCosDictionary xObjects, string location, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			foreach (string key in xObjects.Keys)
			{
				if (!(xObjects[key] is PdfCosStream))
				{
					continue;
				}
				PdfCosStream pdfCosStream = (PdfCosStream)xObjects[key];
				// Skips a stream already seen from another resource dictionary, so it is checked
				// and reported only once.
				if (!this.visitedXObjects.ContainsKey(pdfCosStream))
				{
					// The soft-mask and transparency-group ban runs on every unvisited stream
					// XObject for PdfA1b, before the subtype-specific checks.
					if (format == PdfAFormat.PdfA1b)
					{
						CheckXObjectTransparency(pdfCosStream, location + Mono.ClientSettings.CloneDirectory(18831) + key, formatName);
					}
					// The subtype name under key 439 chooses the check: 12840 goes to CheckImage,
					// 14729 goes to CheckFormXObject, and 18834 is rejected outright.
					string text = pdfCosStream.ViewCommand(Mono.ClientSettings.CloneDirectory(439), "");
					if (text == Mono.ClientSettings.CloneDirectory(12840))
					{
						CheckImage(pdfCosStream, location + Mono.ClientSettings.CloneDirectory(18831) + key, formatName);
					}
					if (text == Mono.ClientSettings.CloneDirectory(14729))
					{
						CheckFormXObject(pdfCosStream, location + Mono.ClientSettings.CloneDirectory(18831) + key, formatName);
					}
					if (text == Mono.ClientSettings.CloneDirectory(18834))
					{
						this.errors.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(18831) + key + Mono.ClientSettings.CloneDirectory(18841) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
					}
					// Marked before recursing, so a stream whose resources lead back to itself is
					// found here and not descended into again.
					this.visitedXObjects[pdfCosStream] = true;
					// The nested resources are checked with the caller's location, not extended by
					// this XObject's key.
					if (pdfCosStream[PdfNames.Resources] is PdfCosDictionary resources)
					{
						CheckResources(resources, location, checkTrueTypeFonts, format, formatName);
					}
				}
			}
		}

		/// <summary>
		/// A name under key 18968 that differs from its default 1806 is a violation; a missing key
		/// or an explicit 1806 passes.
		/// </summary>
		private void CheckXObjectTransparency(PdfCosStream xObject, string location, string formatName)
		{
			if (xObject.ViewCommand(Mono.ClientSettings.CloneDirectory(18968), Mono.ClientSettings.CloneDirectory(1806)) != Mono.ClientSettings.CloneDirectory(1806))
			{
				errors.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(18981) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			if (xObject[PdfNames.Group] is PdfCosDictionary pdfCosDictionary && pdfCosDictionary.ViewCommand(Mono.ClientSettings.CloneDirectory(496), "") == Mono.ClientSettings.CloneDirectory(16409))
			{
				errors.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(19094) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Each forbidden key is reported separately, so one image can add up to four errors.
		/// </summary>
		private void CheckImage(PdfCosStream image, string location, string formatName)
		{
			if (image[PdfNames.Alternates] != null)
			{
				errors.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(19228) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			if (image[PdfNames.OPI] != null)
			{
				errors.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(19374) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// The boolean under key 19506 defaults to false; only an explicit true is rejected.
			if (image.ViewDomain(Mono.ClientSettings.CloneDirectory(19506), false))
			{
				errors.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(19531) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// The value defaults to 19694, which is on the four-name allow-list, so an image
			// without the key passes.
			string text = image.ViewCommand(Mono.ClientSettings.CloneDirectory(19679), Mono.ClientSettings.CloneDirectory(19694));
			if (text != Mono.ClientSettings.CloneDirectory(19694) && text != Mono.ClientSettings.CloneDirectory(19737) && text != Mono.ClientSettings.CloneDirectory(19780) && text != Mono.ClientSettings.CloneDirectory(19803))
			{
				errors.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(19826) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Four keys are banned on form XObjects, each checked and reported independently.
		/// </summary>
		private void CheckFormXObject(PdfCosStream form, string location, string formatName)
		{
			if (form[PdfNames.OPI] != null)
			{
				errors.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(19998) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			if (form[PdfNames.Subtype2] != null)
			{
				errors.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(20128) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			if (form[PdfNames.PS] != null)
			{
				errors.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(20268) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			if (form[PdfNames.Ref] != null)
			{
				errors.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(20395) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Each font entry is checked, with the location extended by the 18831 separator and the
		/// resource key.
		/// </summary>
		private void CheckFonts(PdfCosDictionary fonts, string location, bool checkTrueTypeFonts, string formatName)
		{
			foreach (string key in fonts.Keys)
			{
				PdfCosDictionary font = fonts[key] as PdfCosDictionary;
				CheckFont(font, location + Mono.ClientSettings.CloneDirectory(18831) + key, checkTrueTypeFonts, formatName);
			}
		}

		/// <summary>
		/// Finds a font descriptor and requires the embedded font-file stream that matches the
		/// font's subtype. A font without any descriptor is reported, and no further check is made
		/// for it.
		/// </summary>
		private void CheckFont(PdfCosDictionary font, string location, bool checkTrueTypeFonts, string formatName)
		{
			PdfCosDictionary pdfCosDictionary = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			// With no descriptor of its own, the first element of DescendantFonts is used. After
			// this, font refers to that descendant, so the subtype compared below is the
			// descendant's, not the top-level font's.
			if (pdfCosDictionary == null && font[PdfNames.DescendantFonts] is PdfCosArray pdfCosArray)
			{
				font = (pdfCosArray[0] as PdfCosDictionary);
				if (font != null)
				{
					pdfCosDictionary = (font[PdfNames.FontDescriptor] as PdfCosDictionary);
				}
			}
			if (pdfCosDictionary == null)
			{
				this.errors.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(20525) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				return;
			}
			// Each flag records whether the matching font-file entry is a stream; other values
			// count as not embedded.
			bool flag = pdfCosDictionary[PdfNames.FontFile] is PdfCosStream;
			bool flag2 = pdfCosDictionary[PdfNames.FontFile2] is PdfCosStream;
			bool flag3 = pdfCosDictionary[PdfNames.FontFile3] is PdfCosStream;
			string text = font.ViewCommand(Mono.ClientSettings.CloneDirectory(439), "");
			// Subtype 20655 accepts either FontFile or FontFile3.
			if (text == Mono.ClientSettings.CloneDirectory(20655) && !flag3 && !flag)
			{
				this.errors.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, location + Mono.ClientSettings.CloneDirectory(20668) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Subtypes 20767 and 20786 need FontFile2, but only when checkTrueTypeFonts is true;
			// otherwise they pass unembedded.
			if ((text == Mono.ClientSettings.CloneDirectory(20767) || text == Mono.ClientSettings.CloneDirectory(20786)) && !flag2 && checkTrueTypeFonts)
			{
				this.errors.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, location + Mono.ClientSettings.CloneDirectory(20813) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Subtype 20918 accepts only FontFile3; subtypes not named in these three tests raise
			// no embedding error.
			if (text == Mono.ClientSettings.CloneDirectory(20918) && !flag3)
			{
				this.errors.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, location + Mono.ClientSettings.CloneDirectory(20945) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
		}

		/// <summary>
		/// Each graphics state entry is checked, with the location extended by its key;
		/// CheckExtGState is also called directly for shading patterns.
		/// </summary>
		private void CheckExtGStates(PdfCosDictionary extGStates, string location, PdfAFormat format, string formatName)
		{
			foreach (string key in extGStates.Keys)
			{
				PdfCosDictionary extGState = extGStates[key] as PdfCosDictionary;
				CheckExtGState(extGState, location + Mono.ClientSettings.CloneDirectory(18831) + key, format, formatName);
			}
		}

		/// <summary>
		/// Applies graphics-state rules for every format, then four transparency rules only for
		/// PdfA1b.
		/// </summary>
		private void CheckExtGState(PdfCosDictionary extGState, string location, PdfAFormat format, string formatName)
		{
			if (extGState[PdfNames.TR] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(21044) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Like the soft-mask test, only a value that differs from the default 21237 is
			// rejected.
			if (extGState.ViewCommand(Mono.ClientSettings.CloneDirectory(21228), Mono.ClientSettings.CloneDirectory(21237)) != Mono.ClientSettings.CloneDirectory(21237))
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(21254) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Uses the same default and allow-list as CheckImage, and also puts the offending name
			// into the message.
			string text = extGState.ViewCommand(Mono.ClientSettings.CloneDirectory(21508), Mono.ClientSettings.CloneDirectory(19694));
			if (text != Mono.ClientSettings.CloneDirectory(19694) && text != Mono.ClientSettings.CloneDirectory(19737) && text != Mono.ClientSettings.CloneDirectory(19780) && text != Mono.ClientSettings.CloneDirectory(19803))
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(21515) + text + Mono.ClientSettings.CloneDirectory(21620) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// For PdfA1b a state can collect several errors at once, for example one each for CA
			// and ca.
			if (format == PdfAFormat.PdfA1b)
			{
				if (extGState.ViewCommand(Mono.ClientSettings.CloneDirectory(18968), Mono.ClientSettings.CloneDirectory(1806)) != Mono.ClientSettings.CloneDirectory(1806))
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(21723) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				// The blend mode defaults to 15094, and only 15094 or 21916 pass.
				string text2 = extGState.ViewCommand(Mono.ClientSettings.CloneDirectory(21909), Mono.ClientSettings.CloneDirectory(15094));
				if (text2 != Mono.ClientSettings.CloneDirectory(15094) && text2 != Mono.ClientSettings.CloneDirectory(21916))
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(21939) + text2 + Mono.ClientSettings.CloneDirectory(21620) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				if (extGState[PdfNames.CA] != null)
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(22032) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
				if (extGState[PdfNames.ca] != null)
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(22226) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
				}
			}
		}

		/// <summary>
		/// Classifies colour space arrays by the name in their third element and reports mixing of
		/// both kinds, or either kind without its matching output profile.
		/// </summary>
		private void CheckColorSpaces(PdfCosDictionary colorSpaces, string location, string formatName)
		{
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			foreach (string key in colorSpaces.Keys)
			{
				// Entries not readable as an array, or whose first element is not a name, are
				// skipped.
				PdfCosArray pdfCosArray2 = colorSpaces.DeleteIcon(key, null);
				if (pdfCosArray2 == null || !(pdfCosArray2[0] is PdfCosName pdfCosName))
				{
					continue;
				}
				// Arrays whose first name is 22416 or 22439 are classified the same way: a third
				// element of 15455 sets the RGB flag and 15476 sets the CMYK flag.
				if (pdfCosName.Value == Mono.ClientSettings.CloneDirectory(22416))
				{
					if (pdfCosArray2[2] is PdfCosName pdfCosName2)
					{
						if (pdfCosName2.Value == Mono.ClientSettings.CloneDirectory(15455))
						{
							flag = true;
						}
						if (pdfCosName2.Value == Mono.ClientSettings.CloneDirectory(15476))
						{
							flag2 = true;
						}
					}
				}
				else if (pdfCosName.Value == Mono.ClientSettings.CloneDirectory(22439) && pdfCosArray2[2] is PdfCosName pdfCosName3)
				{
					if (pdfCosName3.Value == Mono.ClientSettings.CloneDirectory(15455))
					{
						flag = true;
					}
					if (pdfCosName3.Value == Mono.ClientSettings.CloneDirectory(15476))
					{
						flag2 = true;
					}
				}
			}
			// Both kinds within one resource dictionary form a mix error. For example, with one
			// entry of each and no output intents, three errors are added: the mix, missing RGB
			// and missing CMYK.
			if (flag && flag2)
			{
				errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, location + Mono.ClientSettings.CloneDirectory(22456) + formatName + Mono.ClientSettings.CloneDirectory(15720)));
			}
			// Messages for the two profile rules carry only the location and a suffix, not
			// formatName.
			if ((flag3 || flag) && !hasRgbOutputProfile)
			{
				errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + Mono.ClientSettings.CloneDirectory(22616)));
			}
			if ((flag3 || flag2) && !hasCmykOutputProfile)
			{
				errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + Mono.ClientSettings.CloneDirectory(22816)));
			}
		}

		/// <summary>
		/// Handles each pattern by the integer type under key 23020, which defaults to 1. Type 1
		/// has its Resources walked; type 2 has its ExtGState and Shading checked; other values are
		/// ignored.
		/// </summary>
		private void CheckPatterns(PdfCosDictionary patterns, string location, bool checkTrueTypeFonts, PdfAFormat format, string formatName)
		{
			foreach (string key in patterns.Keys)
			{
				// The string key is turned into a PdfCosName before the lookup.
				PdfCosName matchingName = PdfNames.GetMatchingName(key);
				PdfCosDictionary pdfCosDictionary = patterns[matchingName] as PdfCosDictionary;
				switch (pdfCosDictionary.ChangeConnection(Mono.ClientSettings.CloneDirectory(23020), 1))
				{
				case 1:
				{
					PdfCosDictionary resources = pdfCosDictionary[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						// Tiling-pattern resources are located by the key followed by the 23045
						// suffix.
						CheckResources(resources, location + Mono.ClientSettings.CloneDirectory(18831) + key + Mono.ClientSettings.CloneDirectory(23045), checkTrueTypeFonts, format, formatName);
					}
					break;
				}
				// The ExtGState here is a single state, so it goes straight to CheckExtGState
				// rather than CheckExtGStates.
				case 2:
				{
					PdfCosDictionary pdfCosDictionary2 = pdfCosDictionary[PdfNames.ExtGState] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						CheckExtGState(pdfCosDictionary2, location + Mono.ClientSettings.CloneDirectory(18831) + key, format, formatName);
					}
					if (!(pdfCosDictionary[PdfNames.Shading] is PdfCosDictionary pdfCosDictionary3))
					{
						break;
					}
					CheckShading(pdfCosDictionary3, location + Mono.ClientSettings.CloneDirectory(18831) + key);
					break;
				}
				}
			}
		}

		/// <summary>
		/// Each shading entry is checked under a location extended by its key.
		/// </summary>
		private void CheckShadings(PdfCosDictionary shadings, string location)
		{
			foreach (string key in shadings.Keys)
			{
				PdfCosDictionary shading = shadings[key] as PdfCosDictionary;
				CheckShading(shading, location + Mono.ClientSettings.CloneDirectory(18831) + key);
			}
		}

		/// <summary>
		/// Reads ColorSpace only as a string with an empty default. 15432 requires both profiles,
		/// 15455 only RGB, and 15476 only CMYK. For example, 15432 with just an RGB profile yields
		/// one CMYK error.
		/// </summary>
		private void CheckShading(PdfCosDictionary shading, string location)
		{
			string keyValueAsString = shading.GetKeyValueAsString(PdfNames.ColorSpace, "");
			if ((keyValueAsString == Mono.ClientSettings.CloneDirectory(15432) || keyValueAsString == Mono.ClientSettings.CloneDirectory(15455)) && !hasRgbOutputProfile)
			{
				errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + Mono.ClientSettings.CloneDirectory(23080)));
			}
			if ((keyValueAsString == Mono.ClientSettings.CloneDirectory(15432) || keyValueAsString == Mono.ClientSettings.CloneDirectory(15476)) && !hasCmykOutputProfile)
			{
				errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + Mono.ClientSettings.CloneDirectory(23284)));
			}
		}

		/// <summary>
		/// True only on an exact, case-sensitive match with one of six names. It is used for the
		/// catalog OpenAction and for annotation A actions.
		/// </summary>
		private bool IsForbiddenActionType(string actionType)
		{
			if (actionType == Mono.ClientSettings.CloneDirectory(23492) || actionType == Mono.ClientSettings.CloneDirectory(23507) || actionType == Mono.ClientSettings.CloneDirectory(23520) || actionType == Mono.ClientSettings.CloneDirectory(23533) || actionType == Mono.ClientSettings.CloneDirectory(23554) || actionType == Mono.ClientSettings.CloneDirectory(23577))
			{
				return true;
			}
			return false;
		}
	}
}
