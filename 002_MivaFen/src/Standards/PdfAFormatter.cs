/*
 * Checks a PDF document's object tree against PDF/A rules for one chosen format and collects every
 * violation as a PdfAException in a list, so a single run reports all problems instead of stopping
 * at the first. Save flushes pages, runs the checks, throws one PdfAAggregateException if the list
 * is not empty, and otherwise stamps the XMP part and conformance and writes the document. The
 * walk starts at the catalog with document-level checks, reads the output intents into two profile
 * flags, then descends the page tree. For each page it checks the annotations, the content streams
 * and the resources. Resource checks recurse into XObjects, fonts, graphics states, colour spaces,
 * patterns and shadings, and a visited set makes each XObject stream checked once per run. Several
 * transparency and opacity checks apply only to PdfA1b.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Standards
{
    public class PdfAFormatter : PdfStandardFormatter
	{
	    /// <summary>
	    /// XObject streams already checked in the current run. The set is shared across all pages
	    /// and annotations, so a shared image or form is reported once, and a form whose resources
	    /// lead back to itself is not re-entered. Only the keys matter; the stored value is always
	    /// true.
	    /// </summary>
	    private System.Collections.Generic.Dictionary<MivaFen.Core.Cos.PdfCosDictionary, bool> visitedXObjects;

	    /// <summary>
	    /// Selects the PdfA1b-only checks and the part and conformance that ApplyFormat writes into
	    /// the XMP metadata.
	    /// </summary>
	    private PdfAFormat format;

        /// <summary>
        /// Standard label inserted into error messages. It stays "PDF/A" for a format value that
        /// has no case in the constructor.
        /// </summary>
        private string standardName;

        /// <summary>
        /// Every violation found by the current run. Checks append here instead of throwing, and
        /// the list is read after the whole tree has been walked.
        /// </summary>
        private List<PdfAException> errors;

        /// <summary>
        /// Set by ReadOutputIntents when a GTS_PDFA1 output intent has a destination profile with
        /// /N = 3. It is read by the page content, annotation colour, colour space and shading
        /// checks.
        /// </summary>
        private bool hasRgbOutputProfile;

        /// <summary>
        /// Set by ReadOutputIntents when a GTS_PDFA1 destination profile has /N = 4. This flag and
        /// the RGB flag can both be true if the document has several intents.
        /// </summary>
        private bool hasCmykOutputProfile;

		/// <summary>
		/// Only creates the error list. The public constructor chains here, so the list exists
		/// before any run.
		/// </summary>
		private PdfAFormatter()
		{
		    this.errors = new List<PdfAException>();
        }

		/// <summary>
		/// Maps the format to the label used in messages. For example, PdfA2u gives "PDF/A-2" and
		/// PdfA1b gives "PDF/A-1".
		/// </summary>
		public PdfAFormatter(PdfAFormat format) : this()
		{
			this.format = format;
			this.standardName = "PDF/A";
			switch (format)
			{
			case PdfAFormat.PdfA1b:
				this.standardName = "PDF/A-1";
				break;
			case PdfAFormat.PdfA2a:
			case PdfAFormat.PdfA2b:
			case PdfAFormat.PdfA2u:
				this.standardName = "PDF/A-2";
				break;
			case PdfAFormat.PdfA3a:
			case PdfAFormat.PdfA3b:
			case PdfAFormat.PdfA3u:
				this.standardName = "PDF/A-3";
				break;
			}
            this.visitedXObjects = new Dictionary<PdfCosDictionary, bool>();
		}

        /// <summary>
        /// Validation runs on the document after FlushPages, so it checks what will actually
        /// be written. The conformance metadata is stamped and the document saved only when there
        /// are no errors. On failure nothing is written to the stream.
        /// </summary>
        public static void Save(PdfFixedDocument document, System.IO.Stream stream, PdfAFormat format)
		{
			PdfAFormatter formatter = new PdfAFormatter(format);
			document.FlushPages();
			// A fresh formatter is built for each call, so no errors or visited XObjects carry
			// over. Passing true turns on the TrueType embedding check.
			formatter.ValidateCatalog(document.CosDictionary, true);
            if (formatter.errors.Count > 0)
            {
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", formatter.errors);
            }
			// The XMP part and conformance are set only after validation has passed, just before
			// the document is written.
			formatter.ApplyFormat(document);
			document.Save(stream);
		}

        /// <summary>
        /// Clears the error list first, because this formatter may already have run. Unlike Save,
        /// it neither flushes pages nor writes anything. It only throws, and checkTrueTypeFonts =
        /// false skips the embedding check for TrueType and CIDFontType2 fonts.
        /// </summary>
        internal override void Validate(PdfFixedDocument document, bool checkTrueTypeFonts)
		{
            this.errors.Clear();
            this.ValidateCatalog(document.CosDictionary, checkTrueTypeFonts);
            if (this.errors.Count > 0)
            {
                throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "One or more errors have occured.", this.errors);
            }
		}

        /// <summary>
        /// Sets the conformance part and level in the XMP metadata from the format. For example,
        /// PdfA2u gives "2" and "U". Modified is set for every format, even one with no case
        /// below.
        /// </summary>
        internal override void ApplyFormat(PdfFixedDocument document)
		{
			document.XmpMetadata.Modified = true;
            switch (this.format)
			{
			case PdfAFormat.PdfA1b:
				document.XmpMetadata.PdfAPart = "1";
				document.XmpMetadata.PdfAConformance = "B";
				break;
			case PdfAFormat.PdfA2a:
				document.XmpMetadata.PdfAPart = "2";
				document.XmpMetadata.PdfAConformance = "A";
				break;
			case PdfAFormat.PdfA2b:
				document.XmpMetadata.PdfAPart = "2";
				document.XmpMetadata.PdfAConformance = "B";
				break;
			case PdfAFormat.PdfA2u:
				document.XmpMetadata.PdfAPart = "2";
				document.XmpMetadata.PdfAConformance = "U";
				break;
			case PdfAFormat.PdfA3a:
				document.XmpMetadata.PdfAPart = "3";
				document.XmpMetadata.PdfAConformance = "A";
				break;
			case PdfAFormat.PdfA3b:
				document.XmpMetadata.PdfAPart = "3";
				document.XmpMetadata.PdfAConformance = "B";
				break;
			case PdfAFormat.PdfA3u:
				document.XmpMetadata.PdfAPart = "3";
				document.XmpMetadata.PdfAConformance = "U";
				break;
			}
		}

        private void ValidateCatalog(PdfCosDictionary catalog, bool checkTrueTypeFonts)
		{
			// The XObject visit set is cleared on every run, so that a formatter that is reused by
			// Validate checks each XObject again.
			this.visitedXObjects.Clear();
			this.hasRgbOutputProfile = false;
			this.hasCmykOutputProfile = false;
			// Attachments and optional content are rejected only for PdfA1b. Other formats skip
			// both checks.
			if (this.format == PdfAFormat.PdfA1b)
			{
				this.ValidateAttachments(catalog, this.standardName);
			}
			if (this.format == PdfAFormat.PdfA1b)
			{
				this.ValidateOptionalContent(catalog, this.standardName);
			}
			this.ValidateDocumentActions(catalog, this.standardName);
			this.ValidateMetadata(catalog, this.standardName);
			this.ValidateAcroForm(catalog, this.standardName);
			// The output intents must be read before the pages, because page, annotation, colour
			// space and shading checks test the two profile flags. Reading them later would report
			// every RGB or CMYK use as lacking a profile.
			this.ReadOutputIntents(catalog);
			this.ValidatePages(catalog, checkTrueTypeFonts, this.format, this.standardName);
		}

        /// <summary>
        /// Reports an error only when the catalog has a /Names dictionary whose /EmbeddedFiles
        /// entry is itself a dictionary. If either is missing or has another type, no error is
        /// added.
        /// </summary>
        private void ValidateAttachments(PdfCosDictionary catalog, string standard)
		{
            PdfCosDictionary names = catalog[PdfNames.Names] as PdfCosDictionary;
			if (names != null)
			{
                if (names[PdfNames.EmbeddedFiles] is PdfCosDictionary)
                {
                    this.errors.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "Document: File attachments are not allowed in a " + standard + " document."));
                }
			}
		}

        /// <summary>
        /// Any /OCProperties dictionary in the catalog is an error, whatever its contents.
        /// </summary>
        private void ValidateOptionalContent(PdfCosDictionary catalog, string standard)
		{
			if (catalog[PdfNames.OCProperties] is PdfCosDictionary)
			{
                this.errors.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "Document: Optional content is not allowed in a " + standard + " document."));
			}
		}

        /// <summary>
        /// A catalog /AA dictionary is always an error. /OpenAction is checked only when it is a
        /// dictionary; its /S type is read with "" as the default, which IsForbiddenAction does not
        /// match.
        /// </summary>
        private void ValidateDocumentActions(PdfCosDictionary catalog, string standard)
		{
			if (catalog[PdfNames.AA] is PdfCosDictionary)
			{
				this.errors.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "Document: Document additional actions are not allowed in a " + standard + " document."));
			}
            PdfCosDictionary openAction = catalog[PdfNames.OpenAction] as PdfCosDictionary;
			if (openAction != null)
			{
				string actionType = openAction.GetKeyValueAsString("/S", "");
				if (this.IsForbiddenAction(actionType))
				{
					this.errors.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "Document: The type of the document's open action is not allowed in a " + standard + " document."));
				}
			}
		}

        /// <summary>
        /// /Metadata must be a stream. A missing entry or one of any other type gives the same
        /// error.
        /// </summary>
        private void ValidateMetadata(PdfCosDictionary catalog, string standard)
		{
			if (!(catalog[PdfNames.Metadata] is PdfCosStream))
			{
				this.errors.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "Document: Document metadata is mandatory in a " + standard + " document."));
			}
		}

        /// <summary>
        /// /NeedAppearances defaults to false, so an AcroForm without the key passes. Only an
        /// explicit true value is reported.
        /// </summary>
        private void ValidateAcroForm(PdfCosDictionary catalog, string standard)
		{
            PdfCosDictionary acroForm = catalog[PdfNames.AcroForm] as PdfCosDictionary;
			if (acroForm != null)
			{
				if (acroForm.GetKeyValueAsBool("/NeedAppearances", false))
				{
					this.errors.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "Document: The /NeedAppearances key in document's AcroForm cannot be set to true in a " + standard + " document."));
				}
			}
		}

        /// <summary>
        /// Only intents whose /S is GTS_PDFA1 and whose /DestOutputProfile is a stream count. /N
        /// defaults to 0, so a profile without /N sets neither flag, and a value other than 3 or 4
        /// is ignored.
        /// </summary>
        private void ReadOutputIntents(PdfCosDictionary catalog)
		{
			PdfCosArray outputIntents = catalog[PdfNames.OutputIntents] as PdfCosArray;
			if (outputIntents != null)
			{
				for (int i = 0; i < outputIntents.Length; i++)
				{
					PdfCosDictionary outputIntent = outputIntents[i] as PdfCosDictionary;
					if (outputIntent != null)
					{
						if (outputIntent.GetKeyValueAsString("/S", "") == "/GTS_PDFA1")
						{
							PdfCosStream profile = outputIntent[PdfNames.DestOutputProfile] as PdfCosStream;
							if (profile != null)
							{
								int componentCount = profile.GetKeyValueAsInteger("/N", 0);
								if (componentCount == 3)
								{
									this.hasRgbOutputProfile = true;
								}
								if (componentCount == 4)
								{
									this.hasCmykOutputProfile = true;
								}
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// If the root /Pages entry is not a dictionary or has no /Kids array, no page is checked
        /// and no error is added.
        /// </summary>
        private void ValidatePages(PdfCosDictionary catalog, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
            PdfCosDictionary pages = catalog[PdfNames.Pages] as PdfCosDictionary;
			if (pages != null)
			{
				// The page index counts every page entry, including entries that are not
				// dictionaries. Intermediate /Pages nodes below the root are descended into.
				int pageIndex = 0;
				PdfCosArray kids = pages[PdfNames.Kids] as PdfCosArray;
				if (kids != null)
				{
					this.ValidatePageTreeKids(kids, ref pageIndex, checkTrueTypeFonts, format, standard);
				}
			}
		}

        /// <summary>
        /// Pages are numbered in tree order across nested nodes. For example, kids [page, node with
        /// kids [page, page], page] gives indices 0, 1, 2 and 3, because the intermediate node
        /// itself does not take an index.
        /// </summary>
        private void ValidatePageTreeKids(PdfCosArray kids, ref int pageIndex, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			for (int i = 0; i < kids.Length; i++)
			{
				PdfCosDictionary page = kids[i] as PdfCosDictionary;
				// A node with its own /Kids is an intermediate /Pages node, and its entries are walked in turn.
				PdfCosArray nestedKids = page != null ? page[PdfNames.Kids] as PdfCosArray : null;
				if (nestedKids != null)
				{
					this.ValidatePageTreeKids(nestedKids, ref pageIndex, checkTrueTypeFonts, format, standard);
					continue;
				}
				if (page != null)
				{
					this.ValidatePage(page, pageIndex, checkTrueTypeFonts, format, standard);
				}
				// A non-dictionary entry is skipped but still advances the index, so later pages
				// keep their positions.
				pageIndex++;
			}
		}

        /// <summary>
        /// Only the page dictionary's own /Resources entry is read here. A page without one gets no
        /// resource checks.
        /// </summary>
        private void ValidatePage(PdfCosDictionary page, int pageIndex, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			this.ValidateAnnotations(page, pageIndex, checkTrueTypeFonts, format, standard);
			this.ValidatePageContent(page, pageIndex, standard);
            PdfCosDictionary resources = page[PdfNames.Resources] as PdfCosDictionary;
			this.ValidateResources(resources, "Page " + pageIndex.ToString(), checkTrueTypeFonts, format, standard);
		}

        /// <summary>
        /// /Contents can be a single stream or an array of streams. The single-stream case is
        /// wrapped in a new array so that both cases go through one loop, and an absent /Contents
        /// leaves the array empty.
        /// </summary>
        private void ValidatePageContent(PdfCosDictionary page, int pageIndex, string standard)
		{
            PdfCosArray contents = page[PdfNames.Contents] as PdfCosArray;
			if (contents == null)
			{
                contents = new PdfCosArray();
                PdfCosStream contentStream = page[PdfNames.Contents] as PdfCosStream;
				if (contentStream != null)
				{
					contents.Add(contentStream);
				}
			}
			bool usesRgb = false;
			bool usesCmyk = false;
			bool usesOther = false;
			PdfColorSpaceContentParser colorSpaceParser = new PdfColorSpaceContentParser();
			colorSpaceParser.Context = page;
			for (int i = 0; i < contents.Length; i++)
			{
                PdfCosStream stream = contents[i] as PdfCosStream;
				if (stream != null)
				{
					// The internal stream position is saved before decoding and restored
					// afterwards, so later reading or writing of that stream starts where it did
					// before the parse.
					long position = stream.InternalStream.Position;
					colorSpaceParser.ParseContent(stream.DecodedStream, false, false);
					stream.InternalStream.Position = position;
				}
				// The flags are ORed after every stream, so one content stream using a colour
				// family is enough to mark the whole page. They are read from the single
				// PdfColorSpaceContentParser that is reused for all of the page's streams.
				usesRgb = (usesRgb || colorSpaceParser.UsesRgb);
				usesCmyk = (usesCmyk || colorSpaceParser.UsesCmyk);
				usesOther = (usesOther || colorSpaceParser.UsesGray);
			}
			// HandleEndParsing runs once, after every content stream of the page has gone through
			// the same PdfColorSpaceContentParser.
			colorSpaceParser.HandleEndParsing();
            // Reported only when neither profile exists. A page using RGB with only a CMYK
            // profile, or the reverse, passes this check.
            if ((usesRgb || usesCmyk) && !this.hasRgbOutputProfile && !this.hasCmykOutputProfile)
            {
                this.errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "Page " + pageIndex.ToString() + ": RGB and/or CMYK colors cannot be used if the document does not include an output profile."));
            }
		}

        /// <summary>
        /// /Annots is read with a null default, so a page without annotations is skipped. The index
        /// i used in messages is the position in the /Annots array.
        /// </summary>
        private void ValidateAnnotations(PdfCosDictionary page, int pageIndex, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			PdfCosArray annotations = page.GetKeyValueAsArray("/Annots", null);
			if (annotations != null)
			{
				for (int i = 0; i < annotations.Length; i++)
				{
                    PdfCosDictionary annotation = annotations[i] as PdfCosDictionary;
					string subtype = annotation.GetKeyValueAsString("/Subtype", "");
					// Every annotation gets the general checks; widgets additionally get the
					// widget-specific checks below.
					this.ValidateAnnotation(annotation, pageIndex, i, checkTrueTypeFonts, format, standard);
					if (subtype == "/Widget")
					{
						this.ValidateWidget(annotation, pageIndex, i, format, standard);
					}
				}
			}
		}

        /// <summary>
        /// Applies the general annotation rules: allowed subtype, no additional or forbidden
        /// actions, opacity for PdfA1b, the flag bits, RGB colours, and the appearance dictionary
        /// with its resources.
        /// </summary>
        private void ValidateAnnotation(PdfCosDictionary annotation, int pageIndex, int annotationIndex, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			string subtype = annotation.GetKeyValueAsString("/Subtype", "");
			bool isAllowedType;
			// The negated chain is false for the fifteen subtypes listed here, and TrapNet is
			// accepted in the branch. Any other subtype, including a missing one (""), is
			// rejected.
			if (!(subtype == "/Text") && !(subtype == "/Link") && !(subtype == "/FreeText") && !(subtype == "/Line") && !(subtype == "/Square") && !(subtype == "/Circle") && !(subtype == "/Highlight") && !(subtype == "/Underline") && !(subtype == "/Squiggly") && !(subtype == "/StrikeOut") && !(subtype == "/Stamp") && !(subtype == "/Ink") && !(subtype == "/Popup") && !(subtype == "/Widget") && !(subtype == "/PrinterMark"))
			{
				isAllowedType = (subtype == "/TrapNet");
			}
			else
			{
				isAllowedType = true;
			}
			if (!isAllowedType)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation type \"" + subtype + "\" is not allowed in a " + standard + " document."));
			}
            if (annotation[PdfNames.AA] is PdfCosDictionary)
			{
				// The annotation's /AA dictionary is forbidden in any form, whatever actions it
				// holds.
				this.errors.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
			}
            PdfCosDictionary action = annotation[PdfNames.A] as PdfCosDictionary;
			if (action != null)
			{
				string actionType = action.GetKeyValueAsString("/S", "");
				if (this.IsForbiddenAction(actionType))
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation action type \"" + actionType + "\" is not allowed in a " + standard + " document."));
				}
			}
			// /CA defaults to 1.0, so a missing key passes. Only PdfA1b rejects a value below 1,
			// for example 0.5.
			if (format == PdfAFormat.PdfA1b && annotation.GetKeyValueAsNumber("/CA", 1.0) < 1.0)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation opacity cannot be less than 1 in a " + standard + " document."));
			}
            // /F must be present, and its bits are then tested. Bit 1 (invisible) and bit 2
            // (hidden) must be clear, and bit 4 (print) must be set. A Text annotation also needs
            // bits 8 and 16, so F = 28 passes every test, while F = 6 is reported as hidden.
            if (annotation[PdfNames.F] == null)
            {
                this.errors.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation F (Flags) key is mandatory in a " + standard + " document."));
            }
            else
			{
				int flags = annotation.GetKeyValueAsInteger("/F", 0);
				if ((flags & 1) == 1)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Invisible annotation is not allowed in a " + standard + " document."));
				}
				if ((flags & 2) == 2)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsHidden, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation cannot be hidden in a " + standard + " document."));
				}
				if ((flags & 4) == 0)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Unprintable annotation is not allowed in a " + standard + " document."));
				}
				if (subtype == "/Text")
				{
					if ((flags & 8) == 0)
					{
						this.errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Text annotation with NoZoom flag set to false is not allowed in a " + standard + " document."));
					}
					if ((flags & 16) == 0)
					{
						this.errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Text annotation with NoRotate flag set to false is not allowed in a " + standard + " document."));
					}
				}
			}
			// A /C value that is not an array leaves isValidColor true and passes. An array passes
			// only with exactly three entries and an RGB output profile; for example, a four-entry
			// CMYK colour fails even when a CMYK profile exists.
			if (annotation[PdfNames.C] != null)
			{
				bool isValidColor = true;
                PdfCosArray color = annotation[PdfNames.C] as PdfCosArray;
				if (color != null)
				{
					if (color.Length != 3 || (color.Length == 3 && !this.hasRgbOutputProfile))
					{
						isValidColor = false;
					}
				}
				if (!isValidColor)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation color must be RGB and document Output Profile must be RGB in a " + standard + " document."));
				}
			}
			// Interior colour follows the same rule as /C: three entries and an RGB output
			// profile, with non-array values not reported.
			if (annotation[PdfNames.IC] != null)
			{
				bool isValidInteriorColor = true;
                PdfCosArray interiorColor = annotation[PdfNames.IC] as PdfCosArray;
				if (interiorColor != null)
				{
					if (interiorColor.Length != 3 || (interiorColor.Length == 3 && !this.hasRgbOutputProfile))
					{
						isValidInteriorColor = false;
					}
				}
				if (!isValidInteriorColor)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation interior color must be RGB and document Output Profile must be RGB in a " + standard + " document."));
				}
			}
            // These are the last checks, so the early returns below skip only appearance checks.
            // /N is mandatory, and any extra key such as /D or /R makes the count differ from 1.
            PdfCosDictionary appearance = annotation[PdfNames.AP] as PdfCosDictionary;
			if (appearance != null)
			{
                if (appearance[PdfNames.N] == null)
                {
                    this.errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation normal appearance is mandatory in a " + standard + " document."));
                    return;
                }
                if (appearance.Count != 1)
                {
                    this.errors.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation down and rollover appearances are not allowed in a " + standard + " document."));
                }
                PdfCosDictionary normalAppearance = appearance[PdfNames.N] as PdfCosDictionary;
                if (normalAppearance == null)
                {
                    this.errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation normal appearance is mandatory in a " + standard + " document."));
                    return;
                }
                // An /N entry carrying /BBox is taken as the appearance form itself, and its
                // resources are checked. Otherwise /N is read as a map of appearance states, each
                // of which must be a stream.
                if (normalAppearance[PdfNames.BBox] != null)
                {
                    PdfCosDictionary resources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;
                    this.ValidateResources(resources, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString(), checkTrueTypeFonts, format, standard);
                    return;
                }
                foreach (string key in normalAppearance.Keys)
                {
                    PdfCosStream stateAppearance = normalAppearance[key] as PdfCosStream;
                    if (stateAppearance == null)
                    {
                        this.errors.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString() + ": Annotation normal appearance must be a form XObject in a " + standard + " document."));
                    }
                    else
                    {
                        PdfCosDictionary resources = stateAppearance[PdfNames.Resources] as PdfCosDictionary;
                        this.ValidateResources(resources, "Page " + pageIndex.ToString() + " Annotation " + annotationIndex.ToString(), checkTrueTypeFonts, format, standard);
                    }
                }
            }
		}

        /// <summary>
        /// Widgets may not carry any /A action dictionary, even one whose type IsForbiddenAction
        /// allows. They also need a non-empty /AP dictionary.
        /// </summary>
        private void ValidateWidget(PdfCosDictionary widget, int pageIndex, int annotationIndex, PdfAFormat format, string standard)
		{
            if (widget[PdfNames.A] is PdfCosDictionary)
			{
				this.errors.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "Page " + pageIndex.ToString() + " Widget annotation " + annotationIndex.ToString() + ": Widget action is not allowed in a " + standard + " document."));
			}
            PdfCosDictionary appearance = widget[PdfNames.AP] as PdfCosDictionary;
			if (appearance == null || appearance.Count == 0)
			{
				this.errors.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "Page " + pageIndex.ToString() + " Widget annotation " + annotationIndex.ToString() + ": Widget normal appearance is mandatory in a " + standard + " document."));
			}
            // Walks the /Parent chain up the field hierarchy. Each ancestor with an /AA dictionary
            // adds its own error, so two such ancestors give two errors. The widget's own /AA is
            // already reported by ValidateAnnotation.
            for (PdfCosDictionary parent = widget[PdfNames.Parent] as PdfCosDictionary; parent != null; parent = (parent[PdfNames.Parent] as PdfCosDictionary))
			{
				if (parent[PdfNames.AA] is PdfCosDictionary)
				{
					this.errors.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, "Page " + pageIndex.ToString() + " Widget annotation " + annotationIndex.ToString() + ": Widget additional actions are not allowed in a " + standard + " document."));
				}
			}
		}

        /// <summary>
        /// A null resources dictionary returns without error, so callers can pass a missing
        /// /Resources entry straight in. Each resource category is checked only when its entry is a
        /// dictionary.
        /// </summary>
        private void ValidateResources(PdfCosDictionary resources, string location, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			if (resources == null)
			{
				return;
			}
            PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
            if (xObjects != null)
            {
                this.ValidateXObjects(xObjects, location, checkTrueTypeFonts, format, standard);
            }
            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts != null)
            {
                this.ValidateFonts(fonts, location, checkTrueTypeFonts, standard);
            }
            PdfCosDictionary extGStates = resources[PdfNames.ExtGState] as PdfCosDictionary;
            if (extGStates != null)
            {
                this.ValidateExtGStates(extGStates, location, format, standard);
            }
            PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
            if (colorSpaces != null)
            {
                this.ValidateColorSpaces(colorSpaces, location, standard);
            }
            PdfCosDictionary patterns = resources[PdfNames.Pattern] as PdfCosDictionary;
            if (patterns != null)
            {
                this.ValidatePatterns(patterns, location, checkTrueTypeFonts, format, standard);
            }
            PdfCosDictionary shadings = resources[PdfNames.Shading] as PdfCosDictionary;
            if (shadings != null)
            {
                this.ValidateShadings(shadings, location);
            }
		}

        /// <summary>
        /// Each XObject is checked at most once per run. Its nested resources are reported under
        /// the location that referenced it, without appending the key.
        /// </summary>
        private void ValidateXObjects(PdfCosDictionary xObjects, string location, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			foreach (string key in xObjects.Keys)
			{
				PdfCosStream xObject = xObjects[key] as PdfCosStream;
				if (!this.visitedXObjects.ContainsKey(xObject))
				{
					// Soft masks and transparency groups on XObjects are rejected only for PdfA1b.
					if (format == PdfAFormat.PdfA1b)
					{
						this.ValidateXObjectTransparency(xObject, location + " " + key, standard);
					}
					string subtype = xObject.GetKeyValueAsString("/Subtype", "");
					if (subtype == "/Image")
					{
						this.ValidateImage(xObject, location + " " + key, standard);
					}
					if (subtype == "/Form")
					{
						this.ValidateForm(xObject, location + " " + key, standard);
					}
					if (subtype == "/PS")
					{
						this.errors.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, location + " " + key + " XObject resource: PostScript form XObject is not allowed in a " + standard + " document."));
					}
					// The XObject is marked as visited before its resources are walked, so a form
					// that references itself through its resources ends the recursion here instead
					// of looping.
					this.visitedXObjects[xObject] = true;
                    PdfCosDictionary resources = xObject[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						this.ValidateResources(resources, location, checkTrueTypeFonts, format, standard);
					}
				}
			}
		}

        /// <summary>
        /// An absent /SMask reads as /None and passes. Any other value is reported, as is a /Group
        /// dictionary whose /S is /Transparency.
        /// </summary>
        private void ValidateXObjectTransparency(PdfCosStream xObject, string location, string standard)
		{
			if (xObject.GetKeyValueAsString("/SMask", "/None") != "/None")
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, location + " XObject Resource: XObject softmask is not allowed in a " + standard + " document."));
			}
            PdfCosDictionary group = xObject[PdfNames.Group] as PdfCosDictionary;
			if (group != null && group.GetKeyValueAsString("/S", "") == "/Transparency")
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, location + " XObject Resource: XObject transparency group is not allowed in a " + standard + " document."));
			}
		}

        /// <summary>
        /// /Alternates and /OPI are rejected just for being present, and /Interpolate only when
        /// true.
        /// </summary>
        private void ValidateImage(PdfCosStream image, string location, string standard)
		{
			if (image[PdfNames.Alternates] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, location + " XObject Resource: /Alternates key in image XObject is not allowed in a " + standard + " document."));
			}
			if (image[PdfNames.OPI] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, location + " XObject Resource: /OPI key in image XObject is not allowed in a " + standard + " document."));
			}
			if (image.GetKeyValueAsBool("/Interpolate", false))
			{
				this.errors.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, location + " XObject Resource: /Interpolate key in image XObject is not allowed in a " + standard + " document."));
			}
			// A missing /Intent defaults to RelativeColorimetric. Only the four named intents
			// pass, so any other name, for example /Custom, is reported.
			string intent = image.GetKeyValueAsString("/Intent", "/RelativeColorimetric");
			if (!(intent == "/RelativeColorimetric") && !(intent == "/AbsoluteColorimetric") && !(intent == "/Perceptual") && !(intent == "/Saturation"))
			{
				this.errors.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, location + " XObject Resource: /Intent key in image XObject has a value that is not allowed in a " + standard + " document."));
			}
		}

        /// <summary>
        /// Presence of any of these four keys is an error, whatever its value.
        /// </summary>
        private void ValidateForm(PdfCosStream form, string location, string standard)
		{
			if (form[PdfNames.OPI] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, location + " XObject Resource: /OPI key in form XObject is not allowed in a " + standard + " document."));
			}
			if (form[PdfNames.Subtype2] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, location + " XObject Resource: /Subtype2 key in form XObject is not allowed in a " + standard + " document."));
			}
			if (form[PdfNames.PS] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, location + " XObject Resource: /PS key in form XObject is not allowed in a " + standard + " document."));
			}
			if (form[PdfNames.Ref] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, location + " XObject Resource: /Ref key in form XObject is not allowed in a " + standard + " document."));
			}
		}

        /// <summary>
        /// Each font entry is checked with its resource name appended to the location.
        /// </summary>
        private void ValidateFonts(PdfCosDictionary fonts, string location, bool checkTrueTypeFonts, string standard)
		{
			foreach (string key in fonts.Keys)
			{
                PdfCosDictionary font = fonts[key] as PdfCosDictionary;
				this.ValidateFont(font, location + " " + key, checkTrueTypeFonts, standard);
			}
		}

        /// <summary>
        /// A Type0 font has no descriptor of its own, so the first descendant font replaces the
        /// font and supplies the descriptor. The subtype is then read from that descendant; for
        /// example, a Type0 font with a CIDFontType2 descendant is checked as CIDFontType2.
        /// </summary>
        private void ValidateFont(PdfCosDictionary font, string location, bool checkTrueTypeFonts, string standard)
		{
            PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
			{
                PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null)
				{
                    font = (descendantFonts[0] as PdfCosDictionary);
					if (font != null)
					{
						fontDescriptor = (font[PdfNames.FontDescriptor] as PdfCosDictionary);
					}
				}
			}
			// With no descriptor found, the font is treated as a standard base-14 font and the
			// embedding checks are skipped.
			if (fontDescriptor == null)
			{
				this.errors.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, location + " Font Resource: Standard base 14 PDF fonts are not allowed in a " + standard + " document."));
				return;
			}
			bool hasFontFile = fontDescriptor[PdfNames.FontFile] is PdfCosStream;
			bool hasFontFile2 = fontDescriptor[PdfNames.FontFile2] is PdfCosStream;
			bool hasFontFile3 = fontDescriptor[PdfNames.FontFile3] is PdfCosStream;
			string subtype = font.GetKeyValueAsString("/Subtype", "");
			// Type1 accepts FontFile or FontFile3, TrueType and CIDFontType2 need FontFile2 (only
			// when checkTrueTypeFonts is set), and CIDFontType0 needs FontFile3. Other subtypes
			// have no embedding check here.
			if (subtype == "/Type1" && !hasFontFile3 && !hasFontFile)
			{
				this.errors.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, location + " Font Resource: Type1 font must be embedded in a " + standard + " document."));
			}
            if ((subtype == "/TrueType" || subtype == "/CIDFontType2") && !hasFontFile2 && checkTrueTypeFonts)
            {
                this.errors.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, location + " Font Resource: TrueType font must be embedded in a " + standard + " document."));
            }
			if (subtype == "/CIDFontType0" && !hasFontFile3)
			{
				this.errors.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, location + " Font Resource: Type0 font must be embedded in a " + standard + " document."));
			}
		}

        /// <summary>
        /// Each graphics state is checked with its resource name appended to the location.
        /// </summary>
        private void ValidateExtGStates(PdfCosDictionary extGStates, string location, PdfAFormat format, string standard)
		{
			foreach (string key in extGStates.Keys)
			{
                PdfCosDictionary extGState = extGStates[key] as PdfCosDictionary;
				this.ValidateExtGState(extGState, location + " " + key, format, standard);
			}
		}

        private void ValidateExtGState(PdfCosDictionary extGState, string location, PdfAFormat format, string standard)
		{
			// /TR is rejected with any value. /TR2 passes only when absent or /Default.
			if (extGState[PdfNames.TR] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, location + " Extended Graphic State Resource: /TR key is not allowed in an extended graphic state in a " + standard + " document."));
			}
			if (extGState.GetKeyValueAsString("/TR2", "/Default") != "/Default")
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, location + " Extended Graphic State Resource: /TR2 key with a value other than \"Default\" is not allowed in an extended graphic state in a " + standard + " document."));
			}
			// A missing /RI defaults to RelativeColorimetric. The four named intents are the same
			// set accepted for images.
			string intent = extGState.GetKeyValueAsString("/RI", "/RelativeColorimetric");
			if (intent != "/RelativeColorimetric" && intent != "/AbsoluteColorimetric" && intent != "/Perceptual" && intent != "/Saturation")
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, location + " Extended Graphic State Resource: Rendering intent \"" + intent + "\" is not allowed in an extended graphic state in a " + standard + " document."));
			}
			// The soft mask, blend mode and alpha checks apply only to PdfA1b. /BM must be /Normal
			// or /Compatible, with /Normal as the default when absent.
			if (format == PdfAFormat.PdfA1b)
			{
				if (extGState.GetKeyValueAsString("/SMask", "/None") != "/None")
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, location + " Extended Graphic State Resource: Softmask is not allowed in an extended graphic state in a " + standard + " document."));
				}
				string blendMode = extGState.GetKeyValueAsString("/BM", "/Normal");
				if (blendMode != "/Normal" && blendMode != "/Compatible")
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, location + " Extended Graphic State Resource: Blend mode \"" + blendMode + "\" is not allowed in an extended graphic state in a " + standard + " document."));
				}
				// Both alpha tests require exactly 1.0. For example, /CA 0.5 and /ca 1.5 are each
				// reported, and a missing key defaults to 1.0 and passes.
				double alpha = extGState.GetKeyValueAsNumber("/CA", 1.0);
				if (alpha < 1.0 || alpha > 1.0)
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + " Extended Graphic State Resource: Stroke alpha with a value less than 1 is not allowed in an extended graphic state in a " + standard + " document."));
				}
				alpha = extGState.GetKeyValueAsNumber("/ca", 1.0);
				if (alpha < 1.0 || alpha > 1.0)
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + " Extended Graphic State Resource: Fill alpha with a value less than 1 is not allowed in an extended graphic state in a " + standard + " document."));
				}
			}
		}

        /// <summary>
        /// Looks only at array colour spaces whose family is /Separation or /DeviceN, and reads the
        /// alternate space at index 2 as a name. Entries given as bare names are skipped. The
        /// findings are combined over the whole dictionary, so each error below is added at most
        /// once per resource dictionary.
        /// </summary>
        private void ValidateColorSpaces(PdfCosDictionary colorSpaces, string location, string standard)
		{
			bool usesRgb = false;
			bool usesCmyk = false;
			bool usesGray = false;
			foreach (string name in colorSpaces.Keys)
			{
                PdfCosArray colorSpace = colorSpaces.GetKeyValueAsArray(name, null);
                if (colorSpace != null)
                {
                    PdfCosName family = colorSpace[0] as PdfCosName;
                    if (family != null)
                    {
                        if (family.Value == "/Separation")
                        {
                            PdfCosName alternateSpace = colorSpace[2] as PdfCosName;
                            if (alternateSpace != null)
                            {
                                if (alternateSpace.Value == "/DeviceRGB")
                                {
                                    usesRgb = true;
                                }
                                if (alternateSpace.Value == "/DeviceCMYK")
                                {
                                    usesCmyk = true;
                                }
                            }
                        }
                        if (family.Value == "/DeviceN")
                        {
                            PdfCosName alternateSpace = colorSpace[2] as PdfCosName;
                            if (alternateSpace != null)
                            {
                                if (alternateSpace.Value == "/DeviceRGB")
                                {
                                    usesRgb = true;
                                }
                                if (alternateSpace.Value == "/DeviceCMYK")
                                {
                                    usesCmyk = true;
                                }
                            }
                        }
                    }
                }
            }
			// An RGB alternate and a CMYK alternate in the same dictionary are reported as a mix,
			// even when both output profiles exist.
			if (usesRgb && usesCmyk)
			{
				this.errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, location + " ColorSpace Resource: RGB and CMYK colors cannot be used in the same time in a " + standard + " document."));
			}
            // For example, a Separation space with a /DeviceRGB alternate and no RGB profile adds
            // this error once, however many such entries the dictionary holds.
            if ((usesGray || usesRgb) && !this.hasRgbOutputProfile)
            {
                this.errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + " ColorSpace Resource: ColorSpace uses RGB colors but the document Output Profile is not set to RGB."));
            }
            if ((usesGray || usesCmyk) && !this.hasCmykOutputProfile)
            {
                this.errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + " ColorSpace Resource: ColorSpace uses CMYK colors but the document Output Profile is not set to CMYK."));
            }
		}

        /// <summary>
        /// /PatternType defaults to 1. Type 1 (tiling) patterns have their own resources checked;
        /// type 2 (shading) patterns have their graphics state and shading checked. Any other type
        /// is skipped.
        /// </summary>
        private void ValidatePatterns(PdfCosDictionary patterns, string location, bool checkTrueTypeFonts, PdfAFormat format, string standard)
		{
			foreach (string @value in patterns.Keys)
			{
				PdfCosName key = PdfNames.GetMatchingName(@value);
                PdfCosDictionary pattern = patterns[key] as PdfCosDictionary;
				// Inside the switch, continue moves to the next key, while the break for type 2
				// falls through to the graphics state and shading checks after the switch.
				int patternType = pattern.GetKeyValueAsInteger("/PatternType", 1);
				switch (patternType)
				{
				case 1:
                    PdfCosDictionary resources = pattern[PdfNames.Resources] as PdfCosDictionary;
					if (resources == null)
					{
						continue;
					}
					// The location of a tiling pattern's resources is the pattern name followed by
					// "Pattern Resource". Its XObjects still share the visited set.
					this.ValidateResources(resources, location + " " + @value + " Pattern Resource", checkTrueTypeFonts, format, standard);
					continue;
				case 2:
					break;
				default:
					continue;
				}
				PdfCosDictionary extGState = pattern[PdfNames.ExtGState] as PdfCosDictionary;
				if (extGState != null)
				{
					// A shading pattern's /ExtGState is checked with the same rules, including the
					// PdfA1b-only ones, as a graphics state from a resource dictionary.
					this.ValidateExtGState(extGState, location + " " + @value, format, standard);
				}
				PdfCosDictionary shading = pattern[PdfNames.Shading] as PdfCosDictionary;
				if (shading != null)
				{
					this.ValidateShading(shading, location + " " + @value);
				}
			}
		}

        /// <summary>
        /// Each shading is checked with its resource name appended to the location.
        /// </summary>
        private void ValidateShadings(PdfCosDictionary shadings, string location)
		{
			foreach (string key in shadings.Keys)
			{
                PdfCosDictionary shading = shadings[key] as PdfCosDictionary;
				this.ValidateShading(shading, location + " " + key);
			}
		}

        /// <summary>
        /// Compares /ColorSpace as a name string. RGB shadings need the RGB profile and CMYK
        /// shadings need the CMYK profile. Colour space values other than these three names add no
        /// error here.
        /// </summary>
        private void ValidateShading(PdfCosDictionary shading, string location)
		{
			// A grey shading needs an RGB or a CMYK output profile; either one is enough.
			string colorSpace = shading.GetKeyValueAsString(PdfNames.ColorSpace, "");
            if ((colorSpace == "/DeviceGray" && !this.hasCmykOutputProfile) || colorSpace == "/DeviceRGB")
            {
                if (!this.hasRgbOutputProfile)
                {
                    this.errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + " Shading Resource: Shading content uses RGB colors but the document Output Profile is not set to RGB."));
                }
            }
            if (colorSpace == "/DeviceCMYK")
            {
                if (!this.hasCmykOutputProfile)
                {
                    this.errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + " Shading Resource: Shading content uses CMYK colors but the document Output Profile is not set to CMYK."));
                }
            }
		}

		/// <summary>
		/// Six action types are forbidden. The "" returned when /S is missing is not among them, so
		/// an action without a type passes.
		/// </summary>
		private bool IsForbiddenAction(string actionType)
		{
			return actionType == "/JavaScript" || actionType == "/Launch" || actionType == "/Sound" || actionType == "/Movie" || actionType == "/ResetForm" || actionType == "/ImportData";
		}
	}
}
