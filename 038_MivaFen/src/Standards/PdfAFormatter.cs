/*
 * Checks a PDF document's object tree against PDF/A rules, and when saving writes the matching
 * part and conformance values into the XMP metadata. ValidateDocument walks the catalog in a fixed
 * order: catalog-level checks, then LoadOutputProfiles sets the RGB and CMYK flags that the later
 * page, annotation, color space and shading checks read, then every page with its annotations,
 * content streams and nested resource dictionaries. Each violation is appended to the exceptions
 * list instead of being thrown, and Save and ConnectActivity then throw a single
 * PdfAAggregateException that holds all of them. processedResources stops a shared XObject from
 * being checked twice within one run. Several checks run only for PdfA1b.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Standards
{
	public class PdfAFormatter : PdfStandardFormatter
	{
		/// <summary>
		/// XObject streams already checked during the current ValidateDocument run. The value is
		/// unused; only key presence matters.
		/// </summary>
		private Dictionary<PdfCosDictionary, bool> processedResources;

		/// <summary>
		/// The target format. It selects the PdfA1b-only checks and the values ProcessLine writes.
		/// </summary>
		private PdfAFormat format;

		/// <summary>
		/// Label inserted into violation messages, derived from format by the constructor.
		/// </summary>
		private string formatValue;

		/// <summary>
		/// Violations collected during validation. ValidateDocument adds to this list but never
		/// clears it.
		/// </summary>
		private List<PdfAException> exceptions;

		/// <summary>
		/// Set by LoadOutputProfiles when a GTS_PDFA1 output intent has a profile with N = 3.
		/// Nothing in this class resets it, so it stays true for the life of the instance.
		/// </summary>
		private bool isRgbOutputProfile;

		/// <summary>
		/// CMYK counterpart of isRgbOutputProfile, set for N = 4. It is likewise never reset.
		/// </summary>
		private bool isCmykOutputProfile;

		/// <summary>
		/// Only the public constructor chains here, so every instance starts with an empty
		/// exceptions list.
		/// </summary>
		private PdfAFormatter()
		{
			exceptions = new List<PdfAException>();
		}

		public PdfAFormatter(PdfAFormat format)
			: this()
		{
			this.format = format;
			// Fallback label for any format value that no case below matches. For example, PdfA1b
			// becomes "PDF/A-1b", while PdfA2a, PdfA2b and PdfA2u all share "PDF/A-2".
			formatValue = "PDF/A-1";
			switch (format)
			{
			case PdfAFormat.PdfA1b:
				formatValue = "PDF/A-1b";
				break;
			case PdfAFormat.PdfA2a:
			case PdfAFormat.PdfA2b:
			case PdfAFormat.PdfA2u:
				formatValue = "PDF/A-2";
				break;
			case PdfAFormat.PdfA3a:
			case PdfAFormat.PdfA3b:
			case PdfAFormat.PdfA3u:
				formatValue = "PDF/A-3";
				break;
			}
			processedResources = new Dictionary<PdfCosDictionary, bool>();
		}

		public static void Save(PdfFixedDocument document, string fileName, PdfAFormat format)
		{
			// FileMode.Create truncates an existing file before validation runs. FileShare.Read
			// lets other readers open the file while it is being written.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				Save(document, fileStream, format);
				fileStream.Flush();
				fileStream.Close();
			}
		}

		public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
		{
			// One id is drawn here and used twice: it is passed to DeployActivity before
			// validation and assigned to DeleteXmlFile just before the document is written.
			int id = document.TestAssistant.ReduceMenu().Next();
			// Save uses a fresh instance, so no violations or profile flags carry over from
			// earlier calls.
			PdfAFormatter pdfAFormatter = new PdfAFormatter(format);
			document.DeployActivity(id);
			// Passing forceCompliance as true turns on the TrueType and MMType1 embedding check in
			// ValidateFont.
			pdfAFormatter.ValidateDocument(document.CosDictionary, forceCompliance: true);
			if (pdfAFormatter.exceptions.Count > 0)
			{
				// All collected violations are thrown together, so ProcessLine and the write to
				// the stream are skipped.
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "Document did not passed PDF/A standards compliance tests.", pdfAFormatter.exceptions);
			}
			// Metadata is stamped only after validation passes and before the write, so the saved
			// output includes it.
			pdfAFormatter.ProcessLine(document);
			document.DeleteXmlFile = id;
			document.Save(stream);
		}

		internal override void ConnectActivity(PdfFixedDocument document, bool forceCompliance)
		{
			// Clearing is needed here because ValidateDocument only adds to the list, and this
			// instance may be reused across calls.
			exceptions.Clear();
			ValidateDocument(document.CosDictionary, forceCompliance);
			if (exceptions.Count > 0)
			{
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "Document did not passed PDF/A standards compliance tests.", exceptions);
			}
		}

		internal override void ProcessLine(PdfFixedDocument document)
		{
			// DisconnectPlugin is set for every format, including those that reach the default
			// case and return without any other change.
			document.XmpMetadata.DisconnectPlugin = true;
			switch (format)
			{
			default:
				return;
			// The number goes to ListDatabase and the letter to PrintActivity. For example, PdfA2u
			// writes "2" and "U", and PdfA3b writes "3" and "B".
			case PdfAFormat.PdfA1b:
				document.XmpMetadata.ListDatabase = "1";
				document.XmpMetadata.PrintActivity = "B";
				return;
			case PdfAFormat.PdfA2a:
				document.XmpMetadata.ListDatabase = "2";
				document.XmpMetadata.PrintActivity = "A";
				return;
			case PdfAFormat.PdfA2b:
				document.XmpMetadata.ListDatabase = "2";
				document.XmpMetadata.PrintActivity = "B";
				return;
			case PdfAFormat.PdfA2u:
				document.XmpMetadata.ListDatabase = "2";
				document.XmpMetadata.PrintActivity = "U";
				return;
			case PdfAFormat.PdfA3a:
				document.XmpMetadata.ListDatabase = "3";
				document.XmpMetadata.PrintActivity = "A";
				return;
			case PdfAFormat.PdfA3b:
				document.XmpMetadata.ListDatabase = "3";
				document.XmpMetadata.PrintActivity = "B";
				return;
			case PdfAFormat.PdfA3u:
				document.XmpMetadata.ListDatabase = "3";
				document.XmpMetadata.PrintActivity = "U";
				return;
			}
		}

		private void ValidateDocument(PdfCosDictionary document, bool forceCompliance)
		{
			// The XObject memo is reset for each run, but the output profile flags are not reset
			// here.
			processedResources.Clear();
			// The attachment and optional content checks run only for PdfA1b; other formats skip
			// both.
			if (format == PdfAFormat.PdfA1b)
			{
				ValidateAttachments(document, formatValue);
			}
			if (format == PdfAFormat.PdfA1b)
			{
				ValidateOptionalContent(document, formatValue);
			}
			ValidateDocumentActions(document, formatValue);
			ValidateMetadata(document, formatValue);
			ValidateAcroForm(document, formatValue);
			// This must run before ValidatePages, because the color checks in page content,
			// annotations, color spaces and shadings read the flags it sets.
			LoadOutputProfiles(document);
			ValidatePages(document, forceCompliance, format, formatValue);
		}

		private void ValidateAttachments(PdfCosDictionary document, string formatName)
		{
			// An /EmbeddedFiles dictionary under the catalog's /Names is enough to count as an
			// attachment, whatever it contains.
			PdfCosDictionary names = document[PdfNames.Names] as PdfCosDictionary;
			if (names != null && names[PdfNames.EmbeddedFiles] is PdfCosDictionary)
			{
				exceptions.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "Document attachments are not allowed, violation is detected in " + formatName + "."));
			}
		}

		private void ValidateOptionalContent(PdfCosDictionary document, string formatName)
		{
			if (document[PdfNames.OCProperties] is PdfCosDictionary)
			{
				exceptions.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "Optional content is not allowed, violation is detected in " + formatName + "."));
			}
		}

		private void ValidateDocumentActions(PdfCosDictionary document, string formatName)
		{
			if (document[PdfNames.AA] is PdfCosDictionary)
			{
				exceptions.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "Document additional actions are not allowed, violation is detected in " + formatName + "."));
			}
			// Only a dictionary-form /OpenAction is checked. An array or any other form is
			// skipped.
			PdfCosDictionary openAction = document[PdfNames.OpenAction] as PdfCosDictionary;
			if (openAction != null)
			{
				// A missing /S yields an empty string, which IsInvalidAction accepts.
				string actionType = openAction.AddDomain("S", "");
				if (IsInvalidAction(actionType))
				{
					exceptions.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "Document open action type is not allowed in " + formatName + "."));
				}
			}
		}

		private void ValidateMetadata(PdfCosDictionary document, string formatName)
		{
			if (!(document[PdfNames.Metadata] is PdfCosStream))
			{
				exceptions.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "Document /Metadata stream is missing, violation is detected in " + formatName + "."));
			}
		}

		private void ValidateAcroForm(PdfCosDictionary document, string formatName)
		{
			PdfCosDictionary acroForm = document[PdfNames.AcroForm] as PdfCosDictionary;
			// An error is added only when EditActivator reports true for NeedAppearances. A
			// missing AcroForm or a false value passes.
			if (acroForm != null && acroForm.EditActivator("NeedAppearances", false))
			{
				exceptions.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "Document AcroForm NeedAppearances key is not allowed, violation is detected in " + formatName + "."));
			}
		}

		private void LoadOutputProfiles(PdfCosDictionary document)
		{
			// Without an /OutputIntents array, both profile flags stay false. Any RGB or CMYK use
			// found later is then reported as a mismatch.
			if (!(document[PdfNames.OutputIntents] is PdfCosArray outputIntents))
			{
				return;
			}
			for (int i = 0; i < outputIntents.Length; i++)
			{
				if (!(outputIntents[i] is PdfCosDictionary outputIntent))
				{
					continue;
				}
				string intentType = outputIntent.AddDomain("S", "");
				// Intents whose /S is anything other than GTS_PDFA1 do not affect the profile
				// flags.
				if (!(intentType == "GTS_PDFA1"))
				{
					continue;
				}
				PdfCosStream outputProfile = outputIntent[PdfNames.DestOutputProfile] as PdfCosStream;
				if (outputProfile != null)
				{
					// The /N component count picks the flag: 3 sets RGB and 4 sets CMYK. Any other
					// value, such as 1, sets neither. Two qualifying intents can set both flags.
					int componentCount = outputProfile.OrderStub("N", 0);
					if (componentCount == 3)
					{
						isRgbOutputProfile = true;
					}
					if (componentCount == 4)
					{
						isCmykOutputProfile = true;
					}
				}
			}
		}

		private void ValidatePages(PdfCosDictionary document, bool forceCompliance, PdfAFormat format, string formatName)
		{
			// A catalog without a /Pages dictionary has no page checks at all.
			if (!(document[PdfNames.Pages] is PdfCosDictionary pages))
			{
				return;
			}
			int pageNumber = 0;
			// Only the direct entries of the root /Kids array are visited. The zero-based
			// pageNumber counts every entry, so for Kids [dict, null, dict] the validated pages
			// are 0 and 2.
			if (pages[PdfNames.Kids] is PdfCosArray kids)
			{
				for (int i = 0; i < kids.Length; i++)
				{
					if (kids[i] is PdfCosDictionary page)
					{
						ValidatePage(page, pageNumber, forceCompliance, format, formatName);
					}
					pageNumber++;
				}
			}
		}

		private void ValidatePage(PdfCosDictionary page, int pageNumber, bool forceCompliance, PdfAFormat format, string formatName)
		{
			ValidateAnnotations(page, pageNumber, forceCompliance, format, formatName);
			// The page transparency group check applies only to PdfA1b.
			if (format == PdfAFormat.PdfA1b)
			{
				ValidatePageGroup(page, pageNumber, formatName);
			}
			ValidatePageContent(page, pageNumber, formatName);
			PdfCosDictionary resourcesDictionary = page[PdfNames.Resources] as PdfCosDictionary;
			// The path is left open as "Page(n". Each message that uses it later appends the
			// closing parenthesis.
			ValidateResources(resourcesDictionary, "Page(" + pageNumber, forceCompliance, format, formatName);
		}

		private void ValidatePageGroup(PdfCosDictionary page, int pageNumber, string formatName)
		{
			if (page[PdfNames.Group] is PdfCosDictionary group && group.AddDomain("S", "") == "Transparency")
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, "Page(" + pageNumber + ") Group transparency is not allowed, violation is detected in " + formatName + "."));
			}
		}

		private void ValidatePageContent(PdfCosDictionary page, int pageNumber, string formatName)
		{
			// /Contents may be a single stream or an array of streams. A single stream is wrapped
			// in a temporary array so that one loop handles both forms.
			PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
			if (contents == null)
			{
				contents = new PdfCosArray();
				if (page[PdfNames.Contents] is PdfCosStream item)
				{
					contents.Add(item);
				}
			}
			bool hasRgbSpace = false;
			bool hasCmykSpace = false;
			// One parser and one invokedForms set are shared by all content streams of the page.
			// The parser's context is the page itself.
			BookmarkTable contentParser = new BookmarkTable(null, null);
			contentParser.Context = page;
			HashSet<PdfCosDictionary> invokedForms = new HashSet<PdfCosDictionary>();
			for (int i = 0; i < contents.Length; i++)
			{
				if (contents[i] is PdfCosStream contentStream)
				{
					contentParser.ParseContent(contentStream.DecodedStream, false, false, invokedForms);
				}
				// The parser's TestFunction and CheckAddin flags are read after each stream and
				// accumulated, so a color use seen in any stream counts for the whole page.
				hasRgbSpace = hasRgbSpace || contentParser.TestFunction;
				hasCmykSpace = hasCmykSpace || contentParser.CheckAddin;
			}
			// HandleEndParsing is called once, after the last stream has been parsed.
			contentParser.HandleEndParsing();
			// An error is raised when the page uses RGB or CMYK color and no output profile flag
			// is set. For example, RGB content with only an N = 4 intent passes this check.
			if ((hasRgbSpace || hasCmykSpace) && !isRgbOutputProfile && !isCmykOutputProfile)
			{
				exceptions.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "Page(" + pageNumber + ") mixing RGB and CMYK color space is not allowed."));
			}
		}

		private void ValidateAnnotations(PdfCosDictionary container, int pageNumber, bool forceCompliance, PdfAFormat format, string formatName)
		{
			// When /Annots is missing, CloneEmulator returns the supplied null and the page has no
			// annotation checks.
			PdfCosArray annotations = container.CloneEmulator("Annots", null);
			if (annotations == null)
			{
				return;
			}
			for (int i = 0; i < annotations.Length; i++)
			{
				PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
				string value = annotation.AddDomain("Subtype", "");
				ValidateAnnotation(annotation, pageNumber, i, forceCompliance, format, formatName);
				// Widgets get the general annotation checks first and then the widget-specific
				// ones.
				if (value == "Widget")
				{
					ValidateWidget(annotation, pageNumber, i, format, formatName);
				}
			}
		}

		private void ValidateAnnotation(PdfCosDictionary annotation, int pageNumber, int annotationNumber, bool forceCompliance, PdfAFormat format, string formatName)
		{
			string subtype = annotation.AddDomain("Subtype", "");
			// Any subtype outside this list is rejected. For example, "FileAttachment", "Sound" or
			// an empty subtype all produce an error.
			if (subtype != "Text" && subtype != "Link" && subtype != "FreeText" && subtype != "Line" && subtype != "Square" && subtype != "Circle" && subtype != "Highlight" && subtype != "Underline" && subtype != "Squiggly" && subtype != "StrikeOut" && subtype != "Stamp" && subtype != "Ink" && subtype != "Popup" && subtype != "Widget" && subtype != "PrinterMark" && subtype != "TrapNet")
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Annotation type '" + subtype + "' is not allowed, violation is detected in " + formatName + "."));
			}
			if (annotation[PdfNames.AA] is PdfCosDictionary)
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
			}
			if (annotation[PdfNames.A] is PdfCosDictionary action)
			{
				string actionType = action.AddDomain("S", "");
				if (IsInvalidAction(actionType))
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Action type '" + actionType + "' is not allowed, violation is detected in " + formatName + "."));
				}
			}
			// Opacity is checked only for PdfA1b, and an absent /CA counts as 1.0. For example, CA
			// 0.5 is rejected while 1.0 passes.
			if (format == PdfAFormat.PdfA1b && annotation.UnregisterAddin("CA", 1.0) < 1.0)
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Opacity value other than 1.0 is not allowed, violation is detected in " + formatName + "."));
			}
			if (annotation[PdfNames.F] == null)
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Annotation /F key is missing, violation is detected in " + formatName + "."));
			}
			else
			{
				// A missing /F reads as 0. Bit 1 (Invisible) and bit 2 (Hidden) must be clear and
				// bit 4 (Print) must be set. For example, F = 4 passes these three checks, but a
				// Text annotation with F = 4 still fails both the NoZoom (8) and NoRotate (16)
				// checks; F = 28 passes all five.
				int flags = annotation.OrderStub("F", 0);
				if ((flags & 1) == 1)
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Invisible annotation flag is set, violation is detected in " + formatName + "."));
				}
				if ((flags & 2) == 2)
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationIsHidden, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Hidden annotation flag is set, violation is detected in " + formatName + "."));
				}
				if ((flags & 4) == 0)
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") NoView annotation flag is set, violation is detected in " + formatName + "."));
				}
				if (subtype == "Text")
				{
					if ((flags & 8) == 0)
					{
						exceptions.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") NoZoom annotation flag is not set for text annotation, violation is detected in " + formatName + "."));
					}
					if ((flags & 0x10) == 0)
					{
						exceptions.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") NoRotate annotation flag is not set for text annotation, violation is detected in " + formatName + "."));
					}
				}
			}
			if (annotation[PdfNames.C] != null)
			{
				bool isValidColor = true;
				// Only an array is judged: it must have exactly 3 entries and an RGB output
				// profile must exist. A 4-entry array, or a 3-entry array with no N = 3 profile,
				// is rejected. A present value that is not an array is left as valid.
				if (annotation[PdfNames.C] is PdfCosArray color && (color.Length != 3 || (color.Length == 3 && !isRgbOutputProfile)))
				{
					isValidColor = false;
				}
				if (!isValidColor)
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Color array is not valid RGB value, violation is detected in " + formatName + "."));
				}
			}
			if (annotation[PdfNames.IC] != null)
			{
				bool isValidInteriorColor = true;
				// This applies the same rule as /C to the interior color: 3 entries plus an RGB
				// output profile.
				if (annotation[PdfNames.IC] is PdfCosArray interiorColor && (interiorColor.Length != 3 || (interiorColor.Length == 3 && !isRgbOutputProfile)))
				{
					isValidInteriorColor = false;
				}
				if (!isValidInteriorColor)
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Interior color array is not valid RGB value, violation is detected in " + formatName + "."));
				}
			}
			// Annotations without an /AP dictionary skip all appearance checks.
			if (!(annotation[PdfNames.AP] is PdfCosDictionary appearance))
			{
				return;
			}
			if (appearance[PdfNames.N] == null)
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Annotation normal '/N' appearance is missing, violation is detected in " + formatName + "."));
				return;
			}
			// Extra appearances such as /D or /R alongside /N are reported, but checking continues
			// with /N.
			if (appearance.Count != 1)
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Only single '/N' appearance is allowed, " + "violation is detected in " + formatName + "."));
			}
			PdfCosDictionary normalAppearance = appearance[PdfNames.N] as PdfCosDictionary;
			if (normalAppearance == null)
			{
				exceptions.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Annotation normal '/N' appearance is missing, violation is detected in " + formatName + "."));
				return;
			}
			// An /N entry with /BBox is treated as one appearance stream, and its resources are
			// checked directly.
			if (normalAppearance[PdfNames.BBox] != null)
			{
				PdfCosDictionary appearanceResources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;
				ValidateResources(appearanceResources, "Page(" + pageNumber + ").Annot(" + annotationNumber, forceCompliance, format, formatName);
				return;
			}
			// An /N without /BBox is treated as a map of appearance states. Every state must be a
			// stream, and the resources of each stream are checked.
			foreach (string key in normalAppearance.Keys)
			{
				if (!(normalAppearance[key] is PdfCosStream stateAppearance))
				{
					exceptions.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Annotation normal '/N' appearance sub state is invalid, violation is detected in " + formatName + "."));
					continue;
				}
				PdfCosDictionary stateResources = stateAppearance[PdfNames.Resources] as PdfCosDictionary;
				ValidateResources(stateResources, "Page(" + pageNumber + ").Annot(" + annotationNumber, forceCompliance, format, formatName);
			}
		}

		private void ValidateWidget(PdfCosDictionary widget, int pageNumber, int annotationNumber, PdfAFormat format, string formatName)
		{
			if (widget[PdfNames.A] is PdfCosDictionary)
			{
				exceptions.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Field widget action is not allowed, violation is detected in " + formatName + "."));
			}
			PdfCosDictionary appearance = widget[PdfNames.AP] as PdfCosDictionary;
			// A widget needs a non-empty /AP. A missing dictionary and an empty one produce the
			// same error.
			if (appearance == null || appearance.Count == 0)
			{
				exceptions.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Field widget appearance (/AP) is missing, violation is detected in " + formatName + "."));
			}
			PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary;
			// The walk follows /Parent links up the field hierarchy and flags /AA on every
			// ancestor. It stops at the first entry that is not a dictionary.
			while (parent != null)
			{
				if (parent[PdfNames.AA] is PdfCosDictionary)
				{
					exceptions.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, "Page(" + pageNumber + ")." + "Annot(" + annotationNumber + ") Field additional actions are not allowed, violation is detected in " + formatName + "."));
				}
				parent = (parent[PdfNames.Parent] as PdfCosDictionary);
			}
		}

		private void ValidateResources(PdfCosDictionary resourcesDictionary, string resourcesDictionaryPath, bool forceCompliance, PdfAFormat format, string formatName)
		{
			// A page, appearance or pattern without resources is simply skipped.
			if (resourcesDictionary == null)
			{
				return;
			}
			// Each category is checked only when it is a dictionary. The path string is passed
			// down unchanged, so nested violations point to the resource owner they were reached
			// from.
			if (resourcesDictionary[PdfNames.XObject] is PdfCosDictionary xObjectDictionary)
			{
				ValidateXObjects(xObjectDictionary, resourcesDictionaryPath, forceCompliance, format, formatName);
			}
			if (resourcesDictionary[PdfNames.Font] is PdfCosDictionary fontDictionary)
			{
				ValidateFonts(fontDictionary, resourcesDictionaryPath, forceCompliance, formatName);
			}
			if (resourcesDictionary[PdfNames.ExtGState] is PdfCosDictionary gsStateDictionary)
			{
				ValidateGraphicStates(gsStateDictionary, resourcesDictionaryPath, format, formatName);
			}
			if (resourcesDictionary[PdfNames.ColorSpace] is PdfCosDictionary colorSpaceDictionary)
			{
				ValidateColorSpaces(colorSpaceDictionary, resourcesDictionaryPath, formatName);
			}
			if (resourcesDictionary[PdfNames.Pattern] is PdfCosDictionary patternDictionary)
			{
				ValidatePatterns(patternDictionary, resourcesDictionaryPath, forceCompliance, format, formatName);
			}
			if (resourcesDictionary[PdfNames.Shading] is PdfCosDictionary shadingDictionary)
			{
				ValidateShadings(shadingDictionary, resourcesDictionaryPath);
			}
		}

		private void ValidateXObjects(PdfCosDictionary xObjectDictionary, string resourcesDictionaryPath, bool forceCompliance, PdfAFormat format, string formatName)
		{
			foreach (string key in xObjectDictionary.Keys)
			{
				PdfCosStream xObject = xObjectDictionary[key] as PdfCosStream;
				// Checking the memo first means an XObject shared by several pages or forms is
				// validated once per run, and is reported under the path where it was first met.
				if (!processedResources.ContainsKey(xObject))
				{
					// The soft mask and transparency group checks apply only to PdfA1b.
					if (format == PdfAFormat.PdfA1b)
					{
						ValidateXObjectTransparency(xObject, resourcesDictionaryPath + ".XObject(" + key, formatName);
					}
					string value = xObject.AddDomain("Subtype", "");
					if (value == "Image")
					{
						ValidateImage(xObject, resourcesDictionaryPath + ".XObject(" + key, formatName);
					}
					if (value == "Form")
					{
						ValidateFormXObject(xObject, resourcesDictionaryPath + ".XObject(" + key, formatName);
					}
					if (value == "PS")
					{
						exceptions.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, resourcesDictionaryPath + ".XObject(" + key + ") post script Form XObject is not allowed, violation is detected in " + formatName + "."));
					}
					// The stream is marked before its own /Resources are walked, so a form whose
					// resources lead back to itself is not validated again.
					processedResources[xObject] = true;
					if (xObject[PdfNames.Resources] is PdfCosDictionary resourcesDictionary)
					{
						// Nested resources reuse the outer path rather than extending it with the
						// XObject key.
						ValidateResources(resourcesDictionary, resourcesDictionaryPath, forceCompliance, format, formatName);
					}
				}
			}
		}

		private void ValidateXObjectTransparency(PdfCosStream xObject, string xObjectPath, string formatName)
		{
			// A missing /SMask reads as "None" and passes; any other string value is rejected.
			if (xObject.AddDomain("SMask", "None") != "None")
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, xObjectPath + ")." + "SMask key is not allowed in XObject, violation is detected in " + formatName + "."));
			}
			PdfCosDictionary group = xObject[PdfNames.Group] as PdfCosDictionary;
			if (group != null && group.AddDomain("S", "") == "Transparency")
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, xObjectPath + ")." + "Transparency group is not allowed in XObject, violation is detected in " + formatName + "."));
			}
		}

		private void ValidateImage(PdfCosStream xObject, string xObjectPath, string formatName)
		{
			if (xObject[PdfNames.Alternates] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, xObjectPath + ")." + "Alternates key is not allowed in image XObject, violation is detected in " + formatName + "."));
			}
			if (xObject[PdfNames.OPI] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, xObjectPath + ")." + "OPI key is not allowed in image XObject, violation is detected in " + formatName + "."));
			}
			if (xObject.EditActivator("Interpolate", false))
			{
				exceptions.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, xObjectPath + ")." + "Interpolate key is not allowed in image XObject, violation is detected in " + formatName + "."));
			}
			// A missing /Intent falls back to RelativeColorimetric, which is accepted. Only the
			// four named intents pass.
			switch (xObject.AddDomain("Intent", "RelativeColorimetric"))
			{
			default:
				exceptions.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, xObjectPath + ")." + "Image XObject rendering intent is not allowed, violation is detected in " + formatName + "."));
				break;
			case "RelativeColorimetric":
			case "AbsoluteColorimetric":
			case "Perceptual":
			case "Saturation":
				break;
			}
		}

		private void ValidateFormXObject(PdfCosStream xObject, string xObjectPath, string formatName)
		{
			if (xObject[PdfNames.OPI] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, xObjectPath + ")." + "OPI key is not allowed in XObject, violation is detected in " + formatName + "."));
			}
			if (xObject[PdfNames.Subtype2] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, xObjectPath + ")." + "Subtype2 key is not allowed in XObject, violation is detected in " + formatName + "."));
			}
			if (xObject[PdfNames.PS] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, xObjectPath + ")." + "PS key is not allowed in XObject, violation is detected in " + formatName + "."));
			}
			if (xObject[PdfNames.Ref] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, xObjectPath + ")." + "XObject reference key is not allowed, violation is detected in " + formatName + "."));
			}
		}

		private void ValidateFonts(PdfCosDictionary fontDictionary, string resourcesDictionaryPath, bool forceCompliance, string formatName)
		{
			foreach (string key in fontDictionary.Keys)
			{
				PdfCosDictionary font = fontDictionary[key] as PdfCosDictionary;
				ValidateFont(font, resourcesDictionaryPath + ".Font(" + key, forceCompliance, formatName);
			}
		}

		private void ValidateFont(PdfCosDictionary font, string fontPath, bool forceCompliance, string formatName)
		{
			PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			// A font with no direct /FontDescriptor falls back to its first descendant font. After
			// this swap, the subtype read below comes from the descendant rather than the Type0
			// font.
			if (fontDescriptor == null && font[PdfNames.DescendantFonts] is PdfCosArray descendantFonts)
			{
				font = (descendantFonts[0] as PdfCosDictionary);
				if (font != null)
				{
					fontDescriptor = (font[PdfNames.FontDescriptor] as PdfCosDictionary);
				}
			}
			if (fontDescriptor == null)
			{
				// If no descriptor is found directly or through a descendant, the font is reported
				// as a standard PDF font.
				exceptions.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, fontPath + " standard PDF font is not allowed, violation is detected in " + formatName + "."));
				return;
			}
			bool hasFontFile = fontDescriptor[PdfNames.FontFile] is PdfCosStream;
			bool hasFontFile2 = fontDescriptor[PdfNames.FontFile2] is PdfCosStream;
			bool hasFontFile3 = fontDescriptor[PdfNames.FontFile3] is PdfCosStream;
			string subtype = font.AddDomain("Subtype", "");
			// Type1 passes with either /FontFile or /FontFile3, TrueType and MMType1 need
			// /FontFile2, and Type0 needs /FontFile3.
			if (subtype == "Type1" && !hasFontFile3 && !hasFontFile)
			{
				exceptions.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, fontPath + " Type 1 font is not embedded, violation is detected in " + formatName + "."));
			}
			// This check is skipped when forceCompliance is false, which can happen only through
			// ConnectActivity.
			if ((subtype == "TrueType" || subtype == "MMType1") && !hasFontFile2 && forceCompliance)
			{
				exceptions.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, fontPath + " TrueType font is not embedded, violation is detected in " + formatName + "."));
			}
			if (subtype == "Type0" && !hasFontFile3)
			{
				exceptions.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, fontPath + " Type 0 font is not embedded, violation is detected in " + formatName + "."));
			}
		}

		private void ValidateGraphicStates(PdfCosDictionary gsStateDictionary, string resourcesDictionaryPath, PdfAFormat format, string formatName)
		{
			foreach (string key in gsStateDictionary.Keys)
			{
				ValidateGraphicState(gsStateDictionary[key] as PdfCosDictionary, resourcesDictionaryPath + ".ExtGState(" + key, format, formatName);
			}
		}

		private void ValidateGraphicState(PdfCosDictionary gsState, string resourcesDictionaryPath, PdfAFormat format, string formatName)
		{
			// Any /TR value is rejected. For /TR2, a missing key reads as "Default" and passes.
			if (gsState[PdfNames.TR] != null)
			{
				exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, resourcesDictionaryPath + ") TR transfer function key is not allowed, violation is detected in " + formatName + "."));
			}
			if (gsState.AddDomain("TR2", "Default") != "Default")
			{
				exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, resourcesDictionaryPath + ") TR2 transfer function key is not allowed, violation is detected in " + formatName + "."));
			}
			// A missing /RI counts as RelativeColorimetric and passes. For example, an /RI of
			// "Custom" is rejected and named in the message.
			string renderingIntent = gsState.AddDomain("RI", "RelativeColorimetric");
			switch (renderingIntent)
			{
			default:
				exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, resourcesDictionaryPath + ") Graphic state rendering intent '" + renderingIntent + "' is not allowed, violation is detected in " + formatName + "."));
				break;
			case "RelativeColorimetric":
			case "AbsoluteColorimetric":
			case "Perceptual":
			case "Saturation":
				break;
			}
			// The soft mask, blend mode and alpha checks run only for PdfA1b.
			if (format == PdfAFormat.PdfA1b)
			{
				if (gsState.AddDomain("SMask", "None") != "None")
				{
					exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, resourcesDictionaryPath + ") Graphic state soft mask is not allowed, violation is detected in " + formatName + "."));
				}
				string blendMode = gsState.AddDomain("BM", "Normal");
				if (blendMode != "Normal" && blendMode != "Compatible")
				{
					exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, resourcesDictionaryPath + ") Graphic state blend mode '" + blendMode + "' is not allowed, violation is detected in " + formatName + "."));
				}
				// Mere presence of /CA or /ca is rejected, even when the value is 1.0.
				if (gsState[PdfNames.CA] != null)
				{
					exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, resourcesDictionaryPath + ") Graphic state alpha channel is not allowed, violation is detected in " + formatName + "."));
				}
				if (gsState[PdfNames.ca] != null)
				{
					exceptions.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, resourcesDictionaryPath + ") Graphic state alpha channel is not allowed, violation is detected in " + formatName + "."));
				}
			}
		}

		private void ValidateColorSpaces(PdfCosDictionary colorSpaceDictionary, string resourcesDictionaryPath, string formatName)
		{
			bool hasRgbSpace = false;
			bool hasCmykSpace = false;
			foreach (string key in colorSpaceDictionary.Keys)
			{
				// Only array-form color spaces are examined. A plain name entry such as /DeviceRGB
				// gives no array and is skipped.
				PdfCosArray colorSpace = colorSpaceDictionary.CloneEmulator(key, null);
				if (colorSpace == null || !(colorSpace[0] is PdfCosName family))
				{
					continue;
				}
				if (family.Value == "ICCBased")
				{
					// For ICCBased entries, the third array element is read as the alternate
					// device space.
					if (colorSpace[2] is PdfCosName alternateSpace)
					{
						if (alternateSpace.Value == "DeviceRGB")
						{
							hasRgbSpace = true;
						}
						if (alternateSpace.Value == "DeviceCMYK")
						{
							hasCmykSpace = true;
						}
					}
				}
				// Families other than ICCBased and Indexed stop here; Indexed reads its base space
				// from the second element.
				if (family.Value != "Indexed")
				{
					continue;
				}
				// For example, [/Indexed /DeviceRGB ...] marks RGB use.
				if (colorSpace[1] is PdfCosName baseSpace)
				{
					if (baseSpace.Value == "DeviceRGB")
					{
						hasRgbSpace = true;
					}
					if (baseSpace.Value == "DeviceCMYK")
					{
						hasCmykSpace = true;
					}
				}
			}
			// Mixing is judged only within this one ColorSpace dictionary, not across different
			// dictionaries.
			if (hasRgbSpace && hasCmykSpace)
			{
				exceptions.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, resourcesDictionaryPath + ").ColorSpace RGB and CMYK mixing is detected, violation is detected in " + formatName + "."));
			}
			// Each device space used needs a matching output profile. For example, an Indexed
			// DeviceRGB space with only an N = 4 profile is reported here.
			if (hasRgbSpace && !isRgbOutputProfile)
			{
				exceptions.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, resourcesDictionaryPath + ").ColorSpace. RGB color space is detected but output profile Destination Output Profile '/DestOutputProfile (N = 3)' " + "does not match."));
			}
			if (hasCmykSpace && !isCmykOutputProfile)
			{
				exceptions.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, resourcesDictionaryPath + ").ColorSpace. CMYK color space is detected but output profile Destination Output Profile '/DestOutputProfile (N = 4)' " + "does not match."));
			}
		}

		private void ValidatePatterns(PdfCosDictionary patternDictionary, string resourcesDictionaryPath, bool forceCompliance, PdfAFormat format, string formatName)
		{
			foreach (string key in patternDictionary.Keys)
			{
				// Each key is turned into a name with GetMatchingName before lookup.
				PdfCosName matchingName = PdfNames.GetMatchingName(key);
				PdfCosDictionary pattern = patternDictionary[matchingName] as PdfCosDictionary;
				// A missing /PatternType counts as 1. Type 1 patterns have their own resources
				// checked recursively; type 2 patterns have their graphic state and shading
				// checked. Other types are ignored.
				switch (pattern.OrderStub("PatternType", 1))
				{
				case 1:
					if (pattern[PdfNames.Resources] is PdfCosDictionary resourcesDictionary)
					{
						ValidateResources(resourcesDictionary, resourcesDictionaryPath + ".Pattern(" + key + ")", forceCompliance, format, formatName);
					}
					break;
				case 2:
				{
					if (pattern[PdfNames.ExtGState] is PdfCosDictionary gsState)
					{
						ValidateGraphicState(gsState, resourcesDictionaryPath + ".Pattern(" + key, format, formatName);
					}
					if (pattern[PdfNames.Shading] is PdfCosDictionary shading)
					{
						ValidateShading(shading, resourcesDictionaryPath + ".Pattern(" + key);
					}
					break;
				}
				}
			}
		}

		private void ValidateShadings(PdfCosDictionary shadingDictionary, string resourcesDictionaryPath)
		{
			foreach (string key in shadingDictionary.Keys)
			{
				// Each shading in the dictionary is checked with an open path "…Shading(key" that
				// the message closes.
				PdfCosDictionary shading = shadingDictionary[key] as PdfCosDictionary;
				ValidateShading(shading, resourcesDictionaryPath + ".Shading(" + key);
			}
		}

		private void ValidateShading(PdfCosDictionary shading, string resourcesDictionaryPath)
		{
			// The color space is read as a string with an empty default. A value equal to the
			// string from FileCollection.DetachQueue(15574) counts toward both the RGB and CMYK
			// checks.
			string value = shading.GetKeyValueAsString(PdfNames.ColorSpace, "");
			if ((value == FileCollection.DetachQueue(15574) || value == "DeviceRGB") && !isRgbOutputProfile)
			{
				exceptions.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, resourcesDictionaryPath + ").ColorSpace. RGB color space is detected but output profile Destination Output Profile '/DestOutputProfile (N = 3)' " + "does not match."));
			}
			if ((value == FileCollection.DetachQueue(15574) || value == "DeviceCMYK") && !isCmykOutputProfile)
			{
				exceptions.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, resourcesDictionaryPath + ").ColorSpace. CMYK color space is detected but output profile Destination Output Profile '/DestOutputProfile (N = 4)' " + "does not match."));
			}
		}

		private bool IsInvalidAction(string actionType)
		{
			// The listed action types and JavaScript return true; every other value returns false.
			// For example, "GoTo", "URI" and an empty string are accepted, while "Launch" and
			// "JavaScript" are rejected.
			if (actionType != "Launch" && actionType != "Sound" && actionType != "Movie" && actionType != "ResetForm" && actionType != "ImportData")
			{
				return actionType == "JavaScript";
			}
			return true;
		}
	}
}
