/*
 * Turns a glyph's Type 2 charstring bytes into a vector outline. AttachNode maps the glyph id,
 * fetches the charstring bytes from the DeploymentManager and runs QuoteSelection. QuoteSelection
 * decodes operand bytes onto the XmlFileConverter operand stack and sends each operator byte to a
 * handler, which reads its operands off that stack and adds move, line and curve segments to one
 * shared GraphicPath. The subroutine and accent operators reenter QuoteSelection recursively, with
 * the depth bounded by m_nestingDepth. The stem count argsIndex is passed by reference through
 * every call so hint mask lengths stay right, and the finished path is transformed by the font
 * matrix.
 */
using System;

using MivaFen.Rendering.Core.Fonts;
using MivaFen.Parsers;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// The nesting counter and the put/get storage are instance fields, so one instance serves one
    /// interpretation at a time, and values stored by put stay in m_stack from one glyph to the
    /// next because nothing clears it.
    /// </summary>
    internal class ConfigTree
    {

        private byte[] m_strings;

        /// <summary>
        /// Supplies glyph and subroutine charstring bytes, the glyph id mapping, the glyph count
        /// and the font matrices used by AttachNode.
        /// </summary>
        private DeploymentManager m_reader;

        /// <summary>
        /// Storage for the put (12 20) and get (12 21) operators; only indexes 0 to 63 are used,
        /// and other indexes are ignored by both handlers.
        /// </summary>
        private double[] m_stack;

        // Subroutine nesting limit of Type 2 charstrings, plus one level for accent components.
        private const int MaxNestingDepth = 11;

        /// <summary>
        /// Number of callsubr, callgsubr and accent interpretations currently open; each entry
        /// increments it and a finally block decrements it, so an exception inside a nested
        /// charstring still leaves it at its earlier value for the next glyph.
        /// </summary>
        private int m_nestingDepth;

        /// <exclude/>
        internal ConfigTree(DeploymentManager reader)
        {
            m_reader = reader;
            m_strings = new byte[32];
            m_stack = new double[64];
        }

        /// <exclude/>
        internal GlyphDefinition AttachNode(int gid)
        {
            // The empty definition is returned on every early exit and when interpretation throws,
            // so callers get a definition with no path instead of an exception.
            GlyphDefinition result = new GlyphDefinition();

            // When pathInstance differs from 0xFFFF and firstCategory is present, a nonzero glyph
            // id is translated through FreeXmlFile.QuoteSelection, and a translation to 0 yields
            // an empty result; id 0 itself is never translated. Otherwise ids at or above
            // ProcessMethod are rejected.
            if (m_reader.AllocateAddin.pathInstance != 0xFFFF && m_reader.FreeXmlFile.firstCategory != null)
            {
                if (gid != 0)
                {
                    gid = m_reader.FreeXmlFile.QuoteSelection((ushort) gid);
                    if (gid == 0)
                        return result;
                }
            }
            else
            {
                if (gid >= m_reader.ProcessMethod)
                    return result;
            }

            var glyphData = m_reader.SortOutline(gid);

            // With no charstring bytes the definition stays empty.
            if (glyphData != null)
            {
                // Handed unchanged into every nested call so ReplaceStore can resolve subroutines
                // for this glyph.
                var glyphDataIndex = m_reader.ProcessPlugin(gid);
                // The stem counter starts at zero for each glyph; the hint mask handlers use it to
                // work out how many mask bytes to skip.
                var argsIndex = 0;
                // The path opens as a new figure whose point is (0, 0), before any charstring
                // operator has run.
                var charPath = new Rendering.Core.GraphicPath(new Rendering.Core.GraphicPathItem() { Points = new double[2], ItemCommand = Rendering.Core.GraphicPathItemCommand.NewFigure });
                // A new operand stack for each glyph, so operands left behind by an earlier glyph
                // cannot reach this one.
                var interpreter = new XmlFileConverter();
                try
                {
                    QuoteSelection(glyphData, glyphDataIndex, interpreter, ref argsIndex, charPath);
                    
                    // Matrix choice: start from AllocateAddin.parentNames; when the first
                    // SelectAssistant entry has its own matrix, it is either multiplied onto a new
                    // matrix built from the top one (addressDisposed set) or used in its place.
                    MivaFen.Graphics.PdfMatrix matrix = m_reader.AllocateAddin.parentNames;

                    MivaFen.Graphics.PdfMatrix inverted;

                    if (m_reader.SelectAssistant != null)
                    {
                        if (m_reader.SelectAssistant.Count > 0)
                        {

                            var topDictSubRoutine = m_reader.SelectAssistant[0];
                            // The cast to object makes this a plain reference check, whatever ==
                            // operator PdfMatrix may define.
                            if (topDictSubRoutine != null && (object)topDictSubRoutine.parentNames != null)
                            {
                                if (m_reader.AllocateAddin.addressDisposed)
                                {
                                    // Multiply acts on this new instance rather than on the object
                                    // AllocateAddin holds.
                                    matrix = new MivaFen.Graphics.PdfMatrix(matrix);
                                    matrix.Multiply(topDictSubRoutine.parentNames);
                                }
                                else
                                {
                                    matrix = topDictSubRoutine.parentNames;
                                }
                            }
                        }
                    }

                    // The transform is applied once, after the whole charstring, its subroutines
                    // and any accent have run, so every segment gets the same matrix.
                    inverted = new MivaFen.Graphics.PdfMatrix(matrix);

                    charPath.ResolveAssistant(inverted);
                    // The path is added only when interpretation finished without an exception.
                    result.CheckCondition.Add(charPath);
                    
                }
                catch
                {

                }
            }
            return result;
        }

        /// <summary>
        /// Walks one charstring byte by byte: byte 28 and bytes 32 to 255 are operands pushed with
        /// interpreter.EnableClient, the rest are operators. Operators that carry trailing data
        /// (escape 12, hintmask 19, cntrmask 20) move i past it. isWidth is local, so each nested
        /// charstring starts out expecting a possible width again. The loop runs to the end of the
        /// array.
        /// </summary>
        void QuoteSelection(byte[] glyphData, int glyphDataIndex, XmlFileConverter interpreter, ref int argsIndex, Rendering.Core.GraphicPath currentPath)
        {
            // Stays true until a stem or moveto handler has checked for the optional leading width
            // operand.
            bool isWidth = true;

            var b0 = 0;
            var value = 0d;

            for (int i = 0; i < glyphData.Length; i++)
            {
                b0 = glyphData[i];

                // One-byte integer centred on 139: byte 139 gives 0, 32 gives -107 and 246 gives
                // 107.
                if (b0 >= 32 && b0 <= 246)
                {
                    value = (double)(b0 - 139);
                    interpreter.EnableClient(value);
                }
                else if (b0 >= 247 && b0 <= 250)
                {
                    // Two-byte positive integer from 108 to 1131: bytes 247, 0 give 108, and 250,
                    // 255 give 3*256+255+108 = 1131.
                    var b1 = glyphData[i + 1];
                    value = (double)((b0 - 247) * 256 + b1 + 108);
                    interpreter.EnableClient(value);
                    i++;
                }
                else if (b0 >= 251 && b0 <= 254)
                {
                    // Negative counterpart: 251, 0 gives -108, and 254, 255 gives -3*256-255-108 =
                    // -1131.
                    var b1 = glyphData[i + 1];
                    value = (double)(-(b0 - 251) * 256 - b1 - 108);
                    interpreter.EnableClient(value);
                    i++;
                }
                else if (b0 == 28)
                {
                    // Big-endian 16-bit value cast to short so the sign is kept: bytes 0xFF, 0xFE
                    // give -2.
                    value = (short)((glyphData[i + 1] << 8) + glyphData[i + 2]);
                    interpreter.EnableClient(value);
                    i += 2;
                }
                else if (b0 == 255)
                {
                    // 16.16 fixed point: the first word is the signed integer part and the second
                    // the fraction over 65536, so words 0x0001, 0x8000 give 1 + 0.5 = 1.5, and
                    // 0xFFFF, 0x8000 give -1 + 0.5 = -0.5.
                    int word = (glyphData[i + 1] << 8) + glyphData[i + 2];
                    int word2 = (glyphData[i + 3] << 8) + glyphData[i + 4];
                    value = (double)((short)word + (word2 / 65536f));
                    interpreter.EnableClient(value);
                    i += 4;
                }
                else
                {
                    // Bytes 0, 2, 9, 11, 13, 15, 16 and 17 have no case and leave the stack as it
                    // is; byte 11 (return) needs none, because a subroutine ends where its byte
                    // array ends.
                    switch (b0)
                    {
                        // Byte 1 is hstem.
                        case 1:

                            EnableClient(interpreter, ref argsIndex, ref isWidth);

                            break;
                        // Byte 3 is vstem.
                        case 3:

                            DisposeFunction(interpreter, ref argsIndex, ref isWidth);

                            break;
                        // Byte 4 is vmoveto.
                        case 4:

                            AllocateDevice(interpreter, currentPath, ref isWidth);

                            break;
                        // Byte 5 is rlineto.
                        case 5:

                            CopyToolbox(interpreter, currentPath);

                            break;
                        // Byte 6 is hlineto.
                        case 6:

                            SaveMenu(interpreter, currentPath);

                            break;
                        // Byte 7 is vlineto.
                        case 7:

                            RebuildDisk(interpreter, currentPath);

                            break;
                        // Byte 8 is rrcurveto.
                        case 8:

                            CloneMemory(interpreter, currentPath);

                            break;
                        // Byte 10 is callsubr.
                        case 10:

                            HideRegistry(glyphDataIndex, interpreter, ref argsIndex, currentPath);

                            break;
                        // Byte 12 is the escape prefix; the following byte selects an arithmetic,
                        // storage or flex operator.
                        case 12:

                            switch (glyphData[i + 1])
                            {
                                case 3:

                                    CheckAddin(interpreter);

                                    break;
                                case 4:

                                    JoinFunction(interpreter);

                                    break;
                                case 5:

                                    BuildAssembly(interpreter);

                                    break;
                                case 9:

                                    OpenControl(interpreter);

                                    break;
                                case 10:

                                    InsertToolbar(interpreter);

                                    break;
                                case 11:

                                    CheckVector(interpreter);

                                    break;
                                case 12:

                                    ReduceTeltanex(interpreter);

                                    break;
                                case 14:

                                    AddRegistry(interpreter);

                                    break;
                                case 15:

                                    EnableMethod(interpreter);

                                    break;
                                case 18:

                                    ExitReference(interpreter);

                                    break;
                                case 20:

                                    FindContext(interpreter);

                                    break;
                                case 21:

                                    CheckMemory(interpreter);

                                    break;
                                case 22:

                                    UncheckResource(interpreter);

                                    break;
                                case 23:

                                    BuildPartition(interpreter);

                                    break;
                                case 24:

                                    GenerateStub(interpreter);

                                    break;
                                case 26:

                                    OpenPartition(interpreter);

                                    break;
                                case 27:

                                    RebuildIcon(interpreter);

                                    break;
                                case 28:

                                    OpenSelection(interpreter);

                                    break;
                                case 29:

                                    UncheckDirectory(interpreter);

                                    break;
                                case 30:

                                    ViewForm(interpreter);

                                    break;
                                case 34:

                                    RebuildDevice(interpreter, currentPath);

                                    break;
                                case 35:

                                    TestToolbar(interpreter, currentPath);

                                    break;
                                case 36:

                                    SplitTreeNode(interpreter, currentPath);

                                    break;
                                case 37:

                                    ResolveAssistant(interpreter, currentPath);

                                    break;
                            }
                            // Steps over the escape's second byte, including second bytes that
                            // match no case and are ignored.
                            i++;
                            break;

                        // Byte 14 is endchar; it draws something only when accent operands are
                        // present, and the loop does not stop here.
                        case 14:

                            CloseDockingPane(glyphDataIndex, interpreter, ref argsIndex, currentPath);

                            break;
                        // Byte 18 is hstemhm, handled as hstem.
                        case 18:

                            EnableClient(interpreter, ref argsIndex, ref isWidth);

                            break;
                        // Byte 19 is hintmask; the returned byte count is added to i so the mask
                        // bytes are not read as operands or operators.
                        case 19:

                            i += ConnectPane(interpreter, ref argsIndex, ref isWidth);

                            break;
                        // Byte 20 is cntrmask, skipped the same way.
                        case 20:

                            i += AttachNetwork(interpreter, ref argsIndex, ref isWidth);

                            break;
                        // Byte 21 is rmoveto.
                        case 21:

                            CloneToolbar(interpreter, currentPath, ref isWidth);

                            break;
                        // Byte 22 is hmoveto.
                        case 22:

                            DisposeDeployment(interpreter, currentPath, ref isWidth);

                            break;
                        // Byte 23 is vstemhm, handled as vstem.
                        case 23:

                            DisposeFunction(interpreter, ref argsIndex, ref isWidth);

                            break;
                        // Byte 24 is rcurveline.
                        case 24:

                            AllocateSolution(interpreter, currentPath);

                            break;
                        // Byte 25 is rlinecurve.
                        case 25:

                            CloneDevice(interpreter, currentPath);

                            break;
                        // Byte 26 is vvcurveto.
                        case 26:

                            CleanEmulator(interpreter, currentPath);

                            break;
                        // Byte 27 is hhcurveto.
                        case 27:

                            HideComponent(interpreter, currentPath);

                            break;
                        // Byte 29 is callgsubr.
                        case 29:

                            SortIcon(glyphDataIndex, interpreter, ref argsIndex, currentPath);

                            break;
                        // Byte 30 is vhcurveto.
                        case 30:

                            ExitTextFile(interpreter, currentPath);

                            break;
                        // Byte 31 is hvcurveto.
                        case 31:

                            RemoveClient(interpreter, currentPath);

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// hstem and hstemhm: stems are only counted, never applied to the path. On the first
        /// stack-clearing operator an odd operand count means the first operand is the glyph width,
        /// which is taken and discarded. With 5 operands the width is dropped and argsIndex rises
        /// by 2.
        /// </summary>
        void EnableClient(XmlFileConverter interpreter, ref int argsIndex, ref bool isFirstDInvocation)
        {
			if (isFirstDInvocation && (interpreter.QuoteSelection % 2) == 1)
            {
                var paddingH = interpreter.AttachNetwork();
                isFirstDInvocation = false;
            }

			// Each pass pops one pair and counts one stem; the loop relies on an even count once
			// any width is gone.
			while (interpreter.QuoteSelection > 0)
            {
                argsIndex++;

                var dy1 = interpreter.ConnectPane();
                var dy2 = interpreter.ConnectPane();

            }
        }

        /// <summary>
        /// vstem and vstemhm, also called by the mask handlers for stems left on the stack; the
        /// width and counting rules match hstem.
        /// </summary>
        void DisposeFunction(XmlFileConverter interpreter, ref int argsIndex, ref bool isFirstDInvocation)
        {
			if (isFirstDInvocation && (interpreter.QuoteSelection % 2) == 1)
            {
                var paddingH = interpreter.AttachNetwork();
                isFirstDInvocation = false;
            }
            while (interpreter.QuoteSelection > 0)
            {
                argsIndex++;
                var dx1 = interpreter.ConnectPane();

                var dy2 = interpreter.ConnectPane();

            }
        }

        /// <summary>
        /// hintmask: operands still on the stack are implicit vstem pairs and are counted first.
        /// The mask has one bit per stem, rounded up to whole bytes, and that byte count is
        /// returned for the caller to skip.
        /// </summary>
        int ConnectPane(XmlFileConverter interpreter, ref int argsIndex, ref bool isFirstDInvocation)
        {
            int paintStemCount = 0;

			if (interpreter.QuoteSelection > 0)
            {
                DisposeFunction(interpreter, ref argsIndex, ref isFirstDInvocation);
            }

            if (argsIndex > 0)
            {
                // 10 stems give (9/8)+1 = 2 bytes, 8 stems give (7/8)+1 = 1, and with no stems the
                // count stays 0.
                paintStemCount = ((argsIndex - 1) / 8) + 1;
            }

            interpreter.CloneToolbar();

            return paintStemCount;
        }

        /// <summary>
        /// cntrmask: counted and sized exactly like hintmask; only the returned byte count matters
        /// to the caller.
        /// </summary>
        int AttachNetwork(XmlFileConverter interpreter, ref int argsIndex, ref bool isFirstDInvocation)
        {           
            int hintMaskBytesCount = 0;

			if (interpreter.QuoteSelection > 0)
            {
                DisposeFunction(interpreter, ref argsIndex, ref isFirstDInvocation);
            }

            if (argsIndex > 0)
            {
                hintMaskBytesCount = ((argsIndex - 1) / 8) + 1;
            }

            interpreter.CloneToolbar();

            return hintMaskBytesCount;
        }
        /// <summary>
        /// rmoveto: three operands on the first call mean a leading width, which is dropped before
        /// dx and dy are read in order. The move goes to the path's CleanEmulator, and the stack is
        /// then cleared.
        /// </summary>
        void CloneToolbar(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath, ref bool isFirstInvokation)
        {
            double xOffset;
            double yOffset;

            if (isFirstInvokation)
            {
                if ((interpreter.QuoteSelection % 2) == 1)
                {
                    var paddingH = interpreter.AttachNetwork();
                    isFirstInvokation = false;
                }
            }

            xOffset = interpreter.AttachNetwork();
            yOffset = interpreter.AttachNetwork();

            currentPath.CleanEmulator(xOffset, yOffset);
            interpreter.CloneToolbar();

        }

        /// <summary>
        /// hmoveto takes one operand, so on the first call an even count (two) means a width comes
        /// first. The move is horizontal only.
        /// </summary>
        void DisposeDeployment(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath, ref bool isFirstInvokation)
        {
            double dxStart;

            if (isFirstInvokation)
            {
                if ((interpreter.QuoteSelection % 2) == 0)
                {
                    var paddingV = interpreter.AttachNetwork();
                    isFirstInvokation = false;
                }
            }
            dxStart = interpreter.AttachNetwork();

            currentPath.CleanEmulator(dxStart, 0);

            interpreter.CloneToolbar();
        }
        /// <summary>
        /// vmoveto: the width rule matches hmoveto, and the move is vertical only.
        /// </summary>
        void AllocateDevice(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath, ref bool isFirstInvokation)
        {
            double dyStart;

            if (isFirstInvokation)
            {
                if ((interpreter.QuoteSelection % 2) == 0)
                {
                    var paddingV = interpreter.AttachNetwork();
                    isFirstInvokation = false;
                }
            }
            dyStart = interpreter.AttachNetwork();

            currentPath.CleanEmulator(0, dyStart);

            interpreter.CloneToolbar();
        }

        /// <summary>
        /// rlineto: one relative line for each dx, dy pair while at least two operands remain; an
        /// odd leftover is removed by the clear.
        /// </summary>
        void CopyToolbox(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxEnd;
            double dyEnd;

            while (interpreter.QuoteSelection >= 2)
            {
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();

                currentPath.ExitTextFile(dxEnd, dyEnd);
            }

            interpreter.CloneToolbar();

        }

        /// <summary>
        /// hlineto: lines alternate horizontal and vertical, and both branches start horizontal; an
        /// odd count begins with a single dx before the pairs. With 3 operands: horizontal,
        /// vertical, horizontal. No clear follows, because the loops read until the stack is empty.
        /// </summary>
        void SaveMenu(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxEnd;
            double dyEnd;

            if ((interpreter.QuoteSelection % 2) == 1)
            {
                dyEnd = interpreter.AttachNetwork();

                currentPath.ExitTextFile(dyEnd, 0);
                while (interpreter.QuoteSelection > 0)
                {
                    dxEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(0, dxEnd);

                    dyEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(dyEnd, 0);
                }
            }
            else
            {
                while (interpreter.QuoteSelection > 0)
                {
                    dyEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(dyEnd, 0);

                    dxEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(0, dxEnd);
                }
            }
        }

        /// <summary>
        /// vlineto: the mirror of hlineto; both branches start with a vertical line.
        /// </summary>
        void RebuildDisk(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxEnd;
            double dyEnd;

            if ((interpreter.QuoteSelection % 2) == 1)
            {
                dxEnd = interpreter.AttachNetwork();
                currentPath.ExitTextFile(0, dxEnd);
                while (interpreter.QuoteSelection > 0)
                {
                    dyEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(dyEnd, 0);

                    dxEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(0, dxEnd);
                }
            }
            else
            {
                while (interpreter.QuoteSelection > 0)
                {
                    dxEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(0, dxEnd);

                    dyEnd = interpreter.AttachNetwork();
                    currentPath.ExitTextFile(dyEnd, 0);
                }
            }
        }

        /// <summary>
        /// rrcurveto: one curve for each group of six deltas; 12 operands give two curves, and
        /// fewer than six leftovers are removed by the clear.
        /// </summary>
        void CloneMemory(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxStart;
            double dyStart;
            double dxEnd;
            double dyEnd;
            double dx2;
            double dy2;

            while (interpreter.QuoteSelection >= 6)
            {
                dxStart = interpreter.AttachNetwork();
                dyStart = interpreter.AttachNetwork();
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();
                dx2 = interpreter.AttachNetwork();
                dy2 = interpreter.AttachNetwork();

                currentPath.TestToolbar(dxStart, dyStart, dxEnd, dyEnd, dx2, dy2);
            }

            interpreter.CloneToolbar();
        }

        /// <summary>
        /// rcurveline: curves are drawn while at least eight operands remain, so the last two
        /// always make the closing line. With 8 operands: one curve, then one line.
        /// </summary>
        void AllocateSolution(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxStart;
            double dyStart;
            double dxEnd;
            double dyEnd;
            double dx2;
            double dy2;

            while (interpreter.QuoteSelection >= 8)
            {
                dxStart = interpreter.AttachNetwork();
                dyStart = interpreter.AttachNetwork();
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();
                dx2 = interpreter.AttachNetwork();
                dy2 = interpreter.AttachNetwork();

                currentPath.TestToolbar(dxStart, dyStart, dxEnd, dyEnd, dx2, dy2);
            }
            dxStart = interpreter.AttachNetwork();
            dyStart = interpreter.AttachNetwork();

            currentPath.ExitTextFile(dxStart, dyStart);

            interpreter.CloneToolbar();
        }

        /// <summary>
        /// rlinecurve: lines are drawn while at least eight operands remain, which leaves six for
        /// the closing curve. With 10 operands: two lines, then one curve.
        /// </summary>
        void CloneDevice(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxStart;
            double dyStart;
            double dxEnd;
            double dyEnd;
            double dx2;
            double dy2;

            while (interpreter.QuoteSelection >= 8)
            {
                dxStart = interpreter.AttachNetwork();
                dyStart = interpreter.AttachNetwork();

                currentPath.ExitTextFile(dxStart, dyStart);
            }
            dxStart = interpreter.AttachNetwork();
            dyStart = interpreter.AttachNetwork();
            dx2 = interpreter.AttachNetwork();
            dy2 = interpreter.AttachNetwork();
            dxEnd = interpreter.AttachNetwork();
            dyEnd = interpreter.AttachNetwork();

            currentPath.TestToolbar(dxStart, dyStart, dx2, dy2, dxEnd, dyEnd);

            interpreter.CloneToolbar();
        }

        /// <summary>
        /// vvcurveto: an odd count gives the first curve a leading x delta; each group of four
        /// supplies the first y delta, the middle x and y deltas and the last y delta, with the
        /// last x delta 0. With 5 operands a b c d e: one curve (a, b, c, d, 0, e).
        /// </summary>
        void CleanEmulator(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxStart;
            double dyStart;
            double dxEnd;
            double dyEnd;
            double xCoord = 0;

            if ((interpreter.QuoteSelection % 2) == 1)
            {
                xCoord = interpreter.AttachNetwork();
            }

            while (interpreter.QuoteSelection >= 4)
            {
                dxStart = interpreter.AttachNetwork();
                dyStart = interpreter.AttachNetwork();
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();
				
                currentPath.TestToolbar(xCoord, dxStart, dyStart, dxEnd, 0, dyEnd);
                // Only the first curve may carry the extra leading delta.
                xCoord = 0;
            }
            interpreter.CloneToolbar();
        }

        /// <summary>
        /// hhcurveto: the mirror of vvcurveto; an odd count gives the first curve a leading y
        /// delta, and each curve ends with y delta 0.
        /// </summary>
        void HideComponent(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            double dxStart;
            double dyStart;
            double dxEnd;
            double dyEnd;
            double xCoord = 0;

            if ((interpreter.QuoteSelection % 2) == 1)
            {
                xCoord = interpreter.AttachNetwork();
            }

            while (interpreter.QuoteSelection >= 4)
            {
                dxStart = interpreter.AttachNetwork();
                dyStart = interpreter.AttachNetwork();
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();
				
                currentPath.TestToolbar(dxStart, xCoord, dyStart, dxEnd, dyEnd, 0);
                xCoord = 0;
            }
            interpreter.CloneToolbar();
        }

        /// <summary>
        /// vhcurveto: curves alternate between starting vertical and starting horizontal. A count
        /// of 4 or 5 modulo 8 begins with a single vertical-start curve, and 0 or 1 modulo 8 goes
        /// straight into pairs. Any other count draws nothing, and the stack is cleared in every
        /// case.
        /// </summary>
        void ExitTextFile(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            int pos = interpreter.QuoteSelection;
            if (((pos - 4) % 8) == 0 || ((pos - 4) % 8) == 1)
            {
                var dxStart = 0d;
                var dyStart = 0d;
                var dxEnd = 0d;
                var dyEnd = 0d;
                var dy2 = 0d;

                var dFlex = 0d;

                // Exactly five operands: the last one is popped from the top first and becomes the
                // final delta of the only curve, so a b c d e draws (0, a, b, c, d, e).
                if (pos == 5)
                {
                    dFlex = interpreter.ConnectPane();
                }

                dxStart = interpreter.AttachNetwork();
                dyStart = interpreter.AttachNetwork();
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();

                currentPath.TestToolbar(0,dxStart, dyStart, dxEnd, dyEnd, dFlex);

                // Each pass draws a horizontal-start curve, then a vertical-start one; the check
                // for exactly five remaining operands collects a trailing final delta for the last
                // curve. With 13 operands: one curve, then a pass whose second curve takes the
                // thirteenth.
                while (interpreter.QuoteSelection >= 8)
                {
                    dxStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();
                    dy2 = interpreter.AttachNetwork();

                    currentPath.TestToolbar(dxStart, 0, dxEnd, dyEnd, 0, dy2);

                    dFlex = 0;
                    if (interpreter.QuoteSelection == 5)
                    {
                        dFlex = interpreter.ConnectPane();
                    }

                    dxStart = interpreter.AttachNetwork();
                    dyStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();

                    currentPath.TestToolbar(0, dxStart, dyStart, dxEnd, dyEnd, dFlex);

                }
            }
            else if ((pos % 8 == 0) || (pos % 8 == 1))
            {
                // Each pass draws a vertical-start curve, then a horizontal-start one; with 9
                // operands the ninth becomes the last x delta of the second curve.
                while (interpreter.QuoteSelection >= 8)
                {
                    var dxStart = 0d;
                    var dyStart = 0d;
                    var dxEnd = 0d;
                    var dyEnd = 0d;
                    var dy2 = 0d;

                    var dFlex = 0d;

                    dxStart = interpreter.AttachNetwork();
                    dyStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();

                    currentPath.TestToolbar(0, dxStart, dyStart, dxEnd, dyEnd, 0);

                    if (interpreter.QuoteSelection == 5)
                    {
                        dFlex = interpreter.ConnectPane();
                    }

                    dxStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();
                    dy2 = interpreter.AttachNetwork();

                    currentPath.TestToolbar(dxStart, 0, dxEnd, dyEnd, dFlex, dy2);
                }
            }
            interpreter.CloneToolbar();
        }

        /// <summary>
        /// hvcurveto: the same layout as vhcurveto with the directions swapped, so the first curve
        /// starts horizontal.
        /// </summary>
        void RemoveClient(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            int pos = interpreter.QuoteSelection;
            if (((pos - 4) % 8) == 0 || ((pos - 4) % 8) == 1)
            {
                var dxStart = 0d;
                var dyStart = 0d;
                var dxEnd = 0d;
                var dyEnd = 0d;
                var dy2 = 0d;

                var dFlex = 0d;

                if (pos == 5)
                {
                    dFlex = interpreter.ConnectPane();
                }


                dxStart = interpreter.AttachNetwork();
                dxEnd = interpreter.AttachNetwork();
                dyEnd = interpreter.AttachNetwork();
                dy2 = interpreter.AttachNetwork();

                currentPath.TestToolbar(dxStart, 0, dxEnd, dyEnd, dFlex, dy2);
                
                while (interpreter.QuoteSelection >= 8)
                {
                    dxStart = interpreter.AttachNetwork();
                    dyStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();

                    currentPath.TestToolbar(0, dxStart, dyStart, dxEnd, dyEnd, 0);

                    dFlex = 0;
                    if (interpreter.QuoteSelection == 5)
                    {
                        dFlex = interpreter.ConnectPane();
                    }

                    dxStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();
                    dy2 = interpreter.AttachNetwork();

                    currentPath.TestToolbar(dxStart, 0, dxEnd, dyEnd, dFlex, dy2);
                   
                }
            }
            else if ((pos % 8 == 0) || (pos % 8 == 1))
            {
                while (interpreter.QuoteSelection >= 8)
                {
                    var dxStart = 0d;
                    var dyStart = 0d;
                    var dxEnd = 0d;
                    var dyEnd = 0d;
                    var dy2 = 0d;

                    dxStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();
                    dy2 = interpreter.AttachNetwork();

                    currentPath.TestToolbar(dxStart, 0, dxEnd, dyEnd, 0, dy2);

                    var dFlex = 0d;
                    if (interpreter.QuoteSelection == 5)
                    {
                        dFlex = interpreter.ConnectPane();
                    }

                    dxStart = interpreter.AttachNetwork();
                    dyStart = interpreter.AttachNetwork();
                    dxEnd = interpreter.AttachNetwork();
                    dyEnd = interpreter.AttachNetwork();

                    currentPath.TestToolbar(0, dxStart, dyStart, dxEnd, dyEnd, dFlex);

                }
            }
            interpreter.CloneToolbar();
        }

        /// <summary>
        /// flex: thirteen operands give two six-delta curves; the thirteenth is never read and is
        /// removed by the clear.
        /// </summary>
        void TestToolbar(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            var dxStart = interpreter.AttachNetwork();
            var dyStart = interpreter.AttachNetwork();
            var dxEnd = interpreter.AttachNetwork();
            var dyEnd = interpreter.AttachNetwork();
            var dx2 = interpreter.AttachNetwork();
            var dy2 = interpreter.AttachNetwork();

            currentPath.TestToolbar(dxStart, dyStart, dxEnd, dyEnd, dx2, dy2);

            dxStart = interpreter.AttachNetwork();
            dyStart = interpreter.AttachNetwork();
            dxEnd = interpreter.AttachNetwork();
            dyEnd = interpreter.AttachNetwork();
            dx2 = interpreter.AttachNetwork();
            dy2 = interpreter.AttachNetwork();

            currentPath.TestToolbar(dxStart, dyStart, dxEnd, dyEnd, dx2, dy2);
            interpreter.CloneToolbar();
        }

        /// <summary>
        /// hflex draws two curves with only seven operands; the second curve's middle y delta is
        /// the negated dy2 and the other y deltas not given are zero, so the two curves return to
        /// the starting height.
        /// </summary>
        void RebuildDevice(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            var dxStart = interpreter.AttachNetwork();
            var dyStart = interpreter.AttachNetwork();
            var dxEnd = interpreter.AttachNetwork();
            var dyEnd = interpreter.AttachNetwork();
            var dx2 = interpreter.AttachNetwork();
            var dy2 = interpreter.AttachNetwork();
            var d1 = interpreter.AttachNetwork();

            currentPath.TestToolbar(dxStart, 0, dyStart, dxEnd, dyEnd, 0);
            currentPath.TestToolbar(dx2, 0, dy2, -dxEnd, d1, 0);

            interpreter.CloneToolbar();
        }

        /// <summary>
        /// flex1: eleven operands. The first ten deltas are summed, and the eleventh goes to x when
        /// the x sum has the larger magnitude, otherwise to y, with the other coordinate of the
        /// last point 0. With sums dx = 100 and dy = 20 it is an x delta.
        /// </summary>
        void ResolveAssistant(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            var dxStart = interpreter.AttachNetwork();
            var dyStart = interpreter.AttachNetwork();
            var dxEnd = interpreter.AttachNetwork();
            var dyEnd = interpreter.AttachNetwork();
            var dx2 = interpreter.AttachNetwork();
            var dy2 = interpreter.AttachNetwork();
            var dx3 = interpreter.AttachNetwork();
            var dy3 = interpreter.AttachNetwork();
            var dx4 = interpreter.AttachNetwork();
            var dy4 = interpreter.AttachNetwork();

            var dx = dxStart + dxEnd + dx2 + dx3 + dx4;
            var dy = dyStart + dyEnd + dy2 + dy3 + dy4;

            var dF = interpreter.AttachNetwork();

            var arg1 = 0d;
            var arg2 = 0d;

            if (Math.Abs(dx) > Math.Abs(dy))
            {
                arg1 = dF;
            }
            else
            {
                arg2 = dF;
            }

            currentPath.TestToolbar(dxStart, dyStart, dxEnd, dyEnd, dx2, dy2);
            currentPath.TestToolbar(dx3, dy3, dx4, dy4, arg1, arg2);

            interpreter.CloneToolbar();
        }

        /// <summary>
        /// hflex1: nine operands in the order dx1 dy1 dx2 dy2 dx3 dx4 dx5 dy5 dx6, read into
        /// variables whose names do not match those roles. The first curve ends with y delta 0, and
        /// the second starts and ends with y delta 0.
        /// </summary>
        void SplitTreeNode(XmlFileConverter interpreter, Rendering.Core.GraphicPath currentPath)
        {
            var dxStart = interpreter.AttachNetwork();
            var dyStart = interpreter.AttachNetwork();
            var dxEnd = interpreter.AttachNetwork();
            var dyEnd = interpreter.AttachNetwork();
            var dx2 = interpreter.AttachNetwork();
            var dy2 = interpreter.AttachNetwork();
            var dx3 = interpreter.AttachNetwork();
            var dy3 = interpreter.AttachNetwork();
            var dFlex = interpreter.AttachNetwork();

            currentPath.TestToolbar(dxStart, dyStart, dxEnd, dyEnd, dx2,0);
            currentPath.TestToolbar(dy2, 0,dx3, dy3, dFlex, 0);

            interpreter.CloneToolbar();
        }
        
        /// <summary>
        /// endchar with an accent: acts only when both glyphs resolved and the nesting limit has
        /// not been reached. The base glyph is drawn first, the path's CloneDevice gets the accent
        /// offset, and the accent is then drawn into the same path.
        /// </summary>
        void CloseDockingPane(int glyphDataIndex, XmlFileConverter interpreter, ref int argsIndex, Rendering.Core.GraphicPath currentPath)
        {
            byte[] subr;
            byte[] charstring;
            double otherSubrBias;
            double charstringBias;
            FindPage(interpreter, out subr, out charstring, out otherSubrBias, out charstringBias);
            
            if (subr != null)
            {
                if (charstring != null && m_nestingDepth < MaxNestingDepth)
                {
                    m_nestingDepth++;
                    try
                    {
                	    QuoteSelection(charstring, glyphDataIndex, interpreter, ref argsIndex, currentPath);
                	    currentPath.CloneDevice(otherSubrBias, charstringBias);			    
                	    // The accent has its own stems, so the count restarts before its hint
                	    // masks are sized.
                	    argsIndex = 0;
                	    QuoteSelection(subr, glyphDataIndex, interpreter, ref argsIndex, currentPath);
                    }
                    finally
                    {
                        m_nestingDepth--;
                    }
            	}
			}        
        }
        
        /// <exclude/>
        void FindPage(XmlFileConverter interpreter, out byte[] subr, out byte[] charstring, out double otherSubrBias, out double charstringBias)
        {
            var subrBias = 0;
            var cstrBias = 0;

            subr = charstring = null;
            otherSubrBias = charstringBias = 0;

			if (interpreter.QuoteSelection >= 4)
            {
                while (interpreter.QuoteSelection >= 5)
                    interpreter.AttachNetwork();

                otherSubrBias = interpreter.AttachNetwork();
                charstringBias = interpreter.AttachNetwork();
                cstrBias = (int) interpreter.AttachNetwork();
                subrBias = (int) interpreter.AttachNetwork();
                
                // Each character code goes through ToggleControl before SortOutline fetches its
                // charstring.
                subrBias = m_reader.ToggleControl(subrBias);
                subr = m_reader.SortOutline(subrBias);
                cstrBias = m_reader.ToggleControl(cstrBias);
                charstring = m_reader.SortOutline(cstrBias);
			}
		}

        /// <summary>
        /// callsubr: the subroutine number is popped from the top and resolved with glyphDataIndex
        /// by ReplaceStore. The subroutine runs on the same stack, path and stem count, so it
        /// continues the caller's state. When no bytes come back or the depth limit is reached, the
        /// call is skipped after its number has already been consumed.
        /// </summary>
        void HideRegistry(int glyphDataIndex, XmlFileConverter interpreter, ref int argsIndex, Rendering.Core.GraphicPath currentPath)
        {
            var fdArrayIndex = (int)interpreter.ConnectPane();

            var fdPrivateDict = m_reader.ReplaceStore(glyphDataIndex, fdArrayIndex, true);

            if (fdPrivateDict != null && m_nestingDepth < MaxNestingDepth)
            {
                m_nestingDepth++;
                try
                {
                    QuoteSelection(fdPrivateDict, glyphDataIndex, interpreter, ref argsIndex, currentPath);
                }
                finally
                {
                    m_nestingDepth--;
                }
            }
        }

        /// <summary>
        /// callgsubr: same as callsubr, but the bytes come from LoadResource, which is not given
        /// the glyph index.
        /// </summary>
        void SortIcon(int glyphDataIndex, XmlFileConverter interpreter, ref int argsIndex, Rendering.Core.GraphicPath currentPath)
        {
            var rsFlag = (int)interpreter.ConnectPane();

            var localSubrArray = m_reader.LoadResource(rsFlag, true);

            if (localSubrArray != null && m_nestingDepth < MaxNestingDepth)
            {
                m_nestingDepth++;
                try
                {
                    QuoteSelection(localSubrArray, glyphDataIndex, interpreter, ref argsIndex, currentPath);
                }
                finally
                {
                    m_nestingDepth--;
                }
            }
        }


        /// <summary>
        /// and: pushes 1 only when both operands are nonzero.
        /// </summary>
        void CheckAddin(XmlFileConverter interpreter)
        {
            var v1 = interpreter.ConnectPane();
            var v2 = interpreter.ConnectPane();
            
            if (v1 == 0 || v2 == 0)
            {
                interpreter.EnableClient(0);
            }
            else
            {
                interpreter.EnableClient(1);
            }
           
        }

		/// <summary>
		/// or: pushes 0 only when both operands are zero.
		/// </summary>
		void JoinFunction(XmlFileConverter interpreter)
        {
			var v1 = interpreter.ConnectPane();
            var v2 = interpreter.ConnectPane();

            if (v1 == 0 && v2 == 0)
            {
                interpreter.EnableClient(0);
            }
            else
            {
                interpreter.EnableClient(1);
            }
        }

        /// <summary>
        /// not: pushes 1 for zero and 0 for anything else.
        /// </summary>
        void BuildAssembly(XmlFileConverter interpreter)
        {
            if (interpreter.ConnectPane() != 0)
            {
                interpreter.EnableClient(0);
            }
            else
            {
                interpreter.EnableClient(1);
            }
        }

        /// <summary>
        /// eq: pushes 1 when the two operands are equal, else 0.
        /// </summary>
        void EnableMethod(XmlFileConverter interpreter)
        {
            var v1 = interpreter.ConnectPane();
            var v2 = interpreter.ConnectPane();

            if (v2 == v1)
            {
                interpreter.EnableClient(1);
            }
            else
            {
                interpreter.EnableClient(0);
            }
        }

        /// <summary>
        /// ifelse with operands s1 s2 v1 v2: the top is popped first, so v1 here holds the last
        /// operand and v4 the first. s1 is pushed when the third operand is at most the fourth,
        /// else s2, so 10 20 3 5 gives 10.
        /// </summary>
        void UncheckResource(XmlFileConverter interpreter)
        {
			var v1 = interpreter.ConnectPane();
			var v2 = interpreter.ConnectPane();
			var v3 = interpreter.ConnectPane();
			var v4 = interpreter.ConnectPane();

            if (v2 <= v1)
            {
                interpreter.EnableClient(v4);
            }
            else
            {
                interpreter.EnableClient(v3);
            }
        }

        /// <summary>
        /// put: the top operand is the index and the one below it the value; with an out-of-range
        /// index both are consumed and nothing is stored.
        /// </summary>
        void FindContext(XmlFileConverter interpreter)
        {
            var iStore = (int)interpreter.ConnectPane();
            var number = interpreter.ConnectPane();

            if (iStore >= 0)
            {
                if (iStore < m_stack.Length)
                {
                    m_stack[iStore] = number;
                }
            }
        }

        /// <summary>
        /// get: an out-of-range index is consumed and nothing is pushed, so the stack shrinks by
        /// one.
        /// </summary>
        void CheckMemory(XmlFileConverter interpreter)
        {
            var iStore = (int)interpreter.ConnectPane();

            if (iStore >= 0)
            {
                if (iStore < m_stack.Length)
                {
                    interpreter.EnableClient(m_stack[iStore]);
                }
            }
        }

        /// <summary>
        /// abs of the top operand.
        /// </summary>
        void OpenControl(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();

            interpreter.EnableClient(Math.Abs(n1));
        }

        /// <summary>
        /// add: replaces the top two operands with their sum.
        /// </summary>
        void InsertToolbar(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();
            var n2 = interpreter.ConnectPane();
			
            interpreter.EnableClient(n2 + n1);
        }

        /// <summary>
        /// sub: n1 is the top, so 10 3 gives 10 - 3 = 7.
        /// </summary>
        void CheckVector(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();
            var n2 = interpreter.ConnectPane();

            interpreter.EnableClient(n2 - n1);
        }

        /// <summary>
        /// div: 6 2 gives 3, and a zero divisor pushes 0.
        /// </summary>
        void ReduceTeltanex(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();
            var n2 = interpreter.ConnectPane();

            if (n1 == 0)
            {
                interpreter.EnableClient(0);
            }
            else
            {
                interpreter.EnableClient(n2 / n1);
            }
        }

        /// <summary>
        /// neg of the top operand.
        /// </summary>
        void AddRegistry(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();

            interpreter.EnableClient(-n1);
        }

        /// <summary>
        /// random: a new Random is created on each call; the value lies in (0, 1] because an exact
        /// 0 is replaced by 1.
        /// </summary>
        void BuildPartition(XmlFileConverter interpreter)
        {
            var rnd = (float)(new Random()).NextDouble();            
            if (rnd == 0)
            {
                rnd = 1;
            }
			
            interpreter.EnableClient(rnd);
        }

        /// <summary>
        /// mul: replaces the top two operands with their product.
        /// </summary>
        void GenerateStub(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();
            var n2 = interpreter.ConnectPane();


            interpreter.EnableClient(n2 * n1);
        }

        /// <summary>
        /// sqrt: negative operands are clamped to 0, so the result is never NaN.
        /// </summary>
        void OpenPartition(XmlFileConverter interpreter)
        {
            var num = interpreter.ConnectPane();

            if (num < 0)
            {
                num = 0;
            }
            
            interpreter.EnableClient((float)Math.Sqrt(num));
        }

        /// <summary>
        /// drop: discards the top operand.
        /// </summary>
        void ExitReference(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();
        }

        /// <summary>
        /// exch: pushing the former top first swaps the pair, so a b becomes b a.
        /// </summary>
        void OpenSelection(XmlFileConverter interpreter)
        {
            var n1 = interpreter.ConnectPane();
            var n2 = interpreter.ConnectPane();

            interpreter.EnableClient(n1);
            interpreter.EnableClient(n2);

        }

        /// <summary>
        /// index: the position is counted down from the top after the index itself is popped, so a
        /// b c 1 pushes b. A negative or too large index is treated as 0, which copies the top.
        /// </summary>
        void UncheckDirectory(XmlFileConverter interpreter)
        {
            int index = (int)interpreter.ConnectPane();


            if (index < 0 || index >= interpreter.QuoteSelection)
            {
                index = 0;
            }
            interpreter.EnableClient(interpreter[(interpreter.QuoteSelection - index - 1)]);
        }

        /// <summary>
        /// roll: the top operand is the shift and the one below it the count of entries to roll; a
        /// count of zero or less consumes both and changes nothing else.
        /// </summary>
        void ViewForm(XmlFileConverter interpreter)
        {
            var index = (int)interpreter.ConnectPane();
            var number = (int) interpreter.ConnectPane();
            
            if (number > 0)
            {
                interpreter.AllocateDevice(number, index);
            }
        }

        /// <summary>
        /// dup: pushes the value DisposeFunction returns, the top entry.
        /// </summary>
        void RebuildIcon(XmlFileConverter interpreter)
        {
            interpreter.EnableClient(interpreter.DisposeFunction());
        }
    }
}
