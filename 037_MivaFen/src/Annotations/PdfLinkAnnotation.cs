 /*
  * Represents a PDF link annotation and keeps three cached objects in step with the annotation's
  * COS dictionary: the action under A, the destination under Dest and the border style under BS.
  * The internal constructor rebuilds these caches from an existing dictionary, and the property
  * setters write every change back to the dictionary. The Action and Destination setters each
  * clear the other, so a link set through them holds one target at a time. ShowNode regenerates
  * the normal appearance stream whenever the rectangle or border changes. The XFDF methods export
  * the border, highlight, destination and action as XML and read them back in, mapping elements to
  * COS objects and action types.
  */
 using System;
using System.Xml;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Actions;
using MivaFen.Wpf;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	///  Represents PDF link annotation.
	/// </summary>
	public class PdfLinkAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Cached action that mirrors the A entry; it is rebuilt by the internal constructor and by
		/// SplitPartition, and it is cleared when a destination is set.
		/// </summary>
		private PdfAction action;
		/// <summary>
		/// Cached destination that mirrors the Dest entry, as a page-number, page-direct or named
		/// destination depending on the COS object found.
		/// </summary>
		private PdfDestination destination;
		/// <summary>
		/// Cached border that mirrors the BS entry; when it is null, ShowNode falls back to the
		/// width in the Border array.
		/// </summary>
		private PdfAnnotationBorder border;

		/// <summary>
		/// PDF Link annotation constructor.
		/// </summary>
		public PdfLinkAnnotation()
		{
			// New links start with the Link subtype, a default highlight entry and a placeholder
			// 1x1 rectangle at the origin until a real rectangle is assigned.
			SearchConnection[PdfNames.Subtype] = PdfNames.Link;
			SearchConnection[PdfNames.H] = PdfNames.I;
			SearchConnection[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

			annotationType = PdfAnnotationType.Link;
		}

		internal PdfLinkAnnotation(PdfCosDictionary dictionary)
			: base(dictionary, true)
		{

			// The action is read before the destination; if a dictionary has both A and Dest, both
			// caches are filled here, since only the setters enforce exclusivity.
			PdfCosDictionary actionDictionary = SearchConnection[PdfNames.A] as PdfCosDictionary;
			if (actionDictionary != null)
			{
				action = PdfAction.CreateAction(actionDictionary);
			}

			PdfCosArray destArray = SearchConnection[PdfNames.Dest] as PdfCosArray;
			PdfCosString destString;
			PdfCosName destName;

			if (destArray != null)
			{
				// A number as the first array element marks a page-number destination, for example
				// [0 /Fit]; any other first element, such as a page reference, gives a page-direct
				// destination.
				if (destArray[0] is PdfCosNumber)
				{
					destination = new PdfPageNumberDestination(destArray);
				}
				else
				{
					destination = new PdfPageDirectDestination(destArray);
				}
			}
			else
			{
				// When Dest is not an array, a string and then a name are tried; either becomes a
				// named destination that wraps the same COS object through CheckBuilder.
				destString = SearchConnection[PdfNames.Dest] as PdfCosString;
				if (destString != null)
				{
					destination = new PdfNamedDestination();
					(destination as PdfNamedDestination).CheckBuilder = destString;
				}
				else
				{
					destName = SearchConnection[PdfNames.Dest] as PdfCosName;
					if (destName != null)
					{
						destination = new PdfNamedDestination();
						(destination as PdfNamedDestination).CheckBuilder = destName;
					}
				}
			}

			// The border is linked back to this annotation through LoadDisk, as the Border setter
			// also does.
			PdfCosDictionary borderStyleDict = SearchConnection[PdfNames.BS] as PdfCosDictionary;
			if (borderStyleDict != null)
			{
				border = new PdfAnnotationBorder(borderStyleDict);
				border.LoadDisk = this;
			}

			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Gets or sets action.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return action;
			}

			set
			{
				// Assigning the same instance again is a no-op, so the dictionary is not
				// rewritten.
				if (action != value)
				{
					action = value;
					if (action != null)
					{
						// A non-null action replaces any destination in both the dictionary and
						// the cache. Clearing the action removes only A and leaves Dest untouched.
						SearchConnection[PdfNames.A] = action.CosAction;
						SearchConnection[PdfNames.Dest] = null;
						destination = null;
					}
					else
					{
						SearchConnection[PdfNames.A] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets destination.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return destination;
			}

			set
			{
				// For a named destination, the stored COS object is its CheckBuilder value (a
				// string or a name); every other destination kind stores its ConnectPath object.
				// Any non-null destination removes the action.
				if (destination != value)
				{
					destination = value;
					if (destination == null)
					{
						SearchConnection[PdfNames.Dest] = null;
					}
					else
					{
						if (destination.Type == PdfDestinationType.NamedDestination)
						{
							SearchConnection[PdfNames.Dest] = (destination as PdfNamedDestination).CheckBuilder;
						}
						else
						{
							SearchConnection[PdfNames.Dest] = destination.ConnectPath;
						}

						SearchConnection[PdfNames.A] = null;
						action = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets highlight style.
		/// </summary>
		public PdfLinkAnnotationHighlightStyle HighlightStyle
		{
			get
			{
				PdfLinkAnnotationHighlightStyle highlightStyle = PdfLinkAnnotationHighlightStyle.None;
				// The highlight name is read with an empty default and compared with three
				// looked-up names. A missing entry or any unmatched name yields None.
				string highlightStyleName = SearchConnection.DetachIcon(MemoryInfo.BatchBuildMethod(26062), "");
				if (highlightStyleName == MemoryInfo.BatchBuildMethod(35215))
				{
					highlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
				}
				else if (highlightStyleName == MemoryInfo.BatchBuildMethod(13336))
				{
					highlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
				}
				else if (highlightStyleName == MemoryInfo.BatchBuildMethod(986))
				{
					highlightStyle = PdfLinkAnnotationHighlightStyle.Push;
				}

				return highlightStyle;
			}

			set
			{
				// The stored name is a looked-up prefix plus the first letter of the enum member's
				// name; for example, Outline contributes "O" and Push contributes "P".
				SearchConnection[PdfNames.H] = new PdfCosName(MemoryInfo.BatchBuildMethod(202) + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets border.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return border;
			}
			// A non-null border is written under BS and linked back to this annotation, and then
			// the appearance is regenerated. A null border only calls BuildActivator with a
			// looked-up name and does not regenerate the appearance.
			set
			{
				border = value;
				if (border != null)
				{
					SearchConnection[PdfNames.BS] = border.AttachEmulator;
					border.LoadDisk = this;
					ShowNode(true);
				}
				else
				{
					SearchConnection.BuildActivator(MemoryInfo.BatchBuildMethod(23860));
				}
			}
		}

		internal override PdfStandardRectangle RemoveContext
		{
			get
			{
				return base.RemoveContext;
			}
			// Changing the rectangle regenerates the appearance stream, so its BBox and border
			// path follow the new size.
			set
			{
				base.RemoveContext = value;
				ShowNode(true);
			}
		}

		internal override void ShowNode(bool calculateRectangle)
		{
			// While the annotation is still being initialized, no appearance is built, and any
			// existing AP entry is left alone.
			if (isInitialization)
			{
				return;
			}

			// The appearance is a form XObject whose resources contain only a ProcSet array
			// holding PDF.
			PdfCosStream normalAppearanceStream = new PdfCosStream();
			normalAppearanceStream[PdfNames.Type] = PdfNames.XObject;
			normalAppearanceStream[PdfNames.Subtype] = PdfNames.Form;
			normalAppearanceStream[PdfNames.FormType] = new PdfCosNumber(1.0);
			PdfCosArray pdfID = new PdfCosArray();
			pdfID.Add(PdfNames.PDF);

			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = pdfID;

			normalAppearanceStream[PdfNames.Resources] = resources;

			PdfStandardRectangle standardRect =  RemoveContext;
			double width = standardRect.Width;
			double height = standardRect.Height;
			int angle = Rotation;
			// For quarter-turn rotations, width and height are swapped so the BBox matches the
			// rotated page. For example, a 100x20 rectangle at 90 degrees gives a BBox of [0 0 20
			// 100], and PathManager.GenerateIcon derives the Matrix from that BBox and the angle.
			if ((angle == 90) || (angle == -90) || (angle == 270) || (angle == -270))
			{
				width = standardRect.Height;
				height = standardRect.Width;
			}

			double[] bbox = new double[] { 0, 0, width, height };
			normalAppearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);

			double[] matrix = PathManager.GenerateIcon(bbox, angle);
			normalAppearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);
			normalAppearanceStream.InternalStream = new PdfBlockStream();

			double borderWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;

			// The border width comes from the BS border object when one is cached; otherwise it is
			// element 2 of the Border array when that array has at least three entries; otherwise
			// it stays 0, and no stroke is drawn.
			if (border != null)
			{
				borderWidth = border.Width;
				borderStyle = border.Style;
				dashPattern = border.DashPattern;
			}
			else
			{
				PdfCosArray borderStyleArray = SearchConnection[PdfNames.Border] as PdfCosArray;
				if (borderStyleArray != null)
				{
					if (borderStyleArray.Length >= 3)
					{
						borderWidth = borderStyleArray.GetElementAsNumber(2);
					}
				}
			}

			PdfColor color = JoinActivator();

			// Content is written only when a color exists and the width is positive. Otherwise the
			// stream stays empty, yet the AP entry is still replaced.
			if ((color != null) && (borderWidth > 0))
			{
				int colorSpace = color.ToggleAspect(doubleBuffer, 0);
				// writing only stroke color, as only lines will be drawn
				PackageInvoker.ConnectTemplate(normalAppearanceStream.InternalStream, doubleBuffer, 0, colorSpace, true);
				PackageInvoker.GenerateIcon(normalAppearanceStream.InternalStream, new double[] { borderWidth });
				PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(24482)); // set line width

				if (borderStyle == PdfAnnotationBorderStyle.Underline)
				{
					// The underline is a single horizontal stroke at y = borderWidth / 2 across
					// the full width. With a width of 2, it runs from (0,1) to (width,1), so the
					// stroke sits inside the bottom edge.
					PackageInvoker.GenerateIcon(normalAppearanceStream.InternalStream, new double[] { 0, borderWidth / 2 });
					PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(623453)); // move to 
					PackageInvoker.GenerateIcon(normalAppearanceStream.InternalStream, new double[] { width, borderWidth / 2 });
					PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(623460)); // line
				}
				else
				{
					if (borderStyle == PdfAnnotationBorderStyle.Dashed)
					{
						// A dashed border without its own pattern gets equal dash and gap lengths
						// of three times the width; for example, a width of 2 gives [6 6].
						if (dashPattern == null)
						{
							dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
						}

						PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(136032)); // dash pattern begin
						PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(24517));  // array
						PackageInvoker.GenerateIcon(normalAppearanceStream.InternalStream, dashPattern);
						PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(136041));// dash pattern end
					}

					// The rectangle is inset by half the stroke width so the stroke stays inside
					// the BBox. For example, a 100x20 box with width 2 gives x=1, y=1, w=98, h=18.
					// Styles other than Underline and Dashed draw this same solid-style rectangle.
					PackageInvoker.GenerateIcon(normalAppearanceStream.InternalStream, new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
					PackageInvoker.BatchBuildMethod(normalAppearanceStream.InternalStream, MemoryInfo.BatchBuildMethod(623471)); // rectangle
				}
			}

			// The content is passed through Filter.SelectAssistant, and the stream is then tagged
			// FlateDecode.
			normalAppearanceStream.InternalStream = Filter.SelectAssistant(normalAppearanceStream.InternalStream);
			normalAppearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

			PdfCosDictionary appearanceDict = new PdfCosDictionary();
			appearanceDict[PdfNames.N] = normalAppearanceStream;

			SearchConnection[PdfNames.AP] = appearanceDict;

			// The AP dictionary holds only the normal appearance, and the same stream is wrapped
			// in the appearance field that the base class uses.
			appearance = new PdfAnnotationAppearance(normalAppearanceStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Returning true makes the base XFDF writer continue with attributes and child nodes
			// inside this element.
			xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(614381));
			return true;
		}

		protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);
			// Border attributes are written only when a border object is cached. The width uses a
			// looked-up format string with the invariant culture, so the decimal separator does
			// not depend on locale.
			if (border != null)
			{
				PdfColor color = border.Color;
				if (color != null)
				{
					xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614794), color.ToRgbColor().ToggleQueue());
				}

				xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(77977), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(614805), border.Width));

				double[] dashPattern = border.DashPattern;
				if (dashPattern != null)
				{
					// Each dash value is formatted with the same looked-up per-item format and
					// appended in order, with nothing else added between the values.
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < dashPattern.Length; i++)
					{
						sb.AppendFormat(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(614826), dashPattern[i]);
					}

					xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(614855), sb.ToString());
				}

				xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(487356), border.Style.ToString().ToLower());
			}

			// The highlight attribute is always written, using the enum name that the
			// HighlightStyle getter returns.
			xtw.WriteAttributeString(MemoryInfo.BatchBuildMethod(623484), HighlightStyle.ToString());
		}

		protected override void WriteXFDFChildNodes(System.Xml.XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// The destination is written before the action. When both caches are set, as the
			// internal constructor allows, both elements are written.
			if (Destination != null)
			{
				xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(623503));
				WriteXfdfDestination(xtw, Destination);
				xtw.WriteEndElement();
			}

			if (Action != null)
			{
				xtw.WriteStartElement(MemoryInfo.BatchBuildMethod(623512));
				WriteXfdfAction(xtw, Action);
				xtw.WriteEndElement();
			}
		}

		private void WriteXfdfDestination(XmlWriter w, PdfDestination dest)
		{
			// A name or string under ConnectPath is written as a single element with one attribute
			// holding its text value, and the method returns early.
			PdfCosObject d = dest.ConnectPath;

			PdfCosName name = d as PdfCosName;
			if (name != null)
			{
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623537));
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(567), name.Value);
				w.WriteEndElement();
				return;
			}

			PdfCosString str = d as PdfCosString;
			if (str != null)
			{
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623537));
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(567), str.Value);
				w.WriteEndElement();
				return;
			}

			int pageNu = 0;
			PdfPageDirectDestination pageDirDest = null;
			PdfPage tempPage = null;

			// The page number comes straight from a page-number destination. For a page-direct
			// destination, it is the page's IndexOf position in its document's page list, and it
			// stays 0 when the page is null.
			PdfPageNumberDestination pageNumberDest = dest as PdfPageNumberDestination;
			if (pageNumberDest != null)
			{
				pageNu = pageNumberDest.PageNumber;
			}
			else
			{
				pageDirDest = dest as PdfPageDirectDestination;
				if (pageDirDest.Page != null)
				{
					tempPage = pageDirDest.Page;
					pageNu = tempPage.Document.Pages.IndexOf(tempPage);
					// The page reference is detached while the element is written. It is restored
					// at the end, and the BatchBuildDomain flag of ConnectPath is then set to
					// false.
					pageDirDest.Page = null;
				}
			}

			PdfPageDestination pageDestination = dest as PdfPageDestination;
			// The element name is the zoom mode's enum name, and ReadXfdfDestination parses that
			// name back. Modes without a case below, such as Fit, carry only the page attribute.
			w.WriteStartElement(pageDestination.ZoomMode.ToString());
			w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623548), pageNu.ToString());

			switch (pageDestination.ZoomMode)
			{
				case PdfDestinationZoomMode.XYZ:
					// Coordinates are formatted with a looked-up format under the invariant
					// culture. XYZ writes Left, Top and Zoom, and FitR writes all four edges.
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623557), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Left));
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623591), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Top));
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623598), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Zoom));
					break;

				case PdfDestinationZoomMode.FitH:
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623591), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Top));
					break;

				case PdfDestinationZoomMode.FitV:
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623557), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Left));
					break;

				case PdfDestinationZoomMode.FitR:
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623557), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Left));
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623607), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Bottom));
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623620), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Right));
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623591), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Top));
					break;

				case PdfDestinationZoomMode.FitBH:
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623591), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Top));
					break;

				case PdfDestinationZoomMode.FitBV:
					w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623557), String.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(623566), pageDestination.Left));
					break;
			}

			w.WriteEndElement();

			if (pageDirDest != null)
			{
				pageDirDest.Page = tempPage;
				pageDirDest.ConnectPath.BatchBuildDomain = false;
			}
		}

		private void WriteXfdfAction(XmlWriter w, PdfAction a)
		{
			// The wrapper element is always written, so an action whose type matches none of the
			// branches produces an empty element.
			w.WriteStartElement(MemoryInfo.BatchBuildMethod(623631));

			// The action type is read from the action's COS dictionary with an empty default, then
			// compared with looked-up names.
			string type = a.CosAction.DetachIcon(MemoryInfo.BatchBuildMethod(662), "");

			if (type == MemoryInfo.BatchBuildMethod(455198)) // goto
			{
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623644));// GoToAction
				// The destination element is opened even when the GoTo action has no destination,
				// so the export then contains an empty element.
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623503)); // Destination

				// GoTo action
				PdfGoToAction goToA = a as PdfGoToAction;
				if (goToA.Destination != null)
				{
					WriteXfdfDestination(w, goToA.Destination);
				}

				w.WriteEndElement();// Destination

				w.WriteEndElement();// GoToAction
			}
			else if (type == MemoryInfo.BatchBuildMethod(455222)) // GoToR
			{
				PdfRemoteGoToAction remA = a as PdfRemoteGoToAction;
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623653));// GoToRemoteAction
				// The new-window flag is written as one of two looked-up strings, and
				// ReadXfdfAction compares against the same first string to read it back.
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623664), remA.NewWindow ? MemoryInfo.BatchBuildMethod(623683) : MemoryInfo.BatchBuildMethod(504170));

				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623503)); // Destination

				// GoTo action
				if (remA.Destination != null)
				{
					WriteXfdfDestination(w, remA.Destination);
				}

				w.WriteEndElement(); // Destination

				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623690)); // FileSpec
				// The file name is written as the single attribute of the file-spec element. The
				// Launch branch below uses the same layout.
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623699), remA.FileName);
				w.WriteEndElement(); // FileSpec

				w.WriteEndElement();  // GoToRemoteAction

			}
			else if (type == MemoryInfo.BatchBuildMethod(22981)) // Launch
			{
				PdfLaunchAction laA = a as PdfLaunchAction;
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623724)); // LaunchAction
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623690)); // FileSpec
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(623699), laA.FileName);
				w.WriteEndElement(); // FileSpec
				w.WriteEndElement();  // LaunchAction
			}
			else if (type == MemoryInfo.BatchBuildMethod(458944)) // URI
			{
				PdfUriAction uriA = a as PdfUriAction;
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(11936));// URLAction
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(567), uriA.URI);
				w.WriteEndElement();// URLAction
			}
			else if (type == MemoryInfo.BatchBuildMethod(456323)) // Named
			{
				PdfNamedAction namedA = a as PdfNamedAction;
				w.WriteStartElement(MemoryInfo.BatchBuildMethod(623537));// Named
				// The named action is written by its enum name.
				w.WriteAttributeString(MemoryInfo.BatchBuildMethod(567), namedA.NamedAction.ToString());
				w.WriteEndElement();// Named
			}

			w.WriteEndElement(); // Action collection
		}

		internal override void SplitPartition(XmlNode element, XmlNameCache cache)
		{
			// After the base attributes are read, a fresh border always replaces any existing one.
			// Going through the setter writes BS and regenerates the appearance before the
			// attributes below are applied.
			base.SplitPartition(element, cache);

			Border = new PdfAnnotationBorder();

			string colorStr;
			if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(614794)), out colorStr))
			{
				Border.Color = PdfRgbColor.EnableContext(colorStr);
			}

			string borderWidth;
			double borderWidthDouble;
			if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(77977)), out borderWidth))
			{
				// A failed parse leaves the out value at 0, so an unreadable width becomes 0.
				bool tryParse = double.TryParse(borderWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out borderWidthDouble);
				Border.Width = borderWidthDouble;
			}

			string dashStr;
			if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(614855)), out dashStr))
			{
				// Dash values are split on commas, with empty pieces dropped; for example, "3,,2"
				// gives [3, 2]. A piece that fails to parse becomes 0.
				string[] dashes = dashStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double[] dashesDouble = new double[dashes.Length];
				for (int i = 0; i < dashes.Length; i++)
				{
					bool tryParse = double.TryParse(dashes[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashesDouble[i]);
				}

				Border.DashPattern = dashesDouble;
			}

			string style;
			bool res = element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(487356)), out style);
			// The style string is compared with five looked-up names. A missing or unmatched style
			// leaves the new border's style as it was.
			if (style == MemoryInfo.BatchBuildMethod(614868))
			{
				Border.Style = PdfAnnotationBorderStyle.Solid;
			}
			else if (style == MemoryInfo.BatchBuildMethod(614879))
			{
				Border.Style = PdfAnnotationBorderStyle.Dashed;
			}
			else if (style == MemoryInfo.BatchBuildMethod(614892))
			{
				Border.Style = PdfAnnotationBorderStyle.Beveled;
			}
			else if (style == MemoryInfo.BatchBuildMethod(614907))
			{
				Border.Style = PdfAnnotationBorderStyle.Inset;
			}
			else if (style == MemoryInfo.BatchBuildMethod(614918))
			{
				Border.Style = PdfAnnotationBorderStyle.Underline;
			}

			string highlight;
			res = element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623484)), out highlight);
			// The highlight attribute is mapped through four looked-up names. When it is missing
			// or unmatched, the H entry keeps its current value.
			if (highlight == MemoryInfo.BatchBuildMethod(623737))
			{
				HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
			}
			else if (highlight == MemoryInfo.BatchBuildMethod(623746))
			{
				HighlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
			}
			else if (highlight == MemoryInfo.BatchBuildMethod(623759))
			{
				HighlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
			}
			else if (highlight == MemoryInfo.BatchBuildMethod(623774))
			{
				HighlightStyle = PdfLinkAnnotationHighlightStyle.Push;
			}

			// Children are handled in document order. An Action child clears Dest through the
			// setter, so the order of Destination and Action children decides what survives.
			for (int i = 0; i < element.ChildNodes.Count; i++)
			{
				if (element.ChildNodes[i].Name.Value == MemoryInfo.BatchBuildMethod(623503))  // Destination
				{
					if (element.ChildNodes[i].ChildNodes.Count > 0)
					{
						// Only the first grandchild of the Destination element is read. A null
						// result stores null under Dest and leaves the cache null.
						PdfCosObject destNode = ReadXfdfDestination(element.ChildNodes[i].ChildNodes[0], cache);
						// Dest is written straight into the dictionary and the cached destination
						// field is rebuilt from it, so any action stays as it is. A later Action
						// child clears Dest through the setter.
						SearchConnection[PdfNames.Dest] = destNode;
						PdfCosArray destNodeArray = destNode as PdfCosArray;
						destination = null;
						if (destNodeArray != null)
						{
							// The cache is rebuilt with the same rules as the internal
							// constructor: a numeric first element gives a page-number
							// destination, and anything else in an array gives a page-direct
							// destination.
							destination = (destNodeArray[0] is PdfCosNumber) ? (PdfDestination)new PdfPageNumberDestination(destNodeArray) : new PdfPageDirectDestination(destNodeArray);
						}
						else if (destNode is PdfCosString || destNode is PdfCosName)
						{
							destination = new PdfNamedDestination();
							(destination as PdfNamedDestination).CheckBuilder = destNode;
						}
					}
				}

				if (element.ChildNodes[i].Name.Value == MemoryInfo.BatchBuildMethod(623512)) // Action
				{
					if (element.ChildNodes[i].ChildNodes.Count > 0)
					{
						// The first grandchild is passed as the action collection; ReadXfdfAction
						// then looks at that node's own first child. A null result goes through
						// the setter and removes A.
						PdfAction pdfA = ReadXfdfAction(element.ChildNodes[i].ChildNodes[0], cache);
						Action = pdfA;
					}
				}
			}
		}

		private PdfCosObject ReadXfdfDestination(XmlNode element, XmlNameCache cache)
		{
			PdfCosObject destNode = null;
			// A page-number destination is created up front but is used only for the page-based
			// element names.
			PdfPageNumberDestination pageNumberDest = new PdfPageNumberDestination();
			string elementName = element.Name.Value;
			if (elementName == MemoryInfo.BatchBuildMethod(623537)) // NamedDestination
			{
				string nameAttr;
				bool attr = element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(567)), out nameAttr);
				// A missing or empty name attribute returns null. Four looked-up names map to the
				// FirstPage, LastPage, NextPage and PrevPage PDF names, and any other text becomes
				// a string.
				if (!String.IsNullOrEmpty(nameAttr))
				{
					if (nameAttr == MemoryInfo.BatchBuildMethod(623855))
					{
						destNode = PdfNames.FirstPage;
					}
					else if (nameAttr == MemoryInfo.BatchBuildMethod(623874))
					{
						destNode = PdfNames.LastPage;
					}
					else if (nameAttr == MemoryInfo.BatchBuildMethod(623891))
					{
						destNode = PdfNames.NextPage;
					}
					else if (nameAttr == MemoryInfo.BatchBuildMethod(623908))
					{
						destNode = PdfNames.PrevPage;
					}
					else
					{
						destNode = new PdfCosString(nameAttr);
					}
				}
			}
			else if ((elementName == MemoryInfo.BatchBuildMethod(623783)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623794)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623805)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623812)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623819)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623828)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623837)) ||
				(elementName == MemoryInfo.BatchBuildMethod(623846)))
			{
				// Eight looked-up element names select a page-based destination. Any other element
				// name falls through and returns null.
				string pageNumber;
				int pageNumInt;
				if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(14990)), out pageNumber))
				{
					// The page attribute is parsed with NumberStyles.Float into an int. "3" gives
					// 3, while a failed parse such as "3.5" gives 0.
					int.TryParse(pageNumber, NumberStyles.Float, CultureInfo.InvariantCulture, out pageNumInt);
					pageNumberDest.PageNumber = pageNumInt;
				}

				PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;
				// The zoom mode is parsed from the element name, ignoring case. If parsing fails,
				// the destination keeps its default mode.
				if (System.Enum.TryParse(element.Name.Value, true, out zoomMode))
				{
					pageNumberDest.ZoomMode = zoomMode;
				}

				// Each coordinate is optional; an absent attribute leaves the destination's
				// default value, and one that fails to parse sets 0.
				string left;
				double leftDouble;
				if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623557)), out left))
				{
					double.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out leftDouble);
					pageNumberDest.Left = leftDouble;
				}

				string bottom;
				double bottomDouble;
				if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623607)), out bottom))
				{
					bool tryParse = double.TryParse(bottom, NumberStyles.Float, CultureInfo.InvariantCulture, out bottomDouble);
					pageNumberDest.Bottom = bottomDouble;
				}

				string right;
				double rightDouble;
				if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623620)), out right))
				{
					bool tryParse = double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out rightDouble);
					pageNumberDest.Right = rightDouble;
				}

				string topAtt;
				double top;
				if (element.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623591)), out topAtt))
				{
					double.TryParse(topAtt, NumberStyles.Float, CultureInfo.InvariantCulture, out top);
					pageNumberDest.Top = top;
				}

				// The destination's ConnectPath object is returned, so the caller stores a COS
				// array under Dest rather than the destination wrapper.
				destNode = pageNumberDest.ConnectPath;
			}

			return destNode;
		}

		private PdfAction ReadXfdfAction(XmlNode element, XmlNameCache cache)
		{
			PdfAction pdfAction = null;
			// The action kind is decided by the first child's name alone. An element with no
			// children, or an unmatched name, returns null.
			if (element.ChildNodes.Count > 0)
			{
				XmlNode aType = element.ChildNodes[0];
				string actionType = aType.Name.Value;
				if (actionType == MemoryInfo.BatchBuildMethod(623644)) // GoToAction
				{
					pdfAction = new PdfGoToAction();

					if (aType.ChildNodes.Count > 0)
					{
						XmlNode destNodeGoTo = aType.ChildNodes[0];
						// The GoTo child may wrap its destination in a Destination element; if so,
						// the wrapped node is read, and otherwise the child itself is treated as
						// the destination.
						if ((destNodeGoTo.Name.Value == MemoryInfo.BatchBuildMethod(623503)) && (destNodeGoTo.ChildNodes.Count > 0)) // Destination
						{
							destNodeGoTo = destNodeGoTo.ChildNodes[0];
						}
						PdfCosObject destination = ReadXfdfDestination(destNodeGoTo, cache);

						pdfAction.CosAction[PdfNames.Dest] = destination;
					}
				}
				else if (actionType == MemoryInfo.BatchBuildMethod(623653)) // GoToR
				{
					pdfAction = new PdfRemoteGoToAction();
					string newWindow;
					bool attr = aType.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623664)), out newWindow);
					(pdfAction as PdfRemoteGoToAction).NewWindow = (newWindow == MemoryInfo.BatchBuildMethod(623683)) ? true : false;
					// All children are scanned, so if a Destination or FileSpec element repeats,
					// the last one wins.
					for (int i = 0; i < aType.ChildNodes.Count; i++)
					{
						if (aType.ChildNodes[i].Name.Value == MemoryInfo.BatchBuildMethod(623503)) // Destination
						{
							PdfCosObject act = (aType.ChildNodes[i].ChildNodes.Count > 0) ? ReadXfdfDestination(aType.ChildNodes[i].ChildNodes[0], cache) : null;
							pdfAction.CosAction[PdfNames.Dest] = act;
						}

						if (aType.ChildNodes[i].Name.Value == MemoryInfo.BatchBuildMethod(623690)) // FileSpec 
						{
							string file;
							if (aType.ChildNodes[i].Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623699)), out file))
							{
								(pdfAction as PdfRemoteGoToAction).FileName = file;
							}
						}
					}
				}
				else if (actionType == MemoryInfo.BatchBuildMethod(623724)) // Launch
				{
					pdfAction = new PdfLaunchAction();
					for (int i = 0; i < aType.ChildNodes.Count; i++)
					{
						if (aType.ChildNodes[i].Name.Value == MemoryInfo.BatchBuildMethod(623690)) // FileSpec 
						{
							string file;
							if (aType.ChildNodes[i].Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(623699)), out file))
							{
								(pdfAction as PdfLaunchAction).FileName = file;
							}
						}
					}
				}
				else if (actionType == MemoryInfo.BatchBuildMethod(11936)) // URL
				{
					pdfAction = new PdfUriAction();
					string url;
					if (aType.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(567)), out url))
					{
						(pdfAction as PdfUriAction).URI = url;
					}
				}
				else if (actionType == MemoryInfo.BatchBuildMethod(623537)) // Named
				{
					pdfAction = new PdfNamedAction();
					string name;
					bool nameAttr = aType.Attributes.TryGetValue(cache.GetName(MemoryInfo.BatchBuildMethod(567)), out name);
					// Five looked-up names map to page navigation and Print. An empty or unmatched
					// name leaves the new named action at its default.
					if (!String.IsNullOrEmpty(name))
					{
						if (name == MemoryInfo.BatchBuildMethod(623855))
						{
							(pdfAction as PdfNamedAction).NamedAction = PdfActionName.FirstPage;
						}
						else if (name == MemoryInfo.BatchBuildMethod(623874))
						{
							(pdfAction as PdfNamedAction).NamedAction = PdfActionName.LastPage;
						}
						else if (name == MemoryInfo.BatchBuildMethod(623891))
						{
							(pdfAction as PdfNamedAction).NamedAction = PdfActionName.NextPage;
						}
						else if (name == MemoryInfo.BatchBuildMethod(623908))
						{
							(pdfAction as PdfNamedAction).NamedAction = PdfActionName.PrevPage;
						}
						else if (name == MemoryInfo.BatchBuildMethod(623925))
						{
							(pdfAction as PdfNamedAction).NamedAction = PdfActionName.Print;
						}
					}
				}
			}

			return pdfAction;
		}
	}
}
