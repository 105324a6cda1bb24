using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Actions;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.Mono;
using XmlNode = MivaFen.Core.Xml.XmlNode;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
	public class PdfAnnotation
	{
		/// <summary>
		/// This is a reusable buffer that can be used in PDF annotations.
		/// </summary>
		protected double[] doubleBuffer;

		/// <summary>
		/// Flag that indicates if annotation is created as a result of the PdfDocument initialization. Annotations that are created as a result of the initialization do not have modification date by default.
		/// </summary>
		protected bool isInitialization;

		/// <summary>
		/// Contains the type of annotation.
		/// </summary>
		protected PdfAnnotationType annotationType;

		private Guid guid;

		/// <summary>
		/// Contains the dictionary that contains all annotation information.
		/// </summary>
		protected PdfCosDictionary cosAnnotation;

		/// <summary>
		/// Indicates if annotation apperarance stream is standard.
		/// </summary>
		protected bool hasStandardAppearance;

		private PdfAction mouseEnterAction;
		private PdfAction mouseLeaveAction;
		private PdfAction mouseDownAction;
		private PdfAction mouseUpAction;
		private PdfAction pageOpenAction;
		private PdfAction pageCloseAction;
		private PdfAction pageVisibleAction;
		private PdfAction pageInvisibleAction;

		/// <summary>
		/// Contains the reference to the page that contains annotation.
		/// </summary>
		protected PdfPage page;

		private PdfPopupAnnotation popup;

		/// <summary>
		/// Contains the general annotatiom visual rectangle properties.
		/// </summary>
		protected PdfVisualRectangle visualRectangle;

		/// <summary>
		/// Contains annotation appearance.
		/// </summary>
		protected PdfAnnotationAppearance appearance;

		/// <summary>
		/// Creates annotation from the COS dictionary.
		/// </summary>
		/// <param name="annotationDictionary"></param>
		/// <param name="parseAppearance"></param>
		internal PdfAnnotation(PdfCosDictionary annotationDictionary, bool parseAppearance)
		{
			guid = Guid.NewGuid();
			this.cosAnnotation = annotationDictionary;
			this.annotationType = PdfAnnotationType.Unknown;
			// The 32-slot scratch buffer is allocated before any parsing that might use it.
			doubleBuffer = new double[32];
			hasStandardAppearance = true;
			// The appearance is parsed before actions. ViewCommand only reads action keys, so the
			// order matters only for subclasses that override these methods.
			if (parseAppearance) this.TestMenuItem();
			this.ViewCommand();
		}

		/// <summary>
		/// Creates new empty annotation.
		/// </summary>
		protected PdfAnnotation()
		{
			doubleBuffer = new double[32];
			guid = Guid.NewGuid();
			this.cosAnnotation = new PdfCosDictionaryContainer();
			cosAnnotation[PdfNames.Type] = PdfNames.Annot;
			// F=4 turns on only the Print flag (bit value 4 in GetFlag), so new annotations print
			// by default.
			cosAnnotation[PdfNames.F] = new PdfCosNumber(4);
			cosAnnotation[PdfNames.M] = new PdfCosString(MivaFen.Mono.ControlContext.DeleteNode(DateTime.Now));
			cosAnnotation[PdfNames.NM] = new PdfCosString(guid.ToString(ClientSettings.CloneDirectory(127509)));
			// A 1x1 placeholder rect keeps Rect valid until a real rectangle is set.
			cosAnnotation[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			visualRectangle = new PdfVisualRectangle(0, 0, 1, 1);
			this.annotationType = PdfAnnotationType.Unknown;
			// Set through the property so that it goes through the same date encoding as other
			// writes.
			this.CreationDate = DateTime.Now;
			hasStandardAppearance = true;
		}

		/// <summary>
		/// Gets annotation subtype.
		/// </summary>
		public PdfAnnotationType Type
		{
			get
			{
				return this.annotationType;
			}
		}

		/// <summary>
		/// Gets id that is assigned to each made annotation.
		/// </summary>
		/// <remarks>This id is unique to the annotation object.</remarks>
		public Guid Guid
		{
			get
			{
				return this.guid;
			}
		}

		/// <summary>
		/// Gets or sets the COS annotation object.
		/// </summary>
		internal PdfCosDictionary DetachIcon
		{
			get
			{
				return this.cosAnnotation;
			}
			set
			{
				cosAnnotation = value;
			}
		}

		/// <summary>
		/// Gets if annotation has standard appearance.
		/// </summary>
		public bool HasStandardAppearance
		{
			get
			{
				return hasStandardAppearance;
			}
		}

		/// <summary>
		/// Gets COS annotation dictionary.
		/// </summary>
		public PdfCosDictionary CosDictionary
		{
			get
			{
				return this.cosAnnotation;
			}
		}

		/// <summary>
		/// Gets or sets mouse enter action.
		/// </summary>
		public MivaFen.Actions.PdfAction MouseEnter
		{
			get
			{
				return mouseEnterAction;
			}
			set
			{
				mouseEnterAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(26557), mouseEnterAction);
			}
		}

		/// <summary>
		/// Gets or sets mouse leave action.
		/// </summary>
		public MivaFen.Actions.PdfAction MouseLeave
		{
			get
			{
				return mouseLeaveAction;
			}
			set
			{
				mouseLeaveAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(457788), mouseLeaveAction);
			}
		}

		/// <summary>
		/// Gets or sets mouse button down action.
		/// </summary>
		public MivaFen.Actions.PdfAction MouseDown
		{
			get
			{
				return mouseDownAction;
			}
			set
			{
				mouseDownAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(24081), mouseDownAction);
			}
		}

		/// <summary>
		/// Gets or sets mouse up action. 
		/// </summary>
		public MivaFen.Actions.PdfAction MouseUp
		{
			get
			{
				return mouseUpAction;
			}
			set
			{
				mouseUpAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(24053), mouseUpAction);
				// MouseUp also owns the plain A key, because ViewCommand loads A into
				// mouseUpAction. A is cleared so that a stale A entry does not sit beside the AA
				// entry.
				cosAnnotation[PdfNames.A] = null;
			}
		}

		/// <summary>
		/// Gets or sets action that is performed when page that contains annotation is opened.
		/// </summary>
		public MivaFen.Actions.PdfAction PageOpen
		{
			get
			{
				return pageOpenAction;
			}
			set
			{
				pageOpenAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(455331), pageOpenAction);
			}
		}

		/// <summary>
		/// Gets or sets action that is performed when page that contains annotation is closed.
		/// </summary>
		public MivaFen.Actions.PdfAction PageClose
		{
			get
			{
				return pageCloseAction;
			}
			set
			{
				pageCloseAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(455245), pageCloseAction);
			}
		}

		/// <summary>
		/// Gets or sets action that is performed when page is visible in viewer.
		/// </summary>
		public MivaFen.Actions.PdfAction PageVisible
		{
			get
			{
				return pageVisibleAction;
			}
			set
			{
				pageVisibleAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(455662), pageVisibleAction);
			}
		}

		/// <summary>
		/// Gets or sets action that is performed when page is not visible in viewer.
		/// </summary>
		public MivaFen.Actions.PdfAction PageInvisible
		{
			get
			{
				return pageInvisibleAction;
			}
			set
			{
				pageInvisibleAction = value;
				ConnectEditor(ClientSettings.CloneDirectory(455303), pageInvisibleAction);
			}
		}

		/// <summary>
		/// Gets or sets the page of the annotation.
		/// </summary>
		public PdfPage Page
		{
			get
			{
				return this.page;
			}
			internal set
			{
				this.page = value;
				if (this.page != null)
				{
					if (this.visualRectangle != null)
					{
						// The stored rectangle is recomputed from the visual rectangle against the
						// new page. This must happen before OnPageUpdated so that overrides see
						// page-space coordinates.
						this.ResolveQueue = PathQueue.DeployDatabase(this.visualRectangle, this.page);
					}
						
					// Page rotation is inherited only when the annotation reads back as 0 and the
					// lookup keyed by CloneDirectory(820) returns nothing. An annotation that has
					// been rotated on purpose is never overwritten.
					if (Rotation == 0) // if annotation has no rotation defined use page rotation
					{
						if (this.page.Rotation != 0)
						{
							if (cosAnnotation[ClientSettings.CloneDirectory(820)] == null) 
							{
								Rotation = page.Rotation;
							}
						}
					}

					// Called only for a non-null page. Setting Page to null just clears the field.
					OnPageUpdated(this.page);
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation popup.
		/// </summary>
		public PdfPopupAnnotation Popup
		{
			get
			{
				return popup;
			}
			set
			{
				// The old popup is disconnected before it is replaced, so it no longer points back
				// at this annotation.
				if (popup != null)
				{
					popup.DisconnectClient();
				}

				popup = value;
				if (popup == null)
				{
					DetachIcon[PdfNames.Popup] = null;
				}
				else
				{
					// The Popup key shares the popup's own dictionary object rather than a copy.
					// Later edits to the popup are therefore reflected in this dictionary.
					DetachIcon[PdfNames.Popup] = popup.DetachIcon;
					popup.SelectMethod(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation rotation in degrees.
		/// </summary>
		public virtual int Rotation
		{
			get
			{
				// A stored negative rotation is folded into 0..359 by adding 360. For example, -90
				// reads back as 270, so callers comparing against 90/180/270 still match.
				int rotation = cosAnnotation.ChangeConnection(ClientSettings.CloneDirectory(71439), 0);
				if (rotation < 0)
				{
					rotation = 360 + rotation;
				}
				return rotation;
			}
			set
			{
				// Only the four right angles are accepted. Any other value, including negatives
				// and 360, throws before the dictionary is touched.
				if (value != 0 && value != 90 && value != 180 && value != 270) throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(13099));
				
				cosAnnotation[PdfNames.Rotate] = new PdfCosNumber(value);
				if (appearance != null)
				{
					// Keeps an existing appearance in step with the new rotation. When there is no
					// appearance, only the Rotate key changes.
					appearance.HideGroup = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation ID.
		/// </summary>
		/// <remarks>This ID is saved within PDF document and can be used as a unique identifier of the pdf annotation in PDF document.</remarks>
		public string ID
		{
			get
			{
				return cosAnnotation.GetKeyValueAsString(PdfNames.NM, "");
			}
			set
			{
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
		/// Gets or sets annotation contents.
		/// </summary>
		public virtual string Contents
		{
			get
			{
				return cosAnnotation.GetKeyValueAsString(PdfNames.Contents, "");
			}
			set
			{
				if (value != this.Contents)
				{
					cosAnnotation[PdfNames.Contents] = new PdfCosString(value);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets annotation creation date in local time.
		/// </summary>
		public DateTime CreationDate
		{
			get
			{
				return MivaFen.Mono.ControlContext.CloneTextFile(cosAnnotation.GetKeyValueAsString(PdfNames.CreationDate, ""));
			}
			set
			{
				if (value != this.CreationDate)
				{
					cosAnnotation[PdfNames.CreationDate] = new PdfCosString(MivaFen.Mono.ControlContext.DeleteNode(value));
				}
			}
		}
		
		/// <summary>
		/// Gets or sets annotation last modified date in local time.
		/// </summary>
		public DateTime ModifiedDate
		{
			get
			{
				return MivaFen.Mono.ControlContext.CloneTextFile(cosAnnotation.GetKeyValueAsString(PdfNames.M, ""));
			}
			set
			{
				if (value != this.ModifiedDate)
				{
					cosAnnotation[PdfNames.M] = new PdfCosString(MivaFen.Mono.ControlContext.DeleteNode(value));
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation is invisible.
		/// </summary>
		public bool Invisible
		{
			get
			{
				return GetFlag(1);
			}
			set
			{
				UncheckMenu(1, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation is hidden.
		/// </summary>
		public bool Hidden
		{
			get
			{
				return GetFlag(2);
			}
			set
			{
				UncheckMenu(2, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation is printable.
		/// </summary>
		public bool Print
		{
			get
			{
				return GetFlag(4);
			}
			set
			{
				UncheckMenu(4, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation scales with its parent page.
		/// </summary>
		public bool NoZoom
		{
			get
			{
				return GetFlag(8);
			}
			set
			{
				UncheckMenu(8, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation rotates with its parent page.
		/// </summary>
		public bool NoRotate
		{
			get
			{
				return GetFlag(16);
			}
			set
			{
				UncheckMenu(16, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation should be shown only when mouse pointer is over it.
		/// </summary>
		public bool NoView
		{
			get
			{
				return GetFlag(32);
			}
			set
			{
				UncheckMenu(32, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation is read only.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return GetFlag(64);
			}
			set
			{
				UncheckMenu(64, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation is locked.
		/// </summary>
		public bool Locked
		{
			get
			{
				return GetFlag(128);
			}
			set
			{
				UncheckMenu(128, value);
			}
		}

		/// <summary>
		/// Gets or sets a vaule indicating whether annotation should be shown when mouse pointer is over it.
		/// </summary>
		public bool ToggleNoView
		{
			get
			{
				return GetFlag(256);
			}
			set
			{
				UncheckMenu(256, value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether annotation content is locked.
		/// </summary>
		public bool LockedContents
		{
			get
			{
				return GetFlag(512);
			}
			set
			{
				UncheckMenu(512, value);
			}
		}

		/// <summary>
		/// Gets or sets annotation rectangle in user space as defined in PDF Reference 1.7 section 8.3.2.3.
		/// </summary>
		internal virtual PdfStandardRectangle ResolveQueue
		{
			get
			{
				PdfCosArray rectCos = cosAnnotation[PdfNames.Rect] as PdfCosArray;
				if (rectCos == null)
				{
					//Missing rect key return empty rectangle;
					return new PdfStandardRectangle();
				}
				else
				{
					return new PdfStandardRectangle(rectCos);
				}
			}
			set
			{
				if (value == null) throw new ArgumentNullException(ClientSettings.CloneDirectory(625221), ClientSettings.CloneDirectory(625246));

				// Corners are swapped so the stored rectangle is always normalized, with LL <= UR
				// on both axes. This mutates the caller's rectangle instance.
				if (value.LLX > value.URX)
				{
					double x = value.LLX;
					value.LLX = value.URX;
					value.URX = x;
				}

				if (value.LLY > value.URY)
				{
					double x = value.LLY;
					value.LLY = value.URY;
					value.URY = x;
				}


				cosAnnotation[PdfNames.Rect] = value.CloneDirectory;
			}
		}
		
		/// <summary>
		/// Gets or sets annotation visible rectangle.
		/// </summary>
		public virtual PdfVisualRectangle VisualRectangle
		{
			get
			{
				// Without a page, the cached visual rectangle is returned as-is. With a page, it
				// is rebuilt from Rect on every read, so a value stored earlier can be replaced.
				if (this.page != null)
				{
					visualRectangle = PathQueue.Register(this.ResolveQueue, this.Page);
				}
				return visualRectangle;
			}
			set
			{
				if (value == null) throw new ArgumentNullException(ClientSettings.CloneDirectory(625327), ClientSettings.CloneDirectory(625246));

				visualRectangle = value;
				// With no page yet, only the cache is set. Rect is written later, when Page is
				// assigned.
				if (this.page != null)
				{
					this.ResolveQueue = PathQueue.DeployDatabase(value, this.page);
				}
			}
		}

		/// <summary>
		/// Gets or sets annotation normal appearance.
		/// </summary>
		public virtual PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// Assigning the same instance again is a no-op, so AP is not rebuilt.
				if (appearance != value)
				{
					appearance = value;
					if (appearance != null)
					{
						PdfCosDictionary apDictionary = new PdfCosDictionary();
						apDictionary[PdfNames.N] = appearance.ContentStreamContainer;
						cosAnnotation[PdfNames.AP] = apDictionary;
						// Any custom appearance clears the standard flag. Setting null removes AP
						// but does not set the flag back to true.
						hasStandardAppearance = false;
					}
					else
					{
						cosAnnotation[PdfNames.AP] = null;
					}
				}
			}
		}

		/// <summary>
		/// Flattens annotation and removes it from the page. 
		/// </summary>
		public void Flatten()
		{
			this.Flatten(null);
		}

		/// <summary>
		/// Flattens annotation and removes it from the page. 
		/// </summary>
		/// <param name="structureElement">Logical structure element that describes the annotation. </param>
		public virtual void Flatten(PdfStructureElement structureElement)
		{
			// A Hidden, Invisible or NoView annotation is not drawn. It is still removed from the
			// page at the end.
			if (!this.Hidden)
			{
				if (!this.Invisible && !this.NoView)
				{
					PdfCosStream annotationStream = null;
					bool newAnnotation = true;
					// Page content is handled as an array. A single Contents entry, a stream or a
					// reference to one, is wrapped in a new array first.
					PdfCosArray contentCollection = this.Page.ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
					if (contentCollection == null)
					{
						PdfCosObject singleContent = this.Page.ContentStreamContainer[PdfNames.Contents];
						contentCollection = new PdfCosArray();
						if (singleContent != null)
						{
							contentCollection.Add(singleContent);
						}
						this.Page.ContentStreamContainer[PdfNames.Contents] = contentCollection;
					}
					for (int nodeIndex = 0; nodeIndex < contentCollection.Length; nodeIndex++)
					{
						PdfCosStream cosStream = contentCollection[nodeIndex] as PdfCosStream;
						if (cosStream != null)
						{
							// The marked stream is reused so that repeated flattens append to one
							// stream. If several streams are marked, the last one found wins.
							if (cosStream.GetKeyValueAsString(PdfCustomNames.firstNode, "") == PdfCustomNames.nodeID.Value)
							{
								annotationStream = cosStream;
								newAnnotation = false;
							}
						}
					}

					if (annotationStream == null)
					{
						annotationStream = new PdfCosStream();
						annotationStream[PdfCustomNames.firstNode] = PdfCustomNames.nodeID;
						annotationStream.InternalStream = new PdfBlockStream();
					}

					if (structureElement != null)
					{
						this.Page.Graphics.BeginStructureElement(structureElement);
					}

					//reset cached stream containter if stream was decompressed
					if (annotationStream[PdfNames.Filter] != null)
					{
						annotationStream.InternalStream = annotationStream.DecodedStream;
						annotationStream[PdfNames.Filter] = null;
					}

					this.JoinPackage(annotationStream.InternalStream, false, false);

					if (structureElement != null)
					{
						this.Page.Graphics.EndStructureElement();
					}

					// A new stream is added to Contents only after drawing succeeded. A reused
					// stream is already in the array.
					if(newAnnotation)
					{
						contentCollection.Add(annotationStream);
					}
				}
			}

			// This runs even when nothing was drawn, so flattening always detaches the annotation.
			// Page must be non-null.
			Page.Annotations.Remove(this);
		}

		/// <summary>
		/// Creates and sets annotation apperarance stream.
		/// </summary>
		/// <param name="overrideExisting">Indicates if existing appearance should be recreated.</param>
		public void CreateAppearance(bool overrideExisting)
		{
			// Without overrideExisting, a document's own AP dictionary is kept.
			if (cosAnnotation[PdfNames.AP] as PdfCosDictionary == null || overrideExisting)
			{
				ToggleAssembly(true);
			}
		}

		/// <summary>
		/// Stops logic that is used to set default properties if annotation is empty.
		/// </summary>
		/// <remarks>This must be called before annotation is added to page or document and must always be closed by calling EndInit().</remarks>
		public void BeginInit() 
		{ 
			isInitialization = true; 
		}

		/// <summary>
		/// Completes annotation initialization.
		/// </summary>
		public void EndInit()
		{
			// EndInit always rebuilds the appearance, so the properties set during init take
			// effect all at once.
			isInitialization = false;
			ToggleAssembly(true);
		}

		/// <summary>
		/// Initializes proper annotation type from the COS dictionary.
		/// </summary>
		/// <param name="annotationDictionary"></param>
		/// <returns></returns>
		internal static PdfAnnotation SortProject(PdfCosDictionary annotationDictionary)
		{
			PdfAnnotation annotation = null;
			string subType = annotationDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subType == ClientSettings.CloneDirectory(16728))
			{
				annotation = new PdfTextAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16892))
			{
				annotation = new PdfRubberStampAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(452999))
			{
				annotation = new PdfFileAttachmentAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16795))
			{
				annotation = new PdfCircleAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16780))
			{
				string bsType = "";
				// The cloud variant is chosen from the border-effect (BE) style, not from the
				// subtype. A missing BE gives the plain square.
				PdfCosDictionary borderStyle = annotationDictionary[PdfNames.BE] as PdfCosDictionary;
				if (borderStyle != null)
				{
					bsType = borderStyle.GetKeyValueAsString(PdfNames.S, "");
				}

				if (bsType == ClientSettings.CloneDirectory(12792))
				{
					annotation = new PdfCloudSquareAnnotation(annotationDictionary);
				}
				else
				{
					annotation = new PdfSquareAnnotation(annotationDictionary);
				}
			}
			else if (subType == ClientSettings.CloneDirectory(16905))
			{
				annotation = new PdfInkAnnotation(annotationDictionary);
				(annotation as PdfInkAnnotation).FormatPlugin();
			}
			else if (subType == ClientSettings.CloneDirectory(16769))
			{
				annotation = new PdfLineAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16739))
			{
				annotation = new PdfLinkAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16810))
			{
				annotation = new PdfTextMarkupAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16831))
			{
				annotation = new PdfTextMarkupAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16871))
			{
				annotation = new PdfTextMarkupAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16852))
			{
				annotation = new PdfTextMarkupAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16750))
			{
				annotation = new PdfFreeTextAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(73709))
			{
				annotation = new PdfScreenAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(23507))
			{
				annotation = new PdfSoundAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(455873))
			{
				annotation = new PdfRichMediaAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(455338))
			{
				string bsType = "";
				PdfCosDictionary borderStyle = annotationDictionary[PdfNames.BE] as PdfCosDictionary;
				if (borderStyle != null)
				{
					bsType = borderStyle.GetKeyValueAsString(PdfNames.S, "");
				}

				if (bsType == ClientSettings.CloneDirectory(12792))
				{
					annotation = new PdfCloudPolygonAnnotation(annotationDictionary);
				}
				else
				{
					annotation = new PdfPolygonAnnotation(annotationDictionary);
				}
			}
			else if (subType == ClientSettings.CloneDirectory(455355))
			{
				annotation = new PdfPolylineAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(450506))
			{
				annotation = new Pdf3DAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(449491))
			{
				annotation = new PdfRedactionAnnotation(annotationDictionary);
			}
			else if (subType == ClientSettings.CloneDirectory(16914))
			{
				annotation = new PdfPopupAnnotation(annotationDictionary);
			}
			else
			{
				// An unknown subtype still yields a base annotation with its appearance parsed,
				// rather than null.
				annotation = new PdfAnnotation(annotationDictionary, true);
			}

			return annotation;
		}


		/// <summary>
		/// Called when annotation page is updated.
		/// </summary>
		/// <param name="page">Page to which annotation was added.</param>
		protected virtual void OnPageUpdated(PdfPage page)
		{
		}

		/// <summary>
		/// Sets annotation color.
		/// </summary>
		/// <param name="color"></param>
		internal virtual void DeleteDevice(PdfColor color)
		{
			if (color != null)
			{
				// Only Gray, RGB and CMYK can be stored in C. Other spaces throw, and the array is
				// left unchanged.
				if (color.ColorSpace.Type != PdfColorSpaceType.Gray && color.ColorSpace.Type != PdfColorSpaceType.Rgb && color.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(135245), ClientSettings.CloneDirectory(135268));
				}

				double[] activeColor = color.ListBuilder;
				DetachIcon[PdfNames.C] = new PdfCosArray(activeColor);
			}
			else
			{
				DetachIcon[PdfNames.C] = null;
			}

			// Runs for null too, so clearing the color also refreshes the appearance.
			ToggleAssembly(true);
		}

		/// <summary>
		/// Gets annotation color as PdfColor.
		/// </summary>
		/// <returns></returns>
		internal virtual PdfColor PublishActivator()
		{
			PdfColor color = null;
			PdfCosArray colors = DetachIcon[PdfNames.C] as PdfCosArray;
			if (colors != null)
			{
				double[] values = colors.UnregisterSymbol();
				// C arrays of 1, 3 or 4 components map to gray, RGB or CMYK. Any other length,
				// including an empty array, returns null.
				switch (values.Length)
				{
					case 1:
						color = new PdfGrayColor(values[0]);
						break;

					case 3:
						// RGB components are scaled to bytes and rounded to nearest. For example,
						// 0.5 becomes (byte)(128.0) = 128.
						color = new PdfRgbColor((byte)(255.0 * values[0] + 0.5), (byte)(255.0 * values[1] + 0.5), (byte)(255.0 * values[2] + 0.5));
						break;

					case 4:
						color = new PdfCmykColor(values[0], values[1], values[2], values[3]);
						break;
				}
			}

			return color;
		}

		/// <summary>
		/// Creates annotation appearance stream.
		/// </summary>
		/// <returns></returns>
		internal virtual PdfCosStream QuoteNode()
		{
			return IconStack.DeleteNode(this, cosAnnotation, true);
		}

		/// <summary>
		/// Creates or updates annotation appearance stream.
		/// </summary>
		/// <param name="updateGeometryState">Flag that indicates that annotation geometry changed.</param>
		internal virtual void ToggleAssembly(bool updateGeometryState)
		{
		}

		/// <summary>
		/// Parses annotation appearance stream.
		/// </summary>
		internal virtual void TestMenuItem()
		{
			PdfCosDictionary apDictionary = cosAnnotation[PdfNames.AP] as PdfCosDictionary;
			if (apDictionary != null)
			{
				PdfCosStream drawContainer = apDictionary[PdfNames.N] as PdfCosStream;
				if (drawContainer != null)
				{
					// Appearances without a BBox are not wrapped. In that case appearance stays
					// null and the annotation draws its own.
					if (drawContainer[PdfNames.BBox] != null) // if unsupported appearance stream structure - do not create annotation apperarance;
					{
						appearance = new PdfAnnotationAppearance(drawContainer);
						drawContainer.IncreasePackage = false;
					}
				}
			}
		}

		/// <summary>
		/// Parses annotation actions.
		/// </summary>
		internal virtual void ViewCommand() {
			PdfCosDictionary additionalActionsDictionary = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
			if (additionalActionsDictionary != null) {
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(26557), ref mouseEnterAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(457788), ref mouseLeaveAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(24081), ref mouseDownAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(24053), ref mouseUpAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(455331), ref pageOpenAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(455245), ref pageCloseAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(455662), ref pageVisibleAction);
				InitAdditionalAction(additionalActionsDictionary, ClientSettings.CloneDirectory(455303), ref pageInvisibleAction);
			}

			// A is read after AA, so when both exist the A action wins for mouseUpAction.
			PdfCosDictionary aDictionary = cosAnnotation[PdfNames.A] as PdfCosDictionary;
			if (aDictionary != null) {
				mouseUpAction = PdfAction.CreateAction(aDictionary);
			}
		}

		/// <summary>
		/// Initializes additional action.
		/// </summary>
		/// <param name="aaDictionary"></param>
		/// <param name="actionKey"></param>
		/// <param name="action"></param>
		protected void InitAdditionalAction(PdfCosDictionary aaDictionary, string actionKey, ref PdfAction action)
		{
			PdfCosDictionary actionDictionary = aaDictionary[actionKey] as PdfCosDictionary;
			if (actionDictionary != null)
			{
				action = PdfAction.CreateAction(actionDictionary);
			}
		}

		/// <summary>
		/// Connects action to event.
		/// </summary>
		/// <param name="eventName">Event name.</param>
		/// <param name="action">Action to connect.</param>
		internal void ConnectEditor(string eventName, PdfAction action)
		{
			if (action != null)
			{
				PdfCosDictionary aaDictionary = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
				if (aaDictionary == null)
				{
					aaDictionary = new PdfCosDictionary();
					cosAnnotation[PdfNames.AA] = aaDictionary;
				}

				aaDictionary[eventName] = action.CosAction;
			}
			else
			{
				// Clearing an event removes its AA entry. The AA dictionary itself is dropped once
				// it is empty, so no empty AA is written.
				PdfCosDictionary aaDictionary = cosAnnotation[PdfNames.AA] as PdfCosDictionary;
				if (aaDictionary != null)
				{
					aaDictionary[eventName] = null;
					if (aaDictionary.Count == 0)
					{
						cosAnnotation[PdfNames.AA] = null;
					}
				}
			}
		}

		/// <summary>
		/// Writes the annotation into a content stream.
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="firstOption"></param>
		/// <param name="secondOption"></param>
		internal void JoinPackage(Stream stream, bool firstOption, bool secondOption)
		{
			IconStack.ReplaceGroup(this, cosAnnotation, stream, firstOption, secondOption);
		}

		/// <summary>
		/// Processes the resources of the annotation appearance streams.
		/// </summary>
		/// <param name="value"></param>
		internal void ReplaceOptions(int value)
		{
			PdfCosDictionary apDictionary = cosAnnotation[PdfNames.AP] as PdfCosDictionary;
			if (apDictionary != null)
			{
				foreach (string key in apDictionary.Keys)
				{
					PdfCosName keyName = PdfNames.GetMatchingName(key);
					PdfCosDictionary content = apDictionary[keyName] as PdfCosDictionary;
					if (content != null)
					{
						ProcessAppearanceResources(content, value);
					}
				}
			}
		}

		/// <summary>
		/// Gets initial annotation graphics state matrix.
		/// </summary>
		/// <returns></returns>
		internal PdfCosArray ClearReference()
		{
			// Starts from identity. A value outside ±90, ±180, ±270 leaves identity. The 90 case
			// maps local (x, y) to (Width - y, x), so the box origin moves to the right edge. For
			// a 100x50 rect, the point (0, 0) lands at (100, 0). The -270/-180/-90 labels are
			// reached only through an override of Rotation, since this getter folds negatives to
			// 360 + value.
			PdfCosArray matrix = new PdfCosArray(new double[] { 1, 0, 0, 1, 0, 0 });

			switch (this.Rotation)
			{
				case 90:
				case -270:
					matrix = new PdfCosArray(new double[] { 0, 1, -1, 0, this.ResolveQueue.Width, 0 });
					break;
				case 180:
				case -180:
					matrix = new PdfCosArray(new double[] { -1, 0, 0, -1, this.ResolveQueue.Width, this.ResolveQueue.Height });
					break;
				case 270:
				case -90:
					matrix = new PdfCosArray(new double[] { 0, -1, 1, 0, 0, this.ResolveQueue.Height });
					break;
			}

			return matrix;
		}

		private void ProcessAppearanceResources(PdfCosDictionary appearanceDictionary, int value)
		{
			// One visited map is shared across all sub-appearances of this entry, so resources
			// they share are processed once.
			Dictionary<PdfCosDictionary, PdfCosDictionary> visitedMap = new Dictionary<PdfCosDictionary, PdfCosDictionary>();
			if (appearanceDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == ClientSettings.CloneDirectory(14729))
			{
				PdfCosDictionary resources = appearanceDictionary[PdfNames.Resources] as PdfCosDictionary;
				if (resources != null)
				{
					PathQueue.AddOutline(resources, visitedMap, value);
				}
			}	
			else
			{
				// Without the matching Subtype, the entry is treated as a state dictionary. Each
				// child stream's Resources are handled.
				string[] keys = appearanceDictionary.Keys;
				PdfCosName keyName = null;
				for (int keyIndex = 0; keyIndex < keys.Length; keyIndex++)
				{
					keyName = PdfNames.GetMatchingName(keys[keyIndex]);
					PdfCosDictionary content = appearanceDictionary[keyName] as PdfCosDictionary;
					if (content != null)
					{
						PdfCosDictionary resources = content[PdfNames.Resources] as PdfCosDictionary;
						if (resources != null)
						{
							PathQueue.AddOutline(resources, visitedMap, value);
						}
					}
				}
			}
		}

		private bool GetFlag(int flag)
		{
			int flags = 0;
			PdfCosNumber fCos = cosAnnotation[PdfNames.F] as PdfCosNumber;
			if (fCos != null)
			{
				flags = (int)fCos.Value;
			}

			// Every bit in the mask must be set. A missing F entry reads as all flags clear.
			return (flags & flag) == flag;
		}

		internal void UncheckMenu(int flag, bool value)
		{
			PdfCosNumber flags = cosAnnotation[PdfNames.F] as PdfCosNumber;
			if (flags == null)
			{
				// A missing F entry is created as a number before the bit is applied. The read
				// just after starts from that new number's Value.
				flags = new PdfCosNumber();
				cosAnnotation[PdfNames.F] = flags;
			}

			int analyzeFlags = (int)flags.Value;
			if (value)
			{
				analyzeFlags |= flag;
			}
			else
			{
				analyzeFlags &= ~flag;
			}

			flags.Value = analyzeFlags;
		}

		internal void GenerateEditor(XmlWriter xtw, int pageNumber)
		{
			// The base class writes nothing. Only subclasses that open an element emit attributes,
			// child nodes and the closing tag.
			if (this.WriteXFDFStartElement(xtw))
			{
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(15516), pageNumber.ToString());
				this.WriteXFDFAttributes(xtw);
				this.WriteXFDFChildNodes(xtw, pageNumber);
				this.WriteXFDFEndElement(xtw);
			}
		}
		
		/// <summary>
		/// Writes XFDF element open tag.
		/// </summary>
		/// <param name="xtw">XmlWriter to which response is written.</param>
		protected virtual bool WriteXFDFStartElement(XmlWriter xtw)
		{
			return false;
		}

		/// <summary>
		/// Writes XFDF attributes.
		/// </summary>
		/// <param name="xtw">XmlWriter to which response is written.</param>
		protected virtual void WriteXFDFAttributes(XmlWriter xtw)
		{
			string flags = string.Empty;
			if (Invisible) 
			{
				flags = ClientSettings.CloneDirectory(625358);
			}

			if (Hidden) 
			{
				flags += ClientSettings.CloneDirectory(625379);
			}

			if (Print) 
			{
				flags += ClientSettings.CloneDirectory(625394);
			}

			if (NoZoom) 
			{
				flags += ClientSettings.CloneDirectory(625407);
			}

			if (NoRotate) 
			{
				flags += ClientSettings.CloneDirectory(625422);
			}

			if (NoView) 
			{
				flags += ClientSettings.CloneDirectory(625441);
			}

			if (ReadOnly) 
			{
				flags += ClientSettings.CloneDirectory(625456);
			}

			if (Locked) 
			{ 
				flags += ClientSettings.CloneDirectory(625475); 
			}

			if (LockedContents) 
			{ 
				flags += ClientSettings.CloneDirectory(625490);
			}

			if (ToggleNoView) 
			{
				flags += ClientSettings.CloneDirectory(625521);
			}

			// The flags attribute is omitted entirely when no flag is set.
			if (flags != string.Empty)
			{
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(625548), flags);
			}

			xtw.WriteAttributeString(ClientSettings.CloneDirectory(14855), this.ID);
			PdfStandardRectangle rect = ResolveQueue;
			xtw.WriteAttributeString(ClientSettings.CloneDirectory(83662), string.Format(CultureInfo.InvariantCulture, ClientSettings.CloneDirectory(625559), rect.LLX, rect.LLY, rect.URX, rect.URY));

			// MinValue marks a date that is absent or unparseable, so that attribute is skipped.
			if (ModifiedDate != DateTime.MinValue)
			{
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(625668), MivaFen.Mono.ControlContext.DeleteNode(ModifiedDate));
			}

			if (CreationDate != DateTime.MinValue)
			{
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(625677), MivaFen.Mono.ControlContext.DeleteNode(CreationDate));
			}
		}

		/// <summary>
		/// Writes annotation child nodes to XFDF.
		/// </summary>
		/// <param name="xtw"></param>
		/// <param name="pageNumber"></param>
		protected virtual void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			xtw.WriteStartElement(ClientSettings.CloneDirectory(625702));
			xtw.WriteString(Contents);
			xtw.WriteEndElement();
			// The popup is written nested inside this element, with the same page number.
			if (Popup != null)
			{
				Popup.GenerateEditor(xtw, pageNumber);
			}
		}

		protected void WriteXFDFEndElement(XmlWriter xtw)
		{
			xtw.WriteEndElement();
		}
		
		internal virtual void UnregisterActivator(XmlNode node, XmlNameCache nameCache)
		{
			string pageNumber;
			// The page number is stored only when it parses as an integer. Otherwise Page is left
			// untouched.
			if (node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(15516)), out pageNumber))
			{
				int page = -1;
				if (int.TryParse(pageNumber, out page))
				{
					this.DetachIcon[PdfNames.Page] = new PdfCosNumber(page);
				}
			}

			string modified;
			if (node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(625668)), out modified))
			{
				this.ModifiedDate = MivaFen.Mono.ControlContext.CloneTextFile(modified);
			}

			string flags;
			if (node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(625548)), out flags))
			{
				// Each flag is set from a substring test on the whole attribute. A flag whose name
				// appears inside another flag's name would match too.
				this.Invisible = flags.Contains(ClientSettings.CloneDirectory(625719));
				this.Hidden = flags.Contains(ClientSettings.CloneDirectory(625738));
				this.Print = flags.Contains(ClientSettings.CloneDirectory(625751));
				this.NoZoom = flags.Contains(ClientSettings.CloneDirectory(625762));
				this.NoRotate = flags.Contains(ClientSettings.CloneDirectory(625775));
				this.NoView = flags.Contains(ClientSettings.CloneDirectory(625792));
				this.ReadOnly = flags.Contains(ClientSettings.CloneDirectory(625805));
				this.Locked = flags.Contains(ClientSettings.CloneDirectory(625822));
				this.LockedContents = flags.Contains(ClientSettings.CloneDirectory(625835));
				this.ToggleNoView = flags.Contains(ClientSettings.CloneDirectory(625864));
			}

			string id;
			if (node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(14855)), out id))
			{
				this.ID = id;
			}

			string rect;
			if (node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(83662)), out rect))
			{
				string[] values = rect.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				// Fewer than four comma-separated values leave the rectangle unchanged. A value
				// that fails to parse becomes 0.
				if (values.Length > 3)
				{
					// The values are written into the returned rectangle object. The shown getter
					// builds a new object on each read and nothing is assigned back, so Rect does
					// not pick up these values.
					PdfStandardRectangle rectangle = this.ResolveQueue;
					double llx;
					double.TryParse(values[0], NumberStyles.Number, CultureInfo.InvariantCulture, out llx);
					rectangle.LLX = llx;

					double lly;
					double.TryParse(values[1], NumberStyles.Number, CultureInfo.InvariantCulture, out lly);
					rectangle.LLY = lly;

					double urx;
					double.TryParse(values[2], NumberStyles.Number, CultureInfo.InvariantCulture, out urx);
					rectangle.URX = urx;

					double ury;
					double.TryParse(values[3], NumberStyles.Number, CultureInfo.InvariantCulture, out ury);
					rectangle.URY = ury;

					// The visual rectangle cache is cleared after the rect values are parsed.
					visualRectangle = null;
				}
			}

			string creationDate;
			if (node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(625677)), out creationDate))
			{
				this.CreationDate = MivaFen.Mono.ControlContext.CloneTextFile(creationDate);
			}

			//read child nodes
			XmlNode contents =  node.SelectSingleNode(new string[] { ClientSettings.CloneDirectory(625702) });
			if (contents != null)
			{
				this.Contents = contents.Content;
			}

			XmlNode popup = node.SelectSingleNode(new string[] { ClientSettings.CloneDirectory(625889) });
			if (popup != null)
			{
				// A new popup replaces any existing one through the Popup setter, which
				// disconnects the old one.
				this.Popup = new PdfPopupAnnotation();
				this.Popup.UnregisterActivator(popup, nameCache);
			}
		}
		
		internal static PdfAnnotation LoadSymbol(XmlNode node, XmlNameCache nameCache)
		{
			PdfAnnotation annotation = null;
			string name = node.Name.Value;

			if (name == ClientSettings.CloneDirectory(68726))
			{
				annotation = new PdfTextAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(625909))
			{
				annotation = new PdfFreeTextAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(83671))
			{
				annotation = new PdfLineAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(85064))
			{
				string id;
				node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(486813)), out id);
				// A missing attribute leaves id null, which gives the plain square.
				if (id == ClientSettings.CloneDirectory(626052))
				{
					annotation = new PdfCloudSquareAnnotation();
				}
				else
				{
					annotation = new PdfSquareAnnotation();
				}
			}
			else if (name == ClientSettings.CloneDirectory(83680))
			{
				annotation = new PdfCircleAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(83708))
			{
				string type;
				node.Attributes.TryGetValue(nameCache.GetName(ClientSettings.CloneDirectory(486813)), out type);
				if (type == ClientSettings.CloneDirectory(626052))
				{
					annotation = new PdfCloudPolygonAnnotation();
				}
				else
				{
					annotation = new PdfPolygonAnnotation();
				}
			}
			else if (name == ClientSettings.CloneDirectory(83723))
			{
				annotation = new PdfPolylineAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(625956))
			{
				annotation = new PdfTextMarkupAnnotation();
				(annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Highlight;
			}
			else if (name == ClientSettings.CloneDirectory(84360))
			{
				annotation = new PdfTextMarkupAnnotation();
				(annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Underline;
			}
			else if (name == ClientSettings.CloneDirectory(625926))
			{
				annotation = new PdfTextMarkupAnnotation();
				(annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.Squiggly;
			}
			else if (name == ClientSettings.CloneDirectory(625975))
			{
				annotation = new PdfTextMarkupAnnotation();
				(annotation as PdfTextMarkupAnnotation).TextMarkupType = PdfTextMarkupAnnotationType.StrikeOut;
			}
			else if (name == ClientSettings.CloneDirectory(625994))
			{
				annotation = new PdfRubberStampAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(626016))
			{
				annotation = new PdfInkAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(625889))
			{
				annotation = new PdfPopupAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(626023))
			{
				annotation = new PdfFileAttachmentAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(626005))
			{
				annotation = new PdfSoundAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(625900))
			{
				annotation = new PdfLinkAnnotation();
			}
			else if (name == ClientSettings.CloneDirectory(625943))
			{
				annotation = new PdfRedactionAnnotation();
			}

			// Unrecognized element names return null without reading. Known ones are loaded
			// between BeginInit and EndInit, so the appearance is built once after all attributes
			// are applied.
			if (annotation != null)
			{
				annotation.BeginInit();
				annotation.UnregisterActivator(node, nameCache);
				annotation.EndInit();
			}

			return annotation;
		}
    }
}
