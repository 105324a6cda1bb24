/*
 * Models a clickable link on a PDF page. It keeps typed copies of the action, destination and
 * border in step with the /A, /Dest and /BS entries of the annotation's COS dictionary. The
 * parsing constructor fills these copies from an existing dictionary. The Action and Destination
 * setters write back to the dictionary and clear each other, so a set link carries one or the
 * other. Changing the border or rectangle rebuilds the normal appearance stream that strokes the
 * border. The XFDF overrides write a link element with border and highlight attributes plus dest
 * and action children, and read the same shapes back.
 */
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;
using System;
using System.Globalization;
using System.Xml;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a hypertext link on a page.
	/// </summary>
	public class PdfLinkAnnotation: PdfAnnotation
	{
		/// <summary>
		/// Typed form of the /A entry, filled by the parsing constructor or the Action setter and
		/// read back by the XFDF writer.
		/// </summary>
		PdfAction actionCache;
		/// <summary>
		/// Typed form of the /Dest entry; the Action setter nulls it whenever a non-null action is
		/// assigned.
		/// </summary>
		PdfDestination destinationCache;
		/// <summary>
		/// Wraps the /BS dictionary; whenever it is assigned here, its OwnerAnnotation is pointed
		/// back at this annotation.
		/// </summary>
		PdfAnnotationBorder borderCache;

		/// <summary>
		/// Creates instance of link annotation.
		/// </summary>
		public PdfLinkAnnotation()
		{
			// A new link starts with highlight mode I (Invert) and a 1 by 1 rectangle at the
			// origin until Rect is set.
			CosDictionary[PdfNames.Subtype] = PdfNames.Link;
			CosDictionary[PdfNames.H] = PdfNames.I;
			CosDictionary[PdfNames.Rect] = new PdfCosArray(new Double[] { 0, 0, 1, 1 });
			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Builds the typed caches from a dictionary read from a document; keys of an unexpected
		/// COS type are ignored and leave their cache null.
		/// </summary>
		internal PdfLinkAnnotation(PdfCosDictionary dictionary): base(dictionary, true)
		{
			PdfCosDictionary a = CosDictionary[PdfNames.A] as PdfCosDictionary;
			if (a != null)
			{
				this.actionCache = PdfAction.CreateAction(a);
			}

			// An array destination whose first element is a number becomes a page-number
			// destination, for example [0 /Fit]; any other first element, such as a page
			// reference, becomes a direct page destination.
			PdfCosArray d = CosDictionary[PdfNames.Dest] as PdfCosArray;

			if (d != null)
			{
				if (d[0] is PdfCosNumber)
				{
					this.destinationCache = new PdfPageNumberDestination(d);
				}
				else
				{
					this.destinationCache = new PdfPageDirectDestination(d);
				}
			}
			else
			{
				// A string or name under /Dest becomes a named destination holding that same COS
				// object; if /Dest has none of the three types, destinationCache stays null.
				PdfCosString s = CosDictionary[PdfNames.Dest] as PdfCosString;
				if (s != null)
				{
					this.destinationCache = new PdfNamedDestination();
					(this.destinationCache as PdfNamedDestination).CosDestination = s;
				}
				else
				{
					PdfCosName name = CosDictionary[PdfNames.Dest] as PdfCosName;
					if (name != null)
					{
						this.destinationCache = new PdfNamedDestination();
						(this.destinationCache as PdfNamedDestination).CosDestination = name;
					}
				}
			}

			PdfCosDictionary bs = CosDictionary[PdfNames.BS] as PdfCosDictionary;
			if (bs != null)
			{
				borderCache = new PdfAnnotationBorder(bs);
				borderCache.OwnerAnnotation = this;
			}

			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Gets or sets action that is triggered by link annotation.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return actionCache;
			}

			// Only a change of reference does anything. A non-null action also removes /Dest and
			// the cached destination. Null removes only /A and leaves any destination in place.
			set
			{
				if (actionCache != value)
				{
					actionCache = value;

					if (actionCache != null)
					{
						CosDictionary[PdfNames.A] = actionCache.CosAction;
						CosDictionary[PdfNames.Dest] = null;
						destinationCache = null;
					}
					else
					{
						CosDictionary[PdfNames.A] = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets destination of the link annotation.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return destinationCache;
			}

			// Named destinations store their string or name object under /Dest, and all other
			// kinds store their COS array. A non-null value also drops /A and the cached action,
			// while null removes only /Dest.
			set
			{
				if (destinationCache != value)
				{
					destinationCache = value;

					if (destinationCache == null)
					{
						CosDictionary[PdfNames.Dest] = null;
					}
					else
					{
						if (destinationCache.Type == PdfDestinationType.NamedDestination)
						{
							CosDictionary[PdfNames.Dest] = (destinationCache as PdfNamedDestination).CosDestination;
						}
						else
						{
							CosDictionary[PdfNames.Dest] = destinationCache.CosArray;
						}
						CosDictionary[PdfNames.A] = null;
						actionCache = null;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets link highlight style.
		/// </summary>
		public PdfLinkAnnotationHighlightStyle HighlightStyle
		{
			// Any value of /H other than I, O or P, including a missing key, reads back as None.
			get
			{
				PdfLinkAnnotationHighlightStyle style = PdfLinkAnnotationHighlightStyle.None;
				string v= CosDictionary.GetStringNameFromCosValue(PdfNames.H, "");

				switch (v)
				{
					case "I":
						style = PdfLinkAnnotationHighlightStyle.Invert;
						break;

					case "O":
						style = PdfLinkAnnotationHighlightStyle.Outline;
						break;

					case "P":
						style = PdfLinkAnnotationHighlightStyle.Push;
						break;
				}

				return style;
			}

			set
			{
				// Writes the first letter of the enum name as a PDF name; for example Outline
				// gives /O and None gives /N, which the getter maps back to None.
				CosDictionary[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets annotation border.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return borderCache;
			}

			// Unlike Action and Destination there is no equality check, so every non-null
			// assignment rebuilds the appearance. Null removes /BS but keeps the current
			// appearance stream.
			set
			{
				borderCache = value;

				if (borderCache != null)
				{
					CosDictionary[PdfNames.BS] = borderCache.Dictionary;
					borderCache.OwnerAnnotation = this;
					this.UnregisterAnnotationAppearance(true);
				}
				else
				{
					CosDictionary.Remove(PdfNames.BS);
				}
			}
		}

		internal override PdfStandardRectangle Rect
		{
			get
			{
				return base.Rect;
			}

			// The base stores the new rectangle first, because the appearance rebuild reads Rect
			// to size the form.
			set
			{
				base.Rect = value;
				this.UnregisterAnnotationAppearance(true);
			}
		}

		/// <summary>
		/// Despite its name, this builds a fresh Form XObject that strokes the border and installs
		/// it as the normal (N) appearance. It does nothing while isInitialization is true.
		/// </summary>
		internal override void UnregisterAnnotationAppearance(bool overrideExisting)
		{
			if (this.isInitialization == true) return;

			PdfCosStream apFormStream = new PdfCosStream();

			// form stram dictionary
			apFormStream[PdfNames.Type] = PdfNames.XObject;
			apFormStream[PdfNames.Subtype] = PdfNames.Form;
			apFormStream[PdfNames.FormType] = new PdfCosNumber(1);

			// resources
			PdfCosArray procset = new PdfCosArray();
			procset.Add(PdfNames.PDF);
			PdfCosDictionary resources = new PdfCosDictionary();
			resources[PdfNames.ProcSet] = procset;
			apFormStream[PdfNames.Resources] = resources;

			// calculate form stream dimensions
			PdfStandardRectangle rect = this.Rect;
			// For quarter-turn rotations width and height swap; a 200 by 50 rectangle with
			// Rotation 90 yields BBox [0 0 50 200], and the matrix is derived from that box and
			// the rotation.
			double w = rect.Width;
			double h = rect.Height; ;
			int r = this.Rotation;
			if (r == 90 || r == -90 || r == 270 || r == -270)
			{
				w = rect.Height;
				h = rect.Width;
			}

			// bbox
			double[] bbox = { 0, 0, w, h };
			apFormStream[PdfNames.BBox] = new PdfCosArray(bbox);
			
			// matrix
			double[] m = Calculations.CalculateMatrix(bbox, r);
			apFormStream[PdfNames.Matrix] = new PdfCosArray(m);

			apFormStream.InternalStream = new PdfBlockStream();

			double broderWidth = 0;
			PdfAnnotationBorderStyle broderStyle = PdfAnnotationBorderStyle.Solid;
			double[] borderDashPattern = null;

			// Width, style and dash come from the BS border when present; otherwise only the width
			// is taken from element 2 of the /Border array, so [0 0 1] gives width 1 with solid
			// style.
			if (this.borderCache != null)
			{
				broderWidth = this.borderCache.Width;
				broderStyle = this.borderCache.Style;
				borderDashPattern = this.borderCache.DashPattern;

			}
			else
			{
				PdfCosArray v = CosDictionary[PdfNames.Border] as PdfCosArray;

				if (v != null)
				{
					if (v.Length >= 3)
					{
						broderWidth = v.GetElementAsNumber(2);
					}
				}
			}

			// If ClearOutline gives no colour or the width is zero, no drawing operators are
			// written, but the empty stream is still encoded and installed.
			PdfColor borderColor = this.ClearOutline();

			if (borderColor != null && broderWidth > 0)
			{
				// set border color
				int colorResource = borderColor.AllocateReference(doubleBuffer, 0);
				Resource.WriteColor(apFormStream.InternalStream, doubleBuffer, 0, colorResource, true);

				// set border line width
				Resource.WriteOperator(apFormStream.InternalStream, broderWidth);
				Resource.WriteOperatorName(apFormStream.InternalStream, Operators.SetWidth);

				// Underline draws one line at half the width above the bottom; width 2 and w 100
				// give a line from (0,1) to (100,1).
				if (broderStyle == PdfAnnotationBorderStyle.Underline)
				{
					// draw line
					Resource.WriteOperator(apFormStream.InternalStream, 0.0, broderWidth / 2.0);
					Resource.WriteOperatorName(apFormStream.InternalStream, Operators.MoveTo);
					Resource.WriteOperator(apFormStream.InternalStream, w, broderWidth / 2.0);
					Resource.WriteOperatorName(apFormStream.InternalStream, Operators.LineTo);
				}
				else
				{
					if (broderStyle == PdfAnnotationBorderStyle.Dashed)
					{
						// A dashed border with no pattern uses three times the width for dash and
						// gap; width 2 gives [6 6].
						if (borderDashPattern == null)
						{
							borderDashPattern = new double[] { 3 * broderWidth, 3 * broderWidth };
						}

						Resource.WriteOperatorName(apFormStream.InternalStream, Operators.Dash);
						Resource.WriteOperatorName(apFormStream.InternalStream, Operators.Array);
						Resource.WriteOperator(apFormStream.InternalStream, borderDashPattern);
						Resource.WriteOperatorName(apFormStream.InternalStream, Operators.Close);
					}

					// The rectangle is inset by half the line width so the stroke stays inside the
					// BBox; width 2, w 100 and h 20 give 1 1 98 18.
					Resource.WriteOperator(apFormStream.InternalStream, broderWidth / 2.0, broderWidth / 2.0, w - broderWidth, h - broderWidth);
					Resource.WriteOperatorName(apFormStream.InternalStream, Operators.Rectangle);
				}
			}

			// Content is Flate-encoded after all operators are written, and /Filter is set to
			// match.
			apFormStream.InternalStream = Filter.Encode(apFormStream.InternalStream);
			apFormStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// create appearance entry
			PdfCosDictionary apEntry = new PdfCosDictionary();
			apEntry[PdfNames.N] = apFormStream;

			// Replaces the whole /AP dictionary, so any down or rollover appearances previously
			// present are dropped.
			CosDictionary[PdfNames.AP] = apEntry;
			this.appearance = new PdfAnnotationAppearance(apFormStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("link");

			return true;
		}

		/// <summary>
		/// Border attributes appear only when a BS border is cached. The dashes are each followed
		/// by a comma, so [3 3] becomes "3,3,", which the reader splits with empty entries removed.
		/// Highlight uses the exact enum name, matching the reader's case-sensitive cases.
		/// </summary>
		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (borderCache != null)
			{
				PdfColor color = borderCache.Color;
				if (color != null)
				{
					xtw.WriteAttributeString("color", color.ToRgbColor().ToHexString());
				}

				xtw.WriteAttributeString("width", String.Format(CultureInfo.InvariantCulture, "{0}", borderCache.Width));

				double[] dashPattern = borderCache.DashPattern;

				if (dashPattern != null)
				{
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					for (int i = 0; i < dashPattern.Length; i++)
					{
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0},", dashPattern[i]);
					}

					xtw.WriteAttributeString("dashes", stringBuilder.ToString());
				}

				xtw.WriteAttributeString("style", borderCache.Style.ToString().ToLower());
			}

			xtw.WriteAttributeString("highlight", this.HighlightStyle.ToString());
		}

		/// <summary>
		/// The destination is written before the action. Both can be emitted if the parsed
		/// dictionary held both /Dest and /A.
		/// </summary>
		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			if (this.Destination != null)
			{
				xtw.WriteStartElement("dest");
				this.WriteXFDFDestination(xtw, this.Destination);
				xtw.WriteEndElement();
			}

			if (this.Action != null)
			{
				xtw.WriteStartElement("action");
				this.WriteXFDFAction(xtw, this.Action);
				xtw.WriteEndElement();
			}
		}

		/// <summary>
		/// Named destinations become a name element. Page destinations become an element named
		/// after the zoom mode, with a page attribute and only the coordinates that mode uses.
		/// </summary>
		void WriteXFDFDestination(XmlWriter xtw, PdfDestination destination)
		{
			PdfCosObject dest = destination.Type == PdfDestinationType.NamedDestination ? (PdfCosObject)(destination as PdfNamedDestination).CosDestination : destination.CosArray;

			PdfCosName n = dest as PdfCosName;
			if (n != null)
			{
				xtw.WriteStartElement("name");
				xtw.WriteAttributeString("name", n.Value);
				xtw.WriteEndElement();
				return;
			}

			PdfCosString s = dest as PdfCosString;
			if (s != null)
			{
				xtw.WriteStartElement("name");
				xtw.WriteAttributeString("name", s.Value);
				xtw.WriteEndElement();
				return;
			}

			int pageNumber = 0;
			PdfPageDirectDestination pdd = null;
			PdfPage page = null;

			PdfPageNumberDestination pnd = destination as PdfPageNumberDestination;
			if (pnd != null)
			{
				pageNumber = pnd.PageNumber;
			}
			else
			{
				// For a direct destination the page index comes from the document's page list;
				// with no page attached, page 0 is written.
				pdd = destination as PdfPageDirectDestination;

				if (pdd.Page != null)
				{
					page = pdd.Page;
					pageNumber = pdd.Page.Document.Pages.IndexOf(pdd.Page);
					// Page is detached while the coordinates are read and written, then restored
					// after the element is closed.
					pdd.Page = null;
				}
			}

			PdfPageDestination pd = destination as PdfPageDestination;

			xtw.WriteStartElement(pd.ZoomMode.ToString());
			xtw.WriteAttributeString("page", pageNumber.ToString());

			// Fit and FitB fall through with only the page attribute written.
			switch (pd.ZoomMode)
			{
				case PdfDestinationZoomMode.XYZ:
					xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Left));
					xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Top));
					xtw.WriteAttributeString("zoom", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Zoom));
					break;

				case PdfDestinationZoomMode.FitH:
				case PdfDestinationZoomMode.FitBH:
					xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Top));
					break;

				case PdfDestinationZoomMode.FitV:
				case PdfDestinationZoomMode.FitBV:
					xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Left));
					break;

				case PdfDestinationZoomMode.FitR:
					xtw.WriteAttributeString("left", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Left));
					xtw.WriteAttributeString("bottom", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Bottom));
					xtw.WriteAttributeString("right", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Right));
					xtw.WriteAttributeString("top", String.Format(CultureInfo.InvariantCulture, "{0}", pd.Top));
					break;

			}
			xtw.WriteEndElement();

			if (pdd != null)
			{
				pdd.Page = page;
				pdd.CosArray.AlwaysCloneArray = false;
			}
		}

		/// <summary>
		/// Wraps the action in an actions element and switches on the /S name; an action type not
		/// listed below produces an empty actions element.
		/// </summary>
		void WriteXFDFAction(XmlWriter xtw, PdfAction action)
		{
			xtw.WriteStartElement("actions");
			string s = action.CosAction.GetStringNameFromCosValue(PdfNames.S, "");

			switch (s)
			{
				case "GoTo":
					xtw.WriteStartElement("execute");
					xtw.WriteStartElement("dest");
					PdfGoToAction goToAction = action as PdfGoToAction;
					if (goToAction.Destination != null)
					{
						this.WriteXFDFDestination(xtw, goToAction.Destination);
					}
					xtw.WriteEndElement();
					xtw.WriteEndElement();
					break;

				case "GoToR":
					PdfRemoteGoToAction remoteGoToAction = action as PdfRemoteGoToAction;
					xtw.WriteStartElement("remote");
					xtw.WriteAttributeString("newWindow", remoteGoToAction.NewWindow ? "true" : "false");
					xtw.WriteStartElement("dest");
					if (remoteGoToAction.Destination != null)
					{
						this.WriteXFDFDestination(xtw, remoteGoToAction.Destination);
					}
					xtw.WriteEndElement();
					xtw.WriteStartElement("file");
					xtw.WriteAttributeString("name", remoteGoToAction.FileName);
					xtw.WriteEndElement();
					xtw.WriteEndElement();
					break;

				case "Launch":
					PdfLaunchAction launchAction = action as PdfLaunchAction;
					xtw.WriteStartElement("open");
					xtw.WriteStartElement("file");
					xtw.WriteAttributeString("name", launchAction.FileName);
					xtw.WriteEndElement();
					xtw.WriteEndElement();
					break;

				case "URI":
					PdfUriAction uriAction = action as PdfUriAction;
					xtw.WriteStartElement("url");
					xtw.WriteAttributeString("name", uriAction.URI);
					xtw.WriteEndElement();
					break;

				case "Named":
					PdfNamedAction namedAction = action as PdfNamedAction;
					xtw.WriteStartElement("name");
					xtw.WriteAttributeString("name", namedAction.NamedAction.ToString());
					xtw.WriteEndElement();
					break;
			}

			xtw.WriteEndElement();
		}

		/// <summary>
		/// Always replaces the border with a new one, which rebuilds the appearance even when the
		/// node has no border attributes. A width or dash that fails to parse becomes 0. A missing
		/// style or highlight leaves the current value unchanged.
		/// </summary>
		internal override void ReadXFDFChildNode(XmlNode node, XmlNameCache nameCache)
		{
			base.ReadXFDFChildNode(node, nameCache);

			// border
			this.Border = new PdfAnnotationBorder();

			string color;
			if (node.Attributes.TryGetValue(nameCache.GetName("color"), out color))
			{
				this.Border.Color = PdfRgbColor.CreateFromHex(color);
			}

			string width;
			if (node.Attributes.TryGetValue(nameCache.GetName("width"), out width))
			{
				Double w;
				Double.TryParse(width, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out w);
				this.Border.Width = w;
			}

			string dashes;
			if (node.Attributes.TryGetValue(nameCache.GetName("dashes"), out dashes))
			{
				String[] strDashes = dashes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				Double[] dbleDashes = new Double[strDashes.Length];
				for (int i = 0; i < strDashes.Length; i++)
				{
					Double.TryParse(strDashes[i], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out dbleDashes[i]);
				}

				this.Border.DashPattern = dbleDashes;
			}

			// style

			string style;
			node.Attributes.TryGetValue(nameCache.GetName("style"), out style);

			switch (style)
			{
				case "solid":
					this.Border.Style = PdfAnnotationBorderStyle.Solid;
					break;

				case "dashed":
					this.Border.Style = PdfAnnotationBorderStyle.Dashed;
					break;

				case "beveled":
					this.Border.Style = PdfAnnotationBorderStyle.Beveled;
					break;

				case "inset":
					this.Border.Style = PdfAnnotationBorderStyle.Inset;
					break;

				case "underline":
					this.Border.Style = PdfAnnotationBorderStyle.Underline;
					break;
			}

			string highlight;
			node.Attributes.TryGetValue(nameCache.GetName("highlight"), out highlight);

			switch (highlight)
			{
				case "None":
					this.HighlightStyle = PdfLinkAnnotationHighlightStyle.None;
					break;

				case "Invert":
					this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Invert;
					break;

				case "Outline":
					this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Outline;
					break;

				case "Push":
					this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Push;
					break;
			}

			// dest or action child nodes
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				if (node.ChildNodes[i].Name.Value == "dest")
				{
					// /Dest is written directly first. Any array is then wrapped as a page-number
					// destination, and a string or name as a named destination, which the setter
					// stores again.
					if (node.ChildNodes[i].ChildNodes.Count > 0)
					{
						PdfCosObject dest = this.ReadXFDFDestination(node.ChildNodes[i].ChildNodes[0], nameCache);
						CosDictionary[PdfNames.Dest] = dest;
						PdfCosArray destArray = dest as PdfCosArray;
						if (destArray != null)
						{
							this.Destination = new PdfPageNumberDestination(destArray);
						}
						else if (dest != null)
						{
							PdfNamedDestination namedDest = new PdfNamedDestination();
							if (dest is PdfCosString)
							{
								namedDest.CosDestination = dest as PdfCosString;
							}
							else
							{
								namedDest.CosDestination = dest as PdfCosName;
							}
							this.Destination = namedDest;
						}
					}
				}

				if (node.ChildNodes[i].Name.Value == "action")
				{
					if (node.ChildNodes[i].ChildNodes.Count > 0)
					{
						PdfAction action = this.ReadXFDFAction(node.ChildNodes[i].ChildNodes[0], nameCache);
						this.Action = action;
					}
				}
			}
		}

		/// <summary>
		/// Turns one XFDF destination element into the COS object stored under /Dest. An unknown
		/// element name or an empty name attribute gives null.
		/// </summary>
		PdfCosObject ReadXFDFDestination(XmlNode xmlNode, XmlNameCache nameCache)
		{
			PdfCosObject result = null;

			PdfPageNumberDestination destination = new PdfPageNumberDestination();

			string nodeName = xmlNode.Name.Value;
			switch (nodeName)
			{
				case "name":
					string name;
					xmlNode.Attributes.TryGetValue(nameCache.GetName("name"), out name);

					if (!String.IsNullOrEmpty(name))
					{
						// The four page-navigation names map to predefined PDF names; any other
						// text becomes a string naming a destination.
						switch (name)
						{
							case "FirstPage":
								result = PdfNames.FirstPage;
								break;

							case "LastPage":
								result=  PdfNames.LastPage;
								break;

							case "NextPage":
								result=  PdfNames.NextPage;
								break;

							case "PrevPage":
								result=  PdfNames.PrevPage;
								break;

							default:
								result=   new PdfCosString(name);
								break;
						}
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

					if (xmlNode.Attributes.TryGetValue(nameCache.GetName("page"), out page))
					{
						int pageNumber;
						// The page attribute is parsed with float number styles; text that fails
						// to parse leaves page number 0.
						Int32.TryParse(page, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out pageNumber);
						destination.PageNumber = pageNumber;
					}

					PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;
					// The zoom mode is parsed from the element name ignoring case; each coordinate
					// attribute is applied only when present.
					if (Enum.TryParse<PdfDestinationZoomMode>(xmlNode.Name.Value, true, out zoomMode))
					{
						destination.ZoomMode = zoomMode;
					}

					string left;
					if (xmlNode.Attributes.TryGetValue(nameCache.GetName("left"), out left))
					{
						Double l;
						Double.TryParse(left, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out l);
						destination.Left = l;
					}

					string bottom;
					if (xmlNode.Attributes.TryGetValue(nameCache.GetName("bottom"), out bottom))
					{
						Double b;
						Double.TryParse(bottom, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out b);
						destination.Bottom = b;
					}

					string right;
					if (xmlNode.Attributes.TryGetValue(nameCache.GetName("right"), out right))
					{
						Double r;
						Double.TryParse(right, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out r);
						destination.Right = r;
					}

					string top;
					if (xmlNode.Attributes.TryGetValue(nameCache.GetName("top"), out top))
					{
						Double t;
						Double.TryParse(top, System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out t);
						destination.Top = t;
					}

					result =  destination.CosArray;
					break;
			}

			return result;
		}

		/// <summary>
		/// Reads the first child of the given actions element; with no child the result is null,
		/// and assigning that null to Action removes /A.
		/// </summary>
		PdfAction ReadXFDFAction(XmlNode xmlNode, XmlNameCache nameCache)
		{
			PdfAction result = null;

			if (xmlNode.ChildNodes.Count > 0)
			{
				XmlNode execute = xmlNode.ChildNodes[0];
				string uri;

				switch (execute.Name.Value)
				{
					case "execute":
						result = new PdfGoToAction();
						if (execute.ChildNodes.Count > 0)
						{
							XmlNode dest = execute.ChildNodes[0];
							// Accepts a destination either wrapped in a dest element or given
							// directly as the first child of execute.
							if (dest.Name.Value == "dest" && dest.ChildNodes.Count > 0)
							{
								dest = dest.ChildNodes[0];
							}
							PdfCosObject dest2 = this.ReadXFDFDestination(dest, nameCache);
							(result as PdfGoToAction).CosAction[PdfNames.Dest] = dest2;
						}
						break;

					case "remote":
						result = new PdfRemoteGoToAction();
						string newWindow;
						execute.Attributes.TryGetValue(nameCache.GetName("newWindow"), out newWindow);
						(result as PdfRemoteGoToAction).NewWindow = newWindow == "true";
						// Every dest and file child is applied in document order, so a later one
						// overwrites an earlier one.
						for (int i = 0; i < execute.ChildNodes.Count; i++)
						{
							if (execute.ChildNodes[i].Name.Value == "dest" && execute.ChildNodes[i].ChildNodes.Count > 0)
							{
								PdfCosObject dest = this.ReadXFDFDestination(execute.ChildNodes[i].ChildNodes[0], nameCache);
								(result as PdfRemoteGoToAction).CosAction[PdfNames.Dest] = dest;
							}

							if (execute.ChildNodes[i].Name.Value == "file")
							{
								string fileName;
								if (execute.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("name"), out fileName))
								{
									(result as PdfRemoteGoToAction).FileName = fileName;
								}
							}
						}
						break;

					case "open":
						result = new PdfLaunchAction();
						for (int i = 0; i < execute.ChildNodes.Count; i++)
						{
							if (execute.ChildNodes[i].Name.Value == "file")
							{
								string fileName;
								if (execute.ChildNodes[i].Attributes.TryGetValue(nameCache.GetName("name"), out fileName))
								{
									(result as PdfLaunchAction).FileName = fileName;
								}
							}
						}
						break;

					case "url":
						result = new PdfUriAction();
						if (execute.Attributes.TryGetValue(nameCache.GetName("name"), out  uri))
						{
							(result as PdfUriAction).URI = uri;
						}
						break;

					case "name":
						result = new PdfNamedAction();
						string name;
						execute.Attributes.TryGetValue(nameCache.GetName("name"), out name);

						if (!String.IsNullOrEmpty(name))
						{
							// Names other than the five listed leave NamedAction at the default of
							// a new PdfNamedAction.
							switch (name)
							{
								case "FirstPage":
									(result as PdfNamedAction).NamedAction = PdfActionName.FirstPage;
									break;

								case "LastPage":
									(result as PdfNamedAction).NamedAction = PdfActionName.LastPage;
									break;

								case "NextPage":
									(result as PdfNamedAction).NamedAction = PdfActionName.NextPage;
									break;

								case "PrevPage":
									(result as PdfNamedAction).NamedAction = PdfActionName.PrevPage;
									break;

								case "Print":
									(result as PdfNamedAction).NamedAction = PdfActionName.Print;
									break;
							}
						}
						break;
				}
			}
			return result;
		}
	}
}
