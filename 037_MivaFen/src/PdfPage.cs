/*
 * Wraps one PDF page dictionary and keeps typed views of it (boxes, rotation, user unit, tab
 * order, metadata, viewports, actions, group, annotations, form fields and optional content), with
 * every public setter writing its change back into the dictionary. Pages come from three
 * constructors: one loads an existing page dictionary, one builds a blank page of a given size,
 * and one copies another page. Drawing goes through PdfPageGraphics layers that LoadPageContents
 * adds to the Contents array: a background stream inserted first and a foreground stream appended
 * last, with the graphics field pointing at the current one. Whenever a box or the rotation
 * changes, each live layer is refreshed through CloneDevice with the crop box, or the media box
 * when there is no crop box. Save, SaveImages and SaveGraphics write objects through the owning
 * document's BuildAssembly, taking object numbers from its GenerateMenuItem counter and storing
 * the advanced counter afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace MivaFen
{
	/// <summary>
	/// The page dictionary held by the base class is reached both as ContentStreamContainer and as
	/// the contentStreamContainer field, and CosDictionary returns the same object, so all three
	/// views see the same entries.
	/// </summary>
	public class PdfPage : PdfContentStreamContainer
	{
		/// <summary>
		/// Exposed as CloneView and set by WrapPageContents, so the prefix and suffix streams are
		/// added to the contents at most once.
		/// </summary>
		private bool hasGraphics;
		/// <summary>
		/// Stays null until the internal Document setter runs; while it is null, LoadGraphics does
		/// nothing and the three Save methods throw.
		/// </summary>
		private PdfFixedDocument document;
		private PdfXmpMetadata xmpMetadata;
		private Annotations.PdfAnnotationCollection pdfAnnotationCollection;
		private Forms.PdfFieldCollection pdfFormFieldCollection;
		/// <summary>
		/// Points at whichever layer receives drawing, either foregroundGraphics or
		/// backgroundGraphics; SetGraphicsPosition and the internal Graphics setter switch it
		/// between them.
		/// </summary>
		private Graphics.PdfPageGraphics graphics;
		/// <summary>
		/// Its stream is appended at the end of Contents, so anything drawn here is painted over
		/// the existing page content.
		/// </summary>
		private Graphics.PdfPageGraphics foregroundGraphics;
		/// <summary>
		/// Its stream is inserted at index 0 of Contents, so anything drawn here is painted under
		/// the existing page content; it is null for a newly built page.
		/// </summary>
		private Graphics.PdfPageGraphics backgroundGraphics;
		/// <summary>
		/// Set by every constructor through InitPdfPage or the MediaBox setter; the other members
		/// read it without a null check whenever cropBox is null.
		/// </summary>
		private Graphics.PdfStandardRectangle mediaBox;
		/// <summary>
		/// May be null; wherever a drawing area is needed the code uses this box when it is set and
		/// falls back to mediaBox otherwise.
		/// </summary>
		private Graphics.PdfStandardRectangle cropBox;
		private Graphics.PdfStandardRectangle artBox;
		private Graphics.PdfStandardRectangle trimBox;
		private Graphics.PdfStandardRectangle bleedBox;
		private Spatial.PdfViewportCollection viewportCollection;
		private Graphics.OptionalContent.PdfOptionalContentGroupCollection optionalContentGroupCollection;
		private Actions.PdfAction pdfOpenAction;
		private Actions.PdfAction pdfCloseAction;
		private Graphics.PdfGroupXObject group;

		/// <summary>
		/// The flags are the same bit set that LoadPageContents reads: bit 1 adds a foreground
		/// layer and bit 2 a background layer, so 3 adds both and 0 adds none. InitPdfPage runs
		/// first so the media and crop boxes are in place before LoadPageContents passes one of
		/// them to CloneDevice. When loadAnnotations or loadFormFields is false, the matching
		/// collection stays null.
		/// </summary>
		internal PdfPage(Core.Cos.PdfCosDictionaryContainer cosDictionary, int loadPageContentsFlags, bool loadAnnotations, bool loadFormFields)
			: base(cosDictionary)
		{
			this.InitPdfPage(base.ContentStreamContainer);
			this.SetHandlers();

			if (loadPageContentsFlags > 0)
			{
				this.LoadPageContents(loadPageContentsFlags);
			}

			if (loadAnnotations)
			{
				this.pdfAnnotationCollection = new MivaFen.Annotations.PdfAnnotationCollection(this);
			}

			if (loadFormFields)
			{
				this.pdfFormFieldCollection = new MivaFen.Forms.PdfFieldCollection(null);
				this.pdfFormFieldCollection.LoadDisk = this;
			}

			// Only a Metadata entry held directly as a stream is wrapped; any other kind of value
			// leaves xmpMetadata null.
			Core.Cos.PdfCosStream xmp = cosDictionary[MivaFen.Core.PdfNames.Metadata] as Core.Cos.PdfCosStream;
			if (xmp != null)
			{
				this.xmpMetadata = new PdfXmpMetadata(xmp);
			}

			// The VP entry becomes a viewport collection only when it is held directly as an
			// array.
			Core.Cos.PdfCosArray cropAndBleedAreas = cosDictionary[Core.PdfNames.VP] as Core.Cos.PdfCosArray;
			if (cropAndBleedAreas != null)
			{
				this.viewportCollection = new Spatial.PdfViewportCollection(cropAndBleedAreas);
			}

			// The collection starts empty here and is filled only when InitOptionalContentGroups
			// is called.
			this.optionalContentGroupCollection = new Graphics.OptionalContent.PdfOptionalContentGroupCollection(false);
		}

		/// <summary>
		/// Initializes a new instance of the PdfPage class that uses the letter page size.
		/// </summary>
		public PdfPage()
			: this(PdfPageSize.Letter)
		{
		}

		/// <summary>
		/// Initializes a new instance of the PdfPage class that uses a specified page size.
		/// </summary>
		/// <param name="pageSize">The page size.</param>
		public PdfPage(PdfPageSize pageSize)
			: base(new Core.Cos.PdfCosDictionaryContainer())
		{
			// The foreground layer is created before the Contents array is built because its
			// CloseConnection becomes the array's only element.
			this.foregroundGraphics = new Graphics.PdfPageGraphics(this, false, false);

			this.ContentStreamContainer[Core.PdfNames.Type] = Core.PdfNames.Page;
			this.ContentStreamContainer[Core.PdfNames.Resources] = new Core.Cos.PdfCosDictionary();
			Core.Cos.PdfCosArray contents = new Core.Cos.PdfCosArray();
			this.ContentStreamContainer[Core.PdfNames.Contents] = contents;
			contents.Add(foregroundGraphics.CloseConnection);

			// A null pageSize falls back to 612 by 792, the same default size that InitPdfPage and
			// LoadGroup use.
			double width = 612;
			double height = 792;
			if (pageSize != null)
			{
				width = pageSize.Width;
				height = pageSize.Height;
			}

			// Going through the property also writes the MediaBox entry; at this point cropBox is
			// null, so the setter refreshes the foreground layer with the media box.
			this.MediaBox = new MivaFen.Graphics.PdfStandardRectangle(0, 0, width, height);

			foregroundGraphics.CloneDevice(this.cropBox != null ? this.CropBox : this.MediaBox);

			// The blank page gets no background layer, so SetGraphicsPosition has no effect on it
			// until LoadPageContents runs with bit 2.
			this.graphics = foregroundGraphics;

			this.pdfAnnotationCollection = new Annotations.PdfAnnotationCollection(this);
			this.pdfFormFieldCollection = new Forms.PdfFieldCollection(null);
			this.pdfFormFieldCollection.LoadDisk = this;
			this.optionalContentGroupCollection = new Graphics.OptionalContent.PdfOptionalContentGroupCollection(false);
		}

		/// <summary>
		/// Initializes a new instance of the PdfPage class that copies the specified page.
		/// </summary>
		/// <param name="src">The source page.</param>
		public PdfPage(PdfPage src)
			: base(null)
		{
			// The copy builds its own page dictionary instead of sharing the source's dictionary,
			// then re-reads everything from it the same way the loading constructor does.
			if (src == null)
			{
				throw new ArgumentNullException("src");
			}

			this.contentStreamContainer = new Core.Cos.PdfCosDictionaryContainer();
			// Each source entry is passed through ChangeServer and stored under the same key in
			// the new dictionary.
			foreach (KeyValuePair<Core.Cos.PdfCosName, Core.Cos.PdfCosObject> pair in src.ContentStreamContainer.CloseFunction)
			{
				this.contentStreamContainer[pair.Key] = pair.Value.ChangeServer();
			}

			//include page attributes
			if (this.contentStreamContainer[Core.PdfNames.MediaBox] == null)
			{
				// When the copied dictionary has no MediaBox entry but the source page's property
				// has a box, that box is written into the copy explicitly.
				if (src.MediaBox != null)
				{
					this.contentStreamContainer[Core.PdfNames.MediaBox] = src.MediaBox.BatchBuildMethod;
				}
			}

			if (this.contentStreamContainer[Core.PdfNames.CropBox] == null)
			{
				// The crop box follows the same rule as the media box: it is written only when the
				// key is absent and the source has one.
				if (src.CropBox != null)
				{
					this.contentStreamContainer[Core.PdfNames.CropBox] = src.CropBox.BatchBuildMethod;
				}
			}

			if (this.contentStreamContainer[Core.PdfNames.Rotate] == null)
			{
				// Rotate is written only when the key is absent, and src.Rotation is already
				// normalised to the range 0 to 359.
				this.contentStreamContainer[Core.PdfNames.Rotate] = new Core.Cos.PdfCosNumber(src.Rotation);
			}

			// This runs after the entries are copied, so the boxes, rotation and group are read
			// from the new dictionary rather than from the source page.
			this.InitPdfPage(this.ContentStreamContainer);
			this.SetHandlers();

			//create page graphics
			this.LoadPageContents(3);

			// Both collections are created before InitAnnotations and InitFormFields run, because
			// those methods fill them.
			this.pdfAnnotationCollection = new Annotations.PdfAnnotationCollection(this);
			this.pdfFormFieldCollection = new Forms.PdfFieldCollection(null);
			this.pdfFormFieldCollection.LoadDisk = this;

			Core.Cos.PdfCosStream xmp = this.contentStreamContainer[Core.PdfNames.Metadata] as Core.Cos.PdfCosStream;
			if (xmp != null)
			{
				this.xmpMetadata = new PdfXmpMetadata(xmp);
			}

			Core.Cos.PdfCosArray cropAndBleedAreas = this.contentStreamContainer[Core.PdfNames.VP] as Core.Cos.PdfCosArray;
			if (cropAndBleedAreas != null)
			{
				this.viewportCollection = new Spatial.PdfViewportCollection(cropAndBleedAreas);
			}

			// Annotations are loaded next and form fields after them, because InitFormFields walks
			// the annotation collection and replaces each widget in it with the widget of a built
			// field.
			this.optionalContentGroupCollection = new Graphics.OptionalContent.PdfOptionalContentGroupCollection(false);

			//load annotations
			this.InitAnnotations(null);

			//copy form fields      
			this.InitFormFields(src.Document != null ? src.Document.Form.CosDictionary : new Core.Cos.PdfCosDictionary());

			//copy optional content
			Core.Cos.PdfCosDictionary optionalContentConfigurationDictionary = src.Document != null && src.Document.OptionalContentProperties != null ? src.Document.OptionalContentProperties.CosOptionalContentCProperties : new Core.Cos.PdfCosDictionary();
			// The source document's optional content configuration carries the ON, OFF and Locked
			// states over to the copy. With no document, an empty dictionary has no configuration
			// entry, so every group defaults to On.
			this.InitOptionalContentGroups(optionalContentConfigurationDictionary);
		}

		#region Properties.Internal

		/// <summary>
		/// Reads and writes hasGraphics directly; setting it to true makes WrapPageContents skip
		/// adding its prefix and suffix streams.
		/// </summary>
		internal bool CloneView
		{
			get
			{
				return hasGraphics;
			}
			set
			{
				this.hasGraphics = value;
			}
		}

		#endregion

		#region PrivateMethods

		//pdf page
		private void InitPdfPage(Core.Cos.PdfCosDictionaryContainer cosDictionary)
		{
			// Fills the box, rotation and group fields from the given dictionary. A missing media
			// box gets the default size, while an invalid media or crop array throws
			// PdfInvalidDataException.
			Core.Cos.PdfCosDictionary resourcesDictionary = cosDictionary[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
			if (resourcesDictionary != null)
			{
				resourcesDictionary[Core.PdfNames.Type] = null;
			}

			// ControlStack.CheckBuilder does the key lookup here and for Rotate and UserUnit, in
			// place of the dictionary indexer that the other keys use.
			Core.Cos.PdfCosArray mediaBoxArray = Wpf.ControlStack.CheckBuilder(cosDictionary, MivaFen.Core.PdfNames.MediaBox) as Core.Cos.PdfCosArray;

			if (mediaBoxArray != null)
			{
				if (mediaBoxArray.Length >= 4)
				{
					// The media box is assigned to the field directly, so a box loaded from the
					// file is not written back; only the default box below goes through the
					// property and gets written.
					this.mediaBox = LoadGroup(mediaBoxArray);
				}
				else
				{
					// A MediaBox array with fewer than four elements is treated as corrupt data
					// rather than given defaults.
					throw new Core.Exceptions.PdfInvalidDataException(string.Format("Incorrect array for {0}", Core.PdfNames.MediaBox.Value));
				}
			}
			else
			{
				this.MediaBox = new MivaFen.Graphics.PdfStandardRectangle(0, 0, 612, 792);
			}

			Core.Cos.PdfCosArray cropBoxArray = Wpf.ControlStack.CheckBuilder(cosDictionary, MivaFen.Core.PdfNames.CropBox) as Core.Cos.PdfCosArray;

			if (cropBoxArray != null)
			{
				if (cropBoxArray.Length >= 4)
				{
					this.cropBox = LoadGroup(cropBoxArray);

					// The crop box is clamped to the media box one edge at a time. For example, a
					// media box of 0,0,612,792 and a crop box of -10,0,700,800 leave a crop box of
					// 0,0,612,792.
					if (this.cropBox.LLX < this.mediaBox.LLX)
					{
						this.cropBox.LLX = this.mediaBox.LLX;
					}
					if (this.cropBox.LLY < this.mediaBox.LLY)
					{
						this.cropBox.LLY = this.mediaBox.LLY;
					}
					if (this.cropBox.URX > this.mediaBox.URX)
					{
						this.cropBox.URX = this.mediaBox.URX;
					}
					if (this.cropBox.URY > this.mediaBox.URY)
					{
						this.cropBox.URY = this.mediaBox.URY;
					}
				}
				else
				{
					throw new Core.Exceptions.PdfInvalidDataException(string.Format("Incorrect array for {0}", Core.PdfNames.CropBox.Value));
				}
			}

			Core.Cos.PdfCosArray artBoxArray = Wpf.ControlStack.CheckBuilder(cosDictionary, MivaFen.Core.PdfNames.ArtBox) as Core.Cos.PdfCosArray;

			if (artBoxArray != null)
			{
				// The art, trim and bleed boxes need exactly four elements. Any other length is
				// skipped without an error, and the array goes straight to the rectangle
				// constructor without LoadGroup's defaults.
				if (artBoxArray.Length == 4)
				{
					this.artBox = new MivaFen.Graphics.PdfStandardRectangle(artBoxArray);
				}
			}

			Core.Cos.PdfCosArray trimBoxArray = Wpf.ControlStack.CheckBuilder(cosDictionary, MivaFen.Core.PdfNames.TrimBox) as Core.Cos.PdfCosArray;

			if (trimBoxArray != null)
			{
				if (trimBoxArray.Length == 4)
				{
					this.trimBox = new MivaFen.Graphics.PdfStandardRectangle(trimBoxArray);
				}
			}

			Core.Cos.PdfCosArray bleedBoxArray = Wpf.ControlStack.CheckBuilder(cosDictionary, MivaFen.Core.PdfNames.BleedBox) as Core.Cos.PdfCosArray;

			if (bleedBoxArray != null)
			{
				if (bleedBoxArray.Length == 4)
				{
					this.bleedBox = new MivaFen.Graphics.PdfStandardRectangle(bleedBoxArray);
				}
			}

			Core.Cos.PdfCosNumber rotation = Wpf.ControlStack.CheckBuilder(cosDictionary, Core.PdfNames.Rotate) as MivaFen.Core.Cos.PdfCosNumber;

			if (rotation != null)
			{
				// The angle is brought into the range 0 to 359. For example, -90 gives -90 % 360 =
				// -90, and adding 360 gives 270; 450 gives 90.
				int rot = (int)rotation.Value;
				rot = rot % 360;
				if (rot < 0)
				{
					rot = rot + 360;
				}

				switch (rot)
				{
					case 90:
					case 180:
					case 270:
					case 0:
						break;
					default:
						// Any angle that is not a multiple of 90, such as 45, is replaced by going
						// through the Rotation setter, which writes a Rotate entry of 0.
						this.Rotation = 0;
						break;
				}
			}

			Core.Cos.PdfCosDictionary group = cosDictionary[MivaFen.Core.PdfNames.Group] as Core.Cos.PdfCosDictionary;
			if (group != null)
			{
				// Every Group dictionary is wrapped as a PdfTransparencyGroup, whatever it
				// contains.
				this.group = new MivaFen.Graphics.PdfTransparencyGroup(group);
			}
		}

		/// <summary>
		/// Reads the first four numeric elements of the array in order and skips elements that are
		/// not numbers; any slot still unfilled keeps its default of 0, 0, 612 or 792.
		/// </summary>
		private Graphics.PdfStandardRectangle LoadGroup(Core.Cos.PdfCosArray array)
		{
			double[] nums = { 0, 0, 612, 792 }; // default values
			int index = 0;

			for (int i = 0; i < array.Length; i++)
			{
				Core.Cos.PdfCosNumber num = array[i] as Core.Cos.PdfCosNumber;
				if (num != null)
				{
					nums[index] = num.Value;
					index++; // to next value
					// Stopping at four numbers means any extra numeric elements are ignored.
					if (index == nums.Length)
					{
						break;
					}
				}
			}

			// an empty width or height falls back to the default size
			if (Math.Abs(nums[2] - nums[0]) < 0.001)
			{
				// A width or height closer to zero than 0.001 is replaced by the default extent
				// measured from the lower-left corner. For example, [10 20 10 500] gives
				// 10,20,622,500.
				nums[2] = nums[0] + 612;
			}
			if (Math.Abs(nums[3] - nums[1]) < 0.001)
			{
				nums[3] = nums[1] + 792;
			}

			return new Graphics.PdfStandardRectangle(nums);
		}

		//optional content
		internal void InitOptionalContentGroups(Core.Cos.PdfCosDictionary optionalContentProperties)
		{
			// Takes the ON, OFF and Locked arrays from the D entry of the given dictionary. Each
			// of the three stays null when that dictionary, its D entry or the array itself is
			// missing, and SetOptionalContentVisibility treats a null ON array as "all On".
			Core.Cos.PdfCosArray onArray = null;
			Core.Cos.PdfCosArray offArray = null;
			Core.Cos.PdfCosArray lockedArray = null;

			if (optionalContentProperties != null)
			{
				Core.Cos.PdfCosDictionary default_configuration = optionalContentProperties[MivaFen.Core.PdfNames.D] as Core.Cos.PdfCosDictionary;

				if (default_configuration != null)
				{
					onArray = default_configuration[Core.PdfNames.ON] as Core.Cos.PdfCosArray;
					offArray = default_configuration[Core.PdfNames.OFF] as Core.Cos.PdfCosArray;
					lockedArray = default_configuration[Core.PdfNames.Locked] as Core.Cos.PdfCosArray;
				}
			}

			// Only groups named in the page's own Resources Properties dictionary are registered,
			// each under its resource name, which is the name RebuildOptions later looks up.
			Core.Cos.PdfCosDictionary resources = this.ContentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
			if (resources != null)
			{
				Core.Cos.PdfCosDictionary properties = resources[MivaFen.Core.PdfNames.Properties] as Core.Cos.PdfCosDictionary;

				if (properties != null)
				{
					// AttachEmulator is true only while entries from the file are being
					// registered, and it is cleared again once the loop ends.
					this.optionalContentGroupCollection.AttachEmulator = true;
					foreach (string propertyListName in properties.Keys)
					{
						// Property entries that are not dictionaries, or whose Type is neither OCG
						// nor OCMD, are skipped.
						Core.Cos.PdfCosDictionaryContainer oc = properties[propertyListName] as Core.Cos.PdfCosDictionaryContainer;
						if (oc != null)
						{
							string pdfPropertiesType = oc.GetKeyValueAsString(MivaFen.Core.PdfNames.Type, String.Empty);
							if (pdfPropertiesType == MivaFen.Core.PdfNames.OCG.Value)
							{
								MivaFen.Graphics.OptionalContent.PdfOptionalContentGroup ocg = new Graphics.OptionalContent.PdfOptionalContentGroup((Core.Cos.PdfCosDictionary)oc);
								this.optionalContentGroupCollection.ConnectPath(propertyListName, ocg);
								SetOptionalContentVisibility(ocg, onArray, offArray, lockedArray);
							}
							else if (pdfPropertiesType == MivaFen.Core.PdfNames.OCMD.Value)
							{
								Graphics.OptionalContent.PdfOptionalContentSet ocmd = new Graphics.OptionalContent.PdfOptionalContentSet((Core.Cos.PdfCosDictionary)oc);

								this.optionalContentGroupCollection.ConnectPath(propertyListName, ocmd);

								// init optional content set
								Core.Cos.PdfCosArray ocgsArray = oc[Core.PdfNames.OCGs] as Core.Cos.PdfCosArray;
								// Every element of the set's OCGs array that is a dictionary of
								// type OCG becomes a new group in the set and gets its own
								// visibility state; other elements are ignored.
								for (int i = 0; ocgsArray != null && i < ocgsArray.Length; i++)
								{
									Core.Cos.PdfCosDictionary ocg = ocgsArray[i] as Core.Cos.PdfCosDictionary;
									if (ocg != null)
									{
										if (ocg.GetKeyValueAsString(MivaFen.Core.PdfNames.Type, string.Empty) == Core.PdfNames.OCG.Value)
										{
											Graphics.OptionalContent.PdfOptionalContentGroup group = new Graphics.OptionalContent.PdfOptionalContentGroup(ocg);
											ocmd.OptionalContentGroups.Add(group);
											SetOptionalContentVisibility(group, onArray, offArray, lockedArray);
										}
									}
								}
								this.optionalContentGroupCollection.ConnectPath(propertyListName, ocmd);
							}
						}
					}
					this.optionalContentGroupCollection.AttachEmulator = false;
				}
			}
		}

		/// <summary>
		/// Matches the group to the three arrays by comparing each indirect reference's object
		/// number with the OriginalObjectNumber of the group's dictionary.
		/// </summary>
		private void SetOptionalContentVisibility(Graphics.OptionalContent.PdfOptionalContentGroup oc, Core.Cos.PdfCosArray onArray, Core.Cos.PdfCosArray offArray, Core.Cos.PdfCosArray lockedArray)
		{
			Core.Cos.PdfCosDictionaryContainer ocCosDictionary = oc.GenerateIcon as Core.Cos.PdfCosDictionaryContainer;

			// When an ON array exists but does not list the group, DefaultState is left as it was;
			// only a missing ON array forces On.
			if (onArray != null)
			{
				for (int i = 0; i < onArray.Length; i++)
				{
					Core.Cos.PdfCosIndirectReference objRef = onArray[i] as Core.Cos.PdfCosIndirectReference;
					if (objRef != null)
					{
						if (objRef.ObjectNumber == ocCosDictionary.OriginalObjectNumber)
						{
							oc.DefaultState = MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupDefaultState.On;
						}
					}
				}
			}
			else
			{
				oc.DefaultState = MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupDefaultState.On;
			}

			// The OFF array is checked after the ON array, so a group listed in both ends up Off.
			if (offArray != null)
			{
				for (int i = 0; i < offArray.Length; i++)
				{
					Core.Cos.PdfCosIndirectReference objRef = offArray[i] as Core.Cos.PdfCosIndirectReference;
					if (objRef != null)
					{
						if (objRef.ObjectNumber == ocCosDictionary.OriginalObjectNumber)
						{
							oc.DefaultState = MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupDefaultState.Off;
						}
					}
				}
			}

			// The Locked array can only set Locked to true; it never clears it.
			if (lockedArray != null)
			{
				for (int i = 0; i < lockedArray.Length; i++)
				{
					Core.Cos.PdfCosIndirectReference objRef = lockedArray[i] as Core.Cos.PdfCosIndirectReference;
					if (objRef != null)
					{
						if (objRef.ObjectNumber == ocCosDictionary.OriginalObjectNumber)
						{
							oc.Locked = true;
						}
					}
				}
			}
		}

		//page contents
		internal void LoadPageContents(int flags)
		{
			// First brings Contents into array form: a missing entry becomes a new empty array,
			// and a single stream or reference is wrapped in a one-element array that replaces it.
			Core.Cos.PdfCosArray contentsArray = null;

			if (this.ContentStreamContainer[Core.PdfNames.Contents] == null)
			{
				contentsArray = new Core.Cos.PdfCosArray();
				this.ContentStreamContainer[Core.PdfNames.Contents] = contentsArray;
			}
			else
			{
				contentsArray = this.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
			}

			if (contentsArray == null)
			{
				contentsArray = new Core.Cos.PdfCosArray();
				Core.Cos.PdfCosStream contents = this.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosStream;
				if (contents != null)
				{
					contentsArray.Add(contents);
				}
				else
				{
					Core.Cos.PdfCosIndirectReference contentsRef = this.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosIndirectReference;
					if (contentsRef != null)
					{
						contentsArray.Add(contentsRef);
					}
				}
				this.ContentStreamContainer[Core.PdfNames.Contents] = contentsArray;
			}

			// The timerID key is removed from every direct stream in the array, using the same
			// BuildActivator call that the box setters use to remove a dictionary entry.
			for (int i = 0; i < contentsArray.Length; i++)
			{
				Core.Cos.PdfCosStream stream = contentsArray[i] as Core.Cos.PdfCosStream;
				if (stream != null)
				{
					if (stream[Core.PdfCustomNames.timerID] != null)
					{
						stream.BuildActivator(Core.PdfCustomNames.timerID);
					}
				}
			}

			// Bit 2 creates the background layer and bit 1 the foreground layer. When both bits
			// are set, the foreground layer is created last, so graphics ends up pointing at it.
			if ((flags & 2) == 2)
			{
				this.backgroundGraphics = new Graphics.PdfPageGraphics(this, true, false);
				this.backgroundGraphics.SelectAssistant.StrokeColorSpace = null;
				this.backgroundGraphics.SelectAssistant.FillColorSpace = null;
				this.graphics = this.backgroundGraphics;
			}

			if ((flags & 1) == 1)
			{
				this.foregroundGraphics = new Graphics.PdfPageGraphics(this, false, true);
				this.foregroundGraphics.SelectAssistant.StrokeColorSpace = null;
				this.foregroundGraphics.SelectAssistant.FillColorSpace = null;
				this.graphics = this.foregroundGraphics;
			}

			// The streams are placed only after both layers exist. With flags 3, contents [s1, s2]
			// become [background, s1, s2, foreground], so the background is painted first and the
			// foreground last.
			if ((flags & 2) == 2)
			{
				contentsArray.Insert(0, this.backgroundGraphics.CloseConnection);
				this.backgroundGraphics.CloneDevice(this.cropBox != null ? this.CropBox : this.MediaBox);
			}

			if ((flags & 1) == 1)
			{
				contentsArray.Add(this.foregroundGraphics.CloseConnection);
				this.foregroundGraphics.CloneDevice(this.cropBox != null ? this.CropBox : this.MediaBox);
			}
		}

		/// <summary>
		/// Builds the annotation collection from the Annots entry, which may be an array or a
		/// reference that objectReader resolves. Each element that resolves to a dictionary is
		/// linked to this page through P, turned into a typed annotation and added. Afterwards,
		/// popups are linked to their parents and markups to the annotations they reply to.
		/// </summary>
		internal void InitAnnotations(Wpf.ConfigEventArgs objectReader)
		{
			Core.Cos.PdfCosArray annots = this.ContentStreamContainer[Core.PdfNames.Annots] as Core.Cos.PdfCosArray;

			if (annots == null)
			{
				Core.Cos.PdfCosIndirectReference annotRef = this.ContentStreamContainer[Core.PdfNames.Annots] as Core.Cos.PdfCosIndirectReference;
				if (annotRef != null)
				{
					annots = objectReader.RemoveServer(annotRef, objectReader.BuildRegistry, true, string.Empty) as Core.Cos.PdfCosArray;
				}
			}

			// A page with no Annots entry, or one that does not resolve to an array, leaves the
			// collection unchanged.
			if (annots == null)
			{
				return;
			}

			for (int i = 0; i < annots.Length; i++)
			{
				MivaFen.Annotations.PdfAnnotation annotation = null;

				Core.Cos.PdfCosDictionary annotationCosDictionary = annots[i] as Core.Cos.PdfCosDictionary;
				if (annotationCosDictionary == null)
				{
					Core.Cos.PdfCosIndirectReference annotationRef = annots[i] as Core.Cos.PdfCosIndirectReference;
					if (annotationRef != null)
					{
						annotationCosDictionary = objectReader.RemoveServer(annotationRef, objectReader.BuildRegistry, true, string.Empty) as Core.Cos.PdfCosDictionary;
					}
				}
				if (annotationCosDictionary != null)
				{
					if (this.document != null)
					{
						if (this.document.OrderTeltanex != null)
						{
							// Only when the document's IncrementalViewLoad setting is on is the AP
							// entry resolved, written back in place of its reference, and passed
							// to HideVector.
							if (this.document.OrderTeltanex.IncrementalViewLoad)
							{
								Core.Cos.PdfCosDictionary appearanceStream = annotationCosDictionary[Core.PdfNames.AP] as Core.Cos.PdfCosDictionary;
								if (appearanceStream == null)
								{
									Core.Cos.PdfCosIndirectReference appearanceRef = annotationCosDictionary[Core.PdfNames.AP] as Core.Cos.PdfCosIndirectReference;
									if (appearanceRef != null)
									{
										appearanceStream = this.document.TestDisk.CopyDevice.RemoveServer(appearanceRef, objectReader.BuildRegistry, true, string.Empty) as Core.Cos.PdfCosDictionary;
										annotationCosDictionary[Core.PdfNames.AP] = appearanceStream;
									}
								}
								if (appearanceStream != null)
								{
									this.document.TestDisk.CopyDevice.HideVector(appearanceStream, false, true);
								}
							}
						}
					}
					// Every loaded annotation's P entry is pointed at this page's dictionary,
					// whatever it held before.
					annotationCosDictionary[Core.PdfNames.P] = this.ContentStreamContainer;
					string annotationSubtype = annotationCosDictionary.GetKeyValueAsString(Core.PdfNames.Subtype, string.Empty);

					// An entry with no Subtype whose Type is not Annot is treated as a field node
					// and not as an annotation.
					if (annotationSubtype == string.Empty)
					{
						//check if it is field without widgets in kids array
						if (annotationCosDictionary.GetKeyValueAsString(Core.PdfNames.Type, string.Empty) != Core.PdfNames.Annot.Value)
						{
							Core.Cos.PdfCosArray kids = annotationCosDictionary[Core.PdfNames.Kids] as Core.Cos.PdfCosArray;
							if (kids != null)
							{
								int insertIndex = 0;
								for (int j = 0; j < kids.Length; j++)
								{
									Core.Cos.PdfCosDictionary newAnnotationCosDictionary = kids[j] as Core.Cos.PdfCosDictionary;
									if (newAnnotationCosDictionary != null)
									{
										// Its dictionary kids are spliced in right after it, it is
										// removed, and i is decremented so the next pass reads the
										// first kid at the same index. For example, [F] with kids
										// [W1, W2] becomes [F, W1, W2] and then [W1, W2].
										annots.Insert(i + insertIndex + 1, newAnnotationCosDictionary);
										insertIndex++;
									}
								}
							}
							annots.RemoveAt(i);
							i--;
							continue;
						}
					}

					if (annotationSubtype == MivaFen.Core.PdfNames.Widget.Value)
					{
						if (this.pdfFormFieldCollection != null)
						{
							// A widget first reuses the widget of a field already in the
							// collection; failing that, a field is built from the dictionary and
							// its first widget is taken. A field with no widgets leaves annotation
							// null, so a generic annotation is created below.
							annotation = this.pdfFormFieldCollection.SelectAssistant(annotationCosDictionary);

							if (annotation == null)
							{
								Forms.PdfField field = Wpf.RegistryDictionary.CheckBuilder(annotationCosDictionary, false, true);
								if (field.Widgets.Count > 0)
								{
									annotation = field.Widgets[0];
								}
							}
						}
					}

					if (annotation == null)
					{
						// Every other subtype, including a widget when the field collection is
						// null, is built through AllocateQueue.
						annotation = MivaFen.Annotations.PdfAnnotation.AllocateQueue(annotationCosDictionary);
					}

					this.pdfAnnotationCollection.Add(annotation);
					annotationCosDictionary.BatchBuildDomain = false;
				}
			}

			//finding relationships between each page annotations
			for (int i = 0; i < this.pdfAnnotationCollection.Count; i++)
			{
				// The cast to PdfPopupAnnotation relies on the Popup type value belonging only to
				// that class.
				if (this.pdfAnnotationCollection[i].Type == MivaFen.Annotations.PdfAnnotationType.Popup)
				{
					Annotations.PdfPopupAnnotation popup = this.pdfAnnotationCollection[i] as Annotations.PdfPopupAnnotation;
					if (popup.SearchConnection[Core.PdfNames.Parent] != null)
					{
						for (int y = 0; y < this.pdfAnnotationCollection.Count; y++)
						{
							// The casts to object force a reference comparison, so a link is made
							// only when the Parent entry holds the very same dictionary object as
							// another annotation. The search is quadratic in the number of
							// annotations.
							if ((object)popup.SearchConnection[Core.PdfNames.Parent] == (object)this.pdfAnnotationCollection[y].SearchConnection)
							{
								popup.Parent = this.pdfAnnotationCollection[y];
								break;
							}
						}
					}
				}
			}

			for (int i = 0; i < this.pdfAnnotationCollection.Count; i++)
			{
				Annotations.PdfMarkupAnnotation markup = this.pdfAnnotationCollection[i] as Annotations.PdfMarkupAnnotation;
				if (markup != null)
				{
					if (markup.SearchConnection[Core.PdfNames.IRT] != null)
					{
						for (int y = 0; y < this.pdfAnnotationCollection.Count; y++)
						{
							// An IRT entry is matched the same way as a popup's Parent, by
							// reference identity, and the first match is used.
							if ((object)markup.SearchConnection[Core.PdfNames.IRT] == (object)this.pdfAnnotationCollection[y].SearchConnection)
							{
								markup.InReplyTo = this.pdfAnnotationCollection[y];
								break;
							}
						}
					}
				}
			}
		}

		//handlers
		internal void SetHandlers()
		{
			// Only direct AA dictionaries are read. When AA is missing, or has no O or C entry,
			// the matching action field keeps its current value.
			Core.Cos.PdfCosDictionary aa = this.contentStreamContainer[Core.PdfNames.AA] as Core.Cos.PdfCosDictionary;
			if (aa != null)
			{
				InitHandler(aa, "O", ref this.pdfOpenAction);
				InitHandler(aa, "C", ref this.pdfCloseAction);
			}
		}

		private void InitHandler(Core.Cos.PdfCosDictionary pageAdditionalActions, string handlerName, ref Actions.PdfAction handler)
		{
			// A handler is created only when its entry is a direct dictionary.
			Core.Cos.PdfCosDictionary h = pageAdditionalActions[handlerName] as Core.Cos.PdfCosDictionary;
			if (h != null)
			{
				handler = Actions.PdfAction.CreateAction(h);
			}
		}

		/// <summary>
		/// A non-null action is written under handlerName, and an AA dictionary is created first if
		/// none exists. A null action removes that key, and once AA is left empty it is removed
		/// too; for example, clearing "O" when AA held only O removes AA.
		/// </summary>
		internal void SetHandler(string handlerName, Actions.PdfAction handler)
		{
			if (handler != null)
			{
				Core.Cos.PdfCosDictionary pageAdditionalActions = this.contentStreamContainer[Core.PdfNames.AA] as Core.Cos.PdfCosDictionary;
				if (pageAdditionalActions == null)
				{
					pageAdditionalActions = new Core.Cos.PdfCosDictionary();
					this.contentStreamContainer[Core.PdfNames.AA] = pageAdditionalActions;
				}
				pageAdditionalActions[handlerName] = handler.CosAction;
			}
			else
			{
				Core.Cos.PdfCosDictionary pageAdditionalActions = this.contentStreamContainer[Core.PdfNames.AA] as Core.Cos.PdfCosDictionary;
				if (pageAdditionalActions != null)
				{
					pageAdditionalActions[handlerName] = null;
					if (pageAdditionalActions.Count == 0)
					{
						this.contentStreamContainer[Core.PdfNames.AA] = null;
					}
				}
			}
		}

		//formfields
		internal void InitFormFields(Core.Cos.PdfCosDictionary acroForm)
		{
			// For each widget annotation, RegistryDictionary.LoadDisk finds its field dictionary
			// relative to the given AcroForm dictionary. The field is linked to that form, built,
			// and its first widget replaces the annotation in the same slot. The collection's size
			// never changes, so the plain index loop stays in step.
			this.pdfFormFieldCollection.AttachEmulator = true;

			for (int i = 0; i < this.pdfAnnotationCollection.Count; i++)
			{
				if (this.pdfAnnotationCollection[i].SearchConnection.DetachIcon(Core.PdfNames.Subtype.Value, string.Empty) == MivaFen.Core.PdfNames.Widget.Value)
				{
					Core.Cos.PdfCosDictionary fieldDictionary = Wpf.RegistryDictionary.LoadDisk(this.pdfAnnotationCollection[i].SearchConnection, acroForm);
					if (fieldDictionary != null)
					{
						fieldDictionary[Core.PdfNames.AcroForm] = acroForm;
						Forms.PdfField pdfField = Wpf.RegistryDictionary.CheckBuilder(fieldDictionary, true, true);
						this.pdfAnnotationCollection[i] = pdfField.Widgets[0];
						this.pdfFormFieldCollection.Add(pdfField);
					}
				}
			}

			this.pdfFormFieldCollection.AttachEmulator = false;
		}

		/// <summary>
		/// Moves every field widget out of the annotation list and into a content stream, drawing
		/// the Visible and Hidden ones into it, then clears the field collection. The target is the
		/// last direct stream in Contents whose timerID equals firstVersion; otherwise it is a new
		/// stream whose data begins with "q".
		/// </summary>
		internal void RemoveFormFields(bool flattenFormFields)
		{
			Core.Cos.PdfCosStream stream = null;
			bool is_new = true;

			if (this.ContentStreamContainer != null)
			{
				Core.Cos.PdfCosArray contents = this.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
				// The contents are read as an array, which holds after LoadPageContents or
				// WrapPageContents has run.
				for (int i = 0; i < contents.Length; i++)
				{
					Core.Cos.PdfCosStream temp_stream = contents[i] as Core.Cos.PdfCosStream;
					if (temp_stream != null)
					{
						if (temp_stream.GetKeyValueAsString(Core.PdfCustomNames.timerID, string.Empty) == Core.PdfCustomNames.firstVersion.Value)
						{
							stream = temp_stream;
							is_new = false;
						}
					}
				}

				if (stream == null)
				{
					stream = new Core.Cos.PdfCosStream();
					stream[Core.PdfCustomNames.timerID] = Core.PdfCustomNames.firstVersion;
					stream.InternalStream = new Core.PdfBlockStream();
					Wpf.PackageInvoker.BatchBuildMethod(stream.InternalStream, "q");
				}

				bool hasAnnotations = false;
				// i advances only past annotations that are not widgets, because removing a widget
				// shifts the next element into the current index.
				for (int i = 0; i < this.pdfAnnotationCollection.Count; )
				{
					Forms.PdfFieldWidget widget = this.pdfAnnotationCollection[i] as MivaFen.Forms.PdfFieldWidget;
					if (widget != null)
					{
						if (widget.Visibility == Forms.PdfFieldWidgetVisibility.Visible || widget.Visibility == Forms.PdfFieldWidgetVisibility.Hidden)
						{
							widget.GenerateQueue(stream.InternalStream, flattenFormFields, true);
							hasAnnotations = true;
						}

						this.pdfAnnotationCollection.Remove(widget);
					}
					else
					{
						i++;
					}
				}

				this.pdfFormFieldCollection.Clear();

				// A new stream is appended only if something was drawn into it; a stream that
				// already existed is already in Contents.
				if (hasAnnotations && is_new)
				{
					contents.Add(stream);
				}
				// The stream is compressed and marked FlateDecode, and its timerID tag is removed,
				// so a later call creates a new stream instead of reusing this one.
				stream.InternalStream = MivaFen.Core.Filters.Filter.SelectAssistant(stream.InternalStream);
				stream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
				stream[MivaFen.Core.PdfCustomNames.timerID] = null;
			}
		}

		/// <summary>
		/// Passes the order first to the structure tree, when UncheckPane finds one, and then to
		/// every annotation through ProcessEmulator.
		/// </summary>
		internal void InitTabOrder(int order)
		{
			Core.Cos.PdfCosDictionary structTreeRoot = this.UncheckPane();
			if (structTreeRoot != null)
			{
				System.Collections.Generic.Dictionary<Core.Cos.PdfCosDictionary, Core.Cos.PdfCosDictionary> parents = new System.Collections.Generic.Dictionary<Core.Cos.PdfCosDictionary, Core.Cos.PdfCosDictionary>();
				Wpf.ControlStack.LoadDisk(structTreeRoot, parents, order);
			}

			if (pdfAnnotationCollection != null)
			{
				for (int i = 0; i < pdfAnnotationCollection.Count; i++)
				{
					pdfAnnotationCollection[i].ProcessEmulator(order);
				}
			}
		}

		/// <summary>
		/// Both overrides act on the stream of whichever layer graphics currently points at.
		/// </summary>
		internal override void ListActivator()
		{
			Wpf.PathManager.BuildPartition(this.graphics.CloseConnection.InternalStream);
		}

		internal override void CopyEmulator()
		{
			Wpf.PathManager.CloneDevice(this.graphics.CloseConnection.InternalStream);
			// DeletePath gets the corners of the crop box, or the media box when there is no crop
			// box, together with the normalised rotation.
			Graphics.PdfStandardRectangle box = this.cropBox != null ? this.cropBox : this.mediaBox;
			Wpf.PathManager.DeletePath(this.graphics.CloseConnection.InternalStream, box.LLX, box.LLY, box.URX, box.URY, this.Rotation);
		}

		/// <summary>
		/// Looks up the name in the optional content collection, where InitOptionalContentGroups
		/// registered each group under its resource name.
		/// </summary>
		internal override Graphics.OptionalContent.PdfOptionalContentBase RebuildOptions(string name)
		{
			return this.OptionalContentGroups[name];
		}

		/// <summary>
		/// Walks XObject resources depth first and removes every image XObject from its dictionary,
		/// recursing into each XObject's own Resources. The visited map stops a stream that is
		/// reached twice, or that refers back to itself, from being processed again.
		/// </summary>
		private void InitContentsFromStreamsRecursive(Core.Cos.PdfCosDictionary resources, System.Collections.Generic.Dictionary<Core.Cos.PdfCosStream, bool> visited)
		{
			Core.Cos.PdfCosDictionary xObjectsDictionary = resources[MivaFen.Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;
			if (xObjectsDictionary != null)
			{
				foreach (string xObjectName in xObjectsDictionary.Keys)
				{
					Core.Cos.PdfCosStream xObject_stream = xObjectsDictionary[xObjectName] as Core.Cos.PdfCosStream;
					if (xObject_stream != null)
					{
						if (!visited.ContainsKey(xObject_stream))
						{
							visited[xObject_stream] = true;
							if (xObject_stream.GetKeyValueAsString(MivaFen.Core.PdfNames.Subtype, string.Empty) == Core.PdfNames.Image.Value)
							{
								xObjectsDictionary[xObjectName] = null;
							}
							Core.Cos.PdfCosDictionary xObject_resources = xObject_stream[MivaFen.Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
							if (xObject_resources != null)
							{
								InitContentsFromStreamsRecursive(xObject_resources, visited);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs once per page, guarded by hasGraphics. It makes Contents an array, inserts a prefix
		/// stream at index 0, and appends a suffix stream that ConnectPath also gives the crop or
		/// media box.
		/// </summary>
		internal void WrapPageContents()
		{
			if (!this.hasGraphics)
			{
				this.hasGraphics = true;
				Core.Cos.PdfCosArray contentsArray = this.contentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
				// A single stream is wrapped in a new array; if Contents is missing or is some
				// other object, it is replaced by an empty array.
				if (contentsArray == null)
				{
					contentsArray = new Core.Cos.PdfCosArray();
					Core.Cos.PdfCosStream contents = this.contentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosStream;
					if (contents != null)
					{
						contentsArray.Add(contents);
					}
					this.contentStreamContainer[Core.PdfNames.Contents] = contentsArray;
				}

				Core.Cos.PdfCosStream prefixStream = new Core.Cos.PdfCosStream();
				prefixStream.InternalStream = new Core.PdfBlockStream();
				Wpf.PackageInvoker.BatchBuildMethod(prefixStream.InternalStream, Wpf.MemoryInfo.BatchBuildMethod(13402));
				contentsArray.Insert(0, prefixStream);

				Core.Cos.PdfCosStream suffixStream = new Core.Cos.PdfCosStream();
				suffixStream.InternalStream = new Core.PdfBlockStream();
				Wpf.PackageInvoker.BatchBuildMethod(suffixStream.InternalStream, Wpf.MemoryInfo.BatchBuildMethod(13409));
				Wpf.PackageInvoker.ConnectPath(suffixStream, this.cropBox != null ? this.cropBox : this.mediaBox);
				contentsArray.Add(suffixStream);
			}
		}

		#endregion

		#region Properties.Public

		/// <summary>
		/// Gets the PDF page dictionary.
		/// </summary>
		public Core.Cos.PdfCosDictionary CosDictionary
		{
			get
			{
				return this.contentStreamContainer;
			}
		}

		/// <summary>
		/// Gets the parent <see cref="MivaFen.PdfFixedDocument"/>.
		/// </summary>
		public PdfFixedDocument Document
		{
			get
			{
				return this.document;
			}
			internal set
			{
				this.document = value;
			}
		}

		/// <summary>
		/// Gets or sets the page XMP metadata.
		/// </summary>
		public PdfXmpMetadata XmpMetadata
		{
			get
			{
				// The setter writes the metadata's ReplaceFile under Metadata, or removes the
				// entry when set to null.
				return this.xmpMetadata;
			}
			set
			{
				this.xmpMetadata = value;
				if (this.xmpMetadata != null)
				{
					this.contentStreamContainer[Core.PdfNames.Metadata] = this.xmpMetadata.ReplaceFile;
				}
				else
				{
					this.contentStreamContainer[Core.PdfNames.Metadata] = null;
				}
			}
		}

		/// <summary>
		/// Gets annotation collection for page.
		/// </summary>
		public Annotations.PdfAnnotationCollection Annotations
		{
			get
			{
				return this.pdfAnnotationCollection;
			}
		}

		/// <summary>
		/// Gets page form fields collection.
		/// </summary>
		public Forms.PdfFieldCollection Fields
		{
			get
			{
				return this.pdfFormFieldCollection;
			}
		}

		/// <summary>
		/// Gets page graphics for drawing page content.
		/// </summary>
		public Graphics.PdfPageGraphics Graphics
		{
			get
			{
				return this.graphics;
			}
			internal set
			{
				// The only change this setter makes is when the current layer is the background
				// and the value is null: drawing then falls back to the foreground layer and the
				// background is dropped. Any other assignment is ignored.
				if (this.graphics == this.backgroundGraphics)
				{
					if (value == null)
					{
						this.graphics = this.foregroundGraphics;
						this.backgroundGraphics = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the page size.
		/// </summary>
		public PdfPageSize PageSize
		{
			get
			{
				// The result is based on the crop box, or the media box without one, and is not
				// swapped for a rotated page.
				Graphics.PdfStandardRectangle size = this.cropBox != null ? this.cropBox : this.mediaBox;
				return PdfPageSize.GetPredefinedPageSize(size.Width, size.Height);
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("PageSize", "Must not be null.");
				}

				// The new size keeps the media box's lower-left corner. For example, a media box
				// of 10,10,622,802 set to 595 by 842 becomes 10,10,605,852.
				if (this.mediaBox == null)
				{
					this.mediaBox = new Graphics.PdfStandardRectangle(0, 0, value.Width, value.Height);
				}
				else
				{
					this.mediaBox = new Graphics.PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.LLX + value.Width, this.mediaBox.LLY + value.Height);
				}

				this.contentStreamContainer[Core.PdfNames.MediaBox] = this.mediaBox.BatchBuildMethod;

				// The crop box is then reset to a new rectangle equal to the media box, and that
				// setter refreshes both layers.
				this.CropBox = new Graphics.PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY);
			}
		}

		/// <summary>
		/// Represents the PDF visible box of page that can include bleed. The visible box is the intersection of CropBox and MediaBox.
		/// </summary>
		public Graphics.PdfStandardRectangle VisibleBox
		{
			get
			{
				Graphics.PdfStandardRectangle visibleBox = null;
				MivaFen.Graphics.PdfStandardRectangle crop = this.cropBox;
				MivaFen.Graphics.PdfStandardRectangle media = this.mediaBox;

				// With both boxes present, the result is their intersection, and an empty
				// intersection falls back to 0,0,612,792. With only one box present, that same
				// instance is returned.
				if (crop != null && media != null)
				{
					visibleBox = MivaFen.Graphics.PdfStandardRectangle.Intersect(crop, media);
					if ((visibleBox.Width == 0) || (visibleBox.Height == 0))
					{
						visibleBox = new MivaFen.Graphics.PdfStandardRectangle(0, 0, 612, 792);
					}
				}
				else if (crop == null)
				{
					visibleBox = media;
				}
				else
				{
					visibleBox = crop;
				}
				return visibleBox;
			}
		}

		/// <summary>
		/// Gets or sets the media box of the page.
		/// </summary>
		public Graphics.PdfStandardRectangle MediaBox
		{
			get
			{
				return this.mediaBox;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("MediaBox", "Must not be null.");
				}
				// The entry is rewritten only when the value differs under !=; the exception for
				// null comes first.
				if (this.mediaBox != value)
				{
					this.mediaBox = value;
					this.ContentStreamContainer[Core.PdfNames.MediaBox] = this.mediaBox.BatchBuildMethod;
				}

				// The layers are refreshed only when there is no crop box, because otherwise the
				// crop box defines their drawing area and has not changed.
				if (this.cropBox == null)
				{
					if (this.backgroundGraphics != null)
					{
						this.backgroundGraphics.CloneDevice(this.mediaBox);
					}

					if (this.foregroundGraphics != null)
					{
						this.foregroundGraphics.CloneDevice(this.mediaBox);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the crop box of the page.
		/// </summary>
		public Graphics.PdfStandardRectangle CropBox
		{
			get
			{
				return this.cropBox;
			}
			set
			{
				// Null removes the CropBox entry, which makes the media box the drawing area. Both
				// layers are refreshed in every case, even when the same box is set again.
				if (value == null)
				{
					this.ContentStreamContainer.BuildActivator(Core.PdfNames.CropBox.Value);
					this.cropBox = value;
				}
				else if (this.cropBox != value)
				{
					this.cropBox = value;
					this.ContentStreamContainer[Core.PdfNames.CropBox] = this.cropBox.BatchBuildMethod;
				}

				if (this.backgroundGraphics != null)
				{
					this.backgroundGraphics.CloneDevice(this.cropBox != null ? this.cropBox : this.mediaBox);
				}

				if (this.foregroundGraphics != null)
				{
					this.foregroundGraphics.CloneDevice(this.cropBox != null ? this.cropBox : this.mediaBox);
				}
			}
		}

		/// <summary>
		/// Gets or sets the art box of the page. This property is supported only for PDF 1.3.
		/// </summary>
		public Graphics.PdfStandardRectangle ArtBox
		{
			get
			{
				return this.artBox;
			}
			set
			{
				// Null removes the ArtBox entry. A new value is written only when it differs from
				// the current one, and no layer depends on this box.
				if (value == null)
				{
					this.ContentStreamContainer.BuildActivator(Core.PdfNames.ArtBox.Value);
					this.artBox = value;
				}
				else if (this.artBox != value)
				{
					this.artBox = value;
					this.ContentStreamContainer[Core.PdfNames.ArtBox] = this.artBox.BatchBuildMethod;
				}
			}
		}

		/// <summary>
		/// Gets or sets the trim box of the page. This property is supported only for PDF 1.3.
		/// </summary>
		public Graphics.PdfStandardRectangle TrimBox
		{
			get
			{
				return this.trimBox;
			}
			set
			{
				// Same pattern as ArtBox: null removes TrimBox, and otherwise the entry is
				// rewritten only on change.
				if (value == null)
				{
					this.ContentStreamContainer.BuildActivator(Core.PdfNames.TrimBox.Value);
					this.trimBox = value;
				}
				else if (this.trimBox != value)
				{
					this.trimBox = value;
					this.ContentStreamContainer[Core.PdfNames.TrimBox] = this.trimBox.BatchBuildMethod;
				}
			}
		}

		/// <summary>
		/// Gets or sets the bleed box of the page. This property is supported only for PDF 1.3.
		/// </summary>
		public Graphics.PdfStandardRectangle BleedBox
		{
			get
			{
				return this.bleedBox;
			}
			set
			{
				// Same pattern for BleedBox: null removes the entry, and otherwise it is rewritten
				// only on change.
				if (value == null)
				{
					this.ContentStreamContainer.BuildActivator(Core.PdfNames.BleedBox.Value);
					this.bleedBox = value;
				}
				else
				{
					if (this.bleedBox != value)
					{
						this.bleedBox = value;
						this.ContentStreamContainer[Core.PdfNames.BleedBox] = this.bleedBox.BatchBuildMethod;
					}
				}
			}
		}

		/// <summary>
		/// Gets the width of the crop or media box.
		/// </summary>
		public double Width
		{
			get
			{
				int rotation = Math.Abs(this.Rotation);
				Graphics.PdfStandardRectangle box = this.cropBox != null ? this.CropBox : this.MediaBox;

				// Width and height are swapped for 90 and 270. For example, a 612 by 792 media box
				// rotated 90 has a Width of 792.
				switch (rotation)
				{
					case 0:
					case 180:
						return box.Width;
					default:
						return box.Height;
				}
			}
			set
			{
				if (value <= 0.0)
				{
					throw new ArgumentOutOfRangeException("Width");
				}

				int rotation = Math.Abs(this.Rotation);
				bool isRotated = rotation == 90 || rotation == 270;

				// Without a crop box, a copy of the media box is made, so once this setter has run
				// the page always has a CropBox entry.
				Graphics.PdfStandardRectangle box = this.cropBox != null ? this.CropBox : new Graphics.PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY);

				// On a page rotated 90 or 270 the visible width is the box height, so the height
				// is changed instead. The media box is edited in place, not replaced.
				if (isRotated)
				{
					box.Height = value;
					this.mediaBox.Height = value;
				}
				else
				{
					box.Width = value;
					this.mediaBox.Width = value;
				}
				// Both entries are rewritten directly, because CropBox skips writing when it is
				// given its own instance again; that call is still needed to refresh the layers.
				this.ContentStreamContainer[Core.PdfNames.MediaBox] = this.mediaBox.BatchBuildMethod;
				this.ContentStreamContainer[Core.PdfNames.CropBox] = box.BatchBuildMethod;
				this.CropBox = box;
			}
		}

		/// <summary>
		/// Gets the height of the crop or media box.
		/// </summary>
		public double Height
		{
			get
			{
				int rotation = Math.Abs(this.Rotation);
				Graphics.PdfStandardRectangle box = this.cropBox != null ? this.CropBox : this.MediaBox;

				switch (rotation)
				{
					case 0:
					case 180:
						return box.Height;
					default:
						return box.Width;
				}
			}
			set
			{
				if (value <= 0.0)
				{
					throw new ArgumentOutOfRangeException("Height");
				}

				// Mirror image of the Width setter: on a rotated page the box width is changed,
				// and the page always ends up with an explicit crop box.
				int rotation = Math.Abs(this.Rotation);
				bool isRotated = rotation == 90 || rotation == 270;

				Graphics.PdfStandardRectangle box = this.cropBox != null ? this.CropBox : new Graphics.PdfStandardRectangle(this.mediaBox.LLX, this.mediaBox.LLY, this.mediaBox.URX, this.mediaBox.URY);

				if (isRotated)
				{
					box.Width = value;
					this.mediaBox.Width = value;
				}
				else
				{
					box.Height = value;
					this.mediaBox.Height = value;
				}
				this.ContentStreamContainer[Core.PdfNames.MediaBox] = this.mediaBox.BatchBuildMethod;
				this.ContentStreamContainer[Core.PdfNames.CropBox] = box.BatchBuildMethod;
				this.CropBox = box;
			}
		}

		/// <summary>
		/// Gets or sets the rotation of a page relative to the mediabox.
		/// </summary>
		public int Rotation
		{
			get
			{
				Core.Cos.PdfCosNumber rotation = Wpf.ControlStack.CheckBuilder(this.contentStreamContainer, Core.PdfNames.Rotate) as Core.Cos.PdfCosNumber;
				// A missing Rotate entry reads as 0, and negative or large values are brought into
				// 0 to 359; for example, -90 reads as 270 and 450 as 90.
				int number = rotation != null ? (int)rotation.Value : 0;
				number = number % 360;
				if (number < 0)
				{
					number += 360;
				}

				return number;
			}
			set
			{
				// Only 0, 90, 180 and 270 are accepted; any other value throws before anything is
				// written.
				switch (value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						break;
					default:
						throw new ArgumentOutOfRangeException("Rotation");
				}

				// Both the write and the layer refresh are skipped when the normalised current
				// angle already equals the value.
				if (this.Rotation != value)
				{
					this.ContentStreamContainer[Core.PdfNames.Rotate] = new Core.Cos.PdfCosNumber(value);
					if (this.backgroundGraphics != null)
					{
						this.backgroundGraphics.CloneDevice(this.cropBox != null ? this.CropBox : this.mediaBox);
					}

					if (this.foregroundGraphics != null)
					{
						this.foregroundGraphics.CloneDevice(this.cropBox != null ? this.CropBox : this.mediaBox);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the user unit of the page. The default user space unit is 1/72 of an in.
		/// </summary>
		public double UserUnit
		{
			get
			{
				Core.Cos.PdfCosNumber unit = Wpf.ControlStack.CheckBuilder(this.contentStreamContainer, Core.PdfNames.UserUnit) as Core.Cos.PdfCosNumber;
				// A missing entry reads as 1, and a negative entry is also reported as 1.
				double number = unit != null ? unit.Value : 1;
				if (number < 0)
				{
					number = 1;
				}

				return number;
			}
			set
			{
				// Zero and negative values are rejected, so the setter never writes a value the
				// getter would replace.
				if (value <= 0.0)
				{
					throw new ArgumentOutOfRangeException("UserUnit");
				}
				this.ContentStreamContainer[Core.PdfNames.UserUnit] = new Core.Cos.PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the PDF viewport collection. Supported since PDF 1.6.
		/// </summary>
		public Spatial.PdfViewportCollection Viewports
		{
			get
			{
				return this.viewportCollection;
			}
			set
			{
				this.viewportCollection = value;

				// The collection's BatchBuildMethod is written under VP, and setting null removes
				// the entry.
				if (viewportCollection != null)
				{
					this.CosDictionary[Core.PdfNames.VP] = this.viewportCollection.BatchBuildMethod;
				}
				else
				{
					this.CosDictionary[Core.PdfNames.VP] = null;
				}
			}
		}

		/// <summary>
		/// Gets the optional content groups in page.
		/// </summary>
		public Graphics.OptionalContent.PdfOptionalContentGroupCollection OptionalContentGroups
		{
			get
			{
				return this.optionalContentGroupCollection;
			}
			internal set
			{
				this.optionalContentGroupCollection = value;
			}
		}

		/// <summary>
		/// Gets or sets the page annotation tab order. Supported since PDF 1.5.
		/// </summary>
		public PdfPageTabOrder TabOrder
		{
			get
			{
				PdfPageTabOrder tabOrder = PdfPageTabOrder.Row;
				string tabOrderCharacter = this.CosDictionary.GetKeyValueAsString(MivaFen.Core.PdfNames.Tabs, String.Empty);
				// A missing or unrecognised Tabs value reads as Row.
				switch (tabOrderCharacter)
				{
					case "/R":
						tabOrder = PdfPageTabOrder.Row;
						break;
					case "/C":
						tabOrder = PdfPageTabOrder.Column;
						break;
					case "/S":
						tabOrder = PdfPageTabOrder.Structure;
						break;
					case "/A":
						tabOrder = PdfPageTabOrder.Annotations;
						break;
					case "/W":
						tabOrder = PdfPageTabOrder.Widgets;
						break;
				}
				return tabOrder;
			}
			set
			{
				string order = null;
				// The stored name is a slash plus the first letter of the enum name, so Column
				// gives "/C" and Widgets gives "/W"; any value that compares above Widgets removes
				// the entry.
				if (value <= PdfPageTabOrder.Widgets)
				{
					order = "/" + value.ToString().Substring(0, 1);
				}
				this.CosDictionary[Core.PdfNames.Tabs] = order != null ? new Core.Cos.PdfCosName(order) : null;
			}
		}

		/// <summary>
		/// Gets or sets the page action that is executed after page has been opened.
		/// </summary>
		public Actions.PdfAction OpenAction
		{
			get
			{
				return this.pdfOpenAction;
			}
			set
			{
				// The field and the AA dictionary's O entry are kept in step, and null removes the
				// entry through SetHandler.
				this.pdfOpenAction = value;
				this.SetHandler("O", this.pdfOpenAction);
			}
		}

		/// <summary>
		/// Gets ot sets the page action that is executed after page has been closed.
		/// </summary>
		public Actions.PdfAction CloseAction
		{
			get
			{
				return this.pdfCloseAction;
			}
			set
			{
				// The field and the AA dictionary's C entry are kept in step in the same way.
				this.pdfCloseAction = value;
				this.SetHandler("C", this.pdfCloseAction);
			}
		}

		/// <summary>
		/// Gets or sets group attributes.
		/// </summary>
		public MivaFen.Graphics.PdfGroupXObject Group
		{
			get
			{
				return this.group;
			}
			set
			{
				this.group = value;
				// The group's BatchBuildMethod is written under Group, and null removes the entry.
				this.CosDictionary[MivaFen.Core.PdfNames.Group] = this.group != null ? this.group.BatchBuildMethod : null;
			}
		}

		/// <summary>
		/// Instantiates the page graphics. It disables streaming and allows editing existing contents with graphics API or by accessing page object.
		/// </summary>
		/// <param name="enableAllOperations">True to also resolve every content stream referenced by the page contents array.</param>
		public void LoadGraphics(bool enableAllOperations)
		{
			// Does nothing on a page with no document or one that already has graphics, so calling
			// it again has no effect.
			if (this.document == null)
			{
				return;
			}
			if (this.Graphics == null)
			{
				// A Contents reference is resolved through the document's CopyDevice with the
				// security handler, and the result replaces the reference.
				Core.Cos.PdfCosIndirectReference refer = this.contentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosIndirectReference;
				if (refer != null)
				{
					Core.Cos.PdfCosObject resolvedContents = this.document.TestDisk.CopyDevice.RemoveServer(refer, document.SecurityHandler, true, string.Empty);
					this.contentStreamContainer[Core.PdfNames.Contents] = resolvedContents;
				}
				// With enableAllOperations, every reference inside the contents array is also
				// replaced by its resolved object; without it, those elements stay references.
				if (this.contentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray != null && enableAllOperations)
				{
					Core.Cos.PdfCosArray content = this.contentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
					for (int i = 0; i < content.Length; i++)
					{
						refer = content[i] as Core.Cos.PdfCosIndirectReference;
						if (refer != null)
						{
							content[i] = this.document.TestDisk.CopyDevice.RemoveServer(refer, document.SecurityHandler, true, string.Empty);
						}
					}
				}

				// Both layers are added, so graphics points at the foreground layer afterwards.
				this.LoadPageContents(3);

				// Resources is resolved the same way as Contents and then passed to HideVector
				// when it is a dictionary.
				Core.Cos.PdfCosDictionary resources = this.contentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
				if (resources == null)
				{
					Core.Cos.PdfCosIndirectReference resRef = this.contentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosIndirectReference;
					if (resRef != null)
					{
						resources = this.document.TestDisk.CopyDevice.RemoveServer(resRef, document.SecurityHandler, true, string.Empty) as Core.Cos.PdfCosDictionary;
						this.contentStreamContainer[Core.PdfNames.Resources] = resources;
					}
				}
				if (resources != null)
				{
					this.document.TestDisk.CopyDevice.HideVector(resources, false, true);
				}
			}
		}

		#endregion

		#region PublicMethods

		/// <summary>
		/// Returns the list of fonts used in page.
		/// </summary>
		/// <param name="includeEmbeddedFont">Specifies that embeded fonts should be included to list.</param>
		/// <param name="includeNonEmbeddedFonts">Specifies that non-embedded fonts should be included to list.</param>
		/// <returns>The font list.</returns>
		public HashSet<Core.Cos.PdfCosDictionary> GetPageFonts(bool includeEmbeddedFont, bool includeNonEmbeddedFonts)
		{
			// Starts from an empty set and returns whatever ReferenceInfo.BatchBuildMethod fills
			// in for this page.
			HashSet<Core.Cos.PdfCosDictionary> fonts = new HashSet<Core.Cos.PdfCosDictionary>();
			return Wpf.ReferenceInfo.BatchBuildMethod(this, includeEmbeddedFont, includeNonEmbeddedFonts, fonts);
		}

		//resources
		internal void CopyGraphics()
		{
			// Joins the decoded data of every stream in the contents array into one compressed
			// stream that replaces the array.
			Core.Cos.PdfCosArray contentsArray = this.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
			if (contentsArray != null)
			{
				Core.PdfBlockStream combined = new Core.PdfBlockStream();
				for (int i = 0; i < contentsArray.Length; i++)
				{
					Core.Cos.PdfCosStream stream = contentsArray[i] as Core.Cos.PdfCosStream;
					stream.DecodedStream.WriteTo(combined);
					// A space byte (32) goes after each stream, so the last operator of one stream
					// and the first of the next stay separate tokens, as in "... Q q ...".
					combined.WriteByte(32);
				}
				Core.Cos.PdfCosStream newContentStream = new Core.Cos.PdfCosStream();
				newContentStream.InternalStream = MivaFen.Core.Filters.Filter.SelectAssistant(combined);
				newContentStream[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
				this.CosDictionary[MivaFen.Core.PdfNames.Contents] = newContentStream;
			}
		}

		public void SetGraphicsPosition(MivaFen.Graphics.PdfPageGraphicsPosition graphicsPosition)
		{
			// Only works when a background layer exists: OverExistingPageContent selects the
			// foreground layer, and any other position selects the background layer.
			if (this.backgroundGraphics != null)
			{
				this.graphics = graphicsPosition == MivaFen.Graphics.PdfPageGraphicsPosition.OverExistingPageContent ? this.foregroundGraphics : this.backgroundGraphics;
			}
		}

		#endregion

		/// <summary>
		/// Writes the page to the output of the document it was loaded from.
		/// </summary>
		public void Save()
		{
			// Needs an attached document whose BuildAssembly was set up when it was loaded;
			// otherwise it throws InvalidOperationException.
			if (document == null)
			{
				throw new System.InvalidOperationException("Unsupported operation. Page is not attached to a document. Use RegisterForSave for pages loaded from a document.");
			}
			if (document.BuildAssembly == null)
			{
				throw new System.InvalidOperationException("Unsupported operation. RegisterForSave can only be used in pages loaded from a document that has SavingOptions.RegisterObjectsOnlyOnce = true at the time of document load.");
			}

			// The prefix and suffix streams are added before the objects are gathered, so they are
			// written with the page.
			this.WrapPageContents();

			if (document.BuildAssembly.CheckBuilder != null)
			{
				document.BuildAssembly.CheckBuilder.CheckBuilder(this.document, false);
			}

			// ShowOptions gathers the objects reachable from the page dictionary. Numbering starts
			// at the document's GenerateMenuItem counter, and each object advances it through
			// AssignObjectNumber. For example, from 100 with three objects that take one number
			// each, count becomes 103 and DeletePath receives 102.
			Dictionary<Wpf.ReferenceQueue, bool> serializers = document.TestDisk.SaveQueue.ShowOptions(this.contentStreamContainer);

			long count = document.BuildAssembly.GenerateMenuItem;

			foreach (KeyValuePair<Wpf.ReferenceQueue, bool> keyValuePair in serializers)
			{
				count = keyValuePair.Key.AssignObjectNumber(document.BuildAssembly, count);
			}

			document.BuildAssembly.DeletePath(count - 1);

			Core.Cos.PdfCosDictionaryContainer serializer = null;

			foreach (KeyValuePair<Wpf.ReferenceQueue, bool> keyValuePair in serializers)
			{
				serializer = keyValuePair.Key as MivaFen.Core.Cos.PdfCosDictionaryContainer;
				// Dictionaries that carry the uriMap key are numbered but not written here.
				if (serializer == null || serializer[Core.PdfCustomNames.uriMap] == null)
				{
					keyValuePair.Key.Write(document.BuildAssembly, keyValuePair.Key.Number);
				}
			}

			// The advanced counter is stored back so the next save continues numbering after this
			// page's objects.
			document.BuildAssembly.GenerateMenuItem = count;

			// After writing, the collections and layers are dropped, so Annotations, Fields and
			// Graphics return null from here on.
			this.pdfAnnotationCollection = null;
			this.pdfFormFieldCollection = null;
			this.backgroundGraphics = null;
			this.foregroundGraphics = null;
			this.graphics = null;

			Core.Cos.PdfCosDictionary resourcesBak = this.contentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;
			// Parent and Resources are kept across ViewTeltanex, then put back along with Type
			// Page.
			Core.Cos.PdfCosObject parentBak = this.contentStreamContainer[Core.PdfNames.Parent];
			this.contentStreamContainer.ViewTeltanex();
			this.contentStreamContainer[Core.PdfNames.Parent] = parentBak;
			this.contentStreamContainer[Core.PdfNames.Resources] = resourcesBak;
			this.contentStreamContainer[Core.PdfNames.Type] = Core.PdfNames.Page;

			if (resourcesBak != null)
			{
				Dictionary<Core.Cos.PdfCosStream, bool> visited = new Dictionary<Core.Cos.PdfCosStream, bool>();
				// Image XObjects are then removed from the kept resources.
				this.InitContentsFromStreamsRecursive(resourcesBak, visited);
				visited.Clear();
			}
		}

		/// <summary>
		/// Writes the page images to the output of the document it was loaded from.
		/// </summary>
		public void SaveImages()
		{
			// Has the same requirements as Save: an attached document with a BuildAssembly.
			if (document == null)
			{
				throw new System.InvalidOperationException("Unsupported operation. Page is not attached to a document. Use RegisterImagesForSave for pages loaded from a document.");
			}
			if (document.BuildAssembly == null)
			{
				throw new System.InvalidOperationException("Unsupported operation. RegisterImagesForSave can only be used in pages loaded from a document that has SavingOptions.RegisterObjectsOnlyOnce = true at the time of document load.");
			}

			List<Wpf.ReferenceQueue> serializers = new List<Wpf.ReferenceQueue>();

			Core.Cos.PdfCosDictionary resources = this.contentStreamContainer[Core.PdfNames.Resources] as Core.Cos.PdfCosDictionary;

			if (resources != null)
			{
				Core.Cos.PdfCosDictionary xObject = resources[Core.PdfNames.XObject] as Core.Cos.PdfCosDictionary;
				if (xObject != null)
				{
					// Only XObjects held directly as streams are collected; each brings the
					// objects ShowOptions finds for it.
					foreach (string xobjName in xObject.Keys)
					{
						Core.Cos.PdfCosStream stream = xObject[xobjName] as Core.Cos.PdfCosStream;
						if (stream != null)
						{
							Dictionary<Wpf.ReferenceQueue, bool> streamSerializers = document.TestDisk.SaveQueue.ShowOptions(stream);
							foreach (KeyValuePair<Wpf.ReferenceQueue, bool> keyValuePair in streamSerializers)
							{
								serializers.Add(keyValuePair.Key);
							}
						}
					}
				}
			}

			long count = document.BuildAssembly.GenerateMenuItem;

			foreach (Wpf.ReferenceQueue reference in serializers)
			{
				count = reference.AssignObjectNumber(document.BuildAssembly, count);
			}

			document.BuildAssembly.DeletePath(count - 1);

			for (int i = 0; i < serializers.Count; i++)
			{
				serializers[i].Write(document.BuildAssembly, serializers[i].Number);
			}

			document.BuildAssembly.GenerateMenuItem = count;

			// After the write, each collected stream's InternalStream is set to null, releasing
			// its data.
			for (int i = 0; i < serializers.Count; i++)
			{
				Core.Cos.PdfCosStream stream = serializers[i] as Core.Cos.PdfCosStream;
				if (stream != null)
				{
					stream.InternalStream = null;
				}
			}
		}

		/// <summary>
		/// Writes the page graphics to the output of the document it was loaded from.
		/// </summary>
		public void SaveGraphics()
		{
			// Has the same requirements as Save: an attached document with a BuildAssembly.
			if (this.document == null)
			{
				throw new System.InvalidOperationException("Unsupported operation. Page is not attached to a document. Use RegisterImagesForSave for pages loaded from a document.");
			}
			if (this.document.BuildAssembly == null)
			{
				throw new System.InvalidOperationException("Unsupported operation. RegisterImagesForSave can only be used in pages loaded from a document that has SavingOptions.RegisterObjectsOnlyOnce = true at the time of document load.");
			}

			long count = document.BuildAssembly.GenerateMenuItem;

			Core.Cos.PdfCosArray contents = this.ContentStreamContainer[Core.PdfNames.Contents] as Core.Cos.PdfCosArray;
			// Only streams in the contents array that have a Filter entry are numbered and
			// written; streams without one are skipped in both passes.
			for (int i = 0; i < contents.Length; i++)
			{
				Core.Cos.PdfCosStream stream = contents[i] as Core.Cos.PdfCosStream;
				if (stream != null)
				{
					if (stream[Core.PdfNames.Filter] != null)
					{
						count = stream.BuildRegistry(document.BuildAssembly, count);
					}
				}
			}

			document.BuildAssembly.DeletePath(count - 1);

			for (int i = 0; i < contents.Length; i++)
			{
				Core.Cos.PdfCosStream stream = contents[i] as Core.Cos.PdfCosStream;
				if (stream != null)
				{
					if (stream[Core.PdfNames.Filter] != null)
					{
						// Each stream is written through ConnectClient with its TestDisk, and then
						// its InternalStream is set to null.
						stream.ConnectClient(document.BuildAssembly, stream.TestDisk);
						stream.InternalStream = null;
					}
				}
			}

			document.BuildAssembly.GenerateMenuItem = count;
		}

		public MivaFen.Graphics.PdfPoint ConvertVisualPointToStandardPoint(MivaFen.Graphics.PdfPoint point)
		{
			// Both point conversions are done by ControlStack with this page, which gives it the
			// boxes and rotation.
			return Wpf.ControlStack.BatchBuildMethod(point, this);
		}

		public MivaFen.Graphics.PdfPoint ConvertStandardPointToVisualPoint(MivaFen.Graphics.PdfPoint point)
		{
			return Wpf.ControlStack.ConnectTemplate(point, this);
		}

		public MivaFen.Graphics.PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(MivaFen.Graphics.PdfVisualRectangle visualRectangle)
		{
			// A null rectangle returns null.
			if (visualRectangle == null)
			{
				return null;
			}

			MivaFen.Graphics.PdfPoint p1 = ConvertVisualPointToStandardPoint(new MivaFen.Graphics.PdfPoint(visualRectangle.Left, visualRectangle.Top));
			MivaFen.Graphics.PdfPoint p2 = ConvertVisualPointToStandardPoint(new MivaFen.Graphics.PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));

			// Two opposite corners are converted and sorted with Min and Max, so the result is a
			// valid rectangle even when a rotation flips an axis. For example, corners mapped to
			// 100,700 and 300,650 give 100,650,300,700.
			return new MivaFen.Graphics.PdfStandardRectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
		}

		public MivaFen.Graphics.PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(MivaFen.Graphics.PdfStandardRectangle standardRectangle)
		{
			MivaFen.Graphics.PdfPoint p1 = ConvertStandardPointToVisualPoint(standardRectangle.LL);
			MivaFen.Graphics.PdfPoint p2 = ConvertStandardPointToVisualPoint(standardRectangle.UR);

			// The lower-left and upper-right corners are converted, and the visual rectangle takes
			// the smaller coordinates as its origin and the absolute differences as its width and
			// height.
			return new MivaFen.Graphics.PdfVisualRectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y));
		}
	}
}
