/*
 * Keeps a PDF ink annotation's /InkList, which holds freehand paths as flat arrays of x,y numbers,
 * in step with its /Rect bounding box, its /BS border and a generated /AP appearance stream, and
 * reads and writes the same data as XFDF. Points set through the Points property are kept in
 * pendingPoints; they are turned into /InkList entries only once a page is known, either at once
 * or from OnPageUpdated. BuildInkList then recomputes /Rect and calls UpdateAssistant, which
 * redraws the appearance from /InkList, the border's colour, width and dash style, Opacity and
 * Rotation. Changing the border, moving the rectangle and loading XFDF all end up in these same
 * dictionary entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations {
  /// <summary>
  /// Represents PDF ink annotation.
  /// </summary>
  public class PdfInkAnnotation : PdfMarkupAnnotation {
    /// <summary>
    /// Last array given to the Points setter; it is kept after use, so each later OnPageUpdated
    /// rebuilds /InkList from it again.
    /// </summary>
    private PdfPoint[][] pendingPoints;
    /// <summary>
    /// Holds the stroke colour, width and dash style that UpdateAssistant uses for drawing and that
    /// the XFDF code writes and reads.
    /// </summary>
    private PdfAnnotationBorder inkBorder;

    /// <summary>
    /// Initializes a new instance of the <see cref="PdfInkAnnotation"/> class.
    /// </summary>
    public PdfInkAnnotation() {
      // A new annotation starts with an empty /InkList, a placeholder 1x1 /Rect and /C [1 0 0],
      // which is red in DeviceRGB; BuildInkList replaces /Rect once points are set.
      OrderMenu[PdfNames.Subtype] = PdfNames.Ink;
      OrderMenu[PdfNames.InkList] = new PdfCosArray();
      OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] {0, 0, 1, 1});
      OrderMenu[PdfNames.C] = new PdfCosArray(new double[] {1, 0, 0});
      annotationType = PdfAnnotationType.Ink;
      inkBorder = new PdfAnnotationBorder();
      // Links the border back to this annotation.
      inkBorder.EditAspect = this;
    }

    /// <summary>
    /// Used for an annotation loaded from an existing dictionary, so /InkList and /Rect keep their
    /// stored values.
    /// </summary>
    internal PdfInkAnnotation(PdfCosDictionary dictionary)
      : base(dictionary) {
      annotationType = PdfAnnotationType.Ink;
      PdfCosDictionary borderStyle = dictionary[PdfNames.BS] as PdfCosDictionary;
      // A border object is made from /BS when present; otherwise a default border is used.
      inkBorder = borderStyle != null ? new PdfAnnotationBorder(borderStyle) : new PdfAnnotationBorder();
      inkBorder.EditAspect = this;
    }

    /// <summary>
    /// Gets or sets ink annotation array of points.
    /// </summary>
    public PdfPoint[][] Points {
      // Returns null when /InkList is missing or empty. Entries that are not arrays stay null in
      // the result, and an odd trailing number in a path is dropped.
      get {
        PdfPoint[][] points = null;
        PdfCosArray inkList = OrderMenu[PdfNames.InkList] as PdfCosArray;
        if (inkList != null) {
          if (inkList.Length > 0) {
            points = new PdfPoint[inkList.Length][];
            for (int i = 0; i < points.Length; i++) {
              PdfCosArray path = inkList[i] as PdfCosArray;
              if (path != null) {
                // Each point takes two numbers, so a path of 5 numbers gives 2 points.
                points[i] = new PdfPoint[path.Length / 2];
                for (int j = 0; j < points[i].Length; j++) {
                  double x = path.GetElementAsNumber(2 * j);
                  double y = path.GetElementAsNumber((2 * j) + 1);
                  // With a page, each stored number pair is passed through
                  // FormProvider.BatchBuildLine; without one, the raw numbers are returned.
                  if (Page != null) {
                    points[i][j] = FormProvider.BatchBuildLine(new PdfPoint(x, y), Page);
                  } else {
                    points[i][j] = new PdfPoint(x, y);
                  }
                }
              }
            }
          }
        }

        return points;
      }

      set {
        // Remembered first, so points set before the annotation has a page are applied later by
        // OnPageUpdated.
        pendingPoints = value;
        if (value == null) {
          OrderMenu[PdfNames.InkList] = null;
        } else {
          // The page field is checked here, while the getter uses the Page property; with no page,
          // /InkList stays unchanged until OnPageUpdated.
          if (page != null) {
            if (pendingPoints != null) {
              BuildInkList(pendingPoints);
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets ink annotation border.
    /// </summary>
    public PdfAnnotationBorder Ink {
      get {
        return inkBorder;
      }

      set {
        inkBorder = value;
        if (inkBorder != null) {
          // /BS is set from the new border, and the appearance is regenerated so the new stroke
          // shows at once.
          OrderMenu[PdfNames.BS] = inkBorder.ResolveServer;
          inkBorder.EditAspect = this;
          UpdateAssistant(true);
        } else {
          // With no border object, RegisterLine is called on the dictionary with a name taken from
          // SelectionResolver, instead of writing /BS.
          OrderMenu.RegisterLine(SelectionResolver.NavigateProcess(24513));
        }
      }
    }

    /// <summary>
    /// Gets or sets annotation visual rectangle.
    /// </summary>
    public override PdfVisualRectangle VisualRectangle {
      get {
        return base.VisualRectangle;
      }

      set {
        if (value == null) {
          // A null rectangle is rejected before any offset is computed.
          throw new ArgumentNullException(SelectionResolver.NavigateProcess(625677));
        }

        // The move is the change in the Left and Top edges. For example, an old Left of 100 and a
        // new Left of 150 shift every point 50 units in x.
        double offsetX = value.Left - base.VisualRectangle.Left;
        double offsetY = value.Top - base.VisualRectangle.Top;
        // Points returns null when /InkList is missing or empty; then only the rectangle is moved.
        PdfPoint[][] points = Points;
        if (points == null) {
          base.VisualRectangle = value;
          return;
        }

        for (int i = 0; i < points.Length; i++) {
          for (int j = 0; j < points[i].Length; j++) {
            points[i][j].X = points[i][j].X + offsetX;
            points[i][j].Y = points[i][j].Y + offsetY;
          }
        }

        // Assigning the shifted points runs BuildInkList when a page exists, so /Rect becomes the
        // moved points' bounding box plus a 25-unit margin rather than the value passed in.
        Points = points;
      }
    }

    /// <summary>
    /// This method called every time when annotation added to the page or page updated. For internal use only.
    /// </summary>
    /// <param name="page">Page.</param>
    protected override void OnPageUpdated(PdfPage page) {
      // Applies points that were set before a page was available, now that the page can be used
      // for the conversion.
      if (pendingPoints != null) {
        BuildInkList(pendingPoints);
      }
    }

    private void BuildInkList(PdfPoint[][] points) {
      // Sentinel extremes, so the first accepted point sets all four bounds. The variable top ends
      // up holding the smallest y and bottom the largest.
      double left = 999999;
      double top = 999999;
      double right = -999999;
      double bottom = -999999;
      bool pointsAdded = false;
      PdfCosArray inkList = new PdfCosArray();
      // The old /InkList is replaced before the loop, so an input with no usable points leaves an
      // empty list.
      OrderMenu[PdfNames.InkList] = inkList;

      for (int i = 0; i < points.Length; i++) {
        if (points[i] != null) {
          if (points[i].Length != 0) {
            PdfCosArray path = new PdfCosArray();
            for (int j = 0; j < points[i].Length; j++) {
              if (points[i][j] != null) {
                // Each point goes through FormProvider.NavigateProcess with the page before it is
                // stored and before it counts toward the bounds.
                PdfPoint pagePoint = FormProvider.NavigateProcess(points[i][j], page);
                path.Add(new PdfCosNumber(pagePoint.X));
                path.Add(new PdfCosNumber(pagePoint.Y));
                if (pagePoint.X < left) {
                  left = pagePoint.X;
                }

                if (pagePoint.X > right) {
                  right = pagePoint.X;
                }

                if (pagePoint.Y < top) {
                  top = pagePoint.Y;
                }

                if (pagePoint.Y > bottom) {
                  bottom = pagePoint.Y;
                }

                pointsAdded = true;
              }
            }

            // A path whose points are all null is still added, as an empty array; null or empty
            // paths are skipped.
            inkList.Add(path);
          }
        }
      }

      if (pointsAdded) {
        // The bounds are padded by 25 on every side. For example, points (10,20) and (40,80) give
        // /Rect [-15 -5 65 105]. With no points, the old /Rect is kept.
        OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] {left - 25, top - 25, right + 25, bottom + 25});
      }
      // Redraws the appearance against the new /InkList and /Rect.
      UpdateAssistant(true);
    }

    /// <summary>
    /// Computes the bounding box of the stored /InkList without any page conversion, then may grow
    /// /Rect to fit it.
    /// </summary>
    internal void DisposeImage() {
      double left = 999999;
      double top = 999999;
      double right = -999999;
      double bottom = -999999;
      double px, py;
      bool pointsFound = false;
      PdfCosArray inkList = OrderMenu[PdfNames.InkList] as PdfCosArray;
      if (inkList != null) {
        if (inkList.Length > 0) {
          for (int i = 0; i < inkList.Length; i++) {
            PdfCosArray path = inkList[i] as PdfCosArray;
            if (path != null) {
              int pointCount = path.Length / 2;
              for (int j = 0; j < pointCount; j++) {
                px = path.GetElementAsNumber(2 * j);
                py = path.GetElementAsNumber((2 * j) + 1);
                if (px < left) {
                  left = px;
                }

                if (px > right) {
                  right = px;
                }

                if (py < top) {
                  top = py;
                }

                if (py > bottom) {
                  bottom = py;
                }

                pointsFound = true;
              }
            }
          }
        }
      }

      // /Rect is changed only when the annotation has no /AP entry.
      if (cosAnnotation[PdfNames.AP] == null) {
        PdfStandardRectangle rect = InsertOptions;
        // /Rect is replaced with the padded bounding box only when a corner of that box lies
        // outside the current rectangle. A box that already fits leaves /Rect as it is.
        if (pointsFound && (!rect.IsPointInRectangle(left, top) || !rect.IsPointInRectangle(right, bottom))) {
          OrderMenu[PdfNames.Rect] = new PdfCosArray(new double[] {left - 25, top - 25, right + 25, bottom + 25});
        }
      }
    }

    internal override void UpdateAssistant(bool forceUpdate) {
      // No appearance is built while isInitialization is set.
      if (isInitialization) {
        return;
      }

      PdfCosStream appearanceStream = new PdfCosStream();
      appearanceStream[PdfNames.Type] = PdfNames.XObject;
      appearanceStream[PdfNames.Subtype] = PdfNames.Form;
      appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);
      PdfCosArray procSet = new PdfCosArray();
      procSet.Add(PdfNames.PDF);
      PdfCosDictionary resourceDict = new PdfCosDictionary();
      resourceDict[PdfNames.ProcSet] = procSet;
      string objName = string.Empty;
      // An ExtGState with stroke and fill alpha (/CA and /ca) is added only for an opacity in [0,
      // 1). Otherwise objName stays empty and no graphics-state resource is added.
      if (Opacity < 1) {
        if (Opacity >= 0) {
          PdfCosDictionaryContainer graphicsState = new PdfCosDictionaryContainer();
          graphicsState[PdfNames.Type] = PdfNames.ExtGState;
          graphicsState[PdfNames.CA] = new PdfCosNumber(Opacity);
          graphicsState[PdfNames.ca] = new PdfCosNumber(Opacity);
          PdfCosDictionary graphicsStates = new PdfCosDictionary();
          graphicsStates[SelectionResolver.NavigateProcess(626590)] = graphicsState;
          resourceDict[PdfNames.ExtGState] = graphicsStates;
          objName = SelectionResolver.NavigateProcess(634974);
        }
      }

      appearanceStream[PdfNames.Resources] = resourceDict;
      appearanceStream.InternalStream = new PdfBlockStream();
      // objName is written into the content stream before any drawing, even when it is empty.
      NodeEditor.NavigateProcess(appearanceStream.InternalStream, objName);
      PdfStandardRectangle rect = InsertOptions;
      double visualWidth = rect.Width;
      double visualHeight = rect.Height;
      int deg = Rotation;
      // For quarter turns the box's width and height swap. For example, a 200x100 rectangle turned
      // 90 degrees gets a BBox of 100x200, so xFactor is 2 and yFactor is 0.5, written as [0.5 0 0
      // 2].
      if (deg == 90 || deg == -90 || deg == 270 || deg == -270) {
        visualWidth = rect.Height;
        visualHeight = rect.Width;
        double xFactor, yFactor;
        xFactor = rect.Width / visualWidth;
        yFactor = rect.Height / visualHeight;
        NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] {yFactor, 0, 0, xFactor});
        NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(626806));
      }

      double[] bbox = new double[] {0, 0, visualWidth, visualHeight};
      appearanceStream[PdfNames.BBox] = new PdfCosArray(bbox);
      // The /Matrix comes from FileManager.DisconnectForm using the BBox and the rotation angle.
      double[] matrix = FileManager.DisconnectForm(bbox, deg);
      appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);
      double lineWidth = inkBorder.Width;
      // Paths are drawn only when the border has a colour and a positive width. Otherwise the
      // appearance holds only its setup and draws no ink.
      if (inkBorder.Color != null && lineWidth > 0) {
        // ChangeResource fills doubleBuffer with the colour components and returns how many there
        // are, so only that many are written.
        int colorLength = inkBorder.Color.ChangeResource(doubleBuffer, 0);
        NodeEditor.BatchBuildLine(appearanceStream.InternalStream, doubleBuffer, 0, colorLength, true);
        NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] {lineWidth});
        NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25135));
        NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(634999));
        if (inkBorder.Style == PdfAnnotationBorderStyle.Dashed) {
          double[] dashPattern = inkBorder.DashPattern;
          if (dashPattern == null) {
            // A dashed border without its own pattern uses equal dash and gap lengths of three
            // line widths, so a width of 2 gives [6 6].
            dashPattern = new double[] {3 * lineWidth, 3 * lineWidth};
          }

          NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25170));
          NodeEditor.DisconnectForm(appearanceStream.InternalStream, dashPattern);
          NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(135767));
        }

        PdfCosArray inkList = OrderMenu[PdfNames.InkList] as PdfCosArray;
        if (inkList != null) {
          for (int i = 0; i < inkList.Length; i++) {
            PdfCosArray inkPoints = inkList[i] as PdfCosArray;
            if (inkPoints != null) {
              if (inkPoints.Length > 0) {
                double[] coords = inkPoints.PublishToolbox();
                if (coords.Length > 1) {
                  // Coordinates are made relative to the rectangle's lower-left corner, because
                  // the form's BBox starts at 0,0.
                  double startX = coords[0] - rect.LLX;
                  double startY = coords[1] - rect.LLY;
                  NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] {startX, startY});
                  NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25304));
                }

                // After the first pair, each following x,y pair is written with its own operator.
                for (int j = 2; j < coords.Length; j += 2) {
                  double lineX = coords[j] - rect.LLX;
                  double lineY = coords[j + 1] - rect.LLY;
                  NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] {lineX, lineY});
                  NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25309));
                }

                // A closing operator is written only when the path has at least two points (four
                // numbers), so a single-point path writes no closing operator.
                if (coords.Length > 3) {
                  NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25256));
                }
              }
            }
          }
        }
      }

      // The content is compressed and marked /FlateDecode. /AP /N and the cached appearance are
      // then replaced as a whole on every call.
      appearanceStream.InternalStream = Filter.BatchBuildTreeNode(appearanceStream.InternalStream);
      appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;
      PdfCosDictionary appearanceDict = new PdfCosDictionary();
      appearanceDict[PdfNames.N] = appearanceStream;
      OrderMenu[PdfNames.AP] = appearanceDict;
      appearance = new PdfAnnotationAppearance(appearanceStream);
    }

    /// <summary>
    /// Returning true indicates that a start element was written for this annotation.
    /// </summary>
    protected override bool WriteXFDFStartElement(XmlWriter xtw) {
      xtw.WriteStartElement(SelectionResolver.NavigateProcess(626333));
      return true;
    }

    protected override void WriteXFDFAttributes(XmlWriter xtw) {
      base.WriteXFDFAttributes(xtw);
      PdfColor color = inkBorder.Color;
      if (color != null) {
        xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626663), color.ToRgbColor().FreeAddin());
      }

      // The width is formatted with the invariant culture, so the decimal separator does not
      // depend on the machine's locale.
      xtw.WriteAttributeString(SelectionResolver.NavigateProcess(75042), string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(626674), inkBorder.Width));
    }

    protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber) {
      base.WriteXFDFChildNodes(xtw, pageNumber);
      PdfCosArray inkList = OrderMenu[PdfNames.InkList] as PdfCosArray;
      if (inkList != null) {
        if (inkList.Length > 0) {
          // The ink-list element is written only when /InkList holds at least one entry. Each
          // array entry becomes one child element whose text is the formatted coordinate pairs.
          xtw.WriteStartElement(SelectionResolver.NavigateProcess(635016));
          for (int i = 0; i < inkList.Length; i++) {
            PdfCosArray path = inkList[i] as PdfCosArray;
            if (path != null) {
              double[] doubles = path.PublishToolbox();
              xtw.WriteStartElement(SelectionResolver.NavigateProcess(635031));
              for (int j = 0; j < doubles.Length / 2; j++) {
                // The coordinates are written as stored in /InkList, with no page conversion.
                xtw.WriteString(string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(635046), doubles[2 * j], doubles[(2 * j) + 1]));
              }

              xtw.WriteEndElement();
            }
          }

          xtw.WriteEndElement();
        }
      }
    }

    internal override void AddDirectory(XmlNode node, XmlNameCache nameCache) {
      base.AddDirectory(node, nameCache);
      string colorInfo;
      // The colour is read only when the attribute is present; otherwise the border keeps its
      // current colour.
      if (node.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(626663)), out colorInfo)) {
        inkBorder.Color = PdfRgbColor.InsertWindow(colorInfo);
      }

      string strWidth;
      if (node.Attributes.TryGetValue(nameCache.GetName(SelectionResolver.NavigateProcess(75042)), out strWidth)) {
        double width;
        bool parsed = double.TryParse(strWidth, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
        // The width is assigned even when parsing fails, and then TryParse has set it to 0.
        inkBorder.Width = width;
      }

      // The XFDF numbers go straight into /InkList, without page conversion and without
      // recomputing /Rect or pendingPoints.
      XmlNode inkListNode = node.SelectSingleNode(new string[] { SelectionResolver.NavigateProcess(635016) });
      if (inkListNode != null) {
        PdfCosArray inkList = new PdfCosArray();
        OrderMenu[PdfNames.InkList] = inkList;
        List<XmlNode> gestures = inkListNode.ChildNodes;
        for (int i = 0; i < gestures.Count; i++) {
          // Points are separated by ';' and coordinates by ','. Empty pieces are dropped, and a
          // missing or unparsable coordinate becomes 0. For example, "1,2;3" gives [1 2 3 0].
          string[] pointStrings = gestures[i].Content.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
          PdfCosArray ink = new PdfCosArray();
          for (int j = 0; j < pointStrings.Length; j++) {
            string[] coords = pointStrings[j].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            double px = 0;
            double py = 0;
            if (coords.Length > 0) {
              double.TryParse(coords[0], NumberStyles.Float, CultureInfo.InvariantCulture, out px);
            }

            if (coords.Length > 1) {
              double.TryParse(coords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out py);
            }

            ink.Add(new PdfCosNumber(px));
            ink.Add(new PdfCosNumber(py));
          }

          inkList.Add(ink);
        }
      }
    }
  }
}
