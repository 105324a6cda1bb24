/*
 * Models a circle annotation whose PDF dictionary holds the subtype, rectangle, colors and border
 * style, and redraws its normal appearance stream when the interior color, a non-null border or
 * the rectangle is set. ToggleStream does nothing while the annotation is initializing; otherwise
 * it builds a new form XObject with resources and optional opacity state, a BBox sized from the
 * rectangle and rotation, color, width and dash settings, and an ellipse made of four cubic Bezier
 * arcs. The XFDF writer and reader carry interior color and border settings to and from XML
 * attributes, and the reader assigns them through the same properties.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents a circle annotation.
	/// </summary>
	public class PdfCircleAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Wrapper for the BS dictionary, kept in step with UnregisterOutline by the Border setter
		/// and the loading constructor.
		/// </summary>
		private PdfAnnotationBorder border;

		/// <summary>
		/// Initializes a new instance of <see cref="PdfCircleAnnotation"/>.
		/// </summary>
		public PdfCircleAnnotation()
		{
			// The dictionary entries are filled before ToggleStream runs because the appearance is
			// drawn from them: a default 1-by-1 rectangle and an RGB color array of 1, 0, 0.
			this.UnregisterOutline[PdfNames.Subtype] = PdfNames.Circle;
			this.UnregisterOutline[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			this.UnregisterOutline[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			this.annotationType = PdfAnnotationType.Circle;
			this.ToggleStream(true);
		}

        /// <summary>
        /// Wraps a dictionary that already exists and does not redraw its appearance; a border
        /// wrapper is made only when BS is a dictionary, so otherwise Border stays null.
        /// </summary>
        internal PdfCircleAnnotation(PdfCosDictionary cosAnnotation)
            : base(cosAnnotation)
		{
			this.annotationType = PdfAnnotationType.Circle;
			PdfCosDictionary cosBorderStyle = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
			if (cosBorderStyle != null)
			{
				this.border = new PdfAnnotationBorder(cosBorderStyle);
				this.border.SelectSolution = this;
			}
		}

		/// <summary>
		/// Gets or sets the circle's interior color.
		/// </summary>
		public PdfColor InteriorColor
		{
			get
			{
				PdfColor result = null;
				PdfCosArray cosIc = this.UnregisterOutline[PdfNames.IC] as PdfCosArray;
				if (cosIc != null)
				{
					double[] icComponents = cosIc.ExtractCommand();
					// The component count picks the color type: 1 gray, 3 RGB, 4 CMYK, and any
					// other count gives null. RGB components are scaled to bytes and rounded by
					// adding 0.5 before the cast, so 0.5 becomes 128.
					switch (icComponents.Length)
					{
						case 1:
							result = new PdfGrayColor(icComponents[0]);
							break;
						case 3:
							result = new PdfRgbColor((byte)(255 * icComponents[0] + 0.5), (byte)(255 * icComponents[1] + 0.5), (byte)(255 * icComponents[2] + 0.5));
							break;
						case 4:
							result = new PdfCmykColor(icComponents[0], icComponents[1], icComponents[2], icComponents[3]);
							break;
					}
				}
				return result;
			}
			set
			{
				// Redrawing happens only when the value differs from the color the getter builds.
				if (this.InteriorColor != value)
				{
					if (value != null)
					{
						// Only these three spaces are allowed, matching the 1, 3 and 4 component
						// arrays that the getter can turn back into colors.
						if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
						{
							throw new ArgumentOutOfRangeException(ActivatorEditor.ConnectActivity(645561), ActivatorEditor.ConnectActivity(645588));
						}
						double[] icComponents = value.ChangePlugin;
						this.UnregisterOutline[PdfNames.IC] = new PdfCosArray(icComponents);
					}
					else
					{
						// A null color removes IC, and the next redraw then leaves the interior
						// unfilled.
						this.UnregisterOutline[PdfNames.IC] = null;
					}
					this.ToggleStream(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets circle annotation border.
		/// </summary>
		public PdfAnnotationBorder Border
		{
			get
			{
				return this.border;
			}
			set
			{
				this.border = value;
				if (this.border != null)
				{
                    // The annotation stores the border's own dictionary under BS, and
                    // SelectSolution links the border back to this annotation.
                    this.UnregisterOutline[PdfNames.BS] = this.border.OrderDockingPane;
					this.border.SelectSolution = this;
					this.ToggleStream(true);
				}
				else
				{
                    this.UnregisterOutline.UpdatePane(ActivatorEditor.ConnectActivity(25324)); 
				}
			}
		}

        internal override PdfStandardRectangle DeleteToolbox
		{
			get
			{
				return base.DeleteToolbox;
			}
			set
			{
                // The BBox and ellipse size come from this rectangle, so the appearance must be
                // redrawn after it changes.
                base.DeleteToolbox = value;
				this.ToggleStream(true);
			}
		}

		internal override void ToggleStream(bool shadow)
        {
            // Skipping during initialization lets the dictionary be filled without building a
            // stream for each half-set state.
            if (this.isInitialization) return;

            PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
			//  create resources
			PdfCosArray procSetArray = new PdfCosArray();
			procSetArray.Add(PdfNames.PDF);
			PdfCosDictionary resourcesDictionary = new PdfCosDictionary();
			resourcesDictionary[PdfNames.ProcSet] = procSetArray;
			string extraGstateDeclaration = "";
			// An opacity in [0, 1) adds an ExtGState with both CA and ca, the stroking and
			// non-stroking alpha, and its declaration is written first in the content stream; 1 or
			// more adds nothing.
			if (this.Opacity < 1 && this.Opacity >= 0)
			{
				PdfCosDictionaryContainer opacity = new PdfCosDictionaryContainer();
				opacity[PdfNames.Type] = PdfNames.ExtGState;
				opacity[PdfNames.CA] = new PdfCosNumber(this.Opacity);
				opacity[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                PdfCosDictionary extGstateDictionary = new PdfCosDictionary();
                extGstateDictionary[ActivatorEditor.ConnectActivity(645311)] = opacity;

                resourcesDictionary[PdfNames.ExtGState] = extGstateDictionary;
				extraGstateDeclaration = ActivatorEditor.ConnectActivity(645328);
			}
			appearanceStream[PdfNames.Resources] = resourcesDictionary;
			//  end of creating resources
			PdfStandardRectangle rect = this.DeleteToolbox;
			double width = rect.Width;
			double height = rect.Height;
			int rotation = this.Rotation;
			// For quarter turns the box is drawn with width and height swapped, so a 100 by 50
			// rectangle at 90 degrees gives BBox [0 0 50 100]; the matrix then turns it to fit the
			// rectangle.
			if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270)
			{
				width = rect.Height;
				height = rect.Width;
			}
			double[] bbox = new double[] { 0, 0, width, height };
			appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);

			double[] transformationMatrix = PluginFactory.RegisterClient(bbox, rotation);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(transformationMatrix);

			appearanceStream.InternalStream = new PdfBlockStream();
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, extraGstateDeclaration);

			string[] pdfOperators = new string[] { "", ActivatorEditor.ConnectActivity(14903), ActivatorEditor.ConnectActivity(82919), ActivatorEditor.ConnectActivity(12418) };
			// Counts which painting case applies: 0 with no stroke and no fill, 2 when a stroke
			// color and positive width exist, and one more when there is an interior color, so 1
			// is fill only and 3 is both.
			int pdfOperatorOffset = 0;
			//  write border settings
			double lineWidth = 0;
			PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
			double[] dashPattern = null;
			if (this.border != null)
			{
				lineWidth = this.border.Width;
				borderStyle = this.border.Style;
				dashPattern = this.border.DashPattern;
			}

			PdfColor drawColor = this.RebuildResource();
			// Border color and width are written only when both are present, since a zero-width
			// border paints nothing.
			if (drawColor != null && lineWidth > 0)
			{
				int bytesWritten = drawColor.ConnectMemory(this.doubleBuffer, 0);
				DirectoryInvoker.InsertMethod(appearanceStream.InternalStream, this.doubleBuffer, 0, bytesWritten, true);
				pdfOperatorOffset = 2;
			}

			if (this.InteriorColor != null)
			{
				int bytesWritten = this.InteriorColor.ConnectMemory(this.doubleBuffer, 0);
				DirectoryInvoker.InsertMethod(appearanceStream.InternalStream, this.doubleBuffer, 0, bytesWritten, false);
				pdfOperatorOffset++;
			}

			if (lineWidth > 0)
			{
				DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, new double[] { lineWidth });
				DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(25937));	//  w operator
			}

			if (borderStyle == PdfAnnotationBorderStyle.Dashed)
			{
				if (dashPattern == null)
				{
					// For a dashed border with no pattern, dash and gap are each three line
					// widths, so width 2 gives [6 6].
					dashPattern = new double[] { 3 * lineWidth, 3 * lineWidth }; //  default dash pattern
				}
				DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(168662)); //  open dash array
				DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(25972)); //  space
				DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, dashPattern);
				DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(168671)); //  close dash array
			}
			//  end of writing border settings


			double c = 0.5522999763488770;
			double centerX = width / 2;
			double centerY = height / 2;
			// The radii take off half the line width and one more unit, keeping the stroke inside
			// the BBox. For a 100 by 50 box with width 2: center (50, 25), rx 48, ry 23, so the
			// path starts at (98, 25).
			double rx = (width - lineWidth) / 2 - 1;
			double ry = (height - lineWidth) / 2 - 1;

			//  move to
			DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, new double[] { centerX + rx, centerY });
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(26103));	//  m operator
			//  cubic bezier right-top
			DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, new double[] { centerX + rx, centerY + ry * c, centerX + rx * c, centerY + ry, centerX, centerY + ry });
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(26113));	//  c operator
			//  cubic bezier left-top
			DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, new double[] { centerX - rx * c, centerY + ry, centerX - rx, centerY + ry * c, centerX - rx, centerY });
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(26113));	//  c operator
			//  cubic bezier left-down
			DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, new double[] { centerX - rx, centerY - ry * c, centerX - rx * c, centerY - ry, centerX, centerY - ry });
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(26113));	//  c operator
			//  cubic bezier right-down
			DirectoryInvoker.RegisterClient(appearanceStream.InternalStream, new double[] { centerX + rx * c, centerY - ry, centerX + rx, centerY - ry * c, centerX + rx, centerY });
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, ActivatorEditor.ConnectActivity(26113));	//  c operator

			// The painting operator chosen by pdfOperatorOffset is written with a fixed suffix
			// appended, after the path is complete.
			DirectoryInvoker.ConnectActivity(appearanceStream.InternalStream, pdfOperators[pdfOperatorOffset] + ActivatorEditor.ConnectActivity(23853));

			// The Filter entry declares FlateDecode for the data returned by Filter.FindComponent,
			// so the two must stay in step.
			appearanceStream.InternalStream = Filter.FindComponent(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
            
			// A new AP dictionary with only N replaces any earlier appearance, and the appearance
			// field wraps the same stream object.
			PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
			appearanceDictionary[PdfNames.N] = appearanceStream;
			this.UnregisterOutline[PdfNames.AP] = appearanceDictionary;
			this.appearance = new PdfAnnotationAppearance(appearanceStream);
		}

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(ActivatorEditor.ConnectActivity(84038));	//  circle
			// Returning true reports that a start element was written.
			return true;
		}

        protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			// Base attributes are written first; interior and border colors are always written as
			// RGB, whatever space they were set in.
			base.WriteXFDFAttributes(xtw);

			PdfColor interiorColor = this.InteriorColor;
			if (interiorColor != null)
			{
				xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(645950), interiorColor.ToRgbColor().DisposeSymbol());
			}

			if (this.border != null)
			{
				PdfColor borderColor = this.border.Color;
				if (borderColor != null)
				{
					xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(645686), borderColor.ToRgbColor().DisposeSymbol());
				}

				// Width and each dash element are formatted with the invariant culture, so the
				// decimal separator does not depend on the machine's locale.
				xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(78178), string.Format(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(645697), this.border.Width));

				double[] dashPattern = this.border.DashPattern;
				if (dashPattern != null)
				{
					StringBuilder sb = new StringBuilder();
					for (int i = 0; i < dashPattern.Length; i++)
					{
						sb.AppendFormat(CultureInfo.InvariantCulture, ActivatorEditor.ConnectActivity(648213), dashPattern[i]);
					}
					xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(648242), sb.ToString());
				}

				// The style is written as its lowercase enum name.
				xtw.WriteAttributeString(ActivatorEditor.ConnectActivity(520256), this.border.Style.ToString().ToLower());
			}
		}

		internal override void ShowSelection(MivaFen.Core.Xml.XmlNode xmlNode, XmlNameCache nameCache)
		{
			base.ShowSelection(xmlNode, nameCache);

			string interiorColor;
			if (xmlNode.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(645950)), out interiorColor))
			{
				this.InteriorColor = PdfRgbColor.RemoveAssistant(interiorColor);
			}

			// A new default border is always assigned, replacing any BS entry even when the XML
			// has no border attributes.
			this.Border = new PdfAnnotationBorder();

			string borderColor;
			if (xmlNode.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(645686)), out borderColor))
			{
				this.Border.Color = PdfRgbColor.RemoveAssistant(borderColor);
			}

			string borderWidth;
			if (xmlNode.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(78178)), out borderWidth))
			{
				double parsedWidth;
				// When parsing fails TryParse yields 0, so an unreadable width becomes a zero
				// width.
				double.TryParse(borderWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedWidth);
				this.Border.Width = parsedWidth;
			}

			string dashPattern;
			if (xmlNode.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(648242)), out dashPattern))
			{
				// Empty entries between commas are dropped, and an entry that cannot be parsed
				// becomes 0.
				string[] dashElements = dashPattern.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				double[] parsedPattern = new double[dashElements.Length];
				for (int i = 0; i < dashElements.Length; i++)
				{
					double.TryParse(dashElements[i], NumberStyles.Float, CultureInfo.InvariantCulture, out parsedPattern[i]);
				}
				this.Border.DashPattern = parsedPattern;
			}

			string style;
			// A missing style leaves style null, and then, like an unknown value, matches no
			// branch, so the new border keeps its default style.
			xmlNode.Attributes.TryGetValue(nameCache.GetName(ActivatorEditor.ConnectActivity(520256)), out style);
			if (style == ActivatorEditor.ConnectActivity(648255))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Solid;
			}
			else if (style == ActivatorEditor.ConnectActivity(648266))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Dashed;
			}
			else if (style == ActivatorEditor.ConnectActivity(648279))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Beveled;
			}
			else if (style == ActivatorEditor.ConnectActivity(648294))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Inset;
			}
			else if (style == ActivatorEditor.ConnectActivity(648305))
			{
				this.Border.Style = PdfAnnotationBorderStyle.Underline;
			}
		}
    }
}
