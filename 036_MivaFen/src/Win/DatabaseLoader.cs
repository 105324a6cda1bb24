/*
 * Walks one content stream operator by operator and turns it into a flat, ordered list of visual
 * objects: paths, images, shadings, text runs and nested forms. Each object carries a snapshot of
 * the current CTM, clipping path, alpha, overprint, ExtGState name, marked-content id and
 * optional-content group. HandleOperator is the single entry point: path-construction operators
 * collect items in lineCount, and painting or clipping operators turn that pending path into a
 * PdfPathVisualObject through UnregisterResource, which maps points through the CTM. Text
 * operators are passed to a ControlTable whose fragments are wrapped one object each. Form
 * XObjects recurse into a child DatabaseLoader that shares the ancestor set and the context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Graphics.OptionalContent;
using MivaFen.Imaging;
using MivaFen.Collections;
using MivaFen.Graphics.Operators;
using MivaFen.Annotations;
using System.IO;
using System.Text.RegularExpressions;


namespace MivaFen.Win
{
  /// <summary>
  /// Content parser that fills AttachAddin with visual objects for one content stream; each nested
  /// form stream is parsed by its own instance, whose results are merged back here.
  /// </summary>
  internal class DatabaseLoader : PdfContentParser
  {

    /// <summary>
    /// Optional-content groups mirroring marked-content nesting. The constructor seeds it with the
    /// inherited group, which may be null, so QuoteToolbar has a value outside any section; every
    /// BMC/BDC pushes one entry and every EMC pops one while entries remain.
    /// </summary>
    private Stack<PdfOptionalContentBase> handler;
    /// <summary>
    /// Text helper that receives text and BDC operators. Before each forwarded call it is given the
    /// current graphics state through UnregisterFunction; after show-text operators its FormatPane
    /// list is read and then cleared.
    /// </summary>
    private ControlTable filterPosition;
    /// <summary>
    /// Items of the path under construction, in untransformed operand coordinates. Every painting
    /// method replaces it with a new empty list, but ExtractStub leaves it as is, so the paint or
    /// end-path operator that follows a clip still sees the same items.
    /// </summary>
    private List<PdfPathItem> lineCount;
    /// <summary>
    /// Output objects in content-stream order, exposed through AttachAddin.
    /// </summary>
    private List<PdfVisualObject> userDataMap;
    /// <summary>
    /// Marked-content id stamped on every emitted object, -1 meaning none. It takes the first MCID
    /// found in a BDC property dictionary while none is active, and goes back to -1 when uriList
    /// reaches 0 on an EMC.
    /// </summary>
    private int parentId;
    /// <summary>
    /// Depth counter for the marked-content section that owns parentId; only moves while an id is
    /// active.
    /// </summary>
    private int uriList;

    /// <summary>
    /// Entry for a top-level stream: starts from a new graphics state with no inherited
    /// optional-content group. The int is the inherited marked-content id, -1 for none.
    /// </summary>
    internal DatabaseLoader(PdfContentStreamContainer previousMessage,
      int wrapperInitialized,
      byte[] fontCollection)
: this(new PdfGraphicsState(), previousMessage, wrapperInitialized, null, fontCollection)
    {
    }

    /// <summary>
    /// Full constructor, also used for form XObjects so the child inherits the caller's state,
    /// marked-content id and optional-content group. The byte buffer goes both to the base parser
    /// and to the ControlTable.
    /// </summary>
    internal DatabaseLoader(PdfGraphicsState previousMessage,
    PdfContentStreamContainer wrapperInitialized,
    int fontCollection,
    PdfOptionalContentBase handlerDisposed,
    byte[] windowCollection)
: base(wrapperInitialized, previousMessage, windowCollection)
    {

      userDataMap = new List<PdfVisualObject>();

      filterPosition = new ControlTable(wrapperInitialized, previousMessage, fontCollection, windowCollection);

      lineCount = new List<PdfPathItem>();

      parentId = fontCollection;
      // An inherited id counts as an already open section. Example: id 7 gives uriList 1, a BDC
      // inside the form raises it to 2 and its EMC lowers it to 1, keeping 7; only an EMC that
      // brings it to 0 clears parentId.
      uriList = (fontCollection != -1) ? 1 : 0;

      handler = new Stack<PdfOptionalContentBase>();
      // The bottom entry is pushed even when null; after that entry is popped, QuoteToolbar yields
      // null.
      handler.Push(handlerDisposed);
    }

    /// <summary>
    /// Current optional-content group: the top of the handler stack, or null when the stack is
    /// empty.
    /// </summary>
    internal PdfOptionalContentBase QuoteToolbar
    {
      get
      {
        PdfOptionalContentBase handlerDisposed = null;
        if (handler.Count > 0)
        {
          handlerDisposed = handler.Peek();
        }
        return handlerDisposed;
      }
    }

    /// <summary>
    /// Returns the live list itself, so objects added after the call still appear in it.
    /// </summary>
    internal List<PdfVisualObject> AttachAddin
    {
      get { return userDataMap; }
    }

    /// <summary>
    /// Dispatches one operator from the base parser. In the path and rectangle branches the numeric
    /// operands are read from index 1 upward. Most branches change the top graphics state in place,
    /// so their effect lasts until a RestoreGraphicsState pops that state.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op,
      double[] doubleOperands,
      List<PdfCosObject> objectOperands,
      HashSet<PdfCosDictionary> ancestors)
    {

      // The context must be a DialogStack: its SaveToolbox is the resource dictionary that the
      // ExtGState, XObject, Pattern and Shading lookups below search, and the same context is
      // handed to the ControlTable.
      DialogStack MyReportComplete = context as DialogStack;

      filterPosition.Context = MyReportComplete;

      //now see what operator is being processed and update graphics state
      PdfGraphicsState shCommandLine = this.graphicsState.Peek();

      // BDC: records whether the tag equals the name RebuildEmulator(489553) returns, picks up an
      // MCID from an inline property dictionary, and resolves a named property to a group through
      // the container only when the tag matched. Otherwise the group that is already current is
      // pushed again. The operator also goes to the ControlTable.
      if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
      {
        bool bOCOperator = false;
        PdfOptionalContentBase handlerDisposed = this.QuoteToolbar;

        if (objectOperands.Count > 0)
        {
          PdfCosName optName = objectOperands[0] as PdfCosName;
          bOCOperator = (optName != null && optName.Value == TreeNodeStream.RebuildEmulator(489553));
        }

        if (objectOperands.Count > 1)
        {
          PdfCosDictionary ocDict = objectOperands[1] as PdfCosDictionary;

          int mcid;

          // The second operand is either an inline dictionary or a name: only the dictionary form
          // can supply an MCID, and only the name form can select a new group.
          if (ocDict != null)
          {
            mcid = ocDict.AttachCondition(PdfNames.MCID, -1);

            if (mcid != -1)
            {
              // Only the outermost id is kept. Example: BDC with MCID 3 and then a nested BDC with
              // MCID 5 stamps objects inside both with 3.
              if (this.parentId == -1)
              {
                this.parentId = mcid;
              }
            }
          }

          PdfCosName ocOperand = objectOperands[1] as PdfCosName;

          if (ocOperand != null && bOCOperator)
          {
            string ocName = ocOperand.Value;

            handlerDisposed = this.contentStreamContainer.SplitDrive(ocName);
          }
        }

        // Depth is counted only while an id is active, so a BDC with no MCID outside any id
        // section leaves uriList at 0.
        if (this.parentId != -1)
        {
          uriList++;
        }

        // Pushed on every BDC, even when no group was resolved, so the matching EMC pops this
        // entry and not an outer one.
        this.handler.Push(handlerDisposed);

        // The ControlTable needs the current state before it processes the operator.
        this.filterPosition.UnregisterFunction(shCommandLine);
        this.filterPosition.HandleOperator(op, doubleOperands, objectOperands, ancestors);
      }
      else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
      {
        // BMC carries no properties: depth rises only inside an active id section, and the current
        // group is pushed again so it stays in effect and the later EMC keeps the stack balanced.
        if (uriList > 0)
        {
          uriList++;
        }
        this.handler.Push(QuoteToolbar);
      }
      else if (op == PdfContentStreamOperatorType.EndMarkedContent)
      {
        // Example: BDC with MCID 3 sets uriList to 1, a BMC raises it to 2; the first EMC lowers
        // it to 1 and keeps 3, and the second lowers it to 0 and resets the id to -1.
        if (uriList > 0)
        {
          uriList--;
        }

        // Also true when uriList was already 0, so an EMC outside any id section just leaves
        // parentId at -1.
        if (uriList == 0)
        {
          this.parentId = -1;
        }

        if (this.handler.Count > 0)
        {
          this.handler.Pop();
        }
      }
      else if (op == PdfContentStreamOperatorType.SaveGraphicsState)
      {
        // q pushes a new state filled from the current one, so later changes apply to the pushed
        // state and the saved one is restored as it was.
        PdfGraphicsState sfCheck = new PdfGraphicsState();
        sfCheck.UpdateFromGraphicsState(shCommandLine);
        this.graphicsState.Push(sfCheck);
      }
      else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
      {
        // Q discards the top state, making the one saved by the matching q current again.
        this.graphicsState.Pop();
      }
      else if (op == PdfContentStreamOperatorType.SetGraphicsState)
      {
        // The ExtGState name is kept on the state as ConnectImage and later copied into every
        // emitted object's RemoveContext; the dictionary itself is looked up in the current
        // resources.
        PdfCosName gsDictName = objectOperands[0] as PdfCosName;

        shCommandLine.ConnectImage = gsDictName.Value;

        PdfCosDictionary gsDict = PdfContentStreamContainer.AllocateTreeNode(MyReportComplete.SaveToolbox, PdfNames.ExtGState, gsDictName) as PdfCosDictionary;

        if (gsDict != null)
        {
          // Each key falls back to the state's current value, so keys missing from the dictionary
          // leave those settings unchanged.
          shCommandLine.LineWidth = gsDict.GetKeyValueAsNumber(PdfNames.LW, shCommandLine.LineWidth);

          shCommandLine.LineCap = (PdfLineCap)gsDict.GetKeyValueAsNumber(PdfNames.LC, (int)shCommandLine.LineCap);

          shCommandLine.LineJoin = (PdfLineJoin)gsDict.GetKeyValueAsNumber(PdfNames.LJ, (int)shCommandLine.LineJoin);

          shCommandLine.MiterLimit = gsDict.GetKeyValueAsNumber(PdfNames.ML, shCommandLine.MiterLimit);

          shCommandLine.FillAlpha = gsDict.GetKeyValueAsNumber(PdfNames.ca, shCommandLine.FillAlpha);
          shCommandLine.StrokeAlpha = gsDict.GetKeyValueAsNumber(PdfNames.CA, shCommandLine.StrokeAlpha);

          shCommandLine.FillOverprint = gsDict.GetKeyValueAsBool(PdfNames.op, shCommandLine.FillOverprint);

          shCommandLine.StrokeOverprint = gsDict.GetKeyValueAsBool(PdfNames.OP, shCommandLine.StrokeOverprint);

          shCommandLine.OverprintMode = gsDict.AttachCondition(PdfNames.OPM, shCommandLine.OverprintMode);

          try
          {
            // The blend mode string has its first character dropped and is parsed
            // case-insensitively into PdfBlendMode; any exception from reading or parsing is
            // swallowed and the previous blend mode remains.
            string strBlendMode = gsDict.GetKeyValueAsString(PdfNames.BM, TreeNodeStream.RebuildEmulator(21390));
            shCommandLine.BlendMode = (PdfBlendMode)Enum.Parse(typeof(PdfBlendMode), strBlendMode.Substring(1), true);
          }
          catch
          {
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
      {
        // Matrix, line-style, color and text-state operators are applied to the current state by
        // base-class helpers.
        HandleConcatenateMatrix(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineWidth)
      {
        HandleSetLineWidth(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineCap)
      {
        HandleSetLineCap(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineJoin)
      {
        HandleSetLineJoin(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetLineDashPattern)
      {
        HandleSetLineDashPattern(shCommandLine, doubleOperands, objectOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveTo || op == PdfContentStreamOperatorType.LineTo)
      {
        // Path operands are stored untransformed; the CTM is applied only when the path is
        // painted, using the CTM in effect at that moment.
        PdfPathItem SaveFilters = new PdfPathItem(((op == PdfContentStreamOperatorType.MoveTo) ? PdfPathItemType.MoveTo : PdfPathItemType.LineTo));

        SaveFilters.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]) };

        lineCount.Add(SaveFilters);
      }
      else if (op == PdfContentStreamOperatorType.CCurveTo)
      {
        PdfPathItem SaveFilters = new PdfPathItem(PdfPathItemType.CCurveTo);

        SaveFilters.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]), new PdfPoint(doubleOperands[5], doubleOperands[6]) };

        lineCount.Add(SaveFilters);
      }
      else if (op == PdfContentStreamOperatorType.VCurveTo || op == PdfContentStreamOperatorType.YCurveTo)
      {
        PdfPathItem SaveFilters = new PdfPathItem(((op == PdfContentStreamOperatorType.VCurveTo) ? PdfPathItemType.VCurveTo : PdfPathItemType.YCurveTo));

        SaveFilters.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[3], doubleOperands[4]) };

        lineCount.Add(SaveFilters);
      }
      else if (op == PdfContentStreamOperatorType.Rectangle)
      {
        PdfPathItem SaveFilters = new PdfPathItem(PdfPathItemType.Rectangle);

        // A rectangle is stored as two corners. Example: operands 10, 20, 30, 40 at indices 1 to 4
        // give (10,20) and (40,60).
        SaveFilters.Points = new PdfPoint[] { new PdfPoint(doubleOperands[1], doubleOperands[2]), new PdfPoint(doubleOperands[1] + doubleOperands[3], doubleOperands[2] + doubleOperands[4]) };

        lineCount.Add(SaveFilters);
      }
      else if (op == PdfContentStreamOperatorType.CloseSubpath)
      {
        PdfPathItem SaveFilters = new PdfPathItem(PdfPathItemType.CloseSubpath);

        lineCount.Add(SaveFilters);
      }
      else if (op == PdfContentStreamOperatorType.Stroke)
      {
        // Stroke only: the pending path becomes a path object with a pen.
        Delete(shCommandLine);
      }
      else if (op == PdfContentStreamOperatorType.CloseStroke)
      {
        // Closes the current subpath before stroking, by adding a CloseSubpath item first.
        PdfPathItem SaveFilters = new PdfPathItem(PdfPathItemType.CloseSubpath);

        lineCount.Add(SaveFilters);

        Delete(shCommandLine);
      }
      else if (op == PdfContentStreamOperatorType.FillNonZero || op == PdfContentStreamOperatorType.FillNonZero2 || op == PdfContentStreamOperatorType.FillOddEven)
      {
        // Fill only; the operator decides the fill rule inside FindIcon.
        FindIcon(shCommandLine, op);
      }
      else if (op == PdfContentStreamOperatorType.FillNonZeroStroke || op == PdfContentStreamOperatorType.FillEvenOddStroke)
      {
        // Fill and stroke in one object.
        QuoteForm(shCommandLine, op);
      }
      else if (op == PdfContentStreamOperatorType.CloseFillNonZeroStroke || op == PdfContentStreamOperatorType.CloseFillEvenOddStroke)
      {
        // Closes the subpath and then fills and strokes.
        PdfPathItem SaveFilters = new PdfPathItem(PdfPathItemType.CloseSubpath);

        lineCount.Add(SaveFilters);

        QuoteForm(shCommandLine, op);
      }
      else if (op == PdfContentStreamOperatorType.EndPath)
      {
        // End of path without painting; see ExtractAspect for how a preceding clip consumes it.
        ExtractAspect(shCommandLine);
      }
      else if (op == PdfContentStreamOperatorType.SetClipNonZero || op == PdfContentStreamOperatorType.SetClipEvenOdd)
      {
        // Emits a clipping object and makes it the state's clipping path; the pending path is kept
        // for the following operator.
        ExtractStub(shCommandLine, op);
      }
      else if (op == PdfContentStreamOperatorType.DisplayXObject)
      {
        // Do: the XObject stream is resolved from the current resources, and its subtype, read
        // under the key RebuildEmulator(1103), is compared with two RebuildEmulator values. The
        // first gives an image object; the second parses the stream as a form.
        PdfCosName xobjDictName = objectOperands[0] as PdfCosName;

        PdfCosStream objStm = PdfContentStreamContainer.AllocateTreeNode(MyReportComplete.SaveToolbox, PdfNames.XObject, xobjDictName) as PdfCosStream;

        if (objStm != null)
        {
          string objSubType = objStm.FreeProject(TreeNodeStream.RebuildEmulator(1103), "");

          if (objSubType == TreeNodeStream.RebuildEmulator(13389))
          {
            PdfVisualImage MyCustomer_Entry;

            // Pixel data is decoded only when GenerateDeployment is set; otherwise an empty
            // PdfVisualImage still receives the stream, id, placement, size and color data below.
            if (MyReportComplete.GenerateDeployment)
            {
              MyCustomer_Entry = PdfImageDecoder.Decode(objStm, false, true, false, null);
            }
            else
            {
              MyCustomer_Entry = new PdfVisualImage();
            }

            MyCustomer_Entry.CosStream = objStm;

            MyCustomer_Entry.ImageID = xobjDictName.Value;

            // Mapping the unit square through the CTM gives the image's placement. Example: a CTM
            // that scales by 200×100 and translates by (50,50) gives (50,50), (250,50), (250,150),
            // (50,150).
            PdfPoint[] ctm = new PdfPoint[]{
            new PdfPoint(0, 0),
            new PdfPoint(1, 0),
            new PdfPoint(1, 1),
            new PdfPoint(0, 1)
          };

            shCommandLine.CTM.TransformPoints(ctm);

            MyCustomer_Entry.ImageCorners = ctm;

            MyCustomer_Entry.Width = objStm.AttachCondition(PdfNames.Width, 0);
            MyCustomer_Entry.Height = objStm.AttachCondition(PdfNames.Height, 0);

            // Resolution is pixels times 72 over the displayed size. Example: Width 600 and
            // DisplayWidth 200 give DpiX 216; a zero display size leaves DpiX unset.
            if (MyCustomer_Entry.DisplayWidth != 0)
            {
              MyCustomer_Entry.DpiX = MyCustomer_Entry.Width * 72 / MyCustomer_Entry.DisplayWidth;
            }

            if (MyCustomer_Entry.DisplayHeight != 0)
            {
              MyCustomer_Entry.DpiY = MyCustomer_Entry.Height * 72 / MyCustomer_Entry.DisplayHeight;
            }

            MyCustomer_Entry.BitsPerComponent = objStm.AttachCondition(PdfNames.BitsPerComponent, 0);

            if (objStm[PdfNames.ColorSpace] != null)
            {
              MyCustomer_Entry.ColorSpace = PdfColorSpace.CreateFromCosColorSpace(objStm[PdfNames.ColorSpace]);
            }

            // The image object takes a matrix built from the current CTM and the state's current
            // clipping object, alpha, overprint and ExtGState name, plus the active marked-content
            // id and group.
            PdfVisualObject Orders = new PdfImageVisualObject(MyCustomer_Entry, this.contentStreamContainer);

            Orders.CTM = new PdfMatrix(shCommandLine.CTM);

            Orders.GraphicsState = new PdfVisualObjectGraphicsState();

            Orders.GraphicsState.ClippingPath = shCommandLine.ShowDevice;

            Orders.GraphicsState.FillAlpha = shCommandLine.FillAlpha;

            Orders.GraphicsState.StrokeAlpha = shCommandLine.StrokeAlpha;

            Orders.GraphicsState.FillOverprint = shCommandLine.FillOverprint;

            Orders.GraphicsState.StrokeOverprint = shCommandLine.StrokeOverprint;

            Orders.GraphicsState.OverprintMode = shCommandLine.OverprintMode;

            Orders.GraphicsState.RemoveContext = shCommandLine.ConnectImage;

            Orders.MarkedContentIdentifier = this.parentId;

            Orders.OptionalContentGroup = this.QuoteToolbar;

            this.userDataMap.Add(Orders);
          }
          else if (objSubType == TreeNodeStream.RebuildEmulator(14802))
          {
            // Guards recursion: a form that is already being parsed higher up the chain is
            // skipped, so a form that draws itself, directly or through others, doesn't loop.
            // ancestors is shared by the whole chain.
            if (ancestors.Contains(objStm))
            {
              // stream already encountered!
              return;
            }

            bool added = ancestors.Add(objStm);

            // When the form has a Matrix, the local state is rebound to one made by
            // PdfGraphicsState.Create and multiplied by it. The child parser, the bounding corners
            // and the form object's CTM below all use the combined matrix.
            PdfCosArray objL1Matr = objStm[PdfNames.Matrix] as PdfCosArray;

            if (objL1Matr != null)
            {
              PdfMatrix savePointData = new PdfMatrix(objL1Matr.ShowDevice());

              shCommandLine = PdfGraphicsState.Create(shCommandLine);

              shCommandLine.CTM.Multiply(savePointData);
            }

            // The child inherits the current marked-content id and group, so its objects are
            // stamped with them unless the form opens its own sections.
            DatabaseLoader DataStream = new DatabaseLoader(shCommandLine, new PdfFormXObject(objStm), this.parentId, this.QuoteToolbar, this.workBuffer);

            // For the duration of the child parse, the form's Parent points at the outer resources
            // and the context's SaveToolbox is switched to the form stream, so names inside the
            // form resolve against the form. Both are restored right after parsing.
            objStm[PdfNames.Parent] = MyReportComplete.SaveToolbox;

            PdfCosDictionary originalCodeSnippet = MyReportComplete.SaveToolbox;

            MyReportComplete.SaveToolbox = objStm;

            DataStream.Context = MyReportComplete;

            DataStream.ParseContent(objStm.DecodedStream, true, true, ancestors);

            objStm[PdfNames.Parent] = null;

            MyReportComplete.SaveToolbox = originalCodeSnippet;

            // Removing the form again lets a later sibling Do draw the same form; only drawing
            // inside itself is blocked.
            bool removed = ancestors.Remove(objStm);

            // With IncreaseSymbol set, the child objects are wrapped in a single form object;
            // otherwise they are appended here one by one.
            if (MyReportComplete.IncreaseSymbol)
            {
              PdfPoint[] saveProcessInstructions = null;
              double left = 0;
              double bottom = 0;
              double right = 0;
              double top = 0;

              // BBox corners are sorted with min/max so reversed coordinates work. Example: [100,
              // 50, 0, 0] gives left 0, bottom 0, right 100, top 50, so Width 100 and Height 50.
              // Without a BBox, the corners stay null and the size is 0 by 0.
              PdfCosArray objBBox = objStm[PdfNames.BBox] as PdfCosArray;

              if (objBBox != null)
              {
                double[] arrLeft = objBBox.ShowDevice();

                left = Math.Min(arrLeft[0], arrLeft[2]);
                bottom = Math.Min(arrLeft[1], arrLeft[3]);
                right = Math.Max(arrLeft[0], arrLeft[2]);
                top = Math.Max(arrLeft[1], arrLeft[3]);

                saveProcessInstructions = new PdfPoint[]{
                new PdfPoint(left, bottom),
                new PdfPoint(right, bottom),
                new PdfPoint(right, top),
                new PdfPoint(left, top)
                };

                shCommandLine.CTM.TransformPoints(saveProcessInstructions);
              }

              // The child objects go into a new list that backs the form's collection.
              List<PdfVisualObject> addDialog = new List<PdfVisualObject>();

              for (int i = 0; i < DataStream.AttachAddin.Count; i++)
              {
                addDialog.Add(DataStream.AttachAddin[i]);
              }

              PdfFormXObjectVisualObject objFrm = new PdfFormXObjectVisualObject(this.contentStreamContainer);

              objFrm.FormXObjectID = xobjDictName.Value;

              objFrm.VisualObjects = new PdfVisualObjectCollection(addDialog);

              objFrm.CTM = new PdfMatrix(shCommandLine.CTM);

              objFrm.GraphicsState = new PdfVisualObjectGraphicsState();

              objFrm.GraphicsState.FillAlpha = shCommandLine.FillAlpha;

              objFrm.GraphicsState.StrokeAlpha = shCommandLine.StrokeAlpha;

              objFrm.GraphicsState.ClippingPath = shCommandLine.ShowDevice;

              objFrm.GraphicsState.FillOverprint = shCommandLine.FillOverprint;
              objFrm.GraphicsState.StrokeOverprint = shCommandLine.StrokeOverprint;
              objFrm.GraphicsState.OverprintMode = shCommandLine.OverprintMode;

              objFrm.GraphicsState.RemoveContext = shCommandLine.ConnectImage;

              objFrm.FormXObjectCorners = saveProcessInstructions;
              objFrm.Width = right - left;
              objFrm.Height = top - bottom;

              // A Group dictionary on the form marks it as a transparency group.
              PdfCosDictionary savePackageState = objStm[PdfNames.Group] as PdfCosDictionary;

              if (savePackageState != null)
              {
                objFrm.TransparencyGroup = PdfGroupXObject.ReplaceReference(savePackageState);
              }

              objFrm.MarkedContentIdentifier = this.parentId;

              objFrm.OptionalContentGroup = this.QuoteToolbar;

              this.userDataMap.Add(objFrm);
            }
            else
            {
              for (int i = 0; i < DataStream.AttachAddin.Count; i++)
              {
                this.userDataMap.Add(DataStream.AttachAddin[i]);
              }
            }
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginImage)
      {
        // Inline image: the image dictionary is read from workBuffer through addressID. Width and
        // Height are each read from a first key and, when that gives 0, from a second, alternative
        // key.
        PdfCosDictionary SaveList = addressID.RemoveContext(workBuffer, 0, 0);

        PdfVisualImage MyCustomer_Entry = new PdfVisualImage();

        MyCustomer_Entry.ImageID = null;

        PdfPoint[] ctm = new PdfPoint[]{
            new PdfPoint(0, 0),
            new PdfPoint(1, 0),
            new PdfPoint(1, 1),
            new PdfPoint(0, 1)
          };

        shCommandLine.CTM.TransformPoints(ctm);

        MyCustomer_Entry.ImageCorners = ctm;

        MyCustomer_Entry.Width = SaveList.AttachCondition(TreeNodeStream.RebuildEmulator(26264), 0);

        if (MyCustomer_Entry.Width == 0)
        {
          MyCustomer_Entry.Width = SaveList.AttachCondition(TreeNodeStream.RebuildEmulator(13692), 0);
        }

        MyCustomer_Entry.Height = SaveList.AttachCondition(TreeNodeStream.RebuildEmulator(26277), 0);

        if (MyCustomer_Entry.Height == 0)
        {
          MyCustomer_Entry.Height = SaveList.AttachCondition(TreeNodeStream.RebuildEmulator(24788), 0);
        }

        if (MyCustomer_Entry.DisplayWidth != 0)
        {
          MyCustomer_Entry.DpiX = MyCustomer_Entry.Width * 72 / MyCustomer_Entry.DisplayWidth;
        }

        if (MyCustomer_Entry.DisplayHeight != 0)
        {
          MyCustomer_Entry.DpiY = MyCustomer_Entry.Height * 72 / MyCustomer_Entry.DisplayHeight;
        }

        // HandleInlineImage is handed a container built over the current resources.
        PdfContentStreamContainer C_stm = new PdfContentStreamContainer(MyReportComplete.SaveToolbox as PdfCosDictionaryContainer);

        // HandleInlineImage receives the GenerateDeployment flag; when it returns null, the image
        // keeps no stream, color space or bit depth.
        PdfVisualImage timerCache = HandleInlineImage(C_stm, SaveList, MyReportComplete.GenerateDeployment, null);

        if (timerCache != null)
        {
          MyCustomer_Entry.ImageStream = timerCache.ImageStream;
          MyCustomer_Entry.ColorSpace = timerCache.ColorSpace;
          MyCustomer_Entry.BitsPerComponent = timerCache.BitsPerComponent;
        }

        PdfVisualObject Orders = new PdfImageVisualObject(MyCustomer_Entry, this.contentStreamContainer);

        Orders.CTM = new PdfMatrix(shCommandLine.CTM);

        Orders.GraphicsState = new PdfVisualObjectGraphicsState();

        Orders.GraphicsState.ClippingPath = shCommandLine.ShowDevice;

        Orders.GraphicsState.FillAlpha = shCommandLine.FillAlpha;

        Orders.GraphicsState.StrokeAlpha = shCommandLine.StrokeAlpha;

        Orders.GraphicsState.FillOverprint = shCommandLine.FillOverprint;

        Orders.GraphicsState.StrokeOverprint = shCommandLine.StrokeOverprint;

        Orders.GraphicsState.OverprintMode = shCommandLine.OverprintMode;

        Orders.GraphicsState.RemoveContext = shCommandLine.ConnectImage;

        Orders.MarkedContentIdentifier = this.parentId;

        Orders.OptionalContentGroup = this.QuoteToolbar;

        this.userDataMap.Add(Orders);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
      {
        // Named color spaces are resolved against the current resources.
        HandleSetStrokeColorSpace(shCommandLine, MyReportComplete.SaveToolbox, objectOperands[0] as PdfCosName);
      }
      else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
      {
        HandleSetFillColorSpace(shCommandLine, MyReportComplete.SaveToolbox, objectOperands[0] as PdfCosName);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColor)
      {
        HandleSetStrokeColor(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
      {
        // SCN: numeric components are applied first. When the stroke space is Pattern and a name
        // operand is present, the pattern is looked up and the space is replaced by a
        // PdfPatternColorSpace wrapping it, which holds null when the name isn't found, tagged
        // with the pattern name.
        HandleSetStrokeColor(shCommandLine, doubleOperands);
        if (objectOperands.Count > 0)
        {
          if (shCommandLine.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            PdfPattern strCom = null;
            PdfCosName optName = objectOperands[0] as PdfCosName;
            PdfCosDictionary objPtrn = PdfContentStreamContainer.AllocateTreeNode((context as DialogStack).SaveToolbox, PdfNames.Pattern, optName) as PdfCosDictionary;
            if (objPtrn != null)
            {
              strCom = PdfPattern.CopyEmulator(objPtrn);
            }
            shCommandLine.StrokePatternColorID = optName.Value;
            shCommandLine.StrokeColorSpace = new PdfPatternColorSpace(strCom);
            shCommandLine.StrokeColorSpace.EditDialog = optName.Value;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.SetFillColor)
      {
        HandleSetFillColor(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetFillColorN)
      {
        // Same handling as the stroke branch above, applied to the fill color and fill color
        // space.
        HandleSetFillColor(shCommandLine, doubleOperands);
        if (objectOperands.Count > 0)
        {
          if (shCommandLine.FillColorSpace.Type == PdfColorSpaceType.Pattern)
          {
            PdfPattern strCom = null;
            PdfCosName optName = objectOperands[0] as PdfCosName;
            PdfCosDictionary objPtrn = PdfContentStreamContainer.AllocateTreeNode((context as DialogStack).SaveToolbox, PdfNames.Pattern, optName) as PdfCosDictionary;
            if (objPtrn != null)
            {
              strCom = PdfPattern.CopyEmulator(objPtrn);
            }
            shCommandLine.FillPatternColorID = optName.Value;
            shCommandLine.FillColorSpace = new PdfPatternColorSpace(strCom);
            shCommandLine.FillColorSpace.EditDialog = optName.Value;
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.SetRgbStroke)
      {
        HandleSetRgbStroke(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetRgbFill)
      {
        HandleSetRgbFill(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetCmykStroke)
      {
        HandleSetCmykStroke(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetCmykFill)
      {
        HandleSetCmykFill(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetGrayStroke)
      {
        HandleSetGrayStroke(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetGrayFill)
      {
        HandleSetGrayFill(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetShading)
      {
        // sh paints a shading directly under the current CTM and clip; with no operand or an
        // unresolved name, nothing is emitted.
        if (objectOperands.Count > 0)
        {
          PdfCosName optName = objectOperands[0] as PdfCosName;

          PdfCosDictionaryContainer shdDict = PdfContentStreamContainer.AllocateTreeNode(MyReportComplete.SaveToolbox, PdfNames.Shading, optName) as PdfCosDictionaryContainer;

          if (shdDict != null)
          {
            PdfShading shd = PdfShading.RemoveContext(shdDict);

            PdfShadingVisualObject Orders = new PdfShadingVisualObject(this.contentStreamContainer);

            Orders.Shading = shd;
            Orders.ShadingID = optName.Value;
            Orders.CTM = new PdfMatrix(shCommandLine.CTM);
            Orders.GraphicsState = new PdfVisualObjectGraphicsState();
            Orders.GraphicsState.ClippingPath = shCommandLine.ShowDevice;
            Orders.GraphicsState.FillAlpha = shCommandLine.FillAlpha;

            Orders.GraphicsState.StrokeAlpha = shCommandLine.StrokeAlpha;

            Orders.GraphicsState.FillOverprint = shCommandLine.FillOverprint;

            Orders.GraphicsState.StrokeOverprint = shCommandLine.StrokeOverprint;

            Orders.GraphicsState.OverprintMode = shCommandLine.OverprintMode;

            Orders.GraphicsState.RemoveContext = shCommandLine.ConnectImage;

            Orders.MarkedContentIdentifier = this.parentId;

            Orders.OptionalContentGroup = this.QuoteToolbar;

            this.userDataMap.Add(Orders);
          }
        }
      }
      else if (op == PdfContentStreamOperatorType.BeginText)
      {
        HandleBeginText(shCommandLine);
      }
      else if (op == PdfContentStreamOperatorType.SetTextMatrix)
      {
        HandleSetTextMatrix(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveTextPosition)
      {
        HandleMoveTextPosition(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
      {
        HandleMoveTextPositionSetLeading(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
      {
        HandleMoveStartNextTextLine(shCommandLine);
      }
      else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
      {
        HandleSetCharacterSpacing(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetWordSpacing)
      {
        HandleSetWordSpacing(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
      {
        HandleSetTextHorizontalScaling(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextLeading)
      {
        HandleSetTextLeading(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextRendering)
      {
        HandleSetTextRendering(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextRise)
      {
        HandleSetTextRise(shCommandLine, doubleOperands);
      }
      else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
      {
        // Tf goes to the ControlTable, which keeps track of font selection for the show operators.
        this.filterPosition.UnregisterFunction(shCommandLine);
        this.filterPosition.HandleOperator(op, doubleOperands, objectOperands, ancestors);
      }
      else if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText2 || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
      {
        // The ControlTable fills FormatPane with text fragments; each becomes one text object
        // carrying the current text state, font and matrices. FormatPane is cleared afterwards so
        // the next show operator doesn't emit these fragments again.
        this.filterPosition.UnregisterFunction(shCommandLine);
        this.filterPosition.HandleOperator(op, doubleOperands, objectOperands, ancestors);

        for (int i = 0; i < this.filterPosition.FormatPane.Count; i++)
        {
          PdfTextVisualObject Orders = new PdfTextVisualObject(this.filterPosition.FormatPane[i], this.contentStreamContainer);

          Orders.RenderingMode = shCommandLine.TextRenderingMode;

          Orders.CTM = new PdfMatrix(shCommandLine.CTM);

          Orders.TextMatrix = new PdfMatrix(shCommandLine.Tm);

          Orders.GraphicsState = new PdfVisualObjectGraphicsState();

          Orders.GraphicsState.ClippingPath = shCommandLine.ShowDevice;

          Orders.GraphicsState.FillAlpha = shCommandLine.FillAlpha;

          Orders.GraphicsState.StrokeAlpha = shCommandLine.StrokeAlpha;

          Orders.GraphicsState.FillOverprint = shCommandLine.FillOverprint;

          Orders.GraphicsState.StrokeOverprint = shCommandLine.StrokeOverprint;

          Orders.GraphicsState.OverprintMode = shCommandLine.OverprintMode;

          Orders.GraphicsState.RemoveContext = shCommandLine.ConnectImage;

          Orders.CharacterSpacing = shCommandLine.CharacterSpacing;

          Orders.WordSpacing = shCommandLine.WordSpacing;

          Orders.HorizontalScaling = shCommandLine.HorizontalScaling;

          Orders.TextLeading = shCommandLine.TextLeading;

          Orders.TextRise = shCommandLine.TextRise;

          Orders.BatchBuildDialog = shCommandLine.FontDictionary;

          Orders.AllocatePartition = shCommandLine.FontDictionaryID;

          Orders.MarkedContentIdentifier = this.parentId;

          Orders.OptionalContentGroup = this.QuoteToolbar;

          this.userDataMap.Add(Orders);
        }

        this.filterPosition.FormatPane.Clear();
      }
    }

    /// <summary>
    /// Builds the pen from the stroke color space, color and line width, using a PdfPatternPen when
    /// the stroke space is Pattern, then copies the cap, join and dash settings.
    /// </summary>
    private void OpenView(PdfGraphicsState previousMessage,
      PdfPathVisualObject wrapperInitialized)
    {
      if (previousMessage.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)
      {
        wrapperInitialized.Pen = new PdfPatternPen(previousMessage.StrokeColorSpace.SaveToolbox(previousMessage.StrokeColor) as PdfPatternColor, previousMessage.LineWidth);
      }
      else
      {
        wrapperInitialized.Pen = new PdfPen(previousMessage.StrokeColorSpace.SaveToolbox(previousMessage.StrokeColor), previousMessage.LineWidth);
      }

      wrapperInitialized.Pen.LineCap = previousMessage.LineCap;

      wrapperInitialized.Pen.LineJoin = previousMessage.LineJoin;

      wrapperInitialized.Pen.DashPattern = previousMessage.DashPattern;

      wrapperInitialized.Pen.DashOffset = previousMessage.DashPhase;
    }

    /// <summary>
    /// Returns new items with each point mapped through the current CTM. Example: with a CTM that
    /// translates by (100,200), MoveTo (10,10) becomes (110,210). Items without points, such as
    /// CloseSubpath, are passed through.
    /// </summary>
    private List<PdfPathItem> UnregisterResource(PdfGraphicsState previousMessage)
    {
      List<PdfPathItem> shTrigger = new List<PdfPathItem>();

      for (int i = 0; i < lineCount.Count; i++)
      {
        PdfPathItem currentInterface = new PdfPathItem(lineCount[i]);

        if (currentInterface.Points != null)
        {
          for (int j = 0; j < currentInterface.Points.Length; j++)
          {
            currentInterface.Points[j] = previousMessage.CTM.TransformPoint(currentInterface.Points[j]);
          }
        }

        shTrigger.Add(currentInterface);
      }

      return shTrigger;
    }

    /// <summary>
    /// Stroke-only path object: a pen is set, while no brush or fill mode is set.
    /// </summary>
    private void Delete(PdfGraphicsState previousMessage)
    {
      List<PdfPathItem> shTrigger = UnregisterResource(previousMessage);

      PdfPathVisualObject Orders = new PdfPathVisualObject(this.contentStreamContainer);

      Orders.PathItems = new PdfPathItemCollection(shTrigger);

      OpenView(previousMessage, Orders);

      Orders.CTM = new PdfMatrix(previousMessage.CTM);

      Orders.GraphicsState = new PdfVisualObjectGraphicsState();

      Orders.GraphicsState.ClippingPath = previousMessage.ShowDevice;

      Orders.GraphicsState.FillAlpha = previousMessage.FillAlpha;

      Orders.GraphicsState.StrokeAlpha = previousMessage.StrokeAlpha;

      Orders.GraphicsState.FillOverprint = previousMessage.FillOverprint;
      Orders.GraphicsState.StrokeOverprint = previousMessage.StrokeOverprint;

      Orders.GraphicsState.OverprintMode = previousMessage.OverprintMode;

      Orders.GraphicsState.RemoveContext = previousMessage.ConnectImage;

      Orders.MarkedContentIdentifier = this.parentId;

      Orders.OptionalContentGroup = this.QuoteToolbar;

      this.userDataMap.Add(Orders);

      // Starts an empty path so the next path doesn't include these items.
      lineCount = new List<PdfPathItem>();
    }

    /// <summary>
    /// Fill-only path object: even-odd only for FillOddEven, nonzero for the other fill operators,
    /// with a pattern brush when the fill space is Pattern.
    /// </summary>
    private void FindIcon(PdfGraphicsState previousMessage, PdfContentStreamOperatorType wrapperInitialized)
    {
      List<PdfPathItem> shTrigger = UnregisterResource(previousMessage);

      PdfPathVisualObject Orders = new PdfPathVisualObject(this.contentStreamContainer);

      Orders.PathItems = new PdfPathItemCollection(shTrigger);

      Orders.FillMode = (wrapperInitialized == PdfContentStreamOperatorType.FillOddEven) ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero;

      if (previousMessage.FillColorSpace.Type == PdfColorSpaceType.Pattern)
      {
        Orders.Brush = new PdfPatternBrush(previousMessage.FillColorSpace.SaveToolbox(previousMessage.FillColor) as PdfPatternColor);
      }
      else
      {
        Orders.Brush = new PdfBrush(previousMessage.FillColorSpace.SaveToolbox(previousMessage.FillColor));
      }

      Orders.CTM = new PdfMatrix(previousMessage.CTM);

      Orders.GraphicsState = new PdfVisualObjectGraphicsState();

      Orders.GraphicsState.ClippingPath = previousMessage.ShowDevice;

      Orders.GraphicsState.FillAlpha = previousMessage.FillAlpha;

      Orders.GraphicsState.StrokeAlpha = previousMessage.StrokeAlpha;

      Orders.GraphicsState.FillOverprint = previousMessage.FillOverprint;

      Orders.GraphicsState.StrokeOverprint = previousMessage.StrokeOverprint;

      Orders.GraphicsState.OverprintMode = previousMessage.OverprintMode;

      Orders.GraphicsState.RemoveContext = previousMessage.ConnectImage;

      Orders.MarkedContentIdentifier = this.parentId;

      Orders.OptionalContentGroup = this.QuoteToolbar;

      this.userDataMap.Add(Orders);

      lineCount = new List<PdfPathItem>();
    }

    /// <summary>
    /// Fill-and-stroke path object: even-odd for the two EvenOdd variants, nonzero otherwise; it
    /// gets both the pen and the brush.
    /// </summary>
    private void QuoteForm(PdfGraphicsState previousMessage, PdfContentStreamOperatorType wrapperInitialized)
    {
      List<PdfPathItem> shTrigger = UnregisterResource(previousMessage);

      PdfPathVisualObject Orders = new PdfPathVisualObject(this.contentStreamContainer);

      Orders.PathItems = new PdfPathItemCollection(shTrigger);

      Orders.FillMode = (wrapperInitialized == PdfContentStreamOperatorType.FillEvenOddStroke || wrapperInitialized == PdfContentStreamOperatorType.CloseFillEvenOddStroke) ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero;

      OpenView(previousMessage, Orders);

      if (previousMessage.FillColorSpace.Type == PdfColorSpaceType.Pattern)
      {
        Orders.Brush = new PdfPatternBrush(previousMessage.FillColorSpace.SaveToolbox(previousMessage.FillColor) as PdfPatternColor);
      }
      else
      {
        Orders.Brush = new PdfBrush(previousMessage.FillColorSpace.SaveToolbox(previousMessage.FillColor));
      }

      Orders.CTM = new PdfMatrix(previousMessage.CTM);

      Orders.GraphicsState = new PdfVisualObjectGraphicsState();

      Orders.GraphicsState.ClippingPath = previousMessage.ShowDevice;

      Orders.GraphicsState.FillAlpha = previousMessage.FillAlpha;

      Orders.GraphicsState.StrokeAlpha = previousMessage.StrokeAlpha;

      Orders.GraphicsState.FillOverprint = previousMessage.FillOverprint;

      Orders.GraphicsState.StrokeOverprint = previousMessage.StrokeOverprint;

      Orders.GraphicsState.OverprintMode = previousMessage.OverprintMode;

      Orders.GraphicsState.RemoveContext = previousMessage.ConnectImage;

      Orders.MarkedContentIdentifier = this.parentId;

      Orders.OptionalContentGroup = this.QuoteToolbar;

      this.userDataMap.Add(Orders);

      lineCount = new List<PdfPathItem>();
    }

    /// <summary>
    /// Clipping-path object. Its own ClippingPath records the previous clip, and it then becomes
    /// the state's new clip, so objects emitted later refer to it through ShowDevice until a
    /// RestoreGraphicsState brings back the earlier state.
    /// </summary>
    private void ExtractStub(PdfGraphicsState previousMessage, PdfContentStreamOperatorType wrapperInitialized)
    {
      List<PdfPathItem> shTrigger = UnregisterResource(previousMessage);

      PdfPathVisualObject Orders = new PdfPathVisualObject(this.contentStreamContainer);

      Orders.PathItems = new PdfPathItemCollection(shTrigger);

      Orders.FillMode = (wrapperInitialized == PdfContentStreamOperatorType.SetClipEvenOdd) ? PdfFillMode.EvenOdd : PdfFillMode.Nonzero;

      Orders.IsClippingPath = true;

      Orders.CTM = new PdfMatrix(previousMessage.CTM);

      Orders.GraphicsState = new PdfVisualObjectGraphicsState();

      Orders.GraphicsState.ClippingPath = previousMessage.ShowDevice;

      Orders.GraphicsState.FillAlpha = previousMessage.FillAlpha;

      Orders.GraphicsState.StrokeAlpha = previousMessage.StrokeAlpha;

      Orders.GraphicsState.FillOverprint = previousMessage.FillOverprint;

      Orders.GraphicsState.StrokeOverprint = previousMessage.StrokeOverprint;

      Orders.GraphicsState.OverprintMode = previousMessage.OverprintMode;

      Orders.GraphicsState.RemoveContext = previousMessage.ConnectImage;

      Orders.MarkedContentIdentifier = this.parentId;

      Orders.OptionalContentGroup = this.QuoteToolbar;

      this.userDataMap.Add(Orders);

      // Must follow the capture above: setting it first would make the clip object reference
      // itself.
      previousMessage.ShowDevice = Orders;
    }

    /// <summary>
    /// End path without painting. An empty path emits nothing. When the last emitted object is a
    /// clipping path, as for a clip followed by end-path, the items were already used by that clip
    /// and are only discarded; otherwise a path object with neither pen nor brush is emitted.
    /// </summary>
    private void ExtractAspect(PdfGraphicsState previousMessage)
    {
      if (lineCount.Count == 0)
      {
        return;
      }

      PdfPathVisualObject upText = null;

      if (userDataMap.Count > 0)
      {
        upText = userDataMap[userDataMap.Count - 1] as PdfPathVisualObject;

        if (upText != null)
        {
          if (upText.IsClippingPath)
          {
            lineCount = new List<PdfPathItem>();
            return;
          }
        }
      }

      List<PdfPathItem> shTrigger = UnregisterResource(previousMessage);

      upText = new PdfPathVisualObject(this.contentStreamContainer);

      upText.PathItems = new PdfPathItemCollection(shTrigger);

      upText.CTM = new PdfMatrix(previousMessage.CTM);

      upText.GraphicsState = new PdfVisualObjectGraphicsState();

      upText.GraphicsState.ClippingPath = previousMessage.ShowDevice;

      upText.GraphicsState.FillAlpha = previousMessage.FillAlpha;

      upText.GraphicsState.StrokeAlpha = previousMessage.StrokeAlpha;

      upText.GraphicsState.FillOverprint = previousMessage.FillOverprint;

      upText.GraphicsState.StrokeOverprint = previousMessage.StrokeOverprint;

      upText.GraphicsState.OverprintMode = previousMessage.OverprintMode;

      upText.GraphicsState.RemoveContext = previousMessage.ConnectImage;

      upText.MarkedContentIdentifier = this.parentId;

      upText.OptionalContentGroup = this.QuoteToolbar;

      this.userDataMap.Add(upText);

      lineCount = new List<PdfPathItem>();
    }
  }
}
