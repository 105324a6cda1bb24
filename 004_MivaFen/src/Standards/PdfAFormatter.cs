/*
 * Checks a PDF object tree against the rules for a chosen PdfAFormat, then saves it with matching
 * XMP metadata. Each check adds a PdfAException to a shared list rather than throwing, so one pass
 * reports every problem it finds; Save and RebuildToolbar then throw them together as one
 * PdfAAggregateException. ValidateDocument checks the catalog and then each page's annotations,
 * content streams and resources. From there it recurses through XObjects, fonts, graphics states,
 * color spaces, patterns and shadings. CheckOutputIntents sets the RGB and CMYK output intent
 * flags that later color checks read, so it must run before the page checks.
 */
namespace MivaFen.Standards
{
	using System.Collections.Generic;
	using System.IO;
	using Core.Cos;

	/// <summary>
	/// PDF/A formatter
	/// </summary>
	public class PdfAFormatter : PdfStandardFormatter
	{
		#region Fields

		/// <summary>
		/// Records XObject streams already checked during one validation, so a stream shared by
		/// several pages or appearances is checked once and self-referencing forms do not recurse
		/// forever. ValidateDocument clears it at the start of each pass.
		/// </summary>
		private Dictionary<PdfCosDictionary, bool> checkedXObjects;

		/// <summary>
		/// Chosen format; it selects the standard name, the metadata values in NavigateRegistry,
		/// and the checks that run only for PdfA1b.
		/// </summary>
		private PdfAFormat format;

		/// <summary>
		/// Text placed inside most error messages, set once in the constructor from the format.
		/// </summary>
		private string standardName;

		/// <summary>
		/// Violations collected during validation; callers throw them all together when the count
		/// is nonzero.
		/// </summary>
		private List<PdfAException> errors;
		/// <summary>
		/// These two flags become true only in CheckOutputIntents and nothing in this class sets
		/// them back to false. Annotation colors, page content, color spaces and shadings compare
		/// against them.
		/// </summary>
		private bool hasRgbOutputIntent;
		private bool hasCmykOutputIntent;
		#endregion


		#region Constructors

		/// <summary>
		/// Every public construction chains here, so the errors list always exists before any check
		/// runs.
		/// </summary>
		private PdfAFormatter()
		{
			this.errors = new List<PdfAException>();
		}

		/// <summary>
		/// Initializes a new instance of the PdfAFormatter class.
		/// </summary>
		/// <param name="format">PDF/A format.</param>
		public PdfAFormatter(PdfAFormat format)
			: this()
		{
			// The format is stored before the switch below so that later checks and
			// NavigateRegistry can read it.
			this.format = format;

			// Default name, kept for any format value the switch below does not list.
			this.standardName = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23089);
			// The three A2 variants share one name and the three A3 variants share another, while
			// PdfA1b has its own.
			switch (format)
			{
				case PdfAFormat.PdfA1b:
					this.standardName = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23100);
					break;
				case PdfAFormat.PdfA2a:
				case PdfAFormat.PdfA2b:
				case PdfAFormat.PdfA2u:
					this.standardName = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23115);
					break;
				case PdfAFormat.PdfA3a:
				case PdfAFormat.PdfA3b:
				case PdfAFormat.PdfA3u:
					this.standardName = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23130);
					break;
			}

			// Created here, but ValidateDocument empties it at the start of each pass, so entries
			// never carry over between validations.
			this.checkedXObjects = new Dictionary<PdfCosDictionary, bool>();
		}
		#endregion


		#region Save PDF/A files

		/// <summary>
		/// Save as PDF/A
		/// </summary>
		/// <param name="document"> PDF document.</param>
		/// <param name="fileName"> File name.</param>
		/// <param name="format"> PDF standard.</param>
		public static void Save(PdfFixedDocument document, string fileName, PdfAFormat format)
		{
			// FileMode.Create creates or truncates the file before validation runs. If Save throws
			// on a validation error, an empty file is left at that path.
			using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				// Any PdfAAggregateException from the stream overload leaves the using block. The
				// stream is still disposed, and Flush and Close are skipped.
				PdfAFormatter.Save(document, fs, format);
				fs.Flush();
				fs.Close();
			}
		}

		/// <summary>
		/// Save as PDF/A.
		/// </summary>
		/// <param name="document"> Fixed Document.</param>
		/// <param name="stream"> stream for saving.</param>
		/// <param name="format"> PDF/A format.</param>
		public static void Save(PdfFixedDocument document, Stream stream, PdfAFormat format)
		{
			// The same rint value is handed to ReplaceTreeNode before validation and assigned to
			// CopyTeltanex just before the write. Keep both uses paired with one value. If
			// validation throws, CopyTeltanex is never assigned and nothing is written to the
			// stream.
			var rand = document.FindSolution.FreeConfig();
			// Integer taken from the random source the document supplies; the comment above covers
			// how it is used.
			var rint = rand.Next();
			
			// A new formatter per call, so its errors list and output intent flags start fresh for
			// this save.
			PdfAFormatter formatter = new PdfAFormatter(format);
			document.ReplaceTreeNode(rint);
			// Passing true for documentChanged turns on the embedding check for the two font
			// subtypes in CheckFont that depend on it.
			formatter.ValidateDocument(document.CosDictionary, true);

			// Any single recorded violation is enough to abort the save; all collected errors
			// travel inside the one aggregate exception.
			if (formatter.errors.Count > 0)
			{
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15020), formatter.errors);
			}

			// Metadata is changed only after validation succeeds, so a rejected document keeps its
			// XMP properties.
			formatter.NavigateRegistry(document);

			document.CopyTeltanex = rint;

			// The write goes to the caller's stream; this method neither flushes nor closes it.
			document.Save(stream);
		}
		#endregion


		#region Manage document

		/// <summary>
		/// Rebuild PDF document.
		/// </summary>
		/// <param name="fixedDocument">Document.</param>
		/// <param name="documentChanged">Document has changed.</param>
		internal override void RebuildToolbar(PdfFixedDocument fixedDocument, bool documentChanged)
		{
			// The same instance can validate many times, so errors from an earlier call are
			// dropped first. The output intent flags are not cleared here.
			this.errors.Clear();

			// documentChanged is passed through to CheckFont, where it controls the embedding
			// check for two font subtypes.
			this.ValidateDocument(fixedDocument.CosDictionary, documentChanged);

			if (this.errors.Count > 0)
			{
				// This throws as soon as the errors list has any entry, using the same error code
				// and message as Save.
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15020), this.errors);
			}
		}

		/// <summary>
		/// Setup document.
		/// </summary>
		/// <param name="document">Document.</param>
		internal override void NavigateRegistry(PdfFixedDocument document)
		{
			// This flag is set for every format, including values the switch below does not
			// handle.
			document.XmpMetadata.AttachDatabase = true;

			// ExtractMethod is shared within a family: all A2 variants use one value and all A3
			// variants use another. OpenTreeNode follows the conformance letter: the a variants
			// share one value, the b variants share one (also used by PdfA1b), and the u variants
			// share another. Formats not listed leave both properties unchanged.
			switch (this.format)
			{
				//
				// PDF/A-1
				//
				case PdfAFormat.PdfA1b:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12249); 
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12252);
					break;

				//
				// PDF/A-2
				//
				case PdfAFormat.PdfA2a:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15085);
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15088);
					break;
				case PdfAFormat.PdfA2b:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15085);
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12252);
					break;
				case PdfAFormat.PdfA2u:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15085);
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15091);
					break;

				//
				// PDF/A-3
				//
				case PdfAFormat.PdfA3a:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15094);
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15088);
					break;
				case PdfAFormat.PdfA3b:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15094);
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12252);
					break;
				case PdfAFormat.PdfA3u:
					document.XmpMetadata.ExtractMethod = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15094);
					document.XmpMetadata.OpenTreeNode = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15091);
					break;
			}
		}
		#endregion


		#region Remove stream objects

		/// <summary>
		/// Order matters: catalog-level checks run first, and CheckOutputIntents sets the flags
		/// that CheckPages and everything below it read.
		/// </summary>
		private void ValidateDocument(PdfCosDictionary document, bool documentChanged)
		{
			(this.checkedXObjects).Clear();

			if (this.format == PdfAFormat.PdfA1b)
			{
				// Only PdfA1b rejects embedded files; the other formats skip this check.
				this.CheckEmbeddedFiles(document, this.standardName);
			}

			if (this.format == PdfAFormat.PdfA1b)
			{
				// Optional content is checked only for PdfA1b, in a separate test from the
				// embedded-files check above.
				this.CheckOptionalContent(document, this.standardName);
			}

			this.CheckDocumentActions(document, this.standardName);
			this.CheckMetadata(document, this.standardName);
			this.CheckAcroForm(document, this.standardName);
			this.CheckOutputIntents(document);
			this.CheckPages(document, documentChanged, this.format, this.standardName);
		}

		/// <summary>
		/// An error is raised only when the catalog has a Names dictionary and that dictionary
		/// holds an EmbeddedFiles dictionary. A missing entry, or one of another type, passes.
		/// </summary>
		private void CheckEmbeddedFiles(PdfCosDictionary document, string standardName)
		{
			PdfCosDictionary names = document[Core.PdfNames.Names] as PdfCosDictionary;
			if (names != null)
			{
				PdfCosDictionary embeddedFiles = names[Core.PdfNames.EmbeddedFiles] as PdfCosDictionary;
				if (embeddedFiles != null)
				{
					// Like most messages in this class, this one is a prefix, then the standard
					// name, then the shared suffix OpenNode(15194).
					this.errors.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15097) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
		}

		private void CheckOptionalContent(PdfCosDictionary document, string standardName)
		{
			PdfCosDictionary ocproperties = document[Core.PdfNames.OCProperties] as PdfCosDictionary;
			if (ocproperties != null)
			{
				this.errors.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15215) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}
		}

		/// <summary>
		/// Document-level actions: any AA dictionary is rejected outright, while OpenAction is
		/// rejected only for certain action types.
		/// </summary>
		private void CheckDocumentActions(PdfCosDictionary document, string standardName)
		{
			PdfCosDictionary aa = document[Core.PdfNames.AA] as PdfCosDictionary;
			if (aa != null)
			{
				this.errors.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15310) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// Only a dictionary OpenAction is inspected; any other kind of OpenAction value is not
			// examined by this method.
			PdfCosDictionary openactionDict = document[Core.PdfNames.OpenAction] as PdfCosDictionary;
			if (openactionDict != null)
			{
				// NavigateControl reads a name-valued key and returns the given default when the
				// key is absent. The result is then tested against the blocked list in
				// IsActionNotAllowed.
				string s = openactionDict.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(496), "");
				if (this.IsActionNotAllowed(s))
				{
					this.errors.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15429) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
		}

		/// <summary>
		/// Metadata must be a stream; a missing entry or an entry of any other type records the
		/// same error.
		/// </summary>
		private void CheckMetadata(PdfCosDictionary document, string standardName)
		{
			PdfCosStream metadata = document[Core.PdfNames.Metadata] as PdfCosStream;
			if (metadata == null)
			{
				this.errors.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15569) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}
		}

		/// <summary>
		/// Only the boolean read below is checked; FindForm returns false when the key is absent,
		/// so a missing key passes.
		/// </summary>
		private void CheckAcroForm(PdfCosDictionary document, string standardName)
		{
			PdfCosDictionary acroform = document[Core.PdfNames.AcroForm] as PdfCosDictionary;
			if (acroform != null)
			{
				bool needAppearance = acroform.FindForm(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15662), false);
				if (needAppearance)
				{
					this.errors.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15695) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
		}

		/// <summary>
		/// Scans every OutputIntents entry and sets the RGB and CMYK flags. Entries that are not
		/// dictionaries, or whose subtype differs from OpenNode(520), are skipped.
		/// </summary>
		private void CheckOutputIntents(PdfCosDictionary document)
		{
			PdfCosArray outputIntents = document[Core.PdfNames.OutputIntents] as PdfCosArray;
			if (outputIntents != null)
			{
				for (int i = 0; i < outputIntents.Length; i++)
				{
					PdfCosDictionary oiDict = outputIntents[i] as PdfCosDictionary;
					if (oiDict != null)
					{
						string subType = oiDict.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(496), "");
						if (subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(520))
						{
							PdfCosStream destProfile = oiDict[Core.PdfNames.DestOutputProfile] as PdfCosStream;
							if (destProfile != null)
							{
								// PublishPartition reads an integer and defaults to 0. The value 3
								// sets the RGB flag and 4 sets the CMYK flag; any other value,
								// including the default 0, sets neither. Two intents, one with 3
								// and one with 4, set both flags.
								int position = destProfile.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15867), 0);
								if (position == 3) {this.hasRgbOutputIntent = true;}
								if (position == 4) {this.hasCmykOutputIntent = true;}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the direct Kids array of the root Pages dictionary is walked; a missing Pages or
		/// Kids entry means no page checks run.
		/// </summary>
		private void CheckPages(PdfCosDictionary document, bool documentChanged, PdfAFormat format, string standardName)
		{
			PdfCosDictionary pagesDic = document[Core.PdfNames.Pages] as PdfCosDictionary;
			if (pagesDic != null)
			{
				int pageNumber = 0;
				PdfCosArray pages = pagesDic[Core.PdfNames.Kids] as PdfCosArray;
				if (pages != null)
				{
					for (int i = 0; i < pages.Length; i++)
					{
						PdfCosDictionary page = pages[i] as PdfCosDictionary;
						if (page != null)
						{
							this.CheckPage(page, pageNumber, documentChanged, format, standardName);
						}

						// The counter advances for every Kids entry, including entries that are
						// not dictionaries, so pageNumber always equals i and page numbers in
						// messages are zero-based.
						pageNumber++;
					}
				}
			}
		}

		/// <summary>
		/// Order: annotations, then the PdfA1b-only group check, then content streams, then page
		/// resources. The location prefix is OpenNode(15872) followed by the page number.
		/// </summary>
		private void CheckPage(PdfCosDictionary page, int pageNumber, bool documentChanged, PdfAFormat format, string standardName)
		{
			this.CheckAnnotations(page, pageNumber, documentChanged, format, standardName);
			if (format == PdfAFormat.PdfA1b)
			{
				this.CheckPageGroup(page, pageNumber, standardName);
			}

			this.CheckPageContent(page, pageNumber, standardName);

			PdfCosDictionary pageResources = page[Core.PdfNames.Resources] as PdfCosDictionary;
			// A null Resources value is accepted here; CheckResources returns at once when it
			// receives null.
			CheckResources(pageResources, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString(), documentChanged, format, standardName);
		}

		/// <summary>
		/// Only for PdfA1b: a page Group whose name value equals OpenNode(15883) is rejected.
		/// </summary>
		private void CheckPageGroup(PdfCosDictionary page, int pageNumber, string standardName)
		{
			PdfCosDictionary group = page[Core.PdfNames.Group] as PdfCosDictionary;
			if (group != null)
			{
				string name = group.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(496), "");
				if (name == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15883))
				{
					this.errors.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15910) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
		}

		/// <summary>
		/// Contents may be a single stream or an array. Both are turned into one array so the loop
		/// below handles them the same way; a missing Contents gives an empty array and no parsing.
		/// </summary>
		private void CheckPageContent(PdfCosDictionary page, int pageNumber, string standardName)
		{
			PdfCosArray contentsArray = page[Core.PdfNames.Contents] as PdfCosArray;
			if (contentsArray == null)
			{
				contentsArray = new PdfCosArray();
				PdfCosStream contentsStream = page[Core.PdfNames.Contents] as PdfCosStream;
				if (contentsStream != null)
				{
					contentsArray.Add(contentsStream);
				}
			}

			bool rgbCommandFound = false;
			bool cmykCommandFound = false;
			bool graphicStateFound = false;

			// One parser is shared by every content stream of the page, with the page as its
			// context. The processed set is shared too, so parsing state continues from one stream
			// into the next.
			MivaFen.Xamarin.Android.DialogOptions parser = new MivaFen.Xamarin.Android.DialogOptions(null, null);
			parser.Context = page;

			HashSet<PdfCosDictionary> processed = new HashSet<PdfCosDictionary>();

			for (int j = 0; j < contentsArray.Length; j++)
			{
				PdfCosStream contents = contentsArray[j] as PdfCosStream;
				if (contents != null)
				{
					parser.ParseContent(contents.DecodedStream, false, false, processed);
				}

				// The parser's flags are ORed in after each stream, so a color command seen in any
				// stream of the page counts for the whole page.
				rgbCommandFound = rgbCommandFound || parser.RemoveCommand;
				cmykCommandFound = cmykCommandFound || parser.PublishAction;
				graphicStateFound = graphicStateFound || parser.CleanEmulator;
			}

			// This is called once, after all streams are parsed, so the parser sees the page's
			// content streams as one run.
			parser.HandleEndParsing();

			// The error needs a color command and neither output intent flag. For example, RGB
			// commands with only a CMYK intent pass, because hasCmykOutputIntent alone makes the
			// second group false.
			if ((rgbCommandFound || cmykCommandFound) && (!this.hasRgbOutputIntent && !this.hasCmykOutputIntent))
			{
				this.errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16003)));
			}
		}

		/// <summary>
		/// Annotations are numbered by their index in the Annots array. CheckAnnotation runs for
		/// each one, and widgets also go through CheckWidget.
		/// </summary>
		private void CheckAnnotations(PdfCosDictionary page, int pageNumber, bool documentChanged, PdfAFormat format, string standardName)
		{
			PdfCosArray annots = page.ResolveBitmap(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16187), null);
			if (annots != null)
			{
				for (int i = 0; i < annots.Length; i++)
				{
					PdfCosDictionary annot = annots[i] as PdfCosDictionary;
					// The subtype is read here as well as inside CheckAnnotation. CheckAnnotation
					// can return early, and this separate read keeps the widget check running
					// anyway.
					string annotSubtype = annot.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(439), "");

					this.CheckAnnotation(annot, pageNumber, i, documentChanged, format, standardName);

					if (annotSubtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12772)) // Widget
					{
						this.CheckWidget(annot, pageNumber, i, format, standardName);
					}
				}
			}
		}

		// 6.3.1 Annotations, General - 2:e
		// 6.5.1 Widget Annotations, General
		private void CheckAnnotation(PdfCosDictionary annot, int pageNumber, int number, bool documentChanged, PdfAFormat format, string standardName)
		{
			// The subtype feeds both the allow-list test below and the subtype-only flag checks
			// further down.
			string subtype = annot.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(439), "");

			// Sixteen accepted subtype values, including the widget value used in
			// CheckAnnotations; any other subtype records AnnotationTypeIsNotAllowed.
			bool supported = subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16202)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16213)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16224)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16243)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16254)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16269)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16284)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16305)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16326)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16345)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16366)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16379)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16388)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12772)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16401)
				|| subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16426);

			if (!supported)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16468) + subtype + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16507) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// Check additional actions

			PdfCosDictionary aa = annot[Core.PdfNames.AA] as PdfCosDictionary;
			if (aa != null)
			{
				// Any AA dictionary on an annotation is rejected. This error is added with an
				// empty message, so it carries no page or annotation index.
				this.errors.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));
			}

			PdfCosDictionary aDict = annot[Core.PdfNames.A] as PdfCosDictionary;
			if (aDict != null)
			{
				string s = aDict.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(496), "");
				// Uses the same blocked-type list as the document OpenAction check.
				if (this.IsActionNotAllowed(s))
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16552) + s + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16507) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}

			// Check opacity
			if (format == PdfAFormat.PdfA1b)
			{
				// ListRegistry defaults to 1 when the key is absent, so only an explicit value
				// below 1 fails. For example, 0.5 records an error and 1 passes.
				double ca = annot.ListRegistry(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16605), 1);
				if (ca < 1)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16612) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
			
			// Without the F entry, the bit checks in the else branch are skipped entirely and only
			// AnnotationFKeyIsMissing is recorded.
			if (annot[Core.PdfNames.F] == null)
			{
				this.errors.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16709) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}
			else
			{
				// Flag bits are tested one by one. With flags = 4, bit 4 is set and bits 1 and 2
				// are clear, so the three general tests pass. For the subtype tested below, flags
				// = 28 (4+8+16) passes every test.
				int flags = annot.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(463), 0);

				// Bit 1 set records AnnotationIsNotVisible.
				if ((flags & 1) == 1)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16800) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				// Bit 2 set records AnnotationIsHidden.
				if ((flags & 2) == 2)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsHidden, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16887) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				// This test is reversed: the error is recorded when bit 4 is clear.
				if ((flags & 4) == 0)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16958) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				if (subtype == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16202)) // Text annotation
				{
					// For this subtype, bits 8 and 16 must also be set; each clear bit records its
					// own error.
					if ((flags & 8) == 0)
					{
						this.errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17049) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
					}

					if ((flags & 16) == 0)
					{
						this.errors.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17187) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
					}
				}
			}
			
			// Only an array value is inspected. If C is present but is not an array,
			// formatISCorrect stays true and nothing is recorded.
			if (annot[Core.PdfNames.C] != null)
			{
				bool formatISCorrect = true;
				PdfCosArray cArray = annot[Core.PdfNames.C] as PdfCosArray;
				if (cArray != null)
				{
					// A length other than 3 always fails. A 3-element array passes only when an
					// RGB output intent was found, so a 4-element array fails even with a CMYK
					// intent.
					if (cArray.Length != 3 || (cArray.Length == 3 && !this.hasRgbOutputIntent))
					{
						formatISCorrect = false;
					}
				}

				if (!formatISCorrect)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17329) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}

			// This is the same rule as for C above, applied to the interior color entry with its
			// own error code.
			if (annot[Core.PdfNames.IC] != null)
			{
				bool formatISCorrect = true;
				PdfCosArray icArray = annot[Core.PdfNames.IC] as PdfCosArray;
				if (icArray != null)
				{
					if (icArray.Length != 3 || (icArray.Length == 3 && !this.hasRgbOutputIntent))
					{
						formatISCorrect = false;
					}
				}

				if (!formatISCorrect)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17483) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}

			// Check transparency - 6.3.2 Annotation Transparency, Activating - 1:b

			PdfCosDictionary appearance = annot[Core.PdfNames.AP] as PdfCosDictionary;
			// Appearance checks come last. The early returns below skip only the remaining
			// appearance checks; the flag and color checks above have already run.
			if (appearance != null)
			{
				// Check AP

				if (appearance[Core.PdfNames.N] == null)
				{
					// Without a normal appearance nothing else can be checked, so the method
					// returns after this error.
					this.errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17655) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
					return;
				}

				// An AP with any entry besides N records an error, but checking continues with N.
				if (appearance.Count != 1)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17754) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				PdfCosDictionary aapN = appearance[Core.PdfNames.N] as PdfCosDictionary;
				// An N value that is not a PdfCosDictionary records the same error as a missing N,
				// and the method returns.
				if (aapN == null)
				{
					this.errors.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17655) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
					return;
				}

				// If N has a BBox, it is treated as one appearance stream and its Resources are
				// checked. Otherwise it is treated as a set of named states, each of which must be
				// a stream.
				if (aapN[Core.PdfNames.BBox] != null)
				{
					PdfCosDictionary resources = aapN[Core.PdfNames.Resources] as PdfCosDictionary;
					// The location is the page and annotation index with no state name, since
					// there is only one appearance.
					this.CheckResources(resources, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString(), documentChanged, format, standardName);
				}
				else
				{
					string[] appearanceKeys = aapN.Keys;
					foreach (string akey in appearanceKeys)
					{
						PdfCosStream aapNStream = aapN[akey] as PdfCosStream;
						// A state entry that is not a stream records an error; the other states
						// are still checked.
						if (aapNStream == null)
						{
							this.errors.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(17884) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
						}
						else
						{
							PdfCosDictionary resourcesB = aapNStream[Core.PdfNames.Resources] as PdfCosDictionary;
							this.CheckResources(resourcesB, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(16443) + number.ToString(), documentChanged, format, standardName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Widget-only rules, applied on top of the general annotation checks. A widget with a
		/// blocked action type therefore gets both AnnotationActionTypeIsNotAllowed and
		/// FieldWidgetActionIsNotAllowed.
		/// </summary>
		private void CheckWidget(PdfCosDictionary annot, int pageNumber, int number, PdfAFormat format, string standardName)
		{
			PdfCosDictionary _a = annot[Core.PdfNames.A] as PdfCosDictionary;
			// Any action dictionary on a widget is rejected, whatever its type.
			if (_a != null)
			{
				this.errors.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18003) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18042) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			PdfCosDictionary _ap = annot[Core.PdfNames.AP] as PdfCosDictionary;
			// A missing AP, an AP of another type, or an empty AP dictionary all record the same
			// error.
			if (_ap == null || _ap.Count == 0)
			{
				this.errors.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18003) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18115) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			PdfCosDictionary _parent = annot[Core.PdfNames.Parent] as PdfCosDictionary;
			// Walks up the field hierarchy through Parent links and records one error for each
			// ancestor that has an AA dictionary. The walk stops at the first Parent that is not a
			// dictionary.
			while (_parent != null)
			{
				PdfCosDictionary aaField = _parent[Core.PdfNames.AA] as PdfCosDictionary;
				if (aaField != null)
				{
					this.errors.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15872) + pageNumber.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18003) + number.ToString() + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18206) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				_parent = _parent[Core.PdfNames.Parent] as PdfCosDictionary;
			}
		}

		/// <summary>
		/// Dispatches each resource category in a fixed order. Categories that are absent or not
		/// dictionaries are skipped, and a null resources value returns at once.
		/// </summary>
		private void CheckResources(PdfCosDictionary resources, string location, bool documentChanged, PdfAFormat format, string standardName)
		{
			if (resources == null)
			{
				return;
			}

			PdfCosDictionary xobject = resources[Core.PdfNames.XObject] as PdfCosDictionary;
			if (xobject != null)
			{
				this.CheckXObjects(xobject, location, documentChanged, format, standardName);
			}

			PdfCosDictionary font = resources[Core.PdfNames.Font] as PdfCosDictionary;
			if (font != null)
			{
				this.CheckFonts(font, location, documentChanged, standardName);
			}

			PdfCosDictionary extGState = resources[Core.PdfNames.ExtGState] as PdfCosDictionary;
			if (extGState != null)
			{
				this.CheckExtGStates(extGState, location, format, standardName);
			}

			PdfCosDictionary colorSpace = resources[Core.PdfNames.ColorSpace] as PdfCosDictionary;
			if (colorSpace != null)
			{
				this.CheckColorSpaces(colorSpace, location, standardName);
			}

			PdfCosDictionary pattern = resources[Core.PdfNames.Pattern] as PdfCosDictionary;
			if (pattern != null)
			{
				this.CheckPatterns(pattern, location, documentChanged, format, standardName);
			}

			PdfCosDictionary shading = resources[Core.PdfNames.Shading] as PdfCosDictionary;
			if (shading != null)
			{
				// Shadings get only the location, with no format or standard name; their messages
				// do not include standardName.
				this.CheckShadings(shading, location);
			}
		}

		/// <summary>
		/// Each XObject key is appended to the location with the OpenNode(18305) separator, so the
		/// same XObject reached by different paths is reported under the first path checked.
		/// </summary>
		private void CheckXObjects(PdfCosDictionary xobject, string location, bool documentChanged, PdfAFormat format, string standardName)
		{
			string[] xobjectKeys = xobject.Keys;
			foreach (string key in xobjectKeys)
			{
				PdfCosStream aXObj = xobject[key] as PdfCosStream;
				// Already-checked streams are skipped entirely, including their nested resources.
				if (!this.checkedXObjects.ContainsKey(aXObj))
				{
					// The transparency check runs for any subtype, but only under PdfA1b.
					if (format == PdfAFormat.PdfA1b)
					{
						this.CheckXObjectTransparency(aXObj, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key, standardName);
					}

					string subType = aXObj.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(439), "");
					if (subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(12840))
					{
						this.CheckImage(aXObj, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key, standardName);
					}

					// The three subtype tests are independent ifs; at most one matches, because
					// each compares against a different value.
					if (subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14871)) // Form
					{
						this.CheckFormXObject(aXObj, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key, standardName);
					}

					if (subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18308))
					{
						this.errors.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18315) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
					}

					// The stream is marked before its resources are recursed into. A form that
					// lists itself among its own XObjects is therefore skipped on the second visit
					// instead of recursing without end.
					this.checkedXObjects[aXObj] = true;

					PdfCosDictionary resources = aXObj[Core.PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						// Nested resources keep the parent's location without the XObject key, so
						// errors inside them name the outer location.
						this.CheckResources(resources, location, documentChanged, format, standardName);
					}
				}
			}
		}

		private void CheckXObjectTransparency(PdfCosStream aXObj, string location, string standardName)
		{
			// The default value is also the only accepted value: a missing key passes, and any
			// other name records an error.
			string xobjSmask = aXObj.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18442), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(1806));
			if (xobjSmask != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(1806))
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18455) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			PdfCosDictionary xobjGroup = aXObj[Core.PdfNames.Group] as PdfCosDictionary;
			if (xobjGroup != null)
			{
				string s = xobjGroup.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(496), "");
				// The same group test as CheckPageGroup, applied to the XObject's own Group
				// dictionary.
				if (s == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15883))
				{
					this.errors.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18568) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
		}

		private void CheckImage(PdfCosStream aXObj, string location, string standardName)
		{
			if (aXObj[Core.PdfNames.Alternates] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18702) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			if (aXObj[Core.PdfNames.OPI] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18848) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// FindForm defaults to false, so only an explicit true value fails.
			bool interpolate = aXObj.FindForm(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18980), false);
			if (interpolate)
			{
				this.errors.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19005) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// Four rendering intents are allowed, and the default is one of them, so a missing
			// intent passes.
			string intent = aXObj.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19153), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19168));
			if (intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19168) && intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19211) && intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19254) && intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19277))
			{
				this.errors.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19300) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}
		}

		/// <summary>
		/// Any of these four keys in a form XObject records its own error, so one form can produce
		/// up to four errors.
		/// </summary>
		private void CheckFormXObject(PdfCosStream aXObj, string location, string standardName)
		{
			if (aXObj[Core.PdfNames.OPI] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19472) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			if (aXObj[Core.PdfNames.Subtype2] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19602) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			if (aXObj[Core.PdfNames.PS] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19742) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			if (aXObj[Core.PdfNames.Ref] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19869) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}
		}

		/// <summary>
		/// Each font entry is checked under the location extended with its resource key.
		/// </summary>
		private void CheckFonts(PdfCosDictionary font, string location, bool documentChanged, string standardName)
		{
			string[] fontKeys = font.Keys;
			foreach (string key in fontKeys)
			{
				PdfCosDictionary afont = font[key] as PdfCosDictionary;
				this.CheckFont(afont, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key, documentChanged, standardName);
			}
		}

		private void CheckFont(PdfCosDictionary afont, string location, bool documentChanged, string standardName)
		{
			// The descriptor is looked up first on the font itself and then on its first
			// descendant font.
			PdfCosDictionary fontDescriptor = afont[Core.PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null)
			{
				// Font may use DescendantFonts
				PdfCosArray descendantFontsArray = afont[Core.PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFontsArray != null)
				{
					// afont is reassigned here, so the subtype read below comes from the
					// descendant font, not the outer font.
					afont = descendantFontsArray[0] as PdfCosDictionary;
					if (afont != null)
					{
						fontDescriptor = afont[Core.PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}

			// A font with no descriptor in either place is reported as a standard font, and the
			// embedding checks below are skipped.
			if (fontDescriptor == null)
			{
				this.errors.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19999) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				return;
			}

			// Each of the three embedding flags is true only when the descriptor entry is a
			// stream.
			bool fontFile = fontDescriptor[Core.PdfNames.FontFile] as PdfCosStream != null;
			bool fontFile2 = fontDescriptor[Core.PdfNames.FontFile2] as PdfCosStream != null;
			bool fontFile3 = fontDescriptor[Core.PdfNames.FontFile3] as PdfCosStream != null;

			string subType = afont.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(439), "");
			// This subtype is satisfied by either FontFile3 or FontFile.
			if (subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20129) && !fontFile3 && !fontFile)
			{
				this.errors.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20142) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// For these two subtypes, a missing FontFile2 is reported only when documentChanged is
			// true. RebuildToolbar can pass false and skip this check, while Save always passes
			// true.
			if ((subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20241) || subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20260)) && !fontFile2 && documentChanged)
			{
				this.errors.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20287) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// This subtype needs FontFile3; FontFile or FontFile2 does not satisfy it.
			if (subType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20392) && !fontFile3)
			{
				this.errors.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20419) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}
		}

		/// <summary>
		/// Each named graphics state dictionary is checked under the location extended with its
		/// key.
		/// </summary>
		private void CheckExtGStates(PdfCosDictionary extGState, string location, PdfAFormat format, string standardName)
		{
			string[] extGStateKeys = extGState.Keys;
			foreach (string key in extGStateKeys)
			{
				PdfCosDictionary aExtGState = extGState[key] as PdfCosDictionary;
				this.CheckExtGState(aExtGState, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key, format, standardName);
			}
		}

		/// <summary>
		/// The TR, TR2 and rendering intent checks apply to every format. The soft mask, blend mode
		/// and alpha checks apply only to PdfA1b.
		/// </summary>
		private void CheckExtGState(PdfCosDictionary aExtGState, string location, PdfAFormat format, string standardName)
		{
			// Disable transfer key
			if (aExtGState[Core.PdfNames.TR] != null)
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20518) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// As with SMask, the default is the only accepted value, so an absent TR2 passes and
			// any other name fails.
			string tr2val = aExtGState.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20702), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20711));
			if (tr2val != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20711))
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20728) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// Disable Rendering
			string intent = aExtGState.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20982), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19168));
			// The same four allowed intents and the same default as CheckImage. The rejected
			// intent value is included in the message.
			if (intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19168) && intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19211) && intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19254) && intent != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(19277))
			{
				this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(20989) + intent + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21094) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// Disable SMask

			if (format == PdfAFormat.PdfA1b)
			{
				string sMask = aExtGState.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18442), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(1806));
				if (sMask != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(1806))
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21197) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				string blendMode = aExtGState.NavigateControl(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21383), MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21390));
				// Two blend mode values are accepted, one of which is the default used when the
				// key is absent.
				if (blendMode != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21390) && blendMode != MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21405))
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21428) + blendMode + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21094) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
				// CA and ca share one error code but use different messages; a state that has both
				// records two errors.
				if (aExtGState[Core.PdfNames.CA] != null)
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21521) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}

				if (aExtGState[Core.PdfNames.ca] != null)
				{
					this.errors.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21715) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
				}
			}
		}

		/// <summary>
		/// The RGB and CMYK flags are local to one ColorSpace dictionary. A mix is detected only
		/// when both kinds appear in the same resource dictionary, not across pages.
		/// </summary>
		private void CheckColorSpaces(PdfCosDictionary colorSpace, string location, string standardName)
		{
			bool rgbFound = false;
			bool cmykFound = false;
			bool outputIntentsFound = false;

			string[] colorKeys = colorSpace.Keys;
			foreach (string key in colorKeys)
			{
				// Only array-form color spaces are examined; entries that resolve to no array are
				// skipped.
				PdfCosArray aColorSpace = colorSpace.ResolveBitmap(key, null);
				if (aColorSpace != null)
				{
					PdfCosName aColorName = aColorSpace[0] as PdfCosName;
					if (aColorName != null)
					{
						// For each of the two family names tested, the name at index 2 of the
						// array decides RGB versus CMYK. Both branches compare against the same
						// pair of values, OpenNode(14929) and OpenNode(14950).
						if (aColorName.Value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21905))
						{
							PdfCosName aiccColor = aColorSpace[2] as PdfCosName;
							if (aiccColor != null)
							{
								if (aiccColor.Value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14929))
								{
									rgbFound = true;
								}

								if (aiccColor.Value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14950))
								{
									cmykFound = true;
								}
							}
						}

						if (aColorName.Value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21928))
						{
							PdfCosName dictTypeName = aColorSpace[2] as PdfCosName;
							if (dictTypeName != null)
							{
								if (dictTypeName.Value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14929))
								{
									rgbFound = true;
								}

								if (dictTypeName.Value == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14950))
								{
									cmykFound = true;
								}
							}
						}
					}
				}
			}

			// Finding both kinds in one dictionary records RgbCmykMixIsNotAllowed, in addition to
			// any output intent mismatch below.
			if (rgbFound && cmykFound)
			{
				this.errors.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(21945) + standardName + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(15194)));
			}

			// RGB color spaces need the RGB output intent flag set by CheckOutputIntents.
			if ((outputIntentsFound || rgbFound) && !this.hasRgbOutputIntent)
			{
				this.errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22105)));
			}

			// CMYK color spaces need the CMYK output intent flag.
			if ((outputIntentsFound || cmykFound) && !this.hasCmykOutputIntent)
			{
				this.errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22305)));
			}
		}

		/// <summary>
		/// Tiling patterns are checked by recursing into their resources. Shading patterns have
		/// their graphics state and shading checked. Other pattern types are not examined.
		/// </summary>
		private void CheckPatterns(PdfCosDictionary pattern, string location, bool documentChanged, PdfAFormat format, string standardName)
		{
			string[] patternKeys = pattern.Keys;
			foreach (string key in patternKeys)
			{
				// The string key is converted to a PdfCosName before the lookup, unlike the other
				// resource walkers, which index by string.
				PdfCosName patternName = Core.PdfNames.GetMatchingName(key);
				PdfCosDictionary aPattern = pattern[patternName] as PdfCosDictionary;

				// PublishPartition defaults to 1, so a pattern with no type entry is treated as a
				// tiling pattern.
				int patternType = aPattern.PublishPartition(MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22509), 1);
				if (patternType == 1)
				{
					// Tiling
					PdfCosDictionary tilesResources = aPattern[Core.PdfNames.Resources] as PdfCosDictionary;
					// A tiling pattern without resources has nothing to check; continue moves on
					// to the next pattern.
					if (tilesResources == null)
					{
						continue;
					}

					// The location adds the key and the suffix OpenNode(22534) so that errors
					// inside tiles can be told apart from errors in the containing resources.
					this.CheckResources(tilesResources, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22534), documentChanged, format, standardName);
				}
				else if (patternType == 2)
				{
					// Shading
					PdfCosDictionary shadingExtGState = aPattern[Core.PdfNames.ExtGState] as PdfCosDictionary;
					if (shadingExtGState != null)
					{
						// Here ExtGState is a single graphics state dictionary, so CheckExtGState
						// is called directly rather than the per-key CheckExtGStates.
						this.CheckExtGState(shadingExtGState, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key, format, standardName);
					}

					PdfCosDictionary shadingColor = aPattern[Core.PdfNames.Shading] as PdfCosDictionary;
					if (shadingColor != null)
					{
						this.CheckShading(shadingColor, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key);
					}
				}
			}
		}

		/// <summary>
		/// Each named shading dictionary is checked under the location extended with its key.
		/// </summary>
		private void CheckShadings(PdfCosDictionary shading, string location)
		{
			string[] shadingKeys = shading.Keys;
			foreach (string key in shadingKeys)
			{
				PdfCosDictionary ashading = shading[key] as PdfCosDictionary;
				this.CheckShading(ashading, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(18305) + key);
			}
		}

		private void CheckShading(PdfCosDictionary shading, string location)
		{
			// The color space is compared as a plain string with a default of "", against three
			// values shared with CheckColorSpaces.
			string shadingColorSpace = shading.GetKeyValueAsString(Core.PdfNames.ColorSpace, "");
			// OpenNode(14906) appears in both tests, so a shading using it needs both the RGB and
			// the CMYK output intent flags.
			if (shadingColorSpace == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14906) || shadingColorSpace == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14929))
			{
				if (!this.hasRgbOutputIntent)
				{
					this.errors.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22569)));
				}
			}

			// OpenNode(14950) needs only the CMYK flag, just as OpenNode(14929) above needs only
			// the RGB flag.
			if (shadingColorSpace == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14906) || shadingColorSpace == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(14950))
			{
				if (!this.hasCmykOutputIntent)
				{
					this.errors.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, location + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22773)));
				}
			}
		}

		/// <summary>
		/// Shared by the document OpenAction check and the annotation action check. It returns true
		/// only for the six listed action type values and false for any other value.
		/// </summary>
		private bool IsActionNotAllowed(string actionType)
		{
			if (actionType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22981) ||
				actionType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(22996) ||
				actionType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23009) ||
				actionType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23022) ||
				actionType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23043) ||
				actionType == MivaFen.Xamarin.Android.FunctionResolver.OpenNode(23066))
			{
				return true;
			}

			return false;
		}
		#endregion
	}
}
