/*
 * Maps a PDF link annotation's entries (/A, /Dest, /H, /BS, /Border) to typed properties, builds
 * the border appearance stream and converts the link to and from XFDF. The internal constructor
 * wraps the entries already in UpdateQueue. The property setters write changes back and keep the
 * action and the destination exclusive: setting a non-null one clears the other. Changes to the
 * border or view rectangle rebuild /AP through CleanContext. The XFDF writers read Destination and
 * Action. AddConfig parses XFDF with ReadXFDFDestination and ReadXFDFAction, then assigns through
 * the same setters, so the same exclusivity applies on import.
 */
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Uwp;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	/// <summary> 
	/// Represents Link Annotation.
	/// </summary>
	public class PdfLinkAnnotation : PdfAnnotation
	{
		/// <summary>
		/// Typed wrapper for /A; the Destination setter sets it to null when it assigns a non-null
		/// destination.
		/// </summary>
		private PdfAction actionImpl;
		/// <summary>
		/// Typed wrapper for /Dest; the Action setter sets it to null when it assigns a non-null
		/// action.
		/// </summary>
		private PdfDestination destinationImpl;
		/// <summary>
		/// Wrapper for /BS. It is null when the dictionary had no /BS, and CleanContext then falls
		/// back to the /Border array.
		/// </summary>
		private PdfAnnotationBorder borderImpl;

		/// <summary> 
		/// Creates <see cref="PdfLinkAnnotation"></see> object.
		/// </summary>
		public PdfLinkAnnotation()
		{
			// A new link starts with /H /I, which the HighlightStyle getter reads as Invert, and a
			// 1 by 1 rectangle at the origin.
			UpdateQueue[PdfNames.Subtype] = PdfNames.Link;
			UpdateQueue[PdfNames.H] = PdfNames.I;
			UpdateQueue[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Builds typed wrappers from an existing annotation dictionary. An /A dictionary becomes
		/// an action. /Dest becomes a page-number destination, a direct page destination or a named
		/// destination, depending on whether it is an array, a string or a name.
		/// </summary>
		internal PdfLinkAnnotation(PdfCosDictionary baseDictionary)
			: base(baseDictionary, true)
		{
			PdfCosDictionary actionDictionary = UpdateQueue[PdfNames.A] as PdfCosDictionary;
			if (actionDictionary != null)
			{
				actionImpl = PdfAction.CreateAction(actionDictionary);
			}

			PdfCosArray destinationArray = UpdateQueue[PdfNames.Dest] as PdfCosArray;
			if (destinationArray != null)
			{
				// A number as the first array element selects the page-number form; any other
				// first element is handed to PdfPageDirectDestination.
				if (destinationArray[0] is PdfCosNumber)
				{
					destinationImpl = new PdfPageNumberDestination(destinationArray);
				}
				else
				{
					destinationImpl = new PdfPageDirectDestination(destinationArray);
				}
			}
			else
			{
				// Both a string and a name under /Dest produce a PdfNamedDestination that keeps
				// the raw object as its ExtractResource.
				PdfCosString destinationString = UpdateQueue[PdfNames.Dest] as PdfCosString;
				if (destinationString != null)
				{
					destinationImpl = new PdfNamedDestination();
					(destinationImpl as PdfNamedDestination).ExtractResource = destinationString;
				}
				else
				{
					PdfCosName destinationName = UpdateQueue[PdfNames.Dest] as PdfCosName;
					if (destinationName != null)
					{
						destinationImpl = new PdfNamedDestination();
						(destinationImpl as PdfNamedDestination).ExtractResource = destinationName;
					}
				}
			}

			PdfCosDictionary borderStylesDictionary = UpdateQueue[PdfNames.BS] as PdfCosDictionary;
			if (borderStylesDictionary != null)
			{
				borderImpl = new PdfAnnotationBorder(borderStylesDictionary);
				// The border is given this annotation as its HideRegistry, the same link the
				// Border setter creates.
				borderImpl.HideRegistry = this;
			}

			annotationType = PdfAnnotationType.Link;
		}

		/// <summary>
		/// Returns or sets action that is displayed when user activates link annotation.
		/// </summary>
		public PdfAction Action
		{
			get
			{
				return actionImpl;
			}

			set
			{
				// Comparison is by reference, so assigning the instance already held leaves /A and
				// /Dest untouched.
				if (actionImpl != value)
				{
					actionImpl = value;

					if (actionImpl != null)
					{
						// A non-null action also removes /Dest and the typed destination, so the
						// dictionary never holds both from this setter.
						UpdateQueue[PdfNames.A] = actionImpl.CosAction;
						UpdateQueue[PdfNames.Dest] = null;
						destinationImpl = null;
					}
					else
					{
						// Clearing the action removes only /A; any destination already set stays.
						UpdateQueue[PdfNames.A] = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns or sets destination that is displayed when user activates link annotation.
		/// </summary>
		public PdfDestination Destination
		{
			get
			{
				return destinationImpl;
			}

			set
			{
				// Reference comparison again: reassigning the same destination does not rewrite
				// /Dest or clear the action.
				if (destinationImpl != value)
				{
					destinationImpl = value;

					if (destinationImpl == null)
					{
						UpdateQueue[PdfNames.Dest] = null;
					}
					else
					{
						// A named destination stores its raw name or string object directly under
						// /Dest; every other destination stores the object from RebuildActivity.
						if (destinationImpl.Type == PdfDestinationType.NamedDestination)
						{
							UpdateQueue[PdfNames.Dest] = (destinationImpl as PdfNamedDestination).ExtractResource;
						}
						else
						{
							UpdateQueue[PdfNames.Dest] = destinationImpl.RebuildActivity;
						}

						// Assigning a non-null destination drops /A and the typed action,
						// mirroring the Action setter.
						UpdateQueue[PdfNames.A] = null;
						actionImpl = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns or sets the link annotation's highlighting mode, the visual effect that shell be used when the mouse button is pressed inside its active area.
		/// Default is <see cref="PdfLinkAnnotationHighlightStyle.Invert"></see>.
		/// </summary>
		public PdfLinkAnnotationHighlightStyle HighlightStyle
		{
			get
			{
				PdfLinkAnnotationHighlightStyle highlightStyle = PdfLinkAnnotationHighlightStyle.None;

				// JoinForm's string for /H is matched against /I, /O and /P. Any other result, for
				// example /N, leaves None.
				string highlightName = UpdateQueue.JoinForm("/H", "");
				switch (highlightName)
				{
					case "/I": highlightStyle = PdfLinkAnnotationHighlightStyle.Invert; break;
					case "/O": highlightStyle = PdfLinkAnnotationHighlightStyle.Outline; break;
					case "/P": highlightStyle = PdfLinkAnnotationHighlightStyle.Push; break;
				}

				return highlightStyle;
			}

			set
			{
				// Writes "/" plus the first letter of the enum name: Outline gives /O, Push gives
				// /P and None gives /N, which the getter maps back to None.
				UpdateQueue[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Returns or sets <see cref="PdfAnnotationBorder"></see> object that specifies widths and dash pattern for annotation's border.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return borderImpl;
			}

			set
			{
				borderImpl = value;

				if (borderImpl != null)
				{
					// A non-null border is stored under /BS and linked back to this annotation,
					// and the appearance is rebuilt right away so the drawn border matches.
					UpdateQueue[PdfNames.BS] = borderImpl.CloseConnection;
					borderImpl.HideRegistry = this;
					CleanContext(true);
				}
				else
				{
					UpdateQueue.SaveConfig("/BS");
				}
			}
		}

		/// <summary>
		/// Overridden so that changing the rectangle rebuilds the appearance, because the BBox and
		/// the border geometry are taken from it.
		/// </summary>
		internal override PdfStandardRectangle AllocateView
		{
			get
			{
				return base.AllocateView;
			}

			set
			{
				base.AllocateView = value;
				CleanContext(true);
			}
		}

		/// <summary>
		/// Rebuilds /AP/N as a Form XObject that strokes only the border. The border width and
		/// style come from the /BS border if present, else from the third entry of /Border. Nothing
		/// runs while isInitialization is set.
		/// </summary>
		internal override void CleanContext(bool enabled)
		{
			if (isInitialization) return;

			PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;
			appearanceStream[PdfNames.Resources] = resourcesDictionary;

			PdfStandardRectangle annotationView = AllocateView;
			double annotationViewWidth = annotationView.Width;
			double annotationViewHeight = annotationView.Height;

			int rotation = Rotation;
			// For quarter turns the width and height swap. For example, a 100 by 20 view rotated
			// 90 gives BBox [0 0 20 100], and the Matrix from SolutionCollection.EnableClient is
			// computed from that BBox and the rotation.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				annotationViewWidth = annotationView.Height;
				annotationViewHeight = annotationView.Width;
			}

			double[] bboxArray = new double[] { 0, 0, annotationViewWidth, annotationViewHeight };
			appearanceStream[PdfNames.BBox] = new PdfCosArray(bboxArray);

			double[] matrixArray = SolutionCollection.EnableClient(bboxArray, rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrixArray);
			appearanceStream.InternalStream = new PdfBlockStream();

			double borderWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;

			if (borderImpl != null)
			{
				borderWidth = borderImpl.Width;

				borderStyle = borderImpl.Style;
				dashPattern = borderImpl.DashPattern;
			}
			else
			{
				// Without a /BS border the width is element 2 of /Border. For example, [0 0 2]
				// gives 2; a shorter array leaves 0, so no border is drawn.
				PdfCosArray borderVector = UpdateQueue[PdfNames.Border] as PdfCosArray;
				if (borderVector != null)
				{
					if (borderVector.Length >= 3)
					{
						borderWidth = borderVector.GetElementAsNumber(2);
					}
				}
			}

			PdfColor borderColor = GenerateClient();
			// With no color or a zero width the content stream stays empty, but it is still
			// filtered and installed as /AP below.
			if (borderColor != null && borderWidth > 0)
			{
				// UncheckAssembly fills doubleBuffer and returns the byte count, and exactly that
				// many bytes are written as the color operator.
				int length = borderColor.UncheckAssembly(doubleBuffer, 0);
				ControlFactory.ConnectDatabase(appearanceStream.InternalStream, doubleBuffer, 0, length, true);

				// Sets the line width operator, "<width> w".
				ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, borderWidth);
				ControlFactory.UnregisterClient(appearanceStream.InternalStream, "w\n");

				if (borderStyle == PdfAnnotationBorderStyle.Underline)
				{
					// Underline draws one horizontal line at y = width / 2 across the full BBox
					// width, so the stroke stays inside the box. For example, width 2 on a box 100
					// wide gives "0 1 m 100 1 l S".
					ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, 0, borderWidth / 2);
					ControlFactory.UnregisterClient(appearanceStream.InternalStream, " m ");

					ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, annotationViewWidth, borderWidth / 2);
					ControlFactory.UnregisterClient(appearanceStream.InternalStream, " l S\n");
				}
				else
				{
					if (borderStyle == PdfAnnotationBorderStyle.Dashed)
					{
						if (dashPattern == null)
						{
							// Without an explicit pattern, the dashes default to 3 times the line
							// width on and off; width 2 gives [6 6].
							dashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
						}

						// "2 J" selects the projecting square line cap, and "[...] 0 d" sets the
						// dash array with phase 0.
						ControlFactory.UnregisterClient(appearanceStream.InternalStream, "2 J\n");
						ControlFactory.UnregisterClient(appearanceStream.InternalStream, "[");
						ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, dashPattern);
						ControlFactory.UnregisterClient(appearanceStream.InternalStream, "] 0 d\n");
					}

					// Every style other than Underline, including Solid, Beveled and Inset,
					// strokes one rectangle inset by half the line width. For example, 100 by 20
					// with width 2 gives "1 1 98 18 re S".
					ControlFactory.EnableClient((Stream)appearanceStream.InternalStream, borderWidth / 2, borderWidth / 2, annotationViewWidth - borderWidth, annotationViewHeight - borderWidth);
					ControlFactory.UnregisterClient(appearanceStream.InternalStream, " re S\n");
				}
			}

			// The stream returned by Filter.Allocate replaces the content, and /Filter declares
			// FlateDecode for it.
			appearanceStream.InternalStream = Filter.Allocate(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

			// /AP is replaced by a new dictionary holding only /N, so any other appearance entries
			// it had are dropped.
			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = appearanceStream;
			UpdateQueue[PdfNames.AP] = appearanceDictionary;

			appearance = new PdfAnnotationAppearance(appearanceStream);
		}

		protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement("link");
			return true;
		}

		protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			base.WriteXFDFAttributes(xtw);

			if (borderImpl != null)
			{
				PdfColor borderColor = borderImpl.Color;
				if (borderColor != null)
				{
					xtw.WriteAttributeString("color", borderColor.ToRgbColor().CleanServer());
				}
				// Numbers are written with the invariant culture and at most six decimals. For
				// example, 1.5 stays "1.5" and 0.1234567 becomes "0.123457".
				xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", borderImpl.Width));

				double[] dashes = borderImpl.DashPattern;
				if (dashes != null)
				{
					StringBuilder builder = new StringBuilder();
					for (int i = 0; i < dashes.Length; i++)
					{
						// Every value, including the last, is followed by ", ", so [3, 2] becomes
						// "3, 2, ". AddConfig splits on commas and spaces and drops empty entries,
						// so the trailing separator is harmless.
						builder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.######}, ", dashes[i]);
					}

					xtw.WriteAttributeString("dashes", builder.ToString());
				}

				// The lower-cased style name, for example "underline", matches the cases that
				// AddConfig accepts.
				xtw.WriteAttributeString("style", borderImpl.Style.ToString().ToLower());
			}

			// The enum name, for example "Invert", matches AddConfig's Highlight cases.
			xtw.WriteAttributeString("Highlight", HighlightStyle.ToString());
		}

		protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
		{
			base.WriteXFDFChildNodes(xtw, pageNumber);

			// Destination and Action are written independently; both appear when both are set,
			// which can happen when the loaded dictionary held both /A and /Dest.
			if (this.Destination != null)
			{
				xtw.WriteStartElement("Dest");
				WriteXFDFDestination(xtw, this.Destination);
				xtw.WriteEndElement();
			}

			if (this.Action != null)
			{
				xtw.WriteStartElement("OnActivation");
				WriteXFDFAction(xtw, this.Action);
				xtw.WriteEndElement();
			}
		}

		/// <summary>
		/// Writes one destination element. A name or string object becomes a Named element. Any
		/// other destination becomes an element named after its zoom mode, with a Page attribute
		/// and the coordinates that mode uses.
		/// </summary>
		private void WriteXFDFDestination(XmlWriter xtw, PdfDestination dest)
		{
			PdfCosObject destObject = dest.RebuildActivity;

			PdfCosName name = destObject as PdfCosName;
			PdfCosString str = destObject as PdfCosString;
			if (name != null)
			{
				xtw.WriteStartElement("Named");
				xtw.WriteAttributeString("Name", name.Value);
				xtw.WriteEndElement();
			}
			else if (str != null)
			{
				xtw.WriteStartElement("Named");
				xtw.WriteAttributeString("Name", str.Value);
				xtw.WriteEndElement();

			}
			else
			{
				// The page number stays 0 when a direct destination has no page.
				int pageNum = 0;
				PdfPageDirectDestination directDestination = null;
				PdfPage memorizedPage = null;

				PdfPageNumberDestination numberDest = dest as PdfPageNumberDestination;
				if (numberDest != null)
				{
					pageNum = numberDest.PageNumber;
				}
				else
				{
					directDestination = dest as PdfPageDirectDestination;

					// For a direct destination, the page's index in its document's Pages becomes
					// the Page attribute. The page is detached while the element is written and
					// reattached afterwards.
					if (directDestination.Page != null)
					{
						memorizedPage = directDestination.Page;
						pageNum = memorizedPage.Document.Pages.IndexOf(memorizedPage);
						directDestination.Page = null;
					}
				}

				PdfPageDestination pageDestination = dest as PdfPageDestination;
				xtw.WriteStartElement(pageDestination.ZoomMode.ToString());
				xtw.WriteAttributeString("Page", pageNum.ToString());

				// Fit and FitB have no case here, so they carry only the Page attribute.
				switch (pageDestination.ZoomMode)
				{
					case PdfDestinationZoomMode.XYZ:
						{
							xtw.WriteAttributeString("Left", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Left));
							xtw.WriteAttributeString("Top", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Top));
							xtw.WriteAttributeString("Zoom", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Zoom));
							break;
						}
					case PdfDestinationZoomMode.FitH:
						{
							xtw.WriteAttributeString("Top", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Top));
							break;
						}
					case PdfDestinationZoomMode.FitV:
						{
							xtw.WriteAttributeString("Left", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Left));
							break;
						}
					case PdfDestinationZoomMode.FitR:
						{
							xtw.WriteAttributeString("Left", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Left));
							xtw.WriteAttributeString("Bottom", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Bottom));
							xtw.WriteAttributeString("Right", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Right));
							xtw.WriteAttributeString("Top", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Top));
							break;
						}
					case PdfDestinationZoomMode.FitBH:
						{
							xtw.WriteAttributeString("Top", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Top));
							break;
						}
					case PdfDestinationZoomMode.FitBV:
						{
							xtw.WriteAttributeString("Left", string.Format(CultureInfo.InvariantCulture, "{0:0.######}", pageDestination.Left));
							break;
						}
				}

				xtw.WriteEndElement();

				if (directDestination != null)
				{
					// The page taken off before writing is put back, and IncreaseAssistant is then
					// set to false on the rebuilt object.
					directDestination.Page = memorizedPage;
					directDestination.RebuildActivity.IncreaseAssistant = false;
				}
			}
		}

		/// <summary>
		/// Wraps exactly one typed child in an Action element, chosen by the /S name of the action
		/// dictionary. Any other /S value writes an empty Action element.
		/// </summary>
		private void WriteXFDFAction(XmlWriter xtw, PdfAction action)
		{
			xtw.WriteStartElement("Action");

			string actionType = action.CosAction.JoinForm("/S", "");
			if (actionType == "/GoTo")
			{
				xtw.WriteStartElement("GoTo");

				// A GoTo action always gets a Dest element, which stays empty when the action has
				// no destination.
				xtw.WriteStartElement("Dest");
				PdfGoToAction goToAction = action as PdfGoToAction;
				if (goToAction.Destination != null)
				{
					WriteXFDFDestination(xtw, goToAction.Destination);
				}
				xtw.WriteEndElement();

				xtw.WriteEndElement();
			}
			else if (actionType == "/GoToR")
			{
				PdfRemoteGoToAction goToRemoteAction = action as PdfRemoteGoToAction;

				xtw.WriteStartElement("GoToR");
				// Written as "yes" or "no", the only two values ReadXFDFAction distinguishes (only
				// "yes" reads back as true).
				xtw.WriteAttributeString("NewWindow", goToRemoteAction.NewWindow == false ? "no" : "yes");

				xtw.WriteStartElement("Dest");
				if (goToRemoteAction.Destination != null)
				{
					WriteXFDFDestination(xtw, goToRemoteAction.Destination);
				}
				xtw.WriteEndElement();

				xtw.WriteStartElement("File");
				xtw.WriteAttributeString("OriginalName", goToRemoteAction.FileName);
				xtw.WriteEndElement();

				xtw.WriteEndElement();
			}
			else if (actionType == "/Launch")
			{
				PdfLaunchAction launchAction = action as PdfLaunchAction;

				xtw.WriteStartElement("Launch");
				xtw.WriteStartElement("File");
				xtw.WriteAttributeString("OriginalName", launchAction.FileName);
				xtw.WriteEndElement();
				xtw.WriteEndElement();
			}
			else if (actionType == "/URI")
			{
				PdfUriAction uriAction = action as PdfUriAction;

				xtw.WriteStartElement("URI");
				xtw.WriteAttributeString("Name", uriAction.URI);
				xtw.WriteEndElement();
			}
			else if (actionType == "/Named")
			{
				PdfNamedAction namedAction = action as PdfNamedAction;

				xtw.WriteStartElement("Named");
				xtw.WriteAttributeString("Name", namedAction.NamedAction.ToString());
				xtw.WriteEndElement();
			}

			xtw.WriteEndElement();
		}

		/// <summary>
		/// Reads a link element's XFDF attributes and children into this annotation, after the base
		/// class has read the common ones.
		/// </summary>
		internal override void AddConfig(XmlNode node, XmlNameCache idxSchemaNames)
		{
			base.AddConfig(node, idxSchemaNames);

			// A new border is always created, even when no border attribute is present. Going
			// through the Border setter writes /BS and rebuilds the appearance before the
			// attributes below are applied to the new border.
			this.Border = new PdfAnnotationBorder();
			string val;

			if (node.Attributes.TryGetValue(idxSchemaNames.GetName("color"), out val))
			{
				this.Border.Color = PdfRgbColor.EnableXmlFile(val);
			}

			string strWidth;
			double width;
			if (node.Attributes.TryGetValue(idxSchemaNames.GetName("width"), out strWidth))
			{
				// When parsing fails, double.TryParse yields 0, so an unreadable width sets the
				// width to 0.
				bool result = double.TryParse(strWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
				this.Border.Width = width;
			}

			string strDashes;
			if (node.Attributes.TryGetValue(idxSchemaNames.GetName("dashes"), out strDashes))
			{
				// "3, 2, " splits into "3" and "2", giving [3, 2]. An entry that does not parse
				// becomes 0.
				string[] dots = strDashes.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

				double[] dashes = new double[dots.Length];
				for (int i = 0; i < dots.Length; i++)
				{
					bool result = double.TryParse(dots[i], NumberStyles.Float, CultureInfo.InvariantCulture, out dashes[i]);
				}

				this.Border.DashPattern = dashes;
			}

			string strStyle;
			node.Attributes.TryGetValue(idxSchemaNames.GetName("style"), out strStyle);
			// A missing or unrecognized style matches no case and leaves the new border's own
			// style.
			switch (strStyle)
			{
				case "solid": this.Border.Style = PdfAnnotationBorderStyle.Solid; break;
				case "dashed": this.Border.Style = PdfAnnotationBorderStyle.Dashed; break;
				case "beveled": this.Border.Style = PdfAnnotationBorderStyle.Beveled; break;
				case "inset": this.Border.Style = PdfAnnotationBorderStyle.Inset; break;
				case "underline": this.Border.Style = PdfAnnotationBorderStyle.Underline; break;
			}

			string strHighlight;
			bool hasHighlightAttribute = node.Attributes.TryGetValue(idxSchemaNames.GetName("Highlight"), out strHighlight);
			// A missing or unrecognized Highlight value leaves /H as it already was.
			switch (strHighlight)
			{
				case "None": this.HighlightStyle = PdfLinkAnnotationHighlightStyle.None; break;
				case "Invert": this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Invert; break;
				case "Outline": this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Outline; break;
				case "Push": this.HighlightStyle = PdfLinkAnnotationHighlightStyle.Push; break;
			}

			// Children are applied in document order. A Dest goes through Destination, which
			// clears /A, while a later OnActivation goes through Action, which clears /Dest.
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				if (node.ChildNodes[i].Name.Value == "Dest")
				{
					// Only the first child of Dest is parsed.
					if (node.ChildNodes[i].ChildNodes.Count > 0)
					{
						PdfCosObject pageList = ReadXFDFDestination(node.ChildNodes[i].ChildNodes[0], idxSchemaNames);
						PdfCosArray destinationArray = pageList as PdfCosArray;
						PdfCosString destinationString = pageList as PdfCosString;
						PdfCosName destinationName = pageList as PdfCosName;
						PdfNamedDestination namedDestination = new PdfNamedDestination();
						// An array can only come from ReadXFDFDestination's page-number branch, so
						// it is wrapped as a page-number destination again.
						if (destinationArray != null)
						{
							this.Destination = new PdfPageNumberDestination(destinationArray);
						}
						else if (destinationString != null)
						{
							namedDestination.ExtractResource = destinationString;
							this.Destination = namedDestination;
						}
						else if (destinationName != null)
						{
							namedDestination.ExtractResource = destinationName;
							this.Destination = namedDestination;
						}
						else
						{
							// An unreadable destination, such as a Named element with an empty
							// name, sets Destination to null, which removes /Dest.
							this.Destination = null;
						}
					}
				}

				if (node.ChildNodes[i].Name.Value == "OnActivation")
				{
					if (node.ChildNodes[i].ChildNodes.Count > 0)
					{
						PdfAction action = ReadXFDFAction(node.ChildNodes[i].ChildNodes[0], idxSchemaNames);
						// A null action, returned for an unknown action element, clears /A through
						// the setter.
						this.Action = action;
					}
				}
			}
		}

		/// <summary>
		/// Turns one XFDF destination element into the object stored under /Dest. A Named element
		/// gives a standard page name or a string. A zoom-mode element gives the object that
		/// RebuildActivity returns for a page-number destination. Any other element name gives
		/// null.
		/// </summary>
		private PdfCosObject ReadXFDFDestination(XmlNode node, XmlNameCache idxSchemaNames)
		{
			PdfCosObject addin = null;

			PdfPageNumberDestination destination = new PdfPageNumberDestination();

			switch (node.Name.Value)
			{
				case "Named":
					{
						string namedDest;
						node.Attributes.TryGetValue(idxSchemaNames.GetName("Name"), out namedDest);

						if (!string.IsNullOrEmpty(namedDest))
						{
							switch (namedDest)
							{
								// Only these four names become PDF name objects; any other text is
								// kept as a string.
								case "FirstPage": addin = PdfNames.FirstPage; break;
								case "LastPage": addin = PdfNames.LastPage; break;
								case "NextPage": addin = PdfNames.NextPage; break;
								case "PrevPage": addin = PdfNames.PrevPage; break;
								default:
									addin = new PdfCosString(namedDest); break;
							}
						}
						break;
					}

				case "Fit":
				case "FitH":
				case "FitV":
				case "XYZ":
				case "FitR":
				case "FitB":
				case "FitBH":
				case "FitBV":
					{
						string str;
						int pageNumber;
						if (node.Attributes.TryGetValue(idxSchemaNames.GetName("Page"), out str))
						{
							// NumberStyles.Float lets int.TryParse accept "3.0" as 3, but a value
							// with nonzero fractional digits such as "3.5" fails and sets the page
							// to 0.
							bool result = int.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out pageNumber);
							destination.PageNumber = pageNumber;
						}

						PdfDestinationZoomMode zoomMode = PdfDestinationZoomMode.XYZ;
						// The match ignores case. If it fails, the destination keeps its own zoom
						// mode, because the XYZ preset is overwritten by TryParse.
						if (Enum.TryParse<PdfDestinationZoomMode>(node.Name.Value, true, out zoomMode))
						{
							destination.ZoomMode = zoomMode;
						}

						string strLeft;
						// Each coordinate is set only when its attribute is present; an unparsable
						// value sets that coordinate to 0.
						if (node.Attributes.TryGetValue(idxSchemaNames.GetName("Left"), out strLeft))
						{
							double left;
							bool result = double.TryParse(strLeft, NumberStyles.Float, CultureInfo.InvariantCulture, out left);
							destination.Left = left;
						}

						string strBottom;
						if (node.Attributes.TryGetValue(idxSchemaNames.GetName("Bottom"), out strBottom))
						{
							double bottom;
							bool result = double.TryParse(strBottom, NumberStyles.Float, CultureInfo.InvariantCulture, out bottom);
							destination.Bottom = bottom;
						}

						string strRight;
						if (node.Attributes.TryGetValue(idxSchemaNames.GetName("Right"), out strRight))
						{
							double right;
							bool result = double.TryParse(strRight, NumberStyles.Float, CultureInfo.InvariantCulture, out right);
							destination.Right = right;
						}

						string strTop;
						if (node.Attributes.TryGetValue(idxSchemaNames.GetName("Top"), out strTop))
						{
							double top;
							bool result = double.TryParse(strTop, NumberStyles.Float, CultureInfo.InvariantCulture, out top);
							destination.Top = top;
						}

						addin = destination.RebuildActivity;
						break;
					}
			}

			return addin;
		}

		/// <summary>
		/// Receives the Action element from inside OnActivation, and its first child selects the
		/// action type. An empty element or an unknown type gives null.
		/// </summary>
		private PdfAction ReadXFDFAction(XmlNode node, XmlNameCache idxSchemaNames)
		{
			PdfAction action = null;

			if (node.ChildNodes.Count > 0)
			{
				XmlNode firstInstance = node.ChildNodes[0];

				switch (firstInstance.Name.Value)
				{
					case "GoTo":
						{
							action = new PdfGoToAction();
							if (firstInstance.ChildNodes.Count > 0)
							{
								// The first child of GoTo is taken as its Dest element without
								// checking its name, and the parsed destination is written
								// directly into the action dictionary's /Dest.
								XmlNode childNode = firstInstance.ChildNodes[0];
								if (childNode.ChildNodes.Count > 0)
								{
									PdfCosObject addin = ReadXFDFDestination(childNode.ChildNodes[0], idxSchemaNames);
									action.CosAction[PdfNames.Dest] = addin;
								}
							}

							break;
						}

					case "GoToR":
						{
							action = new PdfRemoteGoToAction();
							string newWindow;

							firstInstance.Attributes.TryGetValue(idxSchemaNames.GetName("NewWindow"), out newWindow);
							(action as PdfRemoteGoToAction).NewWindow = newWindow == "yes";

							// The Dest and File children of GoToR may appear in any order; a later
							// duplicate overwrites an earlier one.
							for (int i = 0; i < firstInstance.ChildNodes.Count; i++)
							{
								if (firstInstance.ChildNodes[i].Name.Value == "Dest" && firstInstance.ChildNodes[i].ChildNodes.Count > 0)
								{
									PdfCosObject addin = ReadXFDFDestination(firstInstance.ChildNodes[i].ChildNodes[0], idxSchemaNames);
									action.CosAction[PdfNames.Dest] = addin;
								}

								if (firstInstance.ChildNodes[i].Name.Value == "File")
								{
									string str;
									if (firstInstance.ChildNodes[i].Attributes.TryGetValue(idxSchemaNames.GetName("OriginalName"), out str))
									{
										(action as PdfRemoteGoToAction).FileName = str;
									}
								}
							}

							break;
						}

					case "Launch":
						{
							action = new PdfLaunchAction();

							for (int i = 0; i < firstInstance.ChildNodes.Count; i++)
							{
								if (firstInstance.ChildNodes[i].Name.Value == "File")
								{
									string str;
									if (firstInstance.ChildNodes[i].Attributes.TryGetValue(idxSchemaNames.GetName("OriginalName"), out str))
									{
										(action as PdfLaunchAction).FileName = str;
									}
								}
							}

							break;
						}

					case "URI":
						{
							action = new PdfUriAction();

							string uri;
							if (firstInstance.Attributes.TryGetValue(idxSchemaNames.GetName("Name"), out uri))
							{
								(action as PdfUriAction).URI = uri;
							}

							break;
						}

					case "Named":
						{
							action = new PdfNamedAction();

							string strNamed;
							firstInstance.Attributes.TryGetValue(idxSchemaNames.GetName("Name"), out strNamed);

							if (!string.IsNullOrEmpty(strNamed))
							{
								// Print is accepted here as well as the four page names; any other
								// name leaves NamedAction at the value a new PdfNamedAction starts
								// with.
								switch (strNamed)
								{
									case "FirstPage": (action as PdfNamedAction).NamedAction = PdfActionName.FirstPage; break;
									case "LastPage": (action as PdfNamedAction).NamedAction = PdfActionName.LastPage; break;
									case "NextPage": (action as PdfNamedAction).NamedAction = PdfActionName.NextPage; break;
									case "PrevPage": (action as PdfNamedAction).NamedAction = PdfActionName.PrevPage; break;
									case "Print": (action as PdfNamedAction).NamedAction = PdfActionName.Print; break;
								}
							}

							break;
						}
				}
			}

			return action;
		}
	}
}
