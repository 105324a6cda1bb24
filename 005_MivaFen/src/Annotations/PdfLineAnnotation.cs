/*
 * Models a PDF line annotation whose state lives in PropertyTable: L holds the two endpoints, Rect
 * their box padded by five border widths, LE the start and end symbol names, IC the interior
 * colour and BS the border that lineBorder wraps. Points set by callers are cached in startPoint
 * and endPoint and reach L only once a page is attached, through their setters or later through
 * OnPageUpdated. The colour, symbol and non-null border setters, and the point setters with a
 * page, then call UpdateAssistant, which rebuilds the AP stream from L, the border, IC and LE.
 * WriteXFDFAttributes and AddDirectory export and import the same values.
 */
using System;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Resources;
using MivaFen.Xamarin.iOS;
using System.IO;

namespace MivaFen.Annotations {   
   /// <summary>
   /// Represents a line annotation.
   /// </summary> 
   public class PdfLineAnnotation : PdfMarkupAnnotation {
      /// <summary>
      /// Border settings used for the stroke colour and width; its Width also sets the Rect padding
      /// (five widths) and the size of the end symbols. Every path that creates or replaces it,
      /// apart from a null assignment through Line, points its EditAspect back at this annotation.
      /// </summary>
      PdfAnnotationBorder lineBorder;
      /// <summary>
      /// Cached start point as last set by a caller or last read back through StartPoint; it is
      /// null until one of those happens, and VisualRectangle shifts it together with L.
      /// </summary>
      PdfPoint startPoint;
      /// <summary>
      /// Counterpart of startPoint for the far end of the line, filled and shifted the same way.
      /// </summary>
      PdfPoint endPoint;


      /// <summary>
      /// Initializes a new instance of the PdfLineAnnotation class.
      /// </summary>
      public PdfLineAnnotation() {
         // Defaults give a new annotation the Line subtype, a three-component colour (1, 0, 0),
         // which PDF reads as RGB red, and a Rect and L both spanning (0,0) to (1,1), so the
         // getters and the appearance builder find a four-entry L from the start.
         PropertyTable[PdfNames.Subtype] = PdfNames.Line;
         PropertyTable[PdfNames.C] = new PdfCosArray(1.0, 0.0, 0.0);
         PropertyTable[PdfNames.Rect] = new PdfCosArray(0, 0, 1, 1);
         PropertyTable[PdfNames.L] = new PdfCosArray(0, 0, 1, 1);
         annotationType = PdfAnnotationType.Line;
         lineBorder = new PdfAnnotationBorder();
         lineBorder.EditAspect = this;
         // Builds an appearance right away from these defaults; UpdateAssistant returns early
         // while isInitialization is set.
         UpdateAssistant(true);
      }


       /// <summary>
       /// The border object is built from a BS dictionary when one is present.
       /// Otherwise a default border object is created.
       /// </summary>
       internal PdfLineAnnotation(PdfCosDictionary dictionary)
          : base(dictionary) {
           // Loaded annotations keep whatever Subtype, Rect and L the dictionary already holds;
           // only the annotation type and the border object are set here.
           annotationType = PdfAnnotationType.Line;
           // A BS entry that is not a dictionary is treated as missing and gives a default border.
           PdfCosDictionary borderDictionary = dictionary[PdfNames.BS] as PdfCosDictionary;

           if (borderDictionary != null) {
               lineBorder = new PdfAnnotationBorder(borderDictionary);
           }
           else {
               lineBorder = new PdfAnnotationBorder();
           }

           lineBorder.EditAspect = this;
       }

      /// <summary>
      /// Gets or sets the interior color.
      /// </summary> 
      public PdfColor InteriorColor {
         get {
            // Maps the IC array by its length: one component reads as gray, three as RGB, four as
            // CMYK; an absent IC or any other length, such as 0 or 2, returns null.
            PdfColor color = null;
            PdfCosArray colorArray = PropertyTable[PdfNames.IC] as PdfCosArray;
            if (colorArray != null) {
               double[] components = colorArray.PublishToolbox();
               switch (components.Length) {
                  case 1:
                     color = new PdfGrayColor(components[0]);
                     break;
                  case 3:
                     // RGB components in 0..1 are scaled to bytes with rounding: 0.5 gives 255 ×
                     // 0.5 + 0.5 = 128, and 1.0 gives 255.
                     color = new PdfRgbColor((byte)(255.0 * components[0] + 0.5), (byte)(255.0 * components[1] + 0.5), (byte)(255.0 * components[2] + 0.5));
                     break;
                  case 4:
                     color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                     break;
               }
            }
            return color;
         }
         set {
            // Equal values skip the write and the appearance rebuild; the comparison is made
            // against a colour freshly built from IC.
            if (InteriorColor != value) {
               // Only gray, RGB and CMYK are accepted because the getter can read back only one,
               // three or four components; any other colour space throws before IC is touched.
               if (value != null && value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk) {
                  throw new System.ArgumentOutOfRangeException(SelectionResolver.NavigateProcess(626482), SelectionResolver.NavigateProcess(626509));
               }

               if (value != null) {
                  double[] components = value.ViewTreeNode;
                  // The colour's ViewTreeNode array becomes IC as is, so its length decides how
                  // the getter reads it back.
                  PropertyTable[PdfNames.IC] = new PdfCosArray(components);
               }
               else {
                  // Assigning null to the entry is how the interior colour is removed; the getter
                  // then returns null and UpdateAssistant writes no fill colour.
                  PropertyTable[PdfNames.IC] = null;
               }
               UpdateAssistant(true);
            }
         }
      }


      /// <summary>
      /// Gets or sets the line settings.
      /// </summary>
      public PdfAnnotationBorder Line {
         get { return lineBorder; }
         set {
            // A non-null border replaces BS with the border's ResolveServer dictionary and
            // triggers an appearance rebuild so the new width and colour show.
            lineBorder = value;
             if (lineBorder != null) {
                 PropertyTable[PdfNames.BS] = lineBorder.ResolveServer;
                 lineBorder.EditAspect = this;
                UpdateAssistant(true);
            }
             else {
                 // A null border only calls RegisterLine on the property table with a key from
                 // SelectionResolver; no appearance rebuild follows.
                 PropertyTable.RegisterLine(SelectionResolver.NavigateProcess(24513));
             }
         }
      }


      /// <summary>
      /// Gets or sets symbol type at the line beginning.
      /// </summary>
      public PdfLineEndSymbol StartLineSymbol {
         get {
            // None is the result when the LE array is absent or its first name matches none of the
            // four compared names.
            PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
            // The array is read through ReduceWindow here, while the setter reads and writes
            // PropertyTable[PdfNames.LE] directly.
            PdfCosArray lineEndings = PropertyTable.ReduceWindow(SelectionResolver.NavigateProcess(454403));
            if (lineEndings != null) {
                // Slot 0 of LE holds the start symbol name; slot 1 holds the end symbol name read
                // by EndLineSymbol.
                string symbolName = (lineEndings[0] as PdfCosName).Value;

                if (symbolName == SelectionResolver.NavigateProcess(1806)) {
                    symbol = PdfLineEndSymbol.None;
                }
                else if (symbolName == SelectionResolver.NavigateProcess(16937)) {
                    symbol = PdfLineEndSymbol.Circle;
                }
                else if (symbolName == SelectionResolver.NavigateProcess(635099)) {
                    symbol = PdfLineEndSymbol.ClosedArrow;
                }
                else if (symbolName == SelectionResolver.NavigateProcess(635124)) {
                    symbol = PdfLineEndSymbol.OpenArrow;
                }
            }
            return symbol;
         }
         set {
            // Writing the current value again is skipped, which avoids rebuilding the appearance.
            if (value != StartLineSymbol) {
               PdfCosArray lineEndings = PropertyTable[PdfNames.LE] as PdfCosArray;
               // A missing LE is created with both slots holding the same name the getter maps to
               // None, so setting the start leaves the end reading as None and slot 1 already
               // exists for EndLineSymbol.
               if (lineEndings == null) {
                  lineEndings = new PdfCosArray();
                   lineEndings.Add(new PdfCosName(SelectionResolver.NavigateProcess(1806)));
                   lineEndings.Add(new PdfCosName(SelectionResolver.NavigateProcess(1806)));
                   PropertyTable[PdfNames.LE] = lineEndings;
               }
               // Only slot 0 is replaced; the name is built from a prefix and the enum member's
               // name, so renaming an enum member changes what is stored and what the getter and
               // XFDF output see.
               lineEndings[0] = new PdfCosName(SelectionResolver.NavigateProcess(131) + value.ToString());
               // Rebuilds the appearance, where DrawStartSymbol reads this value back.
               UpdateAssistant(true);
            }
         }
      }


      /// <summary>
      /// Gets or sets symbol type at the line end.
      /// </summary>
      public PdfLineEndSymbol EndLineSymbol {
         get {
             // Same mapping as StartLineSymbol but on slot 1 of LE; an absent array gives None.
             PdfLineEndSymbol symbol = PdfLineEndSymbol.None;
             PdfCosArray lineEndings = PropertyTable.ReduceWindow(SelectionResolver.NavigateProcess(454403));

            if (lineEndings != null) {
                string symbolName = (lineEndings[1] as PdfCosName).Value;
                if (symbolName == SelectionResolver.NavigateProcess(1806)) {
                    symbol = PdfLineEndSymbol.None;
                }
                else if (symbolName == SelectionResolver.NavigateProcess(16937)) {
                    symbol = PdfLineEndSymbol.Circle;
                }
                else if (symbolName == SelectionResolver.NavigateProcess(635099)) {
                    symbol = PdfLineEndSymbol.ClosedArrow;
                }
                else if (symbolName == SelectionResolver.NavigateProcess(635124)) {
                    symbol = PdfLineEndSymbol.OpenArrow;
                }
            }

            return symbol;
         }
         set {
            if (value != EndLineSymbol) {
               PdfCosArray lineEndings = PropertyTable[PdfNames.LE] as PdfCosArray;
               // Only slot 1 changes below; a freshly created LE gets slot 0 set to the None name
               // as well.
               if (lineEndings == null) {
                  lineEndings = new PdfCosArray();
                   lineEndings.Add(new PdfCosName(SelectionResolver.NavigateProcess(1806)));
                   lineEndings.Add(new PdfCosName(SelectionResolver.NavigateProcess(1806)));
                   PropertyTable[PdfNames.LE] = lineEndings;
               }
               lineEndings[1] = new PdfCosName(SelectionResolver.NavigateProcess(131) + value.ToString());
               UpdateAssistant(true);
            }
         }
      }


      /// <summary>
      /// Gets or sets visible bounds of the PDF annotation which is actually an imaginary box containing its graphical representation.
      /// </summary>
      public override PdfVisualRectangle VisualRectangle {
         get { return base.VisualRectangle; }
         set {
             if (value == null) {
                 throw new ArgumentNullException(SelectionResolver.NavigateProcess(625677));
             }

            // The move is taken from the change of the left and top edges only; the new
            // rectangle's size is not used. Example: old Left 100, Top 500 and new Left 130, Top
            // 480 give dx = 30 and dy = -20.
            double dx = value.Left - base.VisualRectangle.Left;
            double dy = value.Top - base.VisualRectangle.Top;

            // Cached points shift by the same offset so a later OnPageUpdated, which rewrites L
            // from the caches, does not move the line back.
            if (startPoint != null) {
               startPoint.X += dx;
               startPoint.Y += dy;
            }

            if (endPoint != null) {
               endPoint.X += dx;
               endPoint.Y += dy;
            }

            // When L is missing or has the wrong length, the shift starts from the default line
            // (0,0)-(1,1).
            PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
            if (coordinates == null ||
               coordinates.Length != 4) {
               coordinates = new PdfCosArray();
               coordinates.Add(new PdfCosNumber(0));
               coordinates.Add(new PdfCosNumber(0));
               coordinates.Add(new PdfCosNumber(1));
               coordinates.Add(new PdfCosNumber(1));
            }

            // Each of the four L entries is shifted in place; with dx = 30 and dy = -20, L [10 20
            // 110 70] becomes [40 0 140 50].
            double x1 = coordinates.GetElementAsNumber(0) + dx;
            coordinates[0] = new PdfCosNumber(x1);
            double y1 = coordinates.GetElementAsNumber(1) + dy;
            coordinates[1] = new PdfCosNumber(y1);
            double x2 = coordinates.GetElementAsNumber(2) + dx;
            coordinates[2] = new PdfCosNumber(x2);
            double y2 = coordinates.GetElementAsNumber(3) + dy;
            coordinates[3] = new PdfCosNumber(y2);

            double width = lineBorder.Width;

            // Rect is rebuilt from the shifted endpoints and padded by five border widths on every
            // side; with L [40 0 140 50] and width 2 it becomes [30 -10 150 60].
            PropertyTable[PdfNames.Rect] = new PdfCosArray(System.Math.Min(x2, x1) - 5 * width, System.Math.Min(y2, y1) - 5 * width, System.Math.Max(x2, x1) + 5 * width, System.Math.Max(y2, y1) + 5 * width);
         }
      }


      /// <summary>
      /// Gets or sets coordinates for the first point of the line.
      /// </summary>
      public PdfPoint StartPoint {
         get {
            // The cache is refreshed from L only when a page is attached and L has four entries;
            // the raw values pass through FormProvider.BatchBuildLine with the page before being
            // returned. Without a page the last value a caller set, or null, comes back.
            PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
            if (coordinates != null) {
                if (coordinates.Length == 4) {
                    if (page != null) {
                        startPoint = new PdfPoint();
                        startPoint.X = coordinates.GetElementAsNumber(0);
                        startPoint.Y = coordinates.GetElementAsNumber(1);
                        startPoint = FormProvider.BatchBuildLine(startPoint, Page);
                    }
                }
            }
            return startPoint;
         }
         set {
             if (value == null) {
                 throw new System.ArgumentNullException(SelectionResolver.NavigateProcess(635145));
             }

            // The point is cached first, so without a page it is kept and written to L later by
            // OnPageUpdated.
            startPoint = value;

             if (page != null) {
                 PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
                 if (coordinates == null ||
                    coordinates.Length != 4) {
                     coordinates = new PdfCosArray();
                     coordinates.Add(new PdfCosNumber(0));
                     coordinates.Add(new PdfCosNumber(0));
                     coordinates.Add(new PdfCosNumber(1));
                     coordinates.Add(new PdfCosNumber(1));
                 }

                 // The caller's point is converted with FormProvider.NavigateProcess and the page
                 // before it lands in L slots 0 and 1; the end point in slots 2 and 3 keeps its
                 // value.
                 PdfPoint point = FormProvider.NavigateProcess(startPoint, Page);
                 coordinates[0] = new PdfCosNumber(point.X);
                 coordinates[1] = new PdfCosNumber(point.Y);

                 double endX = coordinates.GetElementAsNumber(2);
                 double endY = coordinates.GetElementAsNumber(3);

                 double width = lineBorder.Width;

                 // Rect pads the box of both endpoints by five border widths: start (10,20), end
                 // (110,70) and width 2 give [0 10 120 80].
                 PropertyTable[PdfNames.Rect] = new PdfCosArray(System.Math.Min(point.X, endX) - 5 * width, System.Math.Min(point.Y, endY) - 5 * width, System.Math.Max(point.X, endX) + 5 * width, System.Math.Max(point.Y, endY) + 5 * width);
                 UpdateAssistant(true);
            }
         }
      }


      /// <summary>
      /// Gets or sets coordinates for the last point of the line.
      /// </summary>
      public PdfPoint EndPoint {
         get {
            PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
            if (coordinates != null) {
                if (coordinates.Length == 4) {
                    if (Page != null) {
                        // Slots 2 and 3 of L hold the end point, converted back the same way as
                        // the start.
                        endPoint = new PdfPoint(coordinates.GetElementAsNumber(2), coordinates.GetElementAsNumber(3));
                        endPoint = FormProvider.BatchBuildLine(endPoint, Page);
                    }
                }
            }

            return endPoint;
         }
         set {
             if (value == null) {
                 throw new System.ArgumentNullException(SelectionResolver.NavigateProcess(635166));
             }


            endPoint = value;

             if (page != null) {
                 PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
                 if (coordinates == null ||
                    coordinates.Length != 4) {
                     coordinates = new PdfCosArray();
                     coordinates.Add(new PdfCosNumber(0));
                     coordinates.Add(new PdfCosNumber(0));
                     coordinates.Add(new PdfCosNumber(1));
                     coordinates.Add(new PdfCosNumber(1));
                 }

                 // Mirrors the StartPoint setter on slots 2 and 3, with slots 0 and 1 supplying
                 // the other corner of Rect.
                 PdfPoint point = FormProvider.NavigateProcess(endPoint, page);
                 coordinates[2] = new PdfCosNumber(point.X);
                 coordinates[3] = new PdfCosNumber(point.Y);

                 double startX = coordinates.GetElementAsNumber(0);
                 double startY = coordinates.GetElementAsNumber(1);

                 double width = lineBorder.Width;

                 PropertyTable[PdfNames.Rect] = new PdfCosArray(System.Math.Min(point.X, startX) - 5 * width, System.Math.Min(point.Y, startY) - 5 * width, System.Math.Max(point.X, startX) + 5 * width, System.Math.Max(point.Y, startY) + 5 * width);
                 UpdateAssistant(true);
            }
         }
      }


      /// <summary>
      /// Sets the both line points.
      /// </summary>
      /// <param name="start">The start point.</param>
      /// <param name="end">The end point.</param>
      public void SetPoints(PdfPoint start, PdfPoint end) {
          // Both points are checked before either cache changes, so a null second argument leaves
          // both caches untouched.
          if (start == null) {
              throw new ArgumentNullException(SelectionResolver.NavigateProcess(635183));
          }

          if (end == null) {
              throw new ArgumentNullException(SelectionResolver.NavigateProcess(635224));
          }
         startPoint = start;
         endPoint = end;

         // With a page attached, one OnPageUpdated call writes both points into L, recomputes Rect
         // and rebuilds the appearance once, instead of twice as two setter calls would; without a
         // page both stay cached until a page is set.
         if(page != null) {
            OnPageUpdated(page);
         }
      }


      /// <summary>
      /// Fires when annotation page is set or page changed.
      /// </summary>
      /// <param name="page">Page to set. Null value indicates that annotation page is released.</param> 
      protected override void OnPageUpdated(PdfPage page) {
         // Runs only when at least one point has been cached; an annotation loaded from a
         // dictionary with no points set keeps its L and Rect untouched.
         if (startPoint != null ||
            endPoint != null) {
            PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
            if (coordinates == null ||
               coordinates.Length != 4) {
               coordinates = new PdfCosArray();
               coordinates.Add(new PdfCosNumber(0));
               coordinates.Add(new PdfCosNumber(0));
               coordinates.Add(new PdfCosNumber(1));
               coordinates.Add(new PdfCosNumber(1));
            }

            // Each cached point is converted for the given page; a point that was never set leaves
            // its L slots with their current values.
            if (startPoint != null) {
               PdfPoint start = FormProvider.NavigateProcess(startPoint, page);
               coordinates[0] = new PdfCosNumber(start.X);
               coordinates[1] = new PdfCosNumber(start.Y);
            }

            if (endPoint != null) {
               PdfPoint end = FormProvider.NavigateProcess(endPoint, page);
               coordinates[2] = new PdfCosNumber(end.X);
               coordinates[3] = new PdfCosNumber(end.Y);
            }
            
            // Rect is recomputed from all four L entries, so it also covers an endpoint that was
            // not cached.
            double x1 = coordinates.GetElementAsNumber(0);
            double y1 = coordinates.GetElementAsNumber(1);
            double x2 = coordinates.GetElementAsNumber(2);
            double y2 = coordinates.GetElementAsNumber(3);

            double width = lineBorder.Width;

            PropertyTable[PdfNames.Rect] = new PdfCosArray(System.Math.Min(x2, x1) - 5 * width, System.Math.Min(y2, y1) - 5 * width, System.Math.Max(x2, x1) + 5 * width, System.Math.Max(y2, y1) + 5 * width);
            UpdateAssistant(true);
         }
      }


      // Refresh appearance
      internal override void UpdateAssistant(bool force) {
          // Nothing is built while isInitialization is set.
          if (isInitialization) {
              return;
          }

         // A fresh Form XObject is built on each call; the previous AP entry is replaced at the
         // end rather than edited.
         PdfCosStream appearanceStream = new PdfCosStream();
         appearanceStream[PdfNames.Type] = PdfNames.XObject;
         appearanceStream[PdfNames.Subtype] = PdfNames.Form;
         appearanceStream[PdfNames.FormType] = new PdfCosNumber(1);

         PdfCosArray procSet = new PdfCosArray();
         procSet.Add(PdfNames.PDF);

         PdfCosDictionary resources = new PdfCosDictionary();
         resources[PdfNames.ProcSet] = procSet;

         string graphicsStateCommand = "";
         // Only an opacity in [0, 1) adds a graphics state: it sets both CA and ca, the PDF
         // stroking and non-stroking alpha, to the same value and keeps the command that selects
         // it, which is written first. Opacity 1 or a negative value leaves the command empty.
         if (Opacity < 1 && Opacity >= 0) {
            PdfCosDictionaryContainer graphicsState = new PdfCosDictionaryContainer();
            graphicsState[PdfNames.Type] = PdfNames.ExtGState;
            graphicsState[PdfNames.CA] = new PdfCosNumber(Opacity);
            graphicsState[PdfNames.ca] = new PdfCosNumber(Opacity);
            PdfCosDictionary graphicsStates = new PdfCosDictionary();
             graphicsStates[SelectionResolver.NavigateProcess(626590)] = graphicsState;
             resources[PdfNames.ExtGState] = graphicsStates;
             graphicsStateCommand = SelectionResolver.NavigateProcess(626607);
         }
         appearanceStream[PdfNames.Resources] = resources;

         appearanceStream.InternalStream = new PdfBlockStream();
          NodeEditor.NavigateProcess(appearanceStream.InternalStream, graphicsStateCommand);

         // Line coordinates are later shifted by this rectangle's LLX and LLY, so the form draws
         // relative to that corner.
         PdfStandardRectangle rectangle = InsertOptions;

         double width = rectangle.Width;
         double height = rectangle.Height;

         int rotation = Rotation;
         // A rotation of ±90 or ±270 swaps width and height and writes a scaling from the two
         // ratios. Example: a 100 × 50 rectangle gives width 50, height 100, widthRatio 2 and
         // heightRatio 0.5, so [0.5 0 0 2] is written. Rotations 0 and 180 keep the rectangle's
         // own size.
         if (rotation == 90 || rotation == -90 || rotation == 270 || rotation == -270) {
            width = rectangle.Height;
            height = rectangle.Width;
            double widthRatio = rectangle.Width / width;
            double heightRatio = rectangle.Height / height;

             NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] { heightRatio, 0, 0, widthRatio });
            NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(626806));
         }

         // The bounding box uses the possibly swapped size, and the Matrix comes from
         // FileManager.DisconnectForm with the same box and rotation.
         double[] boundingBox = new double[] { 0, 0, width, height };
         appearanceStream[PdfNames.BBox] = new PdfCosArray(boundingBox);

          double[] matrix = FileManager.DisconnectForm(boundingBox, rotation);
         appearanceStream[PdfNames.Matrix] = new PdfCosArray(matrix);

         double lineWidth = lineBorder.Width;
         // paintOperators is indexed by what was set: 0, the empty string, when neither colour
         // applies, 1 when only an interior colour is set, 2 when only the border stroke is set
         // and 3 when both are, since the stroke sets 2 and the fill adds 1.
         string[] paintOperators = new string[] { "", SelectionResolver.NavigateProcess(14903), SelectionResolver.NavigateProcess(81899), SelectionResolver.NavigateProcess(12252) };
         int operatorIndex = 0;
         // The border colour is written only when the width is positive, so a zero width means no
         // stroke colour and no width command. ChangeResource fills doubleBuffer with the colour's
         // components and returns how many it wrote.
         if (lineBorder.Color != null && lineWidth > 0) {
            int strokeComponents = lineBorder.Color.ChangeResource(doubleBuffer, 0);
             NodeEditor.BatchBuildLine(appearanceStream.InternalStream, doubleBuffer, 0, strokeComponents, true);
            operatorIndex = 2;
         }

         if (InteriorColor != null) {
            int fillComponents = InteriorColor.ChangeResource(doubleBuffer, 0);
             // The final argument is false here and true for the border colour, which separates
             // the interior colour call from the stroke colour call.
             NodeEditor.BatchBuildLine(appearanceStream.InternalStream, doubleBuffer, 0, fillComponents, false);
            operatorIndex++;
         }

         if (lineWidth > 0) {
             NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] { lineWidth });
             NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25135));
         }

         // No line or symbols are drawn unless L has exactly four entries; the form then still
         // holds the colour and width commands.
         PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
         if (coordinates != null) {
             if (coordinates.Length == 4) {
                 // Points are made relative to the rectangle corner: an L start of (110,220) with
                 // LLX 100 and LLY 200 becomes (10,20).
                 PdfPoint start = new PdfPoint(coordinates.GetElementAsNumber(0) - rectangle.LLX, coordinates.GetElementAsNumber(1) - rectangle.LLY);
                 PdfPoint end = new PdfPoint(coordinates.GetElementAsNumber(2) - rectangle.LLX, coordinates.GetElementAsNumber(3) - rectangle.LLY);


                 // Each symbol is written before the line and returns where the line should stop,
                 // such as the circle's edge or the closed arrow's base, so the segment ends at
                 // the symbol's outline.
                 PdfPoint lineStart = DrawStartSymbol(appearanceStream.InternalStream, start, end);
                 PdfPoint lineEnd = DrawEndSymbol(appearanceStream.InternalStream, start, end);

                 // The line is written from the trimmed start to the trimmed end, and the paint
                 // operator chosen above follows the last pair.
                 NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] { lineStart.X, lineStart.Y });
                NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(25304));
                 NodeEditor.DisconnectForm(appearanceStream.InternalStream, new double[] { lineEnd.X, lineEnd.Y });
                NodeEditor.NavigateProcess(appearanceStream.InternalStream, SelectionResolver.NavigateProcess(73903) + paintOperators[operatorIndex] + SelectionResolver.NavigateProcess(25235));                
             }
         }

             // The content is passed through Filter.BatchBuildTreeNode and tagged FlateDecode;
             // this step and the filter tag must change together.
             appearanceStream.InternalStream = Filter.BatchBuildTreeNode(appearanceStream.InternalStream);
             appearanceStream[PdfNames.Filter] = PdfNames.FlateDecode;

             // Only the normal (N) appearance is set; the AP dictionary and the appearance field
             // both refer to the new stream.
             PdfCosDictionary appearanceDictionary = new PdfCosDictionary();
             appearanceDictionary[PdfNames.N] = appearanceStream;
             PropertyTable[PdfNames.AP] = appearanceDictionary;
             appearance = new PdfAnnotationAppearance(appearanceStream);
         }


      private PdfPoint DrawStartSymbol(Stream stream, PdfPoint start, PdfPoint end) {
        // Draws the start symbol at start, oriented by end, and returns the point where the line
        // should begin; None returns start unchanged, and a value outside the four cases returns
        // null.
        PdfLineEndSymbol symbol = StartLineSymbol;
         PdfPoint lineStart = null;
         switch (symbol){
            case PdfLineEndSymbol.None:
               lineStart = start;
               break;
            case PdfLineEndSymbol.Circle:
               lineStart = DrawCircle(stream, start, end);
               break;
            case PdfLineEndSymbol.ClosedArrow:
               lineStart = DrawArrow(stream, start, end, false);
               break;
            case PdfLineEndSymbol.OpenArrow:
               lineStart = DrawArrow(stream, start, end, true);
               break;
         }

         return lineStart;
      }


      private PdfPoint DrawEndSymbol(Stream stream, PdfPoint start, PdfPoint end) {
        // Same as DrawStartSymbol with the roles swapped, so the symbol sits at end and is
        // oriented by start.
        PdfLineEndSymbol symbol = EndLineSymbol;

         PdfPoint lineEnd = null;
         switch (symbol){
            case PdfLineEndSymbol.None:
               lineEnd = end;
               break;
            case PdfLineEndSymbol.Circle:
               lineEnd = DrawCircle(stream, end, start);
               break;
            case PdfLineEndSymbol.ClosedArrow:
               lineEnd = DrawArrow(stream, end, start, false);
               break;
            case PdfLineEndSymbol.OpenArrow:
               lineEnd = DrawArrow(stream, end, start, true);
               break;
         }

         return lineEnd;
      }


      private PdfPoint DrawArrow(Stream stream, PdfPoint tip, PdfPoint other, bool open) {
        double lineWidth = lineBorder.Width;
        // Arrow length is a third of the line length, capped at five border widths: a 30-unit line
        // with width 1 gives min(10, 5) = 5. Short lines get small arrows, and a zero width gives
        // length 0.
        double length = System.Math.Min(System.Math.Sqrt((tip.X - other.X) * (tip.X - other.X) + (tip.Y - other.Y) * (tip.Y - other.Y)) / 3,  lineWidth * 5);
        // The angle is taken with the Y difference negated, which the minus sign on baseY undoes.
        // Example: tip (0,0), other (30,0) gives angle 0, base (5,0), left (5,-2.5) and right
        // (5,2.5).
        double angle = System.Math.Atan2(tip.Y - other.Y, other.X - tip.X);

        double baseX = tip.X + length * System.Math.Cos(angle);
        double baseY = tip.Y - length * System.Math.Sin(angle);
        // The two side points lie half a length either side of the base, perpendicular to the
        // line, so the arrowhead is as wide as it is long.
        double leftX = baseX - length / 2 * System.Math.Sin(angle);
        double leftY = baseY - length / 2 * System.Math.Cos(angle);
        double rightX = baseX + length / 2 * System.Math.Sin(angle);
        double rightY = baseY + length / 2 * System.Math.Cos(angle);
         // The path runs left side, tip, right side; only the closed arrow gets the extra operator
         // after the three points.
         NodeEditor.DisconnectForm(stream, new double[] { leftX, leftY });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(73908));
         NodeEditor.DisconnectForm(stream, new double[] { tip.X, tip.Y });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(73903));
         NodeEditor.DisconnectForm(stream, new double[] { rightX, rightY });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(73903));
         if (!open) {
            NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(73866));
         }

         // An open arrow lets the line reach the tip, while a closed arrow stops the line at its
         // base.
         if(open) {
             return tip;
         }
         else {
             return new PdfPoint(baseX, baseY);
         }
      }


      private PdfPoint DrawCircle(Stream stream, PdfPoint center, PdfPoint other) {
        double lineWidth = lineBorder.Width;   
        // Circle radius is a third of the line length, capped at three border widths: center
        // (0,0), other (30,0) and width 2 give min(10, 6) = 6.
        double radius = System.Math.Min(System.Math.Sqrt((center.X - other.X) * (center.X - other.X) + (center.Y - other.Y) * (center.Y - other.Y)) / 3, lineWidth * 3);
        double angle = System.Math.Atan2(center.Y - other.Y, other.X - center.X);
        // The returned edge point is the spot on the circle facing the other end, (6,0) in that
        // example, where the line then starts.
        double edgeX = center.X + radius * System.Math.Cos(angle);
        double edgeY = center.Y - radius * System.Math.Sin(angle);
        const double kappa = 0.5522999763488770; //Bezier curve control point offset to ellipse approx.

         // The circle is drawn from (center.X + radius, center.Y) as four curve segments, one per
         // quarter, through the top, left and bottom and back to the start.
         NodeEditor.DisconnectForm(stream, new double[] { center.X + radius, center.Y });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(25304));
         NodeEditor.DisconnectForm(stream, new double[] { center.X + radius, center.Y + radius * kappa, center.X + radius * kappa, center.Y + radius, center.X, center.Y + radius });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(25314));
         NodeEditor.DisconnectForm(stream, new double[] { center.X - radius * kappa, center.Y + radius, center.X - radius, center.Y + radius * kappa, center.X - radius, center.Y });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(25314));
         NodeEditor.DisconnectForm(stream, new double[] { center.X - radius, center.Y - radius * kappa, center.X - radius * kappa, center.Y - radius, center.X, center.Y - radius });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(25314));
         NodeEditor.DisconnectForm(stream, new double[] { center.X + radius * kappa, center.Y - radius, center.X + radius, center.Y - radius * kappa, center.X + radius, center.Y });
        NodeEditor.NavigateProcess(stream, SelectionResolver.NavigateProcess(25314));

        return new PdfPoint(edgeX, edgeY);
      }


      // Writes XFDF element.
      protected override bool WriteXFDFStartElement(System.Xml.XmlWriter xtw) {
          // Opens the XFDF element for this annotation type, with the name taken from
          // SelectionResolver.
          xtw.WriteStartElement(SelectionResolver.NavigateProcess(84449));
         return true;
      }


      // Writes XFDF attributes.
      protected override void WriteXFDFAttributes(System.Xml.XmlWriter xtw) {
         // Common attributes come from the base class first; the line-specific ones follow.
         base.WriteXFDFAttributes(xtw);

         PdfColor lineColor = lineBorder.Color;
         if (lineColor != null) {
             // Both colours are converted to RGB before formatting, so a gray or CMYK colour is
             // exported as RGB and comes back as RGB through AddDirectory.
             xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626663), lineColor.ToRgbColor().FreeAddin());
         }

         PdfColor interiorColor = InteriorColor;
         if (interiorColor != null) {
             xtw.WriteAttributeString(SelectionResolver.NavigateProcess(626634), interiorColor.ToRgbColor().FreeAddin());
         }

         // The width is formatted with the invariant culture so AddDirectory can parse it back
         // with the same culture.
         xtw.WriteAttributeString(SelectionResolver.NavigateProcess(75042), string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(626674), lineBorder.Width));

         PdfCosArray coordinates = PropertyTable[PdfNames.L] as PdfCosArray;
         if (coordinates != null) {
             if (coordinates.Length == 4) {
                 // Start and end are written from the raw L values, not through the StartPoint and
                 // EndPoint conversions, and AddDirectory writes them back into L the same way.
                 xtw.WriteAttributeString(SelectionResolver.NavigateProcess(84923), string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(635261), coordinates.GetElementAsNumber(0), coordinates.GetElementAsNumber(1)));
                 xtw.WriteAttributeString(SelectionResolver.NavigateProcess(84947), string.Format(CultureInfo.InvariantCulture, SelectionResolver.NavigateProcess(635261), coordinates.GetElementAsNumber(2), coordinates.GetElementAsNumber(3)));
             }
         }

         // The symbols are written by enum member name, which AddDirectory reads back with
         // Enum.TryParse.
         xtw.WriteAttributeString(SelectionResolver.NavigateProcess(635304), StartLineSymbol.ToString());
         xtw.WriteAttributeString(SelectionResolver.NavigateProcess(635313), EndLineSymbol.ToString());
      }


      internal override void AddDirectory(XmlNode node, XmlNameCache names) {
         // Base attributes are read first; each attribute below is looked up under the same key
         // its writer in WriteXFDFAttributes uses.
         base.AddDirectory(node, names);

         string lineColorValue;
         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(626663)), out lineColorValue)) {
             // The border colour is set straight on lineBorder, while the interior colour goes
             // through InteriorColor and its appearance rebuild.
             lineBorder.Color = PdfRgbColor.InsertWindow(lineColorValue);
         }
         string interiorColorValue;
         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(626634)), out interiorColorValue)) {
             InteriorColor = PdfRgbColor.InsertWindow(interiorColorValue);
         }

         string widthValue;
         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(75042)), out widthValue)) {
           double width;
             // A value that does not parse leaves width at 0, which drops the stroke from the next
             // rebuilt appearance; "1.5" gives 1.5 whatever the current culture.
             double.TryParse(widthValue, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
             lineBorder. Width = width;
         }

         string startValue, endValue, startSymbolValue;
         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(84923)), out startValue)) {
             // Coordinates are split on commas with empty pieces dropped, so "10,20" gives 10 and
             // 20; a piece that fails to parse becomes 0.
             string[] startParts = startValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
           double startX, startY;
             double.TryParse(startParts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out startX);
             double.TryParse(startParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out startY);
             PdfCosArray startCoordinates = PropertyTable[PdfNames.L] as PdfCosArray;
             // Values go straight into L without conversion and without recomputing Rect or
             // rebuilding the appearance.
             startCoordinates[0] = new PdfCosNumber(startX);
             startCoordinates[1] = new PdfCosNumber(startY);
         }

         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(84947)), out endValue)) {
             string[] endParts = endValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
           double endX, endY;
             double.TryParse(endParts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out endX);
             double.TryParse(endParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out endY);
             PdfCosArray endCoordinates = PropertyTable[PdfNames.L] as PdfCosArray;
             endCoordinates[2] = new PdfCosNumber(endX);
             endCoordinates[3] = new PdfCosNumber(endY);
         }

         // Symbols are read after the points, so if a symbol changes, its setter's rebuild already
         // sees the imported L; an unknown symbol name keeps the current symbol.
         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(635304)), out startSymbolValue)) {
           PdfLineEndSymbol startSymbol;
             if (Enum.TryParse<PdfLineEndSymbol>(startSymbolValue, out startSymbol)) {
                 StartLineSymbol = startSymbol;
             }
         }

         string endSymbolValue;
         if (node.Attributes.TryGetValue(names.GetName(SelectionResolver.NavigateProcess(635313)), out endSymbolValue)) {
           PdfLineEndSymbol endSymbol;
             if (Enum.TryParse<PdfLineEndSymbol>(endSymbolValue, out endSymbol)) {
                 EndLineSymbol = endSymbol;
             }
         }
      }
   }
}
