/*
 * Rewrites a PDF content stream into an output buffer and redacts it as it goes. Operators are
 * copied byte for byte from the input, with three exceptions. Text-showing operators are
 * re-emitted with glyphs inside text redaction areas replaced by positioning numbers. Image
 * XObjects have their covered pixels erased and are re-encoded. Other XObject streams are parsed
 * recursively by a nested instance, whose output becomes that stream's new data. The redaction
 * areas, their kinds and their match modes come from the MemoryProvider context, where list
 * entries at the same index describe one area; when its CheckDomain flag is set, changed images
 * are stored as new resources and HandleEndParsing tidies the original names.
 */
using System;
using System.ComponentModel;
using MivaFen.Graphics.Text;
using MivaFen.Redaction;
using MivaFen.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Mac
{
    class TreeNode: ImageType
    {



        /// <summary>
        /// Scratch buffer of 16384 bytes for copying raw operator bytes from the input to the
        /// output; an operator longer than this is copied over several reads.
        /// </summary>
        private byte[] dataEnabled;
        /// <summary>
        /// Maps an image resource name to the name under which its redacted copy was registered. It
        /// is filled only when CheckDomain is set and the name changed, and it is read by
        /// HandleEndParsing.
        /// </summary>
        private Dictionary<PdfCosName, PdfCosName> cancelSet;
        /// <summary>
        /// Image resource names drawn at least once with their original name kept, so
        /// HandleEndParsing leaves them alone even if another use of the same image was renamed.
        /// </summary>
        private HashSet<PdfCosName> outputToken;

        /// <summary>
        /// Output of the rewritten content stream; each operator this parser keeps is appended here
        /// in input order.
        /// </summary>
        private PdfBlockStream parentSyncObject;

        /// <summary>
        /// Top-level constructor that creates the output and work buffers. The handlers use context
        /// both as CommandInfo and as MemoryProvider, so it has to be of a type that satisfies
        /// both.
        /// </summary>
        internal TreeNode(PdfContentStreamContainer activeOptions,
            byte[] parentFilter)
            : base(parentFilter)
        {
            RemoveRegistry(activeOptions);
            parentSyncObject = new PdfBlockStream();

            dataEnabled = new byte[16384];
            cancelSet = new Dictionary<PdfCosName,PdfCosName>();
            outputToken = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Used by ExitTextFile for nested streams: parsing starts from the given graphics state
        /// and uses the caller's work buffer, and the caller assigns Context and PublishDomain
        /// before parsing.
        /// </summary>
        internal TreeNode(PdfContentStreamContainer activeOptions,
            PdfGraphicsState parentFilter, byte[] messageCount)
            : base(activeOptions, parentFilter, -1, messageCount)
        {

            parentSyncObject = new PdfBlockStream();
            dataEnabled = new byte[16384];
            cancelSet = new Dictionary<PdfCosName, PdfCosName>();
            outputToken = new HashSet<PdfCosName>();
        }

        /// <summary>
        /// Exposes the output so that ExitTextFile can give a nested parser a fresh buffer and read
        /// the rewritten content back after parsing.
        /// </summary>
        internal PdfBlockStream PublishDomain
        {
            get
            {
                return parentSyncObject;
            }

            set
            {
                parentSyncObject = value;
            }
        }

        /// <summary>
        /// Dispatches one parsed operator. Text-showing and XObject operators are rewritten, while
        /// inline images and every other operator are copied verbatim from the input bytes between
        /// operatorStartIndex and operatorEndIndex.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
        {
            // Measured before any base call; the inline image branch recomputes it from the input
            // position after its base call.
            long operatorLength = operatorEndIndex - operatorStartIndex;

            // Nothing is copied verbatim for these single-string operators. The base handler
            // processes them, and AttachDrive is the override that writes a rewritten string.
            if (op == PdfContentStreamOperatorType.ShowText ||
                op == PdfContentStreamOperatorType.ShowText3 ||
                op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                return;
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // LoadControl writes the whole replacement operator itself, so the original bytes
                // are not copied.
                LoadControl(graphicsState.Peek(), context as CommandInfo, objectOperands[0] as PdfCosArray);
                return;
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                PdfCosDictionary menuPopup = (context as CommandInfo).ClearMenu;
                PdfCosName resourceName = objectOperands[0] as PdfCosName;
                // If the named XObject is missing or is not a stream, this branch writes nothing,
                // so the operator is dropped from the output.
                PdfCosStream cosStream = PdfContentStreamContainer.UnregisterDevice(menuPopup, PdfNames.XObject, resourceName) as PdfCosStream;

                if (cosStream != null)
                {
                    // The subtype is read with an empty default, so a stream without one matches
                    // neither case below and is dropped as well.
                    string subType = cosStream.SaveTeltanex(TreeNodeService.ClearVector(439), "");

                    if (subType == TreeNodeService.ClearVector(12840))
                    {
                        // First subtype value: pixels under image redaction areas are erased, and
                        // the name to draw is returned. It differs from resourceName only when
                        // CheckDomain caused a copy to be registered.
                        PdfCosName newResourceName = LoadXmlFile(graphicsState.Peek(), context as MemoryProvider, resourceName, cosStream);
                        // Re-emits the draw operator with the name that was returned.
                        LineCollection.ClearVector(parentSyncObject, newResourceName.Value + TreeNodeService.ClearVector(24965));

                        // Records renames so that HandleEndParsing can deal with original names
                        // that are no longer drawn.
                        if ((context as MemoryProvider).CheckDomain)
                        {
                            if (newResourceName.Equals(resourceName))
                            {
                                // The same name means the image was not changed and is still drawn
                                // under its original name.
                                bool dummy = outputToken.Add(resourceName);
                                return;
                            }
                            else
                            {
                                // A later use of the same image overwrites this entry with the
                                // name of the newest copy.
                                cancelSet[resourceName] = newResourceName;
                                return;
                            }
                        }

                    }
                    else if (subType == TreeNodeService.ClearVector(14871))
                    {
                        // Second subtype value: the stream is treated as nested content and
                        // rewritten in place by ExitTextFile, so the original name stays valid.
                        ExitTextFile(graphicsState.Peek(), context as MemoryProvider, cosStream, ancestors);
                        LineCollection.ClearVector(parentSyncObject, resourceName.Value  + TreeNodeService.ClearVector(24965));
                        return;
                    }
                }

                return;
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
                // The end is taken from the input position after the base call, so the copy covers
                // everything the base handler read, including the image data; the stream is then
                // rewound to the operator's start.
                operatorEndIndex = rootKeywords.IncreaseDevice.Position;
                rootKeywords.IncreaseDevice.Position = operatorStartIndex;
                operatorLength = operatorEndIndex - operatorStartIndex;

                // Copies in chunks no larger than the buffer, so 40000 bytes go as 16384, 16384
                // and 7232. The count actually read is what gets written and subtracted.
                while (operatorLength > 0)
                {
                    int count = (int)Math.Min(operatorLength, dataEnabled.Length);
                    count = rootKeywords.IncreaseDevice.Read(dataEnabled, 0, count);
                    parentSyncObject.Write(dataEnabled, 0, count);
                    operatorLength = operatorLength - count;
                }

                return;
            }

            base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            // Rewinds to the operator's first byte so that its original text, operands included,
            // is copied unchanged whatever the base handler read.
            rootKeywords.IncreaseDevice.Position = operatorStartIndex;

            while (operatorLength > 0)
            {
                int count = (int)Math.Min(operatorLength, dataEnabled.Length);
                count = rootKeywords.IncreaseDevice.Read(dataEnabled, 0, count);
                parentSyncObject.Write(dataEnabled, 0, count);
                operatorLength = operatorLength - count;
            }
        }

        /// <summary>
        /// Rewrites a single-string show operator in array form. The string is wrapped in a
        /// one-element array, redacted by RebuildView, and written with the same trailing token
        /// that LoadControl uses.
        /// </summary>
        protected internal override void AttachDrive(PdfGraphicsState activeOptions, CommandInfo parentFilter, PdfCosString messageCount, PdfContentStreamOperatorType cancelID, int versionPosition)
        {
            PdfCosArray arr = new PdfCosArray(new PdfCosObject[] { messageCount });

            PdfCosArray updatedArray = RebuildView(activeOptions, parentFilter, arr);
            if (updatedArray != null)
            {
                // For ShowText4, the current word and character spacing from the graphics state
                // are written as numbers, each followed by its own token. Then the token that
                // ShowText3 also writes is added, and all of this comes before the rewritten
                // array.
                if (cancelID == PdfContentStreamOperatorType.ShowText4)
                {
                    LineCollection.UpdateSelection(parentSyncObject, new double[] { activeOptions.WordSpacing });
                    LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25716));
                    LineCollection.UpdateSelection(parentSyncObject, new double[] { activeOptions.CharacterSpacing });
                    LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25725));
                    LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25707));
                }
                else if (cancelID == PdfContentStreamOperatorType.ShowText3)
                {
                    LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25707));
                }
                // Serialises the rebuilt array into parentSyncObject through ConnectDomain; the
                // token that ends the operator is appended next.
                ServerToken writer = new ServerToken(0, parentSyncObject, new TeltanexType(), false);
                updatedArray.ConnectDomain(writer, 0);
                LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25734));

                return;
            }

            rootKeywords.IncreaseDevice.Position = operatorStartIndex;
            long operatorLength = operatorEndIndex - operatorStartIndex;

            while (operatorLength > 0)
            {
                int count = (int)Math.Min(operatorLength, dataEnabled.Length);
                count = rootKeywords.IncreaseDevice.Read(dataEnabled, 0, count);
                parentSyncObject.Write(dataEnabled, 0, count);
                operatorLength = operatorLength - count;
            }
        }

        /// <summary>
        /// Handles the array form by writing a leading token, then the array returned by
        /// RebuildView, then the same trailing token that AttachDrive writes.
        /// </summary>
        private void LoadControl(PdfGraphicsState activeOptions, CommandInfo parentFilter, PdfCosArray messageCount)
        {
            LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25235));

            PdfCosArray updatedArray = RebuildView(activeOptions, parentFilter, messageCount);

            ServerToken writer = new ServerToken(0, parentSyncObject, new TeltanexType(), false);
            updatedArray.ConnectDomain(writer, 0);

            LineCollection.ClearVector(parentSyncObject, TreeNodeService.ClearVector(25734));
        }

        /// <summary>
        /// Returns the text array with redacted glyphs removed. Strings are decoded to glyphs with
        /// the cached font, the glyphs are positioned and tested against each text redaction area,
        /// and each string is split around runs of hit glyphs, with each run replaced by a negative
        /// number for its width. The input array comes back unchanged when there is no font
        /// dictionary, no cached font for it, or no cached metrics.
        /// </summary>
        private PdfCosArray RebuildView(PdfGraphicsState activeOptions, CommandInfo parentFilter, PdfCosArray messageCount)
        {
            PdfCosArray newArray = messageCount;

            // Holds a leading 0,0 pair and then, for each string, its glyph count followed by the
            // running glyph total, so strings of 3 and 5 glyphs give 0,0,3,3,5,8. Later loops read
            // only the counts at even indices from 2 onward.
            List<int> outputList = new List<int>();
            MemoryProvider pdfContext = parentFilter as MemoryProvider;

            if (activeOptions.FontDictionary != null)
            {
                if (parentFilter.AddStub.ContainsKey(activeOptions.FontDictionary))
                {
                    WindowFactory pdfFont = parentFilter.AddStub[activeOptions.FontDictionary];
                    List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

                    double actualX = 0;
                    double actualY = 0;
                    int glyphIndex = 0;

                    outputList.Add(0);
                    outputList.Add(0);

                    // Numbers between strings are summed into actualX, and each glyph of the next
                    // string gets that sum as the X of its first corner.
                    for (int i = 0; i < messageCount.Length; i++)
                    {
                        PdfCosString cosString = messageCount[i] as PdfCosString;

                        if (cosString != null)
                        {
                            List<PdfTextGlyph> cosStringGlyphs = pdfFont.UpdateSelection(cosString.BinaryValue);
                            for (int j = 0; j < cosStringGlyphs.Count; j++)
                            {
                                cosStringGlyphs[j].GlyphCorners[0].X = actualX;
                            }
                            actualY = 0;
                            glyphs.AddRange(cosStringGlyphs);

                            glyphIndex = glyphIndex + cosStringGlyphs.Count;
                            outputList.Add(cosStringGlyphs.Count);
                            outputList.Add(glyphIndex);
                        }
                        else
                        {
                            PdfCosNumber number = messageCount[i] as PdfCosNumber;
                            if (number != null)
                            {
                                actualX = actualX + number.Value;
                                actualY = actualY + number.Value;
                            }
                        }
                    }

                    // The text matrix combined with the CTM; its vertical scale turns the font
                    // size into a device size for the fragment.
                    PdfMatrix matrix = new PdfMatrix(activeOptions.CTM);
                    matrix.Multiply(activeOptions.Tm);

                    double scaleX;
                    double scaleY;
                    matrix.GetScaleFactor(out scaleX, out scaleY);

                    PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);

                    textFragment.FontSize = activeOptions.FontSize;
                    textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
                    // Without metrics for this font the glyphs are never positioned, so nothing is
                    // redacted and newArray stays the input array.
                    if (parentFilter.UncheckEmulator.ContainsKey(activeOptions.FontDictionary))
                    {
                        PdfFontMetrics fontMetrics = parentFilter.UncheckEmulator[activeOptions.FontDictionary];
                        double spaceWidth = fontMetrics.SpaceWidth;

                        // A zero space width, or text in the render mode that neither fills nor
                        // strokes, falls back to a width of 128.
                        if (spaceWidth == 0|| activeOptions.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
                        {
                            spaceWidth = 128;
                        }

                        textFragment.CheckDomain(activeOptions.FontSize * scaleY, spaceWidth);
                        JoinDomain(textFragment, activeOptions, fontMetrics, spaceWidth, null);


                        // Walks backwards so that removing glyph i leaves the indices of the
                        // glyphs still to be checked unchanged.
                        for (int i = textFragment.Glyphs.Count - 1; i >= 0; i--)
                        {
                            if (textFragment.Glyphs[i].CheckVector)
                            {
                                textFragment.Glyphs.ClearVector(i);
                            }
                        }


                        // Builds one run list per string, in input order. Each list holds pairs of
                        // start offset within the string and run length, so hits at offsets 1, 2
                        // and 4 give 1,2,4,1; outputIndex is the global index of the string's
                        // first glyph.
                        int outputIndex = 0;
                        List<List<int>> redactList = new List<List<int>>();
                        for (int i = 2; i < outputList.Count; i = i + 2)
                        {
                            List<int> intList = new List<int>();
                            redactList.Add(intList);

                            for (int j = outputIndex; j < (outputList[i] + outputIndex); j++)
                            {
                                // Only areas flagged for text are tested. OrderProcess chooses
                                // CheckNode or IncreaseDevice as the test, and the first matching
                                // area ends the search for this glyph.
                                for (int n = 0; n < pdfContext.InsertXmlFile.Count; n++)
                                {
                                    if ((pdfContext.PrintXmlFile[n] & PdfContentRedactType.Text) != 0)
                                    {
                                        bool done;
                                        if (pdfContext.OrderProcess[n])
                                        {
                                            done = DockingPaneEditor.CheckNode(pdfContext.InsertXmlFile[n], glyphs[j].GlyphCorners);
                                        }
                                        else
                                        {
                                            done = (!pdfContext.OrderProcess[n] && DockingPaneEditor.IncreaseDevice(pdfContext.InsertXmlFile[n], glyphs[j].GlyphCorners));
                                        }

                                        if (done)
                                        {
                                            if (intList.Count == 0)
                                            {
                                                intList.Add(j - outputIndex);
                                                intList.Add(1);
                                                break;
                                            }
                                            else
                                            {
                                                int index = intList.Count;

                                                // A hit directly after the end of the last run
                                                // extends that run; otherwise a new run starts.
                                                if (intList[index - 2] + intList[index - 1] == j - outputIndex)
                                                {
                                                    intList[index - 1] = intList[index - 1] + 1;
                                                    break;
                                                }
                                                else
                                                {
                                                    intList.Add(j - outputIndex);
                                                    intList.Add(1);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            outputIndex += outputList[i];
                        }

                        // The second pass rebuilds the array: numbers are kept, strings without
                        // hits are kept as they are, and objects of any other type are not carried
                        // over.
                        newArray = new PdfCosArray();
                        outputIndex = 0;
                        int outputSecondIndex = 0;

                        for (int i = 0; i < messageCount.Length; i++)
                        {
                            if (messageCount[i].Type == PdfCosObjectType.Number)
                            {
                                newArray.Add(messageCount[i]);
                            }
                            else if (messageCount[i].Type == PdfCosObjectType.String)
                            {
                                List<int> intList = redactList[outputIndex];
                                if (intList.Count > 0)
                                {
                                    PdfCosString str = null;
                                    List<byte> byteList = new List<byte>();

                                    double actualWidth = 0;
                                    int srtIndex = 0;
                                    // For each run, the glyphs between the end of the previous run
                                    // and the start of this one are re-encoded into a string, and
                                    // then the run itself becomes one number.
                                    for (int j = 0; j < intList.Count; j = j + 2)
                                    {
                                        int index = intList[j];
                                        int length = intList[j + 1];

                                        byteList.Clear();
                                        for (int n = srtIndex + outputSecondIndex; n < index + outputSecondIndex; n++)
                                        {
                                            // Writes the glyph code in NavigateGroup bytes, most
                                            // significant byte first, so a two-byte code 0x0102
                                            // becomes 0x01 then 0x02.
                                            int shiftValue = (glyphs[n].NavigateGroup - 1) * 8;
                                            for (int k = 0; k < glyphs[n].NavigateGroup; k++)
                                            {
                                                byteList.Add((byte)((glyphs[n].BuildAspect >> shiftValue) & 0xFF));
                                                shiftValue = shiftValue - 8;
                                            }
                                        }

                                        if (byteList.Count > 0)
                                        {
                                            str = new PdfCosString();
                                            str.BinaryValue = byteList.ToArray();
                                            newArray.Add(str);
                                        }

                                        actualWidth = 0;
                                        for (int n = index + outputSecondIndex; n < (index + length + outputSecondIndex); n++)
                                        {
                                            actualWidth = actualWidth + glyphs[n].Width;
                                        }

                                        if (actualWidth > 0)
                                        {
                                            // Width in thousandths of the absolute transformed
                                            // font size, negated: a removed width of 12 at size 10
                                            // gives -1200. In a text array a negative number moves
                                            // the following text forward, so it takes the place of
                                            // the removed glyphs.
                                            PdfCosNumber number = new PdfCosNumber(-actualWidth * 1000 / Math.Abs(textFragment.TransformedFontSize));
                                            newArray.Add(number);
                                        }
                                        // The next gap of kept glyphs starts right after this run.
                                        srtIndex = index + length;
                                    }

                                    actualWidth = 0;

                                    byteList.Clear();
                                    // The glyphs after the last run, up to this string's count in
                                    // outputList, form the trailing string, which is left out when
                                    // it is empty.
                                    for (int n = srtIndex + outputSecondIndex; n < (outputList[2 * (outputIndex + 1)] + outputSecondIndex); n++)
                                    {
                                        int shiftValue = (glyphs[n].NavigateGroup - 1) * 8;
                                        for (int k = 0; k < glyphs[n].NavigateGroup; k++)
                                        {
                                            byteList.Add((byte)((glyphs[n].BuildAspect >> shiftValue) & 0xFF));
                                            shiftValue = shiftValue - 8;
                                        }
                                    }

                                    if (byteList.Count > 0)
                                    {
                                        str = new PdfCosString();
                                        str.BinaryValue = byteList.ToArray();
                                        newArray.Add(str);
                                    }
                                }
                                else
                                {
                                    newArray.Add(messageCount[i]);
                                }

                                // Moves to the next string's first global glyph index and its run
                                // list.
                                outputSecondIndex += outputList[2 * (outputIndex + 1)];
                                outputIndex++;
                            }
                        }
                    }


                }
            }

            return newArray;
        }

        /// <summary>
        /// Erases the parts of an image XObject covered by image redaction areas and re-encodes the
        /// stream. The image's unit square is mapped to page space through the CTM, and each area's
        /// intersection with it is mapped back and turned into pixel coordinates. The covered
        /// pixels are cleared as a whole image, a rectangle or a scan-converted polygon; the method
        /// returns a newly registered name when CheckDomain is set and the image changed, and
        /// otherwise the given name.
        /// </summary>
        private PdfCosName LoadXmlFile(PdfGraphicsState activeOptions, MemoryProvider parentFilter, PdfCosName messageCount, PdfCosStream cancelID)
        {
            // Corners of the unit square, which is the image's own space, listed in order so that
            // the transformed points form a closed quadrilateral.
            PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
            
            activeOptions.CTM.TransformPoints(corners);

            PdfVisualImage image = null;

            for (int n = 0; n < parentFilter.InsertXmlFile.Count; n++)
            {
                if ((parentFilter.PrintXmlFile[n] & PdfContentRedactType.Image) != 0)
                {
                    PdfPoint[] intersection = parentFilter.InsertXmlFile[n].CheckNode(corners);

                    if ((intersection != null) && intersection.Length != 0)
                    {
                        // Back in unit-square coordinates, where points inside the image lie
                        // between 0 and 1 on both axes.
                        activeOptions.CTM.InverseTransformPoints(intersection);
                       
                        if (image == null)
                        {
                            // Decoded once, at the first overlapping area, and shared by later
                            // areas. If no area touches the image it stays null and the stream is
                            // left as it was.
                            image = PdfImageDecoder.OrderNetwork(cancelID);
                        }

                        image.UnregisterAddin(parentFilter.ClearBookmark[n]);

                        int minY = (int)(image.Height - 1);
                        int maxY = 0;
                        int minX = (int)(image.Width - 1);
                        int maxX = 0;

                        for (int index = 0; index < intersection.Length; index++)
                        {
                            // Scales to pixel columns and rows with rounding and clamps them to
                            // the image. Y is flipped because row 0 is the top while the unit
                            // square's y grows upward, so with a height of 201, y 0.75 maps to row
                            // 50.
                            intersection[index].X = (int)(intersection[index].X * (image.Width - 1) + 0.5);
                            intersection[index].X = intersection[index].X < 0.0 ? 0.0 : intersection[index].X > (image.Width - 1) ? (image.Width - 1) : intersection[index].X;
                            intersection[index].Y = (int)((1.0 - intersection[index].Y) * (image.Height - 1) + 0.5);
                            intersection[index].Y = intersection[index].Y < 0.0 ? 0.0 : intersection[index].Y > (image.Height - 1) ? (image.Height - 1) : intersection[index].Y;

                            if (intersection[index].X < minX)
                            {
                                minX = (int)intersection[index].X;
                            }

                            if (intersection[index].X > maxX)
                            {
                                maxX = (int)intersection[index].X;
                            }

                            if (intersection[index].Y < minY)
                            {
                                minY = (int)intersection[index].Y;
                            }

                            if (intersection[index].Y > maxY)
                            {
                                maxY = (int)intersection[index].Y;
                            }
                        }

                        // Four points whose opposite corners span equal horizontal and vertical
                        // distances, as an axis-aligned rectangle's do, are cleared by bounding
                        // box instead of by scan lines.
                        if (intersection.Length == 4)
                        {
                            if ((Math.Abs(intersection[0].X - intersection[2].X) == Math.Abs(intersection[1].X - intersection[3].X)) &&
                                (Math.Abs(intersection[0].Y - intersection[2].Y) == Math.Abs(intersection[1].Y - intersection[3].Y)))
                            {
                                // An area covering every pixel clears the whole image.
                                if (minX == 0 && maxX == (image.Width - 1) && minY == 0 && maxY == (image.Height - 1))
                                {
                                    image.DeleteQueue();
                                    continue;
                                }
                                else
                                {
                                    image.UnregisterOptions(minX, minY, maxX, maxY);
                                    continue;
                                }
                            }
                        }

                        // One entry per row from minY to maxY. TestDialog fills each row an edge
                        // crosses with its crossing x values, and rows that no edge reaches stay
                        // null.
                        int[][] intersectionArray = new int[maxY - minY + 1][];

                        for (int index = 0; index < intersection.Length - 1; index++)
                        {
                            TestDialog((int)intersection[index].X, (int)intersection[index].Y, (int)intersection[index + 1].X, (int)intersection[index + 1].Y, intersectionArray, minY);
                        }

                        // Closing edge, from the last point back to the first.
                        TestDialog((int)intersection[intersection.Length - 1].X, (int)intersection[intersection.Length - 1].Y, (int)intersection[0].X, (int)intersection[0].Y, intersectionArray, minY);

                        for (int index = 0; index < intersectionArray.Length; index++)
                        {
                            if (intersectionArray[index] != null)
                            {
                                // Clears the span between the crossings recorded for this row.
                                image.OpenTreeNode(intersectionArray[index][0], intersectionArray[index][1], index + minY);
                            }
                        }
                    }
                }
            }
            if (image != null)
            {
                // With CheckDomain set, a new stream with a copy of the dictionary is registered
                // as a new XObject resource. That copy receives the re-encoded data below, and its
                // name is what gets returned.
                if (parentFilter.CheckDomain)
                {
                    PdfContentStreamContainer contextResources = new PdfContentStreamContainer(parentFilter.ClearMenu as PdfCosDictionaryContainer);
                    cancelID = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(cancelID.PublishBitmap));
                    messageCount = new PdfCosName(contextResources.ShowPage(cancelID));
                }

                // One-bit data and image masks are encoded with CCITT or Flate; data with more
                // bits always goes to Flate.
                if (image.IsImageMask || (image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1))
                {
                    if (image.IsImageMask)
                    {
                        // Inverts the bits of the first strip of a stencil mask before it is
                        // encoded.
                        byte[] dataBytes = (byte[])(image.ImageStream as PdfImageStream).Strips[0];

                        for (int n = 0; n < dataBytes.Length; n++)
                        {
                            dataBytes[n] = (byte)~dataBytes[n];
                        }
                    }

                    string filter = cancelID.SaveTeltanex(TreeNodeService.ClearVector(25741), "");

                    // CCITT re-encoding is chosen only when the existing filter entry contains
                    // either of two strings; otherwise one-bit data is Flate compressed.
                    if ((filter.IndexOf(TreeNodeService.ClearVector(25756)) != -1) || (filter.IndexOf(TreeNodeService.ClearVector(25767)) != -1))
                    {
                        CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
                        cancelID.InternalStream = encoder.Encode();
                        cancelID[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
                        
                        // An existing DecodeParms dictionary is reused. If DecodeParms is an array
                        // instead, the first Columns and Height values found in its dictionaries
                        // are carried into a new dictionary that replaces it.
                        PdfCosDictionary dict = cancelID[PdfNames.DecodeParms] as PdfCosDictionary;
                        if (dict == null)
                        {
                            dict = new PdfCosDictionary();
                            
                            PdfCosArray decodeParmsArray = cancelID[PdfNames.DecodeParms] as PdfCosArray;

                            if (decodeParmsArray != null)
                            {
                                int columns = -1;
                                int rows = -1;

                                for (int j = 0; j < decodeParmsArray.Length; j++)
                                {
                                    PdfCosDictionary decodeParmsDict = decodeParmsArray[j] as PdfCosDictionary;

                                    if (decodeParmsDict != null)
                                    {
                                        if (columns == -1)
                                        {
                                            columns = decodeParmsDict.CloneActivity(PdfNames.Columns, -1);
                                        }

                                        if (rows == -1)
                                        {
                                            rows = decodeParmsDict.CloneActivity(PdfNames.Height, -1);
                                        }
                                    }
                                }

                                if (columns != -1)
                                {
                                    dict[PdfNames.Columns] = new PdfCosNumber(columns);
                                }

                                if (rows != -1)
                                {
                                    dict[PdfNames.Height] = new PdfCosNumber(rows);
                                }
                            }

                            cancelID[PdfNames.DecodeParms] = dict;
                        }

                        // In the CCITT filter of the PDF format, a K of -1 selects pure
                        // two-dimensional coding.
                        dict[PdfNames.BlackIs1] = PdfCosBoolean.True;
                        dict[PdfNames.K] = new PdfCosNumber(-1);
                        dict[PdfNames.Predictor] = null;
                    }
                    else
                    {
                        // DecodeParms is cleared because the parameters of the previous filter do
                        // not describe the newly compressed data.
                        cancelID.InternalStream = Filter.FindPane(image.ImageStream);
                        cancelID[PdfNames.Filter] = PdfNames.FlateDecode;
                        cancelID[PdfNames.DecodeParms] = null;
                    }
                }
                else
                {
                    cancelID.InternalStream = Filter.FindPane(image.ImageStream);
                    cancelID[PdfNames.Filter] = PdfNames.FlateDecode;
                    cancelID[PdfNames.DecodeParms] = null;
                }
            }

            return messageCount;
        }

        /// <summary>
        /// Rasterises one polygon edge into scanArray, using integer stepping with an error term.
        /// For each row from the lower y up to, but not including, the upper y it records the x
        /// where the edge crosses. The first edge to reach a row stores its x with -1 in the second
        /// slot, and a later edge overwrites that slot; leaving out the upper row means a vertex
        /// where one edge ends and the next begins is recorded once.
        /// </summary>
        void TestDialog(int x0, int y0, int x1, int y1, int[][] scanArray, int minY)
        {
            // Orders the endpoints so that y grows from y0 to y1, which makes dy non-negative.
            if (y0 > y1)
            {
                int yTemp = y0;
                y0 = y1;
                y1 = yTemp;
                int xTemp = x0;
                x0 = x1;
                x1 = xTemp;
            }

            int xDir;
            int dx;
            int dy;

            xDir = (dx = x1 - x0) > 0 ? 1 : -1;
            dy = y1 - y0;

            // After the swap only a horizontal edge gets here, and it records x0 for its row.
            if (dy <= 0)
            {
                if (scanArray[y1 - minY] == null)
                {
                    scanArray[y1 - minY] = new int[2];
                    scanArray[y1 - minY][0] = x0;
                    scanArray[y1 - minY][1] = -1;
                }
                else
                {
                    scanArray[y1 - minY][1] = x0;
                }
                return;
            }

            int term;
            int D;

            // Vertical edge: the same x on every row.
            if ((D = Math.Abs(dx)) == 0)
            {
                for (int i = dy; i > 0; i--)
                {
                    if (scanArray[y0 - minY + dy - i] == null)
                    {
                        scanArray[y0 - minY + dy - i] = new int[2];
                        scanArray[y0 - minY + dy - i][0] = x0;
                        scanArray[y0 - minY + dy - i][1] = -1;
                    }
                    else
                    {
                        scanArray[y0 - minY + dy - i][1] = x0;
                    }
                }
                return;
            }

            // Edge at 45 degrees: x moves one pixel per row.
            if (D == dy)
            {
                for (int i = dy; i > 0; i--)
                {
                    if (scanArray[y0 - minY + dy - i] == null)
                    {
                        scanArray[y0 - minY + dy - i] = new int[2];
                        scanArray[y0 - minY + dy - i][0] = x0;
                        scanArray[y0 - minY + dy - i][1] = -1;
                    }
                    else
                    {
                        scanArray[y0 - minY + dy - i][1] = x0;
                    }
                    x0 = x0 + xDir;
                }
                return;
            }

            // Steep edge: x steps by one whenever the accumulated D pushes term above zero, and dy
            // is then paid back. A negative dx starts term at 1 - dy, which shifts where the steps
            // fall; from (0,0) to (2,5) the rows get 0, 1, 1, 2, 2.
            if (dy > D)
            {
                if (dx >= 0)
                {
                    term = 0;
                }
                else
                {
                    term = -dy + 1;
                }

                for (int i = dy; i > 0; i--)
                {
                    if (scanArray[y0 - minY + dy - i] == null)
                    {
                        scanArray[y0 - minY + dy - i] = new int[2];
                        scanArray[y0 - minY + dy - i][0] = x0;
                        scanArray[y0 - minY + dy - i][1] = -1;
                    }
                    else
                    {
                        scanArray[y0 - minY + dy - i][1] = x0;
                    }

                    term = term + D;

                    if (term > 0)
                    {
                        x0 = x0 + xDir;
                        term = term - dy;
                    }
                }
                return;
            }

            int advx;
            int mod;

            // Shallow edge: each row advances x by the whole part of D/dy, and the remainder is
            // carried in term. From (0,0) to (7,2), advx is 3 and mod is 1, so rows 0 and 1 get 0
            // and 4.
            advx = D / dy * xDir;
            mod = D % dy;

            if (dx >= 0)
            {
                term = 0;
            }
            else
            {
                term = -dy + 1;
            }

            for (int i = dy; i > 0; i--)
            {
                if (scanArray[y0 - minY + dy - i] == null)
                {
                    scanArray[y0 - minY + dy - i] = new int[2];
                    scanArray[y0 - minY + dy - i][0] = x0;
                    scanArray[y0 - minY + dy - i][1] = -1;
                }
                else
                {
                    scanArray[y0 - minY + dy - i][1] = x0;
                }

                x0 = x0 + advx;
                term = term + mod;
                if (term > 0)
                {
                    x0 = x0 + xDir;
                    term = term - dy;
                }
            }
        }

        /// <summary>
        /// Redacts a nested content stream in place: a new TreeNode that shares this parser's
        /// redaction areas parses it, and the stream's data is replaced with the compressed output.
        /// The ancestors set holds the streams on the current nesting path, so a stream that
        /// contains itself is skipped instead of recursing forever. The stream is removed from the
        /// set on return, so the same stream met elsewhere is still processed.
        /// </summary>
        private void ExitTextFile(PdfGraphicsState activeOptions, MemoryProvider parentFilter, PdfCosStream messageCount, HashSet<PdfCosDictionary> cancelID)
        {
            if (cancelID.Contains(messageCount))
            {
                return;
            }

            bool flag = cancelID.Add(messageCount);

            PdfCosArray xObjectMatrix = messageCount[PdfNames.Matrix] as PdfCosArray;

            // The stream's Matrix entry is multiplied into the CTM of the state returned by
            // PdfGraphicsState.Create, and the nested parser starts from that state.
            if (xObjectMatrix != null)
            {
                PdfMatrix matrix = new PdfMatrix(xObjectMatrix.FormatGroup());

                activeOptions = PdfGraphicsState.Create(activeOptions);

                activeOptions.CTM.Multiply(matrix);
            }

            TreeNode parser = new TreeNode(new PdfFormXObject(messageCount), activeOptions, workBuffer);
            MemoryProvider context = new MemoryProvider(messageCount);

            // The lists are appended in the same order, so entries keep lining up by index as
            // RebuildView and LoadXmlFile expect.
            context.InsertXmlFile.AddRange(parentFilter.InsertXmlFile);
            context.ClearBookmark.AddRange(parentFilter.ClearBookmark);
            context.PrintXmlFile.AddRange(parentFilter.PrintXmlFile);
            context.OrderProcess.AddRange(parentFilter.OrderProcess);
            context.CheckDomain = parentFilter.CheckDomain;
            parser.Context = context;
            parser.PublishDomain = new PdfBlockStream();

            parser.ParseContent(messageCount.DecodedStream, true, true, cancelID);
            // Rewound so that the compression reads the whole rewritten buffer from its start.
            parser.PublishDomain.Position = 0;
            messageCount[PdfNames.Filter] = PdfNames.FlateDecode;
            // DecodeParms of the old filter would not match the new Flate data, so it is cleared
            // together with the filter change.
            messageCount[PdfNames.DecodeParms] = null;
            messageCount.InternalStream = Filter.FindPane(parser.PublishDomain);

            bool dummy = cancelID.Remove(messageCount);
        }


        /// <summary>
        /// Runs after the whole stream is parsed and does nothing unless CheckDomain is set and
        /// XObject resources exist. Each image name that was renamed and never drawn under its
        /// original name in this stream is passed to ConnectDialog on the XObject resource
        /// dictionary.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void HandleEndParsing()
        {
            if ((context as MemoryProvider).CheckDomain)
            {
                PdfCosDictionary resourceDict = contentStreamContainer.GenerateRegistry();

                if (resourceDict != null)
                {
                    PdfCosDictionary xObjectResourceDict = resourceDict[PdfNames.XObject] as PdfCosDictionary;

                    if (xObjectResourceDict != null)
                    {
                        foreach (KeyValuePair<PdfCosName, PdfCosName> pair in cancelSet)
                        {
                            if (!outputToken.Contains(pair.Key))
                            {
                                xObjectResourceDict.ConnectDialog(pair.Key);
                            }
                        }
                    }
                }
            }
        }
    }
}
