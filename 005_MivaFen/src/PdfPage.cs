/*
 * Wraps one PDF page dictionary and keeps typed copies of its boxes, rotation, actions, metadata,
 * viewports, annotations, form fields and optional content in fields that mirror the dictionary
 * entries. A page is built over a parsed dictionary, as a blank sized page, or as a copy of
 * another page. The parsed and copy paths fill the fields through ProcessDictionary and
 * ProcessLinks. Drawing goes through up to two PdfPageGraphics streams: one placed before and one
 * after the existing /Contents streams, with Graphics exposing the current one. Property setters
 * write back into the dictionary and call NavigateForm on the graphics, so they follow the crop
 * box or media box. Save, SaveImages and SaveGraphics need Document and its SortCondition to be
 * set, and Save also drops the page's collections and graphics.
 */
using System;
using System.Collections.Generic;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Exceptions;
using MivaFen.Core.Filters;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Spatial;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
	public class PdfPage : PdfContentStreamContainer
	{

		#region Private fields
		/// <summary>
		/// Set once by WrapContent, so the opening and closing streams are added only one time per
		/// page.
		/// </summary>
		private bool contentWrapped;
		/// <summary>
		/// Owning document. It stays null until the Document setter runs, and LoadGraphics, Save,
		/// SaveImages and SaveGraphics check it first.
		/// </summary>
		private PdfFixedDocument docSet;
		private PdfXmpMetadata xmpMetadata;

		private PdfAnnotationCollection pdfAnnotationCollection;
		private PdfFieldCollection pdfFieldCollection;

		/// <summary>
		/// The graphics handed out by the Graphics property. It points at mainGraphics or
		/// previousGraphics, or is null on a parsed page before InitializeBackgroundGraphics runs.
		/// </summary>
		private PdfPageGraphics currentGraphics;
		/// <summary>
		/// Its stream is appended at the end of /Contents, so what it draws lands over the existing
		/// page content.
		/// </summary>
		private PdfPageGraphics mainGraphics;
		/// <summary>
		/// Its stream is inserted at index 0 of /Contents, so what it draws lands under the
		/// existing content. It is only created when bit 2 of the background mode is set.
		/// </summary>
		private PdfPageGraphics previousGraphics;

		/// <summary>
		/// Parsed copies of the page box arrays, which the setters write back. cropBox may be null,
		/// and then mediaBox is the box passed to the graphics, to ConnectStub and to PageSize.
		/// </summary>
		private PdfStandardRectangle mediaBox;
		private PdfStandardRectangle cropBox;
		private PdfStandardRectangle artBox;
		private PdfStandardRectangle trimBox;
		private PdfStandardRectangle bleedBox;

		private PdfViewportCollection viewports;
		private PdfOptionalContentGroupCollection optionalContentGroups;

		/// <summary>
		/// Read from the /AA dictionary by ProcessLinks and written back through
		/// SetAdditionalAction.
		/// </summary>
		private PdfAction openAction;
		private PdfAction closeAction;
		PdfGroupXObject group;
		#endregion

		#region Constructors

		/// <summary>
		/// Builds a page over an already parsed dictionary. backgroundGraphicsMode is a bit mask
		/// read by InitializeBackgroundGraphics: 1 adds the over-content stream and 2 the
		/// under-content stream. With 0, no stream is added and Graphics stays null. The annotation
		/// and field collections are created only on request; LoadAnnotations needs the first, and
		/// AttachFormFields needs both.
		/// </summary>
		internal PdfPage(PdfCosDictionaryContainer dictionary, int backgroundGraphicsMode, bool includeAnnotations, bool includeFormFields)
      : base(dictionary)
		{
			// Must run before InitializeBackgroundGraphics, which reads cropBox and mediaBox for
			// the graphics.
			ProcessDictionary(ContentStreamContainer);
			ProcessLinks();

			if (backgroundGraphicsMode > 0)
			{
				InitializeBackgroundGraphics(backgroundGraphicsMode);
			}

			if (includeAnnotations)
			{
				pdfAnnotationCollection = new PdfAnnotationCollection(this);
			}

			if (includeFormFields)
			{
				// Fields are created with a null argument and linked back to this page through
				// EditAspect.
				pdfFieldCollection = new PdfFieldCollection(null);
				pdfFieldCollection.EditAspect = this;
			}

			PdfCosStream metadata = dictionary[PdfNames.Metadata] as PdfCosStream;
			if (metadata != null)
			{
				xmpMetadata = new PdfXmpMetadata(metadata);
			}

			PdfCosArray cosVP = dictionary[PdfNames.VP] as PdfCosArray;
			if (cosVP != null)
			{
				viewports = new PdfViewportCollection(cosVP);
			}

			// Created empty here; MapNames fills it from the /Properties entry of /Resources.
			optionalContentGroups = new PdfOptionalContentGroupCollection(false);
		}

		public PdfPage()
		  : this(PdfPageSize.Letter)
		{

		}

		/// <summary>
		/// A null pageSize gives 612 by 792, the same size ProcessDictionary uses when the media
		/// box is missing.
		/// </summary>
		public PdfPage(PdfPageSize pageSize)
		  : base(new PdfCosDictionaryContainer())
		{
			// Only the over-content graphics is created, because a new page has no existing
			// content to draw under.
			mainGraphics = new PdfPageGraphics(this, false, false);

			#region Page dictionary
			ContentStreamContainer[PdfNames.Type] = PdfNames.Page;
			ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();
			PdfCosArray contents = new PdfCosArray();
			ContentStreamContainer[PdfNames.Contents] = contents;
			// The graphics stream is the new page's only content stream.
			contents.Add(mainGraphics.ReplaceFile);

			double width = 612;
			double height = 792;
			if (pageSize != null)
			{
				width = pageSize.Width;
				height = pageSize.Height;
			}
			// Going through the MediaBox setter also writes the /MediaBox entry. Since cropBox is
			// still null at this point, mainGraphics receives the media box.
			MediaBox = new PdfStandardRectangle(0, 0, width, height);
			mainGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);

			#endregion

			currentGraphics = mainGraphics;

			pdfAnnotationCollection = new PdfAnnotationCollection(this);
			pdfFieldCollection = new PdfFieldCollection(null);
			pdfFieldCollection.EditAspect = this;
			optionalContentGroups = new PdfOptionalContentGroupCollection(false);

		}

		/// <summary>
		/// Copies the source dictionary entry by entry through DisconnectSolution. It fills in
		/// /MediaBox, /CropBox and /Rotate from the source's properties when the copy lacks them.
		/// It then runs the same setup as a parsed page, with both graphics streams and both
		/// collections.
		/// </summary>
		public PdfPage(PdfPage src)
		  : base(null)
		{
			if (src == null)
			{
				throw new ArgumentNullException(SelectionResolver.NavigateProcess(13755));
			}

			// The base receives null, and the container is assigned here after src has been
			// checked.
			contentStreamContainer = new PdfCosDictionaryContainer();

			foreach (KeyValuePair<PdfCosName, PdfCosObject> pair in src.ContentStreamContainer.UpdateVector)
			{
				contentStreamContainer[pair.Key] = pair.Value.DisconnectSolution();
			}

			// Entries missing from the copied dictionary are taken from the typed values src
			// holds.
			if (contentStreamContainer[PdfNames.MediaBox] == null)
			{
				if (src.MediaBox != null)
				{
					contentStreamContainer[PdfNames.MediaBox] = src.MediaBox.NavigateProcess;
				}
			}

			if (contentStreamContainer[PdfNames.CropBox] == null)
			{
				if (src.CropBox != null)
				{
					contentStreamContainer[PdfNames.CropBox] = src.CropBox.NavigateProcess;
				}
			}

			if (contentStreamContainer[PdfNames.Rotate] == null)
			{
				// /Rotate is always written. It is 0 when src has none, because src.Rotation reads
				// a missing entry as 0.
				contentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(src.Rotation);
			}

			ProcessDictionary(ContentStreamContainer);
			ProcessLinks();
			// Mode 3 creates both graphics streams, and mainGraphics ends up current.
			InitializeBackgroundGraphics(3);

			pdfAnnotationCollection = new PdfAnnotationCollection(this);
			pdfFieldCollection = new PdfFieldCollection(null);
			pdfFieldCollection.EditAspect = this;

			PdfCosStream metadata = contentStreamContainer[PdfNames.Metadata] as PdfCosStream;
			if (metadata != null)
			{
				xmpMetadata = new PdfXmpMetadata(metadata);
			}

			PdfCosArray cosVP = contentStreamContainer[PdfNames.VP] as PdfCosArray;
			if (cosVP != null)
			{
				viewports = new PdfViewportCollection(cosVP);
			}

			optionalContentGroups = new PdfOptionalContentGroupCollection(false);

			// Fills the new annotation collection from the copied /Annots entry. It must run
			// before AttachFormFields, which walks that collection.
			LoadAnnotations(null);

			// A source page outside any document gets an empty form dictionary and empty optional
			// content properties.
			AttachFormFields(src.Document != null ? src.Document.Form.CosDictionary : new PdfCosDictionary());
			MapNames(src.Document != null && src.Document.OptionalContentProperties != null ? src.Document.OptionalContentProperties.CosOptionalContentCProperties : new PdfCosDictionary());
		}

		#endregion

		#region Internal properties
		internal bool ContentWrapped
		{
			get
			{
				return contentWrapped;
			}
			set
			{
				contentWrapped = value;
			}
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Fills the box fields from the dictionary, clamps the crop box into the media box, checks
		/// /Rotate and reads /Group. Each box is fetched through FormProvider.SplitBookmark. Media
		/// box and crop box arrays shorter than 4 raise PdfInvalidDataException. Art, trim and
		/// bleed arrays whose length is not exactly 4 are silently ignored.
		/// </summary>
		private void ProcessDictionary (PdfCosDictionaryContainer dictionary)
		{
			// Remove an incorrect /Type entry from the resources dictionary.
			PdfCosDictionary resources = dictionary[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				resources[PdfNames.Type] = null;
			}

			#region Page box(es)
			// A missing MediaBox is replaced by the default letter page size.
			PdfCosArray mediaBox = FormProvider.SplitBookmark(dictionary, PdfNames.MediaBox) as PdfCosArray;
			if (mediaBox != null)
			{
				if (mediaBox.Length >= 4)
				{
					// This assigns the field rather than the property, so the dictionary entry is
					// left as it was read.
					this.mediaBox = ParseBoxArray(mediaBox);
				}
				else
				{
					throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(12477));
				}
			}
			else
			{
				// Unlike the parsed case, this goes through the setter, so the default box is also
				// written into the dictionary.
				MediaBox = new PdfStandardRectangle(0, 0, 612, 792); // letter paper size
			}
			PdfCosArray cropBox = FormProvider.SplitBookmark(dictionary, PdfNames.CropBox) as PdfCosArray;
			if (cropBox != null)
			{
				if (cropBox.Length >= 4)
				{
					this.cropBox = ParseBoxArray(cropBox);
					// Each edge is clamped on its own. Example: a media box of 0 0 612 792 with a
					// crop box of -10 0 700 800 gives a crop box of 0 0 612 792.
					if (this.cropBox.LLX < this.mediaBox.LLX) this.cropBox.LLX = this.mediaBox.LLX;
					if (this.cropBox.LLY < this.mediaBox.LLY) this.cropBox.LLY = this.mediaBox.LLY;
					if (this.cropBox.URX > this.mediaBox.URX) this.cropBox.URX = this.mediaBox.URX;
					if (this.cropBox.URY > this.mediaBox.URY) this.cropBox.URY = this.mediaBox.URY;
				}
				else
				{
					throw new PdfInvalidDataException(SelectionResolver.NavigateProcess(12609));
				}
			}

			PdfCosArray art = FormProvider.SplitBookmark(dictionary, PdfNames.ArtBox) as PdfCosArray;
			if (art != null)
			{
				if (art.Length == 4)
				{
					// These three boxes use the rectangle's array constructor directly, without
					// ParseBoxArray's zero-size repair.
					artBox = new PdfStandardRectangle(art);
				}
			}

			PdfCosArray trim = FormProvider.SplitBookmark(dictionary, PdfNames.TrimBox) as PdfCosArray;
			if (trim != null)
			{
				if (trim.Length == 4)
				{
					trimBox = new PdfStandardRectangle(trim);
				}
			}

			PdfCosArray bleed = FormProvider.SplitBookmark(dictionary, PdfNames.BleedBox) as PdfCosArray;
			if (bleed != null)
			{
				if (bleed.Length == 4)
				{
					bleedBox = new PdfStandardRectangle(bleed);
				}
			}
			#endregion

			#region Viewport rotation
			PdfCosNumber rotationAngle = FormProvider.SplitBookmark(dictionary, PdfNames.Rotate) as PdfCosNumber;
			if (rotationAngle != null)
			{
				// The cast truncates fractions, then the angle is brought into 0-359. Example: -90
				// becomes 270 and 450 becomes 90, and both are accepted. 45 stays 45 and takes the
				// default branch.
				int angle = (int)rotationAngle.Value;
				angle %= 360;
				if (angle < 0) angle += 360;
				switch (angle)
				{
					case 0:
					case 90:
					case 180:
					case 270:
					{
						break;
					}
					default:
					{
						// The Rotation setter writes /Rotate as 0 to the dictionary, because the
						// current value differs from 0.
						Rotation = 0; //ignore invalid value
						break;
					}
				}
			}
			#endregion

			#region Transpararency group
			PdfCosDictionary group = dictionary[PdfNames.Group] as PdfCosDictionary;
			if (group != null)
			{
				// Only a dictionary-valued /Group is read, and it is always built as a
				// transparency group.
				this.group = new PdfTransparencyGroup(group);
			}

			#endregion
			}

		// A function to process media box and crop box arrays (input or output)
		private PdfStandardRectangle ParseBoxArray(PdfCosArray dataArray)
		{
			// Starts from letter size, so an array with fewer than four numbers keeps the defaults
			// for the missing ones: [10 20 300] gives 10 20 300 792. Entries that are not numbers
			// are skipped, and numbers after the fourth are ignored.
			double[] x = new double[] { 0, 0, 612, 792 }; // letter size

			int j = 0;
			for (int i = 0; i < dataArray.Length; i++)
			{
				PdfCosNumber number = dataArray[i] as PdfCosNumber;
				if (number != null)
				{
					x[j] = number.Value;
					j++;

					if (j == x.Length)
					{
						break;
					}
				}
			}
			// A box with zero width or height is widened from its lower-left corner. Example: [0 0
			// 0 0] becomes 0 0 612 792, and [50 50 50 400] becomes 50 50 662 400.
			if (System.Math.Abs(x[2] - x[0]) < 0.001)
			{
				//document contains incorrect paper size, default width is used.
				x[2] = x[0] + 612;
			}
			if (System.Math.Abs(x[3] - x[1]) < 0.001)
			{
				//document contains incorrect paper size, default height is used.
				x[3] = x[1] + 792;
			}
			return new PdfStandardRectangle(x);
		}

		/// <summary>
		/// Builds optionalContentGroups from the /Properties dictionary in the page /Resources. The
		/// ON, OFF and Locked arrays found under the D dictionary of ocProperties set each group's
		/// default state and lock. Entries are told apart by their /Type string. One looked-up
		/// value makes a single group. Another makes a set, whose /OCGs dictionaries are added to
		/// it and mapped one by one. Other entries and non-dictionary values are skipped.
		/// </summary>
		internal void MapNames(PdfCosDictionary ocProperties)
		{
			PdfCosArray onArray = null;
			PdfCosArray offArray = null;
			PdfCosArray lockedArray = null;
			if (ocProperties != null)
			{
				PdfCosDictionary defaultDictionary = ocProperties[PdfNames.D] as PdfCosDictionary;
				if (defaultDictionary != null)
				{
					onArray = defaultDictionary[PdfNames.ON] as PdfCosArray;
					offArray = defaultDictionary[PdfNames.OFF] as PdfCosArray;
					lockedArray = defaultDictionary[PdfNames.Locked] as PdfCosArray;
				}
			}

			PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				PdfCosDictionary propertiesDictionary = resources[PdfNames.Properties] as PdfCosDictionary;
				if (propertiesDictionary != null)
				{
					// ResolveServer stays true while entries are added and is reset after the
					// loop.
					optionalContentGroups.ResolveServer = true;
					foreach (string propertyName in propertiesDictionary.Keys)
					{
						PdfCosDictionaryContainer propertyDictionary = propertiesDictionary[propertyName] as PdfCosDictionaryContainer;
						if (propertyDictionary != null)
						{
							// A missing /Type reads as an empty string and matches neither branch.
							string type = propertyDictionary.GetKeyValueAsString(PdfNames.Type, "");
							if (type == SelectionResolver.NavigateProcess(12739))
							{
								PdfOptionalContentGroup optionalContentGroup = new PdfOptionalContentGroup((PdfCosDictionary)propertyDictionary);
								optionalContentGroups.DeleteAddin(propertyName, optionalContentGroup);
								MapOCG(optionalContentGroup, onArray, offArray, lockedArray);
							}
							else if (type == SelectionResolver.NavigateProcess(12748))
							{
								PdfOptionalContentSet optionalContentSet = new PdfOptionalContentSet((PdfCosDictionary)propertyDictionary);
								optionalContentGroups.DeleteAddin(propertyName, optionalContentSet);
								PdfCosArray ocgArray = propertyDictionary[PdfNames.OCGs] as PdfCosArray;
								// An OCMD without an /OCGs array adds no groups here.
								for (int i = 0; ocgArray != null && i < ocgArray.Length; i++)
								{
									PdfCosDictionary ocgDic = ocgArray[i] as PdfCosDictionary;
									if (ocgDic != null)
									{
										if (ocgDic.GetKeyValueAsString(PdfNames.Type, "") == SelectionResolver.NavigateProcess(12739))
										{
											PdfOptionalContentGroup optionalContentGroup = new PdfOptionalContentGroup(ocgDic);
											optionalContentSet.OptionalContentGroups.Add(optionalContentGroup);
											MapOCG(optionalContentGroup, onArray, offArray, lockedArray);
										}
									}
								}
								optionalContentGroups.DeleteAddin(propertyName, optionalContentSet);
							}
						}
					}
					optionalContentGroups.ResolveServer = false;
				}
			}
		}

		/// <summary>
		/// Finds the group in each array by comparing an indirect reference's object number with
		/// the group dictionary's OriginalObjectNumber. Generation numbers are not compared, and
		/// direct entries in the arrays are skipped. With no ON array, the group defaults to On.
		/// With one, a group it does not list keeps whatever DefaultState it already had. OFF is
		/// scanned after ON, so a group listed in both ends up Off.
		/// </summary>
		private void MapOCG(PdfOptionalContentGroup optionalContentGroup, PdfCosArray onArray, PdfCosArray offArray, PdfCosArray lockedArray)
		{
			PdfCosDictionaryContainer objectDictionary = optionalContentGroup.DisconnectForm as PdfCosDictionaryContainer;

			if (onArray != null)
			{
				for (int i = 0; i < onArray.Length; i++)
				{
					PdfCosIndirectReference reference = onArray[i] as PdfCosIndirectReference;
					if (reference != null)
					{
						if (reference.ObjectNumber == objectDictionary.OriginalObjectNumber)
						{
							optionalContentGroup.DefaultState = PdfOptionalContentGroupDefaultState.On;
						}
					}
				}
			}
			else
			{
				optionalContentGroup.DefaultState = PdfOptionalContentGroupDefaultState.On;
			}

			if (offArray != null)
			{
				for (int i = 0; i < offArray.Length; i++)
				{
					PdfCosIndirectReference reference = offArray[i] as PdfCosIndirectReference;
					if (reference != null)
					{
						if (reference.ObjectNumber == objectDictionary.OriginalObjectNumber)
						{
							optionalContentGroup.DefaultState = PdfOptionalContentGroupDefaultState.Off;
						}
					}
				}
			}

			if (lockedArray != null)
			{
				for (int i = 0; i < lockedArray.Length; i++)
				{
					PdfCosIndirectReference reference = lockedArray[i] as PdfCosIndirectReference;
					if (reference != null)
					{
						if (reference.ObjectNumber == objectDictionary.OriginalObjectNumber)
						{
							optionalContentGroup.Locked = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// First makes /Contents an array: it creates an empty one when the entry is missing and
		/// wraps a lone stream or reference otherwise. Then the mode bits pick the graphics. Bit 2
		/// creates previousGraphics, and bit 1 creates mainGraphics. With mode 3 both exist and
		/// mainGraphics is current, because it is assigned last. With mode 2 only, previousGraphics
		/// is current.
		/// </summary>
		internal void InitializeBackgroundGraphics(int backgroundGraphicsMode)
		{
			PdfCosArray contents = null;
			if (ContentStreamContainer[PdfNames.Contents] == null)
			{
				contents = new PdfCosArray();
				ContentStreamContainer[PdfNames.Contents] = contents;
			}
			else
			{
				contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			}
			// Reached when /Contents exists but is not an array. A value that is neither a stream
			// nor a reference is replaced by an empty array.
			if (contents == null)
			{
				// /Contents holds a single stream or reference instead of an array.
				contents = new PdfCosArray();
				PdfCosStream contentStream = ContentStreamContainer[PdfNames.Contents] as PdfCosStream;
				if (contentStream != null)
				{
					contents.Add(contentStream);
				}
				else
				{
					PdfCosIndirectReference reference = ContentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;
					if (reference != null)
					{
						contents.Add(reference);
					}
				}
				ContentStreamContainer[PdfNames.Contents] = contents;
			}

			for (int i = 0; i < contents.Length; i++)
			{
				PdfCosStream cosStream = contents[i] as PdfCosStream;
				if (cosStream != null)
				{
					// Only direct stream entries are checked for the PdfCustomNames.nextData key,
					// which is then passed to RegisterLine; indirect entries are left untouched.
					if (cosStream[PdfCustomNames.nextData] != null)
					{
						cosStream.RegisterLine(PdfCustomNames.nextData);
					}
				}
			}

			if ((backgroundGraphicsMode & 2) == 2)
			{
				previousGraphics = new PdfPageGraphics(this, true, false);
				// Color spaces are cleared on the new graphics objects. The NavigateForm calls
				// below then give them the crop box, or the media box when there is none.
				previousGraphics.BatchBuildTreeNode.StrokeColorSpace = null;
				previousGraphics.BatchBuildTreeNode.FillColorSpace = null;
				currentGraphics = previousGraphics;
			}

			if ((backgroundGraphicsMode & 1) == 1)
			{
				mainGraphics = new PdfPageGraphics(this, false, true);
				mainGraphics.BatchBuildTreeNode.StrokeColorSpace = null;
				mainGraphics.BatchBuildTreeNode.FillColorSpace = null;
				currentGraphics = mainGraphics;
			}

			// Insertion happens only after both graphics exist. With mode 3, the under-content
			// stream is first, the over-content stream is last, and the original streams lie in
			// between.
			if ((backgroundGraphicsMode & 2) == 2)
			{
				contents.Insert(0, previousGraphics.ReplaceFile);
				previousGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);
			}

			if ((backgroundGraphicsMode & 1) == 1)
			{
				contents.Add(mainGraphics.ReplaceFile);
				mainGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);
			}
		}

		/// <summary>
		/// Resolves /Annots, directly or through objects.ReduceWindow, turns each entry into a
		/// PdfAnnotation and adds it to pdfAnnotationCollection, then links popups to their
		/// parents. Entries with the looked-up subtype are first matched in pdfFieldCollection.
		/// When no match is found, a field is built and its first widget is used. Everything else
		/// goes through PdfAnnotation.SaveStub. Entries that are neither dictionaries nor
		/// resolvable references are skipped.
		/// </summary>
		internal void LoadAnnotations(ProcessCollection objects)
		{
			PdfCosArray annots = ContentStreamContainer[PdfNames.Annots] as PdfCosArray;
			if (annots == null)
			{
				PdfCosIndirectReference annotsReference = ContentStreamContainer[PdfNames.Annots] as PdfCosIndirectReference;
				if (annotsReference != null)
				{
					annots = objects.ReduceWindow(annotsReference, objects.DisconnectSolution, true, "") as PdfCosArray;
				}
			}
			if (annots == null)
			{
				return;
			}

			for (int i = 0; i < annots.Length; i++)
			{
				PdfAnnotation annotation = null;
				PdfCosDictionary annotationDictionary = annots[i] as PdfCosDictionary;
				if (annotationDictionary == null)
				{
					PdfCosIndirectReference reference = annots[i] as PdfCosIndirectReference;
					if (reference != null)
					{
						annotationDictionary = objects.ReduceWindow(reference, objects.DisconnectSolution, true, "") as PdfCosDictionary;
					}
				}
				if (annotationDictionary == null)
				{
					continue;
				}

				// With IncrementalViewLoad on, an /AP given as a reference is resolved and stored
				// back in place. The appearance dictionary is then passed to RegisterLine on
				// docSet.FreeToolbar.NavigateForm.
				if (docSet != null && docSet.OpenNetwork != null && docSet.OpenNetwork.IncrementalViewLoad)
				{
					PdfCosDictionary appearance = annotationDictionary[PdfNames.AP] as PdfCosDictionary;
					if (appearance == null)
					{
						PdfCosIndirectReference appearanceReference = annotationDictionary[PdfNames.AP] as PdfCosIndirectReference;
						if (appearanceReference != null)
						{
							appearance = docSet.FreeToolbar.NavigateForm.ReduceWindow(appearanceReference, objects.DisconnectSolution, true, "") as PdfCosDictionary;
							annotationDictionary[PdfNames.AP] = appearance;
						}
					}
					if (appearance != null)
					{
						docSet.FreeToolbar.NavigateForm.RegisterLine(appearance, false, true);
					}
				}

				// Points the annotation's /P entry at this page's dictionary.
				annotationDictionary[PdfNames.P] = ContentStreamContainer;
				string subtype = annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
				// Example: in [A, B, C], B has no subtype and /Kids [K1 K2], with i = 1. K1 and K2
				// go to indices 2 and 3, and removing B gives [A, K1, K2, C]. Then i-- makes the
				// next pass look at K1. An entry without a /Kids array is simply dropped. Entries
				// whose /Type equals the looked-up string are exempt.
				if (subtype == "" && annotationDictionary.GetKeyValueAsString(PdfNames.Type, "") != SelectionResolver.NavigateProcess(12759))
				{
					// An entry without subtype is replaced by its kids.
					PdfCosArray kids = annotationDictionary[PdfNames.Kids] as PdfCosArray;
					if (kids != null)
					{
						int inserted = 0;
						for (int j = 0; j < kids.Length; j++)
						{
							PdfCosDictionary kid = kids[j] as PdfCosDictionary;
							if (kid != null)
							{
								annots.Insert(i + inserted + 1, kid);
								inserted++;
							}
						}
					}
					annots.RemoveAt(i);
					i--;
					continue;
				}

				if (subtype == SelectionResolver.NavigateProcess(12772) && pdfFieldCollection != null)
				{
					annotation = pdfFieldCollection.BatchBuildTreeNode(annotationDictionary);
					if (annotation == null)
					{
						PdfField field = OutlineSerializer.SplitBookmark(annotationDictionary, false, true);
						// A field with no widgets leaves annotation null, so the entry falls back
						// to SaveStub below.
						if (field.Widgets.Count > 0)
						{
							annotation = field.Widgets[0];
						}
					}
				}
				if (annotation == null)
				{
					annotation = PdfAnnotation.SaveStub(annotationDictionary);
				}
				pdfAnnotationCollection.Add(annotation);
				annotationDictionary.SplitCommand = false;
			}

			// Link popup annotations to their parent annotations.
			for (int i = 0; i < pdfAnnotationCollection.Count; i++)
			{
				// Parents are matched by object identity. This only works when the popup's /Parent
				// holds the very same dictionary object that another loaded annotation uses, not
				// an equal copy or an unresolved reference. Popups with no /Parent, or with no
				// match, keep Parent unset. The scan is quadratic in the annotation count.
				if (pdfAnnotationCollection[i].Type == PdfAnnotationType.Popup)
				{
					PdfPopupAnnotation popup = pdfAnnotationCollection[i] as PdfPopupAnnotation;
					if (popup.OrderMenu[PdfNames.Parent] != null)
					{
						for (int j = 0; j < pdfAnnotationCollection.Count; j++)
						{
							if (ReferenceEquals(popup.OrderMenu[PdfNames.Parent], pdfAnnotationCollection[j].OrderMenu))
							{
								popup.Parent = pdfAnnotationCollection[j];
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only dictionary-valued action entries are read. A missing /AA or a missing entry leaves
		/// the action null.
		/// </summary>
		internal void ProcessLinks()
		{
			PdfCosDictionary dict = contentStreamContainer[PdfNames.AA] as PdfCosDictionary;
			if (dict != null)
			{
				ReadAction(dict, SelectionResolver.NavigateProcess(12787), ref openAction);
				ReadAction(dict, SelectionResolver.NavigateProcess(12792), ref closeAction);
			}
		}

		/// <summary>
		/// Passing the field by ref lets one helper fill either openAction or closeAction. The
		/// action is left unchanged when the key holds no dictionary.
		/// </summary>
		private void ReadAction(PdfCosDictionary actionsDictionary, string actionKey, ref PdfAction action)
		{
			PdfCosDictionary cosDictionary = actionsDictionary[actionKey] as PdfCosDictionary;
			if (cosDictionary != null)
			{
				action = PdfAction.CreateAction(cosDictionary);
			}
		}
		/// <summary>
		/// A non-null action stores its CosAction under actionKey, creating /AA if needed. A null
		/// action removes that key and removes /AA itself once it has no entries. Example: clearing
		/// the close action on a page whose /AA holds only that entry deletes /AA.
		/// </summary>
		internal void SetAdditionalAction(string actionKey, PdfAction action)
		{
			if (action != null)
			{
				PdfCosDictionary aaDict = contentStreamContainer[PdfNames.AA] as PdfCosDictionary;
				if (aaDict == null)
				{
					aaDict = new PdfCosDictionary();
					contentStreamContainer[PdfNames.AA] = aaDict;
				}
				aaDict[actionKey] = action.CosAction;
			}
			else
			{
				PdfCosDictionary aaDict = contentStreamContainer[PdfNames.AA] as PdfCosDictionary;
				if (aaDict != null)
				{
					aaDict[actionKey] = null;
					if (aaDict.Count == 0)
					{
						contentStreamContainer[PdfNames.AA] = null;
					}
				}
			}
		}
		/// <summary>
		/// Each annotation whose value for one looked-up key equals the looked-up subtype string is
		/// replaced by the first widget of a field that OutlineSerializer builds. That field is
		/// added to pdfFieldCollection, and its dictionary gets /AcroForm set to acroForm before it
		/// is built. Annotations for which OutlineSerializer.EditAspect returns null stay as they
		/// were. Both collections must exist.
		/// </summary>
		internal void AttachFormFields(PdfCosDictionary acroForm)
		{
			pdfFieldCollection.ResolveServer = true;
			for (int i = 0; i < pdfAnnotationCollection.Count; i++)
			{
				if (pdfAnnotationCollection[i].OrderMenu.ReplaceContext(SelectionResolver.NavigateProcess(439), "") == SelectionResolver.NavigateProcess(12772))
				{
					PdfCosDictionary cosDictionary = OutlineSerializer.EditAspect(pdfAnnotationCollection[i].OrderMenu, acroForm);
					if (cosDictionary != null)
					{
						cosDictionary[PdfNames.AcroForm] = acroForm;
						PdfField field = OutlineSerializer.SplitBookmark(cosDictionary, true, true);

						// Replacing by index keeps the widget at the annotation's old position in
						// the collection.
						pdfAnnotationCollection[i] = field.Widgets[0];
						this.pdfFieldCollection.Add(field);
					}
				}
			}

			this.pdfFieldCollection.ResolveServer = false;
		}
		/// <summary>
		/// Draws every visible field widget into one content stream, removes all widgets from the
		/// annotation collection and clears the field list. A stream already tagged with the
		/// PdfCustomNames.nextData marker is reused; otherwise a new tagged stream is started with
		/// a looked-up text. Afterwards the stream is passed through Filter.BatchBuildTreeNode,
		/// marked /FlateDecode and untagged, so a later call starts a new stream. /Contents must be
		/// an array.
		/// </summary>
		internal void FlattenFields(bool flattenOptions)
		{
			PdfCosStream dataStream = null;
			bool isNewStream = true;
			if (ContentStreamContainer != null)
			{
				PdfCosArray contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
				for (int i = 0; i < contents.Length; i++)
				{
					PdfCosStream stream = contents[i] as PdfCosStream;
					if (stream != null)
					{
						// When several streams carry the marker, the last one in the array wins.
						if (stream.GetKeyValueAsString(PdfCustomNames.nextData, "") == PdfCustomNames.syncObjectSet.Value)
						{
							dataStream = stream;
							isNewStream = false;
						}
					}
				}
				if (dataStream == null)
				{
					dataStream = new PdfCosStream();
					dataStream[PdfCustomNames.nextData] = PdfCustomNames.syncObjectSet;
					dataStream.InternalStream = new PdfBlockStream();
					NodeEditor.NavigateProcess(dataStream.InternalStream, SelectionResolver.NavigateProcess(12797));
				}
				bool hasVisibleFields = false;
				// i only moves past entries that are not widgets, because removing a widget shifts
				// the next entry into slot i. Example: for [W1, L, W2], W1 is removed, i steps
				// past L, and then W2 is removed.
				for (int i = 0; i < pdfAnnotationCollection.Count; )
				{
					PdfFieldWidget field = pdfAnnotationCollection[i] as PdfFieldWidget;
					if (field != null)
					{
						// Hidden widgets are removed without being drawn.
						if (field.Visibility == PdfFieldWidgetVisibility.Visible || field.Visibility == PdfFieldWidgetVisibility.Default)
						{
							field.DisposeTreeNode(dataStream.InternalStream, flattenOptions, true);
							hasVisibleFields = true;
						}
						pdfAnnotationCollection.Remove(field);
					}
					else
					{
						i = i + 1;
					}
				}
				pdfFieldCollection.Clear();
				// A new stream is only added when it received drawing; a reused stream is already
				// in the array.
				if (hasVisibleFields && isNewStream)
				{
					contents.Add(dataStream);
				}
				dataStream.InternalStream = Filter.BatchBuildTreeNode(dataStream.InternalStream);
				dataStream[PdfNames.Filter] = PdfNames.FlateDecode;
				dataStream[PdfCustomNames.nextData] = null;
			}
		}
		/// <summary>
		/// Passes value to FormProvider.EditAspect, together with the optional content properties
		/// from UncheckGroup and a fresh dictionary for that call. It also passes value to
		/// DetachTeltanex on each annotation.
		/// </summary>
		internal void UpdateReferences(int value)
		{
			PdfCosDictionary optionalContentPropertiesDictionary = UncheckGroup();
			if (optionalContentPropertiesDictionary != null)
			{
				Dictionary<PdfCosDictionary, PdfCosDictionary> iteratedDictionaries = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
				FormProvider.EditAspect(optionalContentPropertiesDictionary, iteratedDictionaries, value);
			}
			if (pdfAnnotationCollection != null)
			{
				for (int i = 0; i < pdfAnnotationCollection.Count; i++)
				{
					pdfAnnotationCollection[i].DetachTeltanex(value);
				}
			}
		}
		internal override void BatchBuildImage()
		{
			FileManager.InsertWindow(currentGraphics.ReplaceFile.InternalStream);
		}

		/// <summary>
		/// Hands the current graphics stream to FileManager. It then passes the crop box, or the
		/// media box when there is none, along with Rotation to FileManager.BuildFile.
		/// </summary>
		internal override void ConnectStub()
		{
			FileManager.NavigateForm(currentGraphics.ReplaceFile.InternalStream);
			PdfStandardRectangle clipBounds = cropBox != null ? cropBox : mediaBox;
			FileManager.BuildFile(currentGraphics.ReplaceFile.InternalStream,
			  clipBounds.LLX, clipBounds.LLY, clipBounds.URX, clipBounds.URY, Rotation);
		}

		/// <summary>
		/// Looks up the name in the page's optional content collection, which MapNames fills.
		/// </summary>
		internal override PdfOptionalContentBase CheckToolbar(string name)
		{
			return optionalContentGroups[name];
		}

		/// <summary>
		/// Walks the /XObject entries of resources and, recursively, the /Resources of each stream.
		/// The dictionary records streams already seen, so a stream shared by several resource
		/// dictionaries, or one that refers back to itself, is handled once and the recursion ends.
		/// Nested resources are still walked for streams whose entry gets nulled.
		/// </summary>
		private void RemoveFormTemplates(PdfCosDictionary resources, Dictionary<PdfCosStream, bool> dictionary)
		{
			PdfCosDictionary xObjectDictionary = resources[PdfNames.XObject] as PdfCosDictionary;
			if (xObjectDictionary != null)
			{
				foreach (string key in xObjectDictionary.Keys)
				{
					PdfCosStream stream = xObjectDictionary[key] as PdfCosStream;
					if (stream != null)
					{
						if (!dictionary.ContainsKey(stream))
						{
							dictionary[stream] = true;
							// Form templates are not drawn on the page itself,
							// so they are removed from the page resources.
							if (stream.GetKeyValueAsString(PdfNames.Subtype, "") == SelectionResolver.NavigateProcess(12840))
							{
								xObjectDictionary[key] = null;
							}

							PdfCosDictionary nestedResourcesDictionary = stream[PdfNames.Resources] as PdfCosDictionary;
							if (nestedResourcesDictionary != null)
							{
								RemoveFormTemplates(nestedResourcesDictionary, dictionary);
							}
						}
					}
				}
			}
		}

		#endregion
		#region Internal methods
		/// <summary>
		/// Runs once per page, guarded by contentWrapped. It makes /Contents an array if it held a
		/// single stream, inserts a new stream holding a looked-up text at index 0, and appends
		/// another whose text and box come through NodeEditor. All existing streams end up between
		/// the two. Save calls it first.
		/// </summary>
		internal void WrapContent()
		{
			if (!(contentWrapped))
			{
				contentWrapped=true;

				// Insert a stream at the start of the /Contents array.
				PdfCosArray contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
				if (contents == null)
				{
					contents = new PdfCosArray();
					PdfCosStream singleStream = contentStreamContainer[PdfNames.Contents] as PdfCosStream;
					if (singleStream != null)
					{
						contents.Add(singleStream);
					}
					// A missing /Contents also ends up as a new array that holds only the two
					// added streams.
					contentStreamContainer[PdfNames.Contents] = contents;
				}

				PdfCosStream graphicsStateStream = new PdfCosStream();
				graphicsStateStream.InternalStream = new PdfBlockStream();
				NodeEditor.NavigateProcess(graphicsStateStream.InternalStream, SelectionResolver.NavigateProcess(12853));
				contents.Insert(0, graphicsStateStream);

				// Add a closing stream with the page box clip at the end of the /Contents array.
				PdfCosStream newCropBoxStream = new PdfCosStream();
				newCropBoxStream.InternalStream = new PdfBlockStream();
				NodeEditor.NavigateProcess(newCropBoxStream.InternalStream, SelectionResolver.NavigateProcess(12860));
				// The closing stream receives the crop box, or the media box when there is none.
				NodeEditor.DeleteAddin(newCropBoxStream, cropBox != null ? cropBox : mediaBox);
				contents.Add(newCropBoxStream);
			}
		}

		#endregion

		#region Public properties
		/// <summary>
		/// Returns the dictionary object the page edits, so changes made through it are seen in the
		/// page output. The typed fields such as mediaBox are only read from it by
		/// ProcessDictionary.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return contentStreamContainer;
			}
		}

		public PdfFixedDocument Document
		{
			get { return docSet; }
			internal set { docSet = value; }
		}

		public PdfXmpMetadata XmpMetadata
		{
			get { return xmpMetadata; }
			// Null removes /Metadata; any other value writes the metadata's DisconnectPartition.
			set
			{
				xmpMetadata = value;
				if (xmpMetadata != null)
				{
					contentStreamContainer[PdfNames.Metadata] = xmpMetadata.DisconnectPartition;
				}
				else
				{
					contentStreamContainer[PdfNames.Metadata] = null;
				}
			}
		}

		public PdfAnnotationCollection Annotations
		{
			get
			{
				return pdfAnnotationCollection;
			}
		}

		public PdfFieldCollection Fields
		{
			get
			{
				return pdfFieldCollection;
			}
		}

		public PdfPageGraphics Graphics
		{
			get
			{
				return currentGraphics;
			}
			// Acts only when the under-content graphics is current and value is null: current then
			// reverts to mainGraphics, and previousGraphics is dropped. Every other assignment is
			// ignored.
			internal set
			{
				if (currentGraphics == previousGraphics)
				{
					if (value == null)
					{
						currentGraphics = mainGraphics;
						previousGraphics = null;
					}
				}
			}
		}

		public PdfPageSize PageSize
		{
			get
			{
				// Maps the crop box, or the media box when there is none, to a predefined size by
				// width and height; rotation is not applied.
				PdfStandardRectangle box = cropBox != null ? cropBox : mediaBox;
				return PdfPageSize.GetPredefinedPageSize(box.Width, box.Height);
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(12867), SelectionResolver.NavigateProcess(12878));
				}

				// The lower-left corner is kept. Example: a media box of 10 10 622 802 set to 595
				// by 842 becomes 10 10 605 852.
				if (mediaBox == null)
				{
					mediaBox = new PdfStandardRectangle(0, 0, value.Width, value.Height);
				}
				else
				{
					// media box may not start at 0,0
					mediaBox = new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.LLX + value.Width, mediaBox.LLY + value.Height);
				}
				// This writes the dictionary directly rather than using the MediaBox setter. The
				// CropBox setter below updates the graphics.
				contentStreamContainer[PdfNames.MediaBox] = mediaBox.NavigateProcess;
				// The crop box is always reset to the new media box.
				CropBox = new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
			}
		}

		/// <summary>
		/// Intersects the crop box and media box when both exist, falling back to letter size when
		/// the overlap has zero width or height. With only one box set, that box is returned as is.
		/// </summary>
		public PdfStandardRectangle VisibleBox
		{
			get
			{
				PdfStandardRectangle visibleBox = null;

				PdfStandardRectangle cropBox = this.cropBox;
				PdfStandardRectangle mediaBox = this.mediaBox;

				if (cropBox != null && mediaBox != null)
				{
					visibleBox = PdfStandardRectangle.Intersect(cropBox, mediaBox);
					if (visibleBox.Width == 0 || visibleBox.Height == 0)
					{
						visibleBox = new PdfStandardRectangle(0, 0, 612, 792); // letter paper size
					}
				}
				else if (cropBox == null)
				{
					visibleBox = mediaBox;
				}
				else
				{
					visibleBox = cropBox;
				}

				return visibleBox;
			}
		}

		public PdfStandardRectangle MediaBox
		{
			get
			{
				return mediaBox;
			}
			// Null throws ArgumentNullException. The graphics receive the new box only when no
			// crop box exists, because otherwise the crop box stays their box. An existing crop
			// box is not clamped to the new media box here.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(SelectionResolver.NavigateProcess(12941), SelectionResolver.NavigateProcess(12958));
				}
				if (mediaBox != value)
				{
					mediaBox = value;
					ContentStreamContainer[PdfNames.MediaBox] = mediaBox.NavigateProcess;
				}
				if (cropBox == null)
				{
					if (previousGraphics != null)
					{
						previousGraphics.NavigateForm(mediaBox);
					}
					if (mainGraphics != null)
					{
						mainGraphics.NavigateForm(mediaBox);
					}
				}
			}
		}

		public PdfStandardRectangle CropBox
		{
			get
			{
				return cropBox;
			}
			// Null passes the looked-up name to RegisterLine and clears the field; a different box
			// writes /CropBox. Both graphics are updated afterwards, with the media box when the
			// crop box became null. Unlike ProcessDictionary, this setter does no clamping into
			// the media box.
			set
			{
				if (value == null)
				{
					contentStreamContainer.RegisterLine(SelectionResolver.NavigateProcess(13007));
					cropBox = value;
				}
				else if (cropBox != value)
				{
					cropBox = value;
					contentStreamContainer[PdfNames.CropBox] = cropBox.NavigateProcess;
				}

				if (previousGraphics != null)
				{
					previousGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);
				}
				if (mainGraphics != null)
				{
					mainGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);
				}
			}
		}

		public PdfStandardRectangle ArtBox
		{
			get
			{
				return artBox;
			}
			// Same pattern as CropBox, but the graphics are not touched; TrimBox and BleedBox
			// follow it too.
			set
			{
				if (value == null)
				{
					contentStreamContainer.RegisterLine(SelectionResolver.NavigateProcess(13024));
					artBox = value;
				}
				else if (artBox != value)
				{
					artBox = value;
					contentStreamContainer[PdfNames.ArtBox] = artBox.NavigateProcess;
				}
			}
		}

		public PdfStandardRectangle TrimBox
		{
			get
			{
				return trimBox;
			}
			set
			{
				if (value == null)
				{
					contentStreamContainer.RegisterLine(SelectionResolver.NavigateProcess(13039));
					trimBox = value;
				}
				else if (trimBox != value)
				{
					trimBox = value;
					contentStreamContainer[PdfNames.TrimBox] = trimBox.NavigateProcess;
				}
			}
		}

		public PdfStandardRectangle BleedBox
		{
			get
			{
				return bleedBox;
			}
			set
			{
				if (value == null)
				{
					contentStreamContainer.RegisterLine(SelectionResolver.NavigateProcess(13056));
					bleedBox = value;
				}
				else if (bleedBox != value)
				{
					bleedBox = value;
					contentStreamContainer[PdfNames.BleedBox] = bleedBox.NavigateProcess;
				}
			}
		}

		/// <summary>
		/// Returns the visual width. At 0 or 180 degrees it is the crop or media box width; at 90
		/// or 270 it is the box height. Example: a 612 by 792 box rotated 90 reports Width 792.
		/// </summary>
		public double Width
		{
			get
			{
				int rotation = System.Math.Abs(Rotation);
				PdfStandardRectangle page = CropBox ?? MediaBox;
				switch (rotation)
				{
					case 0:
					case 180:
						return page.Width;
					case 90:
					case 270:
					default:
						return page.Height;
				}
			}
			// Sets the dimension seen as width. When no crop box exists, a copy of the media box
			// becomes the crop box and is written to the dictionary. The media box is changed in
			// place, and the assignment to CropBox updates the graphics. Example: at Rotation 90,
			// Width = 500 sets the Height of both boxes to 500.
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13075));
				}

				int rotation = System.Math.Abs(Rotation);
				bool swap = rotation == 90 || rotation == 270;
				PdfStandardRectangle crop = CropBox ?? new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
				if (swap)
				{
					crop.Height = value;
					mediaBox.Height = value;
				}
				else
				{
					crop.Width = value;
					mediaBox.Width = value;
				}
				CropBox = crop;
			}
		}

		public double Height
		{
			get
			{
				int rotation = System.Math.Abs(Rotation);
				PdfStandardRectangle page = CropBox ?? MediaBox;
				switch (rotation)
				{
					case 0:
					case 180:
						return page.Height;
					case 90:
					case 270:
					default:
						return page.Width;
				}
			}
			// Mirror of the Width setter: at 90 or 270 degrees, the box widths change instead of
			// their heights.
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13086));
				}

				int rotation = System.Math.Abs(Rotation);
				bool swap = rotation == 90 || rotation == 270;
				PdfStandardRectangle crop = CropBox ?? new PdfStandardRectangle(mediaBox.LLX, mediaBox.LLY, mediaBox.URX, mediaBox.URY);
				if (swap)
				{
					crop.Width = value;
					mediaBox.Width = value;
				}
				else
				{
					crop.Height = value;
					mediaBox.Height = value;
				}
				CropBox = crop;
			}
		}

		public int Rotation
		{
			// /Rotate is read fresh each time, truncated to int and brought into 0-359. Example:
			// -90 reads 270, and 720 reads 0. A missing entry reads 0.
			get
			{
				PdfCosNumber rotationValue = FormProvider.SplitBookmark(contentStreamContainer, PdfNames.Rotate) as PdfCosNumber;
				int rotation = rotationValue != null ? (int)rotationValue.Value : 0;
				rotation %= 360;
				if (rotation < 0) rotation += 360;
				return rotation;
			}
			// Only 0, 90, 180 and 270 are accepted; other values, including -90 or 360, throw. The
			// entry and the graphics change only when the value differs from the current
			// normalized value.
			set
			{
				if (value != 0 && value != 90 && value != 180 && value != 270)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13099));
				}

				if (Rotation != value)
				{
					ContentStreamContainer[PdfNames.Rotate] = new PdfCosNumber(value);

					if (previousGraphics != null)
					{
						previousGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);
					}
					if (mainGraphics != null)
					{
						mainGraphics.NavigateForm(cropBox != null ? cropBox : mediaBox);
					}
				}
			}
		}

		public double UserUnit
		{
			// Defaults to 1 when missing. A negative stored value reads as 1, while a stored 0 is
			// returned unchanged.
			get
			{
				PdfCosNumber userUnitValue = FormProvider.SplitBookmark(contentStreamContainer, PdfNames.UserUnit) as PdfCosNumber;
				double userUnit = userUnitValue != null ? userUnitValue.Value : 1.0f;
				if (userUnit < 0)
				{
					userUnit = 1f;
				}
				return userUnit;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(13116));
				}

				ContentStreamContainer[PdfNames.UserUnit] = new PdfCosNumber(value);
			}
		}

		public PdfViewportCollection Viewports
		{
			get
			{
				return viewports;
			}
			// Null removes /VP; otherwise the viewports' NavigateProcess is written.
			set
			{
				viewports = value;
				if (viewports != null)
				{
					CosDictionary[PdfNames.VP] = viewports.NavigateProcess;
				}
				else
				{
					CosDictionary[PdfNames.VP] = null;
				}
			}
		}

		/// <summary>
		/// Collection of page optional content groups.
		/// </summary>
		public PdfOptionalContentGroupCollection OptionalContentGroups
		{
			get
			{
				return optionalContentGroups;
			}
			internal set
			{
				optionalContentGroups = value;
			}
		}

		public PdfPageTabOrder TabOrder
		{
			// Compares /Tabs with looked-up names; a missing or unknown value reads as Row.
			get
			{
				PdfPageTabOrder tabOrder = PdfPageTabOrder.Row;
				string tabs = CosDictionary.GetKeyValueAsString(PdfNames.Tabs,"");
				if (tabs == SelectionResolver.NavigateProcess(13133))
				{
					tabOrder = PdfPageTabOrder.Row;
				}
				else if (tabs == SelectionResolver.NavigateProcess(12792))
				{
					tabOrder = PdfPageTabOrder.Column;
				}
				else if (tabs == SelectionResolver.NavigateProcess(496))
				{
					tabOrder = PdfPageTabOrder.Structure;
				}
				else if (tabs == SelectionResolver.NavigateProcess(13138))
				{
					tabOrder = PdfPageTabOrder.Annotations;
				}
				else if (tabs == SelectionResolver.NavigateProcess(13143))
				{
					tabOrder = PdfPageTabOrder.Widgets;
				}
				return tabOrder;
			}
			set
			{
				// Each listed value is written as a looked-up prefix plus the first letter of its
				// enum name. Example: Column gives the prefix followed by "C". An unlisted value
				// leaves tabOrder null, which removes /Tabs.
				string tabOrder = null;
				switch (value)
				{
					case PdfPageTabOrder.Row:
						tabOrder = SelectionResolver.NavigateProcess(131) + value.ToString().Substring(0, 1);
						break;
					case PdfPageTabOrder.Column:
						tabOrder = SelectionResolver.NavigateProcess(131) + value.ToString().Substring(0, 1);
						break;
					case PdfPageTabOrder.Structure:
						tabOrder = SelectionResolver.NavigateProcess(131) + value.ToString().Substring(0, 1);
						break;
					case PdfPageTabOrder.Annotations:
						tabOrder = SelectionResolver.NavigateProcess(131) + value.ToString().Substring(0, 1);
						break;
					case PdfPageTabOrder.Widgets:
						tabOrder = SelectionResolver.NavigateProcess(131) + value.ToString().Substring(0, 1);
						break;
					default:
						break;
				}
				CosDictionary[PdfNames.Tabs] = tabOrder != null ? new PdfCosName(tabOrder) : null;
			}
		}

		public PdfAction OpenAction
		{
			get
			{
				return openAction;
			}
			// Setting the field and then calling SetAdditionalAction keeps openAction and its /AA
			// entry in step; null removes the entry. CloseAction works the same way.
			set
			{
				openAction = value;
				SetAdditionalAction(SelectionResolver.NavigateProcess(12787), openAction);
			}
		}

		public PdfAction CloseAction
		{
			get
			{
				return closeAction;
			}
			set
			{
				closeAction = value;
				SetAdditionalAction(SelectionResolver.NavigateProcess(12792), closeAction);
			}
		}

		public PdfGroupXObject Group
		{
			get
			{
				return group;
			}
			// Null removes /Group.
			set
			{
				group = value;
				CosDictionary[PdfNames.Group] = group == null ? null : group.NavigateProcess;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Loads page graphics.
		/// When enableAllOperations is true, all content streams
		/// in the /Contents array are loaded as well.
		/// </summary>
		/// <param name="enableAllOperations"></param>
		public void LoadGraphics(bool enableAllOperations)
		{
			// Does nothing when the page has no document or Graphics is already set, so a second
			// call keeps the first graphics. It resolves an indirect /Contents through
			// docSet.FreeToolbar.NavigateForm.ReduceWindow with the document's SecurityHandler.
			// With enableAllOperations, each indirect array entry is resolved too.
			if (docSet==null)
			{
				return;
			}
			if (this.Graphics == null)
			{
				PdfCosIndirectReference content = ContentStreamContainer[PdfNames.Contents] as PdfCosIndirectReference;
				if (content != null)
				{
					PdfCosObject dataObject = docSet.FreeToolbar.NavigateForm.ReduceWindow(content, docSet.SecurityHandler, true, "");
					ContentStreamContainer[PdfNames.Contents] = dataObject;
				}
				PdfCosArray contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
				if (contents != null && enableAllOperations)
				{
					for (int i = 0; i < contents.Length; i++)
					{
						content = contents[i] as PdfCosIndirectReference;
						if (content != null)
						{
							contents[i] = docSet.FreeToolbar.NavigateForm.ReduceWindow(content, docSet.SecurityHandler, true, "");
						}
					}
				}
				// Runs after /Contents is resolved, so InitializeBackgroundGraphics sees the array
				// or stream rather than a reference it would wrap as it is.
				InitializeBackgroundGraphics(3);
				#region Resources given as an indirect reference
				// The resources dictionary is loaded and registered so that
				// it is found and updated in place when the page is saved.
				PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
				if (resources == null)
				{
					PdfCosIndirectReference resourcesReference = contentStreamContainer[PdfNames.Resources] as PdfCosIndirectReference;
					if (resourcesReference != null)
					{
						resources = docSet.FreeToolbar.NavigateForm.ReduceWindow(resourcesReference, docSet.SecurityHandler, true, "") as PdfCosDictionary;
						contentStreamContainer[PdfNames.Resources] = resources;
					}
				}
				if (resources != null)
				{
					// Register reference for future use:
					docSet.FreeToolbar.NavigateForm.RegisterLine(resources,false,true);
				}
				#endregion
			}
		}

		/// <summary>
		/// Retrieves fonts set by page resources.
		/// Dictionaries describing fonts may or may not contain
		/// embedded font programs.
		/// </summary>
		/// <param name="includeEmbeddedFont"></param>
		/// <param name="includeNonEmbeddedFonts"></param>
		/// <returns></returns>
		public HashSet<PdfCosDictionary> GetPageFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
		{
			// A new set is filled on each call, so results from separate calls do not share state.
			HashSet<PdfCosDictionary> fontDictionaries = new HashSet<PdfCosDictionary>();
			return AddinStack.NavigateProcess(this, includeEmbeddedFont, includeNonEmbeddedFonts, fontDictionaries);
		}

		/// <summary>
		/// Joins the decoded data of every /Contents stream into one compressed stream that
		/// replaces the array. A space byte separates them, so the last token of one stream stays
		/// apart from the first token of the next. Each entry is read as a stream object, so
		/// indirect entries must be resolved first, as LoadGraphics does with enableAllOperations.
		/// A single-stream or missing /Contents is left alone.
		/// </summary>
		internal void MergeContents()
		{
			PdfCosArray contents = CosDictionary[PdfNames.Contents] as PdfCosArray;
			if (contents != null)
			{
				PdfBlockStream blockStream = new PdfBlockStream();
				for (int i = 0; i < contents.Length; i++)
				{
					PdfCosStream stream = contents[i] as PdfCosStream;
					stream.DecodedStream.WriteTo(blockStream);
					blockStream.WriteByte(32); // space
				}
				PdfCosStream combinedStream = new PdfCosStream();
				combinedStream.InternalStream = Filter.BatchBuildTreeNode(blockStream);
				combinedStream[PdfNames.Filter] = PdfNames.FlateDecode;
				CosDictionary[PdfNames.Contents] = combinedStream;
			}
		}

		/// <summary>
		/// Selects whether new graphics are written over or under
		/// the existing page content.
		/// </summary>
		public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition)
		{
			// Has no effect without under-content graphics, so Graphics stays on mainGraphics in
			// that case.
			if (previousGraphics != null)
			{
				currentGraphics = graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent ? mainGraphics : previousGraphics;
			}
		}

		/// <summary>
		/// Writes the page to the document output and releases the page content.
		/// </summary>
		public void Save()
		{
			// Throws when the page has no document, or when the document has no SortCondition.
			if (docSet == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13148));
			}
			if (docSet.SortCondition == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13275));
			}

			// WrapContent runs first, so the added streams are in the page dictionary before
			// UnregisterDevice collects from it.
			this.WrapContent();
			if (docSet.SortCondition.SplitBookmark != null)
			{
				docSet.SortCondition.SplitBookmark.SplitBookmark(docSet, false);
			}
			Dictionary<PartitionTable, bool> referencedTables = docSet.FreeToolbar.ChangeResource.UnregisterDevice(contentStreamContainer);

			// Object numbers are handed out in sequence, starting at
			// SortCondition.DisconnectPartition. Each AssignObjectNumber call gets the running
			// number, and its result is passed on to the next call. BuildFile receives that final
			// result minus one, and the final result is stored back so the next save continues
			// from it.
			long nextObjectNumber = docSet.SortCondition.DisconnectPartition;
			foreach (PartitionTable partitionTable in referencedTables.Keys)
			{
				nextObjectNumber = partitionTable.AssignObjectNumber(docSet.SortCondition, nextObjectNumber);
			}
			docSet.SortCondition.BuildFile(nextObjectNumber - 1);

			PdfCosDictionaryContainer cosDictionaryContainer = null;
			foreach (KeyValuePair<PartitionTable, bool> dictionaryTablePair in referencedTables)
			{
				cosDictionaryContainer = dictionaryTablePair.Key as PdfCosDictionaryContainer;
				// Containers carrying the PdfCustomNames.childId key are numbered above but not
				// written here.
				if (cosDictionaryContainer == null || cosDictionaryContainer[PdfCustomNames.childId] == null)
				{
					dictionaryTablePair.Key.Write(docSet.SortCondition, dictionaryTablePair.Key.Number);
				}
			}

			docSet.SortCondition.DisconnectPartition = nextObjectNumber;

			// After saving, Annotations, Fields and Graphics return null.
			pdfAnnotationCollection = null;
			pdfFieldCollection = null;

			mainGraphics = null;
			previousGraphics = null;
			currentGraphics = null;

			// /Parent and /Resources are taken before DeployEmulator and put back afterwards
			// together with /Type, so these entries stay on the page dictionary.
			PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			PdfCosObject parent = contentStreamContainer[PdfNames.Parent];

			contentStreamContainer.DeployEmulator();

			contentStreamContainer[PdfNames.Parent] = parent;
			contentStreamContainer[PdfNames.Resources] = resources;
			contentStreamContainer[PdfNames.Type] = PdfNames.Page;

			if (resources != null)
			{
				Dictionary<PdfCosStream, bool> iteratedstreams = new Dictionary<PdfCosStream, bool>();
				// The visited-stream dictionary is created per call, and the form-template pass
				// runs on the resources after the page has been written.
				RemoveFormTemplates(resources, iteratedstreams);
				iteratedstreams.Clear();
			}
		}
		/// <summary>
		/// Gathers what UnregisterDevice returns for each /XObject stream in the page resources,
		/// then numbers and writes those objects in list order and advances DisconnectPartition. A
		/// page without resources or XObjects writes nothing, but BuildFile is still called with
		/// the starting number minus one.
		/// </summary>
		public void SaveImages()
		{
			if (docSet == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13445));
			}
			if (docSet.SortCondition == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13581));
			}

			List<PartitionTable> dictionaryTables = new List<PartitionTable>();
			PdfCosDictionary resources = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources != null)
			{
				PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
				if (xObjects!=null)
				{
					foreach (string key in xObjects.Keys)
					{
						PdfCosStream xObject = xObjects[key] as PdfCosStream;
						if (xObject != null)
						{
							foreach (KeyValuePair<PartitionTable, bool> dictionaryTablePair in docSet.FreeToolbar.ChangeResource.UnregisterDevice(xObject))
							{
								dictionaryTables.Add(dictionaryTablePair.Key);
							}
						}
					}
				}
			}
			long nextObjectNumber = docSet.SortCondition.DisconnectPartition;
			for (int i = 0; i < dictionaryTables.Count; i++)
			{
				nextObjectNumber = dictionaryTables[i].AssignObjectNumber(docSet.SortCondition, nextObjectNumber);
			}
			docSet.SortCondition.BuildFile(nextObjectNumber - 1);
			for (int i = 0; i < dictionaryTables.Count;i++)
			{
				dictionaryTables[i].Write(docSet.SortCondition, dictionaryTables[i].Number);
			}
			docSet.SortCondition.DisconnectPartition = nextObjectNumber;

			for (int i = 0; i < dictionaryTables.Count; i++)
			{
				PdfCosStream cosStream = dictionaryTables[i] as PdfCosStream;
				if (cosStream != null)
				{
					// Releases the stream data once it is written; the stream objects stay
					// referenced from the resources.
					cosStream.InternalStream = null;
				}
			}
		}
		/// <summary>
		/// Writes only the /Contents streams that carry a /Filter entry, in two passes. First,
		/// Deploy numbers each stream; then, after BuildFile, each is written through
		/// ExtractDockingPane and its data released. Unfiltered streams and indirect entries are
		/// skipped. /Contents must be an array.
		/// </summary>
		public void SaveGraphics()
		{
			if (docSet == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13445));
			}
			if (docSet.SortCondition == null)
			{
				throw new InvalidOperationException(SelectionResolver.NavigateProcess(13581));
			}

			long nextObjectNumber = docSet.SortCondition.DisconnectPartition;
			PdfCosArray contents = contentStreamContainer[PdfNames.Contents] as PdfCosArray;
			for (int i = 0; i < contents.Length; i++)
			{
				PdfCosStream stream = contents[i] as PdfCosStream;
				if (stream != null)
				{
					if (stream[PdfNames.Filter] != null)
					{
						nextObjectNumber = stream.Deploy(docSet.SortCondition, nextObjectNumber);
					}
				}
			}
			docSet.SortCondition.BuildFile(nextObjectNumber-1);
			for (int i = 0; i < contents.Length; i++)
			{
				PdfCosStream stream = contents[i] as PdfCosStream;
				if (stream != null)
				{
					if (stream[PdfNames.Filter] != null)
					{
						stream.ExtractDockingPane(docSet.SortCondition, stream.FreeToolbar);
						stream.InternalStream = null;
					}
				}
			}
			docSet.SortCondition.DisconnectPartition = nextObjectNumber;
		}

		public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point)
		{
			// Delegates to FormProvider, passing this page; the reverse conversion below does the
			// same.
			return FormProvider.NavigateProcess(point, this);
		}

		public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point)
		{
			return FormProvider.BatchBuildLine(point, this);
		}

		/// <summary>
		/// Converts the visual top-left corner and the opposite corner, then orders the coordinates
		/// with Min and Max, because the converted corners need not come out as lower-left and
		/// upper-right. A null rectangle gives null.
		/// </summary>
		public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle)
		{
			if (visualRectangle == null)
			{
				return null;
			}
			PdfPoint lowerLeft = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
			PdfPoint upperRight = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));
			return new PdfStandardRectangle(System.Math.Min(lowerLeft.X, upperRight.X), System.Math.Min(lowerLeft.Y, upperRight.Y), System.Math.Max(lowerLeft.X, upperRight.X), System.Math.Max(lowerLeft.Y, upperRight.Y));
		}

		/// <summary>
		/// Same ordering for the reverse direction, with width and height taken from absolute
		/// differences. This direction has no null check.
		/// </summary>
		public PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(PdfStandardRectangle standardRectangle)
		{
			PdfPoint lowerLeft = ConvertStandardPointToVisualPoint(standardRectangle.LL);
			PdfPoint upperRight = ConvertStandardPointToVisualPoint(standardRectangle.UR);
			return new PdfVisualRectangle(System.Math.Min(lowerLeft.X, upperRight.X), System.Math.Min(lowerLeft.Y, upperRight.Y), System.Math.Abs(upperRight.X - lowerLeft.X), System.Math.Abs(upperRight.Y - lowerLeft.Y));
		}
		#endregion
	}
}
