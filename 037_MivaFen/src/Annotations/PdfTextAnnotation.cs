/*
 * Models a PDF text annotation on top of PdfMarkupAnnotation, keeping its properties as entries in
 * SearchConnection keyed by PdfNames values or MemoryInfo strings. The public constructor and the
 * icon and color setters call ShowNode, which rebuilds a 20 by 20 Form XObject from the current
 * opacity, outline color, interior color and chosen icon content, and stores it as the normal
 * appearance. State maps two stored entries onto PdfTextAnnotationState. The XFDF overrides write
 * colors, icon and state, and reading them back goes through the same property setters. Location
 * and VisualRectangle hold the size at 20 by 20.
 */
namespace MivaFen.Annotations
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Xml;
	using MivaFen.Core.Filters;
	using MivaFen.Graphics;
	using MivaFen.Operations;
	using MivaFen.Wpf;

	/// <summary>
	/// Represents a text annotation that displays a text as a note like Post-it.
	/// </summary>
	public class PdfTextAnnotation : PdfMarkupAnnotation
	{
		///<summary>
		///Initializes a new instance of <see cref="PdfTextAnnotation"/> class.
		///</summary>
		public PdfTextAnnotation()
		{
			// New annotations start with a 20 by 20 Rect at the origin and a C array of 1, 1, 1,
			// which InteriorColor reads back as RGB 255, 255, 255.
			SearchConnection[PdfNames.Subtype] = PdfNames.Text;
			SearchConnection[PdfNames.Name] = PdfNames.Note;
			SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
			SearchConnection[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });
			annotationType = PdfAnnotationType.Text;
			NoZoom = true;
			NoRotate = true;
			Print = true;
			// Runs last so the appearance is built from the entries and flags set above.
			ShowNode(true);
		}

		/// <summary>
		/// Used for annotations loaded from an existing dictionary; the base constructor takes that
		/// dictionary, and the steps below enforce a minimum size and default colors on it.
		/// </summary>
		internal PdfTextAnnotation(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			annotationType = PdfAnnotationType.Text;
			PdfStandardRectangle rect = RemoveContext;
			// If either side is under 20, the width becomes 20 and the bottom edge is moved so the
			// height is 20 while the top stays put, e.g. LLY 100 and URY 110 become LLY 90 and URY
			// 110.
			if (rect.Width < 20 || rect.Height < 20)
			{
				rect.Width = 20;
				rect.LLY = rect.URY - 20;
			}
			if (InteriorColor == null)
			{
				// Goes through the InteriorColor setter, so this also writes the C entry and calls
				// ShowNode.
				InteriorColor = PdfRgbColor.White;
			}
			if (OutlineColor == null)
			{
				OutlineColor = PdfRgbColor.Black;
			}
		}

		/// <summary>
		/// Fifteen strings loaded once per type; ShowNode writes one of them into the appearance
		/// stream, chosen by IconName.
		/// </summary>
		private static string iconContent1 = MemoryInfo.BatchBuildMethod(626298);
		private static string iconContent2 = MemoryInfo.BatchBuildMethod(627968);
		private static string iconContent3 = MemoryInfo.BatchBuildMethod(628836);
		private static string iconContent4 = MemoryInfo.BatchBuildMethod(630130);
		private static string iconContent5 = MemoryInfo.BatchBuildMethod(630892);
		private static string iconContent6 = MemoryInfo.BatchBuildMethod(633948);
		private static string iconContent7 = MemoryInfo.BatchBuildMethod(634200);
		private static string iconContent8 = MemoryInfo.BatchBuildMethod(637142);
		private static string iconContent9 = MemoryInfo.BatchBuildMethod(638810);
		private static string iconContent10 = MemoryInfo.BatchBuildMethod(640584);
		private static string iconContent11 = MemoryInfo.BatchBuildMethod(641294);
		private static string iconContent12 = MemoryInfo.BatchBuildMethod(641900);
		private static string iconContent13 = MemoryInfo.BatchBuildMethod(642242);
		private static string iconContent14 = MemoryInfo.BatchBuildMethod(642598);
		private static string iconContent15 = MemoryInfo.BatchBuildMethod(642870);

		/// <summary>
		/// Gets or sets the current state and state model of annotation.
		/// </summary>
		public PdfTextAnnotationState State
		{
			get
			{
				// The state model entry sets a first result, and a matching state entry then
				// overrides it; if neither matches, the result stays NoState.
				PdfTextAnnotationState retVal = PdfTextAnnotationState.NoState;
				string stateModel = SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(458355), "");
				if (stateModel == MemoryInfo.BatchBuildMethod(625894))
				{
					retVal = PdfTextAnnotationState.None;
				}
				else if (stateModel == MemoryInfo.BatchBuildMethod(625907))
				{
					retVal = PdfTextAnnotationState.Unmarked;
				}
				string stateKey = SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(458342), "");
				if (stateKey == MemoryInfo.BatchBuildMethod(625920))
				{
					retVal = PdfTextAnnotationState.NoState;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(625907))
				{
					retVal = PdfTextAnnotationState.Marked;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(625935))
				{
					retVal = PdfTextAnnotationState.Unmarked;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(625952))
				{
					retVal = PdfTextAnnotationState.Accepted;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(625969))
				{
					retVal = PdfTextAnnotationState.Rejected;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(625986))
				{
					retVal = PdfTextAnnotationState.Cancelled;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(626005))
				{
					retVal = PdfTextAnnotationState.Completed;
				}
				else if (stateKey == MemoryInfo.BatchBuildMethod(623737))
				{
					retVal = PdfTextAnnotationState.None;
				}
				return retVal;
			}
			set
			{
				// Compares with the value read back through the getter, so nothing is written when
				// the stored entries already map to the requested state.
				if (value != State)
				{
					if (value == PdfTextAnnotationState.NoState)
					{
						// NoState removes both the state and the state model entries instead of
						// storing a string.
						SearchConnection[PdfNames.State] = null;
						SearchConnection[PdfNames.StateModel] = null;
					}
					else
					{
						Hidden = true;
						// The enum member name itself is stored as the state string, so renaming
						// an enum member changes what is written.
						SearchConnection[PdfNames.State] = new PdfCosString(value.ToString());
						if (value == PdfTextAnnotationState.Marked || value == PdfTextAnnotationState.Unmarked)
						{
							// Marked and Unmarked share one state model string, and every other
							// state gets the other model string.
							SearchConnection[PdfNames.StateModel] = new PdfCosString(MemoryInfo.BatchBuildMethod(625907));
						}
						else
						{
							SearchConnection[PdfNames.StateModel] = new PdfCosString(MemoryInfo.BatchBuildMethod(625894));
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the name of an icon that is used in displaying the annotation.
		/// </summary>
		public string IconName
		{
			get
			{
				// Reads the Name entry, falling back to the same MemoryInfo string the setter puts
				// in front of the value. It drops the first character and passes the rest through
				// PathSite.SelectActivator.
				return PathSite.SelectActivator(SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(23799), MemoryInfo.BatchBuildMethod(202)).Substring(1));
			}
			set
			{
				// Null or empty names throw, which also applies to an empty icon attribute read
				// from XFDF.
				if (value == null || value == "")
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(567));
				}
				if (value != IconName)
				{
					// Only a standard name calls ShowNode. A custom name is stored after
					// PathSite.ConnectPath, and the appearance is left unchanged.
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						SearchConnection[PdfNames.Name] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + value);
						ShowNode(true);
					}
					else
					{
						SearchConnection[PdfNames.Name] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + PathSite.ConnectPath(value));
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the interior color of the annotation.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor retVal = null;
				// The C entry's component count picks the color type: 1 gives gray, 3 gives RGB
				// and 4 gives CMYK. Any other count, or a missing entry, gives null.
				PdfCosArray cArr = SearchConnection[PdfNames.C] as PdfCosArray;
				if (cArr != null)
				{
					double[] lstArr = cArr.CloneView();
					switch (lstArr.Length)
					{
						case 1:
							retVal = new PdfGrayColor(lstArr[0]);
							break;
						case 3:
							// Each 0 to 1 component is scaled to a byte with rounding, e.g. 0.5
							// gives 255 * 0.5 + 0.5 = 128.
							retVal = new PdfRgbColor((byte)(255 * lstArr[0] + .5), (byte)(255 * lstArr[1] + .5), (byte)(255 * lstArr[2] + .5));
							break;
						case 4:
							retVal = new PdfCmykColor(lstArr[0], lstArr[1], lstArr[2], lstArr[3]);
							break;
					}
				}

				return retVal;
			}
			set
			{

				if (value != null)
				{
					// Only gray, RGB and CMYK color spaces can be stored, and any other space
					// throws. Null removes the entry, and ShowNode then leaves out the interior
					// fill.
					if ((value.ColorSpace.Type == PdfColorSpaceType.Gray) || (value.ColorSpace.Type == PdfColorSpaceType.Rgb) || (value.ColorSpace.Type == PdfColorSpaceType.Cmyk))
					{
						double[] lst = value.HideDialog;
						SearchConnection[PdfNames.C] = new PdfCosArray(lst);
					}
					else
					{
						throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(614613), MemoryInfo.BatchBuildMethod(614640));
					}
				}
				else
				{
					SearchConnection[PdfNames.C] = null;
				}
				// Reached after both the store and the clear, so the appearance always matches the
				// new interior color.
				ShowNode(true);
			}
		}
		/// <summary>
		/// Gets or sets the color used for the outline circle of the specified annotation.
		/// </summary>
		public PdfColor OutlineColor
		{
			get
			{
				// Unlike InteriorColor, this getter never returns null: a missing entry or an
				// unexpected component count gives black.
				PdfColor retVal = new PdfRgbColor(0, 0, 0);
				PdfCosArray cArr = SearchConnection[MemoryInfo.BatchBuildMethod(615036)] as PdfCosArray;
				if (cArr != null)
				{
					double[] lstArr = cArr.CloneView();
					switch (lstArr.Length)
					{
						case 1:
							retVal = new PdfGrayColor(lstArr[0]);
							break;
						case 3:
							retVal = new PdfRgbColor((byte)(255 * lstArr[0] + .5), (byte)(255 * lstArr[1] + .5), (byte)(255 * lstArr[2] + .5));
							break;
						case 4:
							retVal = new PdfCmykColor(lstArr[0], lstArr[1], lstArr[2], lstArr[3]);
							break;
					}
				}
				return retVal;
			}
			set
			{

				// Null is refused here, because ShowNode reads OutlineColor unconditionally.
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(615055));
				}
				if ((value.ColorSpace.Type == PdfColorSpaceType.Gray) || (value.ColorSpace.Type == PdfColorSpaceType.Rgb) || (value.ColorSpace.Type == PdfColorSpaceType.Cmyk))
				{
					double[] lst = value.HideDialog;
					SearchConnection[MemoryInfo.BatchBuildMethod(615036)] = new PdfCosArray(lst);
				}
				else
				{
					throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(615055), MemoryInfo.BatchBuildMethod(615080));
				}
				ShowNode(true);
			}
		}
		/// <summary>
		/// Gets or sets whether annotation will be initialy open.
		/// </summary>
		public bool Open
		{
			get
			{
				// When the entry is absent, the annotation counts as closed.
				return SearchConnection.RemoveContext(MemoryInfo.BatchBuildMethod(456609), false);
			}
			set
			{
				SearchConnection[PdfNames.Open] = new PdfCosBoolean(value);
			}
		}

		/// <summary>
		/// Gets or sets the normal appearance of annotation.
		/// </summary>
		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// Assigning the same instance again does nothing, so the AP entry and Rect are not
				// rewritten.
				if (appearance != value)
				{
					appearance = value;
					if (appearance != null)
					{
						PdfCosDictionary nArr = new PdfCosDictionary();
						nArr[PdfNames.N] = appearance.ContentStreamContainer;
						SearchConnection[PdfNames.AP] = nArr;
						// Marks the appearance as supplied from outside. Any later ShowNode call,
						// such as one from a color or icon setter, still replaces this AP entry
						// with a generated one.
						hasStandardAppearance = false;

						PdfVisualRectangle rect = VisualRectangle;
						if (rect != null)
						{
							// The on-page rectangle takes the appearance's size. It is converted
							// to a PDF rectangle and written to Rect only when the annotation is
							// on a page.
							rect.Width = appearance.Width;
							rect.Height = appearance.Height;

							if (page != null)
							{
								PdfStandardRectangle stdRect = ControlStack.AttachEmulator(rect, page);
								SearchConnection[PdfNames.Rect] = stdRect.BatchBuildMethod;
							}
						}
					}
					else
					{
						SearchConnection[PdfNames.AP] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the location of text annotation.
		/// </summary>
		public PdfPoint Location
		{
			get
			{
				if (VisualRectangle != null)
				{
					// Reports the top-left corner of the visual rectangle, or null when there is
					// none.
					return new PdfPoint(VisualRectangle.Left, VisualRectangle.Top);
				}

				return null;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(610666));
				}
				// Always makes a 20 by 20 rectangle at the given point.
				base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
			}
		}

		/// <summary>
		/// Gets or sets the resolved (real) rectangle of the annotation.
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
					throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(613808));
				}
				// Only Left and Top are kept, e.g. a value of 10, 50, 200, 80 is stored as 10, 50,
				// 20, 20.
				base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
			}
		}

		/// <summary>
		/// Updates appearance stream on properties changed.
		/// </summary>
		internal override void ShowNode(bool force)
		{
			// Returns without building anything while isInitialization is set, so property changes
			// made during setup cost no rebuild.
			if (isInitialization)
			{
				return;
			}
			PdfCosStream ap = new PdfCosStream();
			ap[PdfNames.Type] = PdfNames.XObject;
			ap[PdfNames.Subtype] = PdfNames.Form;
			ap[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray arElem = new PdfCosArray();
			arElem.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = arElem;

			string opacityOperator = "";
			// An ExtGState with equal CA and ca values is added only when 0 <= Opacity < 1, e.g.
			// 0.5 writes 0.5 for both. Otherwise opacityOperator stays empty.
			if (Opacity < 1)
			{
				if (Opacity >= 0)
				{
					PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
					gs[PdfNames.Type] = PdfNames.ExtGState;
					gs[PdfNames.CA] = new PdfCosNumber(Opacity);
					gs[PdfNames.ca] = new PdfCosNumber(Opacity);
					PdfCosDictionary gsDict = new PdfCosDictionary();
					gsDict[MemoryInfo.BatchBuildMethod(614721)] = gs;
					resources[PdfNames.ExtGState] = gsDict;
					opacityOperator = MemoryInfo.BatchBuildMethod(614738);
				}
			}

			ap[PdfNames.Resources] = resources;
			// The bounding box is fixed at 20 by 20, matching the size the rectangle setters
			// enforce.
			double[] rect = new double[] { 0, 0, 20, 20 };
			ap[PdfNames.BBox] = new PdfCosArray(rect);
			ap.InternalStream = new PdfBlockStream();
			PackageInvoker.BatchBuildMethod(ap.InternalStream, opacityOperator);
			// doubleBuffer is reused for both colors, so each ConnectTemplate call comes straight
			// after its own ToggleAspect call. The outline uses true, and the optional interior
			// uses false.
			int colorKind = OutlineColor.ToggleAspect(doubleBuffer, 0);
			PackageInvoker.ConnectTemplate(ap.InternalStream, doubleBuffer, 0, colorKind, true);
			if (InteriorColor != null)
			{
				colorKind = InteriorColor.ToggleAspect(doubleBuffer, 0);
				PackageInvoker.ConnectTemplate(ap.InternalStream, doubleBuffer, 0, colorKind, false);
			}
			string iconName = IconName;
			// One branch accepts two names, and both draw iconContent1. A name that matches no
			// branch, such as a custom one, gets the colors but no icon content.
			if (iconName == MemoryInfo.BatchBuildMethod(626024))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent2);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626035))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent3);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626048) || iconName == MemoryInfo.BatchBuildMethod(626063))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent1);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626080))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent4);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626091))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent5);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626100))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent6);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626113))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent7);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626120))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent8);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626145))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent9);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626154))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent10);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626173))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent11);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626194))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent12);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626219))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent13);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626228))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent14);
			}
			else if (iconName == MemoryInfo.BatchBuildMethod(626243))
			{
				PackageInvoker.BatchBuildMethod(ap.InternalStream, iconContent15);
			}

			// The stream is passed through Filter.SelectAssistant before the Filter key is set to
			// FlateDecode, so the key describes the stream actually stored.
			ap.InternalStream = MivaFen.Core.Filters.Filter.SelectAssistant(ap.InternalStream);
			ap[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary n = new PdfCosDictionary();
			n[PdfNames.N] = ap;
			SearchConnection[PdfNames.AP] = n;
			// The appearance field is replaced too, so NormalAppearance returns the stream just
			// built.
			appearance = new PdfAnnotationAppearance(ap);
		}

		/// <summary>
		/// Writes the XFDF start element.
		/// </summary>
		protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
		{
			xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(71678));
			return true;
		}

		/// <summary>
		/// Writes the XFDF attributes.
		/// </summary>
		/// <param name="xtw">The XtrWriter used for XML writing.</param>
		protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
		{
			// Base attributes come first, then the optional interior color, the icon name, which
			// is always written, and then state and state model.
			base.WriteXFDFAttributes(xtw);
			if (InteriorColor != null)
			{
				// The interior color is converted to RGB before writing, so a gray or CMYK color
				// is written as RGB and comes back as RGB when read.
				xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614794), InteriorColor.ToRgbColor().ToggleQueue());
			}
			xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(615204), IconName);

			if (State != PdfTextAnnotationState.NoState)
			{
				xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(626266), State.ToString());
				xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(626277), SearchConnection.GetKeyValueAsString(PdfNames.StateModel, ""));
			}
		}

		/// <summary>
		/// Initializes annotation properties from XFDF element.
		/// </summary>
		/// <param name="element">The XmlNode the properties will initialize from.</param>
		internal override void SplitPartition(XmlNode element, XmlNameCache nameCache)
		{
			// Base properties are applied first. Interior color, icon and state then go through
			// their setters, so each one can call ShowNode or rewrite the state entries.
			base.SplitPartition(element, nameCache);

			string colorString;
			if (element.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(614794)), out colorString))
			{
				InteriorColor = PdfRgbColor.EnableContext(colorString);
			}

			string icon;
			if (element.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(615204)), out icon))
			{
				IconName = icon;
			}

			string stateStr;
			if (element.Attributes.TryGetValue(nameCache.GetName(MemoryInfo.BatchBuildMethod(626266)), out stateStr))
			{
				if (stateStr != null)
				{
					// Switches on length and one character to narrow the match before the full
					// string compare. A value that matches no case leaves State unchanged.
					switch (stateStr.Length)
					{
						case 6:
							if (stateStr == MemoryInfo.BatchBuildMethod(625907))
							{
								State = PdfTextAnnotationState.Marked;
							}
							break;
						case 8:
							switch (stateStr[0])
							{
								case 'U':
									if (stateStr == MemoryInfo.BatchBuildMethod(625935))
									{
										State = PdfTextAnnotationState.Unmarked;
									}
									break;
								case 'A':
									if (stateStr == MemoryInfo.BatchBuildMethod(625952))
									{
										State = PdfTextAnnotationState.Accepted;
									}
									break;
								case 'R':
									if (stateStr == MemoryInfo.BatchBuildMethod(625969))
									{
										State = PdfTextAnnotationState.Rejected;
									}
									break;
							}
							break;
						case 9:
							switch (stateStr[1])
							{
								case 'a':
									if (stateStr == MemoryInfo.BatchBuildMethod(625986))
									{
										State = PdfTextAnnotationState.Cancelled;
									}
									break;
								case 'o':
									if (stateStr == MemoryInfo.BatchBuildMethod(626005))
									{
										State = PdfTextAnnotationState.Completed;
									}
									break;
							}
							break;
						case 4:
							if (stateStr == MemoryInfo.BatchBuildMethod(623737))
							{
								State = PdfTextAnnotationState.None;
							}
							break;
					}
				}
			}
		}
	}
}
