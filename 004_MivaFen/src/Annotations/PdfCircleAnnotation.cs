/*
 * Represents an ellipse markup annotation and keeps its appearance stream in step with its
 * properties. Setting the rectangle, the interior color or a non-null border calls
 * PublishPartition. That method rebuilds a compressed form XObject drawing an ellipse inscribed in
 * the rectangle, with optional opacity, dash pattern, stroke and fill, and stores it as the normal
 * appearance. The border object is held in a field and linked back to this annotation, while its
 * dictionary sits under BS. XFDF export writes the colors and border settings as attributes, and
 * import reads them back through the same setters.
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
using MivaFen.Xamarin.Android;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
	public class PdfCircleAnnotation : PdfMarkupAnnotation
	{
		/// <summary>
		/// Border settings for the outline; null means a border width of 0, so no stroke color is
		/// set and nothing is stroked.
		/// </summary>
		private PdfAnnotationBorder timerHeader;
		/// <summary>
		/// Starts with a 1 by 1 rectangle and color components 1 0 0, then builds an appearance at
		/// once so a new annotation has one before any property is set.
		/// </summary>
		public PdfCircleAnnotation()
		{
			GenerateTreeNode[PdfNames.Subtype] = PdfNames.Circle;
			GenerateTreeNode[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
			GenerateTreeNode[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
			annotationType = PdfAnnotationType.Circle;
			PublishPartition(true);
		}

		internal PdfCircleAnnotation(PdfCosDictionary versionCache)
		: base(versionCache)
		{
			annotationType = PdfAnnotationType.Circle;

			// Only an existing BS dictionary produces a Border, linked back through QuoteSolution;
			// the appearance is not rebuilt here.
			PdfCosDictionary attributesCache = versionCache[PdfNames.BS] as PdfCosDictionary;
			if (attributesCache != null)
			{
				timerHeader = new PdfAnnotationBorder(attributesCache);
				timerHeader.QuoteSolution = this;
			}
		}

		public PdfColor InteriorColor
		{
			get
			{
                PdfColor colorResult = null;
				PdfCosArray cosArray = GenerateTreeNode[PdfNames.IC] as PdfCosArray;
				if (cosArray != null)
				{
					double[] values = cosArray.DeleteBuilder();
					// The IC component count picks the model: 1 gray, 3 RGB, 4 CMYK, and any other
					// count yields null. RGB components are scaled to bytes with rounding, e.g.
					// 0.5 gives 255*0.5+0.5 = 128.
					switch (values.Length)
					{
						case 1:
                            colorResult = new PdfGrayColor(values[0]);
							break;
						case 3:
                            colorResult = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
							break;
						case 4:
                            colorResult = new PdfCmykColor(values[0], values[1], values[2], values[3]);
							break;
					}
				}
                return colorResult;
			}
			set
			{
				// Only a change as judged by != rewrites IC and rebuilds the appearance; null
				// clears the entry.
				if (InteriorColor != value)
				{
					if (value != null)
					{
                        // Other color spaces are rejected because the getter can map only 1, 3 or
                        // 4 components back to a color.
                        if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
						{
							throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(626461), FunctionResolver.OpenNode(626488));
						}

                        double[] components = value.RegisterTreeNode;
						GenerateTreeNode[PdfNames.IC] = new PdfCosArray(components);
					}
					else
					{
						GenerateTreeNode[PdfNames.IC] = null;
					}

					PublishPartition(true);
				}
			}
		}

		public PdfAnnotationBorder Border
		{
			get
			{
				return timerHeader;
			}
			set
			{
				timerHeader = value;
				// A non-null border stores its dictionary as BS, links back and rebuilds; null
				// only removes an entry and leaves the current appearance as it was.
				if (timerHeader != null)
				{
					GenerateTreeNode[PdfNames.BS] = timerHeader.OrderMenuItem;
					timerHeader.QuoteSolution = this;
					PublishPartition(true);
				}
				else
				{
					GenerateTreeNode.EnableSymbol(FunctionResolver.OpenNode(23860));
				}
			}
		}

        internal override PdfStandardRectangle NavigateControl
        {
            get
            {
                return base.NavigateControl;
            }

            // The rectangle sets the ellipse size, so any change rebuilds the appearance.
            set
            {
                base.NavigateControl = value;
                PublishPartition(true);
            }
        }

        internal override void PublishPartition(bool versionCache)
		{
            // While the annotation is initializing, no stream is built.
            if (isInitialization)
            {
                return;
            }

			#region init stream

            PdfCosStream appearanceStream = new PdfCosStream();
			appearanceStream[PdfNames.Type] = PdfNames.XObject;
			appearanceStream[PdfNames.Subtype] = PdfNames.Form;
			appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

            PdfCosArray procResources = new PdfCosArray();
			procResources.Add(PdfNames.PDF);

            PdfCosDictionary resources = new PdfCosDictionary();
            resources[PdfNames.ProcSet] = procResources;

			string functionStatements = string.Empty;

			// Only an opacity from 0 up to below 1 adds an ExtGState with both stroke and fill
			// alpha. In that case functionStatements becomes the first content written; otherwise
			// the stream starts with an empty string.
			if (this.Opacity < 1)
			{
				if (this.Opacity >= 0)
				{
                    PdfCosDictionaryContainer extContainer = new PdfCosDictionaryContainer();
					extContainer[PdfNames.Type] = PdfNames.ExtGState;
					extContainer[PdfNames.CA] = new PdfCosNumber(this.Opacity);
					extContainer[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                    PdfCosDictionary extResources = new PdfCosDictionary();
					extResources[FunctionResolver.OpenNode(626569)] = extContainer;

					resources[PdfNames.ExtGState] = extResources;
					functionStatements = FunctionResolver.OpenNode(626586);
				}
			}

			appearanceStream[PdfNames.Resources] = resources;

            PdfStandardRectangle rect = NavigateControl;
			double width = rect.Width;
			double height = rect.Height;

			int rotate = this.Rotation;

            // For quarter turns the box dimensions are swapped, so the BBox describes the content
            // before rotation; e.g. a 100x50 rectangle at 90 gives BBox 0 0 50 100.
            if ((rotate == 90) || (rotate == -90) || (rotate == 270) || (rotate == -270))
			{
				width = rect.Height;
				height = rect.Width;
			}

            double[] bBox = new double[] {0, 0, width, height};

			appearanceStream[PdfNames.BBox] = new PdfCosArray(bBox);

            double[] matrix = ActivityContext.NavigateMenuItem(bBox, rotate);
			appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

			#endregion

			appearanceStream.InternalStream = new PdfBlockStream();
			appearanceStream.InternalStream.OpenNode(functionStatements);

            // bez indexes this array: 2 when a border stroke is set up, plus 1 when an interior
            // color exists. So 0 is neither, 1 fill only, 2 stroke only and 3 both; the chosen
            // entry is joined to the final operator string.
            string[] bezier = new string[] { string.Empty, FunctionResolver.OpenNode(14903), FunctionResolver.OpenNode(82675), FunctionResolver.OpenNode(12252) };
			int bez = 0;
			double borderWidth = 0.0;
            PdfAnnotationBorderStyle lineStyle = PdfAnnotationBorderStyle.Solid;
            double[] lineDashPattern = null;

			if(timerHeader != null)
			{
				borderWidth = timerHeader.Width;
				lineStyle = timerHeader.Style;
				lineDashPattern = timerHeader.DashPattern;
			}

            PdfColor strokingColor = FindSolution();
			// Stroke color is written only when a color exists and the border has width.
			// AttachAspect fills doubleBuffer and returns the component count that FreeDialog
			// writes, with true here and false for the interior.
			if ((strokingColor != null) && (borderWidth > 0))
			{
				int colorLength = strokingColor.AttachAspect(doubleBuffer, 0);
				appearanceStream.InternalStream.FreeDialog(doubleBuffer, 0, colorLength, true);
				bez = 2;
			}

			if (InteriorColor != null)
			{
				int colorLength = InteriorColor.AttachAspect(doubleBuffer, 0);
				appearanceStream.InternalStream.FreeDialog(doubleBuffer, 0, colorLength, false);
				bez += 1;
			}

			if (borderWidth > 0)
			{
				appearanceStream.InternalStream.NavigateMenuItem(borderWidth);
				appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24482));
			}

			// Only Dashed emits a dash pattern; other styles draw a plain outline here. Without an
			// explicit pattern, dash and gap are three border widths each, e.g. width 2 gives [6
			// 6].
			if (lineStyle == PdfAnnotationBorderStyle.Dashed)
			{
				if (lineDashPattern == null)
				{
					lineDashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
				}

				appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(135758));
				appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24517));
				appearanceStream.InternalStream.NavigateMenuItem(lineDashPattern);
				appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(135767));
			}

			// kappa places the control points so each of the four cubic curves approximates a
			// quarter of the ellipse; the float literal limits its precision.
			const double kappa = 0.552299976f;

			double x = width / 2;
			double y = height / 2;

			// Radii are inset by half the border width plus 1 so the stroke stays inside the box.
			// E.g. width 100 and border 2 give center 50 and rx 48, so the path spans 2 to 98 and
			// the stroke 1 to 99.
			double rx = (width - borderWidth) / 2 - 1;
			double ry = (height - borderWidth) / 2 - 1;

			// The path starts at the rightmost point, and the four curves run counterclockwise
			// through top, left and bottom back to it.
			appearanceStream.InternalStream.NavigateMenuItem(x + rx, y);
			appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24651));

			appearanceStream.InternalStream.NavigateMenuItem(x + rx, y + ry * kappa, x + rx *  kappa, y + ry, x, y + ry);
			appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24661));

			appearanceStream.InternalStream.NavigateMenuItem(x - rx * kappa, y + ry, x - rx, y + ry * kappa, x - rx, y);
			appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24661));

			appearanceStream.InternalStream.NavigateMenuItem(x - rx, y - ry * kappa, x - rx * kappa, y - ry, x, y - ry);
			appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24661));

			appearanceStream.InternalStream.NavigateMenuItem(x + rx * kappa, y - ry, x + rx, y - ry * kappa, x + rx, y);
			appearanceStream.InternalStream.OpenNode(FunctionResolver.OpenNode(24661));

			appearanceStream.InternalStream.OpenNode(bezier[bez] + FunctionResolver.OpenNode(24582));

			// The finished content is compressed and marked FlateDecode, then stored as the only
			// normal appearance, replacing any AP dictionary. The appearance field is refreshed to
			// wrap the same stream.
			appearanceStream.InternalStream = Filter.RemoveStream(appearanceStream.InternalStream);
			appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

            PdfCosDictionary apStream = new PdfCosDictionary();
            apStream[PdfNames.N] = appearanceStream;

			GenerateTreeNode[PdfNames.AP] = apStream;
            appearance = new PdfAnnotationAppearance(appearanceStream);
		}

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
		{
			xtw.WriteStartElement(FunctionResolver.OpenNode(83794));
			return true;
		}

        protected override void WriteXFDFAttributes(XmlWriter xtw)
		{
			// Colors are exported in RGB form whatever their model, so gray or CMYK values are
			// converted. Border attributes appear only when a border exists, with the width
			// formatted in invariant culture.
			base.WriteXFDFAttributes(xtw);

			PdfColor cacheCallback = this.InteriorColor;
            if (cacheCallback != null)
			{
				xtw.WriteAttributeString(FunctionResolver.OpenNode(626613), cacheCallback.ToRgbColor().SplitTeltanex());
			}

            if (this.timerHeader != null)
            {
                PdfColor cacheCallback1 = this.timerHeader.Color;
                if (cacheCallback1 != null)
                {
                    xtw.WriteAttributeString(FunctionResolver.OpenNode(626642), cacheCallback1.ToRgbColor().SplitTeltanex());
                }

                xtw.WriteAttributeString(FunctionResolver.OpenNode(74683), string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(626653), this.timerHeader.Width));

                double[] dashPattern = this.timerHeader.DashPattern;

                if (dashPattern != null)
                {
                    StringBuilder value = new StringBuilder();

                    // Each dash value goes through the same invariant format and is appended in
                    // order; import splits on commas and drops empty entries.
                    for (int i = 0; i < dashPattern.Length; i++)
                    {
                        value.AppendFormat(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(626674), dashPattern[i]);
                    }

                    xtw.WriteAttributeString(FunctionResolver.OpenNode(626703), value.ToString());
                }

                xtw.WriteAttributeString(FunctionResolver.OpenNode(487120), this.timerHeader.Style.ToString().ToLowerInvariant());
            }
		}

        internal override void ShowAspect(XmlNode versionCache, XmlNameCache rootContainer)
        {
			base.ShowAspect(versionCache, rootContainer);

            string colorValue;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626613)), out colorValue))
            {
                this.InteriorColor = PdfRgbColor.EditFunction(colorValue);
            }

            // A new Border always replaces the existing one before border attributes are read, so
            // an element without them still ends with a default border; assigning it rebuilds the
            // appearance.
            this.Border = new PdfAnnotationBorder();

            string colorString;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626642)), out colorString))
            {
                this.Border.Color = PdfRgbColor.EditFunction(colorString);
            }

            string borderWidth;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(74683)), out borderWidth))
            {
                double width;
                // A width that fails to parse becomes 0, since TryParse sets its out value to 0 on
                // failure.
                double.TryParse(borderWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.Border.Width = width;
            }

            string dashPattern;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(626703)), out dashPattern))
            {
                // Empty entries are dropped, so "3,,2" gives [3 2]; an entry that fails to parse
                // becomes 0.
                string[] patternValuesString = dashPattern.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                double[] patternValues = new double[patternValuesString.Length];

                for (int i = 0; i < patternValuesString.Length; i++)
                {
                    double.TryParse(patternValuesString[i], NumberStyles.Float,
                                    CultureInfo.InvariantCulture, out patternValues[i]);
                }

                this.Border.DashPattern = patternValues;
            }

            string borderStyle;
            if (versionCache.Attributes.TryGetValue(rootContainer.GetName(FunctionResolver.OpenNode(487120)), out borderStyle))
            {
                // Style names are compared exactly; an unmatched value keeps the new border's
                // default style.
                if (borderStyle == FunctionResolver.OpenNode(626716))
                {
                    this.Border.Style = PdfAnnotationBorderStyle.Solid;
                }
                else if (borderStyle == FunctionResolver.OpenNode(626727))
                {
                    this.Border.Style = PdfAnnotationBorderStyle.Dashed;
                }
                else if (borderStyle == FunctionResolver.OpenNode(626740))
                {
                    this.Border.Style = PdfAnnotationBorderStyle.Beveled;
                }
                else if (borderStyle == FunctionResolver.OpenNode(626755))
                {
                    this.Border.Style = PdfAnnotationBorderStyle.Inset;
                }
                else if (borderStyle == FunctionResolver.OpenNode(626766))
                {
                    this.Border.Style = PdfAnnotationBorderStyle.Underline;
                }
            }
        }
	}
}
