/*
 * Wraps one PDF annotation dictionary and exposes its entries as typed properties: bit flags in F,
 * bounds in Rect, dates in M and CreationDate, the name in NM, actions in AA and A, and the
 * appearance in AP. Objects come from three routes. The protected constructor fills in defaults.
 * FromPdfCosDictionary wraps a parsed dictionary in a subclass chosen by Subtype. CreateFromXFDF
 * picks a subclass by element name and then runs BeginInit, LoadXFDF and EndInit. Setters write
 * straight into the dictionary, while the action fields, the cached visual rectangle and the
 * appearance object mirror it. Flatten draws the appearance into a tagged page content stream and
 * detaches the annotation, and WriteXFDF emits XML only when a subclass opens the element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
	///<summary>
	/// Represents PDF document annotation base class.
	///</summary>
	public class PdfAnnotation
	{
		#region PdfAnnotation - fields

		/// <summary>
		/// Both constructors allocate this buffer with 32 slots.
		/// </summary>
		protected double[] doubleBuffer;

		/// <summary>
		/// Set by BeginInit and cleared by EndInit, which then rebuilds the appearance;
		/// CreateFromXFDF brackets LoadXFDF with that pair.
		/// </summary>
		protected bool isInitialization;
		protected PdfAnnotationType annotationType;
		/// <summary>
		/// A fresh value is made per instance by both constructors, so wrapping the same dictionary
		/// twice gives two different Guids. Only the protected constructor copies it into NM.
		/// </summary>
		private Guid guid;

		/// <summary>
		/// The dictionary every property reads and writes; it holds the real state of the
		/// annotation.
		/// </summary>
		protected PdfCosDictionary cosAnnotation;
		/// <summary>
		/// The field initializer applies to both constructors; only a non-null NormalAppearance
		/// assignment sets it to false.
		/// </summary>
		protected bool hasStandardAppearance = true;

		/// <summary>
		/// These eight fields mirror entries of the AA dictionary. Their setters write through
		/// UpdateAdditionalAction, and HandleAdditionalActions fills them when an existing
		/// dictionary is wrapped.
		/// </summary>
		private PdfAction mouseEnter;
		private PdfAction mouseLeave;
		private PdfAction mouseDown;
		private PdfAction mouseUp;
		private PdfAction pageOpen;
		private PdfAction pageClose;
		private PdfAction pageVisible;
		private PdfAction pageInvisible;

		/// <summary>
		/// Assigned through the Page setter, which converts the cached visual rectangle into Rect
		/// for this page.
		/// </summary>
		protected PdfPage page;
		private PdfPopupAnnotation popup;


		/// <summary>
		/// Cached visual bounds. They are the source for Rect until a page is known, and they are
		/// recomputed from Rect on every VisualRectangle read once a page is set. LoadXFDF sets
		/// them to null.
		/// </summary>
		protected PdfVisualRectangle visualRectangle;
		/// <summary>
		/// Wraps the AP normal stream; it is set by InitAnnotationAppearanceData or
		/// NormalAppearance and kept in step with Rotation.
		/// </summary>
		protected PdfAnnotationAppearance appearance;


		#endregion

		#region PdfAnnotation constructor

		/// <summary>
		/// Builds a new annotation with defaults: Type Annot, F 0x04 (the Print bit, per the Print
		/// property), M and CreationDate set to now, NM set to the Guid, and a 1×1 Rect at the
		/// origin.
		/// </summary>
		protected PdfAnnotation()
		{
			this.doubleBuffer = new double[32];
			this.guid = Guid.NewGuid();
			this.cosAnnotation = new PdfCosDictionaryContainer();

			this.cosAnnotation[PdfNames.Type] = PdfNames.Annot;
			this.cosAnnotation[PdfNames.F] = new PdfCosNumber(0x04);
			this.cosAnnotation[PdfNames.M] = new PdfCosString(PdfCosString.ConvertFromDateTime(DateTime.Now));
			// Format "D" gives the hyphenated 8-4-4-4-12 hexadecimal form of the Guid.
			this.cosAnnotation[PdfNames.NM] = new PdfCosString(this.guid.ToString("D"));
			this.cosAnnotation[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			this.visualRectangle = new PdfVisualRectangle(0, 0, 1, 1);
			this.annotationType = PdfAnnotationType.Unknown;
			// Goes through the property, which only writes when the value differs from the one
			// decoded from the still-missing key.
			this.CreationDate = DateTime.Now;
		}

		///<summary>
		/// Initializes new instance of PdfAnnotation class.
		///</summary>
		///<param name="cosAnnotation">Base PdfCosDictionary.</param>
		internal PdfAnnotation(PdfCosDictionary cosAnnotation, bool queryAppearance)
		{
			// Wraps the given dictionary as is and adds no defaults; the new Guid is not tied to
			// any NM already present.
			this.guid = Guid.NewGuid();

			this.cosAnnotation = cosAnnotation;
			this.annotationType = PdfAnnotationType.Unknown;

			doubleBuffer = new double[32];

			// When true, the AP normal stream is wrapped into appearance; FromPdfCosDictionary
			// passes true for subtypes it does not recognise.
			if (queryAppearance)
			{
				this.InitAnnotationAppearanceData();
			}

			// Runs after the appearance step so that the action fields reflect AA and A of the
			// wrapped dictionary.
			this.HandleAdditionalActions();
		}

		#endregion

		#region PdfAnnotation - properties

		///<summary>
		/// Returns the PdfAnnotationType of the derived annotation class.
		///</summary>
		public PdfAnnotationType Type
		{
			get
			{
				return annotationType;
			}
		}

		///<summary>
		/// Returns unique identifier for the annotation instance.
		///</summary>
		public Guid Guid
		{
			get
			{
				return this.guid;
			}
		}


		/// <summary>
		/// Same object as CosDictionary. The setter swaps the dictionary without reloading actions,
		/// appearance or rectangle, so those fields keep the values taken from the previous one.
		/// </summary>
		internal PdfCosDictionary CosAnnotation
		{
			get
			{
				return this.cosAnnotation;
			}
			set
			{
				this.cosAnnotation = value;
			}
		}

		///<summary>
		/// Determines if this annotation has had standard appearance stream generated.
		///</summary>
		public bool HasStandardAppearance
		{
			get
			{
				return this.hasStandardAppearance;
			}
		}


		///<summary>
		/// Returns PdfCosDictionary representing this annotation.
		///</summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return cosAnnotation;
			}
		}

		///<summary>
		/// Returns or sets the action that is activated when the mouse enters the annotation area.
		///</summary>
		public PdfAction MouseEnter
		{
			get
			{
				return this.mouseEnter;
			}
			set
			{
				// A null value removes this key from AA and drops AA once it is empty; a non-null
				// value creates AA when needed.
				this.mouseEnter = value;
				this.UpdateAdditionalAction(PdfCustomNames.MouseEnter.Value, this.mouseEnter);
			}
		}

		///<summary>
		/// Returns or sets the action that is activated when the mouse leaves the annotation area.
		///</summary>
		public PdfAction MouseLeave
		{
			get
			{
				return this.mouseLeave;
			}
			set
			{
				this.mouseLeave = value;
				this.UpdateAdditionalAction(PdfCustomNames.MouseLeave.Value, this.mouseLeave);
			}
		}

		///<summary>
		/// Returns or sets the link action that is activated when the mouse button is pressed down.
		///</summary>
		public PdfAction MouseDown
		{
			get
			{
				return this.mouseDown;
			}
			set
			{
				this.mouseDown = value;
				this.UpdateAdditionalAction(PdfCustomNames.MouseDown.Value, this.mouseDown);
			}
		}

		///<summary>
		/// Returns or sets the link action that is activated when the mouse button is released.
		///</summary>
		public PdfAction MouseUp
		{
			get
			{
				return this.mouseUp;
			}
			set
			{
				this.mouseUp = value;
				this.UpdateAdditionalAction(PdfCustomNames.MouseUp.Value, this.mouseUp);
				// A is removed even when the value is null. HandleAdditionalActions reads A after
				// AA and lets it overwrite mouseUp, so a stale A would replace the new action on
				// the next wrap.
				this.cosAnnotation[PdfNames.A] = null;
			}
		}


		///<summary>
		/// Returns or sets the action that is activated when the page containing the annotation is opened.
		///</summary>
		public PdfAction PageOpen
		{
			get
			{
				return this.pageOpen;
			}
			set
			{
				this.pageOpen = value;
				this.UpdateAdditionalAction(PdfCustomNames.PageOpen.Value, this.pageOpen);
			}
		}

		///<summary>
		/// Returns or sets the action that is activated when the page containing the annotation is closed.
		///</summary>
		public PdfAction PageClose
		{
			get
			{
				return this.pageClose;
			}
			set
			{
				this.pageClose = value;
				this.UpdateAdditionalAction(PdfCustomNames.PageClose.Value, this.pageClose);
			}
		}

		///<summary>
		/// Returns or sets the action that is activated when the page containing the annotation becomes visible.
		///</summary>
		public PdfAction PageVisible
		{
			get
			{
				return this.pageVisible;
			}
			set
			{
				this.pageVisible = value;
				this.UpdateAdditionalAction(PdfCustomNames.PageVisible.Value, this.pageVisible);
			}
		}

		///<summary>
		/// Returns or sets the action that is activated when the page containing the annotation is no longer visible.
		///</summary>
		public PdfAction PageInvisible
		{
			get
			{
				return this.pageInvisible;
			}
			set
			{
				this.pageInvisible = value;
				this.UpdateAdditionalAction(PdfCustomNames.PageInvisible.Value, this.pageInvisible);
			}
		}


		///<summary>
		/// Returns or sets PdfPage instance on which the annotation is present.
		///</summary>
		public PdfPage Page
		{
			get
			{
				return this.page;
			}
			internal set
			{
				// A null page only clears the field and leaves Rect and Rotate untouched.
				this.page = value;
				if (this.page != null)
				{
					if (this.visualRectangle != null)
					{
						// Converts the cached visual bounds into Rect using this page. If LoadXFDF
						// has nulled the cache, the Rect it loaded is kept.
						this.StandardRectangle = this.visualRectangle.GetStandardRectangle(this.page);
					}

					// Page rotation is inherited only when the annotation has no rotation of its
					// own and no AP entry exists. For example, page Rotate 90 with no AP writes
					// Rotate 90 and pushes 90 to the appearance.
					if (this.Rotation == 0 && this.page.Rotation != 0 && cosAnnotation[PdfNames.AP] == null)
					{
						this.Rotation = this.page.Rotation;
					}

					// Hook for subclasses; the base version is empty.
					this.OnPageUpdated(this.page);
				}
			}
		}

		///<summary>
		/// Returns or sets text popup annotation.
		///</summary>
		public PdfPopupAnnotation Popup
		{
			get
			{
				return this.popup;
			}
			set
			{
				// The popup being replaced gets RebuildOptions before it is dropped.
				if (this.popup != null)
				{
					this.popup.RebuildOptions();
				}
				this.popup = value;
				if (this.popup == null)
				{
					CosAnnotation[PdfNames.Popup] = null;
					return;
				}
				// Links the popup by storing its dictionary under the Popup key, then passes this
				// parent to SaveDatabase on the new popup.
				CosAnnotation[PdfNames.Popup] = this.popup.CosAnnotation;
				this.popup.SaveDatabase(this);
			}
		}


		///<summary>
		/// Returns or sets the rotation angle.
		///</summary>
		public virtual int Rotation
		{
			get
			{
				// A missing Rotate reads as 0. Negative values are shifted by 360, so -90 reads as
				// 270, while -450 reads as -90.
				int num = this.cosAnnotation.GetKeyValueAsInt(PdfNames.Rotate, 0);
				if (num < 0)
				{
					num = 360 + num;
				}
				return num;
			}
			set
			{
				// Only 0, 90, 180 and 270 are accepted, and anything else throws
				// ArgumentOutOfRangeException. Accepted values go both to Rotate and to any
				// wrapped appearance.
				switch (value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						this.cosAnnotation[PdfNames.Rotate] = new PdfCosNumber(value);
						if (this.appearance != null)
							this.appearance.Rotation = value;
						return;
					default:
						throw new ArgumentOutOfRangeException("Rotate");
				}
			}
		}

		///<summary>
		/// Returns or sets the annotation name.
		///</summary>
		public string ID
		{
			get
			{
				return this.cosAnnotation.GetKeyValueAsString(PdfNames.NM, "");
			}
			set
			{
				// A null value removes NM, after which the getter returns an empty string.
				if (value != null)
				{
					this.cosAnnotation[PdfNames.NM] = new PdfCosString(value);
				}
				else
					this.cosAnnotation[PdfNames.NM] = null;
			}
		}

		///<summary>
		/// Returns or sets the annotation text contents.
		///</summary>
		public virtual string Contents
		{
			get
			{
				return this.cosAnnotation.GetKeyValueAsString(PdfNames.Contents, "");
			}
			set
			{
				// Compares against the getter, which yields an empty string for a missing key, so
				// assigning an empty string to an annotation without Contents adds no key.
				if (value != this.Contents)
				{
					this.cosAnnotation[PdfNames.Contents] = new PdfCosString(value);
				}
			}
		}

		///<summary>
		/// Returns or sets the date and time the annotation was created.
		///</summary>
		public DateTime CreationDate
		{
			get
			{
				return PdfCosString.ConvertToDateTime(this.cosAnnotation.GetKeyValueAsString(PdfNames.CreationDate, ""));
			}
			set
			{
				// Writes only when the value differs from the one decoded from the stored string,
				// so assigning an equal date leaves the dictionary unchanged.
				if (value != this.CreationDate)
				{
					this.cosAnnotation[PdfNames.CreationDate] = new PdfCosString(PdfCosString.ConvertFromDateTime(value));
				}
			}
		}

		///<summary>
		/// Returns or sets the date and time the annotation was last modified.
		///</summary>
		public DateTime ModifiedDate
		{
			get
			{
				return PdfCosString.ConvertToDateTime(this.cosAnnotation.GetKeyValueAsString(PdfNames.M, ""));
			}
			set
			{
				if (value != this.ModifiedDate)
				{
					this.cosAnnotation[PdfNames.M] = new PdfCosString(PdfCosString.ConvertFromDateTime(value));
				}
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the Invisible bit 1.
		///</summary>
		public bool Invisible
		{
			get
			{
				// Each of these ten flag properties maps to one bit of F through GetFlag and
				// SetFlag: Invisible 0x01, Hidden 0x02, Print 0x04, and so on up to LockedContents
				// 0x200.
				return this.GetFlag(0x01);
			}
			set
			{
				this.SetFlag(0x01, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the Hidden bit 2.
		///</summary>
		public bool Hidden
		{
			get
			{
				return this.GetFlag(0x02);
			}
			set
			{
				this.SetFlag(0x02, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the Print bit 3.
		///</summary>
		public bool Print
		{
			get
			{
				return this.GetFlag(0x04);
			}
			set
			{
				this.SetFlag(0x04, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the NoZoom bit 4.
		///</summary>
		public bool NoZoom
		{
			get
			{
				return this.GetFlag(0x08);
			}
			set
			{
				this.SetFlag(0x08, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the NoRotate bit 5.
		///</summary>
		public bool NoRotate
		{
			get
			{
				return this.GetFlag(0x10);
			}
			set
			{
				this.SetFlag(0x10, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the NoView bit 6.
		///</summary>
		public bool NoView
		{
			get
			{
				return this.GetFlag(0x20);
			}
			set
			{
				this.SetFlag(0x20, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the ReadOnly bit 7.
		///</summary>
		public bool ReadOnly
		{
			get
			{
				return this.GetFlag(0x40);
			}
			set
			{
				this.SetFlag(0x40, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the Locked bit 8.
		///</summary>
		public bool Locked
		{
			get
			{
				return this.GetFlag(0x80);
			}
			set
			{
				this.SetFlag(0x80, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the ToggleNoView bit 9.
		///</summary>
		public bool ToggleNoView
		{
			get
			{
				return this.GetFlag(0x0100);
			}
			set
			{
				this.SetFlag(0x0100, value);
			}
		}

		///<summary>
		/// Returns or sets the bit flag. Sets the LockedContents bit 10.
		///</summary>
		public bool LockedContents
		{
			get
			{
				return this.GetFlag(0x0200);
			}
			set
			{
				this.SetFlag(0x0200, value);
			}
		}


		/// <summary>
		/// The getter builds a new rectangle from Rect on every call and returns an empty one when
		/// Rect is missing or not an array. The setter normalises the corners before storing its
		/// CosArray.
		/// </summary>
		internal virtual PdfStandardRectangle StandardRectangle
		{
			get
			{
				PdfCosArray array = cosAnnotation[PdfNames.Rect] as PdfCosArray;
				if (array == null)
					return new PdfStandardRectangle();
				else
					return new PdfStandardRectangle(array);
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("LowerLevel", "VisualRectangle can't be null.");

				// Swaps the corners so that LL is lower-left. For example LLX 100 and URX 50
				// become LLX 50 and URX 100. The object passed in is changed in place.
				if (value.LLX > value.URX)
				{
					double swap = value.LLX;
					value.LLX = value.URX;
					value.URX = swap;
				}
				if (value.LLY > value.URY)
				{
					double swap = value.LLY;
					value.LLY = value.URY;
					value.URY = swap;
				}
				cosAnnotation[PdfNames.Rect] = value.CosArray;
			}
		}

		///<summary>
		/// Gets or sets annotation visual bounds.
		///</summary>
		public virtual PdfVisualRectangle VisualRectangle
		{
			get
			{
				// With a page, the cache is refreshed from Rect on each read. Without one, the
				// cached value is returned, which is null after LoadXFDF has loaded a rect.
				if (this.page != null)
					visualRectangle = this.StandardRectangle.GetVisualRectangle(this.Page);
				return visualRectangle;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("VisualRectangle", "VisualRectangle can't be null.");

				this.visualRectangle = value;
				// Without a page the value is only cached; the Page setter converts it into Rect
				// later.
				if (this.page != null)
					this.StandardRectangle = value.GetStandardRectangle(this.page);
			}
		}

		///<summary>
		/// Returns or set annotation normal appearance.
		///</summary>
		public virtual PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return this.appearance;
			}
			set
			{
				// Assigning the same reference does nothing.
				if (this.appearance != value)
				{
					this.appearance = value;
					if (appearance != null)
					{
						// Builds a new AP that holds only N, so any other appearance entries of
						// the old AP are discarded. A null value removes AP altogether.
						PdfCosDictionary dict = new PdfCosDictionary();
						dict[PdfNames.N] = appearance.ContentStreamContainer;

						cosAnnotation[PdfNames.AP] = dict;
						this.hasStandardAppearance = false;
					}
					else
						cosAnnotation[PdfNames.AP] = null;
				}
			}
		}

		#endregion

		#region PdfAnnotation - methods

		///<summary>
		/// Flattens the annotation into the page contents.
		///</summary>
		public void Flatten()
		{
			// Flattens without wrapping the drawing in a structure element.
			this.Flatten(null);
		}

		///<summary>
		/// Flattens the annotation into the page contents using the PdfStructureElement.
		///</summary>
		public virtual void Flatten(PdfStructureElement structureElement)
		{
			// Page must be set, since every path reads it. Drawing is skipped when Hidden,
			// Invisible or NoView is set, but the annotation is still removed from the page's
			// annotation list.
			if (!this.Hidden && !this.Invisible && !this.NoView)
			{
				PdfCosStream contents = null;
				bool shouldAtemp = true;

				// The page Contents entry is used as an array. A single entry or a missing
				// entry is first replaced by an array holding that entry, if any.
				PdfCosArray contentStreamArray = this.Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
				if (contentStreamArray == null)
				{
					PdfCosObject singleContent = this.Page.ContentStreamContainer[PdfNames.Contents];
					contentStreamArray = new PdfCosArray();
					if (singleContent != null)
						contentStreamArray.Add(singleContent);
					this.Page.ContentStreamContainer[PdfNames.Contents] = contentStreamArray;
				}

				// Looks for a content stream tagged with the custom Usage key equal to the
				// Annotations marker. If several are tagged, the last one wins, so annotations
				// flattened one after another share one stream.
				for (int i = 0; i < contentStreamArray.Length; i++)
				{
					PdfCosStream cosStream = contentStreamArray[i] as PdfCosStream;
					if (cosStream != null)
					{
						if (cosStream.GetKeyValueAsString(PdfCustomNames.Usage, "") == PdfCustomNames.Annotations.Value)
						{
							contents = cosStream;
							shouldAtemp = false;
						}
					}
				}

				// No tagged stream was found, so a new one is created and tagged. shouldAtemp
				// stays true so that it is appended below.
				if (contents == null)
				{
					contents = new PdfCosStream();
					contents[PdfCustomNames.Usage] = PdfCustomNames.Annotations;
					contents.InternalStream = new PdfBlockStream();
				}

				if (structureElement != null)
					this.Page.Graphics.BeginStructureElement(structureElement);

				// Replaces filtered data with its decoded bytes and drops Filter, so that the
				// appended operators are not mixed into encoded data.
				if (contents[PdfNames.Filter] != null)
				{
					contents.InternalStream = contents.DecodedStream;
					contents[PdfNames.Filter] = null;
				}

				this.FlattenAppearance(contents.InternalStream, false, false);

				if (structureElement != null)
					this.Page.Graphics.EndStructureElement();

				// Only a newly made stream is appended; it goes last in Contents, so it is drawn
				// after the existing page content.
				if (shouldAtemp)
					contentStreamArray.Add(contents);
			}
			// Runs whether or not anything was drawn.
			this.Page.Annotations.Remove(this);
		}

		///<summary>
		/// Generates annotation appearance stream and set AP entry of the annotaion dictionary.
		///</summary>
		///<param name="overrideExisting">Specifies if the existing appearance stream should be replaced with new one.</param>
		public void CreateAppearance(bool overrideExisting)
		{
			// Regenerates when AP is missing or is not a dictionary, or when overrideExisting is
			// true. UpdateAppearance is empty in this base class.
			if ((this.cosAnnotation[PdfNames.AP] as PdfCosDictionary == null) || overrideExisting)
			{
				this.UpdateAppearance(true);
			}
		}

		///<summary>
		/// Prepares the annotation before initialization.
		///</summary>
		public void BeginInit()
		{
			this.isInitialization = true;
		}

		///<summary>
		/// Takes action accordingly when the initialization has been completed.
		///</summary>
		public void EndInit()
		{
			this.isInitialization = false;
			// Clears the flag before regenerating, so UpdateAppearance sees initialization as
			// finished.
			this.UpdateAppearance(true);
		}


		///<summary>
		/// Creates a PdfAnnotation wrapper.
		///</summary>
		///<param name="cosAnn">Instance of the PdfCosDictionary.</param>
		internal static PdfAnnotation FromPdfCosDictionary(PdfCosDictionary cosAnn)
		{
			PdfAnnotation ann = null;

			// Picks the wrapper class from the Subtype string. The four text markup subtypes share
			// one class, Square and Polygon switch to cloud variants by border effect, and any
			// other or missing subtype falls back to a base PdfAnnotation with its appearance
			// wrapped. The result is never null.
			string subType = cosAnn.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subType == "Text")
			{
				ann = new PdfTextAnnotation(cosAnn);
			}
			else if (subType == "Stamp")
			{
				ann = new PdfRubberStampAnnotation(cosAnn);
			}
			else if (subType == "FileAttachment")
			{
				ann = new PdfFileAttachmentAnnotation(cosAnn);
			}
			else if (subType == "Circle")
			{
				ann = new PdfCircleAnnotation(cosAnn);
			}
			else if (subType == "Square")
			{
				// Reads S from the BE dictionary. For example, /BE << /S /C >> on a Square yields
				// PdfCloudSquareAnnotation, and a missing BE yields PdfSquareAnnotation.
				string effectStyle = "";
				PdfCosDictionary borderEffectDictionary = cosAnn[PdfNames.BE] as PdfCosDictionary;
				if (borderEffectDictionary != null)
				{
					effectStyle = borderEffectDictionary.GetKeyValueAsString(PdfNames.S, "");
				}

				if (effectStyle == "C")
				{
					ann = new PdfCloudSquareAnnotation(cosAnn);
				}
				else
				{
					ann = new PdfSquareAnnotation(cosAnn);
				}
			}
			else if (subType == "Ink")
			{
				// Ink is the only subtype that needs a call after construction, BindInput.
				ann = new PdfInkAnnotation(cosAnn);
				(ann as PdfInkAnnotation).BindInput();
			}
			else if (subType == "Line")
			{
				ann = new PdfLineAnnotation(cosAnn);
			}
			else if (subType == "Link")
			{
				ann = new PdfLinkAnnotation(cosAnn);
			}
			else if (subType == "Highlight")
			{
				ann = new PdfTextMarkupAnnotation(cosAnn);
			}
			else if (subType == "Underline")
			{
				ann = new PdfTextMarkupAnnotation(cosAnn);
			}
			else if (subType == "Squiggly")
			{
				ann = new PdfTextMarkupAnnotation(cosAnn);
			}
			else if (subType == "StrikeOut")
			{
				ann = new PdfTextMarkupAnnotation(cosAnn);
			}
			else if (subType == "FreeText")
			{
				ann = new PdfFreeTextAnnotation(cosAnn);
			}
			else if (subType == "Screen")
			{
				ann = new PdfScreenAnnotation(cosAnn);
			}
			else if (subType == "Sound")
			{
				ann = new PdfSoundAnnotation(cosAnn);
			}
			else if (subType == "RichMedia")
			{
				ann = new PdfRichMediaAnnotation(cosAnn);
			}
			else if (subType == "Polygon")
			{
				string effectStyle = "";
				PdfCosDictionary borderEffectDictionary = cosAnn[PdfNames.BE] as PdfCosDictionary;
				if (borderEffectDictionary != null)
				{
					effectStyle = borderEffectDictionary.GetKeyValueAsString(PdfNames.S, "");
				}

				if (effectStyle == "C")
				{
					ann = new PdfCloudPolygonAnnotation(cosAnn);
				}
				else
					ann = new PdfPolygonAnnotation(cosAnn);
			}
			else if (subType == "PolyLine")
			{
				ann = new PdfPolylineAnnotation(cosAnn);
			}
			else if (subType == "3D")
			{
				ann = new Pdf3DAnnotation(cosAnn);
			}
			else if (subType == "Redact")
			{
				ann = new PdfRedactionAnnotation(cosAnn);
			}
			else if (subType == "Popup")
			{
				ann = new PdfPopupAnnotation(cosAnn);
			}
			else
				ann = new PdfAnnotation(cosAnn, true);

			return ann;
		}

		/// <summary>
		/// Called at the end of the Page setter after Rect and rotation have been updated.
		/// </summary>
		protected virtual void OnPageUpdated(PdfPage page)
		{
		}

		internal virtual void SetColor(PdfColor color)
		{
			// A null colour removes C. In both cases the appearance is regenerated afterwards.
			if (color != null)
			{
				// Only gray, RGB and CMYK colour spaces are allowed; any other type throws before
				// C is touched.
				if (color.ColorSpace.Type != PdfColorSpaceType.Gray && color.ColorSpace.Type != PdfColorSpaceType.Rgb && color.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException("color", "Annotation must be gray, RGB or CMYK color.");
				}
				double[] array = color.Values;

				CosAnnotation[PdfNames.C] = new PdfCosArray(array);
			}
			else
				CosAnnotation[PdfNames.C] = null;
			this.UpdateAppearance(true);
		}

		internal virtual PdfColor GetColor()
		{
			PdfColor result = null;
			PdfCosArray items = CosAnnotation[PdfNames.C] as PdfCosArray;
			if (items != null)
			{
				double[] arrayBuffered = items.GetArrayBuffered();
				// The colour space is chosen by component count: 1 gives gray, 3 gives RGB and 4
				// gives CMYK. Any other count, including an empty array, returns null.
				switch (arrayBuffered.Length)
				{
					case 1:
						result = new PdfGrayColor(arrayBuffered[0]);
						break;
					case 3:
						// RGB components in the 0..1 range are scaled to bytes with rounding. For
						// example, 0.5 gives 255 × 0.5 + 0.5 = 128.
						result = new PdfRgbColor((byte)(255.0 * arrayBuffered[0] + 0.5), (byte)(255.0 * arrayBuffered[1] + 0.5), (byte)(255.0 * arrayBuffered[2] + 0.5));
						break;
					case 4:
						result = new PdfCmykColor(arrayBuffered[0], arrayBuffered[1], arrayBuffered[2], arrayBuffered[3]);
						break;
				}
			}
			return result;
		}

		internal virtual PdfCosStream GetStreamDictionary()
		{
			// Delegates to AnnotationHelper, passing this annotation, its dictionary and true.
			return AnnotationHelper.CreateAppearanceStream(this, this.cosAnnotation, true);
		}

		/// <summary>
		/// Empty here. SetColor, CreateAppearance and EndInit all call it, so the appearance is
		/// only regenerated when a subclass overrides it.
		/// </summary>
		internal virtual void UpdateAppearance(bool updateAppearance)
		{
		}

		internal virtual void InitAnnotationAppearanceData()
		{
			// Wraps AP/N only when it is a stream that has a BBox. A missing AP, or an N that is
			// not a stream, leaves appearance null.
			PdfCosDictionary ap = cosAnnotation[PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				PdfCosStream n = ap[PdfNames.N] as PdfCosStream;
				if (n != null && n[PdfNames.BBox] != null)
				{
					this.appearance = new PdfAnnotationAppearance(n);
					// Clears ShowAspect on the stream after it has been wrapped.
					n.ShowAspect = false;
				}
			}
		}

		internal virtual void HandleAdditionalActions()
		{
			// Each of the eight AA keys is loaded independently; missing keys leave their field
			// unchanged.
			PdfCosDictionary aa = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
			if (aa != null)
			{
				this.InitAdditionalAction(aa, PdfCustomNames.MouseEnter.Value, ref this.mouseEnter);
				this.InitAdditionalAction(aa, PdfCustomNames.MouseLeave.Value, ref this.mouseLeave);
				this.InitAdditionalAction(aa, PdfCustomNames.MouseDown.Value, ref this.mouseDown);
				this.InitAdditionalAction(aa, PdfCustomNames.MouseUp.Value, ref this.mouseUp);
				this.InitAdditionalAction(aa, PdfCustomNames.PageOpen.Value, ref this.pageOpen);
				this.InitAdditionalAction(aa, PdfCustomNames.PageClose.Value, ref this.pageClose);
				this.InitAdditionalAction(aa, PdfCustomNames.PageVisible.Value, ref this.pageVisible);
				this.InitAdditionalAction(aa, PdfCustomNames.PageInvisible.Value, ref this.pageInvisible);
			}

			// A is read last and overwrites mouseUp. If both AA's up action and A are present,
			// mouseUp comes from A.
			PdfCosDictionary a = cosAnnotation[PdfNames.A] as PdfCosDictionary;
			if (a != null)
			{
				this.mouseUp = PdfAction.CreateAction(a);
			}
		}

		protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
		{
			// Leaves the field untouched when the key is missing or its value is not a dictionary.
			PdfCosDictionary actionDictionary = aaDictionary[actionKey] as PdfCosDictionary;
			if (actionDictionary != null)
			{
				action = PdfAction.CreateAction(actionDictionary);
			}
		}

		internal void UpdateAdditionalAction(string actionKey, PdfAction action)
		{
			PdfCosDictionary aa;
			// Creates AA on first use and stores the action's own dictionary under the key.
			if (action != null)
			{
				aa = cosAnnotation[PdfNames.AA] as PdfCosDictionary;

				if (aa == null)
				{
					aa = new PdfCosDictionary();
					cosAnnotation[PdfNames.AA] = aa;
				}
				aa[actionKey] = action.CosAction;
			}
			else
			{
				aa = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
				if (aa != null)
				{
					aa[actionKey] = null;
					// AA is removed once its last key is gone. A null action when AA is absent
					// changes nothing.
					if (aa.Count == 0)
					{
						cosAnnotation[PdfNames.AA] = null;
					}
				}
			}
		}

		internal void FlattenAppearance(Stream contentStream, bool isWork, bool isShow)
		{
			// Flatten calls this with both flags false.
			AnnotationHelper.ExtractNodeFlatter(this, this.cosAnnotation, contentStream, isWork, isShow);
		}

		internal void UpdateAppearanceResources(int containerID)
		{
			PdfCosDictionary ap = cosAnnotation[PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				// Walks every AP entry, for example N, R and D. Entries whose value is not a
				// PdfCosDictionary are skipped.
				string[] keys = ap.Keys;
				foreach (string key in keys)
				{
					// The keys come back as strings and are mapped to name objects for indexing.
					PdfCosName name = PdfNames.GetMatchingName(key);
					PdfCosDictionary dict = ap[name] as PdfCosDictionary;

					if (dict != null)
					{
						this.ProcessResources(dict, containerID);
					}
				}
			}
		}

		internal PdfCosArray GetRotationMatrix()
		{
			// specified zero degrees rotation.
			PdfCosArray matrix = new PdfCosArray(1, 0, 0, 1, 0, 0);

			// Builds the [a b c d e f] matrix for Rotation, with a translation that keeps content
			// inside the Rect box. For example, 180 with a 100×50 Rect gives [-1 0 0 -1 100 50],
			// which maps (0,0) to (100,50). Unmatched values give the identity matrix.
			switch (this.Rotation)
			{
				case 90:
				case -270:
					// rotation 90 degrees counterclockwise
					matrix = new PdfCosArray(0, 1, -1, 0, this.StandardRectangle.Width, 0);
					break;
				case 180:
				case -180:
					// rotation 180 degrees counterclockwise
					matrix = new PdfCosArray(-1, 0, 0, -1, this.StandardRectangle.Width, this.StandardRectangle.Height);
					break;
				case 270:
				case -90:
					// rotation 270 degrees counterclockwise
					matrix = new PdfCosArray(0, -1, 1, 0, 0, this.StandardRectangle.Height);
					break;
			}

			return matrix;
		}

		private void ProcessResources(PdfCosDictionary resources, int containerID)
		{
			// The processed map is shared between all merge calls within this one invocation and
			// is rebuilt for every AP entry.
			Dictionary<PdfCosDictionary, PdfCosDictionary> processed = new Dictionary<PdfCosDictionary, PdfCosDictionary>();

			// A Form XObject merges its own Resources. Any other dictionary is treated as a map of
			// states, and each state's Resources are merged.
			if (resources.GetKeyValueAsString(PdfNames.Subtype, "") == "Form")
			{
				PdfCosDictionary nestedResources = resources[PdfNames.Resources] as PdfCosDictionary;
				if (nestedResources != null)
				{
					AnnotationHelper.MergingOptionClick(nestedResources, processed, containerID);
				}
			}
			else
			{
				string[] keys = resources.Keys;
				PdfCosName name = null;

				for (int i = 0; i < keys.Length; i++)
				{
					name = PdfNames.GetMatchingName(keys[i]);
					PdfCosDictionary dict = resources[name] as PdfCosDictionary;

					if (dict != null)
					{
						PdfCosDictionary nestedResources = dict[PdfNames.Resources] as PdfCosDictionary;
						if (nestedResources != null)
						{
							AnnotationHelper.MergingOptionClick(nestedResources, processed, containerID);
						}
					}
				}
			}
		}


		///<summary>
		/// Tests for a flag value.
		///</summary>
		private bool GetFlag(int bitFlag)
		{
			// A missing F, or one that is not a number, reads as 0, so every flag is false.
			int existingBitFlag = 0;

			PdfCosNumber number = this.cosAnnotation[PdfNames.F] as PdfCosNumber;
			if (number != null)
			{
				existingBitFlag = (int)number.Value;
			}

			// True only when all bits of the mask are set; every mask passed in this class is a
			// single bit.
			return (existingBitFlag & bitFlag) == bitFlag;
		}

		///<summary>
		/// Sets a flag on or off.
		///</summary>
		internal void SetFlag(int bitFlag, bool value)
		{
			PdfCosNumber number = this.cosAnnotation[PdfNames.F] as PdfCosNumber;
			// Creates F when it is missing so that the bit can be stored.
			if (number == null)
			{
				number = new PdfCosNumber();
				this.cosAnnotation[PdfNames.F] = number;
			}

			int existingBitFlag = (int)number.Value;

			// For example, F 4 with Hidden set to true becomes 4 | 2 = 6, and then clearing Print
			// gives 6 & ~4 = 2.
			if (value)
			{
				existingBitFlag |= bitFlag;
			}
			else
			{
				existingBitFlag &= ~bitFlag;
			}

			number.Value = existingBitFlag;
		}


		internal void WriteXFDF(XmlWriter writer, int pageNumber)
		{
			// Writes nothing unless the subclass opens the element. Attributes are written before
			// any child node, because XmlWriter rejects attributes after content.
			if (this.WriteXFDFStartElement(writer))
			{
				writer.WriteAttributeString(PdfNames.P.Value, pageNumber.ToString());
				this.WriteXFDFAttributes(writer);
				this.WriteXFDFChildNodes(writer, pageNumber);

				this.WriteXFDFEndElement(writer);
			}
		}

		///<summary>
		/// Writes the xfdf StartElement and optionally xfdf specific attributes and sets pageNumber.
		///</summary>
		protected virtual bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// The base class opens no element, so WriteXFDF skips plain PdfAnnotation instances.
			return false;
		}

		///<summary>
		/// Writes xfdf specific attributes.
		///</summary>
		protected virtual void WriteXFDFAttributes(XmlWriter xtw)
		{
			// Builds a comma-joined flag list. When Invisible is off, the first name keeps a
			// leading comma, so Print alone gives ",print". LoadXFDF drops the empty entry, so the
			// value reads back correctly.
			string flags = string.Empty;

			if (Invisible)
				flags = "invisible";

			if (Hidden)
				flags += ",hidden";

			if (Print)
				flags += ",print";

			if (NoZoom)
				flags += ",nozoom";

			if (NoRotate)
				flags += ",norotate";

			if (NoView)
				flags += ",noview";

			if (ReadOnly)
				flags += ",readonly";

			if (Locked)
				flags += ",locked";

			if (LockedContents)
				flags += ",lockedcontents";

			if (ToggleNoView)
				flags += ",togglenoview";

			// The flags attribute is left out when no flag is set.
			if (flags != string.Empty)
			{
				xtw.WriteAttributeString("flags", flags);
			}

			// NM is written even when it is empty.
			xtw.WriteAttributeString(PdfNames.NM.Value, this.ID);

			PdfStandardRectangle sr = this.StandardRectangle;
			// Written with the invariant culture and up to 13 decimals, for example
			// "10,20.5,110,70.25", which is the format LoadXFDF parses.
			xtw.WriteAttributeString(PdfNames.Rect.Value, string.Format(CultureInfo.InvariantCulture, "{0:0.#############},{1:0.#############},{2:0.#############},{3:0.#############}", sr.LLX, sr.LLY, sr.URX, sr.URY));

			// Dates equal to DateTime.MinValue are left out.
			if (this.ModifiedDate != DateTime.MinValue)
				xtw.WriteAttributeString(PdfNames.M.Value, PdfCosString.ConvertFromDateTime(this.ModifiedDate));

			if (this.CreationDate != DateTime.MinValue)
				xtw.WriteAttributeString(PdfNames.CreationDate.Value, PdfCosString.ConvertFromDateTime(this.CreationDate));
		}

		///<summary>
		/// Writes xfdf specific child nodes.
		///</summary>
		protected virtual void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			// The contents element is always written, even when it is empty. A linked popup is
			// written as a nested element with the same page number.
			xtw.WriteStartElement(PdfNames.Contents.Value);
			xtw.WriteString(this.Contents);
			xtw.WriteEndElement();

			if (this.Popup != null)
				this.Popup.WriteXFDF(xtw, pageNumber);
		}

		///<summary>
		/// Writes the xfdf EndElement for annotation node.
		///</summary>
		protected void WriteXFDFEndElement(XmlWriter xtw)
		{
			// Closes the element that WriteXFDFStartElement opened.
			xtw.WriteEndElement();
		}


		///<summary>
		/// Loads xfdf data containers for the derived annotations.
		///</summary>
		///<param name="element">Instance of the XmlNode</param>
		internal virtual void LoadXFDF(XmlNode element, XmlNameCache cache)
		{
			string sPNC;

			// Every attribute is optional, and only those present change the annotation. The page
			// attribute is stored as a number under the Page key, and a non-integer value is
			// ignored.
			if (element.Attributes.TryGetValue(cache.GetName(PdfNames.P.Value), out sPNC))
			{
				int pageNumber = -1;
				if (int.TryParse(sPNC, out pageNumber))
				{
					cosAnnotation[PdfNames.Page] = new PdfCosNumber(pageNumber);
				}
			}

			string m;

			if (element.Attributes.TryGetValue(cache.GetName(PdfNames.M.Value), out m))
			{
				this.ModifiedDate = PdfCosString.ConvertToDateTime(m);
			}

			string fl;

			// When the flags attribute is present, every flag is set or cleared from the list, so
			// flags not listed are switched off. When it is absent, the existing flags, such as
			// the default Print bit, are kept.
			if (element.Attributes.TryGetValue(cache.GetName("flags"), out fl))
			{
				List<string> flagList = new List<string>();
				foreach (string flag in fl.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
					flagList.Add(flag.Trim());

				this.Invisible = flagList.Contains("invisible");
				this.Hidden = flagList.Contains("hidden");
				this.Print = flagList.Contains("print");
				this.NoZoom = flagList.Contains("nozoom");
				this.NoRotate = flagList.Contains("norotate");
				this.NoView = flagList.Contains("noview");
				this.ReadOnly = flagList.Contains("readonly");
				this.Locked = flagList.Contains("locked");
				this.LockedContents = flagList.Contains("lockedcontents");
				this.ToggleNoView = flagList.Contains("togglenoview");
			}

			string name;

			if (element.Attributes.TryGetValue(cache.GetName(PdfNames.NM.Value), out name))
			{
				this.ID = name;
			}

			string rect;

			if (element.Attributes.TryGetValue(cache.GetName(PdfNames.Rect.Value), out rect))
			{
				// Needs at least four parts, and any extra parts are ignored. A part that fails to
				// parse sets its coordinate to 0, because TryParse yields 0 on failure. For
				// example, "10,20,x,40" gives URX 0.
				string[] parts = rect.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length > 0x03)
				{
					PdfStandardRectangle standardRectangle = this.StandardRectangle;
					double val;

					// The coordinates are set on the rectangle returned by StandardRectangle.
					double.TryParse(parts[0x00], NumberStyles.Number, CultureInfo.InvariantCulture, out val);
					standardRectangle.LLX = val;

					double.TryParse(parts[0x01], NumberStyles.Number, CultureInfo.InvariantCulture, out val);
					standardRectangle.LLY = val;

					double.TryParse(parts[0x02], NumberStyles.Number, CultureInfo.InvariantCulture, out val);
					standardRectangle.URX = val;

					double.TryParse(parts[0x03], NumberStyles.Number, CultureInfo.InvariantCulture, out val);
					standardRectangle.URY = val;

					// Clearing the cache stops a later Page assignment from overwriting the loaded
					// Rect with stale visual bounds.
					this.visualRectangle = null;
				}
			}

			string CD;

			if (element.Attributes.TryGetValue(cache.GetName(PdfNames.CreationDate.Value), out CD))
			{
				this.CreationDate = PdfCosString.ConvertToDateTime(CD);
			}

			// The text of the Contents child goes through the Contents setter.
			XmlNode contents = element.SelectSingleNode(new string[] { PdfNames.Contents.Value });
			if (contents != null)
			{
				this.Contents = contents.Content;
			}

			// A new popup is linked through the Popup setter first and only then loaded from the
			// nested element.
			XmlNode popupNode = element.SelectSingleNode(new string[] { "popup" });
			if (popupNode != null)
			{
				this.Popup = new PdfPopupAnnotation();
				this.Popup.LoadXFDF(popupNode, cache);
			}
		}

		///<summary>
		/// Creates an instance of the PdfAnnotation class represented by the xml element.
		///</summary>
		///<param name="element">Instance of the XmlNode</param>
		internal static PdfAnnotation CreateFromXFDF(XmlNode element, XmlNameCache cache)
		{
			PdfAnnotation annotation = null;

			string type;

			// Dispatches on the element name. Square and Polygon switch to cloud variants when the
			// IntentValue attribute equals "PolygonCloud"; an absent attribute leaves type null,
			// which selects the plain class. The four markup names set TextMarkupType.
			string name = element.Name.Value;
			switch (name)
			{
				case PdfCustomNames.Text:
					{
						annotation = new PdfTextAnnotation();
						break;
					}
				case PdfCustomNames.FreeText:
					{
						annotation = new PdfFreeTextAnnotation();
						break;
					}
				case PdfCustomNames.Line:
					{
						annotation = new PdfLineAnnotation();
						break;
					}
				case PdfCustomNames.Square:
					{
						element.Attributes.TryGetValue(cache.GetName(PdfCustomNames.IntentValue), out type);
						if (type == "PolygonCloud")
						{
							annotation = new PdfCloudSquareAnnotation();
						}
						else
							annotation = new PdfSquareAnnotation();
						break;
					}
				case PdfCustomNames.Circle:
					{
						annotation = new PdfCircleAnnotation();
						break;
					}
				case PdfCustomNames.Polygon:
					{
						element.Attributes.TryGetValue(cache.GetName(PdfCustomNames.IntentValue), out type);
						if (type == "PolygonCloud")
						{
							annotation = new PdfCloudPolygonAnnotation();
						}
						else
							annotation = new PdfPolygonAnnotation();
						break;
					}
				case PdfCustomNames.Polyline:
					{
						annotation = new PdfPolylineAnnotation();
						break;
					}
				case PdfCustomNames.Highlight:
					{
						annotation = new PdfTextMarkupAnnotation();
						((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.Highlight;
						break;
					}
				case PdfCustomNames.Underline:
					{
						annotation = new PdfTextMarkupAnnotation();
						((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.Underline;
						break;
					}
				case PdfCustomNames.Squiggly:
					{
						annotation = new PdfTextMarkupAnnotation();
						((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.Squiggly;
						break;
					}
				case PdfCustomNames.StrikeOut:
					{
						annotation = new PdfTextMarkupAnnotation();
						((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
						break;
					}
				case PdfCustomNames.Stamp:
					{
						annotation = new PdfRubberStampAnnotation();
						break;
					}
				case PdfCustomNames.Ink:
					{
						annotation = new PdfInkAnnotation();
						break;
					}
				case PdfCustomNames.Popup:
					{
						annotation = new PdfPopupAnnotation();
						break;
					}
				case PdfCustomNames.FileAttachment:
					{
						annotation = new PdfFileAttachmentAnnotation();
						break;
					}
				case PdfCustomNames.Sound:
					{
						annotation = new PdfSoundAnnotation();
						break;
					}
				case PdfCustomNames.Link:
					{
						annotation = new PdfLinkAnnotation();
						break;
					}
				case PdfCustomNames.Redact:
					{
						annotation = new PdfRedactionAnnotation();
						break;
					}

				// Unrecognised element names return null without loading anything.
				default:
					break;
			}

			// BeginInit and EndInit bracket the load, so that the appearance is rebuilt after all
			// attributes have been applied.
			if (annotation != null)
			{
				annotation.BeginInit();
				annotation.LoadXFDF(element, cache);
				annotation.EndInit();
			}

			return annotation;
		}

		#endregion
	}
}
