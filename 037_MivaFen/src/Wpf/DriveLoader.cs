/*
 * Replays a content stream through the base parser, keeping the graphics and text state, and
 * copies out one marked-content section: the one whose property list holds an entry equal to
 * BuildSolution. When HandleOperator reaches the matching property-list marker, it first writes
 * out the whole graphics state stack as it stands. It then re-serializes every operator into
 * AllocateDirectory until the end marker that pairs with the start, and copies inline image bytes
 * as they are. Resources named by the operators are looked up in the page resources and gathered
 * into ProcessDisk under the same names. BuildSolution must be set before operators are handled.
 */
using System;

using System.IO;

using System.Collections.Generic;

using MivaFen.Core;

using MivaFen.Core.Cos;

using MivaFen.Graphics;

using MivaFen.Graphics.Operators;
using MivaFen.Content;





namespace MivaFen.Wpf

{

    internal class DriveLoader 

        : 
        PdfContentParser
    {
        /// <summary>
        /// Compared with an entry of each matching property list to pick the section to copy; null
        /// until BuildSolution is set.
        /// </summary>
        private string actualText;
        /// <summary>
        /// Zero while not copying. The matching property-list marker sets it to 1, each nested
        /// marker met while copying adds one, and each end marker takes one away, so it is back to
        /// 0 at the end marker that pairs with the start.
        /// </summary>
        private int captureDepth;
        /// <summary>
        /// True between begin-text and end-text; decides whether starting and ending a capture also
        /// writes and closes the text-state block.
        /// </summary>
        private bool inTextObject;
        private DockingPaneType objectWriter;
        /// <summary>
        /// Receives every copied byte; the ResourceEditor, BitmapResolver and objectWriter writes
        /// all go here.
        /// </summary>
        private PdfBlockStream output;
        /// <summary>
        /// Root resource dictionary; the constructor links the seven per-kind dictionaries below
        /// into it under their category names.
        /// </summary>
        private PdfCosDictionary resources;
        /// <summary>
        /// Each per-kind dictionary keeps a resource under the name the content stream used, so
        /// copied operators still name entries that exist here.
        /// </summary>
        private PdfCosDictionary xObjects;
        private PdfCosDictionary fonts;
        private PdfCosDictionary colorSpaces;
        private PdfCosDictionary extGStates;
        private PdfCosDictionary shadings;
        private PdfCosDictionary patterns;
        private PdfCosDictionary properties;

        /// <summary>
        /// Starts from a new default graphics state.
        /// </summary>
        internal DriveLoader(PdfContentStreamContainer container, byte[] content)
            : this(container, new PdfGraphicsState(), content)
        { 
        }

        internal DriveLoader(PdfContentStreamContainer container, PdfGraphicsState initialState, byte[] content)
            : base(container, initialState, content)
        {
            this.output = new PdfBlockStream();
            // The operand writer sends everything to output. AllocateDirectory recreates this
            // writer when it replaces output, so names and dictionaries follow the new stream.
            this.objectWriter = new DockingPaneType(0, this.output, new StreamQueue(), false);
            this.captureDepth = 0;
            this.inTextObject = false;
            this.xObjects = new PdfCosDictionary();
            this.fonts = new PdfCosDictionary();
            this.colorSpaces = new PdfCosDictionary();
            this.extGStates = new PdfCosDictionary();
            this.shadings = new PdfCosDictionary();
            this.patterns = new PdfCosDictionary();
            this.properties = new PdfCosDictionary();
            this.resources = new PdfCosDictionary();

            // Linking the per-kind dictionaries now means everything added to them while parsing
            // already shows up under resources, with no final merge step.
            this.resources[PdfNames.XObject] = this.xObjects;
            this.resources[PdfNames.Font] = this.fonts;
            this.resources[PdfNames.ColorSpace] = this.colorSpaces;
            this.resources[PdfNames.ExtGState] = this.extGStates;
            this.resources[PdfNames.Shading] = this.shadings;
            this.resources[PdfNames.Pattern] = this.patterns;
            this.resources[PdfNames.Properties] = this.properties;
        }

       
        
        /// <summary>
        /// Marker value that chooses the section to copy; it is only read at property-list markers.
        /// </summary>
        internal string BuildSolution
        {
            get { return this.actualText; }
            set { this.actualText = value; }
        }

        /// <summary>
        /// The copied stream; read it after parsing.
        /// </summary>
        internal PdfBlockStream AllocateDirectory
        {
            get { return this.output; }
            set
            {
                this.output = value;
                this.objectWriter = new DockingPaneType(0, this.output, new StreamQueue(), false);
            }
        }

        /// <summary>
        /// Replacing this does not redirect the per-kind fields: entries found later still go into
        /// the dictionaries the constructor made, not into the new root.
        /// </summary>
        internal PdfCosDictionary ProcessDisk
        {
            get { return this.resources; }
            set { this.resources = value; }
        }

        /// <summary>
        /// Applies each operator to the graphics state first, then, while captureDepth is above 0,
        /// writes the operator and its operands to output. doubleOperands[0] is read as the count
        /// of numbers, which start at index 1, and objectOperands holds names and other objects.
        /// </summary>
        public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
        {
            // Top of the stack when the operator arrives; for a save the new level is pushed and
            // this one is left unchanged.
            PdfGraphicsState state = this.graphicsState.Peek();

            if (op == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                PdfGraphicsState newState = new PdfGraphicsState();
                newState.UpdateFromGraphicsState(state);
                graphicsState.Push(newState);
                // The pushed level keeps every setting but starts with an identity CTM, so each
                // level's CTM holds only what was set at that level; the stack replay in
                // BeginMarkedContentPropertyList writes one matrix per level.
                newState.CTM.M11 = 1; newState.CTM.M12 = 0; newState.CTM.M21 = 0; newState.CTM.M22 = 1; newState.CTM.TX = 0; newState.CTM.TY = 0;
            }
            else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // Nothing is written here; while copying, the general write-out at the end copies
                // the restore itself.
                graphicsState.Pop();
            }
            else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
            {
                this.HandleConcatenateMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineWidth)
            {
                HandleSetLineWidth(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineCap)
            {
                HandleSetLineCap(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetLineJoin)
            {
                HandleSetLineJoin(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                // XObjects and shadings are gathered only while copying, while fonts, graphics
                // states, colour spaces and patterns are gathered at any depth.
                if (this.captureDepth > 0)
                {
                    PdfCosName xname = objectOperands[0] as PdfCosName;

                    // The `as` cast gives null when the name is missing or not a stream, and then
                    // nothing is recorded.
                    PdfCosStream xstream = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.XObject, xname) as PdfCosStream;

                    if (xstream != null)
                    {
                        this.xObjects[xname] = xstream;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginText)
            {
                // Sets inTextObject so a capture that starts inside this text object knows to
                // rewrite the text state.
                this.inTextObject = true;
                // A new text object starts with an identity text matrix.
                state.Tm = new PdfMatrix();
            }
            else if (op == PdfContentStreamOperatorType.EndText)
            {
                this.inTextObject = false;
            }
            else if (op == PdfContentStreamOperatorType.SetTextRendering)
            {
                this.HandleSetTextRendering(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextMatrix)
            {
                this.HandleSetTextMatrix(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
            {
                this.HandleMoveStartNextTextLine(state);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPosition)
            {
                this.HandleMoveTextPosition(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
            {
                this.HandleMoveTextPositionSetLeading(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
            {
                // Font lookups happen at any depth because a capture starting later inside a text
                // object writes state.FontDictionaryID, which this branch set, and that name must
                // then exist in the gathered fonts.
                PdfCosName fname = objectOperands[0] as PdfCosName;

                PdfCosDictionary fdict = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.Font, fname) as PdfCosDictionary;

                if (fdict != null)
                {
                    this.fonts[fname] = fdict;
                }

                // doubleOperands[1] is the first number after the count, the size operand.
                state.FontSize = doubleOperands[1];
                state.FontDictionaryID = fname.Value;
            }
            else if (op == PdfContentStreamOperatorType.SetGraphicsState)
            {
                PdfCosName gsname = objectOperands[0] as PdfCosName;

                // Graphics state dictionaries are kept at any depth, and only when the lookup
                // gives a dictionary.
                PdfCosDictionary gsdict = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.ExtGState, gsname) as PdfCosDictionary;

                if (gsdict != null)
                {
                    this.extGStates[gsname] = gsdict;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
            {
                // The state keeps the name as well, because WriteGraphicsState writes
                // StrokeColorSpaceID when a capture begins.
                HandleSetStrokeColorSpace(state, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName scsname = objectOperands[0] as PdfCosName;

                state.StrokeColorSpaceID = scsname.Value;

                // The three fixed names are not looked up; any other name is taken from the
                // ColorSpace resources, whatever its object type.
                if (scsname.Value != CommandFactory.RegisterTemplate(14613)
                    && scsname.Value != CommandFactory.RegisterTemplate(14634)
                    && scsname.Value != CommandFactory.RegisterTemplate(14590))
                {
                    PdfCosObject scsptmp = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.ColorSpace, scsname);

                    if (scsptmp != null)
                    {
                        this.colorSpaces[scsname] = scsptmp;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                HandleSetFillColorSpace(state, this.context as PdfCosDictionary, objectOperands[0] as PdfCosName);

                PdfCosName fcsname = objectOperands[0] as PdfCosName;

                state.FillColorSpaceID = fcsname.Value;

                // Same rule as for stroke: only names other than the three fixed ones are looked
                // up and copied.
                if (fcsname.Value != CommandFactory.RegisterTemplate(14613)
                    && fcsname.Value != CommandFactory.RegisterTemplate(14634)
                    && fcsname.Value != CommandFactory.RegisterTemplate(14590))
                {
                    PdfCosObject fcsptmp = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.ColorSpace, fcsname);

                    if (fcsptmp != null)
                    {
                        this.colorSpaces[fcsname] = fcsptmp;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.SetShading)
            {
                // Shading dictionaries are gathered only while copying.
                if (this.captureDepth > 0)
                {
                    PdfCosName shname = objectOperands[0] as PdfCosName;

                    PdfCosDictionary shdict = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.Shading, shname) as PdfCosDictionary;

                    if (shdict != null)
                    {
                        this.shadings[shname] = shdict;
                    }
                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {
                // The image dictionary is always parsed and the data always read, copied or not,
                // so the parser resumes at the first byte after the image.
                PdfCosDictionary idict = this.containerHandle.QuoteEmulator(this.workBuffer, 0, 0);


                if (this.captureDepth > 0)
                {
                    // The image dictionary is wrapped in two fixed tokens here because BeginImage
                    // is left out of the general write-out at the end of this method.
                    ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(610371));

                    idict.DisconnectView(this.objectWriter, 0L);

                    ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(610380));
                }
         

                // Reads the single byte after the dictionary; a CR followed by LF is taken as one
                // separator, so both bytes are consumed.
                int b = containerHandle.DisposeMemory.ReadByte();



                if (this.captureDepth > 0)
                {
                    output.WriteByte((byte)b);
                }

                switch (b)
                {
                    case (int)'\r':
                        if (containerHandle.DisposeMemory.Peek() == '\n')
                        {
                            b = containerHandle.DisposeMemory.ReadByte();


                            if (this.captureDepth > 0)
                            {
                                output.WriteByte((byte)b);
                            }
                        }
                        break;
                }

              

                // Zero means the data length is unknown and the end is found by scanning.
                long size = 0;

                int w = idict.OrderDrive(PdfNames.W, 0);

                int h = idict.OrderDrive(PdfNames.H, 0);

                // Both the bits-per-component key and the name key are fixed names; the name falls
                // back to a fixed default when the key is missing.
                int bpc = idict.OrderDrive(CommandFactory.RegisterTemplate(610362), 0);
                string name = idict.InsertTextFile(CommandFactory.RegisterTemplate(453190), CommandFactory.RegisterTemplate(455528));

                // A length is only derived for positive width and height and a non-zero bit depth;
                // every other case keeps size at 0.
                if (w > 0 && h > 0 && bpc != 0)
                {
                    switch (bpc)
                    {
                        case 8:

                            // Three names give 3, 4 or 1 byte per pixel; for example, w = 10, h =
                            // 4 with the first name gives 10 * 4 * 3 = 120 bytes.
                            if (name == CommandFactory.RegisterTemplate(34821))
                            {
                                size = (long)w * h * 3;
                            }
                            else if (name == CommandFactory.RegisterTemplate(34830))
                            {
                                size = (long)w * h * 4;
                            }
                            else if (name == CommandFactory.RegisterTemplate(610387))
                            {
                                size = (long)w * h;
                            }
                            break;
                    }

                    switch (bpc)
                    {
                        case 1:

                            if (name == CommandFactory.RegisterTemplate(610387)
                                || name == CommandFactory.RegisterTemplate(455528))
                            {
                                // Rows are padded to whole bytes: w = 10, h = 4 gives (10 + 7) / 8
                                // = 2 bytes per row, so 8 bytes in all.
                                size = (w + 7L) / 8 * h;
                            }
                            break;
                    }
                }

                if (size > 0)
                {
                    // Copies the known length in chunks of at most 4096 bytes; a read of 0 or less
                    // ends the copy early.
                    byte[] buffer = new byte[(int)Math.Min(size, 4096L)];
                    long remaining = size;

                    while (remaining > 0)
                    {
                        int read = containerHandle.DisposeMemory.Read(buffer, 0, (int)Math.Min(remaining, (long)buffer.Length));

                        if (read <= 0)
                        {
                            break;
                        }

                        if (this.captureDepth > 0)
                        {
                            output.Write(buffer, 0, read);
                        }

                        remaining -= read;
                    }
                }
                else
                {
                    // With no known length, the first data byte is read so the scan below starts
                    // from it.
                    b = containerHandle.DisposeMemory.ReadByte();


                    if (this.captureDepth > 0)
                    {
                        output.WriteByte((byte)b);
                    }
                }

                // buff1 holds the byte before b. The scan stops only at byte 69 followed by 73,
                // where the next byte passes ToolbarOptions.DisposeMemory and the byte before
                // passes it or is 62 or 126, so a pair inside the data without such neighbours
                // does not end it.
                int buff1 = 0;

                // After a known-length copy, b still holds the separator byte, so the scan starts
                // just after the data; -1, the end of the stream, also stops it.
                while (b != -1)
                {
                    if (b == 69)
                    {
                        b = containerHandle.DisposeMemory.ReadByte();


                        if (this.captureDepth > 0)
                        {
                            output.WriteByte((byte)b);
                        }

                        if (b == 73)
                        {
                            // Peek leaves the byte after the pair in the stream for the parser to
                            // read next.
                            if (ToolbarOptions.DisposeMemory(containerHandle.DisposeMemory.Peek())
                                && (ToolbarOptions.DisposeMemory(buff1)
                                || buff1 == 62
                                || buff1 == 126))
                            {
                                
                                if (this.captureDepth > 0)
                                {
                                    // Since the byte after the pair is not copied, a newline is
                                    // written so the next copied operator stays separate.
                                    output.WriteByte((byte)'\n');
                                }

                                break;
                            }
                        }
                    }

                    buff1 = b;

                    b = containerHandle.DisposeMemory.ReadByte();


                    if (this.captureDepth > 0)
                    {
                        output.WriteByte((byte)b);
                    }
                }



            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColor)
            {
                HandleSetStrokeColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                HandleSetStrokeColor(state, doubleOperands);

                // When there are object operands, the first is taken as a pattern name, gathered
                // from the Pattern resources and kept in the state for WriteGraphicsState.
                if (objectOperands.Count > 0)
                {
                    PdfCosName pname = objectOperands[0] as PdfCosName;

                    PdfCosDictionary ptmp = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.Pattern, pname) as PdfCosDictionary;

                    if (ptmp != null)
                    {
                        this.patterns[pname] = ptmp;
                    }

                    state.StrokePatternColorID = pname.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetFillColor)
            {
                HandleSetFillColor(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetFillColorN)
            {
                HandleSetFillColor(state, doubleOperands);

                if (objectOperands.Count > 0)
                {
                    PdfCosName pname = objectOperands[0] as PdfCosName;

                    PdfCosDictionary ptmp = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary, PdfNames.Pattern, pname) as PdfCosDictionary;

                    if (ptmp != null)
                    {
                        this.patterns[pname] = ptmp;
                    }

                    state.FillPatternColorID = pname.Value;
                }
            }
            else if (op == PdfContentStreamOperatorType.SetRgbStroke)
            {
                HandleSetRgbStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetRgbFill)
            {
                HandleSetRgbFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykStroke)
            {
                HandleSetCmykStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetCmykFill)
            {
                HandleSetCmykFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayStroke)
            {
                HandleSetGrayStroke(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.SetGrayFill)
            {
                HandleSetGrayFill(state, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
            {
                // Starts true when already copying, so nested property-list markers raise the
                // depth just as BeginMarkedContent does.
                bool flag = this.captureDepth > 0;

                PdfCosDictionary m_Properties = null;

                PdfCosName tag = objectOperands[0] as PdfCosName;
                PdfCosName pname = objectOperands[1] as PdfCosName;

                if (pname != null)
                {
                   

                    m_Properties = PdfContentStreamContainer.OrderReference(this.context as PdfCosDictionary,
                        PdfNames.Properties,
                        pname) as PdfCosDictionary;
                }

                // A capture starts only for the fixed tag with a property list that resolves and
                // whose fixed entry equals actualText; a match met while already copying only
                // raises the depth.
                if (tag.Value == CommandFactory.RegisterTemplate(455940)
                    && m_Properties != null)
                {
                    if (m_Properties.InsertTextFile(CommandFactory.RegisterTemplate(23483), "")
                        == this.actualText)
                    {
                        flag = true;

                        if (this.captureDepth == 0)
                        {
                            // A fixed token separates the replayed state from whatever output
                            // already holds.
                            ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24266));

                            int stateCount = this.graphicsState.Count;

                            List<PdfGraphicsState> tempStates = new List<PdfGraphicsState>();

                            // Popping all levels into tempStates with Insert(0) puts the bottom
                            // level first; with three levels, levels 0 and 1 are written, each
                            // followed by a fixed token, and the current level is written last.
                            while (this.graphicsState.Count > 0)
                            {
                                tempStates.Insert(0, this.graphicsState.Pop());
                            }

                            for (int i = 0; i < stateCount - 1; i++)
                            {
                                this.WriteGraphicsState(this.output, tempStates[i]);
                                ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24223));
                            }

                            // Pushing back in list order rebuilds the stack exactly as it was.
                            for (int i = 0; i < tempStates.Count; i++)
                            {
                                this.graphicsState.Push(tempStates[i]);
                            }

                            // The current level is written without the token that follows the
                            // lower levels; state is the same object as the top level.
                            this.WriteGraphicsState(this.output, state);


                            // Inside a text object the text-state block is written again and left
                            // without its closing token; EndMarkedContent writes that token when
                            // the capture closes inside a text object.
                            if (this.inTextObject == true)
                            {
                                ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24373));

                                if (!String.IsNullOrEmpty(state.FontDictionaryID))
                                {
                                    ResourceEditor.RegisterTemplate(this.output, state.FontDictionaryID
                                        + CommandFactory.RegisterTemplate(17989));

                                    ResourceEditor.UnregisterPane((Stream)this.output, new double[]{ state.FontSize });

                                    ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24428));
                                }

                                ResourceEditor.DisposeMemory(this.output, new long[] { (int)state.TextRenderingMode });

                                ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24396));

                                ResourceEditor.UnregisterPane((Stream)this.output, new double[] { 
                            state.Tm.M11, 
                            state.Tm.M12,
                            state.Tm.M21,
                            state.Tm.M22,
                            state.Tm.TX,
                            state.Tm.TY});


                                ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24380));
                            }
                        }
                    }
                }

                if (flag == true)
                {
                    this.captureDepth++;
                }

                // Property lists, including the one of the starting marker, are gathered only
                // while copying.
                if (this.captureDepth > 0 && m_Properties != null)
                {
                    this.properties[pname] = m_Properties;
                }
         
            }
            else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
            {
                // Marked content is counted only while copying, so its end marker pairs with it
                // and does not close the capture early.
                if (this.captureDepth > 0)
                {
                    this.captureDepth++;
                }
            }
            else if (op == PdfContentStreamOperatorType.EndMarkedContent)
            {
                // Depth 1 means this end marker closes the capture. One fixed token is written per
                // level above the bottom, Count - 1, matching the replay; a stack of three levels
                // gives two.
                if (this.captureDepth == 1)
                {
                    if (this.inTextObject == true)
                    {
                        ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24435));
                    }

                    ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(610398));

                    for (int i = 0; i < this.graphicsState.Count - 1; i++)
                    {
                        ResourceEditor.RegisterTemplate(this.output, CommandFactory.RegisterTemplate(24005));
                    }
                }

                // Never goes below zero, so end markers outside a capture are ignored.
                if (this.captureDepth > 0)
                {
                    this.captureDepth--;
                }
            }

            // For the starting marker the depth is already raised, so the marker itself is copied
            // after the replayed state; for the closing end marker it is already back to 0, so the
            // fixed tokens above stand in its place.
            if (this.captureDepth > 0)
            {


                if (op != PdfContentStreamOperatorType.BeginImage)
                {
                    // For the two colour-N operators, numbers come first and then the pattern
                    // name, as in "0.2 0.4 /P1 scn"; for every other operator, names come before
                    // numbers.
                    if (op == PdfContentStreamOperatorType.SetStrokeColorN
                        || op == PdfContentStreamOperatorType.SetFillColorN)
                    {
                        if (doubleOperands[0] > 0)
                        {
                            ResourceEditor.UnregisterPane((Stream)this.output, doubleOperands, 1, (int)doubleOperands[0]);
                        }

                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].RegisterAction(objectWriter, 0L);

                            output.WriteByte((byte)' ');
                        }
                    }
                    else
                    {
                        for (int i = 0; i < objectOperands.Count; i++)
                        {
                            objectOperands[i].RegisterAction(objectWriter, 0L);

                            output.WriteByte((byte)' ');
                        }

                        // Writes doubleOperands[0] numbers starting at index 1; for an RGB fill,
                        // [3, 1, 0, 0] writes "1 0 0".
                        if (doubleOperands[0] > 0)
                        {
                            ResourceEditor.UnregisterPane((Stream)this.output, doubleOperands, 1, (int)doubleOperands[0]);
                        }
                    }


                    // The operator's text and then a fixed token end each copied operator.
                    string text = PdfContentStreamOperator.GenerateTextFile(op);

                    ResourceEditor.RegisterTemplate(this.output, text + CommandFactory.RegisterTemplate(24266));
                }
            }

        }

        /// <summary>
        /// Writes one stack level in full: CTM, line cap, join, width, miter limit, stroke and fill
        /// colour spaces and colours, dash, then a text-state block of font and size, rendering
        /// mode and text matrix, closed by a final fixed token. The replay calls it once per level.
        /// </summary>
        private void WriteGraphicsState(Stream stream, PdfGraphicsState state)
        {
            BitmapResolver.ToggleAssistant(stream, state.CTM.M11, state.CTM.M12, state.CTM.M21, state.CTM.M22, state.CTM.TX, state.CTM.TY);
            BitmapResolver.UnregisterTemplate(stream, (int)state.LineCap);
            BitmapResolver.InsertToolbox(stream, (int)state.LineJoin);
            BitmapResolver.UnregisterMethod(stream, state.LineWidth);
            BitmapResolver.JoinToolbar(stream, state.MiterLimit);
           
            BitmapResolver.IncreaseCommand(stream, state.StrokeColorSpaceID);

            // The pattern branch is taken when the name equals a fixed name or the resolved colour
            // space is of Pattern type; it also writes StrokePatternColorID.
            if (state.StrokeColorSpaceID == CommandFactory.RegisterTemplate(14657)
                || (state.StrokeColorSpace != null && state.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                BitmapResolver.UncheckClient(stream, state.StrokeColorSpace, state.StrokePatternColorID, state.StrokeColor, 0, state.StrokeColor.Length);
            }
            else
            {
                BitmapResolver.AllocateStream(stream, state.StrokeColorSpace, state.StrokeColor, 0, state.StrokeColor.Length);
            }

            BitmapResolver.OpenEditor(stream, state.FillColorSpaceID);

            // Same choice for fill, using FillPatternColorID.
            if (state.FillColorSpaceID == CommandFactory.RegisterTemplate(14657)
                || (state.FillColorSpace != null && state.FillColorSpace.Type == PdfColorSpaceType.Pattern))
            {
                BitmapResolver.DetachPlugin(stream, state.FillColorSpace, state.FillPatternColorID, state.FillColor, 0, state.FillColor.Length);
            }
            else
            {
                BitmapResolver.NavigateReference(stream, state.FillColorSpace, state.FillColor, 0, state.FillColor.Length);
            }
          

            BitmapResolver.GenerateBuilder(stream, state.DashPattern, state.DashPhase);

            // The text-state block written here is closed at 719, so every replayed level leaves
            // no text block open.
            ResourceEditor.RegisterTemplate(stream, CommandFactory.RegisterTemplate(24373));

            if (!String.IsNullOrEmpty(state.FontDictionaryID))
            {
                ResourceEditor.RegisterTemplate(stream, state.FontDictionaryID
                    + CommandFactory.RegisterTemplate(17989));

                ResourceEditor.UnregisterPane(stream, new double[] { state.FontSize });

                ResourceEditor.RegisterTemplate(stream, CommandFactory.RegisterTemplate(24428));
            }

            ResourceEditor.DisposeMemory(stream, new long[] { (int)state.TextRenderingMode });

            ResourceEditor.RegisterTemplate(stream, CommandFactory.RegisterTemplate(24396));

            ResourceEditor.UnregisterPane(stream, new double[] {
                state.Tm.M11, 
                state.Tm.M12, 
                state.Tm.M21, 
                state.Tm.M22, 
                state.Tm.TX, 
                state.Tm.TY});

            ResourceEditor.RegisterTemplate(stream, CommandFactory.RegisterTemplate(24380));

            ResourceEditor.RegisterTemplate(stream, CommandFactory.RegisterTemplate(24435));
        }
    }
}
