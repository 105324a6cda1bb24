/*
 * Copies one marked-content section of a parsed content stream into a separate byte stream, along
 * with the resources that section draws on. HandleOperator is called for each operator in stream
 * order and tracks graphics and text state as it goes. When a property-list begin names a property
 * dictionary whose entry equals the key set through HideMethod, it writes the current
 * graphics-state stack as a prefix and then re-emits every operator until the matching end. Fonts,
 * ExtGStates, color spaces and patterns are gathered wherever they appear, while XObjects,
 * shadings and properties are gathered only inside the section; the output and resources are
 * exposed through SaveNetwork and CheckOutline.
 */
namespace MivaFen.Win {
  using System;
  using System.Collections.Generic;
  using MivaFen.Content;
  using MivaFen.Core;
  using MivaFen.Core.Cos;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Operators;

  internal class TextFileDesigner : PdfContentParser {
    #region Fields
    /// <summary>
    /// Compared against an entry of a property dictionary to choose which section gets copied; read
    /// and set through HideMethod.
    /// </summary>
    private string markedContentKey;

    /// <summary>
    /// Marked-content depth within the copied section. It is zero outside the section and 1 at the
    /// section's own begin, and each nested begin raises it by one. Every write to the output
    /// depends on it being above zero.
    /// </summary>
    private int nestingLevel;
    /// <summary>
    /// True between begin-text and end-text. It decides whether the text state is written again at
    /// the section start and whether an extra token is written at the section end.
    /// </summary>
    private bool insideTextObject;
    /// <summary>
    /// Serialization context used when inline image dictionaries and operand objects write
    /// themselves. It is built over the stream created in the constructor, so replacing
    /// outputStream through SaveNetwork does not change where these objects write.
    /// </summary>
    private MenuItemContext writerContext;
    private PdfBlockStream outputStream;
    /// <summary>
    /// Resource dictionary for the copied content. The constructor links the seven sub-dictionaries
    /// below into it by reference, so entries added to them later show up here without re-linking.
    /// </summary>
    private PdfCosDictionary resources;
    private PdfCosDictionary xObjects;
    private PdfCosDictionary fonts;
    private PdfCosDictionary colorSpaces;
    private PdfCosDictionary extGStates;
    private PdfCosDictionary shadings;
    private PdfCosDictionary patterns;
    private PdfCosDictionary properties;
    #endregion

    #region Constructors
    internal TextFileDesigner(PdfContentStreamContainer container, byte[] buffer)
      : this(container, new PdfGraphicsState(), buffer) {
    }

    internal TextFileDesigner(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] buffer)
      : base(container, initialState, buffer) {
      outputStream = new PdfBlockStream();
      writerContext = new MenuItemContext(0, outputStream, new AspectDictionary(), false);
      nestingLevel = 0;
      insideTextObject = false;
      xObjects = new PdfCosDictionary();
      fonts = new PdfCosDictionary();
      colorSpaces = new PdfCosDictionary();
      extGStates = new PdfCosDictionary();
      shadings = new PdfCosDictionary();
      patterns = new PdfCosDictionary();
      properties = new PdfCosDictionary();
      resources = new PdfCosDictionary();
      resources[PdfNames.XObject] = xObjects;
      resources[PdfNames.Font] = fonts;
      resources[PdfNames.ColorSpace] = colorSpaces;
      resources[PdfNames.ExtGState] = extGStates;
      resources[PdfNames.Shading] = shadings;
      resources[PdfNames.Pattern] = patterns;
      resources[PdfNames.Properties] = properties;
    }
    #endregion

    #region Internal Properties
    internal string HideMethod {
      get {
        return markedContentKey;
      }

      set {
        markedContentKey = value;
      }
    }

    internal PdfBlockStream SaveNetwork {
      get {
        return outputStream;
      }

      set {
        outputStream = value;
      }
    }

    internal PdfCosDictionary CheckOutline {
      get {
        return resources;
      }

      set {
        resources = value;
      }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Handles one parsed operator in two steps. First it updates state and gathers resources;
    /// then, if the section is active, it re-emits the operator with its operands.
    /// doubleOperands[0] holds the count of numeric operands, which follow from index 1: a fill
    /// color of 1 0 0 arrives as {3, 1, 0, 0}.
    /// </summary>
    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
      PdfGraphicsState gs = graphicsState.Peek();

      if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
        // The new level copies its parent's state, but its CTM is reset to identity. Each level
        // therefore keeps only the transform concatenated after its own save, and writing the
        // saved levels one after another at the section start repeats each level's own transform
        // once.
        PdfGraphicsState gsNew = new PdfGraphicsState();
        gsNew.UpdateFromGraphicsState(gs);
        graphicsState.Push(gsNew);
        gsNew.CTM.M11 = 1;
        gsNew.CTM.M12 = 0;
        gsNew.CTM.M21 = 0;
        gsNew.CTM.M22 = 1;
        gsNew.CTM.TX = 0;
        gsNew.CTM.TY = 0;
      } else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
        graphicsState.Pop();
      } else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
        HandleConcatenateMatrix(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetLineWidth) {
        HandleSetLineWidth(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetLineCap) {
        HandleSetLineCap(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetLineJoin) {
        HandleSetLineJoin(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.DisplayXObject) {
        // XObjects are collected only inside the section. The name is looked up in the current
        // resource context, and the result is ignored unless it is a stream.
        if (nestingLevel > 0) {
          PdfCosName name = objectOperands[0] as PdfCosName;
          PdfCosStream xObject = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.XObject, name) as PdfCosStream;

          if (xObject != null) {
            xObjects[name] = xObject;
          }
        }
      } else if (op == PdfContentStreamOperatorType.BeginText) {
        insideTextObject = true;
        // Starts the text matrix at identity, since the enclosing transform is already written
        // separately as part of the state at the section start.
        gs.Tm = new PdfMatrix();
      } else if (op == PdfContentStreamOperatorType.EndText) {
        insideTextObject = false;
      } else if (op == PdfContentStreamOperatorType.SetTextRendering) {
        HandleSetTextRendering(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
        HandleSetTextMatrix(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
        HandleMoveStartNextTextLine(gs);
      } else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
        HandleMoveTextPosition(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
        HandleMoveTextPositionSetLeading(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
        // The font is recorded even outside the section. A later section start writes a font
        // selection from gs.FontDictionaryID, and that font may have been chosen before the
        // section began.
        PdfCosName name = objectOperands[0] as PdfCosName;
        PdfCosDictionary font = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.Font, name) as PdfCosDictionary;

        if (font != null) {
          fonts[name] = font;
        }

        gs.FontSize = doubleOperands[1];
        gs.FontDictionaryID = name.Value;
      } else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
        PdfCosName name = objectOperands[0] as PdfCosName;
        PdfCosDictionary extGState = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.ExtGState, name) as PdfCosDictionary;

        if (extGState != null) {
          extGStates[name] = extGState;
        }
      } else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
        // The stroke color space name is kept in the state so WriteGraphicsState can restate it.
        // Names equal to any of three fixed strings are not looked up; any other name is copied
        // from the color space resources when it is found.
        HandleSetStrokeColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
        PdfCosName name = objectOperands[0] as PdfCosName;
        gs.StrokeColorSpaceID = name.Value;

        if (name.Value != ActivatorEditor.ConnectActivity(14929)) {
          if (name.Value != ActivatorEditor.ConnectActivity(14950)) {
            if (name.Value != ActivatorEditor.ConnectActivity(14906)) {
              PdfCosObject colorSpace = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.ColorSpace, name);

              if (colorSpace != null) {
                colorSpaces[name] = colorSpace;
              }
            }
          }
        }
      } else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
        // Same handling as the stroke branch, applied to the fill color space.
        HandleSetFillColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
        PdfCosName name = objectOperands[0] as PdfCosName;
        gs.FillColorSpaceID = name.Value;

        if (name.Value != ActivatorEditor.ConnectActivity(14929)) {
          if (name.Value != ActivatorEditor.ConnectActivity(14950)) {
            if (name.Value != ActivatorEditor.ConnectActivity(14906)) {
              PdfCosObject colorSpace = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.ColorSpace, name);

              if (colorSpace != null) {
                colorSpaces[name] = colorSpace;
              }
            }
          }
        }
      } else if (op == PdfContentStreamOperatorType.SetShading) {
        // Shadings are collected only inside the section.
        if (nestingLevel > 0) {
          PdfCosName name = objectOperands[0] as PdfCosName;
          PdfCosDictionary shading = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.Shading, name) as PdfCosDictionary;

          if (shading != null) {
            shadings[name] = shading;
          }
        }
      } else if (op == PdfContentStreamOperatorType.BeginImage) {
        // FindTemplate yields the inline image dictionary, and the data that follows is read
        // straight from containerToken.OrderDockingPane. This runs whether or not the section is
        // active, because all the data up to the end marker must be consumed here so parsing
        // resumes after the image.
        PdfCosDictionary imgDict = containerToken.FindTemplate(workBuffer, 0, 0);

        if (nestingLevel > 0) {
          // Inside the section, the image dictionary is written between two fixed tokens.
          DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(643911));
          imgDict.TestEditor(writerContext, 0);
          DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(643920));
        }

        // Reads the single separator byte after the dictionary. A CR followed by LF is consumed as
        // one two-byte separator, and every consumed byte is echoed to the output when inside.
        int b = containerToken.OrderDockingPane.ReadByte();

        if (nestingLevel > 0) {
          outputStream.WriteByte((byte)b);
        }

        if (b == 0x0d) {
          if ((char)containerToken.OrderDockingPane.Peek() == 0x0a) {
            b = containerToken.OrderDockingPane.ReadByte();

            if (nestingLevel > 0) {
              outputStream.WriteByte((byte)b);
            }
          }
        }

        // len is the expected raw data size. It stays 0 for other bit depths or formats, or when
        // W, H or the bits value is missing or zero, and in that case the end-marker scan starts
        // right away.
        long len = 0;

        int w = imgDict.SplitCommand(PdfNames.W, 0);

        int h = imgDict.SplitCommand(PdfNames.H, 0);

        int bpc = imgDict.SplitCommand(ActivatorEditor.ConnectActivity(643927), 0);

        string fmt = imgDict.ClearEditor(ActivatorEditor.ConnectActivity(486984), ActivatorEditor.ConnectActivity(489194));

        // At 8 bits, the three fixed format names give 3, 4 and 1 bytes per pixel, so W=10 and H=5
        // with the first give 150 bytes. At 1 bit each row is padded to whole bytes: (10+7)/8 = 2
        // bytes per row, 10 bytes in all. The long casts keep the product from overflowing int.
        if (w != 0 && h != 0 && bpc != 0) {
          if (bpc == 8) {
            if (fmt == ActivatorEditor.ConnectActivity(35353)) {
              len = (long)w * h * 3;
            } else if (fmt == ActivatorEditor.ConnectActivity(35362)) {
              len = (long)w * h * 4;
            } else if (fmt == ActivatorEditor.ConnectActivity(643936)) {
              len = (long)w * h;
            }
          }

          if (bpc == 1) {
            if (fmt == ActivatorEditor.ConnectActivity(643936) || fmt == ActivatorEditor.ConnectActivity(489194)) {
              len = ((((long)w + 7) / 8) * h);
            }
          }
        }

        if (len > 0) {
          // Reads the known-length data in chunks of at most 4096 bytes. A read returning zero or
          // less ends the loop early, and the marker scan then continues from wherever the stream
          // stands.
          var buff = new byte[(int)Math.Min(len, 4096L)];
          long remaining = len;

          while (remaining > 0) {
            int bytesRead = containerToken.OrderDockingPane.Read(buff, 0, (int)Math.Min(remaining, (long)buff.Length));

            if (bytesRead <= 0) {
              break;
            }

            if (nestingLevel > 0) {
              outputStream.Write(buff, 0, bytesRead);
            }

            remaining -= bytesRead;
          }
        } else {
          // With no computed length, one byte is read so the scan below starts on data.
          b = containerToken.OrderDockingPane.ReadByte();

          if (nestingLevel > 0) {
            outputStream.WriteByte((byte)b);
          }
        }

        // Scans byte by byte for ASCII 'E' (69) followed by 'I' (73). The pair counts only when
        // the next byte passes PaneAttribute.OrderDockingPane and the byte before 'E' also passes
        // it or is '>' (62) or '~' (126), so an 'EI' pair inside image data is less likely to end
        // the image. The loop also stops at end of stream (-1).
        int prevCharacter = 0;

        while (b != -1) {
          if (b == 69) {
            b = containerToken.OrderDockingPane.ReadByte();
            if (nestingLevel > 0) {
              outputStream.WriteByte((byte)b);
            }

            if (b == 73) {
              if (PaneAttribute.OrderDockingPane(containerToken.OrderDockingPane.Peek())) {
                if (PaneAttribute.OrderDockingPane(prevCharacter) || prevCharacter == 62 || prevCharacter == 126) {
                  // On a match, a line feed is written after the marker to separate it from the
                  // next re-emitted operator.
                  if (nestingLevel > 0) {
                    outputStream.WriteByte((byte)0x0a);
                  }

                  break;
                }
              }
            }
          }

          prevCharacter = b;
          b = containerToken.OrderDockingPane.ReadByte();

          if (nestingLevel > 0) {
            outputStream.WriteByte((byte)b);
          }
        }
      } else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
        HandleSetStrokeColor(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
        // Color components are stored first. When a pattern name follows, the pattern is collected
        // and its name is kept as the pattern color ID for WriteGraphicsState.
        HandleSetStrokeColor(gs, doubleOperands);

        if (objectOperands.Count > 0) {
          PdfCosName patternName = objectOperands[0] as PdfCosName;
          PdfCosDictionary pattern = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;

          if (pattern != null) {
            patterns[patternName] = pattern;
          }

          gs.StrokePatternColorID = patternName.Value;
        }
      } else if (op == PdfContentStreamOperatorType.SetFillColor) {
        HandleSetFillColor(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetFillColorN) {
        HandleSetFillColor(gs, doubleOperands);

        if (objectOperands.Count > 0) {
          PdfCosName patternName = objectOperands[0] as PdfCosName;
          PdfCosDictionary pattern = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;

          if (pattern != null) {
            patterns[patternName] = pattern;
          }

          gs.FillPatternColorID = patternName.Value;
        }
      } else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
        HandleSetRgbStroke(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetRgbFill) {
        HandleSetRgbFill(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
        HandleSetCmykStroke(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetCmykFill) {
        HandleSetCmykFill(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
        HandleSetGrayStroke(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.SetGrayFill) {
        HandleSetGrayFill(gs, doubleOperands);
      } else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
        // A section can begin only here. found starts true when already inside, so a nested
        // property-list begin just deepens the level. At top level it becomes true only when the
        // tag equals a fixed name and the named property dictionary's entry under a fixed key
        // equals markedContentKey; an inline, unnamed dictionary is never looked up and so cannot
        // start a section.
        bool found = nestingLevel > 0;
        PdfCosDictionary propDict = null;
        PdfCosName tag = objectOperands[0] as PdfCosName;
        PdfCosName propDictName = objectOperands[1] as PdfCosName;

        if (propDictName != null) {
          propDict = PdfContentStreamContainer.FormatCondition(context as PdfCosDictionary, PdfNames.Properties, propDictName) as PdfCosDictionary;
        }

        if (tag.Value == ActivatorEditor.ConnectActivity(489553) && propDict != null) {
          if (propDict.ClearEditor(ActivatorEditor.ConnectActivity(23799), "") == markedContentKey) {
            found = true;

            if (nestingLevel == 0) {
              DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(23853));

              // Pops the stack into a list bottom-first, because inserting at 0 reverses the pop
              // order. Every level but the top is written with a fixed token after each, then the
              // list is pushed back unchanged. With three levels, levels 0 and 1 are written this
              // way and the top follows through gs; the section end later writes count-1 closing
              // tokens to match.
              int stateCount = graphicsState.Count;
              List<PdfGraphicsState> list = new List<PdfGraphicsState>();

              while (graphicsState.Count > 0) {
                list.Insert(0, graphicsState.Pop());
              }

              for (int i = 0; i < stateCount - 1; i++) {
                WriteGraphicsState(outputStream, list[i]);
                DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(25994));
              }

              for (int i = 0; i < list.Count; i++) {
                graphicsState.Push(list[i]);
              }

              WriteGraphicsState(outputStream, gs);

              // When the section begins inside a text object, the text state is written again
              // after fixed tokens: font and size when a font is set, rendering mode, and text
              // matrix. This mirrors the tail of WriteGraphicsState.
              if (insideTextObject) {
                DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(26141));

                if (!string.IsNullOrEmpty(gs.FontDictionaryID)) {
                  DirectoryInvoker.ConnectActivity(outputStream, gs.FontDictionaryID + ActivatorEditor.ConnectActivity(18305));
                  DirectoryInvoker.RegisterClient(outputStream, new double[] { gs.FontSize });
                  DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(26196));
                }

                DirectoryInvoker.OrderDockingPane(outputStream, new long[] { (int)gs.TextRenderingMode });
                DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(26164));
                DirectoryInvoker.RegisterClient(outputStream, new double[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
                DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(26148));
              }
            }
          }
        }

        // The begin that starts the section then reaches the re-emit step below, since the level
        // is now 1.
        if (found) {
          nestingLevel++;
        }

        // Property dictionaries are collected only inside the section, including the one that
        // started it.
        if (nestingLevel > 0 && propDict != null) {
          properties[propDictName] = propDict;
        }
      } else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
        // Plain marked-content begins matter only inside the section. There they deepen the level
        // so their matching end is not taken as the section end.
        if (nestingLevel > 0) {
          nestingLevel++;
        }
      } else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
        // At level 1, this end closes the section. It writes an extra token if a text object is
        // still open, then a closing token, then one token per saved level above the bottom,
        // matching the prefix. The level then drops to 0, so this end operator is not re-emitted.
        if (nestingLevel == 1) {
          if (insideTextObject) {
            DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(26203));
          }

          DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(643947));

          for (int stateCounter = 0; stateCounter < graphicsState.Count - 1; stateCounter++) {
            DirectoryInvoker.ConnectActivity(outputStream, ActivatorEditor.ConnectActivity(25776));
          }
        }

        if (nestingLevel > 0) {
          nestingLevel--;
        }
      }

      // Re-emits each operator seen inside the section except inline images, which were already
      // copied byte by byte. Operands are written before the operator name, and a fixed token
      // follows the name.
      if (nestingLevel > 0 && op != PdfContentStreamOperatorType.BeginImage) {
        // For the N color operators, numeric components are written before the name operand; every
        // other operator writes object operands first.
        if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN) {
          if (doubleOperands[0] > 0) {
            DirectoryInvoker.RegisterClient(outputStream, doubleOperands, 1, (int)doubleOperands[0]);
          }

          for (int l = 0; l < objectOperands.Count; l++) {
            objectOperands[l].OrderTemplate(writerContext, 0);
            outputStream.WriteByte((byte)' ');
          }
        } else {
          for (int l = 0; l < objectOperands.Count; l++) {
            objectOperands[l].OrderTemplate(writerContext, 0);
            outputStream.WriteByte((byte)' ');
          }

          if (doubleOperands[0] > 0) {
            DirectoryInvoker.RegisterClient(outputStream, doubleOperands, 1, (int)doubleOperands[0]);
          }
        }

        string opAsText = PdfContentStreamOperator.ResolveTextFile(op);
        DirectoryInvoker.ConnectActivity(outputStream, opAsText + ActivatorEditor.ConnectActivity(23853));
      }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Writes one graphics state. Each PluginFactory call receives one part of it: CTM, line cap,
    /// line join, line width, miter limit, stroke and fill color space and color, and dash pattern.
    /// The text state follows: font and size when a font is set, rendering mode and text matrix,
    /// with fixed tokens between.
    /// </summary>
    private void WriteGraphicsState(System.IO.Stream stream, PdfGraphicsState state) {
      PluginFactory.DisposeSymbol(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
      PluginFactory.ConnectMemory(stream, (int)state.LineCap);
      PluginFactory.ChangePlugin(stream, (int)state.LineJoin);
      PluginFactory.OrderEditor(stream, state.LineWidth);
      PluginFactory.IncreaseSelection(stream, state.MiterLimit);
      PluginFactory.SortSolution(stream, state.StrokeColorSpaceID);

      // A color takes the pattern branch when its space ID equals a fixed name or its resolved
      // space is of Pattern type; the pattern color ID is passed along with the components.
      if (state.StrokeColorSpaceID == ActivatorEditor.ConnectActivity(14973) || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)) {
        PluginFactory.ListComponent(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
      } else {
        PluginFactory.SortControl(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
      }

      PluginFactory.AttachStream(stream, state.FillColorSpaceID);

      if (state.FillColorSpaceID == ActivatorEditor.ConnectActivity(14973) || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern)) {
        PluginFactory.ReplaceStream(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
      } else {
        PluginFactory.AttachSolution(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
      }

      PluginFactory.EditDatabase(stream, state.DashPattern, state.DashPhase);
      DirectoryInvoker.ConnectActivity(stream, ActivatorEditor.ConnectActivity(26141));

      // Font selection is skipped when no font name has been set.
      if (!string.IsNullOrEmpty(state.FontDictionaryID)) {
        DirectoryInvoker.ConnectActivity(stream, state.FontDictionaryID + ActivatorEditor.ConnectActivity(18305));
        DirectoryInvoker.RegisterClient(stream, new double[] { state.FontSize });
        DirectoryInvoker.ConnectActivity(stream, ActivatorEditor.ConnectActivity(26196));
      }

      DirectoryInvoker.OrderDockingPane(stream, new long[] { (int)state.TextRenderingMode });
      DirectoryInvoker.ConnectActivity(stream, ActivatorEditor.ConnectActivity(26164));
      DirectoryInvoker.RegisterClient(stream, new double[] { state.Tm.M11, state.Tm.M12, state.Tm.M21, state.Tm.M22, state.Tm.TX, state.Tm.TY });
      DirectoryInvoker.ConnectActivity(stream, ActivatorEditor.ConnectActivity(26148));
      DirectoryInvoker.ConnectActivity(stream, ActivatorEditor.ConnectActivity(26203));
    }
    #endregion
  }
}
