/*
 * Checks a fixed PDF document's object graph against PDF/A rules and, if no rule fails, writes
 * PDF/A identification into its XMP metadata before saving it. The static Save methods build a
 * formatter for the requested format and run BatchBuildTreeNode on the catalog dictionary. The
 * walk first checks catalog entries and scans output intents, then goes through the page tree,
 * visiting each page's annotations, content streams and resources; resources recurse through form
 * XObjects and tiling patterns. Every failed rule adds a PdfAException to one shared list, and a
 * non-empty list is thrown as a single PdfAAggregateException. Output-intent flags set during the
 * scan are read by the later color checks, and several rules run only for PdfA1b.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Standards
{
	/// <summary>
	/// Collects every rule failure instead of stopping at the first one, so one run reports all
	/// problems; instances keep state between calls, and each walk resets that state first.
	/// </summary>
	public class PdfAFormatter : PdfStandardFormatter
	{
		/// <summary>
		/// XObject streams already checked during the current walk; only ContainsKey is read, so
		/// the stored value is always true. It stops a shared or self-referencing form XObject from
		/// being checked or recursed into more than once.
		/// </summary>
		private System.Collections.Generic.Dictionary<PdfCosDictionary, bool> nodeInitialized;
		/// <summary>
		/// Requested conformance format; it decides which format-specific checks run and which
		/// metadata values ReplaceFile writes.
		/// </summary>
		private PdfAFormat nextData;
		/// <summary>
		/// Label added to the end of most error messages; the constructor picks it from the format.
		/// </summary>
		private string childId;
		/// <summary>
		/// Errors from the current walk; Save and SplitBookmark throw them as one aggregate
		/// exception when the list is not empty.
		/// </summary>
		private List<PdfAException> sessionLength;
		/// <summary>
		/// Set when an output intent marked GTS_PDFA1 has an ICC profile with N equal to 3; the RGB
		/// color checks depend on it.
		/// </summary>
		private bool containerSet;
		/// <summary>
		/// Set when such an output intent has a profile with N equal to 4; the CMYK color checks
		/// depend on it.
		/// </summary>
		private bool syncObjectSet;

		/// <summary>
		/// Creates only the error list; the public constructor chains here through this() and fills
		/// in the rest.
		/// </summary>
		private PdfAFormatter()
		{
			sessionLength = new List<PdfAException>();
		}

		public PdfAFormatter(PdfAFormat format)
			: this()
		{
			nextData = format;

			// Default label, kept for any format value that the switch below does not list.
			childId = "XMP-in-Object30";

			switch (format)
			{
				case PdfAFormat.PdfA1b:

					childId = "XMP-in-Object31";
					break;

				case PdfAFormat.PdfA2a:
				case PdfAFormat.PdfA2b:
				case PdfAFormat.PdfA2u:

					childId = "XMP-in-Object32";
					break;

				case PdfAFormat.PdfA3a:
				case PdfAFormat.PdfA3b:
				case PdfAFormat.PdfA3u:

					childId = "XMP-in-Object33";
					break;
			}

			nodeInitialized = new Dictionary<PdfCosDictionary, bool>();
		}

		/// <summary>
		/// Opening with FileMode.Create truncates an existing file before any check runs, so a
		/// conformance failure still leaves the file created. Flush and Close run inside the using
		/// block, and disposal closes the stream as well.
		/// </summary>
		public static void Save(PdfFixedDocument document, string fileName, PdfAFormat format)
		{
			using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read))
			{
				Save(document, stream, format);

				stream.Flush();
                stream.Close();
			}
		}

		public static void Save(PdfFixedDocument document, System.IO.Stream stream, PdfAFormat format)
		{
			// This value is read from the document before the formatter exists; it is passed to
			// CheckFunction before the walk and assigned to IncreaseProcess just before writing.
			int clearanceItem = document.FreeToolbar.DisposeServer().Next();

			var formatter = new PdfAFormatter(format);

			document.CheckFunction(clearanceItem);

			// Always passes true, which enables the TrueType embedding check in ReduceOutline for
			// every font.
			formatter.BatchBuildTreeNode(document.CosDictionary, true);

			// Throwing here happens before any metadata is changed or any byte is written to the
			// stream.
			if (formatter.sessionLength.Count > 0)
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "PDF/A file conformance check failed.", formatter.sessionLength);

			// Metadata is stamped only after the document passed every check, and before
			// document.Save serializes it.
			formatter.ReplaceFile(document);
			document.IncreaseProcess = clearanceItem;
			document.Save(stream);
		}

		/// <summary>
		/// Validation alone: it reuses this formatter, passes the caller's flag to the font check,
		/// and neither touches metadata nor saves. The parameter named nodeInitialized is the
		/// document, not the field.
		/// </summary>
		internal override void SplitBookmark(PdfFixedDocument nodeInitialized, bool nextData)
		{
			// The list survives between calls, so without clearing it errors from an earlier run
			// would be thrown again.
			sessionLength.Clear();

			BatchBuildTreeNode(nodeInitialized.CosDictionary, nextData);

			if (sessionLength.Count > 0)
				throw new PdfAAggregateException(PdfAError.InvalidPdfADocument, "PDF/A file conformance check failed.", sessionLength);
		}

		/// <summary>
		/// Always sets CloseMenuItem, then sets the identification namespace and a per-format
		/// value; for example, PdfA2u gets "3". A format not in the switch gets only CloseMenuItem.
		/// </summary>
		internal override void ReplaceFile(PdfFixedDocument nodeInitialized)
		{
			nodeInitialized.XmpMetadata.CloseMenuItem = true;

			switch (nextData)
			{
				case PdfAFormat.PdfA1b:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "1";
						break;
					}

				case PdfAFormat.PdfA2a:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "2";
						break;
					}

				case PdfAFormat.PdfA2b:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "1";
						break;
					}

				case PdfAFormat.PdfA2u:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "3";
						break;
					}

				case PdfAFormat.PdfA3a:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "2";
						break;
					}

				case PdfAFormat.PdfA3b:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "1";
						break;
					}

				case PdfAFormat.PdfA3u:
					{
						nodeInitialized.XmpMetadata.BuildFile = "http://www.aiim.org/pdfa/ns/id/";
						nodeInitialized.XmpMetadata.UpdateGroup = "3";
						break;
					}
			}
		}

		/// <summary>
		/// Resets the visited set and both output-intent flags so one formatter can be reused.
		/// Parameter names reuse field names: nextData is the embedding flag, and this.nextData is
		/// the format. Catalog checks run first, and UpdateGroup must run before ExitGroup because
		/// the page checks read the flags it sets.
		/// </summary>
		private void BatchBuildTreeNode(PdfCosDictionary nodeInitialized, bool nextData)
		{
			this.nodeInitialized.Clear();
			containerSet = false;
			syncObjectSet = false;

			// Embedded-file and optional-content checks run only for PdfA1b.
			if (this.nextData == PdfAFormat.PdfA1b)
				UpdateOptions(nodeInitialized, childId);

			if (this.nextData == PdfAFormat.PdfA1b)
				DisableDrive(nodeInitialized, childId);

			DisconnectPartition(nodeInitialized, childId);
			CloseMenuItem(nodeInitialized, childId);
			BuildFile(nodeInitialized, childId);
			UpdateGroup(nodeInitialized);
			ExitGroup(nodeInitialized, nextData, this.nextData, childId);
		}

		/// <summary>
		/// Reports an error when the catalog's Names dictionary holds an EmbeddedFiles dictionary;
		/// a Names entry that is missing or not a dictionary is skipped.
		/// </summary>
		private void UpdateOptions(PdfCosDictionary nodeInitialized, string nextData)
		{
			var root = nodeInitialized[PdfNames.Names] as PdfCosDictionary;

			if (root != null)
			{
				if (root[PdfNames.EmbeddedFiles] is PdfCosDictionary)
					sessionLength.Add(new PdfAException(PdfAError.DocumentAttachmentsAreNotAllowed, "Document catalog / Names / EmbeddedFiles key exists in " + nextData + " object."));
			}
		}

		/// <summary>
		/// Reports optional content when the catalog's OCProperties entry is a dictionary.
		/// </summary>
		private void DisableDrive(PdfCosDictionary nodeInitialized, string nextData)
		{
			if (nodeInitialized[PdfNames.OCProperties] is PdfCosDictionary)
				sessionLength.Add(new PdfAException(PdfAError.OptionalContentIsNotAllowed, "Document catalog / OCProperties key exists in " + nextData + " object."));
		}

		/// <summary>
		/// Reports catalog additional actions and OpenAction actions whose type ProcessNetwork
		/// lists. An OpenAction that is not a dictionary, such as a destination array, makes the
		/// cast yield null and is not checked.
		/// </summary>
		private void DisconnectPartition(PdfCosDictionary nodeInitialized, string nextData)
		{
			if (nodeInitialized[PdfNames.AA] is PdfCosDictionary)
				sessionLength.Add(new PdfAException(PdfAError.DocumentAdditionalActionsAreNotAllowed, "Document catalog / AA key exists in " + nextData + " object."));

			var openAction = nodeInitialized[PdfNames.OpenAction] as PdfCosDictionary;

			if (openAction != null)
			{
				// A missing S reads as the empty default, which ProcessNetwork never matches.
				string subType = openAction.ReplaceContext("S", "");

				if (ProcessNetwork(subType))
					sessionLength.Add(new PdfAException(PdfAError.DocumentOpenActionTypeIsNotAllowed, "Document catalog / OpenAction key type is not allowed in " + nextData + " object."));
			}
		}

		/// <summary>
		/// A Metadata entry that is missing or is not a stream gives the same error.
		/// </summary>
		private void CloseMenuItem(PdfCosDictionary nodeInitialized, string nextData)
		{
			if (!(nodeInitialized[PdfNames.Metadata] is PdfCosStream))
				sessionLength.Add(new PdfAException(PdfAError.DocumentMetadataIsMissing, "Document catalog / Metadata stream is missing in " + nextData + " object."));
		}

		/// <summary>
		/// NeedAppearances defaults to false when absent, so only an explicit true is reported.
		/// </summary>
		private void BuildFile(PdfCosDictionary nodeInitialized, string nextData)
		{
			var acroForm = nodeInitialized[PdfNames.AcroForm] as PdfCosDictionary;

			if (acroForm != null)
			{
				if (acroForm.ResolveAssistant("NeedAppearances", false))
					sessionLength.Add(new PdfAException(PdfAError.DocumentAcroFormNeedAppearancesKeyIsNotAllowed, "Document catalog / AcroForm / NeedAppearances key is not allowed in " + nextData + " object."));
			}
		}

		/// <summary>
		/// Only entries whose S is GTS_PDFA1 and that carry a DestOutputProfile stream count. N
		/// defaults to 0, which sets neither flag. Flags are only ever set here, never cleared, so
		/// two intents with N 3 and N 4 set both.
		/// </summary>
		private void UpdateGroup(PdfCosDictionary nodeInitialized)
		{
			var outputIntents = nodeInitialized[PdfNames.OutputIntents] as PdfCosArray;

			if (outputIntents != null)
			{
				for (int i = 0; i < outputIntents.Length; i++)
				{
					var outputIntent = outputIntents[i] as PdfCosDictionary;

					if (outputIntent != null)
					{
						if (outputIntent.ReplaceContext("S", "") == "GTS_PDFA1")
						{
							var profile = outputIntent[PdfNames.DestOutputProfile] as PdfCosStream;

							if (profile != null)
							{
								int resolveSession = profile.ListActivator("N", 0);

								if (resolveSession == 3)
									containerSet = true;

								if (resolveSession == 4)
									syncObjectSet = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the Kids of the page tree root and descends into nested Pages nodes.
		/// </summary>
		private void ExitGroup(PdfCosDictionary nodeInitialized, bool nextData, PdfAFormat childId, string sessionLength)
		{
			var pages = nodeInitialized[PdfNames.Pages] as PdfCosDictionary;

			if (pages != null)
			{
				// Numbering starts at 0 and runs across the whole tree, so the first leaf page is
				// reported as "Page object 0".
				int pageNumber = 0;

				var kids = pages[PdfNames.Kids] as PdfCosArray;

				if (kids != null)
					ExitGroupKids(kids, ref pageNumber, nextData, childId, sessionLength);
			}
		}

		/// <summary>
		/// pageNumber is passed by ref so numbering continues through nested Pages nodes;
		/// intermediate nodes take no number because of the continue. For example, root Kids
		/// [Pages{Kids [a, b]}, c] numbers a, b and c as 0, 1 and 2.
		/// </summary>
		private void ExitGroupKids(PdfCosArray kids, ref int pageNumber, bool nextData, PdfAFormat childId, string sessionLength)
		{
			for (int i = 0; i < kids.Length; i++)
			{
				var page = kids[i] as PdfCosDictionary;

				// A node with its own Kids is an intermediate Pages node, and its entries are walked in turn.
				var nestedKids = page != null ? page[PdfNames.Kids] as PdfCosArray : null;

				if (nestedKids != null)
				{
					ExitGroupKids(nestedKids, ref pageNumber, nextData, childId, sessionLength);
					continue;
				}

				if (page != null)
					PrintControl(page, pageNumber, nextData, childId, sessionLength);

				// The counter advances even for non-dictionary entries, so every entry keeps its
				// own number.
				pageNumber++;
			}
		}

		/// <summary>
		/// Parameter names reuse field names with other meanings: here nextData is the page number,
		/// childId the embedding flag, sessionLength the format and containerSet the label. The
		/// per-page order is annotations, the PdfA1b page group, content streams, then resources.
		/// </summary>
		private void PrintControl(PdfCosDictionary nodeInitialized, int nextData, bool childId, PdfAFormat sessionLength, string containerSet)
		{
			FreeAddin(nodeInitialized, nextData, childId, sessionLength, containerSet);

			if (sessionLength == PdfAFormat.PdfA1b)
				OrderForm(nodeInitialized, nextData, containerSet);

			ChangeResource(nodeInitialized, nextData, containerSet);

			var resources = nodeInitialized[PdfNames.Resources] as PdfCosDictionary;

			// Only the page's own Resources entry is read; a null value is accepted because
			// InsertWindow returns at once.
			InsertWindow(resources, "Page object " + nextData.ToString(), childId, sessionLength, containerSet);
		}

		/// <summary>
		/// A page group whose S is Transparency is reported; this check is called only for PdfA1b.
		/// </summary>
		private void OrderForm(PdfCosDictionary nodeInitialized, int nextData, string childId)
		{
			var group = nodeInitialized[PdfNames.Group] as PdfCosDictionary;

			if (group != null)
			{
				if (group.ReplaceContext("S", "") == "Transparency")
					sessionLength.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, "Page object " + nextData.ToString() + " / Group / S has transparency value. Transparency group is not allowed in page object in " + childId + " object."));
			}
		}

		/// <summary>
		/// Normalizes Contents into an array: an array is used as it is, a single stream is
		/// wrapped, and anything else gives an empty array that parses nothing. One NodeCollection,
		/// with the page as its context and one shared object set, parses every stream. It reports
		/// device color use only when no qualifying output intent was found.
		/// </summary>
		private void ChangeResource(PdfCosDictionary nodeInitialized, int nextData, string childId)
		{
			var contents = nodeInitialized[PdfNames.Contents] as PdfCosArray;

			if (contents == null)
			{
				contents = new PdfCosArray();

				var stream = nodeInitialized[PdfNames.Contents] as PdfCosStream;

				if (stream != null)
					contents.Add(stream);
			}

			bool containRgb = false;
			bool containCmyk = false;
			bool containDeviceN = false;

			var nodeCollection = new NodeCollection(null, null);
			nodeCollection.Context = nodeInitialized;

			var childObjects = new System.Collections.Generic.HashSet<PdfCosDictionary>();

			for (int i = 0; i < contents.Length; i++)
			{
				var stream = contents[i] as PdfCosStream;

				if (stream != null)
					nodeCollection.ParseContent(stream.DecodedStream, false, false, childObjects);

				// The flags are combined with OR after each stream, so a color operator seen in
				// any stream counts for the whole page.
				containRgb = containRgb || nodeCollection.FindComponent;
				containCmyk = containCmyk || nodeCollection.SearchToolbar;
				containDeviceN = containDeviceN || nodeCollection.JoinDevice;
			}

			// Ends parsing once, after every content stream of the page.
			nodeCollection.HandleEndParsing();
			
			// Either output-intent flag suppresses the error. For example, a page using DeviceRGB
			// in a document whose only intent has N 4 is not reported, because syncObjectSet is
			// true.
			if ((containRgb || containCmyk) && !containerSet && !syncObjectSet)
				sessionLength.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, "Page object " + nextData.ToString() + " / Contents stream uses DeviceRGB or DeviceCMYK color method without output profile."));
		}

		/// <summary>
		/// Annots is read as an array with a null default, so a page without annotations is
		/// skipped. The loop index is the zero-based annotation number used in messages. Widget
		/// annotations also get the field checks in NavigateForm, after the general checks.
		/// </summary>
		private void FreeAddin(PdfCosDictionary nodeInitialized, int nextData, bool childId, PdfAFormat sessionLength, string containerSet)
		{
			var annotations = nodeInitialized.ReduceWindow("Annots", null);

			if (annotations != null)
			{
				for (int i = 0; i < annotations.Length; i++)
				{
					var annotation = annotations[i] as PdfCosDictionary;
					string annotationSubType = annotation.ReplaceContext("Subtype", "");
					ConnectDeployment(annotation, nextData, i, childId, sessionLength, containerSet);

					if (annotationSubType == "Widget")
						NavigateForm(annotation, nextData, i, sessionLength, containerSet);
				}
			}	
		}

		/// <summary>
		/// Here nextData is the page number, childId the annotation index, sessionLength the
		/// embedding flag, containerSet the format and syncObjectSet the label, so fields are
		/// reached through this. The checks run in order: subtype, actions, opacity, flags, colors,
		/// then appearances.
		/// </summary>
		private void ConnectDeployment(PdfCosDictionary nodeInitialized, int nextData, int childId, bool sessionLength, PdfAFormat containerSet, string syncObjectSet)
		{
			string subType = nodeInitialized.ReplaceContext("Subtype", "");

			// The subtype must be one of 16 listed names; a missing Subtype reads as the empty
			// default and is reported too.
			if (subType != "Text" && subType != "Link" && subType != "FreeText" && subType != "Line" && subType != "Square" && subType != "Circle" && subType != "Highlight" && subType != "Underline" && subType != "Squiggly" && subType != "StrikeOut" && subType != "Stamp" && subType != "Ink" && subType != "Popup" && subType != "Widget" && subType != "PrinterMark" && subType != "TrapNet")
				this.sessionLength.Add(new PdfAException(PdfAError.AnnotationTypeIsNotAllowed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " Subtype '" + subType + "' is not allowed in " + syncObjectSet + " object."));

			// This error is added with an empty message.
			if (nodeInitialized[PdfNames.AA] is PdfCosDictionary)
				this.sessionLength.Add(new PdfAException(PdfAError.AnnotationAdditionalActionsAreNotAllowed, ""));

			var action = nodeInitialized[PdfNames.A] as PdfCosDictionary;

			if (action != null)
			{
				string subType2 = action.ReplaceContext("S", "");

				if (ProcessNetwork(subType2))
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationActionTypeIsNotAllowed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " action type '" + subType2 + "' is not allowed in " + syncObjectSet + " object."));
			}

			if (containerSet == PdfAFormat.PdfA1b)
			{
				// CA defaults to 1 when absent, so only an explicit value below 1, such as 0.5, is
				// reported; this check runs only for PdfA1b.
				if (nodeInitialized.UpdateAssistant("CA", 1d) < 1d)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationOpacityIsNotAllowed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " opacity value is not allowed in " + syncObjectSet + " object."));
			}

			// Bit 1 (Invisible) and bit 2 (Hidden) must be clear and bit 4 (Print) must be set. A
			// Text annotation also needs bit 8 (NoZoom) and bit 16 (NoRotate). For example, F 4
			// passes a Link but gives two errors for a Text annotation, while F 28 passes both.
			if (nodeInitialized[PdfNames.F] == null)
				this.sessionLength.Add(new PdfAException(PdfAError.AnnotationFKeyIsMissing, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " F key is missing in " + syncObjectSet + " object."));
			else
			{
				int flags = nodeInitialized.ListActivator("F", 0);

				if ((flags & 1) == 1)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationIsNotVisible, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " flag Invisible is set to 1 in " + syncObjectSet + " object."));

				if ((flags & 2) == 2)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationIsHidden, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " Hidden flag is set to 1 in " + syncObjectSet + " object."));

				if ((flags & 4) == 0)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationIsNotPrintable, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " Print flag is not set to 1 in " + syncObjectSet + " object."));

				if (subType == "Text")
				{
					if ((flags & 8) == 0)
						this.sessionLength.Add(new PdfAException(PdfAError.TextAnnotationCanBeZoomed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " NoZoom flag is not set to 1 in " + syncObjectSet + " object."));

					if ((flags & 16) == 0)
						this.sessionLength.Add(new PdfAException(PdfAError.TextAnnotationCanBeRotated, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " NoRotate flag is not set to 1 in " + syncObjectSet + " object."));
				}
			}

			// An array C passes only when it has three entries and a 3-component output intent
			// exists. A C value that is not an array leaves result true and passes. For example, C
			// [1 0 0] with only an N 4 intent is reported.
			if (nodeInitialized[PdfNames.C] != null)
			{
				bool result = true;

				var colorArray = nodeInitialized[PdfNames.C] as PdfCosArray;

				if (colorArray != null)
				{
					if (colorArray.Length != 3 || (colorArray.Length == 3 && !this.containerSet))
						result = false;
				}

				if (!result)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationColorIsNotRgb, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " color is not RGB in " + syncObjectSet + " object."));
			}

			// Same rule as for C, applied to the interior color IC.
			if (nodeInitialized[PdfNames.IC] != null)
			{
				bool result = true;

				var colorArray = nodeInitialized[PdfNames.IC] as PdfCosArray;

				if (colorArray != null)
				{
					if (colorArray.Length != 3 || (colorArray.Length == 3 && !this.containerSet))
						result = false;
				}

				if (!result)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationInteriorColorIsNotRgb, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " interior color is not RGB in " + syncObjectSet + " object."));
			}

			// A missing N entry or a non-dictionary N ends the method after one error, which skips
			// the rest of the appearance checks. Any key besides N is reported but does not stop
			// the checks.
			var appearance = nodeInitialized[PdfNames.AP] as PdfCosDictionary;

			if (appearance != null)
			{
				if (appearance[PdfNames.N] == null)
				{
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " Normal appearence dictionary is missing in " + syncObjectSet + " object."));
					return;
				}

				if (appearance.Count != 1)
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationAppearancesAreNotAllowed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " appearances other than Normal are not allowed in " + syncObjectSet + " object."));

				var normalAppearance = appearance[PdfNames.N] as PdfCosDictionary;

				if (normalAppearance == null)
				{
					this.sessionLength.Add(new PdfAException(PdfAError.AnnotationNormalAppearanceIsMissing, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " Normal appearence dictionary is missing in " + syncObjectSet + " object."));
					return;
				}

				// BBox is taken to mean N is itself an appearance stream; without it, N is treated
				// as a set of appearance states, and each state must be a stream.
				if (normalAppearance[PdfNames.BBox] != null)
				{
					var resources = normalAppearance[PdfNames.Resources] as PdfCosDictionary;

					// Appearance resources are checked like page resources; the flag, format and
					// label come in here as sessionLength, containerSet and syncObjectSet.
					InsertWindow(resources, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString(), sessionLength, containerSet, syncObjectSet);
				}
				else
				{
					foreach (string statusEntryName in normalAppearance.Keys)
					{
						var normalAppearanceStream = normalAppearance[statusEntryName] as PdfCosStream;

						if (normalAppearanceStream == null)
							this.sessionLength.Add(new PdfAException(PdfAError.AnnotationAppearanceIsInvalid, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " normal appearance value is neither a stream nor a dictionary containing streams in " + syncObjectSet + " object."));
						else
						{
							var resources = normalAppearanceStream[PdfNames.Resources] as PdfCosDictionary;

							InsertWindow(resources, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString(), sessionLength, containerSet, syncObjectSet);
						}
					}
				}
			}
		}

		/// <summary>
		/// The widget's own AA was already checked in ConnectDeployment, so this walks only
		/// ancestor fields through Parent. The loop ends at the first Parent that is missing or not
		/// a dictionary. A missing AP and an empty AP give the same error.
		/// </summary>
		private void NavigateForm(PdfCosDictionary nodeInitialized, int nextData, int childId, PdfAFormat sessionLength, string containerSet)
		{
			if (nodeInitialized[PdfNames.A] is PdfCosDictionary)
				this.sessionLength.Add(new PdfAException(PdfAError.FieldWidgetActionIsNotAllowed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " is field Widget containing A key in " + containerSet + " object."));

			var appearance = nodeInitialized[PdfNames.AP] as PdfCosDictionary;

			if (appearance == null || appearance.Count == 0)
				this.sessionLength.Add(new PdfAException(PdfAError.FieldWidgetAppearanceIsMissing, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " field Widget appearance dictionary is missing in " + containerSet + " object."));

			var parent = nodeInitialized[PdfNames.Parent] as PdfCosDictionary;

			while (parent != null)
			{
				if (parent[PdfNames.AA] is PdfCosDictionary)
					this.sessionLength.Add(new PdfAException(PdfAError.FieldAdditionalActionsAreNotAllowed, "Page object " + nextData.ToString() + " / Annotations array / annotation " + childId.ToString() + " is field containing additional action within hierarchy in " + containerSet + " object."));

				parent = parent[PdfNames.Parent] as PdfCosDictionary;
			}
		}

		/// <summary>
		/// Each resource category has its own check; XObjects and tiling patterns can lead back
		/// here for nested resources. Fonts get the flag and label, ExtGState the format and label,
		/// color spaces only the label, and shadings only the path.
		/// </summary>
		private void InsertWindow(PdfCosDictionary nodeInitialized, string nextData, bool childId, PdfAFormat sessionLength, string containerSet)
		{
			if (nodeInitialized == null)
				return;

			var xObject = nodeInitialized[PdfNames.XObject] as PdfCosDictionary;

			if (xObject != null)
				ViewTreeNode(xObject, nextData, childId, sessionLength, containerSet);

			var font = nodeInitialized[PdfNames.Font] as PdfCosDictionary;

			if (font != null)
				SortContext(font, nextData, childId, containerSet);

			var extGState = nodeInitialized[PdfNames.ExtGState] as PdfCosDictionary;

			if (extGState != null)
				OpenPath(extGState, nextData, sessionLength, containerSet);

			var colorSpace = nodeInitialized[PdfNames.ColorSpace] as PdfCosDictionary;

			if (colorSpace != null)
				ReplaceStub(colorSpace, nextData, containerSet);

			var pattern = nodeInitialized[PdfNames.Pattern] as PdfCosDictionary;

			if (pattern != null)
				DetachActivator(pattern, nextData, childId, sessionLength, containerSet);

			var shadding = nodeInitialized[PdfNames.Shading] as PdfCosDictionary;

			if (shadding != null)
				AttachIcon(shadding, nextData);
		}

		/// <summary>
		/// Each XObject is marked after its own checks and before recursing into its resources, so
		/// a form that refers to itself stops at the second visit.
		/// </summary>
		private void ViewTreeNode(PdfCosDictionary nodeInitialized, string nextData, bool childId, PdfAFormat sessionLength, string containerSet)
		{
			foreach (string xObjectName in nodeInitialized.Keys)
			{
				var xObject = nodeInitialized[xObjectName] as PdfCosStream;

				if (!this.nodeInitialized.ContainsKey(xObject))
				{
					// Soft-mask and transparency-group checks on XObjects apply only to PdfA1b.
					if (sessionLength == PdfAFormat.PdfA1b)
						CopyPartition(xObject, nextData + " / " + xObjectName, containerSet);

					string subType = xObject.ReplaceContext("Subtype", "");

					if (subType == "Image")
						DisposeServer(xObject, nextData + " / " + xObjectName, containerSet);

					if (subType == "Form")
						HideTextFile(xObject, nextData + " / " + xObjectName, containerSet);

					if (subType == "PS")
						this.sessionLength.Add(new PdfAException(PdfAError.PostScriptFormXObjectIsNotAllowed, nextData + " / " + xObjectName + " PostScript form XObject is used in " + containerSet + " object."));

					this.nodeInitialized[xObject] = true;

					var resources = xObject[PdfNames.Resources] as PdfCosDictionary;

					// Nested resources keep the parent's path prefix; it is not extended by this
					// XObject's name.
					if (resources != null)
						InsertWindow(resources, nextData, childId, sessionLength, containerSet);
				}
			}
		}

		/// <summary>
		/// SMask defaults to "/None", so an absent entry passes and any other value is reported; a
		/// Transparency group is reported as well.
		/// </summary>
		private void CopyPartition(PdfCosStream nodeInitialized, string nextData, string childId)
		{
			if (nodeInitialized.ReplaceContext("SMask", "/None") != "/None")
				sessionLength.Add(new PdfAException(PdfAError.XObjectSoftMaskIsNotAllowed, nextData + " is containing SMask entry in " + childId + " object."));

			var group = nodeInitialized[PdfNames.Group] as PdfCosDictionary;

			if (group != null)
			{
				if (group.ReplaceContext("S", "") == "Transparency")
					sessionLength.Add(new PdfAException(PdfAError.XObjectTransparencyGroupIsNotAllowed, nextData + " / Group / S has transparency value. Transparency group is not allowed in XObject object in " + childId + " object."));
			}
		}

		/// <summary>
		/// Alternates and OPI are reported when present with any value; Interpolate only when true.
		/// </summary>
		private void DisposeServer(PdfCosStream nodeInitialized, string nextData, string childId)
		{
			if (nodeInitialized[PdfNames.Alternates] != null)
				sessionLength.Add(new PdfAException(PdfAError.ImageAlternatesKeyIsNotAllowed, nextData + " containing Image entry for Alternates in " + childId + " object."));

			if (nodeInitialized[PdfNames.OPI] != null)
				sessionLength.Add(new PdfAException(PdfAError.ImageOPIKeyIsNotAllowed, nextData + " containing Image entry for OPI in " + childId + " object."));

			if (nodeInitialized.ResolveAssistant("Interpolate", false))
				sessionLength.Add(new PdfAException(PdfAError.ImageInterpolateKeyIsNotAllowed, nextData + " containing Interpolate is set to true in " + childId + " object."));

			// Intent defaults to RelativeColorimetric when absent; the nested tests report any
			// value outside the four standard rendering intents.
			string intent = nodeInitialized.ReplaceContext("Intent", "/RelativeColorimetric");

			if (intent != "/RelativeColorimetric")
			{
				if (intent != "/AbsoluteColorimetric")
				{
					if (intent != "/Perceptual")
					{
						if (intent != "/Saturation")
							sessionLength.Add(new PdfAException(PdfAError.ImageRenderingIntentIsNotAllowed, nextData + " Image rendering intent not allowed in " + childId + " object."));
					}
				}
			}
		}

		/// <summary>
		/// Each forbidden key on a form XObject gives its own error when present, whatever its
		/// value.
		/// </summary>
		private void HideTextFile(PdfCosStream nodeInitialized, string nextData, string childId)
		{
			if (nodeInitialized[PdfNames.OPI] != null)
				sessionLength.Add(new PdfAException(PdfAError.XObjectOPIKeyIsNotAllowed, nextData + " containing XObject entry for OPI in " + childId + " object."));

			if (nodeInitialized[PdfNames.Subtype2] != null)
				sessionLength.Add(new PdfAException(PdfAError.XObjectSubtype2KeyIsNotAllowed, nextData + " containing XObject Subtype2 entry and PS XObject in " + childId + " object."));

			if (nodeInitialized[PdfNames.PS] != null)
				sessionLength.Add(new PdfAException(PdfAError.XObjectPSKeyIsNotAllowed, nextData + " containing XObject PS entry and PS XObject in " + childId + " object."));

			if (nodeInitialized[PdfNames.Ref] != null)
				sessionLength.Add(new PdfAException(PdfAError.XObjectRefKeyIsNotAllowed, nextData + " containing XObject Ref entry in " + childId + " object."));	
		}

		/// <summary>
		/// Each named font in the Font resource goes to ReduceOutline with its path extended by the
		/// font name.
		/// </summary>
		private void SortContext(PdfCosDictionary nodeInitialized, string nextData, bool childId, string sessionLength)
		{
			foreach (string fontName in nodeInitialized.Keys)
			{
				var font = nodeInitialized[fontName] as PdfCosDictionary;

				ReduceOutline(font, nextData + " / " + fontName, childId, sessionLength);
			}
		}

		/// <summary>
		/// When the font has no descriptor, the first descendant font is used, and nodeInitialized
		/// is reassigned to it, so the subtype tested is the descendant's. For example, a Type0
		/// font whose descendant is CIDFontType2 with a FontFile2 stream passes. No descriptor at
		/// all counts as a standard font and ends the checks.
		/// </summary>
		private void ReduceOutline(PdfCosDictionary nodeInitialized, string nextData, bool childId, string sessionLength)
		{
			var descriptor = nodeInitialized[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (descriptor == null)
			{
				var descendantFonts = nodeInitialized[PdfNames.DescendantFonts] as PdfCosArray;

				if (descendantFonts != null)
				{
					nodeInitialized = descendantFonts[0] as PdfCosDictionary;

					if (nodeInitialized != null)
						descriptor = nodeInitialized[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
			}

			if (descriptor == null)
			{
				this.sessionLength.Add(new PdfAException(PdfAError.StandardPdfFontIsNotAllowed, nextData + " font values are pointing to standard PDF font in " + sessionLength + " object."));
				return;
			}

			bool type1embedded = descriptor[PdfNames.FontFile] is PdfCosStream;
			bool ttf = descriptor[PdfNames.FontFile2] is PdfCosStream;
			bool type2embedded = descriptor[PdfNames.FontFile3] is PdfCosStream;

			string subType = nodeInitialized.ReplaceContext("Subtype", "");

			// A Type1 font counts as embedded with either a FontFile or a FontFile3 stream.
			if (subType == "/Type1" && !type2embedded && !type1embedded)
				this.sessionLength.Add(new PdfAException(PdfAError.Type1FontIsNotEmbedded, nextData + " is Type1 font and is not embedded in " + sessionLength + " object."));

			// This check runs only when the flag parameter is true; Save always passes true.
			if ((subType == "/TrueType" || subType == "/Type0" || subType == "/CIDFontType2") && !ttf && childId)
				this.sessionLength.Add(new PdfAException(PdfAError.TrueTypeFontIsNotEmbedded, nextData + " is TrueType font and is not embedded in " + sessionLength + " object."));

			if ((subType == "/Type0" || subType == "/CIDFontType0") && !type2embedded)
				this.sessionLength.Add(new PdfAException(PdfAError.Type0FontIsNotEmbedded, nextData + " is Type0 font and is not embedded in " + sessionLength + " object."));
		}

		/// <summary>
		/// Each named graphics state in the ExtGState resource goes to RemoveCommand with its path
		/// extended by its name.
		/// </summary>
		private void OpenPath(PdfCosDictionary nodeInitialized, string nextData, PdfAFormat childId, string sessionLength)
		{
			foreach (string extGStateName in nodeInitialized.Keys)
			{
				var extGState = nodeInitialized[extGStateName] as PdfCosDictionary;

				RemoveCommand(extGState, nextData + " / " + extGStateName, childId, sessionLength);
			}
		}

		/// <summary>
		/// TR must be absent, TR2 must be absent or /Default, and RI must be a standard rendering
		/// intent or absent.
		/// </summary>
		private void RemoveCommand(PdfCosDictionary nodeInitialized, string nextData, PdfAFormat childId, string sessionLength)
		{
			if (nodeInitialized[PdfNames.TR] != null)
				this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateTRKeyIsNotAllowed, nextData + " containing extended graphic state TR entry in " + sessionLength + " object."));

			if (nodeInitialized.ReplaceContext("TR2", "/Default") != "/Default")
				this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateTR2KeyIsNotAllowed, nextData + " containing extended graphic state TR2 entry in " + sessionLength + " object."));
			
			string intent = nodeInitialized.ReplaceContext("RI", "/RelativeColorimetric");

			if (intent != "/RelativeColorimetric")
			{
				if (intent != "/AbsoluteColorimetric")
				{
					if (intent != "/Perceptual")
					{
						if (intent != "/Saturation")
							this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateRenderingIntentIsNotAllowed, nextData + " containing extended graphic state RI rendering intent entry " + intent + " not allowed in " + sessionLength + " object."));
					}
				}
			}

			// For PdfA1b, CA and ca are reported whenever present, so even an explicit 1.0 is
			// reported, unlike the annotation CA check, which only reports values below 1.
			if (childId == PdfAFormat.PdfA1b)
			{
				if (nodeInitialized.ReplaceContext("SMask", "/None") != "/None")
					this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateSoftMaskIsNotAllowed, nextData + " containing extended graphic state SMask entry in " + sessionLength + " object."));

				string blendMode = nodeInitialized.ReplaceContext("BM", "/Normal");

				if (blendMode != "/Normal" && blendMode != "/Compatible")
					this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateBlendModeIsNotAllowed, nextData + " extended graphic state containing BM blend mode entry in " + blendMode + " not allowed in " + sessionLength + " object."));

				if (nodeInitialized[PdfNames.CA] != null)
					this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, nextData + " containing extended graphic state CA alpha channel entry in " + sessionLength + " object."));

				if (nodeInitialized[PdfNames.ca] != null)
					this.sessionLength.Add(new PdfAException(PdfAError.ExtendedGraphicStateAlphaChannelIsNotAllowed, nextData + " containing extended graphic state ca alpha channel entry in " + sessionLength + " object."));
			}
		}

		/// <summary>
		/// Only color space entries stored as arrays are examined, since ReduceWindow gives null
		/// for other values. For ICCBased and Separation, the name in the third element marks RGB
		/// or CMYK use. The result is checked against the output-intent flags.
		/// </summary>
		private void ReplaceStub(PdfCosDictionary nodeInitialized, string nextData, string childId)
		{
			bool gray = false;
			bool rgb = false;
			bool cmyk = false;

			foreach (string colorSpaceName in nodeInitialized.Keys)
			{
				var colorSpace = nodeInitialized.ReduceWindow(colorSpaceName, null);

				if (colorSpace != null)
				{
					var name = colorSpace[0] as PdfCosName;

					if (name != null)
					{
						if (name.Value == "ICCBased")
						{
							var illuminant = colorSpace[2] as PdfCosName;

							if (illuminant != null)
							{
								if (illuminant.Value == "DeviceRGB")
									rgb = true;

								if (illuminant.Value == "DeviceCMYK")
									cmyk = true;
							}
						}

						if (name.Value == "Separation")
						{
							var sep = colorSpace[2] as PdfCosName;

							if (sep != null)
							{
								if (sep.Value == "DeviceRGB")
									rgb = true;

								if (sep.Value == "DeviceCMYK")
									cmyk = true;
							}
						}
					}
				}
			}

			// Mixing RGB and CMYK alternates across this resource dictionary is reported whatever
			// the output intents are.
			if (rgb && cmyk)
				sessionLength.Add(new PdfAException(PdfAError.RgbCmykMixIsNotAllowed, nextData + " color space RGB and CMYK alternates in ICCBased color space conversion method in " + childId + " object."));

			// RGB use needs a 3-component output intent.
			if ((gray || rgb) && !containerSet)
				sessionLength.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, nextData + " color space RGB or G profile does not match document output profile."));

			// CMYK use needs a 4-component output intent.
			if ((gray || cmyk) && !syncObjectSet)
				sessionLength.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, nextData + " color space CMYK profile does not match document output profile."));
		}

		/// <summary>
		/// PatternType defaults to 1 when absent. Tiling patterns recurse into their resources.
		/// Shading patterns have their one graphics state checked directly through RemoveCommand
		/// and their shading color space checked through EnableForm.
		/// </summary>
		private void DetachActivator(PdfCosDictionary nodeInitialized, string nextData, bool childId, PdfAFormat sessionLength, string containerSet)
		{
			foreach (string patternResourceName in nodeInitialized.Keys)
			{
				// The resource key is matched to a PdfNames name before the lookup.
				var name = PdfNames.GetMatchingName(patternResourceName);

				var pattern = nodeInitialized[name] as PdfCosDictionary;

				int type = pattern.ListActivator("PatternType", 1);

				switch (type)
				{
					case 1:

						var resources = pattern[PdfNames.Resources] as PdfCosDictionary;

						if (resources != null)
							InsertWindow(resources, nextData + " / " + patternResourceName + " / Resources", childId, sessionLength, containerSet);

						break;

					case 2:

						var extGState = pattern[PdfNames.ExtGState] as PdfCosDictionary;

						if (extGState != null)
							RemoveCommand(extGState, nextData + " / " + patternResourceName, sessionLength, containerSet);

						var shadding = pattern[PdfNames.Shading] as PdfCosDictionary;

						if (shadding != null)
							EnableForm(shadding, nextData + " / " + patternResourceName);
						break;

					default:
						// Pattern types other than 1 and 2 are skipped; in this switch continue
						// has the same effect as break.
						continue;
				}
			}
		}

		/// <summary>
		/// Each named shading in the Shading resource goes to EnableForm with its path extended by
		/// its name.
		/// </summary>
		private void AttachIcon(PdfCosDictionary nodeInitialized, string nextData)
		{
			foreach (string shaddingName in nodeInitialized.Keys)
			{
				var shadding = nodeInitialized[shaddingName] as PdfCosDictionary;

				EnableForm(shadding, nextData + " / " + shaddingName);
			}
		}

		/// <summary>
		/// The color space is read as a string with an empty default, so an absent entry, or any
		/// value other than the tested names, passes unchecked. DeviceRGB or CalRGB needs a
		/// 3-component output intent.
		/// </summary>
		private void EnableForm(PdfCosDictionary nodeInitialized, string nextData)
		{
			string shaddingColorSpace = nodeInitialized.GetKeyValueAsString(PdfNames.ColorSpace, "");

			if (shaddingColorSpace == "/DeviceRGB" || shaddingColorSpace == "/CalRGB")
			{
				if (!containerSet)
				{
					sessionLength.Add(new PdfAException(PdfAError.RgbOutputProfileDoesNotMatchDocumentContent, nextData + " pattern color space RGB profile is not set to output intent profile."));
				}
			}

			// Only a shading named DeviceCMYK gets this check, and it requires a CMYK
			// output profile.
			if (shaddingColorSpace == "/DeviceCMYK")
			{
				if (!syncObjectSet)
				{
					sessionLength.Add(new PdfAException(PdfAError.CmykOutputProfileDoesNotMatchDocumentContent, nextData + " pattern color space CMYK profile is not set to output intent profile."));
				}
			}
		}

		/// <summary>
		/// Returns true for the six action types this formatter reports, for both the catalog
		/// OpenAction and annotation actions. Matching is exact and case-sensitive, so an empty
		/// string returns false.
		/// </summary>
		private bool ProcessNetwork(string nodeInitialized)
		{
			if (nodeInitialized == "/GoTo")
				return true;

			if (nodeInitialized == "/GoTo3DView")
				return true;

			if (nodeInitialized == "/GoToE")
				return true;

			if (nodeInitialized == "/GoToR")
				return true;

			if (nodeInitialized == "/Launch")
				return true;

			if (nodeInitialized == "/URI")
				return true;

			return false;
		}
	}
}
