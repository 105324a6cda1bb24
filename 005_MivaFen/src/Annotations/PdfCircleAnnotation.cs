/*
 * Implements an ellipse markup annotation that rebuilds its normal appearance stream whenever its
 * interior color, border or rectangle changes, and once at construction. UpdateAssistant builds a
 * Form XObject with ProcSet resources, plus an ExtGState when opacity is below 1. Its BBox matches
 * the rectangle, with sides swapped for quarter-turn rotations. The content stream sets colors,
 * line width and dash pattern, then draws four Bézier curves and a painting operator. The stream
 * is compressed and stored as the AP N entry and as the appearance object. XFDF attributes for
 * interior color, border color, width, dash pattern and style are written from and read back into
 * these properties.
 */
using System;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
  public class PdfCircleAnnotation : PdfMarkupAnnotation
  {
    /// <summary>
    /// Stays null until a border is assigned or a BS dictionary is found when loading.
    /// </summary>
    private PdfAnnotationBorder _border;

    public PdfCircleAnnotation()
      : base()
    {
      OrderMenu[PdfNames.Subtype] = PdfNames.Circle;
      OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] { 0, 0, 1, 1 });
      // New annotations start with a unit Rect and a C color of 1 0 0, which is red in RGB.
      OrderMenu[PdfNames.C] = new PdfCosArray(new double[] { 1, 0, 0 });
      annotationType = PdfAnnotationType.Circle;
      UpdateAssistant(true);
    }

    internal PdfCircleAnnotation(PdfCosDictionary node)
      : base(node)
    {
      annotationType = PdfAnnotationType.Circle;
      // An existing BS dictionary is wrapped and attached; the new border has no buffered color,
      // so attaching pushes nothing.
      PdfCosDictionary borderDict = node[PdfNames.BS] as PdfCosDictionary;
      if (borderDict != null)
      {
        _border = new PdfAnnotationBorder(borderDict);
        _border.EditAspect = this;
      }
    }

    public PdfColor InteriorColor
    {
      get
      {
        PdfColor resultValue = null;

        PdfCosArray IC = OrderMenu[PdfNames.IC] as PdfCosArray;

        if (IC != null)
        {
          double[] icArray = IC.PublishToolbox();
          // The component count selects the color space. Any other length, including 0 or 2,
          // yields null.
          switch (icArray.Length)
          {
            case 1:
              resultValue = new PdfGrayColor(icArray[0]);
              break;
            case 3:
              // Components in the 0 to 1 range are scaled and rounded, so 0.5 gives 255*0.5+0.5 =
              // 128.
              resultValue = new PdfRgbColor((byte)(255 * icArray[0] + 0.5), (byte)(255 * icArray[1] + 0.5), (byte)(255 * icArray[2] + 0.5));
              break;
            case 4:
              resultValue = new PdfCmykColor(icArray[0], icArray[1], icArray[2], icArray[3]);
              break;
          }
        }

        return resultValue;
      }
      set
      {
        // The array is rewritten and the appearance redrawn only when the != comparison against
        // the freshly built getter value reports a difference.
        if (InteriorColor != value)
        {
          if (value != null)
          {
            // Only the three spaces the getter can rebuild from 1, 3 or 4 components are accepted.
            if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
            {
              throw new ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(626482), SelectionResolver.NavigateProcess(626509));
            }
            double[] cArray = value.ViewTreeNode;
            OrderMenu[PdfNames.IC] = new PdfCosArray(cArray);
          }
          else
          {
            OrderMenu[PdfNames.IC] = null;
          }
          UpdateAssistant(true);
        }

      }

    }

    public PdfAnnotationBorder Border
    {
      get
      {
        return _border;
      }
      set
      {
        _border = value;

        // Assigning a border stores its dictionary under BS and attaches it, so a color set on it
        // earlier moves to this annotation. Null passes a looked-up name to RegisterLine on the
        // annotation dictionary.
        if (_border != null)
        {
          OrderMenu[PdfNames.BS] = _border.ResolveServer;
          _border.EditAspect = this;
          UpdateAssistant(true);
        }
        else
        {
          OrderMenu.RegisterLine(SelectionResolver.NavigateProcess(24513));
          UpdateAssistant(true);
        }
      }

    }

    internal override PdfStandardRectangle InsertOptions
    {
      get
      {
        return base.InsertOptions;
      }
      set
      {
        // The redraw keeps BBox and Matrix matched to the new rectangle size.
        base.InsertOptions = value;
        UpdateAssistant(true);
      }

    }

    internal override void UpdateAssistant(bool refresh)
    {
      if (isInitialization)
      {
        return;
      }
      PdfCosStream canvasStream = new PdfCosStream();

      // Canvas stream settings.
      canvasStream[PdfNames.Type] = PdfNames.XObject;
      canvasStream[PdfNames.Subtype] = PdfNames.Form;
      canvasStream[PdfNames.FormType] = new PdfCosNumber(1);

      // Create xobject's resource dictionary.

      // ProcSet
      PdfCosArray parentProcSet = new PdfCosArray();
      parentProcSet.Add(PdfNames.PDF);
      PdfCosDictionary resourceDict = new PdfCosDictionary();
      resourceDict[PdfNames.ProcSet] = parentProcSet;

      // ExtGState
      string state = SelectionResolver.NavigateProcess(626607);
      // An opacity from 0 up to but not including 1 adds an ExtGState with equal stroke (CA) and
      // fill (ca) alpha. An opacity of 1 adds none.
      if (Opacity < 1 && Opacity >= 0)
      {
        PdfCosDictionaryContainer gStateDict = new PdfCosDictionaryContainer();
        gStateDict[PdfNames.Type] = PdfNames.ExtGState;
        gStateDict[PdfNames.CA] = new PdfCosNumber(Opacity);
        gStateDict[PdfNames.ca] = new PdfCosNumber(Opacity);
        PdfCosDictionary extGStateDict = new PdfCosDictionary();
        extGStateDict[SelectionResolver.NavigateProcess(626590)] = gStateDict;
        resourceDict[PdfNames.ExtGState] = extGStateDict;
        state = SelectionResolver.NavigateProcess(626607);
      }

      canvasStream[PdfNames.Resources] = resourceDict;

      PdfStandardRectangle box = InsertOptions;
      double width = box.Width;
      double height = box.Height;

      int xObjectRotation = Rotation;

      // For a rectangle 200 wide and 100 high at rotation 90, BBox becomes 0 0 100 200.
      if (xObjectRotation == 90 || xObjectRotation == -90 || xObjectRotation == 270 || xObjectRotation == -270)
      {
        width = box.Height;
        height = box.Width;
      }

      double[] bbox = new double[4] { 0, 0, width, height };

      // BBox
      canvasStream[PdfNames.BBox] = new PdfCosArray(bbox);

      // Matrix
      double[] bboxMatrix = FileManager.DisconnectForm(bbox, xObjectRotation);
      canvasStream[PdfNames.Matrix] = new PdfCosArray(bboxMatrix);
      canvasStream.InternalStream = new PdfBlockStream();

      NodeEditor.NavigateProcess(canvasStream.InternalStream, state);

      string[] actions = new string[] { SelectionResolver.NavigateProcess(12662), SelectionResolver.NavigateProcess(14903), SelectionResolver.NavigateProcess(81899), SelectionResolver.NavigateProcess(12252) };

      // Indexes the actions array: 2 is added when the border is stroked and 1 when the interior
      // is filled. That gives 0 for neither, 1 for fill only, 2 for stroke only and 3 for both.
      int action = 0;

      double borderWidth = 0;
      PdfAnnotationBorderStyle borderStyle = PdfAnnotationBorderStyle.Solid;
      double[] borderDashPattern = null;
      if (_border != null)
      {
        borderWidth = _border.Width;
        borderStyle = _border.Style;
        borderDashPattern = _border.DashPattern;
      }

      PdfColor borderColor = DisableConfig();

      // The border color is written only when there is both a color and a positive width.
      if (borderColor != null && borderWidth > 0)
      {
        int id = borderColor.ChangeResource(doubleBuffer, 0);
        NodeEditor.BatchBuildLine(canvasStream.InternalStream, doubleBuffer, 0, id, true);
        action = 2;
      }

      if (InteriorColor != null)
      {
        int id = InteriorColor.ChangeResource(doubleBuffer, 0);
        NodeEditor.BatchBuildLine(canvasStream.InternalStream, doubleBuffer, 0, id, false);
        action = action + 1;
      }

      if (borderWidth > 0)
      {
        NodeEditor.DisconnectForm(canvasStream.InternalStream, new double[] { borderWidth });
        NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25135));
      }

      if (borderStyle == PdfAnnotationBorderStyle.Dashed)
      {
        if (borderDashPattern == null)
        {
          // Without an explicit pattern the dash and gap are each three times the border width, so
          // width 2 gives [6 6].
          borderDashPattern = new double[] { 3 * borderWidth, 3 * borderWidth };
        }

        NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(135758));
        NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25170));
        NodeEditor.DisconnectForm(canvasStream.InternalStream, borderDashPattern);
        NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(135767));

      }

      // ck is about 4(√2−1)/3, the usual control-point factor for approximating a quarter ellipse
      // with one cubic Bézier.
      double ck = 0.552299976348877;

      double mh = width / 2;
      double mv = height / 2;

      // The radii are inset by half the border width plus 1 so the stroke stays inside BBox. With
      // width 100 and border 2, t = (100-2)/2 - 1 = 48, the path spans 2 to 98, and the stroke
      // covers 1 to 99.
      double t = (width - borderWidth) / 2 - 1;
      double v = (height - borderWidth) / 2 - 1;

      // The Bezier curves below are a recommended way to draw ellipse.

      NodeEditor.DisconnectForm(canvasStream.InternalStream, new double[] { mh + t, mv });

      NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25304));
      NodeEditor.DisconnectForm(canvasStream.InternalStream, new double[] { mh + t, mv + v * ck, mh + t * ck, mv + v, mh, mv + v });
      NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25314));

      NodeEditor.DisconnectForm(canvasStream.InternalStream, new double[] { mh - t * ck, mv + v, mh - t, mv + v * ck, mh - t, mv });
      NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25314));

      NodeEditor.DisconnectForm(canvasStream.InternalStream, new double[] { mh - t, mv - v * ck, mh - t * ck, mv - v, mh, mv - v });
      NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25314));

      NodeEditor.DisconnectForm(canvasStream.InternalStream, new double[] { mh + t * ck, mv - v, mh + t, mv - v * ck, mh + t, mv });
      NodeEditor.NavigateProcess(canvasStream.InternalStream, SelectionResolver.NavigateProcess(25314));

      NodeEditor.NavigateProcess(canvasStream.InternalStream, actions[action] + SelectionResolver.NavigateProcess(25235));

      // Change streams.
      canvasStream.InternalStream = Filter.BatchBuildTreeNode(canvasStream.InternalStream);

      canvasStream[PdfNames.Filter] = PdfNames.FlateDecode;

      // AP
      PdfCosDictionary parentNDict = new PdfCosDictionary();
      parentNDict[PdfNames.N] = canvasStream;
      OrderMenu[PdfNames.AP] = parentNDict;

      // The appearance field wraps the same stream that AP N refers to.
      appearance = new PdfAnnotationAppearance(canvasStream);

    }

    protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw)
    {
      xtw.WriteStartElement(SelectionResolver.NavigateProcess(84421));
      return true;
    }

    /// <summary>
    /// Base attributes come first, then the interior color as RGB. All border attributes are
    /// written only when a border exists.
    /// </summary>
    protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw)
    {
      base.WriteXFDFAttributes(xtw);

      PdfColor interiorColor = InteriorColor;

      if (interiorColor != null)
      {
        xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626634), interiorColor.ToRgbColor().FreeAddin());
      }

      if (_border != null)
      {
        PdfColor borderColor = _border.Color;

        if (borderColor != null)
        {
          xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626663), borderColor.ToRgbColor().FreeAddin());
        }

        // Invariant culture keeps the decimal separator independent of the machine's locale.
        xtw.WriteAttributeString(SelectionResolver.NavigateProcess(75042), string.Format(System.Globalization.CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(626674), _border.Width));

        double[] dashPattern = _border.DashPattern;

        if (dashPattern != null)
        {
          StringBuilder sb = new StringBuilder();

          for (int i = 0; i < dashPattern.Length; i++)
          {
            // AddDirectory reads this value back by splitting it on commas and dropping empty
            // pieces.
            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(626695), dashPattern[i]);
          }

          xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626724), sb.ToString());

        }

        // The style is written as the lowercase enum name, and AddDirectory compares it against
        // looked-up names.
        xtw.WriteAttributeString(SelectionResolver.NavigateProcess(487120), _border.Style.ToString().ToLower());

      }

    }

    internal override void AddDirectory(XmlNode node, XmlNameCache memoryCache)
    {
      // Every load replaces Border with a fresh one, even when the node has no border attributes,
      // and each setter below triggers a redraw.
      base.AddDirectory(node, memoryCache);

      string attribute;

      if (node.Attributes.TryGetValue(memoryCache.GetName(SelectionResolver.NavigateProcess(626634)), out attribute))
      {
        InteriorColor = PdfRgbColor.InsertWindow(attribute);
      }

      // The border is attached before its color is set, so the color goes straight to this
      // annotation.
      Border = new PdfAnnotationBorder();

      if (node.Attributes.TryGetValue(memoryCache.GetName(SelectionResolver.NavigateProcess(626663)), out attribute))
      {
        Border.Color = PdfRgbColor.InsertWindow(attribute);
      }

      string borderWidthStr;

      if (node.Attributes.TryGetValue(memoryCache.GetName(SelectionResolver.NavigateProcess(75042)), out borderWidthStr))
      {
        double borderWidth;
        // If parsing fails, the width stays 0, and no border is then drawn.
        double.TryParse(borderWidthStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out borderWidth);

        Border.Width = borderWidth;
      }

      string dashPatternStr;

      if (node.Attributes.TryGetValue(memoryCache.GetName(SelectionResolver.NavigateProcess(626724)), out dashPatternStr))
      {
        string[] ptsArrayF = dashPatternStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        double[] ptsArray = new double[ptsArrayF.Length];
        for (int i = 0; i < ptsArrayF.Length; i++)
        {
          // Any entry that fails to parse becomes 0 in the pattern.
          double.TryParse(ptsArrayF[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out ptsArray[i]);
        }

        Border.DashPattern = ptsArray;

      }

      string bStyle;
      // A missing attribute leaves bStyle null, which matches no name, so the style reads as Solid
      // from the fresh dictionary.
      node.Attributes.TryGetValue(memoryCache.GetName(SelectionResolver.NavigateProcess(487120)), out bStyle);

      if (bStyle == SelectionResolver.NavigateProcess(626737))
      {
        Border.Style = PdfAnnotationBorderStyle.Solid;
      }
      else if (bStyle == SelectionResolver.NavigateProcess(626748))
      {
        Border.Style = PdfAnnotationBorderStyle.Dashed;
      }
      else if (bStyle == SelectionResolver.NavigateProcess(626761))
      {
        Border.Style = PdfAnnotationBorderStyle.Beveled;
      }
      else if (bStyle == SelectionResolver.NavigateProcess(626776))
      {
        Border.Style = PdfAnnotationBorderStyle.Inset;
      }
      else if (bStyle == SelectionResolver.NavigateProcess(626787))
      {
        Border.Style = PdfAnnotationBorderStyle.Underline;
      }

    }

  }

}
