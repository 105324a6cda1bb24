/*
 * Models a PDF text (sticky-note) annotation: its properties read and write entries in the
 * annotation dictionary OrderMenu, and most setters then call UpdateAssistant to rebuild a 20x20
 * appearance stream from the current outline color, interior color, opacity and icon name. State
 * pairs the State and StateModel entries, IconName picks which stored icon drawing goes into the
 * stream, and the XFDF methods export and import the same properties. PdfTextAnnotationName lists
 * the icon names that count as standard and therefore get a drawn icon.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;
using XmlWriter = System.Xml.XmlWriter;

namespace MivaFen.Annotations
{
	public class PdfTextAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Seeds the dictionary before UpdateAssistant runs, because the rebuild reads IconName,
		/// InteriorColor and OutlineColor back from these entries; the Note icon and white interior
		/// set here are what the first appearance shows.
		/// </summary>
		public PdfTextAnnotation()
		{
			OrderMenu[PdfNames.Subtype] = PdfNames.Text;
			OrderMenu[PdfNames.Name] = PdfNames.Note;
			OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 20, 20 });
			OrderMenu[PdfNames.C] = new PdfCosArray(new double[] { 1, 1, 1 });

			annotationType = PdfAnnotationType.Text;

			NoZoom = true;
			NoRotate = true;
			Print = true;

			UpdateAssistant(true);
		}


		/// <summary>
		/// Wraps an existing dictionary and normalises it. A rectangle smaller than 20 in either
		/// direction gets width 20 and a bottom 20 below its top: for example, a height of 30 from
		/// a bottom of 100 to a top of 130 becomes a bottom of 110 and a height of 20. Missing
		/// colors are filled with white interior and black outline.
		/// </summary>
		internal PdfTextAnnotation(PdfCosDictionary annotationDictionary) : base(annotationDictionary)
		{
			annotationType = PdfAnnotationType.Text;

			PdfStandardRectangle rect = InsertOptions;

			if (rect.Width < 20 || rect.Height < 20)
			{
				rect.Width = 20;
				rect.LLY = rect.URY - 20;
			}

			if (InteriorColor == null)
			{
				InteriorColor = PdfRgbColor.White;
			}

			if (OutlineColor == null)
			{
				OutlineColor = PdfRgbColor.Black;
			}
		}


		/// <summary>
		/// Each static string holds the drawing content for one icon. UpdateAssistant writes the
		/// one that matches IconName into the appearance stream, and names it does not recognise
		/// get no icon drawing.
		/// </summary>
		private static string commentIconContent = NativeLocalizedResources.CommentIconContent_PdfTextAnnotation;
		private static string checkIconContent = NativeLocalizedResources.CheckIconContent_PdfTextAnnotation;
		private static string circleIconContent = NativeLocalizedResources.CircleIconContent_PdfTextAnnotation;
		private static string crossIconContent = NativeLocalizedResources.CrossIconContent_PdfTextAnnotation;
		private static string helpIconContent = NativeLocalizedResources.HelpIconContent_PdfTextAnnotation;
		private static string insertIconContent = NativeLocalizedResources.InsertIconContent_PdfTextAnnotation;
		private static string keyIconContent = NativeLocalizedResources.KeyIconContent_PdfTextAnnotation;
		private static string newParagraphIconContent = NativeLocalizedResources.NewParagraphIconContent_PdfTextAnnotation;
		private static string noteIconContent = NativeLocalizedResources.NoteIconContent_PdfTextAnnotation;
		private static string paragraphIconContent = NativeLocalizedResources.ParagraphIconContent_PdfTextAnnotation;
		private static string rightArrowIconContent = NativeLocalizedResources.RightArrowIconContent_PdfTextAnnotation;
		private static string rightPointerIconContent = NativeLocalizedResources.RightPointerIconContent_PdfTextAnnotation;
		private static string starIconContent = NativeLocalizedResources.StarIconContent_PdfTextAnnotation;
		private static string upArrowIconContent = NativeLocalizedResources.UpArrowIconContent_PdfTextAnnotation;
		private static string upLeftArrowIconContent = NativeLocalizedResources.UpLeftArrowIconContent_PdfTextAnnotation;


		/// <summary>
		/// The getter first takes a default from StateModel, then lets a recognised State value
		/// override it. Review with no State gives None, Marked with no State gives Unmarked, and a
		/// State string that is not recognised keeps the value derived from the model.
		/// </summary>
		public PdfTextAnnotationState State
		{
			get
			{
				PdfTextAnnotationState result = PdfTextAnnotationState.NoState;

				string attStateModel = OrderMenu.ReplaceContext(PdfNames.StateModel, "");

				if (attStateModel == "Review")
				{
					result = PdfTextAnnotationState.None;
				}
				else if (attStateModel == "Marked")
				{
					result = PdfTextAnnotationState.Unmarked;
				}

				string attState = OrderMenu.ReplaceContext(PdfNames.State, "");

				if (attState == NativeLocalizedResources.UnknownState_PdfTextAnnotation)
				{
					result = PdfTextAnnotationState.NoState;
				}
				else if (attState == "Marked")
				{
					result = PdfTextAnnotationState.Marked;
				}
				else if (attState == "Unmarked")
				{
					result = PdfTextAnnotationState.Unmarked;
				}
				else if (attState == "Accepted")
				{
					result = PdfTextAnnotationState.Accepted;
				}
				else if (attState == "Rejected")
				{
					result = PdfTextAnnotationState.Rejected;
				}
				else if (attState == "Cancelled")
				{
					result = PdfTextAnnotationState.Cancelled;
				}
				else if (attState == "Completed")
				{
					result = PdfTextAnnotationState.Completed;
				}
				else if (attState == "None")
				{
                    result = PdfTextAnnotationState.None;
                }

                return result;
			}
			// The setter writes nothing when the value equals the current State. NoState sets both
			// entries to null. Any other value is stored as its enum name, and StateModel is set
			// to Marked for Marked and Unmarked, or to Review for every other value.
			set
			{
				if (value != State)
				{
					if (value == PdfTextAnnotationState.NoState)
					{
						OrderMenu[PdfNames.State] = null;
						OrderMenu[PdfNames.StateModel] = null;
					}
					else
					{
						OrderMenu[PdfNames.State] = new PdfCosString(value.ToString());

						if (value == PdfTextAnnotationState.Marked || value == PdfTextAnnotationState.Unmarked)
						{
							OrderMenu[PdfNames.StateModel] = new PdfCosString("Marked");
						}
						else
						{
							OrderMenu[PdfNames.StateModel] = new PdfCosString("Review");
						}
					}
				}
			}
		}


		/// <summary>
		/// The getter reads Name with "/" as the default and drops the first character, so a
		/// missing entry yields an empty string before it goes through ImageSettings.BuildPage.
		/// </summary>
		public string IconName
		{
			get
			{
				return ImageSettings.BuildPage(OrderMenu.ReplaceContext(PdfNames.Name, "/").Substring(1));
			}
			set
			{
                // Null and empty names are rejected. Only a standard name triggers an appearance
                // rebuild; a custom name is passed through ImageSettings.DeleteAddin and stored,
                // and the existing appearance stream is left as it is.
                if (value == null || value == "")
                {
                    throw new ArgumentNullException(NativeLocalizedResources.IconNameParameter_PdfTextAnnotation);
                }

                if (value != IconName)
				{
					if (PdfTextAnnotationName.IsStandardName(value))
					{
						OrderMenu[PdfNames.Name] = new PdfCosName("/" + value);

						UpdateAssistant(true);
					}
					else
					{
						OrderMenu[PdfNames.Name] = new PdfCosName("/" + ImageSettings.DeleteAddin(value));
					}
				}
			}
		}


		/// <summary>
		/// Reads C as a color whose component count picks the color space: one component gives
		/// gray, three give RGB and four give CMYK. Any other count, or no array, gives null. RGB
		/// components in 0..1 are scaled to bytes with rounding, so 0.5 becomes (byte)128.0 = 128
		/// and 1.0 becomes (byte)255.5 = 255.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;

				PdfCosArray arrC = OrderMenu[PdfNames.C] as PdfCosArray;

				if (arrC != null)
				{
					double[] dblC = arrC.PublishToolbox();

					switch (dblC.Length)
					{
						case 1:
							result = new PdfGrayColor(dblC[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(dblC[0] * 255 + 0.5), (byte)(dblC[1] * 255 + 0.5), (byte)(dblC[2] * 255 + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(dblC[0], dblC[1], dblC[2], dblC[3]);
							break;
					}
				}

				return result;
			}

			// Only gray, RGB and CMYK colors are accepted, because the getter can rebuild only
			// those from a component count. Null sets C to null, and the appearance is rebuilt in
			// both cases, so the stream then has no interior fill.
			set
			{
				if (value != null)
				{
					if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
						value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
					{
						throw new ArgumentOutOfRangeException(NativeLocalizedResources.InteriorColorParameter_PdfTextAnnotation, NativeLocalizedResources.InteriorColorSpaceMessage_PdfTextAnnotation);
					}

					double[] arrC = value.ViewTreeNode;

					OrderMenu[PdfNames.C] = new PdfCosArray(arrC);
				}
				else
				{
					OrderMenu[PdfNames.C] = null;
				}

				UpdateAssistant(true);
			}
		}


		/// <summary>
		/// Uses the same count-to-color-space mapping as InteriorColor, but falls back to black
		/// instead of null. UpdateAssistant depends on this, because it calls
		/// OutlineColor.ChangeResource without a null check.
		/// </summary>
		public PdfColor OutlineColor
		{
			get
			{
				PdfColor result = new PdfRgbColor(0, 0, 0); // Default is black color.

				PdfCosArray arrC = OrderMenu[NativeLocalizedResources.OutlineColorKey_PdfTextAnnotation] as PdfCosArray;

				if (arrC != null)
				{
					double[] dblC = arrC.PublishToolbox();

					switch (dblC.Length)
					{
						case 1:
							result = new PdfGrayColor(dblC[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(dblC[0] * 255 + 0.5), (byte)(dblC[1] * 255 + 0.5), (byte)(dblC[2] * 255 + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(dblC[0], dblC[1], dblC[2], dblC[3]);
							break;
					}
				}

				return result;
			}

			// Unlike InteriorColor, null throws here, so the outline entry can only be replaced
			// and never removed through this property.
			set
			{
				if (value == null)
					throw new ArgumentNullException(NativeLocalizedResources.OutlineColorParameter_PdfTextAnnotation);

				if (value.ColorSpace.Type != PdfColorSpaceType.Gray &&
					value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
				{
					throw new ArgumentOutOfRangeException(NativeLocalizedResources.OutlineColorParameter_PdfTextAnnotation, NativeLocalizedResources.OutlineColorSpaceMessage_PdfTextAnnotation);
				}

				double[] arrC = value.ViewTreeNode;

				OrderMenu[NativeLocalizedResources.OutlineColorKey_PdfTextAnnotation] = new PdfCosArray(arrC);

				UpdateAssistant(true);
			}
		}


		/// <summary>
		/// Returns false when Open is absent. Setting it does not rebuild the appearance.
		/// </summary>
		public bool Open
		{
			get
			{
				return OrderMenu.ResolveAssistant(PdfNames.Open, false);
			}
			set
			{
				OrderMenu[PdfNames.Open] = new PdfCosBoolean(value);
			}
		}


		/// <summary>
		/// Installs a caller-supplied appearance and marks the annotation as no longer using the
		/// standard one.
		/// </summary>
		public override PdfAnnotationAppearance NormalAppearance
		{
			get
			{
				return appearance;
			}
			set
			{
				// The casts to object force a reference comparison, so overloaded equality on
				// PdfAnnotationAppearance is not used; reassigning the same instance does nothing.
				if ((object)appearance != (object)value)
				{
					appearance = value;

					if (appearance != null)
					{
						PdfCosDictionary apDict = new PdfCosDictionary();
						apDict[PdfNames.N] = appearance.ContentStreamContainer;

						OrderMenu[PdfNames.AP] = apDict;

						hasStandardAppearance = false;

						// The visual rectangle is resized to the appearance's own size. When the
						// annotation is on a page, FormProvider.ResolveServer converts it back
						// into a page-space Rect, so Rect and the new appearance agree.
						PdfVisualRectangle visRect = VisualRectangle;

						if (visRect != null)
						{
							visRect.Width = appearance.Width;
							visRect.Height = appearance.Height;

							if (page != null)
							{
								PdfStandardRectangle rect = FormProvider.ResolveServer(visRect, page);

								OrderMenu[PdfNames.Rect] = rect.NavigateProcess;
							}
						}
					}
					else
					{
						OrderMenu[PdfNames.AP] = null;
					}
				}
			}
		}


		/// <summary>
		/// Location is the top-left corner of the visual rectangle, or null when there is none.
		/// </summary>
		public PdfPoint Location
		{
			get
			{
				if (VisualRectangle != null)
				{
					return new PdfPoint(VisualRectangle.Left, VisualRectangle.Top);
				}
				else
				{
					return null;
				}
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(NativeLocalizedResources.LocationParameter_PdfTextAnnotation);
				}

				// Whatever size the annotation had, setting Location resets it to 20x20 at the new
				// corner.
				base.VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
			}
		}


		public override PdfVisualRectangle VisualRectangle
		{
			get
			{
				return base.VisualRectangle;
			}

			// Only Left and Top are kept and the size is forced to 20x20, matching the 20x20 BBox
			// that UpdateAssistant draws into.
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(NativeLocalizedResources.VisualRectangleParameter_PdfTextAnnotation);
				}

				base.VisualRectangle = new PdfVisualRectangle(value.Left, value.Top, 20, 20);
			}
		}


		/// <summary>
		/// Rebuilds the normal appearance as a compressed Form XObject and stores it both under AP
		/// /N and in the cached appearance field. It returns early while isInitialization is set.
		/// </summary>
		internal override void UpdateAssistant(bool rebuild)
		{
			if (isInitialization)
				return;

			PdfCosStream streamDict = new PdfCosStream();
			streamDict[PdfNames.Type] = PdfNames.XObject;
			streamDict[PdfNames.Subtype] = PdfNames.Form;
			streamDict[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSetArr = new PdfCosArray();
			procSetArr.Add(PdfNames.PDF);

			PdfCosDictionary resourcesDict = new PdfCosDictionary();
			resourcesDict[PdfNames.ProcSet] = procSetArr;

            // An empty gsKey means no graphics-state operator is written. It is set only when
            // Opacity is in [0, 1), because an opacity of 1 needs no ExtGState and values outside
            // that range are ignored.
            string gsKey = "";

			if (Opacity < 1 && Opacity >= 0)
			{
				PdfCosDictionaryContainer gsContainter = new PdfCosDictionaryContainer();
				gsContainter[PdfNames.Type] = PdfNames.ExtGState;

				// CA and ca both get the opacity, so stroking and non-stroking operations fade by
				// the same amount.
				gsContainter[PdfNames.CA] = new PdfCosNumber(Opacity);
				gsContainter[PdfNames.ca] = new PdfCosNumber(Opacity);

				PdfCosDictionary dictGS = new PdfCosDictionary();
				dictGS[NativeLocalizedResources.GraphicsStateName_PdfTextAnnotation] = gsContainter;

				resourcesDict[PdfNames.ExtGState] = dictGS;

				gsKey = NativeLocalizedResources.GraphicsStateCommand_PdfTextAnnotation;
			}

			streamDict[PdfNames.Resources] = resourcesDict;

			double[] bbArr = { 0, 0, 20, 20 };
			streamDict[PdfNames.BBox] = new PdfCosArray(bbArr);

			streamDict.InternalStream = new PdfBlockStream();

			// The graphics-state command is written first so that it applies to every color and
			// icon operation that follows it in the stream.
			NodeEditor.NavigateProcess(streamDict.InternalStream, gsKey);

			// doubleBuffer receives the color's components from ChangeResource. The outline color
			// is written with true and the interior color with false, and the interior color is
			// written only when one is set.
			int resID = OutlineColor.ChangeResource(doubleBuffer, 0);

			NodeEditor.BatchBuildLine(streamDict.InternalStream, doubleBuffer, 0, resID, true);

			if (InteriorColor != null)
			{
				resID = InteriorColor.ChangeResource(doubleBuffer, 0);

				NodeEditor.BatchBuildLine(streamDict.InternalStream, doubleBuffer, 0, resID, false);
			}

			string name = IconName;

			if (name == PdfTextAnnotationName.Check)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, checkIconContent);
			}

			else if (name == PdfTextAnnotationName.Circle)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, circleIconContent);
			}

			else if (name == PdfTextAnnotationName.Comment || name == NativeLocalizedResources.CommentIconAlias_PdfTextAnnotation)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, commentIconContent);
			}

			else if (name == PdfTextAnnotationName.Cross)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, crossIconContent);
			}

			else if (name == PdfTextAnnotationName.Help)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, helpIconContent);
			}

			else if (name == PdfTextAnnotationName.Insert)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, insertIconContent);
			}

			else if (name == PdfTextAnnotationName.Key)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, keyIconContent);
			}

			else if (name == PdfTextAnnotationName.NewParagraph)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, newParagraphIconContent);
			}

			else if (name == PdfTextAnnotationName.Note)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, noteIconContent);
			}

			else if (name == PdfTextAnnotationName.Paragraph)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, paragraphIconContent);
			}

			else if (name == PdfTextAnnotationName.RightArrow)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, rightArrowIconContent);
			}

			else if (name == PdfTextAnnotationName.RightPointer)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, rightPointerIconContent);
			}

			else if (name == PdfTextAnnotationName.Star)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, starIconContent);
			}

			else if (name == PdfTextAnnotationName.UpArrow)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, upArrowIconContent);
			}

			else if (name == PdfTextAnnotationName.UpLeftArrow)
			{
				NodeEditor.NavigateProcess(streamDict.InternalStream, upLeftArrowIconContent);
			}

			// The stream is compressed only after all content has been written, and Filter is set
			// to FlateDecode in the same step; both must change together or readers cannot decode
			// the stream.
			streamDict.InternalStream = Filter.BatchBuildTreeNode(streamDict.InternalStream);
			streamDict[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary dictV = new PdfCosDictionary();
			dictV[PdfNames.N] = streamDict;

			// AP is replaced by a dictionary that holds only N, so any other appearance entries
			// are dropped on every rebuild.
			OrderMenu[PdfNames.AP] = dictV;

			appearance = new PdfAnnotationAppearance(streamDict);
		}


		/// <summary>
		/// Returns true after opening the element, telling the base XFDF writer that a start
		/// element was written.
		/// </summary>
		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(NativeLocalizedResources.XfdfElementName_PdfTextAnnotation);

			return true;
		}


		/// <summary>
		/// The interior color is exported in RGB form whatever its original color space. State and
		/// its model are written only when the annotation has a state, and the model is taken from
		/// the raw dictionary entry rather than derived from State.
		/// </summary>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (InteriorColor != null)
			{
				xtw.WriteAttributeString(NativeLocalizedResources.InteriorColorAttribute_PdfTextAnnotation, InteriorColor.ToRgbColor().FreeAddin());
			}

			xtw.WriteAttributeString(PdfNames.Icon, IconName);

			if (State != PdfTextAnnotationState.NoState)
			{
				xtw.WriteAttributeString(NativeLocalizedResources.StateAttribute_PdfTextAnnotation, State.ToString());
				xtw.WriteAttributeString(NativeLocalizedResources.StateModelAttribute_PdfTextAnnotation, OrderMenu.GetKeyValueAsString(PdfNames.StateModel, ""));
			}
		}


		/// <summary>
		/// Each value read here goes through the public setters, so importing a color or a standard
		/// icon name rebuilds the appearance. An empty icon attribute makes the IconName setter
		/// throw.
		/// </summary>
		internal override void AddDirectory(XmlNode node, XmlNameCache nameCache)
		{
			base.AddDirectory(node, nameCache);

			string icValue;

			if (node.Attributes.TryGetValue(nameCache.GetName(NativeLocalizedResources.InteriorColorAttribute_PdfTextAnnotation), out icValue))
			{
				InteriorColor = PdfRgbColor.InsertWindow(icValue);
			}

			string iconName;

			if (node.Attributes.TryGetValue(nameCache.GetName(PdfNames.Icon), out iconName))
			{
				IconName = iconName;
			}

			string stValue;

			if (node.Attributes.TryGetValue(nameCache.GetName(NativeLocalizedResources.StateAttribute_PdfTextAnnotation), out stValue))
			{
				// State strings that are not listed leave State unchanged. NoState cannot be set
				// from XFDF because it has no case here.
				switch (stValue)
				{
					case "Marked":
						State = PdfTextAnnotationState.Marked;
						break;
					case "Unmarked":
						State = PdfTextAnnotationState.Unmarked;
						break;
					case "Accepted":
						State = PdfTextAnnotationState.Accepted;
						break;
					case "Rejected":
						State = PdfTextAnnotationState.Rejected;
						break;
					case "Cancelled":
						State = PdfTextAnnotationState.Cancelled;
						break;
					case "Completed":
						State = PdfTextAnnotationState.Completed;
						break;
					case "None":
						State = PdfTextAnnotationState.None;
						break;
				}
			}
		}
	}


	/// <summary>
	/// Lists the fifteen icon names that UpdateAssistant draws; IconName uses IsStandardName to
	/// decide whether to rebuild the appearance.
	/// </summary>
	public class PdfTextAnnotationName
	{
		public const string Comment = "Comment";
		public const string Check = "Check";
		public const string Circle = "Circle";
		public const string Cross = "Cross";
		public const string Help = "Help";
		public const string Insert = "Insert";
		public const string Key = "Key";
		public const string NewParagraph = "NewParagraph";
		public const string Note = "Note";
		public const string Paragraph = "Paragraph";
		public const string RightArrow = "RightArrow";
		public const string RightPointer = "RightPointer";
		public const string Star = "Star";
		public const string UpArrow = "UpArrow";
		public const string UpLeftArrow = "UpLeftArrow";


		/// <summary>
		/// Matches case-sensitively against the same fifteen strings as the constants above. Null
		/// matches no case and returns false, so any name added to the constants must also be added
		/// to the switch.
		/// </summary>
		public static bool IsStandardName(string name)
		{
			switch (name)
			{
				case "Comment":
				case "Check":
				case "Circle":
				case "Cross":
				case "Help":
				case "Insert":
				case "Key":
				case "NewParagraph":
				case "Note":
				case "Paragraph":
				case "RightArrow":
				case "RightPointer":
				case "Star":
				case "UpArrow":
				case "UpLeftArrow":
					return true;
			}

			return false;
		}
	}
} //namespace MivaFen.Annotations
