/*
 * Wraps an annotation's COS dictionary so that most properties read from and write straight into
 * it: flag bits in F, the rectangle in Rect, dates, name and contents, the appearance under AP,
 * and actions under AA and A. Instances come from CreateAnnotation, which picks a subclass from
 * the Subtype of an imported dictionary, or from CreateFromXmlNode, which picks one from an XFDF
 * element name and fills it between BeginInit and EndInit. Assigning Page turns the cached visual
 * rectangle into Rect and may copy the page rotation. Flatten draws the appearance into a tagged
 * page content stream and then removes the annotation from the page. GenerateXFdfAnnotationNode
 * writes the XFDF form through virtual hooks that subclasses override.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Wpf;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents base class for all annotations.
	/// </summary>
	public class PdfAnnotation
	{
		#region Protected fields
		/// <summary>
		/// Both constructors allocate 32 entries here; nothing in this class reads the array.
		/// </summary>
		protected double[] doubleBuffer;
		// has an InitXXX been issued?
		protected bool isInitialization;
		/// <summary>
		/// The base class sets Unknown in both constructors and never changes it.
		/// </summary>
		protected PdfAnnotationType annotationType;
		/// <summary>
		/// A new value is made per instance, also for imported annotations, so it does not identify
		/// the same annotation across loads.
		/// </summary>
		private System.Guid guid;
		/// <summary>
		/// Backing dictionary for almost every property below; replacing it through CosAnnotation
		/// changes what all of them read and write.
		/// </summary>
		protected PdfCosDictionary cosAnnotation;
		/// <summary>
		/// Starts true in both constructors and becomes false once a non-null NormalAppearance is
		/// assigned.
		/// </summary>
		protected bool hasStandardAppearance;
		
		/// <summary>
		/// The eight action fields mirror entries of the AA dictionary: setters write through
		/// SetActionInDictionary, and GetAdditionalActions fills them when importing.
		/// </summary>
		private PdfAction mouseenter;
		private PdfAction mouseleave;
		private PdfAction mousedown;
		private PdfAction mouseup;
		private PdfAction pageopen;
		private PdfAction pageclose;
		private PdfAction pagevisible;
		private PdfAction pageinvisible;
		protected PdfPage page;
		#endregion
		
		#region Private fields

		/// <summary>
		/// Linked both ways by the Popup setter: this annotation's Popup key points at the popup's
		/// dictionary, and the popup is handed this annotation through SelectDrive.
		/// </summary>
		PdfPopupAnnotation popup;
		/// <summary>
		/// Holds the rectangle while no page is attached; once Page is set, VisualRectangle
		/// rebuilds it from Rect on every read.
		/// </summary>
		protected PdfVisualRectangle visualRectangle;
		/// <summary>
		/// Set from an existing AP/N stream on import or through NormalAppearance; Rotation also
		/// pushes its value into it.
		/// </summary>
		protected PdfAnnotationAppearance appearance;
		#endregion
		
		#region Public properties

		/// <summary>
		/// Gets the annotation type.
		/// </summary>
		public PdfAnnotationType Type
		{
			get
			{
				return annotationType;
			}
		}
		
		public Guid Guid
		{
			get
			{
				return guid;
			}			
		}
		
		internal PdfCosDictionary CosAnnotation
		{
			get
			{
				return cosAnnotation;
			}
			set
			{
				cosAnnotation = value;
			}
		}
		
		public bool HasStandardAppearance
		{
			get
			{
				return hasStandardAppearance;
			}
		}
		
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return cosAnnotation;
			}
		}
		
		public PdfAction MouseEnter
		{
			get
			{
				return mouseenter;
			}
			set
			{
				mouseenter = value;
				SetActionInDictionary(PdfNames.E.Value, mouseenter);
			}
		}

		public PdfAction MouseLeave
		{
			get
			{
				return mouseleave;
			}
			set
			{
				mouseleave = value;
				SetActionInDictionary(PdfNames.X.Value, mouseleave);
			}
		}

		public PdfAction MouseDown
		{
			get
			{
				return mousedown;
			}
			set
			{
				mousedown = value;
				SetActionInDictionary(PdfNames.D.Value, mousedown);
			}
		}

		public PdfAction MouseUp
		{
			get
			{
				return mouseup;
			}
			set
			{
				mouseup = value;
				SetActionInDictionary(PdfNames.U.Value, mouseup);
				// The plain A entry is cleared because GetAdditionalActions loads A into mouseup;
				// without this a reloaded file would show the old A action instead of the new AA U
				// action.
				cosAnnotation[PdfNames.A] = null;
			}
		}
		
		public PdfAction PageOpen
		{
			get
			{
				return pageopen;
			}
			set
			{
				pageopen = value;
				SetActionInDictionary(PdfNames.PO.Value, pageopen);
			}
		}

		public PdfAction PageClose
		{
			get
			{
				return pageclose;
			}
			set
			{
				pageclose = value;
				SetActionInDictionary(PdfNames.PC.Value, pageclose);
			}
		}

		public PdfAction PageVisible
		{
			get
			{
				return pagevisible;
			}
			set
			{
				pagevisible = value;
				SetActionInDictionary(PdfNames.PV.Value, pagevisible);
			}
		}

		public PdfAction PageInvisible
		{
			get
			{
				return pageinvisible;
			}
			set
			{
				pageinvisible = value;
				SetActionInDictionary(PdfNames.PI.Value, pageinvisible);
			}
		}
		/// <summary>
		/// Gets or sets the page that belongs to this annotation.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return page;
			}
			internal set
			{
				page = value;
				// Setting null only stores it: Rect, rotation and OnPageUpdated are left as they
				// were.
				if (page != null)
				{
					if (visualRectangle != null)
					{
						// Converts the rectangle kept while detached into page coordinates and
						// writes it into Rect, so a rectangle set before attaching is not lost.
						RemoveContext = ControlStack.AttachEmulator(visualRectangle, page);
					}
					// do the rotation factor.
					if (Rotation == 0)
					{
						if (0 != page.Rotation)
						{
							// Page rotation is copied only when the annotation has rotation 0, the
							// page has a non-zero rotation and no custom rotation key exists.
							// Example: page at 90, new annotation with no key, so Rotation becomes
							// 90.
							if (cosAnnotation[PdfCustomNames.Rotation.Value] == null)
							{
								Rotation = page.Rotation;
							}
						}
					}
					OnPageUpdated(page);
				}

			}
		}

		/// <summary>
		/// Gets or sets a popup for this annotation.
		/// </summary>
		public PdfPopupAnnotation Popup
		{
			get
			{
				return popup;
			}
			set
			{
				if (popup != null)
				{
					// The previous popup gets CopyDisk before it is replaced or cleared, so it
					// stops being tied to this annotation.
					popup.CopyDisk();
				}
				popup = value;
				if (popup == null)
				{
					CosAnnotation[PdfNames.Popup] = null;
				}
				else
				{
					CosAnnotation[PdfNames.Popup] = popup.CosAnnotation;
					popup.SelectDrive(this);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the rotation that should be applied when displaying the page/annotations.
		/// </summary>
		public virtual int Rotation
		{
			get
			{
				// A missing key reads as 0; a negative stored value is shifted into 0..359, e.g.
				// -90 becomes 270.
				int rotation = cosAnnotation.AddQueue(PdfCustomNames.Rotation.Value, 0);
				if (rotation < 0)
				{
					rotation = 360 + rotation;
				}
				
				return rotation;
			}
			set
			{
				// Only the four right-angle values pass, so 45 or 360 throw; a negative value such
				// as -90 is rejected too.
				if ((0 != value) && (90 != value) && (180 != value) && (270 != value))
				{
					throw new ArgumentOutOfRangeException("value");
				}
				cosAnnotation[PdfNames.Rotate] = new PdfCosNumber(value);
				if (appearance != null)
				{
					// Keeps an existing appearance object in step with the new angle; without an
					// appearance only the dictionary changes.
					appearance.ViewTeltanex = value;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the annotation identifier string.
		/// </summary>
		public string ID
		{
			get
			{
				return cosAnnotation.GetKeyValueAsString(PdfNames.NM, string.Empty);				
			}
			set
			{
				// Null removes NM entirely, and the getter then returns an empty string instead of
				// null.
				if (value != null)
				{
					cosAnnotation[PdfNames.NM] = new PdfCosString(value);
				}
				else
				{
					cosAnnotation[PdfNames.NM] = null;
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the annotation contents.
		/// </summary>
		public virtual string Contents
		{
			get
			{
				return cosAnnotation.GetKeyValueAsString(PdfNames.Contents, string.Empty);
			}
			set
			{
				// Writes only when the text differs, so assigning the current contents leaves the
				// dictionary untouched.
				if (value != Contents)
				{
					cosAnnotation[PdfNames.Contents] = new PdfCosString(value);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the annotation creation date.
		/// </summary>
		public DateTime CreationDate
		{
			get
			{
				// A missing CreationDate entry is passed on as an empty string; the resulting
				// DateTime comes from TextFileCollection.ShowDockingPane.
				return TextFileCollection.ShowDockingPane(cosAnnotation.GetKeyValueAsString(PdfNames.CreationDate, string.Empty));				
			}
			set
			{
				// Compared against the parsed current value, so re-assigning the same date adds no
				// new entry.
				if (value != CreationDate)
				{
					cosAnnotation[PdfNames.CreationDate] = new PdfCosString(TextFileCollection.ReplaceFile(value));
				}
			}			
		}
		
		/// <summary>
		/// Gets or sets the date of the last modification made to the annotation.
		/// </summary>
		public DateTime ModifiedDate
		{
			get
			{
				return TextFileCollection.ShowDockingPane(cosAnnotation.GetKeyValueAsString(PdfNames.M, string.Empty));
			}
			set
			{
				if (value != ModifiedDate)
				{
					cosAnnotation[PdfNames.M] = new PdfCosString(TextFileCollection.ReplaceFile(value));
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the value of “Invisible” flag. 
		/// If set to true, don’t display the annotation if it does not belong to one of 
		/// the standard annotation types and no annotation handler is available.
		/// </summary>
		public bool Invisible
		{
			get
			{
				// Each flag property tests one bit mask of F through IsBitSetInFlagsValue: 1, 2,
				// 4, 8, 16, 32, 64, 128, 256 and 512 in the order below.
				return IsBitSetInFlagsValue(1);				
			}
			set
			{
				SetBitInFlags(1, value);				
			}
		}

		/// <summary>
		/// Gets or sets the value of “Hidden” flag.
		/// If set to true, don’t display the annotation or print it or allow it to interact 
		/// with the user, regardless of its annotation type or whether an annotation handler is available.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return IsBitSetInFlagsValue(2);
			}
			set
			{
				SetBitInFlags(2, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “Print” flag. If set to true, print the annotation when the page is printed.
		/// </summary>
		public bool Print
		{
			get
			{
				return IsBitSetInFlagsValue(4);
			}
			set
			{
				SetBitInFlags(4, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “No Zoom” flag. If set to true,
		/// do not scale the annotations appearance stream as the  associated page is zoomed in or out on the screen.
		/// </summary>
		public bool NoZoom
		{
			get
			{				
				return IsBitSetInFlagsValue(8);
			}
			set
			{
				SetBitInFlags(8, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “No Rotate” flag.
		/// If set to true, do not rotate the annotation's appearance stream to match the 
		/// rotation of the page.
		/// </summary>
		public bool NoRotate
		{
			get
			{				
				return IsBitSetInFlagsValue(16);
			}
			set
			{
				SetBitInFlags(16, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “No View” flag.
		/// If set to true, don’t display the annotation on the screen or
		/// allow it to respond to the user when the page is viewed interactively
		/// (The annotation may be printed or displayed by a printer if the Print flag is also set.)
		/// </summary>
		public bool NoView
		{
			get
			{				
				return IsBitSetInFlagsValue(32);
			}
			set
			{
				SetBitInFlags(32, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “Read Only” flag. If set to true, 
		/// don't allow changes to the annotation's  appearance stream or annotation's properties.
		/// However changes to the annotations location, size or deletion are allowed.
		/// </summary>
		public bool ReadOnly
		{
			get
			{				
				return IsBitSetInFlagsValue(64);
			}
			set
			{
				SetBitInFlags(64, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “Locked” flag. If set to true, 
		/// don't allow deletion or change to the annotations properties or location or size.
		/// However the annotation's  properties can be changed.
		/// </summary>
		public bool Locked
		{
			get
			{				
				return IsBitSetInFlagsValue(128);
			}
			set
			{
				SetBitInFlags(128, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “Toggle No View” flag.
		/// Setting it to true has an effect only for annotations whose NoView flag if not set,
		/// If the flag value was true, this setting is ignored.
		/// </summary>
		public bool ToggleNoView
		{
			get
			{				
				return IsBitSetInFlagsValue(256);
			}
			set
			{
				SetBitInFlags(256, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of “Locked Content” flag.
		/// If set to true, don’t allow the content  of the annotation
		/// to be changed by the application, regardless of the	value of the ReadOnly flag.
		/// </summary>
		public bool LockedContents
		{
			get
			{				
				return IsBitSetInFlagsValue(512);
			}
			set
			{
				SetBitInFlags(512, value);
			}
		}

		internal virtual PdfStandardRectangle RemoveContext
		{
			get
			{
				// A missing or non-array Rect yields a default rectangle instead of null, so
				// callers can read its coordinates without a check.
				PdfCosArray cosRectArray = cosAnnotation[PdfNames.Rect] as PdfCosArray;
				if (cosRectArray == null)
				{
					return new PdfStandardRectangle();
				}
				return new PdfStandardRectangle(cosRectArray);
			}
			set
			{
				// Null throws; otherwise the passed rectangle itself is reordered before being
				// stored.
				if (value == null)
					throw new ArgumentNullException("value", ExceptionMessages.NullMessage);
				
				// Normalises the corners so lower-left really is lower-left. Example: LLX 10 and
				// URX 2 are swapped to 2 and 10, and the same check runs on Y.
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
				cosAnnotation[PdfNames.Rect] = value.BatchBuildMethod;
			}
		}
		
		/// <summary>
		/// Gets or sets the visual rectangle of the annotation.
		/// </summary>
		public virtual PdfVisualRectangle VisualRectangle
		{
			get
			{
				// While attached, every read rebuilds the field from Rect through
				// ControlStack.GenerateIcon, so later Rect changes show up here.
				if (page != null)
				{
					visualRectangle = ControlStack.GenerateIcon(RemoveContext, Page);
				}
				return visualRectangle;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", ExceptionMessages.NullMessage);
				
				visualRectangle = value;
				if (page != null)
				{
					// Without a page, only the field is kept; Rect is written when Page is
					// assigned later.
					RemoveContext = ControlStack.AttachEmulator(value, page);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the appearance for annotation.
		/// </summary>
		public virtual PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// Assigning the same instance does nothing, so reassigning does not rebuild AP.
				if (appearance != value)
				{
					appearance = value;
					if (appearance != null)
					{
						// The new AP dictionary holds only N, so any other entries of the old AP
						// are dropped.
						PdfCosDictionary apDict = new PdfCosDictionary();
						apDict[PdfNames.N] = appearance.ContentStreamContainer;
						cosAnnotation[PdfNames.AP] = apDict;
						hasStandardAppearance = false;
					}
					else
					{
						cosAnnotation[PdfNames.AP] = null;
					}
				}
			}
		}

		#endregion

		#region Public instance methods

		/// <summary>
		/// Renders the annotation appearence to the content stream to its container page.
		/// </summary>
		public void Flatten()
		{
			Flatten(null);
		}
		
		public virtual void Flatten(PdfStructureElement structureElement)
		{
			// Hidden, Invisible or NoView skip all drawing, but the annotation is still removed
			// from the page at the end.
			if (!Hidden)
			{
				if (!Invisible && !NoView)
				{

					//Need to check if the page already has the appearance generated from annotations
					PdfCosStream contentStream = null;
					bool newStreamNeeded = true;
					// A single contents stream, or no contents at all, is turned into an array
					// before the loop reads its length.
					PdfCosArray contentsArray = Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
					if (contentsArray == null)
					{
						PdfCosObject existingContents = Page.ContentStreamContainer[PdfNames.Contents];
						contentsArray = new PdfCosArray();
						if (existingContents != null)
						{
							contentsArray.Add(existingContents);
						}
						Page.ContentStreamContainer[PdfNames.Contents] = contentsArray;
					}
					// Looks for a stream tagged with timerID equal to messageToken, so every
					// annotation flattened on this page appends to one shared stream; with several
					// tagged streams the last one wins.
					for (int i = 0; i < contentsArray.Length; i++)
					{
						PdfCosStream pdfCosStreamTemp = contentsArray[i] as PdfCosStream;
						if (pdfCosStreamTemp != null)
						{
							if (pdfCosStreamTemp.GetKeyValueAsString(PdfCustomNames.timerID, "") == PdfCustomNames.messageToken.Value)
							{
								contentStream = pdfCosStreamTemp;
								newStreamNeeded = false;
							}
						}

					} 

					if (contentStream == null)
					{
						// A new stream gets the same tag so that later Flatten calls find and
						// reuse it.
						contentStream = new PdfCosStream();
						contentStream[PdfCustomNames.timerID] = PdfCustomNames.messageToken;
						contentStream.InternalStream = new PdfBlockStream();
					}
					if (structureElement != null)
					{
						Page.Graphics.BeginStructureElement(structureElement);
					}
					// A filtered stream is replaced by its decoded bytes and the Filter entry is
					// removed, so the operators appended next are not mixed with encoded data.
					if (contentStream[PdfNames.Filter] != null)
					{
						contentStream.InternalStream = contentStream.DecodedStream;
						contentStream[PdfNames.Filter] = null;
					}
					// The appearance operators are appended to the stream; when a structure
					// element is given, the Begin and End calls around this one wrap it as marked
					// content.
					GetAnnotationContentOperators(contentStream.InternalStream, false, false);
					if (structureElement != null)
					{
						Page.Graphics.EndStructureElement();
					}

					// Only a new stream is appended, and it goes last in Contents, so it is drawn
					// over the existing page content.
					if (newStreamNeeded)
					{
						contentsArray.Add(contentStream);
					}
				}
			}
			// This runs whether or not anything was drawn, so the annotation always leaves the
			// page's annotation list.
			Page.Annotations.Remove(this);
		}
		
		/// <summary>
		/// Creates annotation appearence (if it doesn't exist) and sets it to NormalAppearance.
		/// </summary>
		/// <param name="overrideExisting">Force to generate new appearence, even there is already existed one.</param>
		public void CreateAppearance(bool overrideExisting)
		{
			// Regenerates when AP is missing or is not a dictionary, or when overrideExisting
			// forces it; GenerateAppearanceStream is empty here and does its work only in
			// subclasses.
			if ((cosAnnotation[PdfNames.AP] as PdfCosDictionary) == null || overrideExisting)
			{
				GenerateAppearanceStream(true);
			}
		}
		
		/// <summary>
		/// Pairs with EndInit, and CreateFromXmlNode calls them around InitializeFromXmlNode; the
		/// flag is only set and cleared in this class.
		/// </summary>
		public void BeginInit()
		{
			isInitialization = true;
		}
		
		public void EndInit()
		{
			isInitialization = false;
			// The appearance is always rebuilt with force set, whatever changed during
			// initialisation.
			GenerateAppearanceStream(true);
		}

		#endregion
		
		#region Public static methods
		
		internal static PdfAnnotation CreateAnnotation(PdfCosDictionary cosAnnotation)
		{			
			PdfAnnotation memberAnnotation = null;
			
			// Chooses the wrapper class from the Subtype name; the four text-markup subtypes share
			// PdfTextMarkupAnnotation, and Widget maps to PdfScreenAnnotation.
			string subtype = cosAnnotation.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
			if (subtype == PdfCustomNames.Text.Value)
			{
				memberAnnotation = new PdfTextAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Stamp.Value)
			{
				memberAnnotation = new PdfRubberStampAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.FileAttachment.Value)
			{
				memberAnnotation = new PdfFileAttachmentAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Circle.Value)
			{
				memberAnnotation = new PdfCircleAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Square.Value)
			{
				// Square and Polygon look at the S entry of the BE dictionary: Cloudy picks the
				// cloud variant, and anything else, including a missing BE, picks the plain one.
				string border = string.Empty;
				PdfCosDictionary beDict = cosAnnotation[PdfNames.BE] as PdfCosDictionary;
				if (beDict != null)
				{
					border = beDict.GetKeyValueAsString(PdfNames.S, string.Empty);
				}
				if (border == PdfCustomNames.Cloudy.Value)
				{
					memberAnnotation = new PdfCloudSquareAnnotation(cosAnnotation);
				}
				else
				{
					memberAnnotation = new PdfSquareAnnotation(cosAnnotation);
				}
			}
			else if (subtype == PdfCustomNames.Ink.Value)
			{
				memberAnnotation = new PdfInkAnnotation(cosAnnotation);
				((PdfInkAnnotation)memberAnnotation).DisconnectMemory();
			}
			else if (subtype == PdfCustomNames.Line.Value)
			{
				memberAnnotation = new PdfLineAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Link.Value)
			{
				memberAnnotation = new PdfLinkAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Squiggly.Value)
			{
				memberAnnotation = new PdfTextMarkupAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.StrikeOut.Value)
			{
				memberAnnotation = new PdfTextMarkupAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Underline.Value)
			{
				memberAnnotation = new PdfTextMarkupAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Highlight.Value)
			{
				memberAnnotation = new PdfTextMarkupAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.FreeText.Value)
			{
				memberAnnotation = new PdfFreeTextAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Widget.Value)
			{
				memberAnnotation = new PdfScreenAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Sound.Value)
			{
				memberAnnotation = new PdfSoundAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.RichMedia.Value)
			{
				memberAnnotation = new PdfRichMediaAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Polygon.Value)
			{
				string border = string.Empty;
				PdfCosDictionary beDict = cosAnnotation[PdfNames.BE] as PdfCosDictionary;
				if (beDict != null)
				{
					border = beDict.GetKeyValueAsString(PdfNames.S, string.Empty);
				}
				if (border == PdfCustomNames.Cloudy.Value)
				{
					memberAnnotation = new PdfCloudPolygonAnnotation(cosAnnotation);
				}
				else
				{
					memberAnnotation = new PdfPolygonAnnotation(cosAnnotation);
				}
			}
			else if (subtype == PdfCustomNames.Polyline.Value)
			{
				memberAnnotation = new PdfPolylineAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.ThreeD.Value)
			{
				memberAnnotation = new Pdf3DAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Redaction.Value)
			{
				memberAnnotation = new PdfRedactionAnnotation(cosAnnotation);
			}
			else if (subtype == PdfCustomNames.Popup.Value)
			{
				memberAnnotation = new PdfPopupAnnotation(cosAnnotation);
			}
			else
			{
				// We don't know this annotation type, do the best thing possible.
				memberAnnotation = new PdfAnnotation(cosAnnotation, true);
			}
			return memberAnnotation;
		}

		#endregion
		
		#region Protected constructors

		/// <summary>
		/// Creates the new annotation.
		/// </summary>
		protected PdfAnnotation()
		{
			// Sets up a new annotation: Type Annot, F 4 so only Print is on, modification date
			// now, the guid as NM, and a 1 by 1 rectangle at the origin in both Rect and the
			// visual rectangle.
			doubleBuffer = new double[32];
			guid = System.Guid.NewGuid();
			cosAnnotation = new PdfCosDictionaryContainer();
			cosAnnotation[PdfNames.Type] = PdfNames.Annot;
			cosAnnotation[PdfNames.F] = new PdfCosNumber(4); // Print is always on. Default.
			cosAnnotation[PdfNames.M] = new PdfCosString(TextFileCollection.ReplaceFile(DateTime.Now));
			cosAnnotation[PdfNames.NM] = new PdfCosString(guid.ToString("D")); // seems a good idea to have a unique name
			cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] {0.0, 0.0, 1.0, 1.0});
			visualRectangle = new PdfVisualRectangle(0, 0, 1.0, 1.0);			
			
			annotationType = PdfAnnotationType.Unknown;
			// Goes through the property setter, so CreationDate is stored as a formatted string
			// like M above.
			CreationDate = DateTime.Now;
			hasStandardAppearance = true;
		}

		/// <summary>
		/// Constructor used when importing annotations from PDF.
		/// </summary>
		internal PdfAnnotation(PdfCosDictionary cosAnnotation, bool generateAppearance)
		{
			// Keeps the imported dictionary as it is: no defaults for F, NM, Rect or dates are
			// added, unlike the parameterless constructor.
			guid = System.Guid.NewGuid();
			this.cosAnnotation = cosAnnotation;
			this.annotationType = PdfAnnotationType.Unknown;
			doubleBuffer = new double[32];
			hasStandardAppearance = true;
			
			if(generateAppearance)
			{
				// Must come before GetAdditionalActions only by order of writing; the two read
				// separate keys (AP versus AA and A).
				GetExistingAppearance();
			}
			GetAdditionalActions();
		}

		#endregion

		#region Protected methods

		/// <summary>
		/// Hook that runs at the end of the Page setter once a non-null page is attached; the base
		/// version does nothing.
		/// </summary>
		protected virtual void OnPageUpdated(PdfPage page)
		{
		}
		
		#endregion

		#region Internal and Private methods
		
		internal virtual void SetBorderColor(PdfColor value)
		{
			if (value != null)
			{
				// Only Gray, RGB and CMYK are accepted; other color spaces throw before C is
				// changed.
				if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
				    (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
				    (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
				{
					throw new ArgumentOutOfRangeException("value", "Only Gray, RGB and CMYK colors are supported.");
				}
				double[] components = value.HideDialog;
				cosAnnotation[PdfNames.C] = new PdfCosArray(components);
			}
			else
			{
				cosAnnotation[PdfNames.C] = null;
			}
			
			// The appearance is regenerated after every change, also when the color was removed.
			GenerateAppearanceStream(true);
		}

		internal virtual PdfColor GetBorderColor()
		{
			PdfColor color = null;
			
			PdfCosArray arrayC = cosAnnotation[PdfNames.C] as PdfCosArray;
			
			if (arrayC != null)
			{
				double[] components = arrayC.CloneView();
				
				// The number of components picks the color model: 1 gray, 3 RGB, 4 CMYK; any other
				// count, and a missing C, return null.
				switch (components.Length)
				{
					case 1:
						color = new PdfGrayColor(components[0]);
						break;
					case 3:
						// RGB components from 0 to 1 are scaled to bytes with rounding, e.g. 0.5
						// gives 255 * 0.5 + 0.5 = 128.
						color = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), 
						                        (byte)(255.0 * components[1] + 0.5), 
						                        (byte)(255.0 * components[2] + 0.5));
						break;
					case 4:
						color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
						break;
				}
			}
			return color;
		}

		internal virtual PdfCosStream CreateDefaultAppearanceStream()
		{
			return RegistryDictionary.ReplaceFile(this, cosAnnotation, true);
		}

		internal virtual void GenerateAppearanceStream(bool force)
		{
		}
		
		internal virtual void GetExistingAppearance()
		{
			// Only an AP whose N entry is a stream with a BBox is adopted; state dictionaries
			// under N or streams without BBox leave appearance null.
			PdfCosDictionary apDict = cosAnnotation[PdfNames.AP] as PdfCosDictionary;
			if (apDict != null)
			{	//annotation have some stream, use one as appearance
				PdfCosStream resDictionary = apDict[PdfNames.N] as PdfCosStream;
				if (resDictionary != null && resDictionary[PdfNames.BBox] != null)
				{
					appearance = new PdfAnnotationAppearance(resDictionary);
					resDictionary.BatchBuildDomain = false;
				}
			}
		}
		
		internal virtual void GetAdditionalActions()
		{
			// Additional actions. 
			// See if we should add mouse down and mouse up actions.
			PdfCosDictionary cosAA = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
			if (cosAA != null)
			{
				InitAdditionalAction(cosAA, PdfNames.E.Value, ref mouseenter);
				InitAdditionalAction(cosAA, PdfNames.X.Value, ref mouseleave);
				InitAdditionalAction(cosAA, PdfNames.D.Value, ref mousedown);
				InitAdditionalAction(cosAA, PdfNames.U.Value, ref mouseup);
				InitAdditionalAction(cosAA, PdfNames.PO.Value, ref pageopen);
				InitAdditionalAction(cosAA, PdfNames.PC.Value, ref pageclose);
				InitAdditionalAction(cosAA, PdfNames.PV.Value, ref pagevisible);
				InitAdditionalAction(cosAA, PdfNames.PI.Value, ref pageinvisible);
			}

			// Action. 
			// See if we should add an action to go with the annotation.
			PdfCosDictionary cosA = cosAnnotation[PdfNames.A] as PdfCosDictionary;
			// A plain A action overrides whatever AA U supplied, so MouseUp shows A when both
			// exist.
			if (cosA != null)
			{
				mouseup = PdfAction.CreateAction(cosA);
			}
				
		}
		
		protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
		{
			// Through the ref, a missing or non-dictionary entry leaves the field as it was
			// instead of clearing it.
			PdfCosDictionary actionDictionary = aaDictionary[actionKey] as PdfCosDictionary;
			if (actionDictionary != null)
			{
				action = PdfAction.CreateAction(actionDictionary);
			}
		}

		internal void SetActionInDictionary(string actionKey, PdfAction action)
		{
			PdfCosDictionary cosAA;
			if (action != null)
			{
				// AA is created on first use, so annotations without actions carry no empty AA.
				cosAA = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
				if (cosAA == null)
				{
					cosAA = new PdfCosDictionary();
					cosAnnotation[PdfNames.AA] = cosAA;
				}
				cosAA[actionKey] = action.CosAction;
			}
			else
			{
				cosAA = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
				if (cosAA != null)
				{
					cosAA[actionKey] = null;
					// Removing the last action also removes the AA dictionary itself.
					if (cosAA.Count == 0)
					{
						cosAnnotation[PdfNames.AA] = null;
					}
				}
			}
		}

		internal void GetAnnotationContentOperators(Stream stream, bool preserveFormXObjectOutline, bool asGrouping)
		{
			RegistryDictionary.GenerateMenuItem(this, cosAnnotation, stream, preserveFormXObjectOutline, asGrouping);
		}
		
		internal void ProcessAppearanceResources(int mode)
		{
			PdfCosDictionary apDict = cosAnnotation[PdfNames.AP] as PdfCosDictionary;			
			if (apDict != null)
			{
				// Each AP entry that is a dictionary (such as N, R or D) has its resources handed
				// to ProcessAppearanceEntryResources with the same mode.
				foreach (string key in apDict.Keys)
				{
					PdfCosName entryName = PdfNames.GetMatchingName(key);
					PdfCosDictionary appearanceEntry = apDict[entryName] as PdfCosDictionary;
					if (appearanceEntry != null)
					{
						ProcessAppearanceEntryResources(appearanceEntry, mode);
					}
				}												
			}
		}

		internal PdfCosArray GetRotationMatrix()
		{
			// Identity for 0 and for any angle not listed; the translation column takes Width or
			// Height from Rect. Example: Rect 100 wide and 50 high at 90 gives [0 1 -1 0 100 0].
			PdfCosArray matrix = new PdfCosArray(new double[] {1.0, 0.0, 0.0, 1.0, 0.0, 0.0});
			switch (Rotation)
			{
				case 90:
				case -270:
					matrix = new PdfCosArray(new double[] {0.0, 1.0, -1.0, 0.0, RemoveContext.Width, 0.0});
					break;
				case 180:
				case -180:
					matrix = new PdfCosArray(new double[] {-1.0, 0.0, 0.0, -1.0, RemoveContext.Width, RemoveContext.Height});
					break;
				case 270:
				case -90:
					matrix = new PdfCosArray(new double[] {0.0, -1.0, 1.0, 0.0, 0.0, RemoveContext.Height});
					break;
			}
			return matrix;
		}
		
		private void ProcessAppearanceEntryResources(PdfCosDictionary appearanceEntry, int mode)
		{			
			// The cache is shared by all states of one entry and passed to each
			// ControlStack.LoadDisk call, but is new for each entry.
			Dictionary<PdfCosDictionary, PdfCosDictionary> cache = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
			// A Form entry has its own Resources; anything else is treated as a dictionary of
			// named states, each with its Resources.
			if (appearanceEntry.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == "Form")
			{
				PdfCosDictionary resources = appearanceEntry[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					ControlStack.LoadDisk(resources, cache, mode);
				}
			}
			else
			{
				string[] keys = appearanceEntry.Keys;
				for (int i = 0; i < keys.Length; i++)
				{
					PdfCosName stateName = PdfNames.GetMatchingName(keys[i]);
					PdfCosDictionary stateAppearance = appearanceEntry[stateName] as PdfCosDictionary;
					if (stateAppearance != null)
					{
						PdfCosDictionary stateResources = stateAppearance[PdfNames.Resources] as PdfCosDictionary;
						if (stateResources != null)
						{
							ControlStack.LoadDisk(stateResources, cache, mode);
						}
					}
				}
			}
		}
		
		private bool IsBitSetInFlagsValue(int index)
		{
			int annotationFlag = 0;
			
			PdfCosNumber flags = cosAnnotation[PdfNames.F] as PdfCosNumber;
			if (flags != null)
			{
				// A missing F reads as 0, so every flag reads false.
				annotationFlag = (int)flags.Value;
			}
			
			// index is a bit mask, not a position. Example: F = 6 reports Hidden (2) and Print (4)
			// set, Invisible (1) clear.
			return ((annotationFlag & index) == index);
		}
		
		internal void SetBitInFlags(int index, bool value)
		{
			PdfCosNumber flags = cosAnnotation[PdfNames.F] as PdfCosNumber;
			if (flags == null)
			{
				// A missing F is created on the first write, starting from the PdfCosNumber
				// default value.
				flags = new PdfCosNumber();
				cosAnnotation[PdfNames.F] = flags;
			}
			int currentValue = (int)flags.Value;
			
			if (value)
			{
				// Sets or clears only the one bit. Example: F = 4, setting Hidden gives 6;
				// clearing Print then gives 2.
				currentValue |= index;
			}
			else
			{
				currentValue &= ~index;
			}
			flags.Value = currentValue;
		}

		internal void GenerateXFdfAnnotationNode(XmlWriter writer, int pageNumber)
		{
			// The base WriteXFDFStartElement returns false, so nothing at all is written unless a
			// subclass opens an element.
			if (WriteXFDFStartElement(writer))
			{
				writer.WriteAttributeString(PdfCustomNames.Page.Value, pageNumber.ToString());
				WriteXFDFAttributes(writer);
				// Child nodes come before the end element, so a popup is nested inside its
				// parent's XFDF element.
				WriteXFDFChildNodes(writer, pageNumber);
				WriteXFDFEndElement(writer);
			}
		}
		
		protected virtual bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Subclasses override this to write their own element name and return true.
			return false;
		}
		
		protected virtual void WriteXFDFAttributes(XmlWriter xtw)
		{
			string annotationFlags = string.Empty;
			
			// Do this first bit value to maintain order.
			if (Invisible)
			{
				annotationFlags = PdfCustomNames.Annot_Invisible.Value;
			}
			if (Hidden)
			{
				annotationFlags += PdfCustomNames.Annot_Hidden.Value;
			}
			if (Print)
			{
				annotationFlags += PdfCustomNames.Annot_Print.Value;
			}
			if (NoZoom)
			{
				annotationFlags += PdfCustomNames.Annot_NoZoom.Value;
			}
			if (NoRotate)
			{
				annotationFlags += PdfCustomNames.Annot_NoRotate.Value;
			}
			if (NoView)
			{
				annotationFlags += PdfCustomNames.Annot_NoView.Value;
			}
			if (ReadOnly)
			{
				annotationFlags += PdfCustomNames.Annot_ReadOnly.Value;
			}
			if (Locked)
			{
				annotationFlags += PdfCustomNames.Annot_Locked.Value;
			}
			if (LockedContents)
			{
				annotationFlags += PdfCustomNames.Annot_LockedContents.Value;
			}
			if (ToggleNoView)
			{
				annotationFlags += PdfCustomNames.Annot_ToggleNoView.Value;
			}
			
			// The flags attribute is written only when at least one flag is set; the names are
			// joined in the order of the checks above.
			if (annotationFlags != string.Empty)
			{
				xtw.WriteAttributeString(PdfCustomNames.Annot_Flags.Value, annotationFlags);
			}
			// Always written, as an empty string when NM is missing.
			xtw.WriteAttributeString(PdfCustomNames.Name.Value, ID);
			
			PdfStandardRectangle rect = RemoveContext;
			// Invariant culture keeps the decimal point, e.g. "0,0,1,1" for the default rectangle,
			// and matches the parsing in InitializeFromXmlNode.
			xtw.WriteAttributeString(PdfCustomNames.Rectangle.Value, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", rect.LLX, rect.LLY, rect.URX, rect.URY));
			
			// A date equal to DateTime.MinValue is left out instead of being written.
			if (ModifiedDate != DateTime.MinValue)
			{
				xtw.WriteAttributeString(PdfCustomNames.Date.Value, TextFileCollection.ReplaceFile(ModifiedDate));
			}
			if (CreationDate != DateTime.MinValue)
			{
				xtw.WriteAttributeString(PdfNames.CreationDate.Value, TextFileCollection.ReplaceFile(CreationDate));
			}
		}

		protected virtual void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			// The Contents element is written even when the text is empty.
			xtw.WriteStartElement("Contents");
			xtw.WriteString(Contents);			
			xtw.WriteEndElement();
			if (Popup != null)
			{
				Popup.GenerateXFdfAnnotationNode(xtw, pageNumber);
			}
		}
		
		protected void WriteXFDFEndElement(XmlWriter xtw)
		{						
			xtw.WriteEndElement();
		}
		
		internal virtual void InitializeFromXmlNode(XmlNode annotationNode, XmlNameCache nameCache)
		{
			string buf;

			int pageNumber;
			if (annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.Page.Value), out buf))
			{
				pageNumber = -1;
				// The page number is stored in the dictionary only when the attribute parses as an
				// integer.
				if (int.TryParse(buf, out pageNumber))
				{
					cosAnnotation[PdfNames.Page] = new PdfCosNumber(pageNumber);
				}
			}
			if (annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.Date.Value), out buf))
			{
				ModifiedDate = TextFileCollection.ShowDockingPane(buf);
			}
			if (annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.Annot_Flags.Value), out buf))
			{
				// A present flags attribute sets every flag from whether its name occurs in the
				// text, so flags it does not name, including the default Print, are cleared.
				Invisible = buf.Contains(PdfCustomNames.Annot_Invisible.Value);
				Hidden = buf.Contains(PdfCustomNames.Annot_Hidden.Value);
				Print = buf.Contains(PdfCustomNames.Annot_Print.Value);
				NoZoom = buf.Contains(PdfCustomNames.Annot_NoZoom.Value);
				NoRotate = buf.Contains(PdfCustomNames.Annot_NoRotate.Value);
				NoView = buf.Contains(PdfCustomNames.Annot_NoView.Value);
				ReadOnly = buf.Contains(PdfCustomNames.Annot_ReadOnly.Value);
				Locked = buf.Contains(PdfCustomNames.Annot_Locked.Value);
				LockedContents = buf.Contains(PdfCustomNames.Annot_LockedContents.Value);
				ToggleNoView = buf.Contains(PdfCustomNames.Annot_ToggleNoView.Value);
			}
			if (annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.Name.Value), out buf))
			{
				ID = buf;
			}
			if (annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.Rectangle.Value), out buf))
			{
				string[] numberStrings = buf.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				if (numberStrings.Length > 3)
				{
					PdfStandardRectangle rect = RemoveContext;
					double d;
					double.TryParse(numberStrings[0], NumberStyles.Number, CultureInfo.InvariantCulture, out d);
					rect.LLX = d;
					double d2;
					double.TryParse(numberStrings[1], NumberStyles.Number, CultureInfo.InvariantCulture, out d2);
					rect.LLY = d2;
					double d3;
					double.TryParse(numberStrings[2], NumberStyles.Number, CultureInfo.InvariantCulture, out d3);
					rect.URX = d3;
					double d4;
					double.TryParse(numberStrings[3], NumberStyles.Number, CultureInfo.InvariantCulture, out d4);
					rect.URY = d4;
					visualRectangle = null;
				}
			}
			// Read after the other attributes; CreationDate and ModifiedDate each go through their
			// setter, which writes only when the value changes.
			if (annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfNames.CreationDate.Value), out buf))
			{
				CreationDate = TextFileCollection.ShowDockingPane(buf);
			}
			XmlNode contentsNode = annotationNode.SelectSingleNode(new string[]{"Contents"});
			if (contentsNode != null)
			{
				Contents = contentsNode.Content;
			}
			XmlNode popupNode = annotationNode.SelectSingleNode(new string[]{"popup"});
			if (popupNode != null)
			{
				// The popup is attached through the Popup setter before it is filled, so it is
				// already linked to this annotation and its dictionary is in the Popup key.
				Popup = new PdfPopupAnnotation();
				Popup.InitializeFromXmlNode(popupNode, nameCache);
			}
		}

		internal static PdfAnnotation CreateFromXmlNode(XmlNode annotationNode, XmlNameCache nameCache)
		{
			PdfAnnotation annotation = null;
			string name = annotationNode.Name.Value;
			string value;
			// Element names match lowercase only; an unknown name leaves annotation null, and null
			// is returned without reading any attributes.
			switch (name)
			{
				case "text":
					annotation = new PdfTextAnnotation();
					break;
				case "freetext":
					annotation = new PdfFreeTextAnnotation();
					break;
				case "line":
					annotation = new PdfLineAnnotation();
					break;
				case "square":
					// A missing attribute leaves value null, which selects the plain square; only
					// the exact text Cloud selects the cloud variant.
					annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.AnnotationType.Value), out value);
					if (value == "Cloud")
					{
						annotation = new PdfCloudSquareAnnotation();
					}
					else
					{
						annotation = new PdfSquareAnnotation();
					}
					break;
				case "circle":
					annotation = new PdfCircleAnnotation();
					break;
				case "polygon":
					annotationNode.Attributes.TryGetValue(nameCache.GetName(PdfCustomNames.AnnotationType.Value), out value);
					if (value == "Cloud")
					{
						annotation = new PdfCloudPolygonAnnotation();
					}
					else
					{
						annotation = new PdfPolygonAnnotation();
					}
					break;
				case "polyline":
					annotation = new PdfPolylineAnnotation();
					break;
				case "highlight":
					// The text-markup variants share one class and differ only in TextMarkupType,
					// which is set before the node is read.
					annotation = new PdfTextMarkupAnnotation();
					((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.Highlight;
					break;
				case "underline":
					annotation = new PdfTextMarkupAnnotation();
					((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.Underline;
					break;
				case "squiggly":
					annotation = new PdfTextMarkupAnnotation();
					((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.Squiggly;
					break;
				case "strikeout":
					annotation = new PdfTextMarkupAnnotation();
					((PdfTextMarkupAnnotation)annotation).TextMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
					break;
				case "stamp":
					annotation = new PdfRubberStampAnnotation();
					break;
				case "ink":
					annotation = new PdfInkAnnotation();
					break;
				case "popup":
					annotation = new PdfPopupAnnotation();
					break;
				case "fileattachment":
					annotation = new PdfFileAttachmentAnnotation();
					break;
				case "sound":
					annotation = new PdfSoundAnnotation();
					break;
				case "link":
					annotation = new PdfLinkAnnotation();
					break;
				case "redact":
					annotation = new PdfRedactionAnnotation();
					break;
			}
			if (annotation != null)
			{
				// Wrapping the read in BeginInit and EndInit ends it with one forced appearance
				// rebuild after all properties are in place.
				annotation.BeginInit();
				annotation.InitializeFromXmlNode(annotationNode, nameCache);
				annotation.EndInit();
			}
			return annotation;
		}
		#endregion
	}
}
