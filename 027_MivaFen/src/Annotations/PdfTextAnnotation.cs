/*
 * Models a PDF text annotation on top of the dictionary-like DetachIcon, which keeps its state,
 * icon name, colors, open flag and a rectangle fixed at 20 by 20 as properties that read and write
 * its entries. The setters that change how the annotation looks call ToggleAssembly: IconName for
 * standard names, InteriorColor and OutlineColor. ToggleAssembly rebuilds a Form XObject from the
 * current colors, opacity and icon and stores it as the normal appearance. Assigning
 * NormalAppearance replaces that stream with one the caller supplies. XFDF export reads the same
 * properties, and XFDF import goes back through their setters, so importing runs the same checks
 * and appearance rebuilds.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Mono;
using System;
using System.Xml;

namespace MivaFen.Annotations
{
	/**
	 * @description: Implements a PDF text annotation, typically shown as an icon(like a note on a piece of paper)
	 */
	public class PdfTextAnnotation : PdfMarkupAnnotation
	{
		/**
		*@descriptionen Initializes a new instance of the PdfTextAnnotation class.
		*/
		public PdfTextAnnotation()
		{
			// The new annotation starts as a Note icon in a 20 by 20 rectangle at the origin. Its
			// C entry is 1,1,1, which InteriorColor reads back as white RGB (255,255,255).
			DetachIcon[PdfNames.Subtype] = PdfNames.Text;
			DetachIcon[PdfNames.Name] = PdfNames.Note;
			DetachIcon[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
			DetachIcon[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });
			this.annotationType = PdfAnnotationType.Text;
			this.NoZoom = true;
			this.NoRotate = true;
			this.Print = true;
			// This runs last so the appearance is built from the entries and flags set above.
			this.ToggleAssembly(true);

		}
		 /// <summary>
		 /// Each field holds a string that is looked up once, when the class is loaded.
		 /// ToggleAssembly writes one of them into the appearance stream when the icon name
		 /// matches.
		 /// </summary>
		 private static string userData = ClientSettings.CloneDirectory(637652);
        private static string nextValues = ClientSettings.CloneDirectory(639322);
        private static string currentOptions = ClientSettings.CloneDirectory(640190);
        private static string managerCount = ClientSettings.CloneDirectory(641484);
        private static string uriLength = ClientSettings.CloneDirectory(642246);
        private static string rootGenerator = ClientSettings.CloneDirectory(645302);
        private static string keywordsInstance = ClientSettings.CloneDirectory(645554);
        private static string previousVersion = ClientSettings.CloneDirectory(648496);
        private static string managerToken = ClientSettings.CloneDirectory(650164);
        private static string handlerPosition = ClientSettings.CloneDirectory(651938);
        private static string firstPath = ClientSettings.CloneDirectory(652648);
        private static string lastTimer = ClientSettings.CloneDirectory(653254);
        private static string optionsInstance = ClientSettings.CloneDirectory(653596);
        private static string parentLine = ClientSettings.CloneDirectory(653952);
        private static string firstLog = ClientSettings.CloneDirectory(654224);
		/// <summary>
		/// Wraps an existing dictionary, such as one read from a file, and fills in defaults for a
		/// missing interior or outline color.
		/// </summary>
		internal PdfTextAnnotation(PdfCosDictionary syncObjectHandle)
			: base(syncObjectHandle)
		{
			this.annotationType = PdfAnnotationType.Text;
			PdfStandardRectangle rectangle = this.ResolveQueue;

			// If either side is below 20, the width is set to 20 and the bottom is moved to 20
			// below the top, so the upper edge stays where it was.
			if (rectangle.Width < 20 || rectangle.Height < 20)
			{
				rectangle.Width = 20;
				rectangle.LLY = rectangle.URY - 20;
			}

			if (this.InteriorColor == null)
			{
				this.InteriorColor = PdfRgbColor.White;
			}

			if (this.OutlineColor == null)
			{
				this.OutlineColor = PdfRgbColor.Black;
			}
		}

		/// <summary>
		/// Built from two entries checked in turn, so a match on the State entry overrides whatever
		/// the StateModel entry gave. If neither matches, the result is NoState.
		/// </summary>
		public PdfTextAnnotationState State
		{
			get
			{
				PdfTextAnnotationState returnValue = PdfTextAnnotationState.NoState;
				string stateModel = DetachIcon.ViewCommand(ClientSettings.CloneDirectory(456729),
					"");

				if (stateModel == ClientSettings.CloneDirectory(637248))
				{
					returnValue = PdfTextAnnotationState.None;
				}
				else if (stateModel == ClientSettings.CloneDirectory(637261))
				{
					returnValue = PdfTextAnnotationState.Unmarked;
				}

				// The else-if chain below has no fallback, so an unknown State value leaves the
				// result from the model check unchanged.
				string state = DetachIcon.ViewCommand(ClientSettings.CloneDirectory(456716),
					"");

				if (state == ClientSettings.CloneDirectory(637274))
				{
					returnValue = PdfTextAnnotationState.NoState;
				}
				else if (state == ClientSettings.CloneDirectory(637261))
				{
					returnValue = PdfTextAnnotationState.Marked;
				}
				else if (state == ClientSettings.CloneDirectory(637289))
				{
					returnValue = PdfTextAnnotationState.Unmarked;
				}
				else if (state == ClientSettings.CloneDirectory(637306))
				{
					returnValue = PdfTextAnnotationState.Accepted;
				}
				else if (state == ClientSettings.CloneDirectory(637323))
				{
					returnValue = PdfTextAnnotationState.Rejected;
				}
				else if (state == ClientSettings.CloneDirectory(637340))
				{
					returnValue = PdfTextAnnotationState.Cancelled;
				}
				else if (state == ClientSettings.CloneDirectory(637359))
				{
					returnValue = PdfTextAnnotationState.Completed;
				}
				else if (state == ClientSettings.CloneDirectory(635132))
				{
					returnValue = PdfTextAnnotationState.None;
				}

				return returnValue;
			}
			set
			{
				// Setting the current value again writes nothing.
				if (value != this.State)
				{
					// NoState removes both the State and StateModel entries, and the getter then
					// reports NoState again.
					if (value == PdfTextAnnotationState.NoState)
					{
						DetachIcon[PdfNames.State] = null;
						DetachIcon[PdfNames.StateModel] = null;
					}
					else
					{
						// The Hidden flag is set whenever any state other than NoState is written.
						this.Hidden = true;

						DetachIcon[PdfNames.State] = new PdfCosString(value.ToString());

						// Marked and Unmarked get one StateModel value, and every other state gets
						// the other.
						if (value == PdfTextAnnotationState.Marked ||
							value == PdfTextAnnotationState.Unmarked)
						{
							DetachIcon[PdfNames.StateModel] = new PdfCosString(ClientSettings.CloneDirectory(637261));
						}
						else
						{
							DetachIcon[PdfNames.StateModel] = new PdfCosString(ClientSettings.CloneDirectory(637248));
						}
					}
				}
			}
		}

		public string IconName
		{
			get
			{
				// Drops the first character of the stored name before passing it to
				// ComponentTable.DisconnectFile. A stored value with no characters would make
				// Substring throw.
				return ComponentTable.DisconnectFile(DetachIcon.ViewCommand(ClientSettings.CloneDirectory(24310), ClientSettings.CloneDirectory(131)).Substring(1));
			}
			set
			{

				// Both null and empty are rejected with ArgumentNullException.
				if (value == null || value == "")
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(14573));
				}

				if (value != this.IconName)
				{
					// Only the standard names rebuild the appearance, because ToggleAssembly has
					// drawing data only for them. A custom name is passed through
					// ComponentTable.ListPage and leaves the current appearance as it is.
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						// The setter adds the same looked-up prefix that the getter strips off.
						DetachIcon[PdfNames.Name] = new PdfCosName(ClientSettings.CloneDirectory(131) + value);
						this.ToggleAssembly(true);
					}
					else
					{
						DetachIcon[PdfNames.Name] = new PdfCosName(ClientSettings.CloneDirectory(131) + ComponentTable.ListPage(value));
					}
				}
			}
		}

		/// <summary>
		/// Read from the C entry. The number of components picks the color type, and any other
		/// count returns null.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor returnValue = null;
				PdfCosArray cArray = DetachIcon[PdfNames.C] as PdfCosArray;

				if (cArray != null)
				{
					double[] colorComponents = cArray.UnregisterSymbol();

					switch (colorComponents.Length)
					{
						case 1:
							returnValue = new PdfGrayColor(colorComponents[0]);
							break;
						case 3:
							// Each RGB component in 0..1 is scaled to a byte and rounded: 0.5
							// gives 255*0.5+0.5 = 128, and 1.0 gives 255.5, which truncates to
							// 255.
							returnValue = new PdfRgbColor((byte)(255 * colorComponents[0] + 0.5), (byte)(255 * colorComponents[1] + 0.5), (byte)(255 * colorComponents[2] + 0.5));
							break;
						case 4:
							returnValue = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
							break;
					}
				}

				return returnValue;
			}
			set
			{
				// Only Gray, RGB and CMYK colors are accepted. Null removes the C entry, so no
				// interior is drawn.
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
						value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
						value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(626132), ClientSettings.CloneDirectory(626159));
					}

					double[] colorComponents = value.ListBuilder;

					DetachIcon[PdfNames.C] = new PdfCosArray(colorComponents);
				}
				else
				{
					DetachIcon[PdfNames.C] = null;
				}

				this.ToggleAssembly(true);
			}
		}

		public PdfColor OutlineColor
		{
			get
			{
				// A missing entry, or one with an unexpected length, reads as black. Unlike
				// InteriorColor, this getter never returns null.
				PdfColor returnValue = new PdfRgbColor(0, 0, 0);
				PdfCosArray cArray = DetachIcon[ClientSettings.CloneDirectory(626555)] as PdfCosArray;

				if (cArray != null)
				{
					double[] colorComponents = cArray.UnregisterSymbol();

					switch (colorComponents.Length)
					{
						case 1:
							returnValue = new PdfGrayColor(colorComponents[0]);
							break;
						case 3:
							returnValue = new PdfRgbColor((byte)(255 * colorComponents[0] + 0.5), (byte)(255 * colorComponents[1] + 0.5), (byte)(255 * colorComponents[2] + 0.5));
							break;
						case 4:
							returnValue = new PdfCmykColor(colorComponents[0], colorComponents[1], colorComponents[2], colorComponents[3]);
							break;
					}
				}

				return returnValue;
			}
			set
			{
				// The outline color can't be removed, because ToggleAssembly always draws an
				// outline.
				if (value == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(626574));
				}

				if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
					value.ColorSpace.Type != PdfColorSpaceType.Rgb &&
					value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(626574), ClientSettings.CloneDirectory(626599));
				}

				double[] colorComponents = value.ListBuilder;

				DetachIcon[ClientSettings.CloneDirectory(626555)] = new PdfCosArray(colorComponents);

				this.ToggleAssembly(true);
			}
		}

		public bool Open
		{
			get
			{
				// If the entry is missing, it reads as false.
				return DetachIcon.ViewDomain(ClientSettings.CloneDirectory(454908), false);
			}
			set
			{
				DetachIcon[PdfNames.Open] = new PdfCosBoolean(value);
			}
		}

		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// A non-null appearance is stored as the AP normal stream and marks the annotation
				// as no longer standard. The visual rectangle is resized to the appearance, and
				// Rect is recomputed when a page is attached.
				if (appearance != value)
				{
					appearance = value;

					if (appearance != null)
					{
						PdfCosDictionary apDictionary = new PdfCosDictionary();
						apDictionary[PdfNames.N] = appearance.ContentStreamContainer;
						DetachIcon[PdfNames.AP] = apDictionary;
						this.hasStandardAppearance = false;

						PdfVisualRectangle visualRectangle = this.VisualRectangle;
						if (visualRectangle != null)
						{
							visualRectangle.Width = appearance.Width;
							visualRectangle.Height = appearance.Height;

							if (page != null)
							{
								// Rect is written only when there is a page, because
								// PathQueue.DeployDatabase needs the page to convert the visual
								// rectangle.
								PdfStandardRectangle newRect = PathQueue.DeployDatabase(visualRectangle, page);
								DetachIcon[PdfNames.Rect] = newRect.CloneDirectory;
							}
						}
					}
					else
					{
						// Assigning null removes the AP entry, but the appearance field is still
						// set to null first.
						DetachIcon[PdfNames.AP] = null;
					}
				}
			}
		}

		/**
		*@descriptionen Gets the lower-left point of the minimum bounding rectangle for the text annotation on the PDF page.
		*/
		public PdfPoint Location
		{
			get
			{
				if (this.VisualRectangle != null)
				{
					// Returns null when there is no visual rectangle.
					return new PdfPoint(this.VisualRectangle.Left, this.VisualRectangle.Top);
				}

				return null;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(623401));
				}

				// Only the position is taken from the point, and the size is fixed at 20 by 20.
				base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
			}
		}

		/**
		 *@descriptionen Gets or sets a PdfVisualRectangle instance, which defines the position of the minimum bounding rectangle for the text annotation on the PDF page..
		 *@exception ArgumentNullException You cannot set this property to null.
		 */
		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(625327));
				}

				// Any width and height the caller passes are replaced. For example, (100, 700, 50,
				// 30) becomes (100, 700, 20, 20).
				base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
			}
		}

		/// <summary>
		/// Builds a new Form XObject with a 20 by 20 BBox, draws the outline, the optional interior
		/// and then the icon, compresses it and makes it the AP normal stream. It does nothing
		/// while isInitialization is set.
		/// </summary>
		internal override void ToggleAssembly(bool billingRecord)
		{
			if (this.isInitialization)
			{
				return;
			}

			PdfCosStream target = new PdfCosStream();
			target[PdfNames.Type] = PdfNames.XObject;
			target[PdfNames.Subtype] = PdfNames.Form;
			target[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray resourceArray = new PdfCosArray();
			resourceArray.Add(PdfNames.PDF);

			PdfCosDictionary resourceDictionary = new PdfCosDictionary();
			resourceDictionary[PdfNames.ProcSet] = resourceArray;
			string resourceName = "";

			// An ExtGState resource is added only for opacity in [0, 1). Otherwise resourceName
			// stays empty and no graphics state is referenced.
			if (this.Opacity < 1 && this.Opacity >= 0)
			{
				PdfCosDictionaryContainer gSDictionaryContainer = new PdfCosDictionaryContainer();
				gSDictionaryContainer[PdfNames.Type] = PdfNames.ExtGState;
				gSDictionaryContainer[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				gSDictionaryContainer[PdfNames.ca] = new PdfCosNumber(this.Opacity);

				PdfCosDictionary gsDictionary = new PdfCosDictionary();
				gsDictionary[ClientSettings.CloneDirectory(626240)] = gSDictionaryContainer;

				resourceDictionary[PdfNames.ExtGState] = gsDictionary;
				resourceName = ClientSettings.CloneDirectory(626257);
			}

			target[PdfNames.Resources] = resourceDictionary;

			// The BBox matches the fixed 20 by 20 size that VisualRectangle and Location enforce.
			double[] bBoxArray = new double[] { 0, 0, 20, 20 };
			target[PdfNames.BBox] = new PdfCosArray(bBoxArray);

			target.InternalStream = new PdfBlockStream();

			// Set opacity
			BookmarkInvoker.CloneDirectory(target.InternalStream, resourceName);

			// Draw outline
			int colorLevel = this.OutlineColor.DisableDevice(this.doubleBuffer, 0);
			// DisableDevice fills doubleBuffer with the color's components, and the count it
			// returns tells BatchBuildTeltanex how many to use.
			BookmarkInvoker.BatchBuildTeltanex(target.InternalStream, this.doubleBuffer, 0, colorLevel, true);

			// Draw interior
			if (this.InteriorColor != null)
			{
				colorLevel = this.InteriorColor.DisableDevice(this.doubleBuffer, 0);
				BookmarkInvoker.BatchBuildTeltanex(target.InternalStream, this.doubleBuffer, 0, colorLevel, false);
			}

			// Draw icon
			string name = this.IconName;

			// Two name values share the same drawing string, and a name that matches none of them
			// gets no icon drawn.
			if (name == ClientSettings.CloneDirectory(637378))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, nextValues);
			}
			else if (name == ClientSettings.CloneDirectory(637389))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, currentOptions);
			}
			else if (name == ClientSettings.CloneDirectory(637402) ||
				name == ClientSettings.CloneDirectory(637417))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, userData);
			}
			else if (name == ClientSettings.CloneDirectory(637434))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, managerCount);
			}
			else if (name == ClientSettings.CloneDirectory(637445))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, uriLength);
			}
			else if (name == ClientSettings.CloneDirectory(637454))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, rootGenerator);
			}
			else if (name == ClientSettings.CloneDirectory(637467))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, keywordsInstance);
			}
			else if (name == ClientSettings.CloneDirectory(637474))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, previousVersion);
			}
			else if (name == ClientSettings.CloneDirectory(637499))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, managerToken);
			}
			else if (name == ClientSettings.CloneDirectory(637508))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, handlerPosition);
			}
			else if (name == ClientSettings.CloneDirectory(637527))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, firstPath);
			}
			else if (name == ClientSettings.CloneDirectory(637548))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, lastTimer);
			}
			else if (name == ClientSettings.CloneDirectory(637573))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, optionsInstance);
			}
			else if (name == ClientSettings.CloneDirectory(637582))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, parentLine);
			}
			else if (name == ClientSettings.CloneDirectory(637597))
			{
				BookmarkInvoker.CloneDirectory(target.InternalStream, firstLog);
			}

			// The Filter entry declares FlateDecode, so it must stay in step with the encoding
			// that UncheckNode applies.
			target.InternalStream = Filter.UncheckNode(target.InternalStream);
			target[PdfNames.Filter] = PdfNames.FlateDecode;

			// This overwrites any AP entry a caller set through NormalAppearance.
			PdfCosDictionary apDictionary = new PdfCosDictionary();
			apDictionary[PdfNames.N] = target;
			DetachIcon[PdfNames.AP] = apDictionary;
			appearance = new PdfAnnotationAppearance(target);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Returning true tells the caller that a start element was written.
			xtw.WriteStartElement(ClientSettings.CloneDirectory(68726));
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			// The base attributes come first, and these are added to the same element.
			base.WriteXFDFAttributes(xtw);

			if (this.InteriorColor != null)
			{
				// The interior color is always exported as RGB, whatever color space it was set
				// in.
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(626313), this.InteriorColor.ToRgbColor().NavigateLine());
			}

			xtw.WriteAttributeString(ClientSettings.CloneDirectory(626723), this.IconName);

			// State and StateModel are written only together, and neither is written for NoState.
			if (this.State != PdfTextAnnotationState.NoState)
			{
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(637620), this.State.ToString());
				xtw.WriteAttributeString(ClientSettings.CloneDirectory(637631), DetachIcon.GetKeyValueAsString(PdfNames.StateModel, ""));
			}
		}

		internal override void UnregisterActivator(MivaFen.Core.Xml.XmlNode syncObjectHandle, XmlNameCache firstNode)
		{
			// The base attributes are applied before these, and these go through the property
			// setters, so each one can rebuild the appearance or throw. An empty icon attribute
			// raises ArgumentNullException.
			base.UnregisterActivator(syncObjectHandle, firstNode);

			string color;

			if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName(ClientSettings.CloneDirectory(626313)), out color))
			{
				this.InteriorColor = PdfRgbColor.TestAction(color);
			}

			string icon;

			if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName(ClientSettings.CloneDirectory(626723)), out icon))
			{
				this.IconName = icon;
			}

			string state;

			if (syncObjectHandle.Attributes.TryGetValue(firstNode.GetName(ClientSettings.CloneDirectory(637620)), out state))
			{
				if (state != null)
				{
					// The length picks the branch first and a full string compare confirms it. An
					// unknown value leaves State unchanged, and NoState is never set from XFDF.
					switch (state.Length)
					{
						case 4:
							if (state == ClientSettings.CloneDirectory(635132))
							{
								this.State = PdfTextAnnotationState.None;
							}
							break;
						case 6:
							if (state == ClientSettings.CloneDirectory(637261))
							{
								this.State = PdfTextAnnotationState.Marked;
							}
							break;
						case 8:
							// All three 8-character states are told apart by their first letter.
							switch (state[0])
							{
								case 'A':
									if (state == ClientSettings.CloneDirectory(637306))
									{
										this.State = PdfTextAnnotationState.Accepted;
									}
									break;
								case 'R':
									if (state == ClientSettings.CloneDirectory(637323))
									{
										this.State = PdfTextAnnotationState.Rejected;
									}
									break;
								case 'U':
									if (state == ClientSettings.CloneDirectory(637289))
									{
										this.State = PdfTextAnnotationState.Unmarked;
									}
									break;
							}
							break;
						case 9:
							// The two 9-character states are told apart by their second letter.
							switch (state[1])
							{
								case 'a':
									if (state == ClientSettings.CloneDirectory(637340))
									{
										this.State = PdfTextAnnotationState.Cancelled;
									}
									break;
								case 'o':
									if (state == ClientSettings.CloneDirectory(637359))
									{
										this.State = PdfTextAnnotationState.Completed;
									}
									break;
							}
							break;
					}
				}
			}
		}
	}
}
