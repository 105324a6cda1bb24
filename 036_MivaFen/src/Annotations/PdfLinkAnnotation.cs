/*
 * Wraps a PDF link annotation's dictionary and keeps three typed fields in step with its A, Dest
 * and BS entries. The Action and Destination setters exclude each other: setting one clears the
 * other, both in the field and in the dictionary. When a border is assigned or the rectangle is
 * set, ToggleStream rebuilds the normal appearance as a Flate-encoded form XObject from the
 * rectangle, rotation, border width and color. The XFDF writers emit a "link" element with border
 * attributes and dest/action children. XFDFRead reads the same shape back, using GetDestination
 * and GetAction to rebuild the objects.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Destinations;
using MivaFen.Graphics;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents the PDF link annotation.
	/// </summary>
	public class PdfLinkAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Mirrors the dictionary's A entry; reset to null by the Destination setter.
		/// </summary>
		private PdfAction _action;
		/// <summary>
		/// Mirrors the Dest entry, either an explicit destination array or a named destination;
		/// reset to null by the Action setter.
		/// </summary>
		private PdfDestination _destination;
		/// <summary>
		/// Wraps the BS dictionary; ToggleStream reads its width, style and dash pattern.
		/// </summary>
		private PdfAnnotationBorder _border;

		/// <summary>Initializes a new instance of the PdfLinkAnnotation class</summary>
		public PdfLinkAnnotation()
		{
			// Rect is a required annotation entry, so a new link starts with a 1-by-1 box at the
			// origin; highlighting defaults to invert.
			_cosDictionary[PdfNames.Subtype] = PdfNames.Link;
			_cosDictionary[PdfNames.H] = PdfNames.I; // Invert
			_cosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });

			_annotationType = PdfAnnotationType.Link;
		}

		internal PdfLinkAnnotation(PdfCosDictionary cosDictionary)
			: base(cosDictionary, true)
		{
			// Rebuilds the typed wrappers from whatever A, Dest and BS entries the loaded
			// dictionary already holds.
			PdfCosDictionary action = _cosDictionary[PdfNames.A] as PdfCosDictionary;

			if (action != null)
			{
				_action = PdfAction.CreateAction(action);
			}

			PdfCosArray dest = _cosDictionary[PdfNames.Dest] as PdfCosArray;

			if (dest != null)
			{
				// An explicit destination array whose first element is a number addresses the page
				// by index; any other first element, such as a page reference, gives a direct page
				// destination.
				if (dest[0] is PdfCosNumber)
				{
					_destination = new PdfPageNumberDestination(dest);
				}
				else
				{
					_destination = new PdfPageDirectDestination(dest);
				}
			}
			else
			{
				// Dest that is not an array can still name a destination, either as a string or as
				// a name object; both become a PdfNamedDestination over that object.
				PdfCosString name = _cosDictionary[PdfNames.Dest] as PdfCosString;

				if (name != null)
				{
					_destination = new PdfNamedDestination();
					(_destination as PdfNamedDestination).CosObject = name;
				}
				else
				{
					PdfCosName name2 = _cosDictionary[PdfNames.Dest] as PdfCosName;

					if (name2 != null)
					{
						_destination = new PdfNamedDestination();
						(_destination as PdfNamedDestination).CosObject = name2;
					}
				}
			}

			PdfCosDictionary bs = _cosDictionary[PdfNames.BS] as PdfCosDictionary;

			if (bs != null)
			{
				_border = new PdfAnnotationBorder(bs);
				// The border keeps a back-reference to its owning annotation.
				_border._annotation = this;
			}

			_annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Gets or sets the PdfAction instance.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return _action;

			}
			set
			{
				// Reassigning the same instance does nothing; a new non-null action takes over the
				// link, so Dest is emptied and _destination dropped, while null only empties A and
				// does not bring back a destination.
				if (_action != value)
				{
					_action = value;

					if (_action != null)
					{
						_cosDictionary[PdfNames.A] = _action.CosAction;

						_cosDictionary[PdfNames.Dest] = null;
						_destination = null;
					}
					else
					{
						_cosDictionary[PdfNames.A] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the PdfDestination instance.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return _destination;
			}
			set
			{
				if (_destination != value)
				{
					_destination = value;

					if (_destination == null)
					{
						_cosDictionary[PdfNames.Dest] = null;
					}
					else
					{
						// Named destinations store their name or string object under Dest; every
						// other kind stores its destination array.
						if (_destination.Type == PdfDestinationType.NamedDestination)
						{
							_cosDictionary[PdfNames.Dest] = (_destination as PdfNamedDestination).CosObject;
						}
						else
						{
							_cosDictionary[PdfNames.Dest] = _destination.CosArray;
						}

						_cosDictionary[PdfNames.A] = null;
						_action = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the highlight style of the annotation.
		/// </summary>
		public PdfLinkAnnotationHighlightStyle HighlightStyle
		{
			get
			{
				PdfLinkAnnotationHighlightStyle hightlightStyle = PdfLinkAnnotationHighlightStyle.None;

				// A missing H entry or a value outside I, O and P reads as None.
				switch (_cosDictionary.GetNameValue(PdfNames.H, string.Empty))
				{
					case "I":
						hightlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
						break;
					case "O":
						hightlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
						break;
					case "P":
						hightlightStyle = PdfLinkAnnotationHighlightStyle.Push;
						break;
				}

				return hightlightStyle;
			}
			set
			{
				// Stores the first letter of the enum name, e.g. Push gives /P and Outline gives
				// /O, which the getter maps back; None gives /N and reads back as None by default.
				_cosDictionary[PdfNames.H] = new PdfCosName("" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets the Border of the annotation.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return _border;
			}
			set
			{
				// A non-null border is stored under BS and the appearance is regenerated; null
				// only removes BS and clears the field.
				_border = value;

				if (_border != null)
				{
					_cosDictionary[PdfNames.BS] = _border._cosDictionary;
					_border._annotation = this;

					ToggleStream(true);
				}
				else
				{
					_cosDictionary.RemoveItem("BS");
				}
			}
		}

		internal override PdfStandardRectangle GetRect
		{
			get
			{
				return base.GetRect;
			}
			set
			{
				// The appearance bounding box depends on the rectangle's size, so every new
				// rectangle rebuilds the appearance stream.
				base.GetRect = value;

				ToggleStream(true);
			}
		}

		internal override void ToggleStream(bool invalidate)
		{
			// While the annotation is still being initialized no appearance is built.
			if (_isInitializing)
			{
				return;
			}

			// Each call builds a fresh form XObject rather than editing the existing appearance.
			PdfCosStream apStream = new PdfCosStream();
			apStream[PdfNames.Type] = PdfNames.XObject;
			apStream[PdfNames.Subtype] = PdfNames.Form;
			apStream[PdfNames.FormType] = new PdfCosNumber(1);

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procSet;
			apStream[PdfNames.Resources] = resources;

			PdfStandardRectangle rect = GetRect;

			double width = rect.Width;
			double height = rect.Height;

			int rotation = this.Rotation;

			// For quarter turns the form is drawn unrotated and turned by its Matrix, so width and
			// height swap; a 200 by 50 rectangle at rotation 90 gives BBox 0 0 50 200, while 180
			// keeps 200 by 50.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;
			}

			double[] bBox = new double[] { 0, 0, width, height };
			apStream[PdfNames.BBox] = new PdfCosArray(bBox);

			// The form matrix comes from PdfMathHelper.RotationTransform for this bounding box and
			// rotation.
			double[] m = PdfMathHelper.RotationTransform(bBox, rotation);

			apStream[PdfNames.Matrix] = new PdfCosArray(m);

			PdfBlockStream os = new PdfBlockStream();
			apStream.InternalStream = os;

			// With width 0 nothing is drawn and the appearance stream stays empty.
			double borderWidth = 0;

			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;

			if (_border != null)
			{
				borderWidth = _border.Width;
				borderStyle = _border.Style;
				dashPattern = _border.DashPattern;
			}
			else
			{
				// Without a BS border, the older Border array is consulted, whose third element is
				// the width.
				PdfCosArray cosBorder = _cosDictionary[PdfNames.Border] as PdfCosArray;

				if (cosBorder != null)
				{
					if (cosBorder.Length >= 3)
					{
						borderWidth = cosBorder.GetElementAsNumber(2);
					}
				}
			}

			PdfColor color = GetColor();

			// Drawing requires both a color and a positive width.
			if (color != null && borderWidth > 0)
			{
				// The color-setting operators are written through the shared static buffer, then
				// copied into the content stream.
				int length = color.GetOperatorBytes(s_sharedBuffer, 0);
				os.Write(s_sharedBuffer, 0, length, true);

				os.Write(new double[] { borderWidth });
				os.WriteOperatorLine("w");

				if (borderStyle == PdfAnnotationBorderStyle.Underline)
				{
					// Underline draws one line along the bottom at half the width, so the full
					// line thickness lies inside the box; width 2 on a 100-wide box gives "0 1 m
					// 100 1 l".
					os.Write(new double[] { 0, borderWidth / 2 });
					os.WriteOperatorLine("m");
					os.Write(new double[] { width, borderWidth / 2 });
					os.WriteOperatorLine("l");
				}
				else
				{
					if (borderStyle == PdfAnnotationBorderStyle.Dashed)
					{
						if (dashPattern == null)
						{
							// Without a dash pattern, dashes and gaps are three times the width;
							// width 2 gives [6 6], written with phase 0.
							dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
						}

						os.WriteOperatorLine("[");
						os.Write(dashPattern);
						os.WriteOperatorLine("] 0 d");
					}

					// The rectangle is inset by half the width so the thick edge stays inside the
					// bounding box; width 2 on a 100 by 20 box gives "1 1 98 18 re". Solid,
					// beveled and inset styles all take this path.
					os.Write(new double[] { borderWidth / 2, borderWidth / 2, width - borderWidth, height - borderWidth });
					os.WriteOperatorLine("re");
				}
			}

			// The whole content is Flate-encoded, and the Filter entry tells readers how to decode
			// it.
			apStream.InternalStream = Filter.Encode(apStream.InternalStream);
			apStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// The new AP dictionary holds only the normal appearance N and replaces any earlier AP
			// entry together with the cached _appearance.
			PdfCosDictionary ap = new PdfCosDictionary();

			ap[PdfNames.N] = (PdfCosObject)apStream;
			_cosDictionary[PdfNames.AP] = ap;
			_appearance = new PdfAnnotationAppearance(apStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			// Each link annotation is written as a "link" element.
			xtw.WriteStartElement("link");
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (_border != null)
			{
				PdfColor color = _border.Color;

				if (color != null)
				{
					// Border color is converted to RGB and written as hex.
					xtw.WriteAttributeString("color", color.ToRgbColor().ToHex());
				}

				xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", _border.Width));

				double[] dashPattern = _border.DashPattern;

				if (dashPattern != null)
				{
					// Dashes are joined with a trailing comma, e.g. [3 2] becomes "3,2,"; XFDFRead
					// splits with empty entries removed, so the extra comma is dropped.
					StringBuilder sb = new StringBuilder();

					for (int i = 0; i < dashPattern.Length; i++)
					{
						sb.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashPattern[i]);
					}

					xtw.WriteAttributeString("dashes", sb.ToString());
				}

				// Style is the lower-cased enum name, e.g. "dashed", which XFDFRead's switch
				// matches.
				xtw.WriteAttributeString("style", _border.Style.ToString().ToLower());
			}

			// Highlight is written as the enum name, e.g. "Invert"; XFDFRead matches "Invert",
			// "Outline", "Push" and a lower-case "none".
			xtw.WriteAttributeString("highlight", HighlightStyle.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// Both children are written when both are set, which can happen after loading a
			// dictionary that holds A and Dest together.
			if (Destination != null)
			{
				xtw.WriteStartElement("dest");

				WriteDestinationElement(xtw, Destination);

				xtw.WriteEndElement();
			}

			if (Action != null)
			{
				xtw.WriteStartElement("action");

				// WriteActionElement opens its own inner "action" element, so the output nests
				// action inside action; XFDFRead and GetAction each step down one level to match.
				WriteActionElement(xtw, Action);

				xtw.WriteEndElement();
			}
		}

		private void WriteDestinationElement(XmlWriter xtw, PdfDestination dest)
		{
			PdfCosObject dTarget = dest.CosArray;

			// Named destinations expose a name or string object here and are written by value;
			// anything else is treated as an explicit page destination.
			PdfCosName dName = dTarget as PdfCosName;

			if (dName != null)
			{
				xtw.WriteStartElement("namedDestination");
				xtw.WriteAttributeString("value", dName.Value);
				xtw.WriteEndElement();
			}
			else
			{
				PdfCosString dString = dTarget as PdfCosString;

				if (dString != null)
				{
					xtw.WriteStartElement("namedDestination");
					xtw.WriteAttributeString("value", dString.Value);
					xtw.WriteEndElement();
				}
				else
				{
					// Page stays 0 when a direct destination has no page.
					int pageNumber = 0;
					PdfPageDirectDestination pageDirectDestination = null;
					PdfPage page = null;

					PdfPageNumberDestination pageNumberDestination = dest as PdfPageNumberDestination;
					if (pageNumberDestination != null)
					{
						pageNumber = pageNumberDestination.PageNumber;
					}
					else
					{
						pageDirectDestination = dest as PdfPageDirectDestination;

						if (pageDirectDestination.Page != null)
						{
							page = pageDirectDestination.Page;

							// A direct destination is written as the page's index in its
							// document's page collection.
							pageNumber = page.Document.Pages.IndexOf(page);

							// The page is detached while the element is written and put back
							// afterwards, when the array's IsInUse flag is also cleared.
							pageDirectDestination.Page = null;
						}
					}

					PdfPageDestination pageDestination = dest as PdfPageDestination;

					// The element is named after the zoom mode, e.g. "FitR", and only that mode's
					// coordinates follow; Fit and FitB carry only the page. Values use four
					// decimals, so Left 12.5 becomes "12.5000".
					xtw.WriteStartElement(pageDestination.ZoomMode.ToString());

					xtw.WriteAttributeString("page", pageNumber.ToString());

					switch (pageDestination.ZoomMode)
					{
						case PdfDestinationZoomMode.XYZ:
							xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Left));
							xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Top));
							xtw.WriteAttributeString("zoom", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Zoom));
							break;
						case PdfDestinationZoomMode.FitH:
							xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Top));
							break;
						case PdfDestinationZoomMode.FitV:
							xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Left));
							break;
						case PdfDestinationZoomMode.FitR:
							xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Left));
							xtw.WriteAttributeString("bottom", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Bottom));
							xtw.WriteAttributeString("right", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Right));
							xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Top));
							break;
						case PdfDestinationZoomMode.FitBH:
							xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Top));
							break;
						case PdfDestinationZoomMode.FitBV:
							xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0:f4}", pageDestination.Left));
							break;
					}

					xtw.WriteEndElement();

					if (pageDirectDestination != null)
					{
						pageDirectDestination.Page = page;
						pageDirectDestination.CosArray.IsInUse = false;
					}
				}
			}
		}

		private void WriteActionElement(XmlWriter xtw, PdfAction action)
		{
			xtw.WriteStartElement("action");

			// The action's S entry picks the XML shape; an unmatched type leaves the inner action
			// element empty.
			switch (action.CosAction.GetNameValue("S", ""))
			{
				case "GoTo":
					xtw.WriteStartElement("goTo");
					xtw.WriteStartElement("dest");
					PdfGoToAction gta = action as PdfGoToAction;

					if (gta.Destination != null)
					{
						WriteDestinationElement(xtw, gta.Destination);
					}

					xtw.WriteEndElement();
					xtw.WriteEndElement();
					break;
				case "GoToR":
					PdfRemoteGoToAction grta = action as PdfRemoteGoToAction;

					// A remote go-to is written as a "newWindow" element holding the dest and
					// document children, the shape GetAction reads back.
					xtw.WriteStartElement("newWindow");
					xtw.WriteAttributeString("value", grta.NewWindow ? "true" : "false");

					xtw.WriteStartElement("dest");

					if (grta.Destination != null)
					{
						WriteDestinationElement(xtw, grta.Destination);
					}

					xtw.WriteEndElement();

					xtw.WriteStartElement("document");
					xtw.WriteAttributeString("file", grta.FileName);
					xtw.WriteEndElement();

					xtw.WriteEndElement();
					break;
				case "Launch":
					PdfLaunchAction launchAction = action as PdfLaunchAction;

					xtw.WriteStartElement("launch");

					xtw.WriteStartElement("document");
					xtw.WriteAttributeString("file", launchAction.FileName);
					xtw.WriteEndElement();

					xtw.WriteEndElement();
					break;
				case "URI":
					PdfUriAction uriAction = action as PdfUriAction;

					xtw.WriteStartElement("uri");
					xtw.WriteAttributeString("value", uriAction.URI);
					xtw.WriteEndElement();
					break;
				case "Named":
					PdfNamedAction namedAction = action as PdfNamedAction;

					// Named actions reuse the namedDestination element, carrying the action name.
					xtw.WriteStartElement("namedDestination");
					xtw.WriteAttributeString("value", namedAction.NamedAction.ToString());
					xtw.WriteEndElement();
					break;
			}

			xtw.WriteEndElement();
		}

		internal override void XFDFRead(XmlNode xfdfNode, XmlNameCache nameCache)
		{
			base.XFDFRead(xfdfNode, nameCache);

			// A new border is always created, and through the Border setter this stores BS and
			// rebuilds the appearance before any attribute is applied.
			Border = new PdfAnnotationBorder();

			string color;
			if (xfdfNode.Attributes.TryGetValue(nameCache.GetName("color"), out color))
			{
				Border.Color = PdfRgbColor.GetColor(color);
			}

			string width;

			if (xfdfNode.Attributes.TryGetValue(nameCache.GetName("width"), out width))
			{
				double cWidth;
				// A width that fails to parse sets 0.
				Double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out cWidth);
				Border.Width = cWidth;
			}

			string dashes;

			if (xfdfNode.Attributes.TryGetValue(nameCache.GetName("dashes"), out dashes))
			{
				// "3,2," yields [3, 2]; an entry that fails to parse becomes 0.
				string[] strDashes = dashes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				double[] dashArray = new double[strDashes.Length];

				for (int i = 0; i < strDashes.Length; i++)
				{
					Double.TryParse(strDashes[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashArray[i]);
				}

				Border.DashPattern = dashArray;
			}

			string style;
			xfdfNode.Attributes.TryGetValue(nameCache.GetName("style"), out style);

			// A missing or unrecognized style leaves the new border's default style in place.
			switch (style)
			{
				case "solid":
					Border.Style = PdfAnnotationBorderStyle.Solid;
					break;
				case "dashed":
					Border.Style = PdfAnnotationBorderStyle.Dashed;
					break;
				case "beveled":
					Border.Style = PdfAnnotationBorderStyle.Beveled;
					break;
				case "inset":
					Border.Style = PdfAnnotationBorderStyle.Inset;
					break;
				case "underline":
					Border.Style = PdfAnnotationBorderStyle.Underline;
					break;
			}

			string highlight;
			xfdfNode.Attributes.TryGetValue(nameCache.GetName("highlight"), out highlight);

			switch (highlight)
			{
				case "none":
					HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
					break;
				case "Invert":
					HighlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
					break;
				case "Outline":
					HighlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
					break;
				case "Push":
					HighlightStyle = PdfLinkAnnotationHighlightStyle.Push;
					break;
			}

			// Children are handled in document order, so when both dest and action appear, the
			// later one decides which remains.
			for (int i = 0; i < xfdfNode.ChildNodes.Count; i++)
			{
				if (xfdfNode.ChildNodes[i].Name.Value == "dest")
				{
					if (xfdfNode.ChildNodes[i].ChildNodes.Count > 0)
					{
						// An array result becomes a page-number destination, a name or string
						// becomes a named destination, and null clears the destination.
						PdfCosObject pdfCosDestination = GetDestination(xfdfNode.ChildNodes[i].ChildNodes[0], nameCache);
						// The destination is set through the Destination setter, and an action
						// that follows in the XML clears it through the Action setter.
						PdfCosArray destArray = pdfCosDestination as PdfCosArray;

						if (destArray != null)
						{
							Destination = new PdfPageNumberDestination(destArray);
						}
						else if (pdfCosDestination != null)
						{
							PdfNamedDestination namedDestination = new PdfNamedDestination();
							namedDestination.CosObject = pdfCosDestination;
							Destination = namedDestination;
						}
						else
						{
							Destination = null;
						}
					}
				}

				if (xfdfNode.ChildNodes[i].Name.Value == "action")
				{
					if (xfdfNode.ChildNodes[i].ChildNodes.Count > 0)
					{
						PdfAction pdfAction = GetAction(xfdfNode.ChildNodes[i].ChildNodes[0], nameCache);
						Action = pdfAction;
					}
				}
			}
		}

		private PdfCosObject GetDestination(XmlNode destinationNode, XmlNameCache nameCache)
		{
			PdfCosObject destinationDest = null;
			// Explicit destinations are built in this page-number destination and returned as its
			// array.
			PdfPageNumberDestination destination = new PdfPageNumberDestination();

			switch (destinationNode.Name.Value)
			{
				case "namedDestination":
					string dest;

					destinationNode.Attributes.TryGetValue(nameCache.GetName("value"), out dest);
					if (String.IsNullOrEmpty(dest)) break;
					// The four page-navigation names become PDF name objects; any other value
					// becomes a string naming a destination.
					switch (dest)
					{
						case "FirstPage":
							destinationDest = PdfNames.FirstPage;
							break;
						case "LastPage":
							destinationDest = PdfNames.LastPage;
							break;
						case "NextPage":
							destinationDest = PdfNames.NextPage;
							break;
						case "PrevPage":
							destinationDest = PdfNames.PrevPage;
							break;
						default:
							destinationDest = new PdfCosString(dest);
							break;
					}

					break;
				case "XYZ":
				case "Fit":
				case "FitH":
				case "FitV":
				case "FitR":
				case "FitB":
				case "FitBH":
				case "FitBV":

					string page;

					if (destinationNode.Attributes.TryGetValue(nameCache.GetName("page"), out page))
					{
						int pageNumber;
						// Float style lets "3.0" parse to 3, while "3.5" or text fails and gives
						// page 0.
						Int32.TryParse(page, NumberStyles.Float, CultureInfo.InvariantCulture, out pageNumber);
						destination.PageNumber = pageNumber;
					}

					PdfDestinationZoomMode zoom = PdfDestinationZoomMode.XYZ;
					// Matching the element name ignores case; if it fails, ZoomMode keeps the
					// destination's default.
					if (Enum.TryParse(destinationNode.Name.Value, true, out zoom))
					{
						destination.ZoomMode = zoom;
					}

					string left;
					double destinationLeft;

					// Missing coordinate attributes leave that coordinate unset on the
					// destination.
					if (destinationNode.Attributes.TryGetValue(nameCache.GetName("left"), out left))
					{
						Double.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out destinationLeft);
						destination.Left = destinationLeft;
					}

					string bottom;
					double destinationBottom;

					if (destinationNode.Attributes.TryGetValue(nameCache.GetName("bottom"), out bottom))
					{
						Double.TryParse(bottom, NumberStyles.Float, CultureInfo.InvariantCulture, out destinationBottom);
						destination.Bottom = destinationBottom;
					}

					string right;
					double destinationRight;

					if (destinationNode.Attributes.TryGetValue(nameCache.GetName("right"), out right))
					{
						Double.TryParse(right, NumberStyles.Float, CultureInfo.InvariantCulture, out destinationRight);
						destination.Right = destinationRight;
					}

					string top;

					if (destinationNode.Attributes.TryGetValue(nameCache.GetName("top"), out top))
					{
						double destinationTop;
						Double.TryParse(top, NumberStyles.Float, CultureInfo.InvariantCulture, out destinationTop);
						destination.Top = destinationTop;
					}
					destinationDest = destination.CosArray;
					break;
			}

			return destinationDest;
		}

		/// <summary>
		/// Receives the inner action element, and its first child picks the action type; an unknown
		/// child returns null, which XFDFRead hands to the Action setter.
		/// </summary>
		private MivaFen.Actions.PdfAction GetAction(XmlNode actionNode, XmlNameCache nameCache)
		{
			PdfAction action = null;
			if (actionNode.ChildNodes.Count > 0)
			{
				XmlNode actionChildNode = actionNode.ChildNodes[0];

				switch (actionChildNode.Name.Value)
				{
					case "goTo":
						action = new PdfGoToAction();

						if (actionChildNode.ChildNodes.Count > 0)
						{
							// The goTo element's first child is the dest element, whose first
							// child is the destination itself.
							XmlNode goToNode = actionChildNode.ChildNodes[0];
							if (goToNode.ChildNodes.Count > 0)
							{
								PdfCosObject goToDest = GetDestination(goToNode.ChildNodes[0], nameCache);
								action.CosAction[PdfNames.Dest] = goToDest;
							}
						}

						break;
					case "newWindow":
						action = new PdfRemoteGoToAction();
						string value;
						actionChildNode.Attributes.TryGetValue(nameCache.GetName("value"), out value);
						(action as PdfRemoteGoToAction).NewWindow = (value == "true");

						for (int i = 0; i < actionChildNode.ChildNodes.Count; i++)
						{
							if (actionChildNode.ChildNodes[i].Name.Value == "dest")
							{
								if (actionChildNode.ChildNodes[i].ChildNodes.Count > 0)
								{
									PdfCosObject remoteDest = GetDestination(actionChildNode.ChildNodes[i].ChildNodes[0], nameCache);
									action.CosAction[PdfNames.Dest] = remoteDest;
								}
							}

							if (actionChildNode.ChildNodes[i].Name.Value == "document")
							{
								string file;
								if (actionChildNode.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("file"), out file))
								{
									(action as PdfRemoteGoToAction).FileName = file;
								}
							}
						}

						break;
					case "launch":
						action = new PdfLaunchAction();

						for (int i = 0; i < actionChildNode.ChildNodes.Count; i++)
						{
							if (actionChildNode.ChildNodes[i].Name.Value == "document")
							{
								string file;

								if (actionChildNode.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("file"), out file))
								{
									(action as PdfLaunchAction).FileName = file;
								}
							}
						}
						break;
					case "uri":
						action = new PdfUriAction();

						string uri;
						// Without a value attribute the URI action is returned with no URI set.
						if (!actionChildNode.Attributes.TryGetValue(nameCache.GetName("value"), out uri)) break;
						(action as PdfUriAction).URI = uri;

						break;
					case "namedDestination":
						action = new PdfNamedAction();

						string name;
						actionChildNode.Attributes.TryGetValue(nameCache.GetName("value"), out name);
						if (String.IsNullOrEmpty(name)) break;
						// Names outside these five leave the NamedAction at its default.
						switch (name)
						{
							case "FirstPage":
								(action as PdfNamedAction).NamedAction = PdfActionName.FirstPage;
								break;
							case "LastPage":
								(action as PdfNamedAction).NamedAction = PdfActionName.LastPage;
								break;
							case "NextPage":
								(action as PdfNamedAction).NamedAction = PdfActionName.NextPage;
								break;
							case "PrevPage":
								(action as PdfNamedAction).NamedAction = PdfActionName.PrevPage;
								break;
							case "Print":
								(action as PdfNamedAction).NamedAction = PdfActionName.Print;
								break;
						}

						break;
				}
			}
			return action;
		}
	}
}
