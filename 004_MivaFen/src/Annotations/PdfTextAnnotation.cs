/*
 * Models a PDF text (sticky note) annotation as a fixed 20×20 icon whose look is rebuilt from its
 * own dictionary entries. Setters for the icon name, interior color and outline color write the
 * COS entries and then call PublishPartition, which builds the normal appearance stream from those
 * entries and the current opacity. Geometry setters always force the 20×20 size, keeping only the
 * top-left corner. The XFDF members write the interior color, icon name and state as XML
 * attributes, and ShowAspect reads them back through the same property setters, so importing also
 * rebuilds the appearance.
 */
namespace MivaFen.Annotations
{
	using System;

	using MivaFen.Core;
	using MivaFen.Core.Xml;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Filters;
	using MivaFen.Graphics;
	using MivaFen.Xamarin.Android;

	/// <summary>
	/// The visual rectangle is always 20×20, matching the BBox that PublishPartition writes.
	/// </summary>
	public class PdfTextAnnotation : PdfMarkupAnnotation
	{
		#region Constructors

		/// <summary>
		/// Builds a fresh annotation with a white interior, a default icon name and the NoZoom,
		/// NoRotate and Print flags, then generates its appearance.
		/// </summary>
		public PdfTextAnnotation()
		{
			this.GenerateTreeNode[PdfNames.Subtype] = PdfNames.Text;
			this.GenerateTreeNode[PdfNames.Name] = PdfNames.Note;
			// Places the icon at the page origin with the fixed 20×20 size that every other
			// geometry path also enforces.
			this.GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[4] { 0, 0, 20, 20 });

			// Three components of 1.0 are read back by InteriorColor as RGB white (255, 255, 255).
			this.GenerateTreeNode[PdfNames.C] = new PdfCosArray(new double[3] { 1.0, 1.0, 1.0 });

			this.annotationType = PdfAnnotationType.Text;

			this.NoZoom = true;
			this.NoRotate = true;
			this.Print = true;

			// Runs last so the appearance sees the final name and color entries.
			this.PublishPartition(true);
		}

		/// <summary>
		/// Wraps an existing dictionary and brings it to the fixed icon size and default colors
		/// without clearing the entries it already has.
		/// </summary>
		internal PdfTextAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary)
		{
			this.annotationType = PdfAnnotationType.Text;

			var rect = this.NavigateControl;
			// A rectangle narrower or shorter than 20 keeps its top edge and is regrown downward:
			// with URY 700, LLY becomes 680.
			if (rect.Width < 20 || rect.Height < 20)
			{
				rect.Width = 20;
				rect.LLY = rect.URY - 20;
			}

			// A missing interior color becomes white, and the setter also rebuilds the appearance.
			if (this.InteriorColor == null)
			{
				this.InteriorColor = PdfRgbColor.White;
			}

			if (this.OutlineColor == null)
			{
				this.OutlineColor = PdfRgbColor.Black;
			}
		}

		#endregion
		/// <summary>
		/// Each string holds the content-stream drawing for one icon and is written by
		/// PdfTextAnnotation.PublishPartition when the icon name matches.
		/// </summary>
		private static string dataHandle = FunctionResolver.OpenNode(637981);
		private static string nextNode = FunctionResolver.OpenNode(639651);
		private static string firstVariable = FunctionResolver.OpenNode(640519);
		private static string namesHandle = FunctionResolver.OpenNode(641813);
		private static string logAvailable = FunctionResolver.OpenNode(642575);
		private static string activeLock = FunctionResolver.OpenNode(645631);
		private static string idList = FunctionResolver.OpenNode(645883);
		private static string lastMessage = FunctionResolver.OpenNode(648825);
		private static string parentCancel = FunctionResolver.OpenNode(650493);
		private static string managerInstance = FunctionResolver.OpenNode(652267);
		private static string propStoreAvailable = FunctionResolver.OpenNode(652977);
		private static string windowInitialized = FunctionResolver.OpenNode(653583);
		private static string uriID = FunctionResolver.OpenNode(653925);
		private static string dataCache = FunctionResolver.OpenNode(654281);
		private static string activeOptions = FunctionResolver.OpenNode(654553);
		#region public properties

		/// <summary>
		/// The getter starts from NoState and checks two entries in turn, so a match on the second
		/// lookup overrides whatever the first one chose.
		/// </summary>
		public PdfTextAnnotationState State
		{
			get
			{
				var retVal = PdfTextAnnotationState.NoState;

				// This lookup is compared with the same two strings the setter writes as the state
				// model, and gives None or Unmarked as a fallback.
				string reviewString = this.GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(457036), "");
				if (reviewString == FunctionResolver.OpenNode(637577))
				{
					retVal = PdfTextAnnotationState.None;
				}
				else if (reviewString == FunctionResolver.OpenNode(637590))
				{

					retVal = PdfTextAnnotationState.Unmarked;
				}

				// An entry that matches none of these strings leaves the fallback from the first
				// lookup in place.
				string markedString = this.GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(457023), "");
				if (markedString == FunctionResolver.OpenNode(637603))
				{
					retVal = PdfTextAnnotationState.NoState;
				}
				else if (markedString == FunctionResolver.OpenNode(637590))
				{
					retVal = PdfTextAnnotationState.Marked;
				}
				else if (markedString == FunctionResolver.OpenNode(637618))
				{

					retVal = PdfTextAnnotationState.Unmarked;
				}
				else if (markedString == FunctionResolver.OpenNode(637635))
				{
					retVal = PdfTextAnnotationState.Accepted;
				}
				else if (markedString == FunctionResolver.OpenNode(637652))
				{
					retVal = PdfTextAnnotationState.Rejected;
				}
				else if (markedString == FunctionResolver.OpenNode(637669))
				{
					retVal = PdfTextAnnotationState.Cancelled;
				}
				else if (markedString == FunctionResolver.OpenNode(637688))
				{
					retVal = PdfTextAnnotationState.Completed;
				}
				else if (markedString == FunctionResolver.OpenNode(635461))
				{
					retVal = PdfTextAnnotationState.None;
				}

				return retVal;
			}

			set
			{

				// Assigning the current state writes nothing.
				if (value != this.State)
				{
					// NoState removes both the state and the state-model entries instead of
					// storing a value.
					if (value == PdfTextAnnotationState.NoState)
					{
						this.GenerateTreeNode[PdfNames.State] = null;
						this.GenerateTreeNode[PdfNames.StateModel] = null;
					}
					else
					{
						// The stored text is the enum member's name, for example "Accepted".
						this.GenerateTreeNode[PdfNames.State] = new PdfCosString(value.ToString());
						// Marked and Unmarked get one model string; every other state gets the
						// other one.
						if (value == PdfTextAnnotationState.Marked || value == PdfTextAnnotationState.Unmarked)
						{
							this.GenerateTreeNode[PdfNames.StateModel] = new PdfCosString(FunctionResolver.OpenNode(637590));
						}
						else
						{
							this.GenerateTreeNode[PdfNames.StateModel] = new PdfCosString(FunctionResolver.OpenNode(637577));
						}
					}
				}
			}
		}

		public string IconName
		{
			get
			{
				// Substring(1) drops the name's leading character, and the fallback value passed
				// to the lookup is the same prefix the setter prepends.
				var name = this.GenerateTreeNode.NavigateControl(FunctionResolver.OpenNode(23799), FunctionResolver.OpenNode(131)).Substring(1);
				return FunctionSettings.EnableMenu(name);
			}

			set
			{
				// Both null and the empty string are rejected with ArgumentNullException.
				if (value == null || value == "")
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(14715));
				}

				// Assigning the current name leaves the dictionary and appearance as they are.
				if (value != this.IconName)
				{
					// Only names accepted by PdfTextAnnotationName.IsStandardName trigger an
					// appearance rebuild.
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						this.GenerateTreeNode[PdfNames.Name] = new PdfCosName(FunctionResolver.OpenNode(131) + value);
						this.PublishPartition(true);
					}
					else
					{
						// Other names are passed through FunctionSettings.ExtractDisk before
						// storing, and the existing appearance is kept.
						this.GenerateTreeNode[PdfNames.Name] = new PdfCosName(FunctionResolver.OpenNode(131) + FunctionSettings.ExtractDisk(value));
					}
				}
			}
		}

		/// <summary>
		/// Reads and writes the C entry; the getter returns null when it is missing or does not
		/// hold 1, 3 or 4 components.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor color = null;

				PdfCosArray comp = this.GenerateTreeNode[PdfNames.C] as PdfCosArray;
				if (comp != null)
				{
					double[] components = comp.DeleteBuilder();
					// The component count selects the color space: 1 is gray, 3 is RGB and 4 is
					// CMYK.
					switch (components.Length)
					{
						case 1:
							color = new PdfGrayColor(components[0]);
							break;

						case 3:
							// Each 0–1 component is scaled and rounded to a byte: 0.5 gives 128.0,
							// stored as 128, and 1.0 gives 255.5, stored as 255.
							color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
							break;

						case 4:
							color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
					}
				}

				return color;
			}

			set
			{
				if (value != null)
				{
					// Only gray, RGB and CMYK colors can be stored; any other color space throws.
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(626461), FunctionResolver.OpenNode(626488));
					}

					var num = value.RegisterTreeNode;

					this.GenerateTreeNode[PdfNames.C] = new PdfCosArray(num);
				}
				else
				{
					// A null value removes the C entry, so PublishPartition then skips the
					// interior fill.
					this.GenerateTreeNode[PdfNames.C] = null;
				}

				// Both branches regenerate the appearance.
				this.PublishPartition(true);
			}
		}

		public PdfColor OutlineColor
		{
			get
			{
				// Black is returned when the entry is missing or its component count is not 1, 3
				// or 4, so this getter does not return null.
				PdfColor color = new PdfRgbColor(0, 0, 0);

				PdfCosArray comp = this.GenerateTreeNode[FunctionResolver.OpenNode(626884)] as PdfCosArray;
				if (comp != null)
				{
					double[] components = comp.DeleteBuilder();
					switch (components.Length)
					{
						case 1:
							color = new PdfGrayColor(components[0]);
							break;

						case 3:
							color = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
							break;

						case 4:
							color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
							break;
					}
				}

				return color;
			}

			set
			{
				// Unlike InteriorColor, the outline cannot be cleared; null throws.
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(626903));
				}

				if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(626903), FunctionResolver.OpenNode(626928));
				}

				var num = value.RegisterTreeNode;
				this.GenerateTreeNode[FunctionResolver.OpenNode(626884)] = new PdfCosArray(num);

				this.PublishPartition(true);
			}
		}

		public bool Open
		{
			get
			{
				// A missing entry reads as false.
				return this.GenerateTreeNode.FindForm(FunctionResolver.OpenNode(455215), false);
			}

			set
			{
				this.GenerateTreeNode[PdfNames.Open] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Assigning an appearance replaces the generated one and marks it as not standard;
		/// assigning null removes the AP entry.
		/// </summary>
		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return this.appearance;
			}

			set
			{
				if (this.appearance != value)
				{
					this.appearance = value;
					if (this.appearance != null)
					{
						var appearanceDictionary = new PdfCosDictionary();
						appearanceDictionary[PdfNames.N] = this.appearance.ContentStreamContainer;
						this.GenerateTreeNode[PdfNames.AP] = appearanceDictionary;

						// Marks the appearance as no longer the standard one.
						this.hasStandardAppearance = false;

						// The visual rectangle takes the appearance's width and height.
						var visualRect = this.VisualRectangle;
						if (visualRect != null)
						{
							visualRect.Width = this.appearance.Width;
							visualRect.Height = this.appearance.Height;

							// Rect is rewritten only while the annotation is attached to a page,
							// after converting the rectangle through StreamHelper.OrderMenuItem
							// with that page.
							if (this.page != null)
							{
								var rect = StreamHelper.OrderMenuItem(visualRect, this.page);
								this.GenerateTreeNode[PdfNames.Rect] = rect.OpenNode;
							}
						}
					}
					else
					{
						this.GenerateTreeNode[PdfNames.AP] = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns the top-left corner of the visual rectangle, or null when there is none.
		/// </summary>
		public PdfPoint Location
		{
			get
			{
				var rect = this.VisualRectangle;
				if (rect != null)
				{
					return new PdfPoint(this.VisualRectangle.Left, this.VisualRectangle.Top);
				}

				return null;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(FunctionResolver.OpenNode(623730));
				}

				// The point becomes the top-left corner of a new 20×20 rectangle.
				base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
			}
		}

		/// <summary>
		/// The getter passes through to the base class; the setter keeps only the top-left corner.
		/// </summary>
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
					throw new ArgumentNullException(FunctionResolver.OpenNode(625656));
				}

				// Any width and height passed in are discarded and replaced with 20×20.
				base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
			}
		}
		#endregion

		#region internal methods

		/// <summary>
		/// Builds a Form XObject and sets it as the normal appearance, overwriting any appearance
		/// assigned through NormalAppearance.
		/// </summary>
		internal override void PublishPartition(bool versionCache)
		{
			// Skipped while the annotation is still being initialized.
			if (this.isInitialization) return;

			var xObject = new PdfCosStream();
			xObject[PdfNames.Type] = PdfNames.XObject;
			xObject[PdfNames.Subtype] = PdfNames.Form;
			xObject[PdfNames.FormType] = new PdfCosNumber(1);

			var procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);

			var resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;

			string op = "";
			// Opacity in [0, 1) adds an ExtGState dictionary with CA and ca under a fixed resource
			// name, and an operator string that is written first; an opacity of 1 or more, or a
			// negative one, adds neither.
			if (this.Opacity < 1 && this.Opacity >= 0)
			{
				var gState = new PdfCosDictionaryContainer();
				gState[PdfNames.Type] = PdfNames.ExtGState;
				gState[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				gState[PdfNames.ca] = new PdfCosNumber(this.Opacity);
				var extGState = new PdfCosDictionary();
				extGState[FunctionResolver.OpenNode(626569)] = gState;
				resources[PdfNames.ExtGState] = extGState;
				op = FunctionResolver.OpenNode(626586);
			}

			xObject[PdfNames.Resources] = resources;

			// The BBox matches the fixed 20×20 rectangle, so the icon drawing fills the
			// annotation.
			var bbox = new double[4] { 0, 0, 20, 20 };
			xObject[PdfNames.BBox] = new PdfCosArray(bbox);

			xObject.InternalStream = new PdfBlockStream();

			ActionDictionary.OpenNode(xObject.InternalStream, op);

			// AttachAspect fills doubleBuffer with the color components and returns how many there
			// are (for example 3 for RGB), and FreeDialog writes that many values to the stream.
			int num = this.OutlineColor.AttachAspect(this.doubleBuffer, 0);
			ActionDictionary.FreeDialog(xObject.InternalStream, this.doubleBuffer, 0, num, true);

			// Only the final flag differs between the outline and interior color writes, and the
			// interior is written only when set.
			if (this.InteriorColor != null)
			{
				num = this.InteriorColor.AttachAspect(this.doubleBuffer, 0);
				ActionDictionary.FreeDialog(xObject.InternalStream, this.doubleBuffer, 0, num, false);
			}

			// Two names share one drawing, and an unmatched name adds no drawing, which leaves
			// only the opacity and color operators in the stream.
			string iconName = this.IconName;
			if (iconName == FunctionResolver.OpenNode(637707))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, nextNode);
			}
			else if (iconName == FunctionResolver.OpenNode(637718))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, firstVariable);
			}
			else if (iconName == FunctionResolver.OpenNode(637731) || iconName == FunctionResolver.OpenNode(637746))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, dataHandle);
			}
			else if (iconName == FunctionResolver.OpenNode(637763))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, namesHandle);
			}
			else if (iconName == FunctionResolver.OpenNode(637774))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, logAvailable);
			}
			else if (iconName == FunctionResolver.OpenNode(637783))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, activeLock);
			}
			else if (iconName == FunctionResolver.OpenNode(637796))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, idList);
			}
			else if (iconName == FunctionResolver.OpenNode(637803))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, lastMessage);
			}
			else if (iconName == FunctionResolver.OpenNode(637828))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, parentCancel);
			}
			else if (iconName == FunctionResolver.OpenNode(637837))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, managerInstance);
			}
			else if (iconName == FunctionResolver.OpenNode(637856))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, propStoreAvailable);
			}
			else if (iconName == FunctionResolver.OpenNode(637877))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, windowInitialized);
			}
			else if (iconName == FunctionResolver.OpenNode(637902))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, uriID);
			}
			else if (iconName == FunctionResolver.OpenNode(637911))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, dataCache);
			}
			else if (iconName == FunctionResolver.OpenNode(637926))
			{
				ActionDictionary.OpenNode(xObject.InternalStream, activeOptions);
			}

			// The stream is compressed through Filter.RemoveStream and then tagged FlateDecode to
			// match.
			xObject.InternalStream = Filter.RemoveStream(xObject.InternalStream);
			xObject[PdfNames.Filter] = PdfNames.FlateDecode;

			var normalAppearanceDict = new PdfCosDictionary();
			normalAppearanceDict[PdfNames.N] = xObject;
			// The new dictionary replaces the whole AP entry, and the appearance field is updated
			// to match.
			this.GenerateTreeNode[PdfNames.AP] = normalAppearanceDict;
			this.appearance = new PdfAnnotationAppearance(xObject);
		}

		#endregion

		#region Xfdf

		/// <summary>
		/// Returns true after opening the element, so the caller writes attributes into it.
		/// </summary>
		protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
		{
			xtw.WriteStartElement(FunctionResolver.OpenNode(68857));
			return true;
		}

		/// <summary>
		/// Adds the interior color as an RGB string, the icon name, and the state with its model
		/// when one is set.
		/// </summary>
		protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (this.InteriorColor != null)
			{
				xtw.WriteAttributeString(FunctionResolver.OpenNode(626642), this.InteriorColor.ToRgbColor().SplitTeltanex());
			}

			xtw.WriteAttributeString(FunctionResolver.OpenNode(627052), this.IconName);

			// NoState writes neither the state nor the state-model attribute.
			if (this.State != PdfTextAnnotationState.NoState)
			{
				xtw.WriteAttributeString(FunctionResolver.OpenNode(637949), this.State.ToString());
				xtw.WriteAttributeString(FunctionResolver.OpenNode(637960), this.GenerateTreeNode.GetKeyValueAsString(PdfNames.StateModel, ""));
			}
		}

		/// <summary>
		/// Reads the attributes written by WriteXFDFAttributes; the setters it calls rebuild the
		/// appearance and reject an empty icon name.
		/// </summary>
		internal override void ShowAspect(XmlNode versionCache, XmlNameCache rootContainer)
		{
			base.ShowAspect(versionCache, rootContainer);

			string interior;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626642)), out interior))
			{
				this.InteriorColor = PdfRgbColor.EditFunction(interior);
			}

			string name;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(627052)), out name))
			{
				this.IconName = name;
			}

			string state;
			if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(637949)), out state) && state != null)
			{
				// The state string is sorted by length, then by one character, before the full
				// comparison; an unmatched string leaves State unchanged.
				switch (state.Length)
				{
					case 4:
						if (state == FunctionResolver.OpenNode(635461))
							this.State = PdfTextAnnotationState.None;
						break;

					case 6:
						if (state == FunctionResolver.OpenNode(637590))
							this.State = PdfTextAnnotationState.Marked;
						break;

					// Strings of length 8 are told apart by their first character.
					case 8:
						switch (state[0])
						{
							case 'A':
								if (state == FunctionResolver.OpenNode(637635))
									this.State = PdfTextAnnotationState.Accepted;
								break;

							case 'R':
								if (state == FunctionResolver.OpenNode(637652))
									this.State = PdfTextAnnotationState.Rejected;
								break;

							case 'U':
								if (state == FunctionResolver.OpenNode(637618))
									this.State = PdfTextAnnotationState.Unmarked;
								break;
						}
						break;

					// Strings of length 9 are told apart by their second character.
					case 9:
						switch (state[1])
						{
							case 'a':
								if (state == FunctionResolver.OpenNode(637669))
									this.State = PdfTextAnnotationState.Cancelled;
								break;

							case 'o':
								if (state == FunctionResolver.OpenNode(637688))
									this.State = PdfTextAnnotationState.Completed;
								break;
						}
						break;
				}
			}
		}

		#endregion
	}
}
