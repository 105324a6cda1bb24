/*
 * Rewrites a page or form content stream while it is parsed, writing into outputStream a version
 * in which text, images and forms that fall inside the scope's selected areas are altered. The
 * parser calls HandleOperator once per operator. Text arrays go to RedactTextArray, image XObjects
 * to RedactImage, form XObjects to RedactForm, and other operators are copied byte for byte from
 * the source stream between operatorStartIndex and operatorEndIndex. Forms are handled by a nested
 * PackageList that shares the ancestors set. When the scope's QuoteNode flag is set, changed
 * images are stored under new names, and HandleEndParsing then drops the replaced names that were
 * never kept.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;

namespace MivaFen.Win {

  internal class PackageList : PackageContext {

    #region Private Fields

    /// <summary>
    /// Scratch buffer shared by every chunked copy from the source stream into outputStream; each
    /// copy moves at most 16384 bytes per pass.
    /// </summary>
    private byte[] copyBuffer;
    /// <summary>
    /// Maps an image XObject name to the name RedactImage returned for it. It is filled only when
    /// QuoteNode is set and is read by HandleEndParsing.
    /// </summary>
    private Dictionary<PdfCosName, PdfCosName> replacedImages;
    /// <summary>
    /// Image names that at least one draw left unchanged; HandleEndParsing keeps these even if
    /// another draw of the same name was replaced.
    /// </summary>
    private HashSet<PdfCosName> keptImages;

    /// <summary>
    /// Receives the rewritten content; RedactForm swaps in a fresh stream for a nested handler
    /// through RebuildNetwork.
    /// </summary>
    private PdfBlockStream outputStream;

    #endregion Private Fields

    #region Internal Constructors

    /// <summary>
    /// Top-level constructor: hands the container to BatchBuildCondition and starts with an empty
    /// output stream and empty image bookkeeping.
    /// </summary>
    internal PackageList(PdfContentStreamContainer container, byte[] buffer) : base(buffer) {
      BatchBuildCondition(container);
      outputStream = new PdfBlockStream();
      copyBuffer = new byte[16384];
      replacedImages = new Dictionary<PdfCosName, PdfCosName>();
      keptImages = new HashSet<PdfCosName>();
    }
    
    /// <summary>
    /// Nested constructor used by RedactForm, which passes a state already carrying the form
    /// matrix; the third base argument is -1, and the caller replaces the output stream afterwards.
    /// </summary>
    internal PackageList(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer) : base(container, state, -1, buffer) {
      outputStream = new PdfBlockStream();
      copyBuffer = new byte[16384];
      replacedImages = new Dictionary<PdfCosName, PdfCosName>();
      keptImages = new HashSet<PdfCosName>();
    }

    #endregion Internal Constructors

    #region Internal Properties

    /// <summary>
    /// RedactForm assigns a fresh stream here before parsing a form and reads it back afterwards to
    /// rebuild the form's data.
    /// </summary>
    internal PdfBlockStream RebuildNetwork { get => outputStream; set => outputStream = value; }

    #endregion Internal Properties

    #region Public Methods

    /// <summary>
    /// operatorStartIndex and operatorEndIndex bound the current operator's raw bytes in
    /// timerPosition.IncreaseXmlFile; each branch either copies those bytes or writes a rewritten
    /// form.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {

      // Taken before base handling; the BeginImage branch recomputes it, because that operator's
      // end is only known after the base has read its data.
      long operatorLength = operatorEndIndex - operatorStartIndex;

      // This branch copies no bytes, so the source operator does not reach outputStream from this
      // method.
      if (op == PdfContentStreamOperatorType.ShowText ||
          op == PdfContentStreamOperatorType.ShowText3 ||
          op == PdfContentStreamOperatorType.ShowText4) {

        base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

      }
      else if (op == PdfContentStreamOperatorType.ShowText2) {

        // The single array operand is rewritten as a whole and written with its own opening and
        // closing tokens.
        WriteRedactedTextArray(graphicsState.Peek(), context as SelectionEventArgs, objectOperands[0] as PdfCosArray);

      }
      else if (op == PdfContentStreamOperatorType.DisplayXObject) {

        // If the name does not resolve to a stream, or its subtype matches neither value below,
        // nothing is written and the drawing operator is left out of the output.
        PdfCosDictionary resources = (context as SelectionEventArgs).ShowDevice;
        PdfCosName xobjectName = objectOperands[0] as PdfCosName;
        PdfCosStream xobjectStream = PdfContentStreamContainer.AllocateSelection(resources, PdfNames.XObject, xobjectName) as PdfCosStream;

        if (xobjectStream != null) {

          string subtype = xobjectStream.EditAspect(PluginQueue.DeployAspect(1103), "");

          if (subtype == PluginQueue.DeployAspect(13389)) {

            // RedactImage returns the same name unless the image was changed and QuoteNode is set;
            // the operator is written again with whichever name comes back.
            PdfCosName newName = RedactImage(graphicsState.Peek(), context as SelectionScope, xobjectName, xobjectStream);
            CommandInvoker.DeployAspect(outputStream, newName.Value + PluginQueue.DeployAspect(23810));

            // Bookkeeping for HandleEndParsing: an unchanged draw marks the name kept, a changed
            // one records old to new, and a later replacement of the same name overwrites the
            // earlier entry.
            if ((context as SelectionScope).QuoteNode) {

              if (newName.Equals(xobjectName)) {
                keptImages.Add(xobjectName);
              }
              else {
                replacedImages[xobjectName] = newName;
              }
            }

          } else if (subtype == PluginQueue.DeployAspect(14802)) {

            // A form is rewritten inside its own stream, so the drawing operator keeps its name.
            RedactForm(graphicsState.Peek(), context as SelectionScope, xobjectStream, ancestors);
            CommandInvoker.DeployAspect(outputStream, xobjectName.Value + PluginQueue.DeployAspect(23810));
          }
        }

      } else if (op == PdfContentStreamOperatorType.BeginImage) {

        // Base handling reads past the inline image data, so the stream position afterwards is the
        // true end of the operator, data included.
        base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

        operatorEndIndex = timerPosition.IncreaseXmlFile.Position;
        // Rewound to the operator's start so the whole inline image is copied unchanged.
        timerPosition.IncreaseXmlFile.Position = operatorStartIndex;


        operatorLength = operatorEndIndex - operatorStartIndex;

        // Copies in chunks of at most copyBuffer.Length, subtracting what Read returned; 40000
        // bytes go as 16384, 16384, then 7232.
        while (operatorLength > 0) {
          int chunkSize = (int)Math.Min(operatorLength, (long)copyBuffer.Length);
          chunkSize = timerPosition.IncreaseXmlFile.Read(copyBuffer, 0, chunkSize);
          outputStream.Write(copyBuffer, 0, chunkSize);
          operatorLength -= chunkSize;
        }

      } else {

        base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

        // Base handling may have moved the stream, so it is rewound to the operator's start before
        // the verbatim copy.
        timerPosition.IncreaseXmlFile.Position = operatorStartIndex;

        while (operatorLength > 0) {
          int chunkSize = (int)Math.Min(operatorLength, (long)copyBuffer.Length);
          chunkSize = timerPosition.IncreaseXmlFile.Read(copyBuffer, 0, chunkSize);
          outputStream.Write(copyBuffer, 0, chunkSize);
          operatorLength -= chunkSize;
        }
      }
    }

    #endregion Public Methods

    #region Protected Internal Methods

    /// <summary>
    /// Wraps the single string in a one-element array so that it goes through the same glyph-range
    /// logic as the array operator.
    /// </summary>
    protected internal override void CloneAssistant(PdfGraphicsState state, SelectionEventArgs redactionContext, PdfCosString text, PdfContentStreamOperatorType operatorType, int index) {

      PdfCosArray textArray = new PdfCosArray(new PdfCosObject[] { text });

      PdfCosArray redactedArray = RedactTextArray(state, redactionContext, textArray);

      if (redactedArray != null) {
        
        // For ShowText4, the current word and character spacing are written from the state, each
        // followed by its own token, and then the token shared with ShowText3, so the rewritten
        // output carries those values.
        if (operatorType == PdfContentStreamOperatorType.ShowText4) {

          CommandInvoker.SplitDockingPane(outputStream, new double[] { state.WordSpacing });
          CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23828));

          CommandInvoker.SplitDockingPane(outputStream, new double[] { state.CharacterSpacing });
          CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23837));

          CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23819));
        }
        else if (operatorType == PdfContentStreamOperatorType.ShowText3) {

          CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23819));
        }

        // The array is serialized into outputStream through a PluginSettings writer and closed
        // with a suffix token, the same pattern WriteRedactedTextArray uses.
        PluginSettings serializer = new PluginSettings(0, outputStream, new ImageList(), false);
        redactedArray.AddControl(serializer, 0);
        CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23846));

      } else {

        timerPosition.IncreaseXmlFile.Position = operatorStartIndex;
        long remaining = operatorEndIndex - operatorStartIndex;

        while (remaining > 0) {
          int chunkSize = (int)Math.Min(remaining, (long)copyBuffer.Length);
          chunkSize = timerPosition.IncreaseXmlFile.Read(copyBuffer, 0, chunkSize);
          outputStream.Write(copyBuffer, 0, chunkSize);
          remaining -= chunkSize;
        }
      }
    }

    #endregion Protected Internal Methods

    #region Private Methods

    /// <summary>
    /// Emits the opening token, then the array from RedactTextArray, then the closing token;
    /// RedactTextArray always returns either a new array or its input.
    /// </summary>
    private void WriteRedactedTextArray(PdfGraphicsState state, SelectionEventArgs redactionContext, PdfCosArray textArray) {

      CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23853));
      PdfCosArray redactedArray = RedactTextArray(state, redactionContext, textArray);
      PluginSettings serializer = new PluginSettings(0, outputStream, new ImageList(), false);
      redactedArray.AddControl(serializer, 0);
      CommandInvoker.DeployAspect(outputStream, PluginQueue.DeployAspect(23846));
    }

    /// <summary>
    /// Returns textArray itself when there is no font dictionary, or when the context has no
    /// decoder or no metrics for it. Otherwise it builds a new array in which glyph runs inside
    /// text-type areas are replaced by negative numbers of the same width.
    /// </summary>
    private PdfCosArray RedactTextArray(PdfGraphicsState state, SelectionEventArgs redactionContext, PdfCosArray textArray) {
      
      PdfCosArray result = textArray;
      // Holds pairs of (glyph count, running total) per string, after a leading (0,0) pair;
      // strings of 3 and 5 glyphs give [0,0,3,3,5,8], so string i's count is at 2*(i+1).
      List<int> stringGlyphCounts = new List<int>();
      SelectionScope scope = redactionContext as SelectionScope;

      if (state.FontDictionary != null) {

        if (redactionContext.ViewView.ContainsKey(state.FontDictionary)) {

          ActivatorConverter fontDecoder = redactionContext.ViewView[state.FontDictionary];

          List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
          // offset is the running sum of every number met so far in the array.
          double offset = 0;
          double spacing = 0;

          int glyphTotal = 0;
          stringGlyphCounts.Add(0);
          stringGlyphCounts.Add(0);

          for (int itemIndex = 0; itemIndex < textArray.Length; itemIndex++) {

            if (textArray[itemIndex] is PdfCosString str) {
              
              List<PdfTextGlyph> stringGlyphs = fontDecoder.SplitDockingPane(str.BinaryValue);

              for (int j = 0; j < stringGlyphs.Count; j++) {
                // Every glyph of this string gets the current running number total as the X of its
                // first corner.
                stringGlyphs[j].GlyphCorners[0].X = offset;
              }

              spacing = 0;

              glyphs.AddRange(stringGlyphs);
              glyphTotal += stringGlyphs.Count;
              stringGlyphCounts.Add(stringGlyphs.Count);
              stringGlyphCounts.Add(glyphTotal);
            }
            else if (textArray[itemIndex] is PdfCosNumber num) {
              offset += num.Value;
              spacing += num.Value;
            }
          }

          // CTM multiplied by the text matrix gives the scale; scaleY times the font size is
          // passed to the fragment below.
          PdfMatrix matrix = new PdfMatrix(state.CTM);
          matrix.Multiply(state.Tm);
          matrix.GetScaleFactor(out double scaleX, out double scaleY);

          PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
          fragment.FontSize = state.FontSize;
          fragment.Glyphs = new PdfTextGlyphCollection(glyphs);

          if (redactionContext.DisconnectOutline.ContainsKey(state.FontDictionary)) {

            PdfFontMetrics metrics = redactionContext.DisconnectOutline[state.FontDictionary];
            double spaceWidth = metrics.SpaceWidth;

            // A zero space width, or the NoFillNoStrokeText rendering mode, falls back to 128.
            if (spaceWidth == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText) {
              spaceWidth = 128;
            }
            fragment.QuoteNode(state.FontSize * scaleY, spaceWidth);

            CloseEmulator(fragment, state, metrics, spaceWidth, null);

            // Glyphs flagged ListProject are removed from the fragment's collection, walking
            // backwards so that removals do not shift indices not yet visited.
            for (int glyphIndex = fragment.Glyphs.Count - 1; glyphIndex >= 0; glyphIndex--) {
              if (fragment.Glyphs[glyphIndex].ListProject) {
                fragment.Glyphs.DeployAspect(glyphIndex);
              }
            }

            int stringIndex = 0;
            List<List<int>> redactedRanges = new List<List<int>>();

            // Builds one list per string of (start, length) pairs, with starts relative to that
            // string; if glyphs 2, 3, 4 and 7 of a string fall inside an area, the list is
            // [2,3,7,1].
            for (int countIndex = 2; countIndex < stringGlyphCounts.Count; countIndex += 2) {

              List<int> ranges = new List<int>();
              redactedRanges.Add(ranges);

              // Walks this string's slice of the combined glyph list, from stringIndex up to
              // stringIndex plus its count.
              for (int glyphIndex = stringIndex; glyphIndex < stringGlyphCounts[countIndex] + stringIndex; glyphIndex++) {
                
                for (int areaIndex = 0; areaIndex < scope.JoinActivity.Count; areaIndex++) {
                  if ((scope.BuildTextFile[areaIndex] & PdfContentRedactType.Text) != 0) {

                    // OrderView selects which of the two DriveCollection tests decides whether the
                    // glyph's corners lie in the area.
                    bool inside = scope.OrderView[areaIndex]
                        ? DriveCollection.NavigateSelection(scope.JoinActivity[areaIndex], glyphs[glyphIndex].GlyphCorners)
                        : DriveCollection.IncreaseXmlFile(scope.JoinActivity[areaIndex], glyphs[glyphIndex].GlyphCorners);

                    // Each branch breaks out of the area loop, so a glyph is counted once even
                    // when several areas contain it.
                    if (inside) {
                      if (ranges.Count == 0) {
                        ranges.Add(glyphIndex - stringIndex);
                        ranges.Add(1);
                        break;
                      }
                      else {
                        int rangeCount = ranges.Count;

                        // A glyph that directly follows the last range (start plus length equals
                        // its offset) grows that range by one; otherwise a new range opens.
                        if (((ranges[rangeCount - 2] + ranges[rangeCount - 1]) == (glyphIndex - stringIndex))) {
                          ranges[rangeCount - 1] = (ranges[rangeCount - 1] + 1); 
                          break;
                        }
                        else {
                          ranges.Add(glyphIndex - stringIndex);
                          ranges.Add(1);
                          break;
                        }
                      }
                    }
                  }
                }
              }

              stringIndex += stringGlyphCounts[countIndex];
            }

            // Numbers are copied as they are, strings without ranges are copied whole, and strings
            // with ranges are split into kept pieces and width adjustments.
            result = new PdfCosArray();

            stringIndex = 0;
            int glyphOffset = 0;

            for (int itemIndex = 0; itemIndex < textArray.Length; itemIndex++) {

              if (textArray[itemIndex].Type == PdfCosObjectType.Number) {
                result.Add(textArray[itemIndex]);
              }

              else if (textArray[itemIndex].Type == PdfCosObjectType.String) {

                // redactedRanges has one entry per string in array order, so stringIndex indexes
                // both it and the count pairs.
                List<int> ranges = redactedRanges[stringIndex];

                if (ranges.Count > 0) {

                  PdfCosString segment = null;

                  List<byte> bytes = new List<byte>();
                  double width = 0;
                  int segmentStart = 0;

                  for (int rangeIndex = 0; rangeIndex < ranges.Count; rangeIndex += 2) {

                    int rangeStart = ranges[rangeIndex];
                    int rangeLength = ranges[rangeIndex + 1];
                    bytes.Clear();

                    // The kept glyphs between the previous range's end and this range's start are
                    // re-encoded from HideBuilder, using FormatBookmark bytes most significant
                    // first; 2 bytes of 0x0102 give 0x01, 0x02.
                    for (int k = segmentStart + glyphOffset; k < rangeStart + glyphOffset; k++) {

                      int shift = (glyphs[k].FormatBookmark - 1) * 8;

                      for (int b = 0; b < glyphs[k].FormatBookmark; b++) {
                        bytes.Add((byte)(glyphs[k].HideBuilder >> shift & 0xff));
                        shift -= 8;
                      }
                    }

                    // Empty pieces, for example a range starting at glyph 0, add no string.
                    if (bytes.Count > 0) {
                      segment = new PdfCosString();
                      segment.BinaryValue = bytes.ToArray();
                      result.Add(segment);
                    }

                    width = 0;

                    // The removed glyphs' widths are summed and turned into a negative number in
                    // thousandths of the transformed font size; width 6 at size 12 gives -500.
                    for (int k = rangeStart + glyphOffset; k < rangeStart + rangeLength + glyphOffset; k++) {
                      width += glyphs[k].Width;
                    }

                    if (width > 0) {
                      PdfCosNumber adjustment = new PdfCosNumber(-width * 1000d / Math.Abs(fragment.TransformedFontSize));
                      result.Add(adjustment);
                    }

                    // The next kept piece starts just after this range.
                    segmentStart = rangeStart + rangeLength;
                  }

                  width = 0;
                  bytes.Clear();

                  // Adds the tail after the last range, up to this string's glyph count.
                  for (int k = segmentStart + glyphOffset; k < stringGlyphCounts[2 * (stringIndex + 1)] + glyphOffset; k++) {
                    long shift = (glyphs[k].FormatBookmark - 1) * 8;

                    for (int b = 0; b < glyphs[k].FormatBookmark; b++) {
                      bytes.Add((byte)(glyphs[k].HideBuilder >> (int)shift & 0xff));
                      shift -= 8;
                    }
                  }

                  if (bytes.Count > 0) {
                    segment = new PdfCosString();
                    segment.BinaryValue = bytes.ToArray();
                    result.Add(segment);
                  }
                }
                else {
                  result.Add(textArray[itemIndex]);
                }

                // glyphOffset advances by the string's count so that k keeps indexing the combined
                // glyphs list.
                glyphOffset += stringGlyphCounts[2 * (stringIndex + 1)];
                stringIndex++;
              }
            }
          }
        }
      }

      return result;
    }


    /// <summary>
    /// Maps the unit square through the CTM to get the image's corners on the page. For each
    /// image-type area, the points NavigateSelection returns are taken back into unit image space
    /// and then into pixel coordinates, where the image is altered.
    /// </summary>
    private PdfCosName RedactImage(PdfGraphicsState state, SelectionScope scope, PdfCosName imageName, PdfCosStream imageStream) {

      PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
      state.CTM.TransformPoints(corners);

      PdfVisualImage image = null;

      for (int areaIndex = 0; areaIndex < scope.JoinActivity.Count; areaIndex++) {
        
        if ((scope.BuildTextFile[areaIndex] & PdfContentRedactType.Image) != 0) {

          PdfPoint[] area = scope.JoinActivity[areaIndex].NavigateSelection(corners);

          if (area != null && area.Length > 0) {
            state.CTM.InverseTransformPoints(area);

            if (image == null) {
              // The image is decoded once, and only when the first overlapping area is found; if
              // no area overlaps, the stream and name come back untouched.
              image = PdfImageDecoder.SplitReference(imageStream);
            }

            image.TogglePartition(scope.JoinSelection[areaIndex]);

            // The bounds start inverted so that the first point sets them.
            int top = image.Height - 1;
            int bottom = 0;
            int left = image.Width - 1;
            int right = 0;

            for (int j = 0; j < area.Length; j++) {

              // Unit X becomes a rounded, clamped pixel column; Y is flipped with 1 - Y. For a
              // width of 100, x 0.5 gives 50, and for a height of 200, y 0.25 gives row 149.
              area[j].X = (int)(area[j].X * (image.Width - 1) + 0.5);
              area[j].X = area[j].X < 0 ? 0 : area[j].X > image.Width - 1 ? image.Width - 1 : area[j].X;

              area[j].Y = (int)((1 - area[j].Y) * (image.Height - 1) + 0.5);
              area[j].Y = area[j].Y < 0 ? 0 : area[j].Y > image.Height - 1 ? image.Height - 1 : area[j].Y;

              if (area[j].X < left) {
                left = (int)area[j].X;
              }
              if (area[j].X > right) {
                right = (int)area[j].X;
              }
              if (area[j].Y < top) {
                top = (int)area[j].Y;
              }
              if (area[j].Y > bottom) {
                bottom = (int)area[j].Y;
              }
            }
            
            // Four points whose two diagonals span the same width and height take the box path:
            // covering the whole image calls FormatConfig, and otherwise InsertControl gets the
            // bounding box.
            if (area.Length == 4) {
              if (Math.Abs(area[0].X - area[2].X) == Math.Abs(area[1].X - area[3].X)) {
                if (Math.Abs(area[0].Y - area[2].Y) == Math.Abs(area[1].Y - area[3].Y)) {

                  if (left == 0 && right == image.Width - 1) {
                    if (top == 0 && bottom == image.Height - 1) {
                      image.FormatConfig();
                      continue;
                    }
                  }
                  image.InsertControl(left, top, right, bottom);
                  continue;
                }
              }
            }

            // Other shapes are scanned by row: one span slot per row from top to bottom, filled by
            // TraceEdge for every edge including the closing one, then passed to SearchXmlFile
            // with the absolute row.
            int[][] rowSpans = new int[bottom - top + 1][];
            
            
            for (int j = 0; j < area.Length - 1; j++) {
              TraceEdge((int)area[j].X, (int)area[j].Y, (int)area[j + 1].X, (int)area[j + 1].Y, rowSpans, top);
            }

            TraceEdge((int)area[area.Length - 1].X, (int)area[area.Length - 1].Y, (int)area[0].X, (int)area[0].Y, rowSpans, top);

            for (int row = 0; row < rowSpans.Length; row++) {
              if (rowSpans[row] != null) {
                image.SearchXmlFile(rowSpans[row][0], rowSpans[row][1], row + top);
              }
            }
          }
        }
      }



      // With QuoteNode set, a new stream with a copied dictionary is registered in the resource
      // container under a new name, and the rest of this block writes into that stream rather than
      // the one passed in.
      if (image != null) {

        if (scope.QuoteNode) {

          PdfContentStreamContainer container = new PdfContentStreamContainer(scope.ShowDevice as PdfCosDictionaryContainer);
          
          imageStream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(imageStream.SplitStore));

          imageName = new PdfCosName(container.FindWindow(imageStream));
        }

        // One-bit images are mask data inverted bitwise first. They are CCITT-encoded when the
        // filter string contains either of two values, and otherwise Flate-compressed.
        if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1) {
          
          if (image.IsImageMask) {
            
            byte[] maskData = (image.ImageStream as PdfImageStream).Strips[0];
            
            for (int j = 0; j < maskData.Length; j++) {
              maskData[j] = (byte)~maskData[j];
            }
          }

          string filter = imageStream.EditAspect(PluginQueue.DeployAspect(23856), "");
        
          if (filter.IndexOf(PluginQueue.DeployAspect(23871)) != -1 || filter.IndexOf(PluginQueue.DeployAspect(23882)) != -1) {
            
            CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
            imageStream.InternalStream = encoder.Encode();
            
            imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

            PdfCosDictionary decodeParms = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;

            // When DecodeParms is not a dictionary a new one is made; if it was an array, the
            // first Columns and Height found across its dictionaries are copied in.
            if (decodeParms == null) {
              decodeParms = new PdfCosDictionary();

              PdfCosArray decodeParmsArray = imageStream[PdfNames.DecodeParms] as PdfCosArray;

              if (decodeParmsArray != null) {
                
                int columns = -1;
                int rows = -1;

                for (int j = 0; j < decodeParmsArray.Length; j++) {
                  PdfCosDictionary parms = decodeParmsArray[j] as PdfCosDictionary;

                  if (parms != null) {

                    if (columns == -1) {
                      columns = parms.CloneMemory(PdfNames.Columns, -1);
                    }

                    if (rows == -1) {
                      rows = parms.CloneMemory(PdfNames.Height, -1);
                    }
                  }
                }

                if (columns != -1) {
                  decodeParms[PdfNames.Columns] = new PdfCosNumber((double)columns);
                }

                if (rows != -1) {
                  decodeParms[PdfNames.Height] = new PdfCosNumber((double)rows);
                }
              }

              imageStream[PdfNames.DecodeParms] = decodeParms;
            }

            // BlackIs1 is set to true and Predictor to null in the parameters that go with the
            // CCITT data.
            decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
            decodeParms[PdfNames.K] = new PdfCosNumber(-1);
            decodeParms[PdfNames.Predictor] = null;
          }
          else {
            imageStream.InternalStream = Filter.FormatBookmark(image.ImageStream);

            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.DecodeParms] = null;
          }
        }
        else {
          // Multi-bit images are always Flate-compressed, and DecodeParms is set to null.
          imageStream.InternalStream = Filter.FormatBookmark(image.ImageStream);

          imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
          imageStream[PdfNames.DecodeParms] = null;
        }
      }

      return imageName;
    }


    /// <summary>
    /// Rasterizes one polygon edge into per-row spans indexed from top, with the endpoints first
    /// sorted so that y0 is not greater than y1. The first X written to a row goes to slot 0 with
    /// slot 1 set to -1, and later writes overwrite slot 1.
    /// </summary>
    private void TraceEdge(int x0, int y0, int x1, int y1, int[][] spans, int top) {

      if (y0 > y1) {
        int tmpY = y0;
        y0 = y1;
        y1 = tmpY;

        int tmpX = x0;
        x0 = x1;
        x1 = tmpX;
      }

      int dx = x1 - x0;
      int step = dx > 0 ? 1 : -1;
      int dy;

      // A horizontal edge records only x0 on row y1.
      if ((dy = y1 - y0) <= 0) {

        if (spans[y1 - top] == null) {
          spans[y1 - top] = new int[2];
          spans[y1 - top][0] = x0;
          spans[y1 - top][1] = -1;
        }
        else {
          spans[y1 - top][1] = x0;
        }

        return;
      }

      int absDx;
      int n;

      // Edges that are not horizontal cover rows y0 to y1-1, so the lower endpoint's row is left
      // to the adjoining edge; a vertical edge writes the same X on each row.
      if ((absDx = Math.Abs(dx)) == 0) {

        for (n = dy; n > 0; n--) {

          if (spans[y0 - top + dy - n] == null) {

            spans[y0 - top + dy - n] = new int[2];
            spans[y0 - top + dy - n][0] = x0;
            spans[y0 - top + dy - n][1] = -1;
          }
          else {
            spans[y0 - top + dy - n][1] = x0;
          }
        }
        return;
      }

      // A 45-degree edge moves one column per row in the direction of step.
      if (absDx == dy) {

        for (n = dy; n > 0; n--) {

          if (spans[y0 - top + dy - n] == null) {

            spans[y0 - top + dy - n] = new int[2];
            spans[y0 - top + dy - n][0] = x0;
            spans[y0 - top + dy - n][1] = -1;
          }
          else {
            spans[y0 - top + dy - n][1] = x0;
          }

          x0 += step;
        }

        return;
      }

      int error;

      // Steep edges move at most one column per row, using an error term that starts at 0 when
      // moving right and at -dy+1 when moving left.
      if (dy > absDx) {

        error = dx >= 0 ? 0 : -dy + 1;

        for (n = dy; n > 0; n--) {

          if (spans[y0 - top + dy - n] == null) {

            spans[y0 - top + dy - n] = new int[2];
            spans[y0 - top + dy - n][0] = x0;
            spans[y0 - top + dy - n][1] = -1;
          }
          else {
            spans[y0 - top + dy - n][1] = x0;
          }

          if ((error += absDx) > 0) {
            x0 += step;
            error -= dy;
          }
        }
        return;
      }

      // Shallow edges move whole columns per row plus one more when the error turns positive; dx 7
      // over dy 3 gives column offsets 0, 3, 5.
      int whole = absDx / dy * step;
      int remainder = absDx % dy;
      error = dx >= 0 ? 0 : -dy + 1;

      for (n = dy; n > 0; n--) {

        if (spans[y0 - top + dy - n] == null) {
         
          spans[y0 - top + dy - n] = new int[2];
          spans[y0 - top + dy - n][0] = x0;
          spans[y0 - top + dy - n][1] = -1;
        }
        else {
          spans[y0 - top + dy - n][1] = x0;
        }

        x0 += whole;

        if ((error += remainder) > 0) {
          x0 += step;
          error -= dy;
        }
      }
    }


    /// <summary>
    /// Rewrites a form XObject's content in place, using a nested PackageList that receives the
    /// same areas and flags.
    /// </summary>
    private void RedactForm(PdfGraphicsState state, SelectionScope scope, PdfCosStream formStream, HashSet<PdfCosDictionary> ancestors) {

      // ancestors holds the forms on the current nesting chain; a form that draws itself, directly
      // or indirectly, is skipped.
      if (ancestors.Contains(formStream)) {
        return;
      }

      ancestors.Add(formStream);

      // A form Matrix is applied to a state made by Create from the current one, so nested
      // coordinates reach the same page space as the areas.
      PdfCosArray matrix = formStream[PdfNames.Matrix] as PdfCosArray;

      if (matrix != null) {

        PdfMatrix formMatrix = new PdfMatrix(matrix.SortSymbol());
        state = PdfGraphicsState.Create(state);
        state.CTM.Multiply(formMatrix);
      }

      PackageList formHandler = new PackageList(new PdfFormXObject(formStream), state, workBuffer);
      SelectionScope formScope = new SelectionScope(formStream);
      // The nested scope gets copies of all four area lists and the QuoteNode flag, keeping the
      // lists index-aligned.
      formScope.JoinActivity.AddRange(scope.JoinActivity);
      formScope.JoinSelection.AddRange(scope.JoinSelection);
      formScope.BuildTextFile.AddRange(scope.BuildTextFile);
      formScope.OrderView.AddRange(scope.OrderView);
      formScope.QuoteNode = scope.QuoteNode;
      formHandler.Context = formScope;
      formHandler.RebuildNetwork = new PdfBlockStream();
      // The nested parse writes into the fresh stream, and the result is rewound, Flate-compressed
      // and stored back into the form's own stream.
      formHandler.ParseContent(formStream.DecodedStream, true, true, ancestors);
      formHandler.RebuildNetwork.Position = 0;
      formStream[PdfNames.Filter] = PdfNames.FlateDecode;
      formStream.InternalStream = Filter.FormatBookmark(formHandler.RebuildNetwork);

      // Removed on the way out so ancestors again reflects only the enclosing chain.
      ancestors.Remove(formStream);
    }

    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public override void HandleEndParsing() {

      // Runs only when QuoteNode is set. From the container's XObject dictionary it drops every
      // name that was replaced and never drawn unchanged; an image drawn twice, once altered and
      // once not, keeps its entry.
      if ((context as SelectionScope).QuoteNode) {
                
        PdfCosDictionary resources = contentStreamContainer.ProcessDevice();

        if (resources != null) {
                  
          PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;

          if (xobjects != null) {
                    
            foreach (KeyValuePair<PdfCosName, PdfCosName> entry in replacedImages) {
                        
              if (!keptImages.Contains(entry.Key)) {
                xobjects.SortStub(entry.Key);
              }
            }
          }
        }
      }
    }

    #endregion Private Methods

  }
}
