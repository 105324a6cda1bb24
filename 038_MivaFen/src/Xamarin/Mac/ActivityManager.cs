using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;

namespace MivaFen.Xamarin.Mac
{
  /*
** Purpose : Provides functionality to interpret page or object stream content and create visuals that can be displayed or added to another page.
** Inputs  : Page or form object stream as byte[]
** Outputs : List of visuals that represent the content stream.
*/

  internal class ActivityManager : PdfContentParser
  {
    /// <summary>
    /// Text and marked-content operators are forwarded to this helper; after a show-text operator
    /// its DisposeSolution list holds the text runs that become text visuals here.
    /// </summary>
    private TextFileEventArgs graphicsStateOp;
    /// <summary>
    /// Path segments in user space collected since the last painting, clipping or end-path
    /// operator; the painting helpers replace it with a new empty list once a path visual has been
    /// built.
    /// </summary>
    private List<PdfPathItem> pathItems;
    /// <summary>
    /// Output of the parse, in drawing order; for a form XObject the nested manager's list is
    /// either wrapped into one form visual or appended item by item.
    /// </summary>
    private List<PdfVisualObject> visualObjects;
    /// <summary>
    /// Optional content group in effect for each open marked-content section; the top entry is
    /// stamped on new visuals, and an entry may be null when no group applies.
    /// </summary>
    private Stack<PdfOptionalContentBase> optionalContentGroups;
    /// <summary>
    /// Marked-content identifier stamped on new visuals, or -1 when none is active; it is reset to
    /// -1 when markerCount falls back to zero.
    /// </summary>
    private int markedContentID;
    /// <summary>
    /// Nesting depth of marked-content sections counted from the one that set markedContentID; it
    /// only grows while an identifier is active.
    /// </summary>
    private int markerCount;
    /// <summary>
    /// Forms currently being parsed along the nesting chain; nested managers receive this same list
    /// instance, so it acts as a recursion guard across all levels.
    /// </summary>
    private List<PdfCosStream> formsInProgress;

    /// <summary>
    /// Starts a top-level parse with a new graphics state and no inherited optional content group.
    /// </summary>
    internal ActivityManager(PdfContentStreamContainer contentContainer, int pageRotation, byte[] oldResourcesStreamData)
      : this(new PdfGraphicsState(), contentContainer, pageRotation, null, oldResourcesStreamData)
    {
    }

    /// <summary>
    /// Full constructor, also used for nested form XObjects, where the caller passes its current
    /// graphics state, optional content group and marked-content identifier.
    /// </summary>
    internal ActivityManager(PdfGraphicsState gState, PdfContentStreamContainer contentContainer, int pageRotation, PdfOptionalContentBase optionalContentGroup, byte[] oldResourcesStreamData)
      : base(contentContainer, gState, oldResourcesStreamData)
    {
      visualObjects = new List<PdfVisualObject>();
      graphicsStateOp = new TextFileEventArgs(contentContainer, gState, pageRotation, oldResourcesStreamData);
      pathItems = new List<PdfPathItem>();
      // The third argument seeds the marked-content identifier; for nested forms the caller passes
      // its own markedContentID here, so visuals inside the form keep the outer identifier.
      markedContentID = pageRotation;
      markerCount = 0;
      optionalContentGroups = new Stack<PdfOptionalContentBase>();
      // Seeding the stack with the inherited group, even when it is null, makes
      // CurrentOptionalContentGroup return that group until a marked-content section pushes
      // another.
      optionalContentGroups.Push(optionalContentGroup);
      formsInProgress = new List<PdfCosStream>();
    }

    /// <summary>
    /// Compares by reference, so a form counts as in progress only when the very same stream object
    /// is already being parsed further up the chain.
    /// </summary>
    private bool IsFormInProgress(PdfCosStream form)
    {
      for (int i = 0; i < formsInProgress.Count; i++)
      {
        if (ReferenceEquals(formsInProgress[i], form))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns null when the stack is empty, which can happen after more end-marked-content
    /// operators than begin operators.
    /// </summary>
    internal PdfOptionalContentBase CurrentOptionalContentGroup
    {
      get
      {
        PdfOptionalContentBase result = null;

        if (optionalContentGroups.Count > 0)
          result = optionalContentGroups.Peek();

        return result;
      }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers see visuals added by later operators.
    /// </summary>
    internal List<PdfVisualObject> VisualObjects
    {
      get
      {
        return visualObjects;
      }
    }

    /// <summary>
    /// Dispatches one operator. The local gs is the graphics state on top of the stack when the
    /// call starts, so every branch reads and writes that state, and visuals receive their own
    /// copies of the CTM and text matrix taken at creation time.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      DatabaseQueue streamProcessorEventArgs = context as DatabaseQueue;
      graphicsStateOp.Context = streamProcessorEventArgs;

      PdfGraphicsState gs = this.graphicsState.Peek();

      if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
      {
        bool validMarkedContent = false;

        var optionalContentGroup = CurrentOptionalContentGroup;

        if (objectOperands.Count > 0)
        {
          var markKind = objectOperands[0] as PdfCosName;

          if (markKind != null)
          {
            // The section counts as valid for optional content only when its tag name equals the
            // string returned by AssistantResolver.AllocateStore; otherwise the group inherited
            // from the enclosing section is kept.
            validMarkedContent = markKind.Value == AssistantResolver.AllocateStore(454546);
          }
        }

        if (objectOperands.Count > 1)
        {
          var propertyDict = objectOperands[1] as PdfCosDictionary;

          if (propertyDict != null)
          {
            int mcid = propertyDict.ExtractBookmark(PdfNames.MCID, -1);
            // An identifier from the property dictionary is taken only when none is active, so for
            // nested sections the outermost identifier wins. For example, with MCID 3 active, an
            // inner section with MCID 7 still leaves 3 in place.
            if (mcid != -1 && markedContentID == -1)
            {
              markedContentID = mcid;
            }
          }

          var resourceID = objectOperands[1] as PdfCosName;

          // A resource name as the second operand replaces the inherited group only for a valid
          // tag; the name is resolved through the content stream container.
          if (resourceID != null && validMarkedContent)
          {
            var resourceIDStr = resourceID.Value;

            optionalContentGroup = contentStreamContainer.CheckAssembly(resourceIDStr);
          }
        }

        // Depth counting starts once an identifier is active. For example, BDC with MCID 5 gives
        // count 1, a nested BMC gives 2, and two EMCs bring it to 0, which resets the identifier
        // to -1.
        if (markedContentID != -1)
          markerCount += 1;

        optionalContentGroups.Push(optionalContentGroup);

        // Call stream event operator
        graphicsStateOp.BatchBuildDomain(gs);
        // The marked-content operator is also handed to the text helper, after it receives the
        // current graphics state.
        graphicsStateOp.HandleOperator(op, doubleOperands, objectOperands);
      }
      else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
      {
        // Plain marked content only deepens the count inside an identified section and repeats the
        // current group, so the matching end operator pops a matching entry.
        if (markerCount > 0)
          markerCount += 1;

        optionalContentGroups.Push(CurrentOptionalContentGroup);
      }
      else if (op == PdfContentStreamOperatorType.EndMarkedContent)
      {
        if (markerCount > 0)
          markerCount -= 1;

        // When the outermost identified section closes, later visuals carry -1 again.
        if (markerCount == 0)
          markedContentID = -1;

        // The guard prevents an exception when a stream has more end than begin operators.
        if (optionalContentGroups.Count > 0)
          optionalContentGroups.Pop();
      }
      else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
      {
        // The saved state is a new object filled from the current one, so changes after the save
        // leave the earlier state untouched for the matching restore.
        PdfGraphicsState newGState = new PdfGraphicsState();
        newGState.UpdateFromGraphicsState(gs);
        graphicsState.Push(newGState);
      }
      else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
      {
        // The bottom state is never popped, so unbalanced restores leave the initial state in
        // place.
        if (graphicsState.Count > 1)
        {
          PdfGraphicsState newGState = graphicsState.Pop();
        }
      }
      else if (op == PdfContentStreamOperatorType.SetGraphicsState)
      {
        // Records the resource name on the state and looks the ExtGState dictionary up through the
        // current resource owner, which for a nested form is the form stream itself.
        PdfCosName gsName = objectOperands[0] as PdfCosName;
        gs.HideTreeNode = gsName.Value;
        var gsDict = PdfContentStreamContainer.PrintTeltanex(streamProcessorEventArgs.ShowComponent, PdfNames.ExtGState, gsName) as PdfCosDictionary;

        if (gsDict != null)
        {
          // Each entry falls back to the current value, so keys missing from the dictionary leave
          // those settings unchanged.
          gs.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, gs.LineWidth);
          gs.LineCap = (PdfLineCap)(int)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)gs.LineCap);
          gs.LineJoin = (PdfLineJoin)(int)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)gs.LineJoin);
          gs.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, gs.MiterLimit);
          gs.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, gs.FillAlpha);
          gs.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, gs.StrokeAlpha);
          gs.FillOverprint = gsDict.GetKeyValueAsBool(PdfNames.op, gs.FillOverprint);
          gs.StrokeOverprint = gsDict.GetKeyValueAsBool(PdfNames.OP, gs.StrokeOverprint);
          gs.OverprintMode = gsDict.ExtractBookmark(PdfNames.OPM, gs.OverprintMode);
          try
          {
            string blendMode = gsDict.GetKeyValueAsString(PdfNames.BM, AssistantResolver.AllocateStore(14920));
            // The first character of the name value is dropped before a case-insensitive enum
            // parse; when parsing fails, the previous blend mode stays in effect.
            gs.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), blendMode.Substring(1), true);
          }
          catch
          {
            //custom blend mod or named blend mode not supported.
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
      {
        HandleConcatenateMatrix(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineWidth)
      {
        HandleSetLineWidth(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineCap)
      {
        HandleSetLineCap(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineJoin)
      {
        HandleSetLineJoin(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
      {
        HandleSetLineDashPattern(gs, doubleOperands, objectOperands);
      }
      else if ((op == PdfContentStreamOperatorType.MoveTo) ||
              (op == PdfContentStreamOperatorType.LineTo))
      {
        // Point coordinates are read from operand index 1 onward, as in every path branch below.
        PdfPathItem pathItem = new PdfPathItem((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo);
        pathItem.Points = new PdfPoint[]{ new PdfPoint(doubleOperands[1], doubleOperands[2]) };
        pathItems.Add(pathItem);
      }
      else if (op == PdfContentStreamOperatorType.CCurveTo)
      {
        PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CCurveTo);
        pathItem.Points = new PdfPoint[]{ new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };
        pathItems.Add(pathItem);
      }
      else if ((op == PdfContentStreamOperatorType.VCurveTo) ||
              (op == PdfContentStreamOperatorType.YCurveTo))
      {
        PdfPathItem pathItem = new PdfPathItem((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo);
        pathItem.Points = new PdfPoint[]{ new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };
        pathItems.Add(pathItem);
      }
      else if (op == PdfContentStreamOperatorType.Rectangle)
      {
        PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.Rectangle);
        // The rectangle is stored by two opposite corners. For example, operands x=10, y=20,
        // w=100, h=50 give points (10,20) and (110,70).
        pathItem.Points = new PdfPoint[]{ new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };
        pathItems.Add(pathItem);
      }
      else if (op == PdfContentStreamOperatorType.CloseSubpath)
      {
        PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
        pathItems.Add(pathItem);
      }
      else if (op == PdfContentStreamOperatorType.Stroke)
      {
        CreatePathVisual(gs);
      }
      else if (op == PdfContentStreamOperatorType.CloseStroke)
      {
        // The closing segment is appended before stroking, so the stroked visual includes it.
        PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
        pathItems.Add(pathItem);
        CreatePathVisual(gs);
      }
      else if ((op == PdfContentStreamOperatorType.FillNonZero) ||
              (op == PdfContentStreamOperatorType.FillNonZero2) ||
              (op == PdfContentStreamOperatorType.FillOddEven))
      {
        // All three fill operators share one helper; only the odd-even form selects the alternate
        // fill rule.
        CreateFillVisual(gs, op);
      }
      else if ((op == PdfContentStreamOperatorType.FillNonZeroStroke) ||
              (op == PdfContentStreamOperatorType.FillEvenOddStroke))
      {
        CreateFillStrokeVisual(gs, op);
      }
      else if ((op == PdfContentStreamOperatorType.CloseFillNonZeroStroke) ||
              (op == PdfContentStreamOperatorType.CloseFillEvenOddStroke))
      {
        // The subpath is closed first, so both fill and stroke use the closed outline.
        PdfPathItem pathItem = new PdfPathItem(PdfPathItemType.CloseSubpath);
        pathItems.Add(pathItem);
        CreateFillStrokeVisual(gs, op);
      }
      else if (op == PdfContentStreamOperatorType.EndPath)
      {
        // End-path either discards a path that was just used for clipping or keeps an unpainted
        // path as a visual with no pen or brush.
        CreatePathClippingVisual(gs);
      }
      else if ((op == PdfContentStreamOperatorType.SetClipNonZero) ||
               (op == PdfContentStreamOperatorType.SetClipEvenOdd))
      {
        // Builds the clipping visual from the current path but leaves the path in place, so the
        // painting or end-path operator that follows still sees the same items.
        CreateClippingVisual(gs, op);
      }
      else if (op == PdfContentStreamOperatorType.DisplayXObject)
      {
        PdfCosName xObjectName = objectOperands[0] as PdfCosName;

        // Load xobject either from file or parameter
        var xObject = PdfContentStreamContainer.PrintTeltanex(streamProcessorEventArgs.ShowComponent, PdfNames.XObject, xObjectName) as PdfCosStream;

        // A name that does not resolve to a stream is ignored, and no visual is produced.
        if (xObject != null)
        {
          string subType = xObject.BatchBuildPartition(AssistantResolver.AllocateStore(439), "");

          if (subType == AssistantResolver.AllocateStore(12840))
          {
            // Pixel data is decoded only when the context asks for it; otherwise an empty image
            // carries just geometry and metadata.
            PdfVisualImage imageContent = streamProcessorEventArgs.CloseStore ? PdfImageDecoder.Decode(xObject, false, true, false, null) : new PdfVisualImage();

            imageContent.ImageID = xObjectName.Value;

            // Image space is the unit square, so mapping its four corners through the CTM gives
            // the image's placement on the page.
            PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            gs.CTM.TransformPoints(imageCorners);
            imageContent.ImageCorners = imageCorners;
            imageContent.Width = xObject.ExtractBookmark(PdfNames.Width, 0);
            imageContent.Height = xObject.ExtractBookmark(PdfNames.Height, 0);

            // Resolution is pixels per 72 units of display size. For example, 300 pixels shown
            // over 144 units gives 300 * 72 / 144 = 150 dpi. The check avoids dividing by zero.
            if (imageContent.DisplayWidth != 0)
            {
              imageContent.DpiX = imageContent.Width * 72 / imageContent.DisplayWidth;
            }
            if (imageContent.DisplayHeight != 0)
            {
              imageContent.DpiY = imageContent.Height * 72 / imageContent.DisplayHeight;
            }

            imageContent.BitsPerComponent = xObject.ExtractBookmark(PdfNames.BitsPerComponent, 0);

            if (xObject[PdfNames.ColorSpace] != null)
            {
              imageContent.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);
            }

            // The visual receives a copy of the CTM and a new state object filled from the current
            // clip, alpha, overprint and state name, so later changes to gs do not alter it.
            PdfVisualObject visual = new PdfImageVisualObject(imageContent, contentStreamContainer);
            visual.CTM = new PdfMatrix(gs.CTM);
            visual.GraphicsState = new PdfVisualObjectGraphicsState();
            visual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
            visual.GraphicsState.FillAlpha = gs.FillAlpha;
            visual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            visual.GraphicsState.FillOverprint = gs.FillOverprint;
            visual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            visual.GraphicsState.OverprintMode = gs.OverprintMode;
            visual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
            visual.MarkedContentIdentifier = markedContentID;
            visual.OptionalContentGroup = CurrentOptionalContentGroup;
            this.visualObjects.Add(visual);
          }
          else if (subType == AssistantResolver.AllocateStore(14555) && !IsFormInProgress(xObject))
          {
            // A form matrix is applied on top of the current CTM before the form's content is
            // parsed.
            var matrix = xObject[PdfNames.Matrix] as PdfCosArray;
            if (matrix != null)
            {
              var formCTM = new PdfMatrix(matrix.BatchBuildTemplate());

              // gs is rebound to the state returned by PdfGraphicsState.Create before the
              // multiplication, and the later corner mapping and form visual use that rebound
              // state.
              gs = PdfGraphicsState.Create(gs);

              gs.CTM.Multiply(formCTM);
            }

            // The nested manager starts from this state, marked-content identifier and optional
            // content group and reuses the same work buffer.
            ActivityManager xobjCe = new ActivityManager(gs, new PdfFormXObject(xObject), markedContentID, CurrentOptionalContentGroup, workBuffer);

            // For the duration of the nested parse, the form is linked to its caller through
            // Parent and becomes the resource owner, so its named resources are found first. Both
            // changes are undone after the parse.
            xObject[PdfNames.Parent] = streamProcessorEventArgs.ShowComponent;
            var parent = streamProcessorEventArgs.ShowComponent;
            streamProcessorEventArgs.ShowComponent = xObject;

            xobjCe.Context = streamProcessorEventArgs;
            // The nested manager shares this list, and the form is registered before parsing, so a
            // form that reaches itself through any depth is skipped.
            xobjCe.formsInProgress = formsInProgress;
            formsInProgress.Add(xObject);
            // The finally block removes the entry even when parsing throws, which keeps the shared
            // list matched to the current nesting chain.
            try
            {
              xobjCe.ParseContent(xObject.DecodedStream, true, true);
            }
            finally
            {
              formsInProgress.RemoveAt(formsInProgress.Count - 1);
            }

            // This runs only when parsing succeeds, because the finally above covers just the list
            // entry.
            xObject[PdfNames.Parent] = null;

            streamProcessorEventArgs.ShowComponent = parent;


            // Depending on the context flag, the form's visuals are either wrapped in one form
            // visual with its bounding box or appended directly to this list.
            if (streamProcessorEventArgs.PrintOutline)
            {
              // Obtain visual objects
              PdfPoint[] formCorners = null;
              double minX = 0, minY = 0, maxX = 0, maxY = 0;
              PdfCosArray bbox = xObject[PdfNames.BBox] as PdfCosArray;
              if (bbox != null)
              {
                var d = bbox.BatchBuildTemplate();

                // The bounding box is normalized, so reversed coordinates still give a positive
                // size. For example, [100 0 0 50] gives min (0,0), max (100,50), width 100 and
                // height 50. Without a BBox, the width and height stay 0 and the corners stay
                // null.
                minX = Math.Min(d[0], d[2]);
                minY = Math.Min(d[1], d[3]);
                maxX = Math.Max(d[0], d[2]);
                maxY = Math.Max(d[1], d[3]);

                formCorners = new PdfPoint[]{ new PdfPoint(minX, minY), new PdfPoint(maxX, minY), new PdfPoint(maxX, maxY), new PdfPoint(minX, maxY) };
                gs.CTM.TransformPoints(formCorners);
              }
              // The child visuals are copied into a new list before being wrapped in the
              // collection.
              List<PdfVisualObject> childVisualObjects = new List<PdfVisualObject>();
              for (int i = 0; i < xobjCe.VisualObjects.Count; i++)
              {
                childVisualObjects.Add(xobjCe.VisualObjects[i]);
              }
              PdfFormXObjectVisualObject visual = new PdfFormXObjectVisualObject(contentStreamContainer);
              visual.FormXObjectID = xObjectName.Value;
              visual.VisualObjects = new PdfVisualObjectCollection(childVisualObjects);
              visual.CTM = new PdfMatrix(gs.CTM);
              visual.GraphicsState = new PdfVisualObjectGraphicsState();
              visual.GraphicsState.FillAlpha = gs.FillAlpha;
              visual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
              visual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
              visual.GraphicsState.FillOverprint = gs.FillOverprint;
              visual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
              visual.GraphicsState.OverprintMode = gs.OverprintMode;
              visual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
              visual.FormXObjectCorners = formCorners;
              visual.Width = maxX - minX;
              visual.Height = maxY - minY;

              var group = xObject[PdfNames.Group] as PdfCosDictionary;

              if (group != null)
              {
                // A Group entry attaches transparency group information to the form visual.
                visual.TransparencyGroup = PdfGroupXObject.BuildPlugin(group);
              }

              visual.MarkedContentIdentifier = markedContentID;
              visual.OptionalContentGroup = CurrentOptionalContentGroup;
              this.visualObjects.Add(visual);
            }
            else
            {
              // When flattened, the child visuals keep their own marked-content identifier and
              // optional content group.
              for (int i = 0; i < xobjCe.VisualObjects.Count; i++)
              {
                this.visualObjects.Add(xobjCe.VisualObjects[i]);
              }
            }
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginImage)
      {
        // Reads the inline image's parameter dictionary from the work buffer.
        PdfCosDictionary imageDictionary = parentWrapper.DeleteDirectory(workBuffer, 0L, 0);

        PdfVisualImage imageContent = new PdfVisualImage();
        // Inline images have no resource name, so the identifier stays null.
        imageContent.ImageID = null;


        PdfPoint[] imageCorners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
        gs.CTM.TransformPoints(imageCorners);
        imageContent.ImageCorners = imageCorners;
        // Each dimension is looked up under one key and, when that yields 0, under a second key.
        imageContent.Width = imageDictionary.ExtractBookmark(AssistantResolver.AllocateStore(25363), 0);
        if (imageContent.Width == 0)
        {
          imageContent.Width = imageDictionary.ExtractBookmark(AssistantResolver.AllocateStore(13143), 0);
        }
        imageContent.Height = imageDictionary.ExtractBookmark(AssistantResolver.AllocateStore(25376), 0);
        if (imageContent.Height == 0)
        {
          imageContent.Height = imageDictionary.ExtractBookmark(AssistantResolver.AllocateStore(26114), 0);
        }

        if (imageContent.DisplayWidth != 0)
        {
          imageContent.DpiX = imageContent.Width * 72 / imageContent.DisplayWidth;
        }
        if (imageContent.DisplayHeight != 0)
        {
          imageContent.DpiY = imageContent.Height * 72 / imageContent.DisplayHeight;
        }

        // The inline data is decoded against a container for the current resource owner; only the
        // stream, color space and bits per component are taken from the result, and they are
        // skipped when the result is null.
        PdfVisualImage imageCos = HandleInlineImage(new PdfContentStreamContainer(streamProcessorEventArgs.ShowComponent as PdfCosDictionaryContainer), imageDictionary, streamProcessorEventArgs.CloseStore, null);

        if (imageCos != null)
        {
          imageContent.ImageStream = imageCos.ImageStream;
          imageContent.ColorSpace = imageCos.ColorSpace;
          imageContent.BitsPerComponent = imageCos.BitsPerComponent;
        }

        PdfVisualObject visual = new PdfImageVisualObject(imageContent, contentStreamContainer);
        visual.CTM = new PdfMatrix(gs.CTM);
        visual.GraphicsState = new PdfVisualObjectGraphicsState();
        visual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
        visual.GraphicsState.FillAlpha = gs.FillAlpha;
        visual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
        visual.GraphicsState.FillOverprint = gs.FillOverprint;
        visual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
        visual.GraphicsState.OverprintMode = gs.OverprintMode;
        visual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
        visual.MarkedContentIdentifier = markedContentID;
        visual.OptionalContentGroup = CurrentOptionalContentGroup;
        visualObjects.Add(visual);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
      {
        HandleSetStrokeColorSpace(gs, streamProcessorEventArgs.ShowComponent, objectOperands[0] as PdfCosName);
      }
      else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
      {
        HandleSetFillColorSpace(gs, streamProcessorEventArgs.ShowComponent, objectOperands[0] as PdfCosName);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColor)
      {
        HandleSetStrokeColor(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
      {
        HandleSetStrokeColor(gs, doubleOperands);

        // If last operand is a name, it contains a pattern color space
        if (objectOperands.Count > 0)
        {
          // The pattern name is used only when the stroke color space is already Pattern;
          // otherwise only the numeric components from the line above apply.
          if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            PdfPattern pattern = null;
            var patternName = objectOperands[0] as PdfCosName;

            var patternDict = PdfContentStreamContainer.PrintTeltanex(streamProcessorEventArgs.ShowComponent, PdfNames.Pattern, patternName) as PdfCosDictionary;

            if (patternDict != null)
            {
              // When the name does not resolve, pattern stays null and the pattern color space is
              // still built around it.
              pattern = PdfPattern.CloseTemplate(patternDict);
            }

            gs.StrokePatternColorID = patternName.Value;
            gs.StrokeColorSpace = new PdfPatternColorSpace(pattern);
            gs.StrokeColorSpace.ExitProcess = patternName.Value;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.SetFillColor)
      {
        HandleSetFillColor(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetFillColorN)
      {
        HandleSetFillColor(gs, doubleOperands);
        // If last operand is a name, it contains a pattern color space
        if (objectOperands.Count > 0)
        {
          // This mirrors the stroke branch for the fill color space.
          if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            PdfPattern pattern = null;
            var patternName = objectOperands[0] as PdfCosName;

            var patternDict = PdfContentStreamContainer.PrintTeltanex(streamProcessorEventArgs.ShowComponent, PdfNames.Pattern, patternName) as PdfCosDictionary;

            if (patternDict != null)
            {
              pattern = PdfPattern.CloseTemplate(patternDict);
            }

            gs.FillPatternColorID = patternName.Value;
            gs.FillColorSpace = new PdfPatternColorSpace(pattern);
            gs.FillColorSpace.ExitProcess = patternName.Value;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.SetRgbStroke)
      {
        HandleSetRgbStroke(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetRgbFill)
      {
        HandleSetRgbFill(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetCmykStroke)
      {
        HandleSetCmykStroke(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetCmykFill)
      {
        HandleSetCmykFill(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetGrayStroke)
      {
        HandleSetGrayStroke(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetGrayFill)
      {
        HandleSetGrayFill(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetShading)
      {
        if (objectOperands.Count > 0)
        {
          var shadingName = objectOperands[0] as PdfCosName;

          // A shading operator paints on its own, without a path, so it becomes a standalone
          // shading visual clipped by the current clip.
          var shadingDictionary = PdfContentStreamContainer.PrintTeltanex(streamProcessorEventArgs.ShowComponent, PdfNames.Shading, shadingName) as PdfCosDictionaryContainer;

          if (shadingDictionary != null)
          {
            var shading = PdfShading.DeleteDirectory(shadingDictionary);

            PdfShadingVisualObject visual = new PdfShadingVisualObject(contentStreamContainer);
            visual.Shading = shading;
            visual.ShadingID = shadingName.Value;
            visual.CTM = new PdfMatrix(gs.CTM);
            visual.GraphicsState = new PdfVisualObjectGraphicsState();
            visual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
            visual.GraphicsState.FillAlpha = gs.FillAlpha;
            visual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
            visual.GraphicsState.FillOverprint = gs.FillOverprint;
            visual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
            visual.GraphicsState.OverprintMode = gs.OverprintMode;
            visual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
            visual.MarkedContentIdentifier = markedContentID;
            visual.OptionalContentGroup = CurrentOptionalContentGroup;
            this.visualObjects.Add(visual);
          }
        }
      }
        // Text positioning
      else if (op == PdfContentStreamOperatorType.BeginText)
      {
        HandleBeginText(gs);
      }
      else if (op == PdfContentStreamOperatorType.SetTextMatrix)
      {
        HandleSetTextMatrix(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveTextPosition)
      {
        HandleMoveTextPosition(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
      {
        HandleMoveTextPositionSetLeading(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
      {
        HandleMoveStartNextTextLine(gs);
      }
        // Text State
      else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
      {
        HandleSetCharacterSpacing(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetWordSpacing)
      {
        HandleSetWordSpacing(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
      {
        HandleSetTextHorizontalScaling(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextLeading)
      {
        HandleSetTextLeading(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextRendering)
      {
        HandleSetTextRendering(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextRise)
      {
        HandleSetTextRise(gs, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
      {
        // Font selection is handled entirely by the text helper, after it receives the current
        // graphics state.
        graphicsStateOp.BatchBuildDomain(gs);
        graphicsStateOp.HandleOperator (op, doubleOperands, objectOperands);
      }
      else if ((op == PdfContentStreamOperatorType.ShowText) ||
              (op == PdfContentStreamOperatorType.ShowText2) ||
              (op == PdfContentStreamOperatorType.ShowText3) ||
              (op == PdfContentStreamOperatorType.ShowText4))
      {
        // The text helper fills DisposeSolution with the runs produced by this show-text operator.
        graphicsStateOp.BatchBuildDomain (gs);
        graphicsStateOp.HandleOperator (op, doubleOperands, objectOperands);

        // Each run becomes one text visual with copies of the CTM and text matrix and with the
        // spacing, scaling, rise and font values current at this point.
        for (int i = 0; i < graphicsStateOp.DisposeSolution.Count; i++)
        {
          PdfTextVisualObject visual = new PdfTextVisualObject(graphicsStateOp.DisposeSolution[i], contentStreamContainer);
          visual.RenderingMode = gs.TextRenderingMode;
          visual.CTM = new PdfMatrix(gs.CTM);
          visual.TextMatrix = new PdfMatrix(gs.Tm);
          visual.GraphicsState = new PdfVisualObjectGraphicsState();
          visual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
          visual.GraphicsState.FillAlpha = gs.FillAlpha;
          visual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
          visual.GraphicsState.FillOverprint = gs.FillOverprint;
          visual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
          visual.GraphicsState.OverprintMode = gs.OverprintMode;
          visual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
          visual.CharacterSpacing = gs.CharacterSpacing;
          visual.WordSpacing = gs.WordSpacing;
          visual.HorizontalScaling = gs.HorizontalScaling;
          visual.TextLeading = gs.TextLeading;
          visual.TextRise = gs.TextRise;
          visual.DisableTextFile = gs.FontDictionary;
          visual.SaveDisk = gs.FontDictionaryID;
          visual.MarkedContentIdentifier = markedContentID;
          visual.OptionalContentGroup = CurrentOptionalContentGroup;
          visualObjects.Add(visual);
        }

        // Reset stored text strings
        graphicsStateOp.DisposeSolution.Clear();
      }
    }

    /// <summary>
    /// A Pattern stroke color space gives a pattern pen, and any other color space gives a solid
    /// pen. Cap, join and dash settings are then copied from the state.
    /// </summary>
    private void UpdatePen(PdfGraphicsState gs, PdfPathVisualObject pathVisual)
    {
      if (gs.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
      {
        var color = gs.StrokeColorSpace.UnregisterDeployment(gs.StrokeColor) as PdfPatternColor;
        pathVisual.Pen = new PdfPatternPen(color, gs.LineWidth);
      }
      else
      {
        pathVisual.Pen = new PdfPen(gs.StrokeColorSpace.UnregisterDeployment(gs.StrokeColor), gs.LineWidth);
      }
      pathVisual.Pen.LineCap = gs.LineCap;
      pathVisual.Pen.LineJoin = gs.LineJoin;
      pathVisual.Pen.DashPattern = gs.DashPattern;
      pathVisual.Pen.DashOffset = gs.DashPhase;
    }

    /// <summary>
    /// Builds a new PdfPathItem from each stored item and writes its points through the CTM into
    /// the new item, so the result is in device space. Items without points, such as close-subpath,
    /// are passed through.
    /// </summary>
    private List<PdfPathItem> AddCTMToPath(PdfGraphicsState gs)
    {
      List<PdfPathItem> pathParts = new List<PdfPathItem>();
      for (int i = 0; i < pathItems.Count; i++)
      {
        PdfPathItem pathItem = new PdfPathItem(pathItems[i]);

        if (pathItem.Points != null)
        {
          for (int j = 0; j < pathItem.Points.Length; j++)
          {
            pathItem.Points[j] = gs.CTM.TransformPoint(pathItem.Points[j]);
          }
        }

        pathParts.Add(pathItem);
      }

      return pathParts;
    }

    /// <summary>
    /// Stroke-only visual: it gets a pen but no brush, and the path buffer is then replaced so the
    /// next path starts empty.
    /// </summary>
    private void CreatePathVisual(PdfGraphicsState gs)
    {
      List<PdfPathItem> pathParts = AddCTMToPath(gs);

      PdfPathVisualObject pathVisual = new PdfPathVisualObject(contentStreamContainer);
      pathVisual.PathItems = new PdfPathItemCollection(pathParts);

      UpdatePen(gs, pathVisual);

      pathVisual.CTM = new PdfMatrix(gs.CTM);
      pathVisual.GraphicsState = new PdfVisualObjectGraphicsState();
      pathVisual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
      pathVisual.GraphicsState.FillAlpha = gs.FillAlpha;
      pathVisual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
      pathVisual.GraphicsState.FillOverprint = gs.FillOverprint;
      pathVisual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
      pathVisual.GraphicsState.OverprintMode = gs.OverprintMode;
      pathVisual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
      pathVisual.MarkedContentIdentifier = markedContentID;
      pathVisual.OptionalContentGroup = CurrentOptionalContentGroup;
      visualObjects.Add(pathVisual);
      pathItems = new List<PdfPathItem>();
    }

    /// <summary>
    /// Handles end-path. An empty path produces nothing. If the last visual is a clipping path, the
    /// path was already consumed by the clip operator and is just discarded; otherwise the path
    /// becomes a visual with neither pen nor brush.
    /// </summary>
    private void CreatePathClippingVisual(PdfGraphicsState gs)
    {
      if (pathItems.Count == 0)
        return;

      // For the sequence clip then end-path, the clip operator leaves pathItems intact, and this
      // check stops the same outline being emitted twice.
      if (visualObjects.Count > 0)
      {
        var lastPathVisual = visualObjects[visualObjects.Count - 1] as PdfPathVisualObject;

        if (lastPathVisual != null && lastPathVisual.IsClippingPath)
        {
          pathItems = new List<PdfPathItem>();
          return;
        }
      }

      List<PdfPathItem> pathParts = AddCTMToPath(gs);

      PdfPathVisualObject pathVisual = new PdfPathVisualObject(contentStreamContainer);
      pathVisual.PathItems = new PdfPathItemCollection(pathParts);

      pathVisual.CTM = new PdfMatrix(gs.CTM);
      pathVisual.GraphicsState = new PdfVisualObjectGraphicsState();
      pathVisual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
      pathVisual.GraphicsState.FillAlpha = gs.FillAlpha;
      pathVisual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
      pathVisual.GraphicsState.FillOverprint = gs.FillOverprint;
      pathVisual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
      pathVisual.GraphicsState.OverprintMode = gs.OverprintMode;
      pathVisual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
      pathVisual.MarkedContentIdentifier = markedContentID;
      pathVisual.OptionalContentGroup = CurrentOptionalContentGroup;
      visualObjects.Add(pathVisual);
      pathItems = new List<PdfPathItem>();
    }

    /// <summary>
    /// Fill-only visual: a pattern fill color space gives a pattern brush, and any other color
    /// space gives a solid brush.
    /// </summary>
    private void CreateFillVisual(PdfGraphicsState gs, PdfContentStreamOperatorType operatorType)
    {
      List<PdfPathItem> pathParts = AddCTMToPath(gs);

      PdfPathVisualObject pathVisual = new PdfPathVisualObject(contentStreamContainer);
      pathVisual.PathItems = new PdfPathItemCollection(pathParts);
      // Only FillOddEven maps to the alternate rule; FillNonZero and FillNonZero2 both map to
      // winding.
      pathVisual.FillMode = (operatorType == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.Alternate : PdfFillMode.Winding;

      if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
      {
        var color = gs.FillColorSpace.UnregisterDeployment(gs.FillColor) as PdfPatternColor;
        pathVisual.Brush = new PdfPatternBrush(color);
      }
      else
      {
        pathVisual.Brush = new PdfBrush(gs.FillColorSpace.UnregisterDeployment(gs.FillColor));
      }
      pathVisual.CTM = new PdfMatrix(gs.CTM);
      pathVisual.GraphicsState = new PdfVisualObjectGraphicsState();
      pathVisual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
      pathVisual.GraphicsState.FillAlpha = gs.FillAlpha;
      pathVisual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
      pathVisual.GraphicsState.FillOverprint = gs.FillOverprint;
      pathVisual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
      pathVisual.GraphicsState.OverprintMode = gs.OverprintMode;
      pathVisual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
      pathVisual.MarkedContentIdentifier = markedContentID;
      pathVisual.OptionalContentGroup = CurrentOptionalContentGroup;
      visualObjects.Add(pathVisual);
      pathItems = new List<PdfPathItem>();
    }

    /// <summary>
    /// Combined fill and stroke visual: it uses the same pen logic as strokes and the same brush
    /// logic as fills. The path buffer is cleared afterwards.
    /// </summary>
    private void CreateFillStrokeVisual(PdfGraphicsState gs, PdfContentStreamOperatorType operatorType)
    {
      List<PdfPathItem> pathParts = AddCTMToPath(gs);

      PdfPathVisualObject pathVisual = new PdfPathVisualObject(contentStreamContainer);
      pathVisual.PathItems = new PdfPathItemCollection(pathParts);

      // Both even-odd operators give Alternate. The nonzero forms give Winding.
      pathVisual.FillMode = (operatorType == PdfContentStreamOperatorType.FillEvenOddStroke || operatorType == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.Alternate : PdfFillMode.Winding;
      UpdatePen(gs, pathVisual);

      if (gs.FillColorSpace.Type == PdfColorSpaceType.Pattern)
      {
        var color = gs.FillColorSpace.UnregisterDeployment(gs.FillColor) as PdfPatternColor;
        pathVisual.Brush = new PdfPatternBrush(color);
      }
      else
      {
        pathVisual.Brush = new PdfBrush(gs.FillColorSpace.UnregisterDeployment(gs.FillColor));
      }
      pathVisual.CTM = new PdfMatrix(gs.CTM);
      pathVisual.GraphicsState = new PdfVisualObjectGraphicsState();
      pathVisual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
      pathVisual.GraphicsState.FillAlpha = gs.FillAlpha;
      pathVisual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
      pathVisual.GraphicsState.FillOverprint = gs.FillOverprint;
      pathVisual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
      pathVisual.GraphicsState.OverprintMode = gs.OverprintMode;
      pathVisual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
      pathVisual.MarkedContentIdentifier = markedContentID;
      pathVisual.OptionalContentGroup = CurrentOptionalContentGroup;
      visualObjects.Add(pathVisual);
      pathItems = new List<PdfPathItem>();
    }

    /// <summary>
    /// Records the current path as a clipping visual and installs it as the state's clip, so
    /// visuals created later under this state carry it as their clipping path.
    /// </summary>
    private void CreateClippingVisual(PdfGraphicsState gs, PdfContentStreamOperatorType operatorType)
    {
      List<PdfPathItem> pathParts = AddCTMToPath(gs);

      PdfPathVisualObject pathVisual = new PdfPathVisualObject(contentStreamContainer);
      pathVisual.PathItems = new PdfPathItemCollection(pathParts);
      pathVisual.FillMode = (operatorType == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.Alternate : PdfFillMode.Winding;
      pathVisual.IsClippingPath = true;
      pathVisual.CTM = new PdfMatrix(gs.CTM);
      pathVisual.GraphicsState = new PdfVisualObjectGraphicsState();
      pathVisual.GraphicsState.ClippingPath = gs.BatchBuildTemplate;
      pathVisual.GraphicsState.FillAlpha = gs.FillAlpha;
      pathVisual.GraphicsState.StrokeAlpha = gs.StrokeAlpha;
      pathVisual.GraphicsState.FillOverprint = gs.FillOverprint;
      pathVisual.GraphicsState.StrokeOverprint = gs.StrokeOverprint;
      pathVisual.GraphicsState.OverprintMode = gs.OverprintMode;
      pathVisual.GraphicsState.DeleteDirectory = gs.HideTreeNode;
      pathVisual.MarkedContentIdentifier = markedContentID;
      pathVisual.OptionalContentGroup = CurrentOptionalContentGroup;
      visualObjects.Add(pathVisual);
      // pathItems is deliberately left intact here; the following painting or end-path operator
      // consumes the same path and clears it.
      gs.BatchBuildTemplate = pathVisual;
    }
  }
}
