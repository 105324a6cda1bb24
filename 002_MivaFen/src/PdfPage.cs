using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.NetCore;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Spatial;

namespace MivaFen
{
	/// <summary>A page is a basic unit of PDF file used when displaying or printing documents.</summary>
	public class PdfPage : PdfContentStreamContainer
	{
		/// <summary>Internal state flag of the page.</summary>
		private bool internalFlag;

		/// <summary>Represents the page's parent document.</summary>
		private PdfFixedDocument document;

		/// <summary>Represents the page annotations.</summary>
		private PdfAnnotationCollection annotations;

		/// <summary>Represents the page interactive form fields.</summary>
		private PdfFieldCollection fields;

		/// <summary>Represents page graphics.</summary>
		private PdfPageGraphics graphics;

		/// <summary>Represents the page graphics placed under the existing page content.</summary>
		private PdfPageGraphics backgroundGraphics;

		/// <summary>Represents the page graphics placed over the existing page content.</summary>
		private PdfPageGraphics foregroundGraphics;

		/// <summary>Represents the media box of the page.</summary>
		private PdfStandardRectangle mediaBox;

		/// <summary>Represents the crop box of the page.</summary>
		private PdfStandardRectangle cropBox;

		/// <summary>Represents the art box of the page.</summary>
		private PdfStandardRectangle artBox;

		/// <summary>Represents the trim box of the page.</summary>
		private PdfStandardRectangle trimBox;

		/// <summary>Represents the bleed box of the page.</summary>
		private PdfStandardRectangle bleedBox;

		/// <summary>Represents viewport collection of the page.</summary>
		private PdfViewportCollection viewports;

		/// <summary>Represents group collection of the page.</summary>
		private PdfOptionalContentGroupCollection optionalContentGroups;

		/// <summary>Creates a page from an existing COS dictionary.</summary>
		internal PdfPage(PdfCosDictionaryContainer pageDictionary, int graphicsFlags, bool loadAnnotations, bool loadFields) : base(pageDictionary)
		{
			ReadPageProperties(ContentStreamContainer);

			// Only positive flags build graphics layers: 1 is over, 2 is under, and 3 is both.
			if (graphicsFlags > 0)
			{
				BuildGraphics(graphicsFlags);
			}

			if (loadAnnotations)
			{
				annotations = new PdfAnnotationCollection(this);
			}

			if (loadFields)
			{
				// Fields are created without a form and tied to this page.
				fields               = new PdfFieldCollection(null);
				fields.OwnerPage = this;
			}

			var candidate = pageDictionary[PdfNames.VP] as PdfCosArray;

			if (candidate != null)
			{
				viewports = new PdfViewportCollection(candidate);
			}

			optionalContentGroups = new PdfOptionalContentGroupCollection();
		}

		/// <summary>Creates an new <see cref="PdfPage" />.</summary>
		public PdfPage() : base(new PdfCosDictionaryContainer())
		{
			// A new page starts with a foreground graphics layer whose three streams make up all
			// of the page content, and with a 612 x 792 media box.
			foregroundGraphics                    = new PdfPageGraphics(this);
			ContentStreamContainer[PdfNames.Type] = PdfNames.Page;
			ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();
			var contentsArray = new PdfCosArray();
			ContentStreamContainer[PdfNames.Contents] = contentsArray;
			// The three streams are added in this order, the same order used for the layers of a
			// loaded page.
			contentsArray.Add(foregroundGraphics.HeaderStream);
			contentsArray.Add(foregroundGraphics.ContentStream);
			contentsArray.Add(foregroundGraphics.FooterStream);
			MediaBox = new PdfStandardRectangle(0, 0, 612, 792);
			foregroundGraphics.UpdateHeader(CropBox ?? MediaBox);
			graphics             = foregroundGraphics;
			annotations          = new PdfAnnotationCollection(this);
			fields               = new PdfFieldCollection(null);
			fields.OwnerPage = this;
			optionalContentGroups = new PdfOptionalContentGroupCollection();
		}

		internal bool ProcessRegistry { get { return internalFlag; } set { internalFlag = value; } }

		/// <summary>Reads the page boxes and the page rotation.</summary>
		/// <param name="pageDictionary">COS object container that represents the page.</param>
		private void ReadPageProperties(PdfCosDictionaryContainer pageDictionary)
		{
			var candidate = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

			if (candidate != null)
			{
				// Any Type entry on the resources dictionary is removed when the page is read.
				candidate[PdfNames.Type] = null;
			}

			var arrayCandidate = PageHelper.GetInheritedValue(pageDictionary, PdfNames.MediaBox) as PdfCosArray;

			if (arrayCandidate != null)
			{
				if (arrayCandidate.Length == 4)
				{
					mediaBox = new PdfStandardRectangle(arrayCandidate);
				}
				else
				{
					// Only MediaBox and CropBox reject a wrong element count; the art, trim and
					// bleed boxes are skipped without error when they do not have four elements.
					throw new PdfInvalidDataException("Invalid page definition. MediaBox array has not 4 elements.");
				}
			}
			else
			{
				// The property setter is used here instead of the field, so the default 612 x 792
				// box is also written into the page dictionary.
				MediaBox = new PdfStandardRectangle(0, 0, 612, 792);
			}

			arrayCandidate = PageHelper.GetInheritedValue(pageDictionary, PdfNames.CropBox) as PdfCosArray;

			if (arrayCandidate != null)
			{
				if (arrayCandidate.Length == 4)
				{
					cropBox = new PdfStandardRectangle(arrayCandidate);

					// The crop box is clamped into the media box edge by edge. For example, media
					// 0,0,612,792 and crop -10,0,700,800 become 0,0,612,792.
					if (cropBox.LLX < mediaBox.LLX)
					{
						cropBox.LLX = mediaBox.LLX;
					}

					if (cropBox.LLY < mediaBox.LLY)
					{
						cropBox.LLY = mediaBox.LLY;
					}

					if (cropBox.URX > mediaBox.URX)
					{
						cropBox.URX = mediaBox.URX;
					}

					if (cropBox.URY > mediaBox.URY)
					{
						cropBox.URY = mediaBox.URY;
					}
				}
				else
				{
					throw new PdfInvalidDataException("Invalid page definition. CropBox array has not 4 elements.");
				}
			}

			arrayCandidate = PageHelper.GetInheritedValue(pageDictionary, PdfNames.ArtBox) as PdfCosArray;

			if (arrayCandidate != null)
			{
				if (arrayCandidate.Length == 4)
				{
					artBox = new PdfStandardRectangle(arrayCandidate);
				}
			}

			arrayCandidate = PageHelper.GetInheritedValue(pageDictionary, PdfNames.TrimBox) as PdfCosArray;

			if (arrayCandidate != null)
			{
				if (arrayCandidate.Length == 4)
				{
					trimBox = new PdfStandardRectangle(arrayCandidate);
				}
			}

			arrayCandidate = PageHelper.GetInheritedValue(pageDictionary, PdfNames.BleedBox) as PdfCosArray;

			if (arrayCandidate != null)
			{
				if (arrayCandidate.Length == 4)
				{
					bleedBox = new PdfStandardRectangle(arrayCandidate);
				}
			}

			var numberCandidate = PageHelper.GetInheritedValue(pageDictionary, PdfNames.Rotate) as PdfCosNumber;

			if (numberCandidate != null)
			{
				var rotate = (int)numberCandidate.Value;
				// Folding into 0..359 first lets -90 and 450 pass the switch as 270 and 90; only
				// values that stay off the quarter turns reach the default.
				rotate %= 360;

				if (rotate < 0)
				{
					rotate += 360;
				}

				switch (rotate)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						break;
					default:
						// An out-of-range rotation read from the file, such as 45, is rewritten to
						// 0 here, so later getters see an upright page instead of the stored
						// value.
						Rotation = 0;
						break;
				}
			}
		}

		/// <summary>Loads the optional content groups referenced by the page resources.</summary>
		/// <param name="optionalContentProperties">Optional content properties dictionary of the document.</param>
		internal void LoadOptionalContentGroups(PdfCosDictionary optionalContentProperties)
		{
			PdfCosArray onArray     = null;
			PdfCosArray offArray    = null;
			PdfCosArray lockedArray = null;

			if (optionalContentProperties != null)
			{
				var defaultConfig = optionalContentProperties[PdfNames.D] as PdfCosDictionary;

				if (defaultConfig != null)
				{
					onArray     = defaultConfig[PdfNames.ON] as PdfCosArray;
					offArray    = defaultConfig[PdfNames.OFF] as PdfCosArray;
					lockedArray = defaultConfig[PdfNames.Locked] as PdfCosArray;
				}
			}

			var resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				var properties = resources[PdfNames.Properties] as PdfCosDictionary;

				if (properties != null)
				{
					// ItemInsertionAllowed stays set while the groups are being added.
					optionalContentGroups.ItemInsertionAllowed = true;

					foreach (var key in properties.Keys)
					{
						var container = properties[key] as PdfCosDictionaryContainer;

						if (container != null)
						{
							// Only entries whose Type is /OCG become groups; other property
							// dictionaries are left out.
							if (container.GetKeyValueAsString(PdfNames.Type, "") == "/OCG")
							{
								var group = new PdfOptionalContentGroup(container);
								optionalContentGroups.AddKeyedOptionalContentGroup(key, group);

								// Without an ON array every group starts On. OFF is checked after
								// ON, so a group listed in both ends up Off.
								if (onArray != null)
								{
									for (var i = 0; i < onArray.Length; i++)
									{
										var reference = onArray[i] as PdfCosIndirectReference;

										if (reference != null)
										{
											// Groups are matched by the object number read from
											// the file, so groups created in memory never match
											// these arrays.
											if (reference.ObjectNumber == container.OriginalObjectNumber)
											{
												group.DefaultState = PdfOptionalContentGroupDefaultState.On;
											}
										}
									}
								}
								else
								{
									group.DefaultState = PdfOptionalContentGroupDefaultState.On;
								}

								if (offArray != null)
								{
									for (var i = 0; i < offArray.Length; i++)
									{
										var reference = offArray[i] as PdfCosIndirectReference;

										if (reference != null)
										{
											if (reference.ObjectNumber == container.OriginalObjectNumber)
											{
												group.DefaultState = PdfOptionalContentGroupDefaultState.Off;
											}
										}
									}
								}

								if (lockedArray != null)
								{
									for (var i = 0; i < lockedArray.Length; i++)
									{
										var reference = lockedArray[i] as PdfCosIndirectReference;

										if (reference != null)
										{
											if (reference.ObjectNumber == container.OriginalObjectNumber)
											{
												group.Locked = true;
											}
										}
									}
								}
							}
						}
					}

					optionalContentGroups.ItemInsertionAllowed = false;
				}
			}
		}

		/// <summary>Process graphics properties of the page.</summary>
		/// <param name="graphicsFlags">'Flags' integer for build graphics.
		/// <para>1 - Graphics over the existing page content.
		/// 2 - Graphics under the existing page content.</para></param>
		internal void BuildGraphics(int graphicsFlags)
		{
			PdfCosArray contentsArray = null;

			// A missing Contents entry becomes an empty array, so the envelope pair is still
			// written even when the page had no content.
			if (ContentStreamContainer[PdfNames.Contents] == null)
			{
				contentsArray = new PdfCosArray();
				ContentStreamContainer[PdfNames.Contents] = contentsArray;
			}
			else
			{
				contentsArray = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			}

			// Contents can be an array, a single stream or an indirect reference; the last two are
			// wrapped in a new array so the envelope and graphics streams can be inserted around
			// them.
			if (contentsArray == null)
			{
				contentsArray = new PdfCosArray();
				var contentStream = ContentStreamContainer[PdfNames.Contents] as PdfCosStream;

				if (contentStream != null)
				{
					contentsArray.Add(contentStream);
				}
				else
				{
					var candidate = ContentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;

					if (candidate != null)
					{
						contentsArray.Add(candidate);
					}
				}

				ContentStreamContainer[PdfNames.Contents] = contentsArray;
			}

			// With flags 3 both objects are built, and because the foreground is assigned last it
			// becomes the current graphics.
			if ((graphicsFlags & 2) == 2)
			{
				backgroundGraphics = new PdfPageGraphics(this);
				backgroundGraphics.CurrentState.StrokeColorSpace = null;
				backgroundGraphics.CurrentState.FillColorSpace = null;
				graphics = backgroundGraphics;
			}

			if ((graphicsFlags & 1) == 1)
			{
				foregroundGraphics = new PdfPageGraphics(this);
				foregroundGraphics.CurrentState.StrokeColorSpace = null;
				foregroundGraphics.CurrentState.FillColorSpace = null;
				graphics = foregroundGraphics;
			}

			var pdfEnvelopeStart = new PdfCosStream();
			pdfEnvelopeStart["/MIVOZA.Pdf:Type"] = new PdfCosName("/PageEnvelope");
			pdfEnvelopeStart.InternalStream = new PdfBlockStream();
			ContentStreamWriter.WriteText(pdfEnvelopeStart.InternalStream, " q\n");
			// The " q" stream goes in front of every existing content stream and the " Q" stream
			// goes after them, so state left behind by the existing content is restored before the
			// foreground graphics run.
			contentsArray.Insert(0, pdfEnvelopeStart);
			var pdfEnvelopeEnd = new PdfCosStream();
			pdfEnvelopeEnd.InternalStream = new PdfBlockStream();
			ContentStreamWriter.WriteText(pdfEnvelopeEnd.InternalStream, " Q\n");
			contentsArray.Add(pdfEnvelopeEnd);

			if ((graphicsFlags & 2) == 2)
			{
				// The background streams are inserted at positions 0 to 2 after the " q" envelope
				// was placed, which leaves them ahead of the envelope and so outside the saved
				// state.
				contentsArray.Insert(0, backgroundGraphics.HeaderStream);
				contentsArray.Insert(1, backgroundGraphics.ContentStream);
				contentsArray.Insert(2, backgroundGraphics.FooterStream);
				backgroundGraphics.UpdateHeader(cropBox ?? mediaBox);
			}

			if ((graphicsFlags & 1) == 1)
			{
				// The foreground streams are appended after the " Q" envelope, so they draw on the
				// restored state on top of the existing content.
				contentsArray.Add(foregroundGraphics.HeaderStream);
				contentsArray.Add(foregroundGraphics.ContentStream);
				contentsArray.Add(foregroundGraphics.FooterStream);
				foregroundGraphics.UpdateHeader(cropBox ?? mediaBox);
			}
		}

		/// <summary>Parses annotations of the page.</summary>
		internal void LoadAnnotations()
		{
			var annotsArray = ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

			if (annotsArray == null)
			{
				var candidateIndirect = ContentStreamContainer[PdfNames.Annots] as PdfCosIndirectReference;

				if (candidateIndirect != null)
				{
					annotsArray = document.InternalFile.Reader.ReadIndirectObject(candidateIndirect, document.InternalFile.Reader.SecurityHandler, true, "") as PdfCosArray;
				}
			}

			if (annotsArray == null)
			{
				return;
			}

			for (var i = 0; i < annotsArray.Length; i++)
			{
				PdfAnnotation annotation = null;
				var candidate = annotsArray[i] as PdfCosDictionary;

				if (candidate == null)
				{
					var candidateIndirect = annotsArray[i] as PdfCosIndirectReference;

					if (candidateIndirect != null)
					{
						candidate = document.InternalFile.Reader.ReadIndirectObject(candidateIndirect, document.InternalFile.Reader.SecurityHandler, true, "") as PdfCosDictionary;
					}
				}

				if (candidate != null)
				{
					// Each annotation gets its P entry pointed at this page dictionary before it
					// is wrapped.
					candidate[PdfNames.P] = ContentStreamContainer;
					var subtype = candidate.GetKeyValueAsString(PdfNames.Subtype, "");

					// An entry with no Subtype that is not typed /Annot is treated as a container:
					// its dictionary Kids are spliced in right after it, it is removed, and i is
					// stepped back so the first spliced kid is visited next.
					if (subtype == "")
					{
						if (candidate.GetKeyValueAsString(PdfNames.Type, "") != "/Annot")
						{
							var kids = candidate[PdfNames.Kids] as PdfCosArray;

							if (kids != null)
							{
								var added = 0;

								for (var j = 0; j < kids.Length; j++)
								{
									var annotationDictionary = kids[j] as PdfCosDictionary;

									if (annotationDictionary != null)
									{
										// The i + added + 1 offset keeps the kids in their
										// original order after the container.
										annotsArray.Insert(i + added + 1, annotationDictionary);
										added++;
									}
								}
							}

							annotsArray.RemoveAt(i);
							i--;
							continue;
						}
					}

					if (subtype == "/Widget" && fields != null)
					{
						// Widgets already known to the field collection are reused; otherwise a
						// field is built from the widget and its first widget stands in for the
						// annotation.
						annotation = fields.FindWidget(candidate);

						if (annotation == null)
						{
							var field = FormFieldHelper.CreateField(candidate, false);

							if (field.Widgets.Count > 0)
							{
								annotation = field.Widgets[0];
							}
						}
					}

					if (annotation == null)
					{
						annotation = PdfAnnotation.CreateAnnotation(candidate);
					}

					annotations.Add(annotation);
					candidate.MayContainReferences = false;
				}
			}

			// Popup parents are resolved in a second pass only after every annotation has been
			// loaded, so a parent that appears later in the array is still found.
			for (var i = 0; i < annotations.Count; i++)
			{
				if (annotations[i].Type == PdfAnnotationType.Popup)
				{
					var annotation = annotations[i] as PdfPopupAnnotation;

					if (annotation.CosAnnotation[PdfNames.Parent] != null)
					{
						for (var j = 0; j < annotations.Count; j++)
						{
							// Parents are matched by reference to the same dictionary instance,
							// not by equal content.
							if (ReferenceEquals(annotation.CosAnnotation[PdfNames.Parent], annotations[j].CosAnnotation))
							{
								annotation.Parent = annotations[j];

								break;
							}
						}
					}
				}
			}
		}

		/// <summary>Registers fields of the page content streams to document forms.</summary>
		internal void RegisterFields(PdfCosDictionary acroForm)
		{
			// The KeepWidgetRotation flag stays set only while the widgets found on the page are added as
			// fields.
			fields.KeepWidgetRotation = true;
			for (var i = 0; i < annotations.Count; i++)
			{
				if (annotations[i].CosAnnotation.GetKeyValueAsString("/Subtype", "") == "/Widget")
				{
					var dict = FormFieldHelper.CopyWithInheritedEntries(annotations[i].CosAnnotation);
					if (dict != null)
					{
						dict[PdfNames.AcroForm] = acroForm;
						var field = FormFieldHelper.CreateField(dict, true);
						// The loaded widget annotation is replaced by the first widget of the
						// rebuilt field, so the annotation list and the field list share one
						// object.
						annotations[i] = field.Widgets[0];
						fields.Add(field);
					}
				}
			}
			fields.KeepWidgetRotation = false;
		}

		/// <summary>Draws the page field widgets into a page content stream and removes them from the page.</summary>
		internal void FlattenFields()
		{
			PdfCosStream streamToFill = null;
			var insertStream = true;

			if (ContentStreamContainer != null)
			{
				var contentsArray = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

				// A single stream or reference is wrapped in an array, as BuildGraphics does.
				if (contentsArray == null)
				{
					var contents = ContentStreamContainer[PdfNames.Contents];
					contentsArray = new PdfCosArray();

					if (contents is PdfCosStream || contents is PdfCosIndirectReference)
					{
						contentsArray.Add(contents);
					}

					ContentStreamContainer[PdfNames.Contents] = contentsArray;
				}

				for (int i = 0; i < contentsArray.Length; i++)
				{
					var candidate = contentsArray[i] as PdfCosStream;

					if (candidate != null)
					{
						// A content stream tagged with this marker is reused for flattened
						// widgets, so flattening twice does not add a second stream.
						if (candidate.GetKeyValueAsString(ReservedNames.TypeName, "") == ReservedNames.FormFieldsLayer.Value)
						{
							streamToFill = candidate;
							insertStream = false;
						}
					}
				}

				if (streamToFill == null)
				{
					streamToFill = new PdfCosStream();
					streamToFill[ReservedNames.TypeName] = ReservedNames.FormFieldsLayer;
					streamToFill.InternalStream = new PdfBlockStream();
				}

				var wrote = false;
				var index = 0;

				// The index only advances on non-widgets because removing a widget shifts the next
				// annotation into the same slot.
				while (index < annotations.Count)
				{
					var widget = annotations[index] as PdfFieldWidget;

					if (widget != null)
					{
						// Only Visible and VisibleNonPrintable widgets are drawn; every widget is removed
						// from the annotations either way.
						if (widget.Visibility == PdfFieldWidgetVisibility.Visible || widget.Visibility == PdfFieldWidgetVisibility.VisibleNonPrintable)
						{
							widget.FlattenAppearance(streamToFill.InternalStream);
							wrote = true;
						}

						annotations.Remove(widget);
					}
					else
					{
						index++;
					}
				}

				fields.Clear();

				// A new stream is added only when something was drawn into it, so a page without
				// visible widgets gets no empty stream.
				if (wrote && insertStream)
				{
					contentsArray.Add(streamToFill);
				}
			}
		}

		/// <summary>Processes the page resources and the page annotations.</summary>
		internal void PrepareForSave()
		{
			var resources = FindResources();
			
			if (resources != null)
			{
				var table = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
				PageHelper.FinalizeFonts(resources, table);
			}

			if (annotations != null)
			{
				for (var i = 0; i < annotations.Count; i++)
				{
					annotations[i].ProcessAppearanceResources();
				}
			}
		}

		/// <summary>Processes the current graphics content stream.</summary>
		internal override void ResetPdfCoordinateSystem()
		{
			// Both calls act on the middle stream of the current graphics layer.
			ContentOperatorWriter.RestoreGraphicsState(graphics.ContentStream.InternalStream);
		}

		/// <summary>Updates the current graphics content stream for the visible page area and rotation.</summary>
		internal override void RestoreVisualCoordinateSystem()
		{
			ContentOperatorWriter.SaveGraphicsState(graphics.ContentStream.InternalStream);
			var rect = cropBox ?? mediaBox;
			// The visible box and the rotation are handed over together so the content can be
			// oriented to match the page.
			ContentOperatorWriter.WritePageTransform(graphics.ContentStream.InternalStream, rect.LLX, rect.LLY, rect.URX, rect.URY, Rotation);
		}

		/// <summary>Removes image references from the XObject dictionaries of the resources, including nested resources.</summary>
		private void ReleaseImages(PdfCosDictionary resources, Dictionary<PdfCosStream, bool> visited)
		{
			var xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;

			if (xObjectDictionary != null)
			{
				foreach (var key in xObjectDictionary.Keys)
				{
					var content = xObjectDictionary[key] as PdfCosStream;

					if (content != null)
					{
						// The visited table stops the recursion when form XObjects share resources
						// or refer back to one another.
						if (!visited.ContainsKey(content))
						{
							visited[content] = true;

							if (content.GetKeyValueAsString(PdfNames.Subtype, "") == "/Image")
							{
								xObjectDictionary[key] = null;
							}

							var nestedResources = content[PdfNames.Resources] as PdfCosDictionary;

							if (nestedResources != null)
							{
								ReleaseImages(nestedResources, visited);
							}
						}
					}
				}
			}
		}

		/// <summary>Gets PDF dictionary of the page.</summary>
		public PdfCosDictionary CosDictionary { get { return contentStreamContainer; } }

		/// <summary>Gets or sets document which contains the page.</summary>
		public PdfFixedDocument Document { get { return document; } internal set { document = value; } }

		/// <summary>Gets annotations of the page.</summary>
		public PdfAnnotationCollection Annotations { get { return annotations; } }

		/// <summary>Gets interactive form fields of the page.</summary>
		public PdfFieldCollection Fields { get { return fields; } }

		/// <summary>
		/// Loads graphics content for manipulating with page graphics operations: a page loaded
		/// without graphics gets its background and foreground layers, as a new page has.
		/// </summary>
		/// <param name="enableAllOperations">Indicates whether to load all graphics operations, including inline images
		/// (this library loads the whole page content in either case).</param>
		public void LoadGraphics(bool enableAllOperations)
		{
			// Does nothing for a page without a document; once Graphics exists this is a no-op.
			if (this.Document == null)
			{
				return;
			}

			if (this.graphics == null)
			{
				this.BuildGraphics(3);
			}
		}

		/// <summary>Gets or sets graphics of the page.
		/// <para>Note: Set to null to return the page graphics to its initial state after setting a foreground or a background object.</para></summary>
		public PdfPageGraphics Graphics
		{
			get { return graphics; }
			internal set
			{
				// Setting null only has an effect while the background is current; it switches
				// back to the foreground and drops the background. Any other value is ignored.
				if (ReferenceEquals(graphics, backgroundGraphics) && value == null)
				{
					graphics           = foregroundGraphics;
					backgroundGraphics = null;
				}
			}
		}

		/// <summary>Gets or sets media rectangle of the page.</summary>
		public PdfStandardRectangle MediaBox
		{
			get { return mediaBox; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("MediaBox", "MediaBox cannot be null.");
				}

				// Assigning the same instance skips rewriting the dictionary entry; after changing
				// that instance in place, assign a new rectangle so the entry is updated.
				if (!ReferenceEquals(mediaBox, value))
				{
					mediaBox = value;
					ContentStreamContainer[PdfNames.MediaBox] = mediaBox.Array;
				}

				// The graphics follow the media box only when no crop box exists, because the crop
				// box takes priority elsewhere.
				if (cropBox == null)
				{
					if (backgroundGraphics != null)
					{
						backgroundGraphics.UpdateHeader(mediaBox);
					}

					if (foregroundGraphics != null)
					{
						foregroundGraphics.UpdateHeader(mediaBox);
					}
				}
			}
		}

		/// <summary>Gets or sets crop rectangle of the page.</summary>
		public PdfStandardRectangle CropBox
		{
			get { return cropBox; }
			set
			{
				if (value == null)
				{
					// A null crop box removes the CropBox key, and the graphics then fall back to
					// the media box.
					ContentStreamContainer.RemoveKey("/CropBox");
					cropBox = value;
				}
				else
				{
					if (!ReferenceEquals(cropBox, value))
					{
						cropBox = value;
						ContentStreamContainer[PdfNames.CropBox] = cropBox.Array;
					}
				}

				if (backgroundGraphics != null)
				{
					backgroundGraphics.UpdateHeader(cropBox ?? mediaBox);
				}

				if (foregroundGraphics != null)
				{
					foregroundGraphics.UpdateHeader(cropBox ?? mediaBox);
				}
			}
		}

		/// <summary>
		/// Gets the visible area of the page: the crop box clipped to the media box, either box
		/// alone when the other is missing. Boxes that do not overlap give a Letter-sized box at the
		/// origin.
		/// </summary>
		public PdfStandardRectangle VisibleBox
		{
			get
			{
				if (cropBox == null || mediaBox == null)
				{
					return cropBox ?? mediaBox;
				}

				double llx = Math.Max(cropBox.LLX, mediaBox.LLX);
				double lly = Math.Max(cropBox.LLY, mediaBox.LLY);
				double urx = Math.Min(cropBox.URX, mediaBox.URX);
				double ury = Math.Min(cropBox.URY, mediaBox.URY);
				if (urx <= llx || ury <= lly)
				{
					return new PdfStandardRectangle(0, 0, 612, 792);
				}
				return new PdfStandardRectangle(llx, lly, urx, ury);
			}
		}

		/// <summary>
		/// Gets or sets the user unit (scale factor) of the page; 1 when absent or negative.
		/// </summary>
		public double UserUnit
		{
			get
			{
				PdfCosNumber userUnit = PageHelper.GetInheritedValue(ContentStreamContainer, PdfNames.UserUnit) as PdfCosNumber;
				return userUnit != null && userUnit.Value >= 0 ? userUnit.Value : 1;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("UserUnit");
				}
				ContentStreamContainer[PdfNames.UserUnit] = new PdfCosNumber(value);
			}
		}

		/// <summary>Gets or sets art rectangle of the page.</summary>
		public PdfStandardRectangle ArtBox
		{
			get { return artBox; }
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveKey("/ArtBox");
					artBox = value;

					return;
				}

				if (!ReferenceEquals(artBox, value))
				{
					artBox = value;
					ContentStreamContainer[PdfNames.ArtBox] = artBox.Array;
				}
			}
		}

		/// <summary>Gets or sets trim rectangle of the page.</summary>
		public PdfStandardRectangle TrimBox
		{
			get { return trimBox; }
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveKey("/TrimBox");
					trimBox = value;

					return;
				}

				if (!ReferenceEquals(trimBox, value))
				{
					trimBox = value;
					ContentStreamContainer[PdfNames.TrimBox] = trimBox.Array;
				}
			}
		}

		/// <summary>Gets or sets bleed rectangle of the page.</summary>
		public PdfStandardRectangle BleedBox
		{
			get { return bleedBox; }
			set
			{
				if (value == null)
				{
					ContentStreamContainer.RemoveKey("/BleedBox");
					bleedBox = value;

					return;
				}

				if (!ReferenceEquals(bleedBox, value))
				{
					bleedBox = value;
					ContentStreamContainer[PdfNames.BleedBox] = bleedBox.Array;
				}
			}
		}

		/// <summary>Gets or sets width of the page in default user space units.
		/// <para>Should be between 3 and 14400.</para></summary>
		public double Width
		{
			get
			{
				// Rotation is already 0 to 359, so taking the absolute value changes nothing; at
				// 90 or 270 width and height come from the crossed sides of the box.
				var rotate = Math.Abs(Rotation);
				var rect   = CropBox;

				if (rect == null)
				{
					rect = MediaBox;
				}

				switch (rotate)
				{
					case 0:
					case 180:
						return rect.Width;
				}

				return rect.Height;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("Width");
				}

				var rotate      = Math.Abs(Rotation);
				var swapNeeded = rotate == 90 || rotate == 270;
				var rect        = CropBox;

				if (rect == null)
				{
					// Without a crop box, a copy of the media box is used so the new crop box is
					// not the same instance as the media box.
					rect = new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
				}

				if (swapNeeded)
				{
					rect.Height     = value;
					// The media box is resized in place along with the crop box. Because the
					// instance does not change, the MediaBox entry in the dictionary is not
					// rewritten.
					mediaBox.Height = value;
				}
				else
				{
					rect.Width     = value;
					mediaBox.Width = value;
				}

				// Assigning the crop box writes the CropBox key and realigns both graphics layers.
				CropBox = rect;
			}
		}

		/// <summary>Gets or sets height of the page in default user space units.
		/// <para>Should be between 3 and 14400.</para></summary>
		public double Height
		{
			get
			{
				var rotate = Math.Abs(Rotation);
				var rect   = CropBox;

				if (rect == null)
				{
					rect = MediaBox;
				}

				switch (rotate)
				{
					case 0:
					case 180:
						return rect.Height;
				}

				return rect.Width;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("Height");
				}

				var rotate      = Math.Abs(Rotation);
				var swapNeeded = rotate == 90 || rotate == 270;
				var rect        = CropBox;

				if (rect == null)
				{
					rect = new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
				}

				if (swapNeeded)
				{
					rect.Width     = value;
					mediaBox.Width = value;
				}
				else
				{
					rect.Height     = value;
					mediaBox.Height = value;
				}

				CropBox = rect;
			}
		}

		/// <summary>Gets or sets the page rotation.
		/// <para><value>0</value> - Normal.</para>
		/// <para><value>90</value> - 90 degrees clockwise.</para>
		/// <para><value>180</value> - 180 degrees clockwise.</para>
		/// <para><value>270</value> - 270 degrees clockwise.</para></summary>
		public int Rotation
		{
			get
			{
				var numberCandidate = PageHelper.GetInheritedValue(contentStreamContainer, PdfNames.Rotate) as PdfCosNumber;
				var rotate     = numberCandidate != null ? (int)numberCandidate.Value : 0;
				rotate %= 360;

				if (rotate < 0)
				{
					rotate += 360;
				}

				return rotate;
			}
			set
			{
				switch (value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						// Only a real change rewrites the Rotate entry and realigns the graphics
						// layers.
						if (Rotation != value)
						{
							ContentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(value);

							if (backgroundGraphics != null)
							{
								backgroundGraphics.UpdateHeader(cropBox ?? mediaBox);
							}

							if (foregroundGraphics != null)
							{
								foregroundGraphics.UpdateHeader(cropBox ?? mediaBox);
							}
						}

						break;
					default:
						throw new ArgumentOutOfRangeException("Rotation");
				}
			}
		}

		/// <summary>Gets or sets the collection of viewports of the page.</summary>
		public PdfViewportCollection Viewports
		{
			get { return viewports; }
			set
			{
				viewports = value;

				if (viewports != null)
				{
					// A null collection removes the VP entry.
					CosDictionary[PdfNames.VP] = viewports.CosArray;
				}
				else
				{
					CosDictionary[PdfNames.VP] = null;
				}
			}
		}

		/// <summary>Gets the optional content groups of the page.</summary>
		public PdfOptionalContentGroupCollection OptionalContentGroups { get { return optionalContentGroups; } internal set { optionalContentGroups = value; } }

		/// <summary>Gets or sets tab ordering of annotations of the page.</summary>
		public PdfPageTabOrder TabOrder
		{
			get
			{
				// A missing or unknown Tabs value is reported as Row.
				var page  = PdfPageTabOrder.Row;
				var tabs = CosDictionary.GetKeyValueAsString(PdfNames.Tabs, "");
				switch (tabs)
				{
					case "/R":
						page = PdfPageTabOrder.Row;
						break;
					case "/C":
						page = PdfPageTabOrder.Column;
						break;
					case "/S":
						page = PdfPageTabOrder.Structure;
						break;
					case "/A":
						page = PdfPageTabOrder.Annotations;
						break;
					case "/W":
						page = PdfPageTabOrder.Widgets;
						break;
				}

				return page;
			}
			set
			{
				string name = null;

				switch (value)
				{
					case PdfPageTabOrder.Row:
					case PdfPageTabOrder.Column:
					case PdfPageTabOrder.Structure:
					case PdfPageTabOrder.Annotations:
					case PdfPageTabOrder.Widgets:
						// The PDF name is the first letter of the enum name, for example Column
						// becomes /C. Any other value removes the Tabs key.
						name = "/" + value.ToString().Substring(0, 1);
						break;
				}

				CosDictionary[PdfNames.Tabs] = name != null ? new PdfCosName(name) : null;
			}
		}

		/// <summary>Sets position of the graphics contents relative to the existing page contents.</summary>
		/// <param name="graphicsPosition">Specifies when the contents of the PdfPageGraphics object will be placed relative to the existing page content.</param>
		public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition)
		{
			// Without a background layer there is nothing to switch to, so the call does nothing.
			if (backgroundGraphics != null)
			{
				if (graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent)
				{
					graphics = foregroundGraphics;
				}
				else
				{
					graphics = backgroundGraphics;
				}
			}
		}

		/// <summary>Saves the page.
		/// <para>Important: Page can be saved only during a save process. A save process must begin using PdfFixedDocument.BeginSave() method before the page is saved.</para></summary>
		public void Save()
		{
			if (document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before it can be saved.");
			}

			if (document.IncrementalUpdater == null)
			{
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the page.");
			}

			// Anything the writer has pending is flushed before this page's objects are numbered.
			if (document.IncrementalUpdater.StandardFormatter != null)
			{
				document.IncrementalUpdater.StandardFormatter.Validate(document, false);
			}

			// All objects reachable from the page are numbered consecutively starting at the
			// writer's next free number, and the range is reserved before any object is written.
			var dependecies = document.InternalFile.Catalog.CollectPageObjects(contentStreamContainer);
			var objectNumber = document.IncrementalUpdater.NextObjectNumber;

			foreach (var pair in dependecies)
			{
				objectNumber = pair.Key.AssignObjectNumber(document.IncrementalUpdater, objectNumber);
			}

			// objectNumber is the next free number after the loop, so the last number used is
			// objectNumber - 1.
			document.IncrementalUpdater.ResizeOffsets(objectNumber - 1);

			PdfCosDictionaryContainer container = null;

			foreach (var pair in dependecies)
			{
				container = pair.Key as PdfCosDictionaryContainer;
				// Dictionaries that carry the lock token are numbered but not written.
				if (container == null || container[ReservedNames.TrueTypeParser] == null)
				{
					pair.Key.Write(document.IncrementalUpdater, pair.Key.Number);
				}
			}

			document.IncrementalUpdater.NextObjectNumber = objectNumber;

			annotations        = null;
			fields             = null;
			backgroundGraphics = null;
			foregroundGraphics = null;
			var resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			var parentPageOffset = contentStreamContainer[PdfNames.Parent];
			// After writing, the page dictionary is emptied except for Parent, Resources and Type,
			// and image XObjects are removed from the resources, which frees the memory taken by
			// the written page.
			contentStreamContainer.ClearContents();
			// Parent and Resources are read before ClearContents so they can be put back after it.
			contentStreamContainer[PdfNames.Parent]    = parentPageOffset;
			contentStreamContainer[PdfNames.Resources] = resources;
			contentStreamContainer[PdfNames.Type]      = PdfNames.Page;

			if (resources != null)
			{
				var table = new Dictionary<PdfCosStream, bool>();
				ReleaseImages(resources, table);
				table.Clear();
			}
		}

		/// <summary>Saves page images.
		/// <para>Important:</para>
		/// <para> - Page images can be saved only during a save process. A save process must begin using PdfFixedDocument.BeginSave() method before the page images are saved.</para>
		/// <para> - The underlying image streams of all saved page images will also be unloaded when the save process is completed, so you need to re-load the image streams with the next save process, for example by calling PdfImage.LoadImage().</para></summary>
		public void SaveImages()
		{
			if (document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before images can be saved.");
			}

			if (document.IncrementalUpdater == null)
			{
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
			}

			var dependecies = new List<IWritableObject>();
			var resources    = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null)
			{
				var xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
	
				if (xObjectDictionary != null)
				{
					foreach (var key in xObjectDictionary.Keys)
					{
						var imageContainer = xObjectDictionary[key] as PdfCosStream;

						if (imageContainer != null)
						{
							foreach (var pair in document.InternalFile.Catalog.CollectPageObjects(imageContainer))
							{
								dependecies.Add(pair.Key);
							}
						}
					}
				}
			}

			var objectNumber = document.IncrementalUpdater.NextObjectNumber;

			for (int i = 0; i < dependecies.Count; i++)
			{
				objectNumber = dependecies[i].AssignObjectNumber(document.IncrementalUpdater, objectNumber);
			}

			document.IncrementalUpdater.ResizeOffsets(objectNumber - 1);

			for (int i = 0; i < dependecies.Count; i++)
			{
				dependecies[i].Write(document.IncrementalUpdater, dependecies[i].Number);
			}

			document.IncrementalUpdater.NextObjectNumber = objectNumber;

			// The image data is released only after every dependency has been written.
			for (int i = 0; i < dependecies.Count; i++)
			{
				var container = dependecies[i] as PdfCosStream;

				if (container != null)
				{
					container.InternalStream = null;
				}
			}
		}

		/// <summary>Saves page graphics.
		/// <para>Important:</para>
		/// <para> - Page graphics can be saved only during a save process. A save process must begin using PdfFixedDocument.BeginSave() method before the page graphics are saved.</para>
		/// <para> - The underlying graphics streams of all saved page graphics will also be unloaded when the save process is completed, so you need to re-save page graphics with the next save process.</para></summary>
		public void SaveGraphics()
		{
			if (document == null)
			{
				throw new InvalidOperationException("The page must be included in a document before images can be saved.");
			}

			if (document.IncrementalUpdater == null)
			{
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
			}

			var objectNumber  = document.IncrementalUpdater.NextObjectNumber;
			var contentsArray = contentStreamContainer[PdfNames.Contents] as PdfCosArray;

			// A single content stream is saved like a one-element array; a missing entry saves nothing.
			if (contentsArray == null)
			{
				contentsArray = new PdfCosArray();

				if (contentStreamContainer[PdfNames.Contents] is PdfCosStream)
				{
					contentsArray.Add(contentStreamContainer[PdfNames.Contents]);
				}
			}

			for (int i = 0; i < contentsArray.Length; i++)
			{
				var graphicsContainer = contentsArray[i] as PdfCosStream;

				if (graphicsContainer != null)
				{
					// Only content streams that have a Filter entry are written and unloaded here;
					// the others stay in memory.
					if (graphicsContainer[PdfNames.Filter] != null)
					{
						objectNumber = graphicsContainer.AssignObjNum(document.IncrementalUpdater, objectNumber);
					}
				}
			}

			document.IncrementalUpdater.ResizeOffsets(objectNumber - 1);

			for (int i = 0; i < contentsArray.Length; i++)
			{
				var graphicsContainer = contentsArray[i] as PdfCosStream;

				if (graphicsContainer != null)
				{
					if (graphicsContainer[PdfNames.Filter] != null)
					{
						graphicsContainer.Save(document.IncrementalUpdater, graphicsContainer.ObjectNumber);
						graphicsContainer.InternalStream = null;
					}
				}
			}

			document.IncrementalUpdater.NextObjectNumber = objectNumber;
		}

		/// <summary>Converts a visual point of the page to a standard point.</summary>
		/// <param name="point">Point in this page's visual coordinate system.</param>
		/// <returns>Returns a point in this page's standard coordinate system that differs from the specified coordinate system only by origin position and orientation, so points in this coordinate system can be used to set values, for example to MediaBox, CropBox or other rectangle properties.
		/// <para>Note: Positive orientation of the standard coordinate system is right-handed. Positive Y axis in the standard coordinate system is pointing down.</para></returns>
		public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point)
		{
			return PageHelper.ViewToUser(point, this);
		}

		/// <summary>Converts a standard point of the page to a visual point.</summary>
		/// <param name="point">Point in this page's standard coordinate system.</param>
		/// <returns>Returns a point in this page's visual coordinate system that differs from the specified coordinate system only by origin position and orientation.
		/// <para>Note: Positive orientation of the standard coordinate system is right-handed. Positive Y axis in the standard coordinate system is pointing down.</para></returns>
		public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point)
		{
			return PageHelper.UserToView(point, this);
		}

		/// <summary>Converts a visual rectangle of the page to a standard rectangle.</summary>
		/// <param name="visualRectangle">Rectangle in this page's visual coordinate system.</param>
		/// <returns>Returns a rectangle in this page's standard coordinate system that differs from the specified coordinate system only by origin position and orientation, so it can be used to set values, for example to MediaBox, CropBox or other rectangle properties.
		/// <para>Note: Positive orientation of the standard coordinate system is right-handed. Positive Y axis in the standard coordinate system is pointing down.</para></returns>
		public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle)
		{
			if (visualRectangle == null)
			{
				return null;
			}
			var pointA = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
			// Opposite corners are converted and then re-sorted with min and max, because rotation
			// can swap which corner ends up lower-left.
			var pointC = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));
			return new PdfStandardRectangle(Math.Min(pointA.X, pointC.X), Math.Min(pointA.Y, pointC.Y), Math.Max(pointA.X, pointC.X), Math.Max(pointA.Y, pointC.Y));
		}

		/// <summary>Converts a standard rectangle of the page to a visual rectangle.</summary>
		/// <param name="standardRectangle">Rectangle in page's standard coordinate system.</param>
		/// <returns>Returns a rectangle in this page's visual coordinate system that differs from the specified coordinate system only by origin position and orientation.
		/// <para>Note: Positive orientation of the standard coordinate system is right-handed. Positive Y axis in the standard coordinate system is pointing down.</para></returns>
		public PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(PdfStandardRectangle standardRectangle)
		{
			var pointA = ConvertStandardPointToVisualPoint(standardRectangle.LL);
			var pointC = ConvertStandardPointToVisualPoint(standardRectangle.UR);
			// The width and height are absolute differences, so the visual rectangle is positive
			// whatever the rotation.
			return new PdfVisualRectangle(Math.Min(pointA.X, pointC.X), Math.Min(pointA.Y, pointC.Y), Math.Abs(pointC.X - pointA.X), Math.Abs(pointC.Y - pointA.Y));
		}
	}
}
