/*
 * Converts SVG-style XML nodes into PDF drawing objects. It resolves url(#id) references by
 * walking up the ancestors and their defs children, and reads inherited presentation values
 * through PrintToolbar's attribute, inline style and CSS lookup. It parses lengths, colors,
 * transforms and dash lists, and builds pens, brushes, gradient shadings and images with optional
 * soft masks. OpenAddin ties these together for one shape. It goes through LoadDomain, which
 * resolves the gradient with EnableNetwork and dispatches to the axial or radial builder, and both
 * builders share JoinReference for the stop colors. All members are static with no shared state,
 * but several lookups write attributes onto the definition nodes they find.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using System.IO;
using MivaFen.PdfFunctions;
using System.Windows;

namespace MivaFen.Wpf
{
  /// <summary>
  /// Stateless holder of static helpers; calls can run in any order, but reference lookups change
  /// the found nodes, and later calls see those changes.
  /// </summary>
  internal class ControlStream
  {
    /// <summary>
    /// Finds the element that proj's id attribute points to, given as url(#name), #name or a bare
    /// name. Only the children of defs elements belonging to proj's ancestors are searched, nearest
    /// ancestor first, matching on the candidate's own id attribute. It returns null if proj lacks
    /// the attribute or nothing matches. The attribute is read from proj itself, with no
    /// inheritance, and the found node is changed as shown at the end.
    /// </summary>
    internal static XmlNode QuoteSymbol(XmlNode proj, XmlName id)
    {
      XmlNode node = null;
      XmlName xname = new XmlName("id");
      string search_by = null;
      if (proj.Attributes.TryGetValue(id, out search_by))
      {
        // Strips the wrapper by position: "url(#a)" loses its first four characters and its last
        // one, giving "#a". So the closing parenthesis must be the final character.
        if (search_by.StartsWith("url("))
          search_by = search_by.Substring(4, search_by.Length - 5);
        // "#a" becomes "a", the form compared against id attributes; a bare "a" passes through
        // unchanged.
        if (search_by.StartsWith("#"))
          search_by = search_by.Substring(1);
        // The search begins at the parent, so proj's own children are never candidates.
        XmlNode parent = proj.ParentNode;
        while (parent != null)
        {
          for (int i = 0; i < parent.ChildNodes.Count; i++)
          {
            if (parent.ChildNodes[i].Name.Value == "defs")
            {
              XmlNode defs = parent.ChildNodes[i];
              for (int j = 0; j < defs.ChildNodes.Count; j++)
              {
                string value = null;
                if (defs.ChildNodes[j].Attributes.TryGetValue(xname, out value))
                  if (value == search_by)
                  {
                    node = defs.ChildNodes[j];
                    // This break ends only the scan of this defs element. The remaining children
                    // of the same ancestor are still checked, so a match in a later defs element
                    // of that ancestor replaces this one.
                    break;
                  }
              }
            }
          }
          // The climb stops at the first ancestor level that produced a match, so a nearer
          // definition shadows one with the same id higher up.
          if (node != null)
            break;
          parent = parent.ParentNode;
        }
      }

      // The referencing node's mask and clip-path are written onto the definition node itself, so
      // every later use of that definition sees them too.
      XmlName _xmlname2 = new XmlName("mask");
      if (node != null && proj.Attributes.ContainsKey(_xmlname2))
        node.Attributes[_xmlname2] = proj.Attributes[_xmlname2];

      XmlName _xmlname3 = new XmlName("clip-path");
      if (node != null && proj.Attributes.ContainsKey(_xmlname3))
        node.Attributes[_xmlname3] = proj.Attributes[_xmlname3];

      return node;
    }

    /// <summary>
    /// Resolves a reference like QuoteSymbol, with two differences. The value comes from
    /// PrintToolbar, so it can be inherited from ancestors or set through style and CSS. Candidates
    /// must also be named givenArray, either as direct children of an ancestor or inside its defs.
    /// For example, CloneMenu(node, mask, "mask") returns the mask element whose id is m when the
    /// inherited mask value is url(#m). It copies no attributes and returns null when nothing
    /// matches.
    /// </summary>
    internal static XmlNode CloneMenu(XmlNode proj, XmlName id, string givenArray)
    {
      XmlNode node = null;
      XmlName xname = new XmlName("id");
      string search_by = ControlStream.PrintToolbar(proj, id);
      if (!string.IsNullOrEmpty(search_by))
      {
        if (search_by.StartsWith("url("))
          search_by = search_by.Substring(4, search_by.Length - 5);
        if (search_by.StartsWith("#"))
          search_by = search_by.Substring(1);
        XmlNode parent = proj.ParentNode;
        while (parent != null)
        {
          for (int i = 0; i < parent.ChildNodes.Count; i++)
          {
            // A candidate without an id leaves value null. Since search_by is non-empty here, such
            // a candidate never matches.
            if (parent.ChildNodes[i].Name.Value == givenArray)
            {
              string value = null;
              parent.ChildNodes[i].Attributes.TryGetValue(xname, out value);
              if (value == search_by)
              {
                node = parent.ChildNodes[i];
                // This break ends the scan of this ancestor's children, so a direct child found
                // here wins over any defs entry that comes later.
                break;
              }
            }

            if (parent.ChildNodes[i].Name.Value == "defs")
            {
              XmlNode defs = parent.ChildNodes[i];
              for (int j = 0; j < defs.ChildNodes.Count; j++)
              {
                string value = null;
                defs.ChildNodes[j].Attributes.TryGetValue(xname, out value);
                if (defs.ChildNodes[j].Name.Value == givenArray)
                {
                  if (value == search_by)
                  {
                    node = defs.ChildNodes[j];
                    // Only the defs scan ends here. A later child of the same ancestor can still
                    // replace this match.
                    break;
                  }
                }
              }
            }
          }
          if (node != null)
            break;
          parent = parent.ParentNode;
        }
      }

      return node;
    }

    /// <summary>
    /// Same search restricted to clipPath elements. The reference is read directly from proj's
    /// attribute, with no inheritance, and candidates must carry an id attribute. It returns the
    /// clip path node unchanged, or null.
    /// </summary>
    internal static XmlNode BatchBuild(XmlNode proj, XmlName id)
    {
      XmlNode node = null;
      XmlName xname = new XmlName("id");
      string search_by = null;
      if (proj.Attributes.TryGetValue(id, out search_by))
      {
        if (search_by.StartsWith("url("))
          search_by = search_by.Substring(4, search_by.Length - 5);
        if (search_by.StartsWith("#"))
          search_by = search_by.Substring(1);
        XmlNode parent = proj.ParentNode;
        while (parent != null)
        {
          for (int i = 0; i < parent.ChildNodes.Count; i++)
          {
            if (parent.ChildNodes[i].Name.Value == "clipPath")
            {
              string value = null;
              if (parent.ChildNodes[i].Attributes.TryGetValue(xname, out value) && value == search_by)
              {
                node = parent.ChildNodes[i];
                break;
              }
            }

            if (parent.ChildNodes[i].Name.Value == "defs")
            {
              XmlNode defs = parent.ChildNodes[i];
              for (int j = 0; j < defs.ChildNodes.Count; j++)
              {
                string value = null;
                if (defs.ChildNodes[j].Attributes.TryGetValue(xname, out value)
                  && defs.ChildNodes[j].Name.Value == "clipPath" && value == search_by)
                {
                  node = defs.ChildNodes[j];
                  break;
                }
              }
            }
          }
          if (node != null)
            break;
          parent = parent.ParentNode;
        }
      }

      return node;
    }

    /// <summary>
    /// Reads an inherited value as a fraction with a default of 1. "50%" divides 50 by 100, giving
    /// 0.5. "0.3" gives 0.3. An absent, empty or unparsable value gives 1.
    /// </summary>
    internal static double SortOutline(XmlNode proj, XmlName id)
    {
      double value = 1;
      string percent = ControlStream.PrintToolbar(proj, id);
      if (!string.IsNullOrEmpty(percent))
      {
        double factor = 1;
        if (percent.EndsWith("%"))
        {
          factor = 100;
          percent = percent.Substring(0, percent.Length - 1);
        }
        // Invariant culture makes "0.5" parse the same whatever the machine locale. Float style
        // also accepts exponents such as "5e-1".
        if (!double.TryParse(percent, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
          value = 1;
        else
          value /= factor;
      }

      return value;
    }

    /// <summary>
    /// Loads the image named by the href-like attribute id. It handles base64 data URIs carrying
    /// PNG or JPEG, and file paths, which are prefixed with filename by plain string concatenation,
    /// so filename must end with a separator. A reference starting with # yields null, as does an
    /// unknown type or a missing file. A found image may then get a soft mask.
    /// </summary>
    internal static PdfImage FindView(XmlNode proj, XmlName id, string filename)
    {
      PdfImage pdfImage = null;
      XmlName xname = new XmlName("id");
      string href = null;
      if (proj.Attributes.TryGetValue(id, out href))
      {
        if (href.StartsWith("data:"))
        {
          // The header and payload split at the first comma. "data:image/png;base64,AAAA" gives
          // the header "data:image/png;base64" and the payload "AAAA".
          int cs = href.IndexOf(',');
          if (cs != -1)
          {
            string cst = href.Substring(0, cs);
            string stream = href.Substring(cs + 1);
            // Data URIs that are not base64 produce no image.
            if (cst.IndexOf("base64") != -1)
            {
              MemoryStream ms = new MemoryStream(Convert.FromBase64String(stream));
              if (cst.IndexOf("image/png") != -1)
                pdfImage = new PdfPngImage(ms);
              if (cst.IndexOf("image/jpeg") != -1 || cst.IndexOf("image/jpg") != -1)
                pdfImage = new PdfJpegImage(ms);
            }
          }
        }
        else if (!href.StartsWith("#"))
        {
          // "C:\\pics\\" + "a.png" gives "C:\\pics\\a.png". A null filename leaves href as a path
          // relative to the process's current directory.
          if (filename != null)
            href = filename + href;
          if (File.Exists(href))
          {
            MemoryStream ms = new MemoryStream(File.ReadAllBytes(href));
            // The extension test is case-sensitive, so "A.PNG" exists but yields no image.
            if (href.EndsWith(".png"))
              pdfImage = new PdfPngImage(ms);
            if (href.EndsWith(".jpeg") || href.EndsWith(".jpg"))
              pdfImage = new PdfJpegImage(ms);
          }
        }
      }
      if (pdfImage != null)
      {
        // The mask reference is read with inheritance and must point to an element named mask.
        XmlNode defNode = ControlStream.CloneMenu(proj, new XmlName("mask"), "mask");
        if (defNode != null)
        {
          if (defNode.ChildNodes.Count > 0)
          {
            // Only the mask's first child is used, and only when it is an image. The recursive
            // call loads it with the same attribute name and base path, so a mask image could
            // itself carry a mask.
            if (defNode.ChildNodes[0].Name.Value == "image")
            {
              PdfImage pdfMask = ControlStream.FindView(defNode.ChildNodes[0], id, filename);
              // The mask is attached only if it decodes to 8 bits per component with a single
              // color component. Any other mask is silently ignored, and the image is returned
              // unmasked.
              if (pdfMask != null)
                if (pdfMask.BitsPerComponent == 8)
                  if (pdfMask.ColorSpace.ColorComponentCount == 1)
                    pdfImage.Mask = new PdfSoftMask(pdfMask);
            }
          }
        }
      }
      return pdfImage;
    }

    /// <summary>
    /// Resolves a gradient reference to a linearGradient or radialGradient, then follows its
    /// xlink:href chain. When one gradient links to another, the geometry attributes of the linking
    /// gradient are copied onto the linked one, and the linked node is returned in its place. For
    /// example, gradient b with xlink:href="#a" and x1="0.2" returns gradient a, carrying a's stops
    /// and x1="0.2".
    /// </summary>
    internal static XmlNode EnableNetwork(XmlNode proj, XmlName id)
    {
      XmlNode paintNode = null;
      XmlName xname = new XmlName("id");
      string search_by = null;
      if (proj.Attributes.TryGetValue(id, out search_by))
      {
        if (search_by.StartsWith("url("))
          search_by = search_by.Substring(4, search_by.Length - 5);
        if (search_by.StartsWith("#"))
          search_by = search_by.Substring(1);
        XmlNode parent = proj.ParentNode;
        while (parent != null)
        {
          for (int i = 0; i < parent.ChildNodes.Count; i++)
          {
            // Gradients that are direct children of an ancestor are checked as well as those
            // inside defs. Within one ancestor, document order decides which match survives.
            if (parent.ChildNodes[i].Name.Value == "linearGradient" || parent.ChildNodes[i].Name.Value == "radialGradient")
            {
              string value = null;
              parent.ChildNodes[i].Attributes.TryGetValue(xname, out value);
              if (value == search_by)
              {
                paintNode = parent.ChildNodes[i];
                break;
              }
            }

            if (parent.ChildNodes[i].Name.Value == "defs")
            {
              XmlNode defs = parent.ChildNodes[i];
              for (int j = 0; j < defs.ChildNodes.Count; j++)
              {
                string value = null;
                defs.ChildNodes[j].Attributes.TryGetValue(xname, out value);
                if (defs.ChildNodes[j].Name.Value == "linearGradient" || defs.ChildNodes[j].Name.Value == "radialGradient")
                  if (value == search_by)
                  {
                    paintNode = defs.ChildNodes[j];
                    break;
                  }
              }
            }
          }
          if (paintNode != null)
            break;
          parent = parent.ParentNode;
        }
      }

      if (paintNode != null)
      {
        XmlName _xname = new XmlName("xlink:href");
        if (paintNode.Attributes.ContainsKey(_xname))
        {
          // The recursive call reads paintNode's own xlink:href and repeats the whole search from
          // paintNode's position, so chains of any length resolve to their last gradient.
          XmlNode __node = EnableNetwork(paintNode, _xname);
          // The copied attributes overwrite the target's own values and stay on that shared
          // definition node. Other gradients that link to it later start from these values.
          if (__node != null)
            TestAssembly(paintNode, __node, new string[] {
            "gradientUnits",
            "x1",
            "y1",
            "x2",
            "y2",
            "cx",
            "cy",
            "r",
            "fx",
            "fy",
          });
          // If the linked gradient is not found, __node is null and the whole result becomes null,
          // even though paintNode was found.
          paintNode = __node;
        }
      }
      return paintNode;
    }

    /// <summary>
    /// Copies each listed attribute present on node1 to node2, overwriting node2's value. Listed
    /// attributes that node1 lacks leave node2 unchanged.
    /// </summary>
    private static void TestAssembly(XmlNode node1, XmlNode node2, string[] atts)
    {
      for (int i = 0; i < atts.Length; i++)
      {
        XmlName att = new XmlName(atts[i]);
        if (node1.Attributes.ContainsKey(att))
          node2.Attributes[att] = node1.Attributes[att];
      }
    }

    /// <summary>
    /// Returns a gradient pattern color for the reference in attribute id, or defaultRef when no
    /// gradient resolves. defaultRef is also returned when the resolved gradient has no children,
    /// since JoinReference reads the first stop, or when its name is neither gradient kind.
    /// </summary>
    internal static PdfColor LoadDomain(XmlNode proj, XmlName id, PdfVisualRectangle bounds, PdfColor defaultRef)
    {
      PdfColor color = defaultRef;

      XmlNode gradNode = EnableNetwork(proj, id);
      if (gradNode != null && gradNode.ChildNodes.Count > 0)
      {
        if (gradNode.Name.Value == "linearGradient")
          color = RegisterQueue(gradNode, bounds);
        if (gradNode.Name.Value == "radialGradient")
          color = ProcessBuilder(gradNode, bounds);
      }
      return color;
    }

    /// <summary>
    /// Builds an axial shading from a linearGradient. x1, y1, x2 and y2 default to 0, 0, 1 and 0, a
    /// horizontal run across the box. With bounds Left 10, Top 20, Width 100, Height 50 and the
    /// defaults, it runs from (10,20) to (110,20).
    /// </summary>
    private static PdfColor RegisterQueue(XmlNode node, PdfVisualRectangle bounds)
    {
      double cx1 = InsertForm(node, new XmlName("x1"), 0);
      double cy1 = InsertForm(node, new XmlName("y1"), 0);
      double cx2 = InsertForm(node, new XmlName("x2"), 1);
      double cy2 = InsertForm(node, new XmlName("y2"), 0);

      // TryGetValue overwrites the out variable even when the key is missing, so the default has
      // to be assigned again after a miss.
      string gradUnit = "objectBoundingBox";
      if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradUnit))
        gradUnit = "objectBoundingBox";

      // Any other unit value leaves the coordinates as given. In that case fractions such as the
      // default 1 are used as absolute positions.
      if (gradUnit == "objectBoundingBox")
      {
        cx1 = bounds.Left + bounds.Width * cx1;
        cy1 = bounds.Top + bounds.Height * cy1;
        cx2 = bounds.Left + bounds.Width * cx2;
        cy2 = bounds.Top + bounds.Height * cy2;
      }

      PdfFunction fReference = JoinReference(node);

      // Both extend flags are set, so the end colors continue beyond the start and end points.
      return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfAxialShading()
      {
        ExtendStart = true,
        ExtendEnd = true,
        ColorSpace = new PdfRgbColorSpace(),
        Function = fReference,
        StartPoint = new PdfPoint(cx1, cy1),
        EndPoint = new PdfPoint(cx2, cy2)
      })));
    }

    /// <summary>
    /// Builds a radial shading. cx, cy and r default to 0.5, and the focal point fx, fy defaults to
    /// the center. The shading starts at the focal point with radius 0 and ends at the center
    /// circle of radius r. With bounds 0, 0, 200 by 100 and the defaults, the center is (100,50)
    /// and r is 100, because the radius scales by width only.
    /// </summary>
    private static PdfColor ProcessBuilder(XmlNode node, PdfVisualRectangle bounds)
    {
      double cx = InsertForm(node, new XmlName("cx"), 0.5);
      double cy = InsertForm(node, new XmlName("cy"), 0.5);
      double cr = InsertForm(node, new XmlName("r"), 0.5);
      // The focal defaults take the still-fractional cx and cy, then are scaled in the same way
      // below, so an absent focus lands on the scaled center.
      double fx = InsertForm(node, new XmlName("fx"), cx);
      double fy = InsertForm(node, new XmlName("fy"), cy);

      string gradUnit = "objectBoundingBox";
      if (!node.Attributes.TryGetValue(new XmlName("gradientUnits"), out gradUnit))
        gradUnit = "objectBoundingBox";

      if (gradUnit == "objectBoundingBox")
      {
        cx = bounds.Left + bounds.Width * cx;
        cy = bounds.Top + bounds.Height * cy;
        cr = bounds.Width * cr;
        fx = bounds.Left + bounds.Width * fx;
        fy = bounds.Top + bounds.Height * fy;
      }

      PdfFunction fReference = JoinReference(node);

      return new PdfPatternColor(new PdfPatternColorSpace(new PdfShadingPattern(new PdfRadialShading()
      {
        ExtendStart = true,
        ExtendEnd = true,
        ColorSpace = new PdfRgbColorSpace(),
        Function = fReference,
        StartCircleCenter = new PdfPoint(fx, fy),
        StartCircleRadius = 0,
        EndCircleCenter = new PdfPoint(cx, cy),
        EndCircleRadius = cr
      })));
    }

    /// <summary>
    /// Builds the color function from the gradient's children, reading every child as a stop
    /// whatever its name. Offsets are padded out to 0 and 1 by repeating the end colors. Example:
    /// stops at 0.25 red and 0.75 blue give offsets [0,0.25,0.75,1] and colors [red,red,blue,blue].
    /// That makes a stitching function of three linear pieces, with Bounds [0.25,0.75] and Encode
    /// [0,1,0,1,0,1].
    /// </summary>
    private static PdfFunction JoinReference(XmlNode node)
    {
      PdfFunction fReference = null;
      List<double> list = new List<double>();
      List<PdfColor> cList = new List<PdfColor>();
      bool perc = false;
      for (int i = 0; i < node.ChildNodes.Count; i++)
      {
        XmlNode grad = node.ChildNodes[i];
        // perc is reset for each stop, so "50%" becomes 0.5 while a plain "0.5" stays as it is. A
        // missing offset counts as 0, and a missing stop-color counts as black.
        double pos = InsertForm(grad, new XmlName("offset"), 0, out perc);
        if (perc)
          pos = pos / 100;
        list.Add(pos);
        PdfColor cRef = ControlStream.SortEditor(grad, new XmlName("stop-color"), PdfRgbColor.Black);
        cList.Add(cRef);
      }
      // Reading list[0] requires at least one child, which LoadDomain guarantees before calling.
      // Offsets are used in document order without sorting.
      if (list[0] > 0)
      {
        list.Insert(0, 0);
        cList.Insert(0, cList[0]);
      }

      if (list[list.Count - 1] < 1)
      {
        list.Add(1);
        cList.Add(cList[cList.Count - 1]);
      }

      // Exactly two entries remain when the stops were at 0 and 1, or when a single stop was
      // padded on one side. That case needs only one linear interpolation.
      if (list.Count == 2)
      {
        PdfExponentialFunction eFunction = new PdfExponentialFunction();
        eFunction.Exponent = 1;
        eFunction.Domain = new double[] { 0, 1 };
        eFunction.C0 = cList[0].TestContext;
        eFunction.C1 = cList[1].TestContext;
        fReference = eFunction;
      }
      else
      {
        PdfStitchingFunction sFunction = new PdfStitchingFunction();
        sFunction.Domain = new double[] { 0, 1 };
        List<double> __list = new List<double>();
        for (int i = 0; i < cList.Count - 1; i++)
        {
          PdfExponentialFunction eFunction = new PdfExponentialFunction();
          eFunction.Exponent = 1;
          eFunction.Domain = new double[] { 0, 1 };
          eFunction.C0 = cList[i].TestContext;
          eFunction.C1 = cList[i + 1].TestContext;
          sFunction.Functions.Add(eFunction);

          // Every piece maps its full 0..1 input, so each pair in Encode is 0 then 1.
          __list.Add(0);
          __list.Add(1);
        }
        sFunction.Encode = __list.ToArray();
        // The first and last offsets are dropped, leaving the interior breakpoints. Bounds then
        // holds one value fewer than there are pieces.
        list.RemoveAt(list.Count - 1);
        list.RemoveAt(0);
        sFunction.Bounds = list.ToArray();
        fReference = sFunction;
      }
      return fReference;
    }

    /// <summary>
    /// Builds the pen and brush for one shape from inherited values. The attribute named by
    /// valueNameFill drives the pen color, and valueNameStroke drives the brush color. Width, cap,
    /// join, dash offset, dash list and fill-opacity are read by fixed names. A null pen or brush
    /// means that part is not drawn.
    /// </summary>
    internal static void OpenAddin(XmlNode proj, XmlName valueNameFill, XmlName valueNameStroke, PdfVisualRectangle bounds, out PdfPen pen, out PdfBrush brush)
    {
      PdfColor strokeColor = null;
      string color = ControlStream.PrintToolbar(proj, valueNameFill);
      // PrintToolbar returns an empty string rather than null, so the string tests here need no
      // null check.
      if (color.StartsWith("url("))
        strokeColor = ControlStream.LoadDomain(proj, valueNameFill, bounds, null);
      else
        strokeColor = ControlStream.PrintPage(color, null);

      string strokeWidth = ControlStream.PrintToolbar(proj, new XmlName("stroke-width"));
      double width = 1;
      // Units are accepted, so "2mm" gives 2 × 2.834645669291339, about 5.67. An unparsable width
      // keeps 1.
      if (strokeWidth.Length > 0)
        width = ControlStream.ReplaceForm(strokeWidth, width);

      string lcap = ControlStream.PrintToolbar(proj, new XmlName("stroke-linecap"));
      PdfLineCap lineCap = PdfLineCap.Flat;
      // Unknown values keep Flat, and "butt" keeps it too.
      if (lcap.Length > 0)
        lineCap = ControlStream.EnableMethod(lcap, lineCap);

      string ljoin = ControlStream.PrintToolbar(proj, new XmlName("stroke-linejoin"));
      PdfLineJoin lineJoin = PdfLineJoin.Miter;
      if (ljoin.Length > 0)
        lineJoin = ControlStream.UncheckStore(ljoin, lineJoin);

      string dashOffsetvalue = ControlStream.PrintToolbar(proj, new XmlName("stroke-dashoffset"));
      double dashOffset = 0;
      // A failed TryParse sets dashOffset to 0, which matches the default.
      if (dashOffsetvalue.Length > 0)
        double.TryParse(dashOffsetvalue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dashOffset);

      string dashPatternvalue = ControlStream.PrintToolbar(proj, new XmlName("stroke-dasharray"));
      double[] dashPattern = null;
      if (dashPatternvalue.Length > 0)
      {
        List<double> list = new List<double>(8);
        // "5, 3" splits into "5", "" and "3". The empty piece fails to parse and is dropped,
        // giving [5,3]. Pieces with units, such as "5px", are dropped as well.
        string[] items = dashPatternvalue.Split(new char[] { ',', ' ' });
        double value = 0;
        for (int i = 0; i < items.Length; i++)
        {
          if (double.TryParse(items[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value))
            list.Add(value);
        }
        dashPattern = list.ToArray();
      }

      // With PrintPage's default of black, an empty value gives black and "none" gives null.
      PdfColor fillColor = PdfRgbColor.Black;
      string argb = ControlStream.PrintToolbar(proj, valueNameStroke);
      if (argb.StartsWith("url("))
        fillColor = ControlStream.LoadDomain(proj, valueNameStroke, bounds, null);
      else
        fillColor = ControlStream.PrintPage(argb, PdfRgbColor.Black);
      // fill-opacity only matters when it is exactly 0, which removes the brush. Other values do
      // not change the brush.
      string opacityvalue = ControlStream.PrintToolbar(proj, new XmlName("fill-opacity"));
      double opacity = 1;
      if (opacityvalue.Length > 0)
        if (!double.TryParse(opacityvalue, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out opacity))
          opacity = 1;
      if (opacity == 0)
        fillColor = null;

      // Pattern colors such as gradients need the pattern brush, which takes the color cast to
      // PdfPatternColor.
      brush = fillColor != null ? (fillColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfBrush(fillColor) : new PdfPatternBrush(fillColor as PdfPatternColor)) : null;
      // A stroke width of 0 or a missing pen color gives no pen, and the dash and join settings
      // below are then skipped.
      pen = strokeColor != null && width != 0 ? (strokeColor.ColorSpace.Type != PdfColorSpaceType.Pattern ? new PdfPen(strokeColor, width) : new PdfPatternPen(strokeColor as PdfPatternColor, width)) : null;
      if (pen != null)
      {
        pen.LineCap = lineCap;
        pen.LineJoin = lineJoin;
        pen.DashOffset = dashOffset;
        pen.DashPattern = dashPattern;
      }
    }

    /// <summary>
    /// Maps an SVG linecap keyword to PdfLineCap. "butt" and unknown or differently cased values
    /// return defaultCap unchanged.
    /// </summary>
    internal static PdfLineCap EnableMethod(string cap, PdfLineCap defaultCap)
    {
      switch (cap)
      {
        case "butt": break;
        case "round": defaultCap = PdfLineCap.Round; break;
        case "square": defaultCap = PdfLineCap.Square; break;
      }

      return defaultCap;
    }

    /// <summary>
    /// Maps an SVG linejoin keyword to PdfLineJoin. "miter" and unknown values return defaultJoin
    /// unchanged.
    /// </summary>
    internal static PdfLineJoin UncheckStore(string join, PdfLineJoin defaultJoin)
    {
      switch (join)
      {
        case "miter": break;
        case "round": defaultJoin = PdfLineJoin.Round; break;
        case "bevel": defaultJoin = PdfLineJoin.Bevel; break;
      }

      return defaultJoin;
    }

    #region methods related to temp types recognition

    /// <summary>
    /// Same as the three-argument overload, with the percent flag discarded.
    /// </summary>
    internal static double ReplaceForm(string value, double defValue)
    {
      bool dummy;
      return ControlStream.ReplaceForm(value, defValue, out dummy);
    }

    /// <summary>
    /// Parses a length after trimming. A trailing % is removed and sets proportions, but the number
    /// is not divided, so "50%" returns 50. Then one unit suffix is stripped and scaled: "2in"
    /// gives 144, and "1.5cm" gives 1.5 × 28.346456692913385. Without a suffix the factor is 1. An
    /// unknown suffix such as "px" makes the parse fail, and defValue is returned unscaled.
    /// </summary>
    internal static double ReplaceForm(string value, double defValue, out bool proportions)
    {
      proportions = false;
      double result = defValue;
      double scr = 1;
      value = value.Trim();
      if (value.EndsWith("%"))
      {
        scr = 1;
        proportions = true;
        value = value.Substring(0, value.Length - 1);
      }

      if (value.EndsWith("cm"))
      {
        scr = 28.346456692913385;
        value = value.Substring(0, value.Length - 2);
      }
      else if (value.EndsWith("mm"))
      {
        scr = 2.834645669291339;
        value = value.Substring(0, value.Length - 2);
      }
      else if (value.EndsWith("in"))
      {
        scr = 72;
        value = value.Substring(0, value.Length - 2);
      }
      else if (value.EndsWith("pt"))
      {
        scr = 1;
        value = value.Substring(0, value.Length - 2);
      }
      else if (value.EndsWith("th") || value.EndsWith("pc"))
      {
        scr = 1;
        value = value.Substring(0, value.Length - 2);
      }

      // On failure defValue is returned as it is, with no unit factor applied.
      if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
        return defValue;

      return result * scr;
    }

    internal static double InsertForm(XmlNode node, XmlName name, double defValue)
    {
      bool dummy;
      return ControlStream.InsertForm(node, name, defValue, out dummy);
    }

    /// <summary>
    /// Reads a length from node's own attribute, with no inheritance. When the attribute is absent,
    /// defValue comes back unchanged and proportions is false.
    /// </summary>
    internal static double InsertForm(XmlNode node, XmlName name, double defValue, out bool proportions)
    {
      proportions = false;
      double value = defValue;
      string strValue = null;
      if (node.Attributes.TryGetValue(name, out strValue))
        value = ControlStream.ReplaceForm(strValue, defValue, out proportions);
      return value;
    }

    /// <summary>
    /// Splits an attribute on spaces and semicolons and parses each piece as a length. An
    /// unparsable or empty piece becomes NaN, so "1  2" gives [1, NaN, 2]. When the attribute is
    /// absent, the defArray reference itself is returned.
    /// </summary>
    internal static double[] DisposePane(XmlNode node, XmlName name, double[] defArray)
    {
      double[] values = defArray;
      string strValues = null;
      if (node.Attributes.TryGetValue(name, out strValues))
      {
        string[] strArray = strValues.Split(new char[] {
          ' ',
          ';'
        });
        values = new double[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
          values[i] = ControlStream.ReplaceForm(strArray[i], double.NaN);
      }
      return values;
    }

    /// <summary>
    /// Reads a color from node's own attribute. An absent attribute gives defColor, and "none"
    /// gives null.
    /// </summary>
    internal static PdfColor SortEditor(XmlNode node, XmlName name, PdfColor defColor)
    {
      PdfColor color = defColor;
      string strColor = null;
      if (node.Attributes.TryGetValue(name, out strColor))
        color = ControlStream.PrintPage(strColor, color);
      return color;
    }

    /// <summary>
    /// Parses an SVG color string after trimming. "none" gives null, and an empty string gives
    /// defRGB. The forms #rgb, #rrggbb and rgb(r,g,b) are parsed, and lowercase keywords map to
    /// fixed RGB triples. Anything unrecognized falls back to defRGB.
    /// </summary>
    internal static PdfColor PrintPage(string color, PdfColor defRGB)
    {
      PdfColor _color = defRGB;
      color = color.Trim();
      if (color == "none")
        _color = null;
      else if (color != "")
        if (color.StartsWith("#"))
        {
          int r = 0;
          int g = 0;
          int b = 0;
          // Only a length of exactly 7 means two hex digits per channel; any other length reads
          // one digit each. The string needs at least four characters for the substrings to exist.
          int len = color.Length == 7 ? 2 : 1;
          // A channel that fails to parse stays 0, and the success flags are not checked.
          bool bR = int.TryParse(color.Substring(1, len), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out r);
          bool bG = int.TryParse(color.Substring(1 + len, len), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out g);
          bool bB = int.TryParse(color.Substring(1 + 2 * len, len), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b);
          if (len == 1)
          {
            // A single hex digit is doubled, so "#f80" gives 255, 136 and 0, the same as
            // "#ff8800".
            r = r * 16 + r;
            g = g * 16 + g;
            b = b * 16 + b;
          }
          _color = new PdfRgbColor((byte)r, (byte)g, (byte)b);
        }
        else if (color.StartsWith("rgb"))
        {
          // "rgb(10, 20, 30)" becomes "(10, 20, 30)", then "10, 20, 30". Integer style allows the
          // surrounding spaces, so " 20" parses.
          color = color.Substring(3);
          color = color.Replace("(", "");
          color = color.Replace(")", "");
          string[] values = color.Split(new char[] {
            ','
          }, StringSplitOptions.RemoveEmptyEntries);
          // Only exactly three parts are accepted; any other count keeps defRGB. A part that fails
          // to parse, such as "50%", gives 0.
          if (values.Length == 3)
          {
            int r = 0;
            int g = 0;
            int b = 0;
            bool bR = int.TryParse(values[0], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out r);
            bool bG = int.TryParse(values[1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out g);
            bool bB = int.TryParse(values[2], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out b);
            _color = new PdfRgbColor((byte)r, (byte)g, (byte)b);
          }
        }
        else if (color == "aliceblue")
          _color = new PdfRgbColor(240, 248, 255);
        else if (color == "antiquewhite")
          _color = new PdfRgbColor(250, 235, 215);
        else if (color == "aqua")
          _color = new PdfRgbColor(0, 255, 255);
        else if (color == "aquamarine")
          _color = new PdfRgbColor(127, 255, 212);
        else if (color == "azure")
          _color = new PdfRgbColor(240, 255, 255);
        else if (color == "beige")
          _color = new PdfRgbColor(245, 245, 220);
        else if (color == "bisque")
          _color = new PdfRgbColor(255, 228, 196);
        else if (color == "black")
          _color = new PdfRgbColor(0, 0, 0);
        else if (color == "blanchedalmond")
          _color = new PdfRgbColor(255, 235, 205);
        else if (color == "blue")
          _color = new PdfRgbColor(0, 0, 255);
        else if (color == "blueviolet")
          _color = new PdfRgbColor(138, 43, 226);
        else if (color == "brown")
          _color = new PdfRgbColor(165, 42, 42);
        else if (color == "burlywood")
          _color = new PdfRgbColor(222, 184, 135);
        else if (color == "cadetblue")
          _color = new PdfRgbColor(95, 158, 160);
        else if (color == "chartreuse")
          _color = new PdfRgbColor(127, 255, 0);
        else if (color == "chocolate")
          _color = new PdfRgbColor(210, 105, 30);
        else if (color == "coral")
          _color = new PdfRgbColor(255, 127, 80);
        else if (color == "cornflowerblue")
          _color = new PdfRgbColor(100, 149, 237);
        else if (color == "cornsilk")
          _color = new PdfRgbColor(255, 248, 220);
        else if (color == "crimson")
          _color = new PdfRgbColor(220, 20, 60);
        else if (color == "cyan")
          _color = new PdfRgbColor(0, 255, 255);
        else if (color == "darkblue")
          _color = new PdfRgbColor(0, 0, 139);
        else if (color == "darkcyan")
          _color = new PdfRgbColor(0, 139, 139);
        else if (color == "darkgoldenrod")
          _color = new PdfRgbColor(184, 134, 11);
        else if (color == "darkgray")
          _color = new PdfRgbColor(169, 169, 169);
        else if (color == "darkgreen")
          _color = new PdfRgbColor(0, 100, 0);
        else if (color == "darkgrey")
          _color = new PdfRgbColor(169, 169, 169);
        else if (color == "darkkhaki")
          _color = new PdfRgbColor(189, 183, 107);
        else if (color == "darkmagenta")
          _color = new PdfRgbColor(139, 0, 139);
        else if (color == "darkolivegreen")
          _color = new PdfRgbColor(85, 107, 47);
        else if (color == "darkorange")
          _color = new PdfRgbColor(255, 140, 0);
        else if (color == "darkorchid")
          _color = new PdfRgbColor(153, 50, 204);
        else if (color == "darkred")
          _color = new PdfRgbColor(139, 0, 0);
        else if (color == "darksalmon")
          _color = new PdfRgbColor(233, 150, 122);
        else if (color == "darkseagreen")
          _color = new PdfRgbColor(143, 188, 143);
        else if (color == "darkslateblue")
          _color = new PdfRgbColor(72, 61, 139);
        else if (color == "darkslategray")
          _color = new PdfRgbColor(47, 79, 79);
        else if (color == "darkslategrey")
          _color = new PdfRgbColor(47, 79, 79);
        else if (color == "darkturquoise")
          _color = new PdfRgbColor(0, 206, 209);
        else if (color == "darkviolet")
          _color = new PdfRgbColor(148, 0, 211);
        else if (color == "deeppink")
          _color = new PdfRgbColor(255, 20, 147);
        else if (color == "deepskyblue")
          _color = new PdfRgbColor(0, 191, 255);
        else if (color == "dimgray")
          _color = new PdfRgbColor(105, 105, 105);
        else if (color == "dimgrey")
          _color = new PdfRgbColor(105, 105, 105);
        else if (color == "dodgerblue")
          _color = new PdfRgbColor(30, 144, 255);
        else if (color == "firebrick")
          _color = new PdfRgbColor(178, 34, 34);
        else if (color == "floralwhite")
          _color = new PdfRgbColor(255, 250, 240);
        else if (color == "forestgreen")
          _color = new PdfRgbColor(34, 139, 34);
        else if (color == "fuchsia")
          _color = new PdfRgbColor(255, 0, 255);
        else if (color == "gainsboro")
          _color = new PdfRgbColor(220, 220, 220);
        else if (color == "ghostwhite")
          _color = new PdfRgbColor(248, 248, 255);
        else if (color == "gold")
          _color = new PdfRgbColor(255, 215, 0);
        else if (color == "goldenrod")
          _color = new PdfRgbColor(218, 165, 32);
        else if (color == "gray")
          _color = new PdfRgbColor(128, 128, 128);
        else if (color == "green")
          _color = new PdfRgbColor(0, 128, 0);
        else if (color == "greenyellow")
          _color = new PdfRgbColor(173, 255, 47);
        else if (color == "grey")
          _color = new PdfRgbColor(128, 128, 128);
        else if (color == "honeydew")
          _color = new PdfRgbColor(240, 255, 240);
        else if (color == "hotpink")
          _color = new PdfRgbColor(255, 105, 180);
        else if (color == "indianred")
          _color = new PdfRgbColor(205, 92, 92);
        else if (color == "indigo")
          _color = new PdfRgbColor(75, 0, 130);
        else if (color == "ivory")
          _color = new PdfRgbColor(255, 255, 240);
        else if (color == "khaki")
          _color = new PdfRgbColor(240, 230, 140);
        else if (color == "lavender")
          _color = new PdfRgbColor(230, 230, 250);
        else if (color == "lavenderblush")
          _color = new PdfRgbColor(255, 240, 245);
        else if (color == "lawngreen")
          _color = new PdfRgbColor(124, 252, 0);
        else if (color == "lemonchiffon")
          _color = new PdfRgbColor(255, 250, 205);
        else if (color == "lightblue")
          _color = new PdfRgbColor(173, 216, 230);
        else if (color == "lightcoral")
          _color = new PdfRgbColor(240, 128, 128);
        else if (color == "lightcyan")
          _color = new PdfRgbColor(224, 255, 255);
        else if (color == "lightgoldenrodyellow")
          _color = new PdfRgbColor(250, 250, 210);
        else if (color == "lightgray")
          _color = new PdfRgbColor(211, 211, 211);
        else if (color == "lightgreen")
          _color = new PdfRgbColor(144, 238, 144);
        else if (color == "lightgrey")
          _color = new PdfRgbColor(211, 211, 211);
        else if (color == "lightpink")
          _color = new PdfRgbColor(255, 182, 193);
        else if (color == "lightsalmon")
          _color = new PdfRgbColor(255, 160, 122);
        else if (color == "lightseagreen")
          _color = new PdfRgbColor(32, 178, 170);
        else if (color == "lightskyblue")
          _color = new PdfRgbColor(135, 206, 250);
        else if (color == "lightslategray")
          _color = new PdfRgbColor(119, 136, 153);
        else if (color == "lightslategrey")
          _color = new PdfRgbColor(119, 136, 153);
        else if (color == "lightsteelblue")
          _color = new PdfRgbColor(176, 196, 222);
        else if (color == "lightyellow")
          _color = new PdfRgbColor(255, 255, 224);
        else if (color == "lime")
          _color = new PdfRgbColor(0, 255, 0);
        else if (color == "limegreen")
          _color = new PdfRgbColor(50, 205, 50);
        else if (color == "linen")
          _color = new PdfRgbColor(250, 240, 230);
        else if (color == "magenta")
          _color = new PdfRgbColor(255, 0, 255);
        else if (color == "maroon")
          _color = new PdfRgbColor(128, 0, 0);
        else if (color == "mediumaquamarine")
          _color = new PdfRgbColor(102, 205, 170);
        else if (color == "mediumblue")
          _color = new PdfRgbColor(0, 0, 205);
        else if (color == "mediumorchid")
          _color = new PdfRgbColor(186, 85, 211);
        else if (color == "mediumpurple")
          _color = new PdfRgbColor(147, 112, 219);
        else if (color == "mediumseagreen")
          _color = new PdfRgbColor(60, 179, 113);
        else if (color == "mediumslateblue")
          _color = new PdfRgbColor(123, 104, 238);
        else if (color == "mediumspringgreen")
          _color = new PdfRgbColor(0, 250, 154);
        else if (color == "mediumturquoise")
          _color = new PdfRgbColor(72, 209, 204);
        else if (color == "mediumvioletred")
          _color = new PdfRgbColor(199, 21, 133);
        else if (color == "midnightblue")
          _color = new PdfRgbColor(25, 25, 112);
        else if (color == "mintcream")
          _color = new PdfRgbColor(245, 255, 250);
        else if (color == "mistyrose")
          _color = new PdfRgbColor(255, 228, 225);
        else if (color == "moccasin")
          _color = new PdfRgbColor(255, 228, 181);
        else if (color == "navajowhite")
          _color = new PdfRgbColor(255, 222, 173);
        else if (color == "navy")
          _color = new PdfRgbColor(0, 0, 128);
        else if (color == "oldlace")
          _color = new PdfRgbColor(253, 245, 230);
        else if (color == "olive")
          _color = new PdfRgbColor(128, 128, 0);
        else if (color == "olivedrab")
          _color = new PdfRgbColor(107, 142, 35);
        else if (color == "orange")
          _color = new PdfRgbColor(255, 165, 0);
        else if (color == "orangered")
          _color = new PdfRgbColor(255, 69, 0);
        else if (color == "orchid")
          _color = new PdfRgbColor(218, 112, 214);
        else if (color == "palegoldenrod")
          _color = new PdfRgbColor(238, 232, 170);
        else if (color == "palegreen")
          _color = new PdfRgbColor(152, 251, 152);
        else if (color == "paleturquoise")
          _color = new PdfRgbColor(175, 238, 238);
        else if (color == "palevioletred")
          _color = new PdfRgbColor(219, 112, 147);
        else if (color == "papayawhip")
          _color = new PdfRgbColor(255, 239, 213);
        else if (color == "peachpuff")
          _color = new PdfRgbColor(255, 218, 185);
        else if (color == "peru")
          _color = new PdfRgbColor(205, 133, 63);
        else if (color == "pink")
          _color = new PdfRgbColor(255, 192, 203);
        else if (color == "plum")
          _color = new PdfRgbColor(221, 160, 221);
        else if (color == "powderblue")
          _color = new PdfRgbColor(176, 224, 230);
        else if (color == "purple")
          _color = new PdfRgbColor(128, 0, 128);
        else if (color == "red")
          _color = new PdfRgbColor(255, 0, 0);
        else if (color == "rosybrown")
          _color = new PdfRgbColor(188, 143, 143);
        else if (color == "royalblue")
          _color = new PdfRgbColor(65, 105, 225);
        else if (color == "saddlebrown")
          _color = new PdfRgbColor(139, 69, 19);
        else if (color == "salmon")
          _color = new PdfRgbColor(250, 128, 114);
        else if (color == "sandybrown")
          _color = new PdfRgbColor(244, 164, 96);
        else if (color == "seagreen")
          _color = new PdfRgbColor(46, 139, 87);
        else if (color == "seashell")
          _color = new PdfRgbColor(255, 245, 238);
        else if (color == "sienna")
          _color = new PdfRgbColor(160, 82, 45);
        else if (color == "silver")
          _color = new PdfRgbColor(192, 192, 192);
        else if (color == "skyblue")
          _color = new PdfRgbColor(135, 206, 235);
        else if (color == "slateblue")
          _color = new PdfRgbColor(106, 90, 205);
        else if (color == "slategray")
          _color = new PdfRgbColor(112, 128, 144);
        else if (color == "slategrey")
          _color = new PdfRgbColor(112, 128, 144);
        else if (color == "snow")
          _color = new PdfRgbColor(255, 250, 250);
        else if (color == "springgreen")
          _color = new PdfRgbColor(0, 255, 127);
        else if (color == "steelblue")
          _color = new PdfRgbColor(70, 130, 180);
        else if (color == "tan")
          _color = new PdfRgbColor(210, 180, 140);
        else if (color == "teal")
          _color = new PdfRgbColor(0, 128, 128);
        else if (color == "thistle")
          _color = new PdfRgbColor(216, 191, 216);
        else if (color == "tomato")
          _color = new PdfRgbColor(255, 99, 71);
        else if (color == "turquoise")
          _color = new PdfRgbColor(64, 224, 208);
        else if (color == "violet")
          _color = new PdfRgbColor(238, 130, 238);
        else if (color == "wheat")
          _color = new PdfRgbColor(245, 222, 179);
        else if (color == "white")
          _color = new PdfRgbColor(255, 255, 255);
        else if (color == "whitesmoke")
          _color = new PdfRgbColor(245, 245, 245);
        else if (color == "yellow")
          _color = new PdfRgbColor(255, 255, 0);
        else if (color == "yellowgreen")
          _color = new PdfRgbColor(154, 205, 50);
      // Keywords are matched exactly, so an uppercase name such as "Red" reaches here unmatched
      // and returns defRGB.
      return _color;
    }

    /// <summary>
    /// Parses a declaration list such as "fill: red; stroke : blue" into a dictionary, trimming
    /// keys and values. Later duplicates replace earlier ones. Empty keys, as produced by a
    /// trailing semicolon, are skipped. Only the text between the first and second colon is kept as
    /// the value. A non-empty entry without a colon makes strPair[1] throw.
    /// </summary>
    internal static Dictionary<string, string> UncheckDatabase(string dbline)
    {
      Dictionary<string, string> database = new Dictionary<string, string>();
      string[] items = dbline.Split(new char[] { ';' });
      string key = "";
      for (int i = 0; i < items.Length; i++)
      {
        string[] strPair = items[i].Split(new char[] { ':' });
        key = strPair[0].Trim();
        if (key != "")
          database[key] = strPair[1].Trim();
      }
      return database;
    }

    /// <summary>
    /// Parses a transform attribute into a PdfMatrix, or returns null when the attribute is absent.
    /// Splitting on parentheses gives alternating name and argument pieces. "translate(10,20)
    /// scale(2)" becomes "translate", "10,20", " scale" and "2". Each known function is applied to
    /// tm in order of appearance, and unknown names are skipped.
    /// </summary>
    internal static PdfMatrix TestContext(XmlNode node, XmlName name)
    {
      PdfMatrix tm = null;
      string transform = null;
      if (node.Attributes.TryGetValue(name, out transform))
      {
        tm = new PdfMatrix();
        string[] siblings = transform.Split(new char[] {
            '(', ')'
          }, StringSplitOptions.RemoveEmptyEntries);
        // The loop bound skips a trailing name that has no argument piece.
        for (int i = 0; i < (siblings.Length - 1); i += 2)
        {
          string ft = siblings[i].Trim();
          if (ft == "translate")
          {
            string[] items = siblings[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            // translate goes through ReplaceForm, so units are accepted. A missing ty stays 0.
            double tx = ControlStream.ReplaceForm(items[0], 0);
            double ty = 0;
            if (items.Length > 1)
              ty = ControlStream.ReplaceForm(items[1], 0);
            tm.Translate(tx, ty);
          }
          else if (ft == "rotate")
          {
            // Only the first number is used; a rotation center given as extra arguments is
            // ignored.
            string[] items = siblings[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            double angle = 0;
            double.TryParse(items[0].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out angle);
            tm.Rotate(angle);
          }
          else if (ft == "scale")
          {
            string[] items = siblings[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            double sx = 1;
            double.TryParse(items[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sx);
            // With a single argument, both axes share it, so "scale(2)" gives sx = sy = 2.
            double sy = sx;
            if (items.Length > 1)
            {
              sy = 1;
              double.TryParse(items[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sy);
            }
            tm.Scale(sx, sy);
          }
          else if (ft == "matrix")
          {
            // Exactly six items are expected, and fewer make the indexing throw. a and d are
            // parsed as plain numbers, while b, c, e and f go through ReplaceForm and may carry
            // unit suffixes.
            string[] items = siblings[i + 1].Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            double a = 1;
            double.TryParse(items[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out a);
            double b = ControlStream.ReplaceForm(items[1], 0);
            double c = ControlStream.ReplaceForm(items[2], 0);
            double d = 1;
            double.TryParse(items[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d);
            double e = ControlStream.ReplaceForm(items[4], 0);
            double f = ControlStream.ReplaceForm(items[5], 0);
            tm.Multiply(new PdfMatrix(a, b, c, d, e, f));
          }
        }
      }
      return tm;
    }

    /// <summary>
    /// Looks up an inherited presentation value, climbing from node to the root until a level
    /// supplies it, and returns "" if none does. At each node the precedence is: the attribute
    /// itself, then inline Style, then the CSS rule for "." plus the class attribute, then the rule
    /// for the element name. Because of the ContainsKey checks, earlier sources at a node win over
    /// later ones.
    /// </summary>
    internal static string PrintToolbar(XmlNode node, XmlName name)
    {
      string value = "";
      Dictionary<string, string> db = new Dictionary<string, string>();
      XmlName xname = new XmlName("class");
      XmlNode _node = node;
      while (_node != null)
      {
        // This assignment is unconditional. It cannot override a nearer level, because a nearer
        // level that supplied the name already ended the loop.
        if (_node.Attributes.TryGetValue(name, out value))
          db[name.Value] = value;

        if (_node.Style != null)
          foreach (KeyValuePair<string, string> kp in _node.Style)
            if (!db.ContainsKey(kp.Key))
              db[kp.Key] = kp.Value;

        if (_node.Document.Css != null)
        {
          string _class = null;
          // The whole class attribute becomes one selector key, so class="a b" looks up ".a b".
          if (_node.Attributes.TryGetValue(xname, out _class))
          {
            if (_node.Document.Css.ContainsKey("." + _class))
              foreach (KeyValuePair<string, string> kp in _node.Document.Css["." + _class])
                if (!db.ContainsKey(kp.Key))
                  db[kp.Key] = kp.Value;
          }

          if (_node.Document.Css.ContainsKey(_node.Name.Value))
            foreach (KeyValuePair<string, string> kp in _node.Document.Css[_node.Name.Value])
              if (!db.ContainsKey(kp.Key))
                db[kp.Key] = kp.Value;
        }

        // Only the requested name stops the climb. Other keys gathered along the way have no
        // effect on the result.
        if (db.TryGetValue(name.Value, out value))
          break;

        _node = _node.ParentNode;
      }

      // A TryGetValue miss sets value to null, so this keeps the promise of an empty string that
      // callers rely on.
      if (value == null)
        value = "";

      return value;
    }

    /// <summary>
    /// Converts an endpoint arc to center form, returning [rx, ry, cx, cy, start angle, sweep
    /// angle] with the angles in degrees. Example: a (0,0), b (4,0), radii 1 and 1, angle 0, large
    /// false, sweep false. The radii grow to 2, the center is (2,0), the start angle is 180, and
    /// the sweep is -180.
    /// </summary>
    internal static double[] SortAction(PdfPoint a, PdfPoint b, double rhv, double rvv, double angle, bool large, bool sweep)
    {
      double[] point = new double[6];
      double pax = a.X;
      double pay = a.Y;
      double pbx = b.X;
      double pby = b.Y;
      // Half the chord is rotated by the ellipse angle into the ellipse's own axes, giving dx and
      // dy. In the example, dx is -2 and dy is 0.
      double mdx = (pax - pbx) / 2;
      double mdy = (pay - pby) / 2;
      double zangle = angle * Math.PI / 180;
      double cos = Math.Cos(zangle);
      double sin = Math.Sin(zangle);
      double dx = cos * mdx + sin * mdy;
      double dy = -sin * mdx + cos * mdy;
      rhv = Math.Abs(rhv);
      rvv = Math.Abs(rvv);
      double x1Square = rhv * rhv;
      double y1Square = rvv * rvv;
      double dxSquare = dx * dx;
      double dySquare = dy * dy;
      // A value above 1 means the radii are too small to reach both endpoints, so both grow by its
      // square root. In the example, checkVal is 4, which doubles the radii to 2.
      double checkVal = dxSquare / x1Square + dySquare / y1Square;
      if (checkVal > 1)
      {
        rhv = Math.Sqrt(checkVal) * rhv;
        rvv = Math.Sqrt(checkVal) * rvv;
        x1Square = rhv * rhv;
        y1Square = rvv * rvv;
      }

      // Of the two possible centers, equal large and sweep flags select the negative root.
      double sign = large == sweep ? -1 : 1;
      double coeff = (x1Square * y1Square - x1Square * dySquare - y1Square * dxSquare) / (x1Square * dySquare + y1Square * dxSquare);
      // Rounding can make the ratio slightly negative when the radii were just enlarged, and
      // clamping avoids the square root of a negative number. In the example the numerator is 16 -
      // 0 - 16 = 0, which puts the center at the chord midpoint.
      coeff = coeff < 0 ? 0 : coeff;

      double coef = sign * Math.Sqrt(coeff);
      double _x1 = coef * (rhv * dy / rvv);
      double _y1 = coef * -(rvv * dx / rhv);

      // The center offset is rotated back by the ellipse angle and added to the chord midpoint,
      // giving (2,0) in the example.
      double mpx = (pax + pbx) / 2;
      double mpy = (pay + pby) / 2;
      double cx = mpx + (cos * _x1 - sin * _y1);
      double cy = mpy + (sin * _x1 + cos * _y1);

      double ux = dx - _x1;
      double uy = dy - _y1;
      double vx = -dx - _x1;
      double vy = -dy - _y1;

      double vMag = Math.Sqrt(ux * ux + uy * uy);
      // This is the dot product with the unit x axis, whose components are 1 and 0. In the
      // example, ux is -2 and uy is 0, so acos(-1) makes the start angle 180.
      double dot = ux;
      double ss = (uy < 0 ? -1d : 1d) * Math.Acos(dot / vMag);
      ss = ss * 180 / Math.PI;
      vMag = Math.Sqrt((ux * ux + uy * uy) * (vx * vx + vy * vy));
      dot = ux * vx + uy * vy;
      // The sign of the cross product gives the turning direction. In the example, u (-2,0) and v
      // (2,0) are opposite, so the angle is 180 with a positive sign.
      double ds = (ux * vy - uy * vx < 0 ? -1d : 1d) * Math.Acos(dot / vMag);
      ds = ds * 180 / Math.PI;

      // The sweep flag fixes the direction: false forces a negative sweep and true forces a
      // positive one. So the example's 180 becomes -180.
      if (!sweep && ds > 0)
        ds -= 360;
      else if (sweep && ds < 0)
        ds += 360;
      // After the adjustment both angles already lie within one turn, so the remainder only
      // affects values at a full turn. C#'s % keeps the sign of the left operand.
      ds %= 360;
      ss %= 360;

      // Radii come first and may have been enlarged above. The center and both angles follow, in
      // the order callers index them.
      point[0] = rhv;
      point[1] = rvv;
      point[2] = cx;
      point[3] = cy;
      point[4] = ss;
      point[5] = ds;
      return point;
    }
    #endregion
  }
}
