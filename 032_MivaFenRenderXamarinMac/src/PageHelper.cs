/*
 * Interprets Type 2 (CFF) charstrings into glyph outlines. RenderGlyphData maps the glyph index,
 * fetches its charstring bytes from the ActivityAttribute store, runs SaveCurrentGlyphData over
 * them, and adds the resulting GraphicPath to a GlyphDefinition under the font matrix.
 * SaveCurrentGlyphData decodes operands onto a ResourceType stack and sends each operator to a
 * Save* handler, which reads arguments from that stack and appends moves, lines or curves to the
 * shared path. A stem count passed by ref through every call sizes the hintmask and cntrmask
 * bytes. The subrNesting counter is shared by callsubr, callgsubr and the accented-glyph form of
 * endchar, and caps their recursion depth.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PageHelper
    {
        byte[] glyphData;
        ActivityAttribute objectHandler;
        /// <summary>
        /// Scratch storage for the put and get operators. It is a field, so values stored while
        /// drawing one glyph are still there when the next glyph is rendered by the same instance.
        /// </summary>
        double[] transientStack;
        /// <summary>
        /// Depth limit for nested charstring calls. A call made when subrNesting has reached this
        /// value is skipped without error, so a self-referencing subroutine stops after ten levels
        /// instead of overflowing the call stack.
        /// </summary>
        const int MaxSubrNesting = 10;
        int subrNesting;

        /// <summary>
        /// Keeps the store used to look up charstrings, subroutines, glyph mappings and font
        /// matrices, and allocates 64 slots for put/get.
        /// </summary>
        internal PageHelper(ActivityAttribute objectStore)
        {
            objectHandler = objectStore;
            glyphData = new byte[32];

            transientStack = new double[64];
        }

        /// <summary>
        /// Returns an empty GlyphDefinition when the index cannot be resolved or has no charstring.
        /// Otherwise the definition holds one path in font-matrix space. A parse exception is
        /// swallowed, and the glyph then comes back without that path.
        /// </summary>
        internal GlyphDefinition RenderGlyphData(int glyphIndex)
        {
            GlyphDefinition glyphData = new GlyphDefinition();
            // When both lookup members are set, a nonzero index is first mapped through
            // SaveTextFile, and a mapped result of 0 gives an empty glyph. In the other case the
            // raw index must be below NavigateForm. Index 0 skips the mapping and is used as it
            // stands.
            if ((objectHandler.DeployStore.variableToken != UInt16.MaxValue) && (objectHandler.UncheckDialog.optionsSet != null))
            {
                if (glyphIndex != 0)
                {
                    glyphIndex = objectHandler.UncheckDialog.SaveTextFile((ushort)glyphIndex);
                    if (glyphIndex == 0)
                    {
                        return glyphData;
                    }
                }
            }
            else if (glyphIndex >= objectHandler.NavigateForm)
            {
                return glyphData;
            }

            // Charstring bytes for the glyph. A null result leaves the glyph empty.
            byte[] buffer = objectHandler.BatchBuildDockingPane(glyphIndex);

            if (buffer != null)
            {
                // This value is passed unchanged into every recursive interpreter call and on to
                // TestPlugin when local subroutines are fetched.
                int defaultState = objectHandler.Clean(glyphIndex);

                // Running stem count for this glyph. It starts at 0 and is shared by reference
                // through all nested subroutine calls.
                int offset = 0;
                // The path is seeded with one item of command 1 and a two-element point array
                // before any charstring operator runs.
                GraphicPathItem conditions = new GraphicPathItem();
                conditions.ItemCommand = 1;
                conditions.Points = new double[2];
                GraphicPath path = new GraphicPath(conditions);
                ResourceType context = new ResourceType();
                try
                {
                    SaveCurrentGlyphData(buffer, defaultState, context, ref offset, path);
                    // The store's matrix is the default. The first ConnectBitmap entry's matrix
                    // overrides or extends it only when that entry and its matrix are both
                    // non-null.
                    MivaFen.Graphics.PdfMatrix secondMatrix = objectHandler.DeployStore.nextVersion;
                    if ((objectHandler.ConnectBitmap != null) && (objectHandler.ConnectBitmap.Count > 0))
                    {
                        WindowInfo fontFile = objectHandler.ConnectBitmap[0];
                        if (fontFile != null && fontFile.nextVersion != null)
                        {
                            // With keywordsDisposed set, the entry's matrix is multiplied onto a
                            // new matrix constructed from the store's one. Without it, the entry's
                            // matrix is used alone.
                            if (objectHandler.DeployStore.keywordsDisposed == true)
                            {
                                secondMatrix = new MivaFen.Graphics.PdfMatrix(secondMatrix);
                                secondMatrix.Multiply(fontFile.nextVersion);
                            }
                            else
                            {
                                secondMatrix = fontFile.nextVersion;
                            }
                        }
                    }


                    // JoinSymbol receives a freshly constructed matrix rather than secondMatrix
                    // itself.
                    MivaFen.Graphics.PdfMatrix firstMatrix = new MivaFen.Graphics.PdfMatrix(secondMatrix);
                    path.JoinSymbol(firstMatrix);
                    // The path is added only after parsing and transformation both finish. An
                    // exception before this line leaves FindView without it.
                    glyphData.FindView.Add(path);
                }
                catch
                {

                }

            }


            return glyphData;
        }


        /// <summary>
        /// Walks one charstring buffer byte by byte. This method is re-entered for subroutines and
        /// accent components with the same stack, path and stem count, so stack contents carry
        /// across calls. The flag starts true on each entry and marks that the optional leading
        /// width argument may still be present.
        /// </summary>
        void SaveCurrentGlyphData(byte[] indirectBuffer, int appearance, ResourceType resolver, ref int state, GraphicPath vector)
        {
            // Set to false by the first stem or moveto handler that finds and discards a width
            // argument. Because it is local, each nested call starts with it true again.
            bool flag = true;
            int header = 0;
            double value = 0;
            // Multi-byte operands and operators advance index past their extra bytes inside the
            // loop body. The for statement then adds one more to move onto the next byte.
            for (int index = 0; index < indirectBuffer.Length; index += 1)
            {
                header = indirectBuffer[index];
                // One-byte operands cover -107 to 107. For example, byte 139 pushes 0 and byte 32
                // pushes -107.
                if (header >= 32 && header <= 246)
                {
                    value = header - 139;
                    resolver.RebuildStream(value);
                    continue;
                }
                else if (header >= 247 && header <= 250)
                {
                    int bottom = indirectBuffer[index + 1];
                    // Positive two-byte operand covering 108 to 1131. For example, 247,0 gives 108
                    // and 250,255 gives 3*256+255+108 = 1131.
                    value = ((header - 247) * 256 + bottom + 108);
                    resolver.RebuildStream(value);
                    index += 1;
                    continue;
                }
                else if (header >= 251 && header <= 254)
                {
                    int bottom = indirectBuffer[index + 1];
                    // Negative mirror of the previous range. For example, 251,0 gives -108 and
                    // 254,255 gives -1131.
                    value = -(header - 251) * 256 - bottom - 108;
                    resolver.RebuildStream(value);
                    index += 1;
                    continue;
                }
                // From here on, header values are below 32, or 255. Reads of the following bytes
                // are not bounds-checked, so a truncated buffer throws and RenderGlyphData's catch
                // handles it.
                switch (header)
                {
                    case 2://reserved
                    case 9://reserved
                    case 11://return
                    case 13://reserved
                    case 15://reserved
                    case 16://reserved
                    case 17://reserved
                    // Reserved codes, return and any unlisted byte are consumed without effect.
                    default:
                        break;

                    case 255:
                        {
                            // Four-byte 16.16 fixed-point operand. The high word is signed and the
                            // low word is an unsigned fraction. For example, bytes
                            // 0x00,0x01,0x80,0x00 give 1 + 32768/65536 = 1.5, and
                            // 0xFF,0xFF,0x80,0x00 give -1 + 0.5 = -0.5.
                            short shortPart = (short)((indirectBuffer[index + 1] << 8) + indirectBuffer[index + 2]);
                            int fractionPart = (indirectBuffer[index + 3] << 8) + indirectBuffer[index + 4];
                            value = shortPart * 1.0 + fractionPart / 65536f;
                            resolver.RebuildStream(value);

                            index += 4;
                        }
                        break;


                    case 28: //2-byte shortint
                        {
                            // Signed 16-bit operand. For example, 0x80,0x00 gives -32768 and
                            // 0x01,0x00 gives 256.
                            value = (short)((indirectBuffer[index + 1] << 8) + indirectBuffer[index + 2]);
                            resolver.RebuildStream(value);
                            index += 2;
                        }
                        break;
                    ////******************CHARSTRING COMMANDS**************************//  
                    case 1: //hstem
                        {
                            // Stem operators add to the running stem count, which later sets the
                            // mask length for hintmask and cntrmask.
                            SaveHorizontalStems(resolver, ref state, ref flag);
                            break;
                        }

                    case 3: //vstem
                        {
                            SaveVerticalStems(resolver, ref state, ref flag);
                            break;
                        }

                    case 4: //vmoveto
                        {
                            SaveVmoveto(resolver, vector, ref flag);
                        }
                        break;

                    case 5: //rlineto
                        {
                            SaveRlineto(resolver, vector);
                        }
                        break;
                    case 6: //hlineto
                        {
                            SaveHlineto(resolver, vector);
                        }
                        break;
                    case 7: //vlineto
                        {
                            SaveVlineto(resolver, vector);
                        }
                        break;
                    case 8: //rrcurveto
                        {
                            SaveRrcurveto(resolver, vector);
                        }
                        break;
                    case 10: //callsubr
                        {
                            // The subroutine index is popped inside the handler, and the
                            // subroutine's bytes are run against the same stack and path.
                            SaveCallSubr(appearance, resolver, ref state, vector);
                        }
                        break;

                    case 12: //escape
                        {
                            // The second byte selects the two-byte operator. Codes not listed here
                            // are ignored, but their byte is still skipped below.
                            switch (indirectBuffer[index + 1])
                            {
                                case 9: //abs
                                    {
                                        SaveAbs(resolver);
                                    }
                                    break;
                                case 10: //add
                                    {
                                        SaveAdd(resolver);
                                    }
                                    break;
                                case 11: //sub
                                    {
                                        SaveSub(resolver);
                                    }
                                    break;
                                case 12: //div
                                    {
                                        SaveDiv(resolver);
                                    }
                                    break;
                                case 14: //neg
                                    {
                                        SaveNeg(resolver);
                                    }
                                    break;
                                case 23: //random
                                    {
                                        SaveRandom(resolver);
                                    }
                                    break;
                                case 24: //mul
                                    {
                                        SaveMul(resolver);
                                    }
                                    break;

                                case 26: //sqrt
                                    {
                                        SaveSqrt(resolver);
                                    }
                                    break;
                                case 18: //drop
                                    {
                                        SaveDrop(resolver);
                                    }
                                    break;
                                case 28: //exch
                                    {
                                        SaveExch(resolver);
                                    }
                                    break;
                                case 29: //index
                                    {
                                        SaveIndex(resolver);
                                    }
                                    break;
                                case 30: //roll
                                    {
                                        SaveRoll(resolver);
                                    }
                                    break;
                                case 27: //dup
                                    {
                                        SaveDup(resolver);
                                    }
                                    break;
                                case 20: //put
                                    {
                                        SavePut(resolver);
                                    }
                                    break;
                                case 21: //get
                                    {
                                        SaveGet(resolver);
                                    }
                                    break;

                                case 3: //and
                                    {
                                        SaveAnd(resolver);
                                    }
                                    break;
                                case 4: //or
                                    {
                                        SaveOr(resolver);
                                    }
                                    break;
                                case 5: //not
                                    {
                                        SaveNot(resolver);
                                    }
                                    break;
                                case 15: //eq
                                    {
                                        SaveEq(resolver);
                                    }
                                    break;
                                case 22: //ifelse
                                    {
                                        SaveIfElse(resolver);
                                    }
                                    break;

                                case 35: //flex
                                    {
                                        SaveFlex(vector, resolver);
                                    }
                                    break;
                                case 36: //hflex1
                                    {
                                        SaveHflex1(vector, resolver);
                                    }
                                    break;
                                case 34: //hflex
                                    {
                                        SaveHflex(vector, resolver);
                                    }
                                    break;

                                case 37: //flex1
                                    {
                                        SaveFlex1(vector, resolver);
                                    }
                                    break;
                            }
                            // Consumes the escape's second byte whether or not it matched a case.
                            index += 1;
                        }
                        break;
                    case 14: //endchar
                        {
                            // Only acts on the accented-glyph form with at least four operands.
                            // The loop here keeps going over any bytes after endchar.
                            SaveEndChar(appearance, resolver, ref state, vector);
                            break;
                        }

                    case 21: //rmoveto
                        {
                            SaveRmoveto(resolver, vector, ref flag);
                        }
                        break;
                    case 22: //hmoveto
                        {
                            SaveHmoveto(resolver, vector, ref flag);
                        }
                        break;

                    case 30: //vhcurveto
                        {
                            SaveVhcurveto(resolver, vector);
                        }
                        break;

                    case 31: //hvcurveto
                        {
                            SaveHvcurveto(resolver, vector);
                        }
                        break;

                    case 27: //hhcurveto
                        {
                            SaveHhcurveto(resolver, vector);
                        }
                        break;
                    case 26: //vvcurveto
                        {
                            SaveVvcurveto(resolver, vector);
                        }
                        break;

                    case 24: //rcurveline
                        {
                            SaveRcurveline(resolver, vector);
                        }
                        break;

                    case 25: //rlinecurve
                        {
                            SaveRlinecurve(resolver, vector);
                        }
                        break;

                    case 29: //callgsubr
                        {
                            SaveCallGsubr(appearance, resolver, ref state, vector);
                        }
                        break;

                    case 18: //hstemhm
                        {
                            // hstemhm and vstemhm count stems exactly as hstem and vstem do.
                            SaveHorizontalStems(resolver, ref state, ref flag);

                            break;
                        }

                    case 23: //vstemhm
                        {
                            SaveVerticalStems(resolver, ref state, ref flag);
                        }
                        break;



                    case 19: //hintmask
                        {
                            // The handler returns the number of mask bytes that follow the
                            // operator, and they are skipped unread. With 0 stems counted, no
                            // bytes are skipped.
                            index += SaveHintMask(resolver, ref state, ref flag);
                            break;
                        }

                    case 20: //cntrmask
                        {
                            index += SaveCounterMask(resolver, ref state, ref flag);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// An odd count on the first stack-clearing operator means an extra leading width value,
        /// which is dropped once. Each remaining pair of values is one stem: two values are popped
        /// and the count rises by one. For example, 5 operands give a dropped width and 2 stems.
        /// </summary>
        void SaveHorizontalStems(ResourceType resolver, ref int stemCount, ref bool flag)
        {
            if (flag == true && resolver.SaveTextFile % 2 == 1)
            {
                resolver.ChangeTextFile();
                flag = false;
            }
            // The loop relies on each pair of pops lowering SaveTextFile. An odd remainder would
            // pop past the end on the last pass.
            while (resolver.SaveTextFile > 0)
            {
                stemCount = stemCount + 1;
                resolver.SplitAddin();
                resolver.SplitAddin();
            }
        }

        /// <summary>
        /// Same counting as SaveHorizontalStems. The direction of the stem is not used, only the
        /// count.
        /// </summary>
        void SaveVerticalStems(ResourceType resolver, ref int stemCount, ref bool flag)
        {
            if (flag == true && resolver.SaveTextFile % 2 == 1)
            {
                resolver.ChangeTextFile();
                flag = false;
            }
            while (resolver.SaveTextFile > 0)
            {
                stemCount = stemCount + 1;
                resolver.SplitAddin();
                resolver.SplitAddin();
            }
        }

        /// <summary>
        /// Operands left on the stack before hintmask are counted as vertical stems. The mask then
        /// needs one bit per stem, rounded up to whole bytes. For example, 9 stems give (9-1)/8+1 =
        /// 2 bytes and 8 stems give 1 byte.
        /// </summary>
        int SaveHintMask(ResourceType resolver, ref int stemCount, ref bool flag)
        {
            int maskBytes = 0;
            if (resolver.SaveTextFile > 0)
            {
                SaveVerticalStems(resolver, ref stemCount, ref flag);
            }
            if (stemCount > 0)
            {
                // stemCount is checked for being positive first, so 0 stems give 0 mask bytes
                // instead of (0-1)/8+1 = 1.
                maskBytes = (stemCount - 1) / 8 + 1;
            }
            // Clears whatever the stem pass left so no operands leak into the next operator.
            resolver.SplitStub();
            return maskBytes;
        }

        /// <summary>
        /// Same size rule as SaveHintMask. The counter mask bytes are skipped and not interpreted.
        /// </summary>
        int SaveCounterMask(ResourceType resolver, ref int stemCount, ref bool flag)
        {
            int maskBytes = 0;
            if (resolver.SaveTextFile > 0)
            {
                SaveVerticalStems(resolver, ref stemCount, ref flag);
            }
            if (stemCount > 0)
            {
                maskBytes = (stemCount - 1) / 8 + 1;
            }
            resolver.SplitStub();
            return maskBytes;
        }

        /// <summary>
        /// rmoveto normally takes two deltas, so an odd count on the first such operator means a
        /// width value comes first and is dropped. For example, with 3 operands, the first is
        /// discarded and the next two give the move.
        /// </summary>
        void SaveRmoveto(ResourceType resolver, GraphicPath vector, ref bool flag)
        {
            if (flag == true && resolver.SaveTextFile % 2 == 1)
            {
                resolver.ChangeTextFile();
                flag = false;
            }
            double firstPoint = resolver.ChangeTextFile();
            double secondPoint = resolver.ChangeTextFile();
            vector.ProcessBookmark(firstPoint, secondPoint);
            resolver.SplitStub();
        }

        void SaveHmoveto(ResourceType resolver, GraphicPath vector, ref bool flag)
        {
            // hmoveto and vmoveto take one delta, so here an even count, such as 2, is the sign of
            // a leading width.
            if (flag == true && resolver.SaveTextFile % 2 == 0)
            {
                resolver.ChangeTextFile();
                flag = false;
            }
            double firstPoint = resolver.ChangeTextFile();
            vector.ProcessBookmark(firstPoint, 0);
            resolver.SplitStub();
        }

        void SaveVmoveto(ResourceType resolver, GraphicPath vector, ref bool flag)
        {
            if (flag == true && resolver.SaveTextFile % 2 == 0)
            {
                resolver.ChangeTextFile();
                flag = false;
            }
            double secondPoint = resolver.ChangeTextFile();
            vector.ProcessBookmark(0, secondPoint);
            resolver.SplitStub();
        }

        /// <summary>
        /// Each pair of values is one relative line. An odd leftover value is discarded by the
        /// stack clear.
        /// </summary>
        void SaveRlineto(ResourceType resolver, GraphicPath vector)
        {
            while (resolver.SaveTextFile >= 2)
            {
                double firstPoint = resolver.ChangeTextFile();
                double secondPoint = resolver.ChangeTextFile();
                vector.SplitMenuItem(firstPoint, secondPoint);
            }
            resolver.SplitStub();
        }

        /// <summary>
        /// The operands alternate between horizontal and vertical lines. An odd count starts and
        /// ends on a horizontal line. For example, 10,20,30 give lines (10,0), (0,20), (30,0). An
        /// even count such as 10,20 gives (10,0), (0,20). This handler does not clear the stack at
        /// the end.
        /// </summary>
        void SaveHlineto(ResourceType resolver, GraphicPath vector)
        {
            if (resolver.SaveTextFile % 2 == 1)
            {
                double firstPoint = resolver.ChangeTextFile(); //x
                vector.SplitMenuItem(firstPoint, 0);
                while (resolver.SaveTextFile > 0)
                {
                    double secondPoint = resolver.ChangeTextFile(); //y
                    vector.SplitMenuItem(0, secondPoint);
                    firstPoint = resolver.ChangeTextFile(); //x
                    vector.SplitMenuItem(firstPoint, 0);
                }
            }
            else
            {
                // Each pass reads two values, so an even count empties the stack exactly.
                while (resolver.SaveTextFile > 0)
                {
                    double firstPoint = resolver.ChangeTextFile(); //x
                    vector.SplitMenuItem(firstPoint, 0);
                    double secondPoint = resolver.ChangeTextFile(); //y
                    vector.SplitMenuItem(0, secondPoint);
                }
            }
        }

        /// <summary>
        /// Mirror of SaveHlineto starting with a vertical line. For example, 10,20,30 give (0,10),
        /// (20,0), (0,30).
        /// </summary>
        void SaveVlineto(ResourceType resolver, GraphicPath vector)
        {
            if (resolver.SaveTextFile % 2 == 1)
            {
                double secondPoint = resolver.ChangeTextFile(); //y
                vector.SplitMenuItem(0, secondPoint);
                while (resolver.SaveTextFile > 0)
                {
                    double firstPoint = resolver.ChangeTextFile(); //x
                    vector.SplitMenuItem(firstPoint, 0);
                    secondPoint = resolver.ChangeTextFile(); //y
                    vector.SplitMenuItem(0, secondPoint);
                }
            }
            else
            {
                while (resolver.SaveTextFile > 0)
                {
                    double secondPoint = resolver.ChangeTextFile(); //y
                    vector.SplitMenuItem(0, secondPoint);
                    double firstPoint = resolver.ChangeTextFile(); //x
                    vector.SplitMenuItem(firstPoint, 0);
                }
            }
        }

        /// <summary>
        /// Six values make one relative cubic curve. Fewer than six left over are dropped by the
        /// clear at the end, so 14 operands give two curves and lose two values.
        /// </summary>
        void SaveRrcurveto(ResourceType indirectStore, GraphicPath vector)
        {
            while (indirectStore.SaveTextFile >= 6)
            {
                double x1 = indirectStore.ChangeTextFile();
                double y1 = indirectStore.ChangeTextFile();
                double x2 = indirectStore.ChangeTextFile();
                double y2 = indirectStore.ChangeTextFile();
                double x3 = indirectStore.ChangeTextFile();
                double y3 = indirectStore.ChangeTextFile();

                vector.ProcessStub(x1, y1, x2, y2, x3, y3);
            }
            indirectStore.SplitStub();
        }

        /// <summary>
        /// Curves are drawn while at least eight values remain, which leaves exactly two for the
        /// closing line when the count is 6n+2. For example, 8 operands give one curve, then a line
        /// from the last two.
        /// </summary>
        void SaveRcurveline(ResourceType indirectStore, GraphicPath vector)
        {
            while (indirectStore.SaveTextFile >= 8)
            {
                double x1 = indirectStore.ChangeTextFile();
                double y1 = indirectStore.ChangeTextFile();
                double x2 = indirectStore.ChangeTextFile();
                double y2 = indirectStore.ChangeTextFile();
                double x3 = indirectStore.ChangeTextFile();
                double y3 = indirectStore.ChangeTextFile();
                vector.ProcessStub(x1, y1, x2, y2, x3, y3);
            }
            double firstPoint = indirectStore.ChangeTextFile();
            double secondPoint = indirectStore.ChangeTextFile();
            vector.SplitMenuItem(firstPoint, secondPoint);
            indirectStore.SplitStub();
        }

        /// <summary>
        /// Lines are drawn while at least eight values remain, leaving six for the closing curve
        /// when the count is 2n+6. For example, 10 operands give lines from values 1–2 and 3–4,
        /// then a curve from values 5–10.
        /// </summary>
        void SaveRlinecurve(ResourceType indirectStore, GraphicPath vector)
        {
            while (indirectStore.SaveTextFile >= 8)
            {
                double firstPoint = indirectStore.ChangeTextFile();
                double secondPoint = indirectStore.ChangeTextFile();
                vector.SplitMenuItem(firstPoint, secondPoint);
            }
            double x1 = indirectStore.ChangeTextFile();
            double y1 = indirectStore.ChangeTextFile();
            double x2 = indirectStore.ChangeTextFile();
            double y2 = indirectStore.ChangeTextFile();
            double x3 = indirectStore.ChangeTextFile();
            double y3 = indirectStore.ChangeTextFile();
            vector.ProcessStub(x1, y1, x2, y2, x3, y3);
            indirectStore.SplitStub();
        }

        /// <summary>
        /// The subroutine index is taken with SplitAddin from the operand stack, then the bytes
        /// come from TestPlugin for the region value. A null buffer, or reaching the depth limit,
        /// skips the call. The popped index stays consumed either way.
        /// </summary>
        void SaveCallSubr(int region, ResourceType resolver, ref int state, GraphicPath vector)
        {
            int subrIndex = (int)resolver.SplitAddin();
            byte[] buffer = objectHandler.TestPlugin(region, subrIndex, true);
            if (buffer != null && subrNesting < MaxSubrNesting)
            {
                subrNesting++;
                try
                {
                    SaveCurrentGlyphData(buffer, region, resolver, ref state, vector);
                }
                finally
                {
                    // Restored in finally so an exception inside the subroutine does not leave the
                    // depth count raised for later calls.
                    subrNesting--;
                }
            }
        }

        /// <summary>
        /// Global-subroutine counterpart of SaveCallSubr. The bytes are looked up without the
        /// region value, and the region is still passed down for any local calls made from inside.
        /// </summary>
        void SaveCallGsubr(int region, ResourceType resolver, ref int state, GraphicPath vector)
        {
            int subrIndex = (int)resolver.SplitAddin();
            byte[] buffer = objectHandler.QuoteDirectory(subrIndex, true);
            if (buffer != null && subrNesting < MaxSubrNesting)
            {
                subrNesting++;
                try
                {
                    SaveCurrentGlyphData(buffer, region, resolver, ref state, vector);
                }
                finally
                {
                    subrNesting--;
                }
            }
        }

        /// <summary>
        /// Handles endchar with base and accent character codes. The base glyph's charstring runs
        /// first, CloneRegistry is then called with the offset, and the accent's charstring runs
        /// after. Both must resolve to non-null bytes. This counts as one nesting level.
        /// </summary>
        void SaveEndChar(int region, ResourceType resolver, ref int state, GraphicPath vector)
        {
            byte[] accentData;
            byte[] baseData;
            double offsetX;
            double offsetY;
            LoadAccentedGlyph(resolver, out accentData, out baseData, out offsetX, out offsetY);
            if (accentData != null && baseData != null && subrNesting < MaxSubrNesting)
            {
                subrNesting++;
                try
                {
                    SaveCurrentGlyphData(baseData, region, resolver, ref state, vector);
                    vector.CloneRegistry(offsetX, offsetY);
                    // The accent's charstring declares its own stems, so the count is reset before
                    // it runs and its mask lengths do not include the base glyph's stems.
                    state = 0;
                    SaveCurrentGlyphData(accentData, region, resolver, ref state, vector);
                }
                finally
                {
                    subrNesting--;
                }
            }
        }

        /// <summary>
        /// Needs at least four operands. Any extra values in front, such as a width, are discarded
        /// until four remain. These are read as x offset, y offset, base code and accent code. With
        /// fewer than four, both outputs stay null and nothing is drawn.
        /// </summary>
        void LoadAccentedGlyph(ResourceType resolver, out byte[] accentData, out byte[] baseData, out double offsetX, out double offsetY)
        {
            int accentCode = 0;
            int baseCode = 0;
            accentData = baseData = null;
            offsetX = offsetY = 0;
            if (resolver.SaveTextFile >= 4)
            {
                while (resolver.SaveTextFile >= 5)
                {
                    resolver.ChangeTextFile();
                }
                offsetX = resolver.ChangeTextFile();
                offsetY = resolver.ChangeTextFile();
                baseCode = (int)resolver.ChangeTextFile();
                accentCode = (int)resolver.ChangeTextFile();
                // Each character code is mapped through QuoteLine before its charstring is fetched
                // with BatchBuildDockingPane.
                accentCode = objectHandler.QuoteLine(accentCode);
                accentData = objectHandler.BatchBuildDockingPane(accentCode);
                baseCode = objectHandler.QuoteLine(baseCode);
                baseData = objectHandler.BatchBuildDockingPane(baseCode);
            }
        }

        void SaveNeg(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            resolver.RebuildStream(-x);
        }

        /// <summary>
        /// Pushes a value in (0, 1]. A fresh Random is created on every call, and the result is
        /// narrowed to float before the zero check.
        /// </summary>
        void SaveRandom(ResourceType resolver)
        {
            Random r = new Random();
            double x = (float)(r.NextDouble());
            if (x == 0)
            {
                x = 1; //do not allow 0;             
            }
            resolver.RebuildStream(x);
        }

        void SaveMul(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            double y = resolver.SplitAddin();
            resolver.RebuildStream(y * x);
        }

        /// <summary>
        /// Pops the divisor first, then the dividend, and pushes dividend / divisor. For example,
        /// operands 10 then 4 push 2.5. A zero divisor pushes 0 instead of infinity.
        /// </summary>
        void SaveDiv(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            double y = resolver.SplitAddin();

            if (x == 0)
            {
                resolver.RebuildStream(0);
                return;
            }
            resolver.RebuildStream(y / x);
        }

        /// <summary>
        /// Negative inputs are clamped to 0, so the square root is never NaN. The result is
        /// narrowed to float.
        /// </summary>
        void SaveSqrt(ResourceType resolver)
        {
            double value = resolver.SplitAddin();
            if (value < 0)
            {
                value = 0;
            }
            resolver.RebuildStream((float)Math.Sqrt(value));
        }

        /// <summary>
        /// Pops and discards one value.
        /// </summary>
        void SaveDrop(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
        }

        /// <summary>
        /// Pushing the first popped value first swaps the top two entries.
        /// </summary>
        void SaveExch(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            double y = resolver.SplitAddin();
            resolver.RebuildStream(x);
            resolver.RebuildStream(y);
        }

        /// <summary>
        /// Copies the entry that sits index places below the top. An index out of range, or
        /// negative, becomes 0, which copies the top entry itself. For example, with three entries
        /// and index 1, it pushes resolver[3-1-1] = resolver[1].
        /// </summary>
        void SaveIndex(ResourceType resolver)
        {
            int index = (int)resolver.SplitAddin();
            if (index < 0 || index >= resolver.SaveTextFile)
                index = 0;
            resolver.RebuildStream(resolver[resolver.SaveTextFile - index - 1]);
        }

        /// <summary>
        /// Pops the shift amount, then the element count, and lets RebuildPane rotate that many
        /// entries. A count of zero or less leaves the stack alone, though both values are already
        /// popped.
        /// </summary>
        void SaveRoll(ResourceType resolver)
        {
            int T = (int)resolver.SplitAddin();
            int n = (int)resolver.SplitAddin();
            if (n > 0)
            {
                resolver.RebuildPane(n, T);
            }
        }

        void SaveDup(ResourceType resolver)
        {
            resolver.RebuildStream(resolver.DeleteBitmap());
        }

        /// <summary>
        /// Pops the slot index, then the value. Both are consumed even when the index is outside
        /// 0–63 and nothing is stored.
        /// </summary>
        void SavePut(ResourceType resolver)
        {
            int index = (int)resolver.SplitAddin();
            double x = resolver.SplitAddin();
            if (index >= 0 && index < transientStack.Length)
            {
                transientStack[index] = x;
            }
        }

        /// <summary>
        /// An out-of-range index pushes nothing, so the stack ends one entry shorter than a
        /// successful get would leave it.
        /// </summary>
        void SaveGet(ResourceType resolver)
        {
            int index = (int)resolver.SplitAddin();
            if (index >= 0 && index < transientStack.Length)
            {
                resolver.RebuildStream(transientStack[index]);
            }
        }

        /// <summary>
        /// Logical operators treat any nonzero value as true and push 1 or 0.
        /// </summary>
        void SaveAnd(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            double y = resolver.SplitAddin();

            if (y != 0 && x != 0)
            {
                resolver.RebuildStream(1);
            }
            else
            {
                resolver.RebuildStream(0);
            }
        }

        void SaveOr(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            double y = resolver.SplitAddin();

            if (y != 0 || x != 0)
            {
                resolver.RebuildStream(1);
            }
            else
            {
                resolver.RebuildStream(0);
            }
        }

        /// <summary>
        /// Pushes 1 for an input of 0 and 0 for any other value.
        /// </summary>
        void SaveNot(ResourceType resolver)
        {
            double x = resolver.SplitAddin();

            if (x == 0)
            {
                resolver.RebuildStream(1);
            }
            else
            {
                resolver.RebuildStream(0);
            }
        }

        /// <summary>
        /// Exact double comparison. Values that differ only by rounding compare as not equal.
        /// </summary>
        void SaveEq(ResourceType resolver)
        {
            double x = resolver.SplitAddin();
            double y = resolver.SplitAddin();
            if (y == x)
            {
                resolver.RebuildStream(1);
            }
            else
            {
                resolver.RebuildStream(0);
            }
        }

        /// <summary>
        /// Pops in reverse order, so the charstring's operands are s1 s2 v1 v2. It pushes s1 when
        /// v1 &lt;= v2, otherwise s2. For example, 5 7 1 2 pushes 5.
        /// </summary>
        void SaveIfElse(ResourceType resolver)
        {
            double v2 = resolver.SplitAddin();
            double v1 = resolver.SplitAddin();
            double s2 = resolver.SplitAddin();
            double s1 = resolver.SplitAddin();
            if (v1 <= v2)
            {
                resolver.RebuildStream(s1);
            }
            else
            {
                resolver.RebuildStream(s2);
            }
        }

        /// <summary>
        /// The sixth point takes d6 along one axis and returns to the start on the other. d6 goes
        /// to whichever axis has the larger total displacement over the first five points. For
        /// example, sums dx = 50 and dy = -10 give dx6 = d6 and dy6 = 10.
        /// </summary>
        void SaveFlex1(GraphicPath vector, ResourceType resolver)
        {
            double dx1 = resolver.ChangeTextFile();
            double dy1 = resolver.ChangeTextFile();
            double dx2 = resolver.ChangeTextFile();
            double dy2 = resolver.ChangeTextFile();
            double dx3 = resolver.ChangeTextFile();
            double dy3 = resolver.ChangeTextFile();
            double dx4 = resolver.ChangeTextFile();
            double dy4 = resolver.ChangeTextFile();
            double dx5 = resolver.ChangeTextFile();
            double dy5 = resolver.ChangeTextFile();

            double dx = dx1 + dx2 + dx3 + dx4 + dx5;
            double dy = dy1 + dy2 + dy3 + dy4 + dy5;

            // The final operand is read only after the five deltas are summed, because which axis
            // receives it depends on those sums.
            double d6 = resolver.ChangeTextFile();
            double dx6 = 0;
            double dy6 = 0;
            if (Math.Abs(dx) > Math.Abs(dy))
            {
                dx6 = d6;
                dy6 = -dy;
            }
            else
            {
                dx6 = -dx;
                dy6 = d6;
            }
            vector.ProcessStub(dx1, dy1, dx2, dy2, dx3, dy3);
            vector.ProcessStub(dx4, dy4, dx5, dy5, dx6, dy6);
            resolver.SplitStub();
        }

        /// <summary>
        /// Both curves are drawn as plain cubics from the twelve deltas. Any trailing flex-depth
        /// value is discarded by the clear.
        /// </summary>
        void SaveFlex(GraphicPath vector, ResourceType resolver)
        {
            double dx1 = resolver.ChangeTextFile();
            double dy1 = resolver.ChangeTextFile();
            double dx2 = resolver.ChangeTextFile();
            double dy2 = resolver.ChangeTextFile();
            double dx3 = resolver.ChangeTextFile();
            double dy3 = resolver.ChangeTextFile();

            vector.ProcessStub(dx1, dy1, dx2, dy2, dx3, dy3);

            double dx4 = resolver.ChangeTextFile();
            double dy4 = resolver.ChangeTextFile();
            double dx5 = resolver.ChangeTextFile();
            double dy5 = resolver.ChangeTextFile();
            double dx6 = resolver.ChangeTextFile();
            double dy6 = resolver.ChangeTextFile();

            vector.ProcessStub(dx4, dy4, dx5, dy5, dx6, dy6);
            resolver.SplitStub();
        }

        /// <summary>
        /// Only the second and fifth points change y, and the two curves together return to the
        /// starting height.
        /// </summary>
        void SaveHflex(GraphicPath vector, ResourceType resolver)
        {
            // The seven operands supply x deltas for all six points and one shared y delta. The
            // second curve applies -dy2 so the path ends at the height it started from.
            double dx1 = resolver.ChangeTextFile();
            double dx2 = resolver.ChangeTextFile();
            double dy2 = resolver.ChangeTextFile();
            double dx3 = resolver.ChangeTextFile();
            double dx4 = resolver.ChangeTextFile();
            double dx5 = resolver.ChangeTextFile();
            double dx6 = resolver.ChangeTextFile();

            vector.ProcessStub(dx1, 0, dx2, dy2, dx3, 0);
            vector.ProcessStub(dx4, 0, dx5, -dy2, dx6, 0);
            resolver.SplitStub();
        }

        /// <summary>
        /// dy3 is fixed at 0, and dy6 brings the second curve back to the starting height.
        /// </summary>
        void SaveHflex1(GraphicPath vector, ResourceType resolver)
        {
            double dx1 = resolver.ChangeTextFile();
            double dy1 = resolver.ChangeTextFile();
            double dx2 = resolver.ChangeTextFile();
            double dy2 = resolver.ChangeTextFile();
            double dx3 = resolver.ChangeTextFile();
            double dx4 = resolver.ChangeTextFile();
            double dx5 = resolver.ChangeTextFile();
            double dy5 = resolver.ChangeTextFile();
            double dx6 = resolver.ChangeTextFile();

            vector.ProcessStub(dx1, dy1, dx2, dy2, dx3, 0);
            // The y deltas of points 1, 2 and 5 are summed and negated, so the second curve ends
            // level with the starting point. For example, 10, -4 and 6 give dy6 = -12.
            double dy6 = -(dy1 + dy2 + dy5);
            vector.ProcessStub(dx4, 0, dx5, dy5, dx6, dy6);
            resolver.SplitStub();
        }
        /// <summary>
        /// Curves whose ends are vertical. An odd count supplies a leading x delta used only for
        /// the first curve's start. Each later group of four gives dya, dxb, dyb and dyc, with the
        /// end point's x fixed at 0.
        /// </summary>
        void SaveVvcurveto(ResourceType indirectStore, GraphicPath vector)
        {
            double firstPoint = 0;
            if (indirectStore.SaveTextFile % 2 == 1)
            {
                firstPoint = indirectStore.ChangeTextFile();
            }
            while (indirectStore.SaveTextFile >= 4)
            {
                double secondPoint = indirectStore.ChangeTextFile();
                double x1 = indirectStore.ChangeTextFile();
                double y1 = indirectStore.ChangeTextFile();
                double y2 = indirectStore.ChangeTextFile();
                // firstPoint is reset after the first curve so the optional x delta is not applied
                // again.
                vector.ProcessStub(firstPoint, secondPoint, x1, y1, 0, y2);
                firstPoint = 0;
            }
            indirectStore.SplitStub();
        }

        /// <summary>
        /// Horizontal counterpart of SaveVvcurveto. An odd count gives a leading y delta for the
        /// first curve. Each group of four gives dxa, dxb, dyb and dxc, with the end point's y
        /// fixed at 0.
        /// </summary>
        void SaveHhcurveto(ResourceType indirectStore, GraphicPath vector)
        {
            double firstPoint = 0;
            if (indirectStore.SaveTextFile % 2 == 1)
            {
                firstPoint = indirectStore.ChangeTextFile();
            }
            while (indirectStore.SaveTextFile >= 4)
            {
                double secondPoint = indirectStore.ChangeTextFile();

                double x1 = indirectStore.ChangeTextFile();
                double y1 = indirectStore.ChangeTextFile();
                double x2 = indirectStore.ChangeTextFile();
                // The argument order places dxa first and the optional dy second, matching the
                // first control point.
                vector.ProcessStub(secondPoint, firstPoint, x1, y1, x2, 0);
                firstPoint = 0;
            }
            indirectStore.SplitStub();
        }


        /// <summary>
        /// Curves that alternate between vertical and horizontal tangents, starting vertical. A
        /// count of 4+8n or 5+8n starts with a single vertical-start curve. A count of 8n or 8n+1
        /// starts with pairs. Any other count draws nothing and only clears the stack. C# evaluates
        /// the ChangeTextFile arguments left to right, which keeps them in charstring order.
        /// </summary>
        void SaveVhcurveto(ResourceType indirectStore, GraphicPath vector)
        {
            int v = indirectStore.SaveTextFile;

            if ((v - 4) % 8 == 0 || (v - 4) % 8 == 1)
            {

                double value = 0;
                // With exactly five operands, the last one is the end point's x delta. It is
                // popped from the top before the other four are read. For example, a,b,c,d,e give
                // the curve (0,a, b,c, d,e).
                if (v == 5)
                {
                    value = indirectStore.SplitAddin();
                }
                vector.ProcessStub(0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), value);
                while (indirectStore.SaveTextFile >= 8)
                {
                    vector.ProcessStub(indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile());
                    // After the first curve of a pair, five remaining values mean the last is the
                    // extra end delta for the final curve. Any other remainder gives 0.
                    value = indirectStore.SaveTextFile == 5 ? indirectStore.SplitAddin() : 0;
                    vector.ProcessStub(0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), value);
                }
            }
            else if ((v % 8 == 0) || (v % 8 == 1))
            {
                // For counts of 8n or 8n+1, each pass draws a vertical-start curve and then a
                // horizontal-start one. The optional final value becomes the last end point's x
                // delta.
                while (indirectStore.SaveTextFile >= 8)
                {
                    vector.ProcessStub(0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), 0);
                    double value = indirectStore.SaveTextFile == 5 ? indirectStore.SplitAddin() : 0;
                    vector.ProcessStub(indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), value, indirectStore.ChangeTextFile());
                }
            }
            // Clears leftovers, including every operand when the count matched neither pattern.
            indirectStore.SplitStub();
        }


        /// <summary>
        /// Mirror of SaveVhcurveto that starts with a horizontal tangent. The optional last operand
        /// is the end point's y delta on the final curve. For example, with five operands
        /// a,b,c,d,e, e is popped first and the curve is (a,0, b,c, e,d).
        /// </summary>
        void SaveHvcurveto(ResourceType indirectStore, GraphicPath vector)
        {
            int x = indirectStore.SaveTextFile;

            // For 12 operands, (12-4)%8 is 0, so one horizontal-start curve is drawn, then one
            // vertical/horizontal pair from the remaining eight.
            if ((x - 4) % 8 == 0 || (x - 4) % 8 == 1)
            {
                double value = 0;
                if (x == 5)
                {
                    value = indirectStore.SplitAddin();
                }
                vector.ProcessStub(indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), value, indirectStore.ChangeTextFile());

                while (indirectStore.SaveTextFile >= 8)
                {
                    vector.ProcessStub(0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), 0);
                    value = indirectStore.SaveTextFile == 5 ? indirectStore.SplitAddin() : 0;
                    vector.ProcessStub(indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), value, indirectStore.ChangeTextFile());
                }
            }
            else if ((x % 8 == 0) || (x % 8 == 1))
            {
                // For counts of 8n or 8n+1, each pass draws a horizontal-start curve and then a
                // vertical-start one. For example, 16 operands give four curves.
                while (indirectStore.SaveTextFile >= 8)
                {
                    vector.ProcessStub(indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), 0, indirectStore.ChangeTextFile());
                    double value = indirectStore.SaveTextFile == 5 ? indirectStore.SplitAddin() : 0;
                    vector.ProcessStub(0, indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), indirectStore.ChangeTextFile(), value);
                }
            }
            indirectStore.SplitStub();
        }

        /// <summary>
        /// The first pop is the second operand, so the sum is pushed in charstring order.
        /// </summary>
        void SaveAdd(ResourceType indirectStore)
        {
            double x = indirectStore.SplitAddin();
            double y = indirectStore.SplitAddin();
            indirectStore.RebuildStream(y + x);
        }
        /// <summary>
        /// Pops the subtrahend first, so operands 10 3 push 10 - 3 = 7.
        /// </summary>
        void SaveSub(ResourceType indirectStore)
        {
            double x = indirectStore.SplitAddin();
            double y = indirectStore.SplitAddin();
            indirectStore.RebuildStream(y - x);
        }

        /// <summary>
        /// Replaces the top value with its magnitude.
        /// </summary>
        void SaveAbs(ResourceType indirectStore)
        {
            double x = indirectStore.SplitAddin();
            indirectStore.RebuildStream(Math.Abs(x));
        }
    }
}
