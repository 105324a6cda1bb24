/*
 * Rewrites a PDF content stream while applying redaction areas from an EditorStack context,
 * writing the result into a PdfBlockStream. Each operator is parsed by the PathService base. Most
 * operators then have their source bytes copied unchanged into the output. Text arrays are split
 * around glyphs hit by areas carrying the Text flag, and the removed glyphs are replaced by
 * negative spacing numbers. Image XObjects are decoded, altered through the image's region calls
 * and re-encoded. Form XObjects are processed recursively by a nested ActionTable and their
 * streams replaced in place. When NavigateMemory is set, redacted images are stored under new
 * names, the filter and used sets track names across the whole parse, and HandleEndParsing
 * reconciles the old names.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;


namespace MivaFen.Win
{
      /// <summary>
      /// State lives per instance across one parse: content accumulates the output for the whole
      /// stream, while filter and used collect image names from every DisplayXObject until
      /// HandleEndParsing reads them.
      /// </summary>
      internal class ActionTable : PathService
      {
            /// <summary>
            /// Used for a top-level stream: CopyBitmap takes its setup from map, and the base
            /// constructor gets only the shared work buffer.
            /// </summary>
            internal ActionTable(PdfContentStreamContainer map, byte[] buffer)
                  : base(buffer)
            {
                  this.CopyBitmap(map);
                  this.content = new PdfBlockStream();

                  // Reusable copy buffer; byte ranges longer than 16384 are moved in several
                  // chunks.
                  this.previousData = new byte[16384];
                  this.filter = new Dictionary<PdfCosName, PdfCosName>();
                  this.used = new HashSet<PdfCosName>();
            }

            /// <summary>
            /// Used by HandleXObjectForm for nested forms, which passes the form's own graphics
            /// state (already multiplied by its Matrix) and the parent's work buffer.
            /// </summary>
            internal ActionTable(PdfContentStreamContainer map, PdfGraphicsState graphicsState, byte[] buffer)
                  : base(map, graphicsState, -1, buffer)
            {
                  this.content = new PdfBlockStream();

                  this.previousData = new byte[16384];
                  this.filter = new Dictionary<PdfCosName, PdfCosName>();
                  this.used = new HashSet<PdfCosName>();
            }

            /// <summary>
            /// HandleXObjectForm replaces this with a fresh stream before parsing a form and
            /// rewinds it afterwards to read the rewritten form.
            /// </summary>
            internal PdfBlockStream OpenBitmap
            {
                  get
                  {
                        return this.content;
                  }

                  set
                  {
                        this.content = value;
                  }
            }

            public override void HandleOperator
                  (PdfContentStreamOperatorType op, double[] doubleOperands,
                  List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
            {
                  // Byte span of the current operator with its operands in the source, taken
                  // before any base call; the BeginImage branch recomputes it from the stream
                  // position after its base call.
                  long length = this.operatorEndIndex - this.operatorStartIndex;

                  // These three show-text kinds only go to the base handler; no source bytes are
                  // copied for them in this method.
                  if (op == PdfContentStreamOperatorType.ShowText
                        || op == PdfContentStreamOperatorType.ShowText3
                        || op == PdfContentStreamOperatorType.ShowText4)
                  {
                        base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                  }
                  else if (op == PdfContentStreamOperatorType.ShowText2)
                  {
                        this.HandleShowTextExtendedOperator(this.graphicsState.Peek(), this.Context as DirectoryCollection,
                              objectOperands[0] as PdfCosArray);
                  }
                  else if (op == PdfContentStreamOperatorType.DisplayXObject)
                  {
                        // The XObject is looked up by name in the context's ListFile resources. If
                        // the lookup fails, or the subtype matches neither value, nothing at all
                        // is written for this operator.
                        PdfCosDictionary resources = (this.Context as DirectoryCollection).ListFile;
                        PdfCosName name = objectOperands[0] as PdfCosName;

                        PdfCosStream bitmap = PdfContentStreamContainer.EditBitmap(resources,
                              PdfNames.XObject, name) as PdfCosStream;

                        if (bitmap != null)
                        {
                              // Subtype read with an empty default, so a missing entry matches
                              // neither branch.
                              string subtype0 = bitmap.CloneRegistry(ProcessAttribute.JoinLine(1103), "");

                              if (subtype0 == ProcessAttribute.JoinLine(13389))
                              {
                                    // RedactImage returns the original name when no area touched
                                    // the image or NavigateMemory is off, and a newly added
                                    // resource name when a redacted copy was stored.
                                    PdfCosName newName = this.RedactImage(this.graphicsState.Peek(), this.Context as EditorStack,
                                          name, bitmap);
                                    // The draw is re-emitted from its name plus a fixed operator
                                    // string rather than copied, so a new name takes effect here.
                                    MenuSettings.JoinLine(this.content, newName.Value + ProcessAttribute.JoinLine(23810));

                                    // Bookkeeping for HandleEndParsing: a name drawn unchanged at
                                    // least once goes into used, and a replaced name maps to its
                                    // latest replacement; only names never drawn unchanged are
                                    // acted on at the end.
                                    if ((this.Context as EditorStack).NavigateMemory)
                                    {
                                          if (newName.Equals(name))
                                                this.used.Add(name);
                                          else
                                                this.filter[name] = newName;
                                    }
                              }
                              else if (subtype0 == ProcessAttribute.JoinLine(14802))
                              {
                                    // The form's stream is rewritten in place, so its name stays
                                    // valid and is written back unchanged.
                                    this.HandleXObjectForm(this.graphicsState.Peek(), this.Context as EditorStack,
                                          bitmap, ancestors);

                                    MenuSettings.JoinLine(this.content, name.Value + ProcessAttribute.JoinLine(23810));
                              }
                        }
                  }
                  else if (op == PdfContentStreamOperatorType.BeginImage)
                  {
                        // The base handler consumes the inline image and leaves the stream past
                        // its data; that position becomes the end, so the whole inline image is
                        // copied verbatim.
                        base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                        this.operatorEndIndex = this.syncObjectHeader.CloneStore.Position;
                        this.syncObjectHeader.CloneStore.Position = this.operatorStartIndex;

                        length = this.operatorEndIndex - this.operatorStartIndex;

                        // Chunked copy: Read may return fewer bytes than asked, so length drops by
                        // the actual count. With length 40000 and the 16384 buffer, reads go
                        // 16384, 16384, 7232.
                        while (length > 0)
                        {
                              int readbytes = (int)Math.Min(length, this.previousData.Length);
                              readbytes = this.syncObjectHeader.CloneStore.Read(this.previousData, 0, readbytes);
                              this.content.Write(this.previousData, 0, readbytes);

                              length -= readbytes;
                        }
                  }
                  else
                  {
                        // Every other operator is parsed by the base for its effect on state, then
                        // its source bytes are copied unchanged.
                        base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                        // Rewind, because the base parse moved the position past the operator.
                        this.syncObjectHeader.CloneStore.Position = this.operatorStartIndex;

                        while (length > 0)
                        {
                              int readbytes = (int)Math.Min(length, this.previousData.Length);
                              readbytes = this.syncObjectHeader.CloneStore.Read(this.previousData, 0, readbytes);
                              this.content.Write(this.previousData, 0, readbytes);

                              length -= readbytes;
                        }
                  }
            }

            /// <summary>
            /// Handles one string from a single-string show operator. It is wrapped as a
            /// one-element array so CreateArray can split it, and the result is written in array
            /// form instead of with the original operator.
            /// </summary>
            protected internal override void ExtractStub(PdfGraphicsState graphicsState,
                  DirectoryCollection context, PdfCosString text, PdfContentStreamOperatorType op, int type)
            {
                  PdfCosArray operands = new PdfCosArray(new PdfCosObject[] { text });
                  PdfCosArray array = this.CreateArray(graphicsState, context, operands);

                  if (array != null)
                  {
                        // For ShowText4, the graphics state's word spacing and character spacing
                        // are each written as a number followed by a fixed operator string. One
                        // more fixed string follows, which ShowText3 also gets, before the array.
                        if (op == PdfContentStreamOperatorType.ShowText4)
                        {
                              MenuSettings.SortTeltanex(this.content, new double[] { graphicsState.WordSpacing });
                              MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23828));
                              MenuSettings.SortTeltanex(this.content, new double[] { graphicsState.CharacterSpacing });
                              MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23837));
                              MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23819));
                        }
                        else if (op == PdfContentStreamOperatorType.ShowText3)
                        {
                              MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23819));
                        }

                        // ClientEditor serializes the array into content; the fixed closing string
                        // follows it.
                        ClientEditor writer = new ClientEditor(0, this.content, new Memory(), false);
                        array.DeployBuilder(writer, 0L);

                        MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23846));
                  }
                  else
                  {
                        // Falls back to copying the operator's original bytes, chunked as in
                        // HandleOperator.
                        this.syncObjectHeader.CloneStore.Position = this.operatorStartIndex;
                        long length = this.operatorEndIndex - this.operatorStartIndex;

                        while (length > 0)
                        {
                              int readbytes = (int)Math.Min(length, this.previousData.Length);
                              readbytes = this.syncObjectHeader.CloneStore.Read(this.previousData, 0, readbytes);
                              this.content.Write(this.previousData, 0, readbytes);

                              length -= readbytes;
                        }
                  }
            }

            /// <summary>
            /// Writes a fixed opening string, then the array from CreateArray, then the closing
            /// string. The array is the original one when nothing was hit, and the operator's
            /// source bytes are never used.
            /// </summary>
            private void HandleShowTextExtendedOperator(PdfGraphicsState graphicsState, DirectoryCollection context,
                  PdfCosArray array)
            {
                  MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23853));

                  PdfCosArray newArray = this.CreateArray(graphicsState, context, array);

                  ClientEditor writer = new ClientEditor(0, this.content, new Memory(), false);
                  newArray.DeployBuilder(writer, 0L);

                  MenuSettings.JoinLine(this.content, ProcessAttribute.JoinLine(23846));
            }

            /// <summary>
            /// Splits a show-text array around redacted glyphs. It decodes every string into
            /// glyphs, lays them out through AllocateRegistry, and finds for each string the runs
            /// of glyphs hit by a text area. The array is then rebuilt so each run is replaced by a
            /// negative number equal to its width. With no font, or no ResolveConfig or FormatDisk
            /// entry for it, the input array is returned as is.
            /// </summary>
            private PdfCosArray CreateArray(PdfGraphicsState graphicsState, DirectoryCollection context, PdfCosArray array)
            {
                  PdfCosArray newArray = array;

                  // seq holds a (glyph count, running total) pair per string after a leading (0,
                  // 0) pair. For strings of 2 and 3 glyphs around a number it becomes [0, 0, 2, 2,
                  // 3, 5], so string k's count sits at seq[(k+1)*2].
                  List<int> seq = new List<int>();

                  EditorStack clientContext = context as EditorStack;

                  if (graphicsState.FontDictionary != null)
                  {
                        if (context.ResolveConfig.ContainsKey(graphicsState.FontDictionary))
                        {
                              DeploymentContext transform0 = context.ResolveConfig[graphicsState.FontDictionary];

                              List<PdfTextGlyph> glyphs0 = new List<PdfTextGlyph>();

                              double cx = 0;
                              double advanceWidth = 0;
                              int length = 0;

                              seq.Add(0);
                              seq.Add(0);

                              for (int i = 0; i < array.Length; ++i)
                              {
                                    PdfCosString cosString = array[i] as PdfCosString;

                                    if (cosString != null)
                                    {
                                          // The font's DeploymentContext decodes the string's
                                          // bytes into glyphs. Each glyph of the string gets its
                                          // first-corner X set to the sum of the array's numbers
                                          // seen so far.
                                          List<PdfTextGlyph> glyphs = transform0.SortTeltanex(cosString.BinaryValue);

                                          for (int k = 0; k < glyphs.Count; ++k)
                                                glyphs[k].GlyphCorners[0].X = cx;

                                          advanceWidth = 0;
                                          glyphs0.AddRange(glyphs);

                                          length += glyphs.Count;
                                          seq.Add(glyphs.Count);
                                          seq.Add(length);
                                    }
                                    else
                                    {
                                          PdfCosNumber cosNumber = array[i] as PdfCosNumber;
                                          if (cosNumber != null)
                                          {
                                                cx += cosNumber.Value;
                                                advanceWidth += cosNumber.Value;
                                          }
                                    }
                              }

                              // The CTM combined with Tm gives the scale applied to the font size
                              // for the fragment.
                              PdfMatrix matrix = new PdfMatrix(graphicsState.CTM);
                              matrix.Multiply(graphicsState.Tm);

                              double scaleX;
                              double scaleY;

                              matrix.GetScaleFactor(out scaleX, out scaleY);

                              PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
                              fragment.FontSize = graphicsState.FontSize;
                              fragment.Glyphs = new PdfTextGlyphCollection(glyphs0);

                              if (context.FormatDisk.ContainsKey(graphicsState.FontDictionary))
                              {
                                    PdfFontMetrics metrics = context.FormatDisk[graphicsState.FontDictionary];

                                    double spaceWidth = metrics.SpaceWidth;

                                    // A zero space width, or text in NoFillNoStrokeText mode,
                                    // falls back to 128.
                                    if (spaceWidth == 0 || graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                                          spaceWidth = 128;

                                    fragment.NavigateMemory(graphicsState.FontSize * scaleY, spaceWidth);

                                    this.AllocateRegistry(fragment, graphicsState, metrics, spaceWidth, null);

                                    // Glyphs flagged ProcessResource are removed from
                                    // fragment.Glyphs; walking backwards keeps the indices not yet
                                    // visited valid while removing.
                                    for (int i = fragment.Glyphs.Count - 1; i >= 0; --i)
                                    {
                                          if (fragment.Glyphs[i].ProcessResource)
                                          {
                                                fragment.Glyphs.JoinLine(i);
                                          }
                                    }

                                    // Builds one showList per string as flat (offset, length)
                                    // runs, with offsets relative to the string's first glyph.
                                    // start is that glyph's index in glyphs0.
                                    int start = 0;

                                    List<List<int>> indexList = new List<List<int>>();

                                    for (int i = 2; i < seq.Count; i += 2)
                                    {
                                          List<int> showList = new List<int>();
                                          indexList.Add(showList);

                                          for (int j = start; j < seq[i] + start; ++j)
                                          {
                                                // A glyph is hit by the first store entry with the
                                                // Text flag whose test passes. ExtractConfig picks
                                                // DockingPaneResolver.SearchQueue when true and
                                                // CloneStore when false, and break stops at that
                                                // first match so each glyph is counted once.
                                                for (int s = 0; s < clientContext.ShowStore.Count; ++s)
                                                {
                                                      if ((clientContext.DisconnectView[s] & PdfContentRedactType.Text) != 0)
                                                      {
                                                            if ((clientContext.ExtractConfig[s] && DockingPaneResolver.SearchQueue(clientContext.ShowStore[s], glyphs0[j].GlyphCorners)) 
                                                                  || (!clientContext.ExtractConfig[s] && DockingPaneResolver.CloneStore(clientContext.ShowStore[s], glyphs0[j].GlyphCorners)))
                                                            {
                                                                  // A hit right after the last run extends it; any
                                                                  // other hit starts a new run. Hits at offsets 0, 1
                                                                  // and 3 give [0, 2, 3, 1].
                                                                  if (showList.Count == 0)
                                                                  {
                                                                        showList.Add(j - start);
                                                                        showList.Add(1);
                                                                  }
                                                                  else
                                                                  {
                                                                        int length1 = showList.Count;

                                                                        if (showList[length1 - 2] + showList[length1 - 1] == j - start)
                                                                        {
                                                                              showList[length1 - 1] = showList[length1 - 1] + 1;
                                                                        }
                                                                        else
                                                                        {
                                                                              showList.Add(j - start);
                                                                              showList.Add(1);
                                                                        }
                                                                  }

                                                                  break;
                                                            }
                                                      }
                                                }
                                          }
                                          start += seq[i];
                                    }

                                    // Rebuild pass: numbers are kept, and strings without hits are
                                    // kept as the same object. A string with hits becomes
                                    // alternating strings of kept glyphs and gap numbers.
                                    newArray = new PdfCosArray();

                                    start = 0;
                                    // shift is the index in glyphs0 of the current string's first
                                    // glyph; start counts strings and indexes indexList.
                                    int shift = 0;
                                    for (int i = 0; i < array.Length; ++i)
                                    {
                                          if (array[i].Type == PdfCosObjectType.Number)
                                          {
                                                newArray.Add(array[i]);
                                          }
                                          else if (array[i].Type == PdfCosObjectType.String)
                                          {
                                                List<int> showList = indexList[start];

                                                if (showList.Count > 0)
                                                {
                                                      PdfCosString cell = null;
                                                      List<byte> list = new List<byte>();

                                                      double fontUnitWidth = 0;

                                                      int current = 0;

                                                      for (int j = 0; j < showList.Count; j += 2)
                                                      {
                                                            int i1 = showList[j];
                                                            int length1 = showList[j + 1];

                                                            list.Clear();

                                                            // Kept glyphs before the run are re-encoded from
                                                            // their codes. Each glyph writes DetachPane bytes of
                                                            // IncreaseStream, most significant first, so a
                                                            // 2-byte code 0x0102 yields 0x01 then 0x02.
                                                            for (int k = current + shift; k < i1 + shift; ++k)
                                                            {
                                                                  int shiftBit = (glyphs0[k].DetachPane - 1) * 8;

                                                                  for (int b = 0; b < glyphs0[k].DetachPane; ++b)
                                                                  {
                                                                        list.Add((byte)((glyphs0[k].IncreaseStream >> shiftBit) & 0xFF));
                                                                        shiftBit -= 8;
                                                                  }
                                                            }

                                                            // A run that starts right at the current position
                                                            // leaves nothing kept before it, so no string is
                                                            // added.
                                                            if (list.Count > 0)
                                                            {
                                                                  cell = new PdfCosString();
                                                                  cell.BinaryValue = list.ToArray();
                                                                  newArray.Add(cell);
                                                            }

                                                            fontUnitWidth = 0;
                                                            // The run becomes one number: the glyphs' summed
                                                            // Width times 1000 over the absolute
                                                            // TransformedFontSize, negated. Width 12 at size 10
                                                            // gives -1200; in a PDF text array a negative number
                                                            // moves the position forward rather than back.
                                                            for (int k = i1 + shift; k < i1 + length1 + shift; ++k)
                                                                  fontUnitWidth += glyphs0[k].Width;

                                                            // Runs with zero total width add no number.
                                                            if (fontUnitWidth > 0)
                                                            {
                                                                  PdfCosNumber cosNumber = new PdfCosNumber(-fontUnitWidth * 1000 / Math.Abs(fragment.TransformedFontSize));
                                                                  newArray.Add(cosNumber);
                                                            }

                                                            // The next kept span starts right after this run.
                                                            current = i1 + length1;
                                                      }

                                                      fontUnitWidth = 0;

                                                      list.Clear();

                                                      // Tail after the last run, up to the string's glyph
                                                      // count seq[(start+1)*2].
                                                      for (int k = current + shift; k < seq[(start + 1) * 2] + shift; ++k)
                                                      {
                                                            int shiftBit = (glyphs0[k].DetachPane - 1) * 8;

                                                            for (int b = 0; b < glyphs0[k].DetachPane; ++b)
                                                            {
                                                                  list.Add((byte)((glyphs0[k].IncreaseStream >> shiftBit) & 0xFF));
                                                                  shiftBit -= 8;
                                                            }
                                                      }

                                                      if (list.Count > 0)
                                                      {
                                                            cell = new PdfCosString();
                                                            cell.BinaryValue = list.ToArray();
                                                            newArray.Add(cell);
                                                      }
                                                }
                                                else
                                                {
                                                      newArray.Add(array[i]);
                                                }

                                                // Advances by this string's glyph count so the next
                                                // string's local offsets map into glyphs0.
                                                shift += seq[(start + 1) * 2];
                                                start++;
                                          }
                                    }
                              }
                        }
                  }

                  return newArray;
            }

            /// <summary>
            /// Applies each area with the Image flag to an image XObject and returns the name to
            /// draw. The unit square is mapped through the CTM, clipped against each area by
            /// SearchQueue, mapped back and scaled to pixels. A rectangle takes one region call;
            /// other shapes are filled as per-row spans. The image is decoded at most once, and
            /// only if some area overlaps.
            /// </summary>
            private PdfCosName RedactImage(PdfGraphicsState graphicsState, EditorStack context, PdfCosName name,
                  PdfCosStream bitmap)
            {
                  // Image space is the unit square, listed corner by corner in order.
                  PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
                  graphicsState.CTM.TransformPoints(corners);

                  PdfVisualImage image = null;

                  for (int i = 0; i < context.ShowStore.Count; ++i)
                  {
                        if ((context.DisconnectView[i] & PdfContentRedactType.Image) != 0)
                        {
                              PdfPoint[] subPath = context.ShowStore[i].SearchQueue(corners);
                              if (subPath != null && subPath.Length != 0)
                              {
                                    graphicsState.CTM.InverseTransformPoints(subPath);

                                    // Decoded lazily, on the first overlapping area, and reused
                                    // for later areas.
                                    if (image == null)
                                          image = PdfImageDecoder.AttachEditor(bitmap);

                                    // The area's DisconnectClient entry is handed to the image
                                    // before that area's region calls.
                                    image.ProcessDockingPane(context.DisconnectClient[i]);

                                    // The bounding box starts inverted, with top and left at the
                                    // last row and column and bottom and right at 0, so the points
                                    // pull it into place.
                                    int top = image.Height - 1;
                                    int bottom = 0;
                                    int left = image.Width - 1;
                                    int right = 0;

                                    for (int j = 0; j < subPath.Length; ++j)
                                    {
                                          // Unit coordinates become pixel indices, rounded and
                                          // clamped to the image. Y is flipped because unit-space
                                          // y grows upward while row 0 comes first. On a 101-pixel
                                          // side, x 0.25 gives column 25 and y 0.25 gives row 75.
                                          subPath[j].X = (int)(subPath[j].X * (image.Width - 1) + 0.5);
                                          subPath[j].X = subPath[j].X < 0 ? 0 : subPath[j].X > image.Width - 1 ? image.Width - 1 : subPath[j].X;
                                          subPath[j].Y = (int)((1 - subPath[j].Y) * (image.Height - 1) + 0.5);
                                          subPath[j].Y = subPath[j].Y < 0 ? 0 : subPath[j].Y > image.Height - 1 ? image.Height - 1 : subPath[j].Y;

                                          if (subPath[j].X < left)
                                                left = (int)subPath[j].X;

                                          if (subPath[j].X > right)
                                                right = (int)subPath[j].X;

                                          if (subPath[j].Y < top)
                                                top = (int)subPath[j].Y;

                                          if (subPath[j].Y > bottom)
                                                bottom = (int)subPath[j].Y;
                                    }

                                    // A four-point region whose diagonals span equal X and equal Y
                                    // distances, which holds for an axis-aligned rectangle, is
                                    // treated as a box. The whole image takes DeleteMenu and a
                                    // smaller box takes GeneratePackage; continue skips the span
                                    // fill.
                                    if (subPath.Length == 4)
                                    {
                                          if (Math.Abs(subPath[0].X - subPath[2].X) == Math.Abs(subPath[1].X - subPath[3].X)
                                                && Math.Abs(subPath[0].Y - subPath[2].Y) == Math.Abs(subPath[1].Y - subPath[3].Y)
                                                )
                                          {
                                                if (left == 0 && right == image.Width - 1 && top == 0 && bottom == image.Height - 1)
                                                      image.DeleteMenu();
                                                else
                                                      image.GeneratePackage(left, top, right, bottom);

                                                continue;
                                          }
                                    }

                                    // One entry per row from top to bottom. RasterizeEdge fills
                                    // each with crossing X values, and AddVector then receives
                                    // them with the absolute row.
                                    int[][] vector = new int[bottom - top + 1][];

                                    for (int j = 0; j < subPath.Length - 1; ++j)
                                    {
                                          this.RasterizeEdge((int)subPath[j].X, (int)subPath[j].Y,
                                                (int)subPath[j + 1].X, (int)subPath[j + 1].Y,
                                                vector, top);
                                    }

                                    // Closing edge from the last point back to the first.
                                    RasterizeEdge((int)subPath[subPath.Length - 1].X, (int)subPath[subPath.Length - 1].Y,
                                                (int)subPath[0].X, (int)subPath[0].Y,
                                                vector, top);


                                    for (int j = 0; j < vector.Length; ++j)
                                    {
                                          // Rows that no edge touched stay null and are skipped.
                                          if (vector[j] != null) image.AddVector(vector[j][0], vector[j][1], j + top);
                                    }
                              }
                        }
                  }

                  if (image != null)
                  {
                        // With NavigateMemory on, the redacted data goes into a new stream
                        // carrying a copy of the old dictionary, added through InsertConnection.
                        // The original stream keeps its data, and the returned name differs.
                        if (context.NavigateMemory)
                        {
                              PdfContentStreamContainer content0 = new PdfContentStreamContainer(context.ListFile as PdfCosDictionaryContainer);
                              bitmap = new PdfCosStream(
                                    new Dictionary<PdfCosName, PdfCosObject>(bitmap.DisconnectTemplate));

                              name = new PdfCosName(content0.InsertConnection(bitmap));
                        }

                        // One bit per pixel, as a mask or as one 1-bit component, may be
                        // re-encoded with CcittEncoder. Anything else is Flate-compressed with
                        // DecodeParms removed.
                        if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
                        {
                              if (image.IsImageMask)
                              {
                                    // The mask bits in the first strip are inverted before
                                    // encoding.
                                    byte[] array = (image.ImageStream as PdfImageStream).Strips[0];

                                    for (int i = 0; i < array.Length; ++i)
                                    {
                                          array[i] = (byte)(~array[i]);
                                    }
                              }

                              // Filter read as a string, empty if absent; CCITT is used only if it
                              // contains either of two fixed strings.
                              String strinfilter = bitmap.CloneRegistry(ProcessAttribute.JoinLine(23856), "");

                              if (strinfilter.IndexOf(ProcessAttribute.JoinLine(23871)) != -1 || strinfilter.IndexOf(ProcessAttribute.JoinLine(23882)) != -1)
                              {
                                    CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
                                    bitmap.InternalStream = encoder.Encode();
                                    bitmap[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

                                    PdfCosDictionary parms = bitmap[PdfNames.DecodeParms] as PdfCosDictionary;

                                    // If DecodeParms is not a dictionary, a new one is made. When
                                    // it is an array, the first Columns and the first Height found
                                    // among its dictionaries are carried over, with -1 meaning not
                                    // found.
                                    if (parms == null)
                                    {
                                          parms = new PdfCosDictionary();

                                          PdfCosArray parmArray = bitmap[PdfNames.DecodeParms] as PdfCosArray;

                                          if (parmArray != null)
                                          {
                                                int columns = -1;
                                                int height = -1;

                                                for (int i = 0; i < parmArray.Length; ++i)
                                                {
                                                      PdfCosDictionary dict = parmArray[i] as PdfCosDictionary;

                                                      if (dict != null)
                                                      {
                                                            if (columns == -1)
                                                                  columns = dict.ConnectFile(PdfNames.Columns, -1);

                                                            if (height == -1)
                                                                  height = dict.ConnectFile(PdfNames.Height, -1);

                                                      }
                                                }

                                                if (columns != -1)
                                                      parms[PdfNames.Columns] = new PdfCosNumber(columns);

                                                if (height != -1)
                                                      parms[PdfNames.Height] = new PdfCosNumber(height);
                                          }

                                          bitmap[PdfNames.DecodeParms] = parms;
                                    }

                                    // These are set on every CCITT path, including on an existing
                                    // DecodeParms dictionary, whose other entries stay.
                                    parms[PdfNames.BlackIs1] = PdfCosBoolean.True;
                                    parms[PdfNames.K] = new PdfCosNumber(-1);
                                    parms[PdfNames.Predictor] = null;
                              }
                              else
                              {
                                    // The compressed image replaces the stream data, and
                                    // DecodeParms is cleared so no old parameters apply to it.
                                    bitmap.InternalStream = Filter.ReplaceEmulator(image.ImageStream);
                                    bitmap[PdfNames.Filter] = PdfNames.FlateDecode;
                                    bitmap[PdfNames.DecodeParms] = null;
                              }
                        }
                        else
                        {
                              bitmap.InternalStream = Filter.ReplaceEmulator(image.ImageStream);
                              bitmap[PdfNames.Filter] = PdfNames.FlateDecode;
                              bitmap[PdfNames.DecodeParms] = null;
                        }
                  }

                  return name;

            }

            /// <summary>
            /// Records, for each row an edge covers, the X where it lies, into lines indexed by row
            /// minus offset. A row's first X goes into slot 0 with -1 in slot 1, and a later X
            /// overwrites slot 1. Rows y1 to y2-1 are written after ordering the endpoints by Y,
            /// using an integer walk split by slope.
            /// </summary>
            private void RasterizeEdge(int x1, int y1, int x2, int y2, int[][] lines, int offset)
            {
                  // Endpoints are ordered so the walk always goes down the rows.
                  if (y1 > y2)
                  {
                        int temp = y1;
                        y1 = y2;
                        y2 = temp;

                        temp = x1;
                        x1 = x2;
                        x2 = temp;
                  }

                  int signX;
                  int width = x2 - x1;

                  signX = width > 0 ? 1 : -1;

                  int height;
                  // Horizontal edge: only its first point is recorded, on row y1.
                  if ((height = y2 - y1) <= 0)
                  {
                        if (lines[y1 - offset] == null)
                        {
                              lines[y1 - offset] = new int[2];
                              lines[y1 - offset][0] = x1;
                              lines[y1 - offset][1] = -1;
                        }
                        else
                        {
                              lines[y1 - offset][1] = x1;
                        }

                        return;
                  }

                  int absWidth;
                  // Vertical edge: the same X on every covered row.
                  if ((absWidth = Math.Abs(width)) == 0)
                  {
                        for (int i = height; i > 0; --i)
                        {
                              if (lines[(y1 - offset) + (height - i)] == null)
                              {
                                    lines[(y1 - offset) + (height - i)] = new int[2];
                                    lines[(y1 - offset) + (height - i)][0] = x1;
                                    lines[(y1 - offset) + (height - i)][1] = -1;
                              }
                              else
                              {
                                    lines[(y1 - offset) + (height - i)][1] = x1;
                              }
                        }

                        return;
                  }

                  // Equal width and height: X moves one step per row.
                  if (absWidth == height)
                  {
                        for (int i = height; i > 0; --i)
                        {
                              if (lines[(y1 - offset) + (height - i)] == null)
                              {
                                    lines[(y1 - offset) + (height - i)] = new int[2];
                                    lines[(y1 - offset) + (height - i)][0] = x1;
                                    lines[(y1 - offset) + (height - i)][1] = -1;
                              }
                              else
                              {
                                    lines[(y1 - offset) + (height - i)][1] = x1;
                              }

                              x1 += signX;
                        }

                        return;
                  }

                  int error;

                  // Steep edge: X moves at most one step per row, driven by error. From (0,0) to
                  // (2,4), rows 0 to 3 get X 0, 1, 1, 2.
                  if (height > absWidth)
                  {

                        // A leftward edge starts error at 1 - height, which delays its first step.
                        // From (0,0) to (-2,4), the rows get 0, 0, -1, -1.
                        if (width >= 0)
                              error = 0;
                        else
                              error = -height + 1;

                        for (int i = height; i > 0; --i)
                        {
                              if (lines[(y1 - offset) + (height - i)] == null)
                              {
                                    lines[(y1 - offset) + (height - i)] = new int[2];
                                    lines[(y1 - offset) + (height - i)][0] = x1;
                                    lines[(y1 - offset) + (height - i)][1] = -1;
                              }
                              else
                              {
                                    lines[(y1 - offset) + (height - i)][1] = x1;
                              }

                              error += absWidth;

                              if (error > 0)
                              {
                                    x1 += signX;
                                    error -= height;
                              }
                        }

                        return;
                  }

                  // Shallow edge: X moves by the whole quotient each row, plus one step when the
                  // remainder's error builds up. From (0,0) to (7,2), inc is 3 and the remainder
                  // 1, so rows 0 and 1 get X 0 and 4.
                  int inc = absWidth / height * signX;
                  int error1 = absWidth % height;

                  if (width >= 0)
                        error = 0;
                  else
                        error = -height + 1;

                  for (int i = height; i > 0; --i)
                  {
                        if (lines[(y1 - offset) + (height - i)] == null)
                        {
                              lines[(y1 - offset) + (height - i)] = new int[2];
                              lines[(y1 - offset) + (height - i)][0] = x1;
                              lines[(y1 - offset) + (height - i)][1] = -1;
                        }
                        else
                        {
                              lines[(y1 - offset) + (height - i)][1] = x1;
                        }

                        x1 += inc;

                        error += error1;

                        if (error > 0)
                        {
                              x1 += signX;
                              error -= height;
                        }
                  }
            }

            /// <summary>
            /// Redacts a form XObject by running a nested ActionTable over its decoded stream with
            /// this context's areas, then replacing the form's data with the Flate-compressed
            /// output. ancestors holds the forms being processed on the current path; a form
            /// already in it returns at once, which stops cycles.
            /// </summary>
            private void HandleXObjectForm(PdfGraphicsState graphicsState, EditorStack context, PdfCosStream xObject,
                  HashSet<PdfCosDictionary> ancestors)
            {
                  if (ancestors.Contains(xObject))
                        return;

                  bool bAdded = ancestors.Add(xObject);

                  PdfCosArray matrixOperand = xObject[PdfNames.Matrix] as PdfCosArray;

                  if (matrixOperand != null)
                  {
                        PdfMatrix matrix = new PdfMatrix(matrixOperand.ListPartition());

                        // Copies the graphics state so multiplying in the form Matrix leaves the
                        // caller's state untouched.
                        graphicsState = PdfGraphicsState.Create(graphicsState);

                        graphicsState.CTM.Multiply(matrix);
                  }

                  ActionTable textProcessor = new ActionTable(new PdfFormXObject(xObject), graphicsState, this.workBuffer);

                  EditorStack contentContext = new EditorStack(xObject);

                  // The nested context gets the same area lists, copied into its own lists, and
                  // the same NavigateMemory flag, but is built from the form itself.
                  contentContext.ShowStore.AddRange(context.ShowStore);
                  contentContext.DisconnectClient.AddRange(context.DisconnectClient);
                  contentContext.DisconnectView.AddRange(context.DisconnectView);
                  contentContext.ExtractConfig.AddRange(context.ExtractConfig);
                  contentContext.NavigateMemory = context.NavigateMemory;

                  textProcessor.Context = contentContext;
                  textProcessor.OpenBitmap = new PdfBlockStream();
                  // ancestors is passed on so deeper forms check against the whole chain.
                  textProcessor.ParseContent(xObject.DecodedStream, true, true, ancestors);

                  // Rewound so compression reads the form's output from its start.
                  textProcessor.OpenBitmap.Position = 0;

                  // The form is changed in place, so every other place that draws it gets the
                  // redacted content too.
                  xObject[PdfNames.Filter] = PdfNames.FlateDecode;
                  xObject.InternalStream = Filter.ReplaceEmulator(textProcessor.OpenBitmap);

                  // Removed on the way out so the same form can still be processed when reached
                  // along another branch.
                  ancestors.Remove(xObject);
            }

            /// <summary>
            /// After the parse, with NavigateMemory on, each original image name that was replaced
            /// every time it was drawn is passed to LoadConnection. This is done on the XObject
            /// dictionary inside the dictionary from InsertBuilder. Names in used, drawn unchanged
            /// at least once, are skipped.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public override void HandleEndParsing()
            {
                  if ((this.Context as EditorStack).NavigateMemory)
                  {
                        PdfCosDictionary dictionary = this.contentStreamContainer.InsertBuilder();

                        if (dictionary != null)
                        {
                              PdfCosDictionary resources = dictionary[PdfNames.XObject] as PdfCosDictionary;

                              if (resources != null)
                              {
                                    foreach (KeyValuePair<PdfCosName, PdfCosName> newName in this.filter)
                                    {
                                          if (!this.used.Contains(newName.Key))
                                                resources.LoadConnection(newName.Key);
                                    }
                              }
                        }
                  }
            }

            /// <summary>
            /// Scratch buffer for chunked byte copies.
            /// </summary>
            private byte[] previousData;
            /// <summary>
            /// Original image name mapped to the name of its redacted copy; a later replacement of
            /// the same name overwrites the earlier one.
            /// </summary>
            private Dictionary<PdfCosName, PdfCosName> filter;
            /// <summary>
            /// Image names drawn at least once without change, which HandleEndParsing skips.
            /// </summary>
            private HashSet<PdfCosName> used;
            /// <summary>
            /// Output of the rewrite, exposed through OpenBitmap.
            /// </summary>
            private PdfBlockStream content;
      }
}
