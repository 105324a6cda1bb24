/*
 * Interprets glyph outlines stored as CFF Type 2 charstring bytes and turns them into a
 * GraphicPath inside a GlyphDefinition. CleanImage checks or maps the requested id, fetches the
 * bytes from its StubEventArgs source, runs ConnectToolbar with a fresh operand stack, and then
 * transforms the finished path by a font matrix. ConnectToolbar pushes decoded numbers onto the
 * LineService stack and sends each operator byte to a handler that counts stems, adds path
 * segments or rewrites the stack. Subroutine and accent calls re-enter ConnectToolbar with the
 * same stack, stem count and path, and subrDepth limits how deep they go.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ImageToken
    {
        /// <summary>
        /// Deepest nesting allowed for subroutine and accent calls. A call past this depth is
        /// skipped without an error, so the glyph keeps whatever outline was built before it.
        /// </summary>
        private const int MaxSubrDepth = 10;

        private byte[] userDataInstance;
        /// <summary>
        /// Supplies charstrings, id mapping, subroutine bytes and the matrices that CleanImage
        /// applies. It is set once in the constructor.
        /// </summary>
        private StubEventArgs timer;
        /// <summary>
        /// Transient storage that ViewPane writes and RemoveStore reads. It is not cleared between
        /// glyphs, so a value stored while one glyph is built can still be read by the next glyph
        /// on the same instance.
        /// </summary>
        private double[] parentValues;
        /// <summary>
        /// Current nesting level of subroutine and accent calls. Each increment is paired with a
        /// decrement in a finally block, so the level returns to its earlier value even when a
        /// nested run throws.
        /// </summary>
        private int subrDepth;

        /// <summary>
        /// Keeps the source for all later lookups. The transient array gets 64 slots, and ViewPane
        /// and RemoveStore ignore any index outside 0 to 63.
        /// </summary>
        internal ImageToken(StubEventArgs userDataInstance)
        {
            this.timer = userDataInstance;
            this.userDataInstance = new byte[32];
            this.parentValues = new double[64];
        }

        /// <summary>
        /// Builds the outline for one id. An id that maps to 0, an id that is out of range, or an
        /// id with no charstring yields a GlyphDefinition with nothing in SelectIcon. Otherwise
        /// exactly one transformed path is added.
        /// </summary>
        internal GlyphDefinition CleanImage(int userDataInstance)
        {
            GlyphDefinition def = new GlyphDefinition();
            // Mapping applies only when DisconnectReference.dataCache differs from 0xFFFF and
            // BatchBuildRegistry has a parentValues table. The two checks below then decide how
            // the id is validated.
            bool isMapped = this.timer.DisconnectReference.dataCache != 0xFFFF && this.timer.BatchBuildRegistry.parentValues != null;
            // Id 0 is never translated and goes to ShowAspect unchanged. A nonzero id that
            // translates to 0 returns the empty definition.
            if (isMapped && userDataInstance != 0)
            {
                userDataInstance = timer.BatchBuildRegistry.ConnectToolbar((ushort)userDataInstance);
                if (userDataInstance == 0)
                {
                    return def;
                }
            }
            // Without mapping, the id must be below SelectActivator. For example, with
            // SelectActivator at 100, id 99 is read and id 100 returns empty. Mapped ids skip this
            // bound.
            if (!isMapped && userDataInstance >= this.timer.SelectActivator)
            {
                return def;
            }
            // A null charstring leaves the definition empty, the same outcome as a rejected id.
            byte[] charstring = timer.ShowAspect(userDataInstance);
            if (charstring != null)
            {
                // BuildDrive's result is passed down so that local subroutine calls (DeleteDomain)
                // can fetch bytes for this glyph through SearchStore.
                int gid = timer.BuildDrive(userDataInstance);
                // Counts the stems declared so far, starting at 0. The stem handlers and the
                // hint-mask handlers update it, and it decides how many mask bytes follow a
                // hint-mask operator.
                int pWidthExists = 0;
                // The path opens with a Start item holding two zero coordinates, so the outline
                // begins at (0, 0).
                GraphicPath path = new GraphicPath(new GraphicPathItem { ItemType = GraphicPathItemType.Start, Points = new double[2] });
                // A new operand stack is made for each glyph. Only the transient array and
                // subrDepth live on the instance.
                LineService stack = new LineService();
                ConnectToolbar(charstring, gid, stack, ref pWidthExists, path);
                // DisconnectReference.currentNames is the default matrix. The first DisableCommand
                // entry replaces it only when that entry and its matrix are non-null and its M11
                // or M22 is not 1. An entry with both values equal to 1 is ignored, even if its
                // other terms are set.
                PdfMatrix combinedMatrix = timer.DisconnectReference.currentNames;
                if (timer.DisableCommand != null && timer.DisableCommand.Count > 0)
                {
                    XmlFileFactory fd = this.timer.DisableCommand[0];
                    if (fd != null && fd.currentNames != null)
                    {
                        if (fd.currentNames.M11 != 1 || fd.currentNames.M22 != 1)
                        {
                            combinedMatrix = fd.currentNames;
                        }
                    }
                }
                // A new PdfMatrix is built from the chosen one, and LoadSolution applies it to the
                // finished path. The matrix therefore comes in only after every segment has been
                // added in the charstring's own coordinates.
                PdfMatrix matrix = new PdfMatrix(combinedMatrix);
                path.LoadSolution(matrix);
                def.SelectIcon.Add(path);
            }

            return def;
        }

        /// <summary>
        /// Runs one charstring. Each byte either starts a number, which is pushed onto the
        /// LineService stack, or is an operator, which consumes that stack. The stack, stem count
        /// and path are shared with any subroutine run by recursion, so a subroutine can leave
        /// operands for its caller or draw into the same path. A number or escape cut off by the
        /// end of the bytes stops this call at once and keeps the path already built.
        /// </summary>
        private void ConnectToolbar(byte[] userDataInstance, int timer, LineService parentValues, ref int windowAvailable, MivaFen.Rendering.Core.GraphicPath firstLog)
        {
            // True while a leading advance width may still be on the stack. The first stem or move
            // handler that finds the extra argument removes it and clears the flag. The flag is
            // local, so each recursive call starts with it set again.
            bool stemHinted = true;
            int b0;
            double arg;
            // logCount is the read position. Multi-byte numbers, escapes and the hint-mask
            // handlers move it past their extra bytes.
            for (int logCount = 0; logCount < userDataInstance.Length; logCount++)
            {
                b0 = userDataInstance[logCount];
                // Single-byte numbers: 32 to 246 map to -107 to 107. For example, 139 gives 0 and
                // 246 gives 107.
                if (b0 >= 32 && b0 <= 246)
                {
                    arg = b0 - 139;
                    parentValues.TestProcess(arg);
                }
                else if (b0 > 246 && b0 <= 250)
                {
                    // A lead byte with no second byte ends this charstring instead of reading past
                    // the array.
                    if (logCount + 1 >= userDataInstance.Length)
                    {
                        return;
                    }
                    int b1 = userDataInstance[logCount + 1];
                    // Two-byte positive numbers: 247 to 250 followed by a second byte give 108 to
                    // 1131. For example, 248 then 10 gives 1*256 + 10 + 108 = 374.
                    arg = ((b0 - 247) * 256) + b1 + 108;
                    parentValues.TestProcess(arg);
                    logCount ++;
                }
                else if (b0 > 250 && b0 <= 254)
                {
                    if (logCount + 1 >= userDataInstance.Length)
                    {
                        return;
                    }
                    int b1 = userDataInstance[logCount + 1];
                    // Two-byte negative numbers, the mirror of the case above. For example, 251
                    // then 0 gives -108, and 254 then 255 gives -(3*256) - 255 - 108 = -1131.
                    arg = -(b0 - 251) * 256 - b1 - 108;
                    parentValues.TestProcess(arg);
                    logCount ++;
                }
                else
                {
                    // Every other byte is an operator. A byte with no case here, such as 11,
                    // leaves the stack unchanged, and a called subroutine ends when its bytes run
                    // out.
                    switch (b0)
                    {
                        case 28:
                            if (logCount + 2 >= userDataInstance.Length)
                            {
                                return;
                            }
                            // Operator 28 reads a big-endian signed 16-bit integer. The short cast
                            // makes 0xFF, 0x38 give -200 rather than 65336.
                            arg = (short)((userDataInstance[logCount + 1] << 8) + userDataInstance[logCount + 2]);
                            parentValues.TestProcess(arg);
                            logCount += 2;
                            break;
                        case 255:
                            if (logCount + 4 >= userDataInstance.Length)
                            {
                                return;
                            }
                            // Operator 255 reads a 16.16 fixed-point number: a signed integer part
                            // plus an unsigned fraction over 65536. So 0x0001 0x8000 gives 1.5,
                            // and 0xFFFF 0x8000 gives -1 + 0.5 = -0.5.
                            short intPart = (short)((userDataInstance[logCount + 1] << 8) + userDataInstance[logCount + 2]);
                            int fraction = (userDataInstance[logCount + 3] << 8) + userDataInstance[logCount + 4];
                            arg = intPart + (fraction / 65536f);
                            parentValues.TestProcess(arg);
                            logCount += 4;
                            break;
                        // Codes 1 and 18 go to the horizontal stem handler and codes 3 and 23 to
                        // the vertical one. All four only count stems; the coordinates are popped
                        // and not kept.
                        case 1:
                            TestProcess(parentValues, ref windowAvailable, ref stemHinted);
                            break;
                        case 3:
                            BatchBuildQueue(parentValues, ref windowAvailable, ref stemHinted);
                            break;
                        case 18:
                            TestProcess(parentValues, ref windowAvailable, ref stemHinted);
                            break;
                        case 23:
                            BatchBuildQueue(parentValues, ref windowAvailable, ref stemHinted);
                            break;
                        // The move handlers also receive the width flag, because a move may be the
                        // first operator to carry the width.
                        case 4:
                            InsertSolution(parentValues, firstLog, ref stemHinted);
                            break;
                        case 22:
                            IncreaseDevice(parentValues, firstLog, ref stemHinted);
                            break;
                        case 21:
                            OpenMethod(parentValues, firstLog, ref stemHinted);
                            break;
                        // The line and curve handlers ignore the width flag. They read their
                        // arguments in pushed order with DisposeConnection.
                        case 5:
                            DisposeResource(parentValues, firstLog);
                            break;
                        case 6:
                            UnregisterDockingPane(parentValues, firstLog);
                            break;
                        case 7:
                            ChangeStore(parentValues, firstLog);
                            break;
                        case 8:
                            ViewDatabase(parentValues, firstLog);
                            break;
                        case 24:
                            SplitStream(parentValues, firstLog);
                            break;
                        case 25:
                            CloseWindow(parentValues, firstLog);
                            break;
                        case 26:
                            ClearDevice(parentValues, firstLog);
                            break;
                        case 27:
                            RebuildSymbol(parentValues, firstLog);
                            break;
                        case 30:
                            ResolveOutline(parentValues, firstLog);
                            break;
                        case 31:
                            QuoteNode(parentValues, firstLog);
                            break;
                        // Local and global subroutine calls pass on the glyph's gid and the shared
                        // state, so the called bytes continue this same glyph.
                        case 10:
                            DeleteDomain(timer, parentValues, ref windowAvailable, firstLog);
                            break;
                        case 29:
                            DeployAction(timer, parentValues, ref windowAvailable, firstLog);
                            break;
                        // The accent operator draws its pieces but does not stop this loop, so any
                        // bytes after it are still read.
                        case 14:
                            UpdateActivator(timer, parentValues, ref windowAvailable, firstLog);
                            break;
                        // The hint-mask handlers return how many mask bytes follow the operator.
                        // Adding that number to logCount skips those bytes, and the loop's own
                        // increment then moves to the next operator. For 10 stems that is 2 bytes.
                        case 19:
                            logCount += ChangeDomain(parentValues, ref windowAvailable, ref stemHinted);
                            break;
                        case 20:
                            logCount += DisposeConnection(parentValues, ref windowAvailable, ref stemHinted);
                            break;
                        // Escape 12 takes the next byte as a sub-operator. An unknown sub-operator
                        // does nothing, but the increment below still skips it.
                        case 12:
                            if (logCount + 1 >= userDataInstance.Length)
                            {
                                return;
                            }
                            switch (userDataInstance[logCount + 1])
                            {
                                case 3:
                                    SaveServer(parentValues);
                                    break;
                                case 4:
                                    NavigateAction(parentValues);
                                    break;
                                case 5:
                                    PrintPath(parentValues);
                                    break;
                                case 9:
                                    NavigateCondition(parentValues);
                                    break;
                                case 10:
                                    ResolveSelection(parentValues);
                                    break;
                                case 11:
                                    SearchTextFile(parentValues);
                                    break;
                                case 12:
                                    DisableAssembly(parentValues);
                                    break;
                                case 14:
                                    DetachBitmap(parentValues);
                                    break;
                                case 15:
                                    CheckEmulator(parentValues);
                                    break;
                                case 18:
                                    ChangeSymbol(parentValues);
                                    break;
                                case 20:
                                    ViewPane(parentValues);
                                    break;
                                case 21:
                                    RemoveStore(parentValues);
                                    break;
                                case 22:
                                    SplitSolution(parentValues);
                                    break;
                                case 23:
                                    SaveDatabase(parentValues);
                                    break;
                                case 24:
                                    HideDatabase(parentValues);
                                    break;
                                case 26:
                                    FindControl(parentValues);
                                    break;
                                case 27:
                                    UpdateWindow(parentValues);
                                    break;
                                case 28:
                                    FormatBookmark(parentValues);
                                    break;
                                case 29:
                                    ConnectStore(parentValues);
                                    break;
                                case 30:
                                    ListDisk(parentValues);
                                    break;
                                // Sub-operators 34 to 37 each draw two curves. The others only
                                // rework the stack or the transient array.
                                case 34:
                                    ToggleProject(parentValues, firstLog);
                                    break;
                                case 35:
                                    LoadSolution(parentValues, firstLog);
                                    break;
                                case 36:
                                    EnablePane(parentValues, firstLog);
                                    break;
                                case 37:
                                    RemoveProcess(parentValues, firstLog);
                                    break;
                            }
                            logCount ++;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal stems. With the width flag set, an odd count means the first argument is the
        /// width, which is removed and discarded. Each remaining pair adds one to the stem count.
        /// For example, [w, 10, 20, 50, 30] drops w and counts 2 stems.
        /// </summary>
        private void TestProcess(LineService userDataInstance, ref int timer, ref bool parentValues)
        {
            if (parentValues && userDataInstance.ConnectToolbar % 2 == 1)
            {
                double tmp = userDataInstance.DisposeConnection();
                parentValues = false;
            }
            // The popped values are discarded and only the stem count changes, so the order in
            // which the pair is popped does not matter.
            while (userDataInstance.ConnectToolbar > 0)
            {
                timer++;
                double y = userDataInstance.ChangeDomain();
                double x = userDataInstance.ChangeDomain();
            }
        }

        /// <summary>
        /// Vertical stems, handled the same way as TestProcess: the width is removed on an odd
        /// count, and each remaining pair counts one stem.
        /// </summary>
        private void BatchBuildQueue(LineService userDataInstance, ref int timer, ref bool parentValues)
        {
            if (parentValues && userDataInstance.ConnectToolbar % 2 == 1)
            {
                double tmp = userDataInstance.DisposeConnection();
                parentValues = false;
            }
            while (userDataInstance.ConnectToolbar > 0)
            {
                timer++;
                double x = userDataInstance.ChangeDomain();
                double y = userDataInstance.ChangeDomain();
            }
        }

        /// <summary>
        /// Hint-mask operator. Arguments still on the stack are counted first as an implicit
        /// vertical stem list through BatchBuildQueue. The mask length is then one byte per 8
        /// stems, rounded up: 1 to 8 stems give 1 byte, 9 give 2, and no stems give 0.
        /// </summary>
        private int ChangeDomain(LineService userDataInstance, ref int timer, ref bool parentValues)
        {
            int argCount = 0;
            if (userDataInstance.ConnectToolbar > 0)
            {
                BatchBuildQueue(userDataInstance, ref timer, ref parentValues);
            }
            if (timer > 0)
            {
                argCount = ((timer - 1) / 8) + 1;
            }
            userDataInstance.OpenMethod();
            return argCount;
        }

        /// <summary>
        /// Counter-mask operator. It works exactly like ChangeDomain, including the implicit stems
        /// and the returned mask length.
        /// </summary>
        private int DisposeConnection(LineService userDataInstance, ref int timer, ref bool parentValues)
        {
            int argCount = 0;
            if (userDataInstance.ConnectToolbar > 0)
            {
                BatchBuildQueue(userDataInstance, ref timer, ref parentValues);
            }
            if (timer > 0)
            {
                argCount = ((timer - 1) / 8) + 1;
            }
            userDataInstance.OpenMethod();
            return argCount;
        }

        /// <summary>
        /// Two-argument move. With the width flag set, an odd count means a leading width. For
        /// example, [w, 30, 40] drops w and moves by (30, 40) through SplitStream.
        /// </summary>
        private void OpenMethod(LineService userDataInstance, GraphicPath timer, ref bool parentValues)
        {
            if (parentValues && userDataInstance.ConnectToolbar % 2 == 1)
            {
                userDataInstance.DisposeConnection();
                parentValues = false;
            }
            double dx1 = userDataInstance.DisposeConnection();
            double dy1 = userDataInstance.DisposeConnection();
            timer.SplitStream(dx1, dy1);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Horizontal move with one argument. Here the width is present when the count is even. For
        /// example, [w, 25] drops w and moves by (25, 0).
        /// </summary>
        private void IncreaseDevice(LineService userDataInstance, GraphicPath timer, ref bool parentValues)
        {
            if (parentValues && userDataInstance.ConnectToolbar % 2 == 0)
            {
                double dy1 = userDataInstance.DisposeConnection();
                parentValues = false;
            }
            double dx2 = userDataInstance.DisposeConnection();
            timer.SplitStream(dx2, 0);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Vertical move, the mirror of IncreaseDevice. An even count drops the leading width, and
        /// the one remaining argument moves by (0, dy).
        /// </summary>
        private void InsertSolution(LineService userDataInstance, GraphicPath timer, ref bool parentValues)
        {
            if (parentValues && userDataInstance.ConnectToolbar % 2 == 0)
            {
                userDataInstance.DisposeConnection();
                parentValues = false;
            }
            double dy1 = userDataInstance.DisposeConnection();
            timer.SplitStream(0, dy1);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Lines from consecutive (dx, dy) pairs. A single leftover value is not used as a line.
        /// For example, [10, 0, 0, 20] adds lines by (10, 0) and then (0, 20).
        /// </summary>
        private void DisposeResource(LineService userDataInstance, GraphicPath timer)
        {
            while (userDataInstance.ConnectToolbar >= 2)
            {
                double dx1 = userDataInstance.DisposeConnection();
                double dy1 = userDataInstance.DisposeConnection();
                timer.ClearDevice(dx1, dy1);
            }
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Alternating lines that start horizontal. An odd count begins with a lone horizontal
        /// line: [5, 6, 7] adds (5, 0), (0, 6), (7, 0). An even count such as [5, 6] adds (5, 0),
        /// (0, 6).
        /// </summary>
        private void UnregisterDockingPane(LineService userDataInstance, GraphicPath timer)
        {
            if (userDataInstance.ConnectToolbar % 2 == 1)
            {
                double dx1 = userDataInstance.DisposeConnection();
                timer.ClearDevice(dx1, 0);
                while (userDataInstance.ConnectToolbar > 0)
                {
                    double dy1 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(0, dy1);
                    double dx2 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(dx2, 0);
                }
            }
            else
            {
                while (userDataInstance.ConnectToolbar > 0)
                {
                    double dx1 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(dx1, 0);
                    double dy1 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(0, dy1);
                }
            }
        }

        /// <summary>
        /// Alternating lines that start vertical, the mirror of UnregisterDockingPane. For example,
        /// [5, 6, 7] adds (0, 5), (6, 0), (0, 7).
        /// </summary>
        private void ChangeStore(LineService userDataInstance, GraphicPath timer)
        {
            if (userDataInstance.ConnectToolbar % 2 == 1)
            {
                double dy1 = userDataInstance.DisposeConnection();
                timer.ClearDevice(0, dy1);
                while (userDataInstance.ConnectToolbar > 0)
                {
                    double dx1 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(dx1, 0);
                    double dy2 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(0, dy2);
                }
            }
            else
            {
                while (userDataInstance.ConnectToolbar > 0)
                {
                    double dy1 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(0, dy1);
                    double dx1 = userDataInstance.DisposeConnection();
                    timer.ClearDevice(dx1, 0);
                }
            }
        }

        /// <summary>
        /// Curves from groups of six values, each group passed to ResolveOutline in order. Fewer
        /// than six values left over are not drawn and are left for OpenMethod.
        /// </summary>
        private void ViewDatabase(LineService userDataInstance, GraphicPath timer)
        {
            while (userDataInstance.ConnectToolbar >= 6)
            {
                double adx1 = userDataInstance.DisposeConnection();
                double ady1 = userDataInstance.DisposeConnection();
                double dx1 = userDataInstance.DisposeConnection();
                double dy1 = userDataInstance.DisposeConnection();
                double dx2 = userDataInstance.DisposeConnection();
                double dy2 = userDataInstance.DisposeConnection();
                timer.ResolveOutline(adx1, ady1, dx1, dy1, dx2, dy2);
            }
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Curves followed by one line. Six values make a curve while at least eight remain, and
        /// the final two make the line. So 8 values give one curve and a line, and 14 values give
        /// two curves and a line.
        /// </summary>
        private void SplitStream(LineService userDataInstance, GraphicPath timer)
        {
            while (userDataInstance.ConnectToolbar >= 8)
            {
                double adx1 = userDataInstance.DisposeConnection();
                double ady1 = userDataInstance.DisposeConnection();
                double dx1 = userDataInstance.DisposeConnection();
                double dy1 = userDataInstance.DisposeConnection();
                double dx2 = userDataInstance.DisposeConnection();
                double dy2 = userDataInstance.DisposeConnection();
                timer.ResolveOutline(adx1, ady1, dx1, dy1, dx2, dy2);
            }
            double dx6 = userDataInstance.DisposeConnection();
            double dy6 = userDataInstance.DisposeConnection();
            timer.ClearDevice(dx6, dy6);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Lines followed by one curve. Pairs make lines while at least eight values remain, and
        /// the last six make the curve. So 8 values give one line and a curve, and 10 values give
        /// two lines and a curve.
        /// </summary>
        private void CloseWindow(LineService userDataInstance, GraphicPath timer)
        {
            while (userDataInstance.ConnectToolbar >= 8)
            {
                double adx1 = userDataInstance.DisposeConnection();
                double ady1 = userDataInstance.DisposeConnection();
                timer.ClearDevice(adx1, ady1);
            }
            double adx2 = userDataInstance.DisposeConnection();
            double ady2 = userDataInstance.DisposeConnection();
            double anx1 = userDataInstance.DisposeConnection();
            double any1 = userDataInstance.DisposeConnection();
            double anx2 = userDataInstance.DisposeConnection();
            double any2 = userDataInstance.DisposeConnection();
            timer.ResolveOutline(adx2, ady2, anx1, any1, anx2, any2);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Curves that start and end vertically. An odd count carries a leading dx for the first
        /// curve only; it is reset to 0 after use. Each group of four becomes (dx1, a, b, c, 0, d).
        /// For example, [3, 10, 20, 30, 40] gives one curve (3, 10, 20, 30, 0, 40).
        /// </summary>
        private void ClearDevice(LineService userDataInstance, GraphicPath timer)
        {
            double dx1 = 0;
            if (userDataInstance.ConnectToolbar % 2 == 1)
            {
                dx1 = userDataInstance.DisposeConnection();
            }
            while (userDataInstance.ConnectToolbar >= 4)
            {
                double dx2 = userDataInstance.DisposeConnection();
                double dy2 = userDataInstance.DisposeConnection();
                double dx3 = userDataInstance.DisposeConnection();
                double dy3 = userDataInstance.DisposeConnection();
                timer.ResolveOutline(dx1, dx2, dy2, dx3, 0, dy3);
                dx1 = 0;
            }
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Curves that start and end horizontally. An odd count carries a leading dy for the first
        /// curve only. Each group of four becomes (a, dy1, b, c, d, 0). For example, [4, 10, 20,
        /// 30, 40] gives (10, 4, 20, 30, 40, 0).
        /// </summary>
        private void RebuildSymbol(LineService userDataInstance, GraphicPath timer)
        {
            double dy1 = 0;
            if (userDataInstance.ConnectToolbar % 2 == 1)
            {
                dy1 = userDataInstance.DisposeConnection();
            }
            while (userDataInstance.ConnectToolbar >= 4)
            {
                double dxa = userDataInstance.DisposeConnection();
                double dxb = userDataInstance.DisposeConnection();
                double dyb = userDataInstance.DisposeConnection();
                double dxc = userDataInstance.DisposeConnection();
                timer.ResolveOutline(dxa, dy1, dxb, dyb, dxc, 0);
                dy1 = 0;
            }
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Curves that alternate between a vertical start and a horizontal start, beginning
        /// vertical. A count of 8n+4 or 8n+5 gives one lone curve followed by pairs, and a count of
        /// 8n or 8n+1 gives pairs only. Any other count, such as 6, draws nothing. The odd extra
        /// value becomes the last curve's trailing offset.
        /// </summary>
        private void ResolveOutline(LineService userDataInstance, GraphicPath timer)
        {
            int count = userDataInstance.ConnectToolbar;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double dx = 0;
                // With exactly five values, the extra one belongs to the only curve. It is taken
                // with ChangeDomain before DisposeConnection reads the four regular values.
                if (count == 5)
                {
                    dx = userDataInstance.ChangeDomain();
                }
                double dy1 = userDataInstance.DisposeConnection();
                double dx2 = userDataInstance.DisposeConnection();
                double dy2 = userDataInstance.DisposeConnection();
                double dx3 = userDataInstance.DisposeConnection();
                timer.ResolveOutline(0, dy1, dx2, dy2, dx3, dx);
                while (userDataInstance.ConnectToolbar >= 8)
                {
                    double dx4 = userDataInstance.DisposeConnection();
                    double dx5 = userDataInstance.DisposeConnection();
                    double dy5 = userDataInstance.DisposeConnection();
                    double dy6 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(dx4, 0, dx5, dy5, 0, dy6);
                    // After each pair, exactly five remaining values mean the next curve is the
                    // last one and carries the extra value. For example, 13 values are read as 4,
                    // then 4, then the extra plus 4.
                    dx = userDataInstance.ConnectToolbar == 5 ? userDataInstance.ChangeDomain() : 0;
                    dy1 = userDataInstance.DisposeConnection();
                    dx2 = userDataInstance.DisposeConnection();
                    dy2 = userDataInstance.DisposeConnection();
                    dx3 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(0, dy1, dx2, dy2, dx3, dx);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                // Here the pairs start vertical. When five values remain, the extra one becomes
                // the end x offset of the horizontal-start curve.
                while (userDataInstance.ConnectToolbar >= 8)
                {
                    double dy1 = userDataInstance.DisposeConnection();
                    double dx2 = userDataInstance.DisposeConnection();
                    double dy2 = userDataInstance.DisposeConnection();
                    double dx3 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(0, dy1, dx2, dy2, dx3, 0);
                    double dy = userDataInstance.ConnectToolbar == 5 ? userDataInstance.ChangeDomain() : 0;
                    double dx4 = userDataInstance.DisposeConnection();
                    double dx5 = userDataInstance.DisposeConnection();
                    double dy5 = userDataInstance.DisposeConnection();
                    double dy6 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(dx4, 0, dx5, dy5, dy, dy6);
                }
            }
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Mirror of ResolveOutline for curves that begin with a horizontal start. The same count
        /// rules pick the branch. The extra value becomes the last curve's end x when that curve
        /// starts horizontal, or its end y when it starts vertical.
        /// </summary>
        private void QuoteNode(LineService userDataInstance, GraphicPath timer)
        {
            int count = userDataInstance.ConnectToolbar;
            if ((count - 4) % 8 == 0 || (count - 4) % 8 == 1)
            {
                double dx = 0;
                if (count == 5)
                {
                    dx = userDataInstance.ChangeDomain();
                }
                double dx1 = userDataInstance.DisposeConnection();
                double dx2 = userDataInstance.DisposeConnection();
                double dy2 = userDataInstance.DisposeConnection();
                double dy3 = userDataInstance.DisposeConnection();
                timer.ResolveOutline(dx1, 0, dx2, dy2, dx, dy3);
                while (userDataInstance.ConnectToolbar >= 8)
                {
                    double dy4 = userDataInstance.DisposeConnection();
                    double dx5 = userDataInstance.DisposeConnection();
                    double dy5 = userDataInstance.DisposeConnection();
                    double dx6 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(0, dy4, dx5, dy5, dx6, 0);
                    dx = userDataInstance.ConnectToolbar == 5 ? userDataInstance.ChangeDomain() : 0;
                    dx1 = userDataInstance.DisposeConnection();
                    dx2 = userDataInstance.DisposeConnection();
                    dy2 = userDataInstance.DisposeConnection();
                    dy3 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(dx1, 0, dx2, dy2, dx, dy3);
                }
            }
            else if (count % 8 == 0 || count % 8 == 1)
            {
                while (userDataInstance.ConnectToolbar >= 8)
                {
                    double dx1 = userDataInstance.DisposeConnection();
                    double dx2 = userDataInstance.DisposeConnection();
                    double dy2 = userDataInstance.DisposeConnection();
                    double dy3 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(dx1, 0, dx2, dy2, 0, dy3);
                    double dy = userDataInstance.ConnectToolbar == 5 ? userDataInstance.ChangeDomain() : 0;
                    double dy4 = userDataInstance.DisposeConnection();
                    double dx5 = userDataInstance.DisposeConnection();
                    double dy5 = userDataInstance.DisposeConnection();
                    double dx6 = userDataInstance.DisposeConnection();
                    timer.ResolveOutline(0, dy4, dx5, dy5, dx6, dy);
                }
            }
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Two curves from twelve values read in order: the first six go to one ResolveOutline call
        /// and the next six to a second call. A thirteenth value, if present, is left for
        /// OpenMethod.
        /// </summary>
        private void LoadSolution(LineService userDataInstance, GraphicPath timer)
        {
            double adx1 = userDataInstance.DisposeConnection();
            double ady1 = userDataInstance.DisposeConnection();
            double adx2 = userDataInstance.DisposeConnection();
            double ady2 = userDataInstance.DisposeConnection();
            double adx3 = userDataInstance.DisposeConnection();
            double ady3 = userDataInstance.DisposeConnection();
            timer.ResolveOutline(adx1, ady1, adx2, ady2, adx3, ady3);

            double ady4 = userDataInstance.DisposeConnection();
            double ady5 = userDataInstance.DisposeConnection();
            double ady6 = userDataInstance.DisposeConnection();
            double ady7 = userDataInstance.DisposeConnection();
            double adx4 = userDataInstance.DisposeConnection();
            double adx5 = userDataInstance.DisposeConnection();
            timer.ResolveOutline(ady4, ady5, ady6, ady7, adx4, adx5);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Horizontal flex. Only dy2 is read: the first curve ends at the height dy2, and the
        /// second curve returns to the starting height.
        /// </summary>
        private void ToggleProject(LineService userDataInstance, GraphicPath timer)
        {
            // Seven values are read in order: dx1, dx2, dy2 and dx3 shape the first curve, and
            // dx4, dx5 and dx6 shape the second.
            double dx1 = userDataInstance.DisposeConnection();
            double dx2 = userDataInstance.DisposeConnection();
            double dy2 = userDataInstance.DisposeConnection();
            double dx3 = userDataInstance.DisposeConnection();
            double dx4 = userDataInstance.DisposeConnection();
            double dx5 = userDataInstance.DisposeConnection();
            double dx6 = userDataInstance.DisposeConnection();

            timer.ResolveOutline(dx1, 0, dx2, dy2, dx3, 0);
            timer.ResolveOutline(dx4, 0, dx5, -dy2, dx6, 0);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Flex in which the last point moves along one axis only. The axis is set by the larger of
        /// the summed offsets. For example, dx sums of 50 and dy sums of 10 put d6 on x and -10 on y.
        /// </summary>
        private void RemoveProcess(LineService userDataInstance, GraphicPath timer)
        {
            double dx1 = userDataInstance.DisposeConnection();
            double dy1 = userDataInstance.DisposeConnection();
            double dx2 = userDataInstance.DisposeConnection();
            double dy2 = userDataInstance.DisposeConnection();
            double dx3 = userDataInstance.DisposeConnection();
            double dy3 = userDataInstance.DisposeConnection();
            double dx4 = userDataInstance.DisposeConnection();
            double dy4 = userDataInstance.DisposeConnection();
            double dx5 = userDataInstance.DisposeConnection();
            double dy5 = userDataInstance.DisposeConnection();
            // v sums the five x offsets and h sums the five y offsets, which shows how far the
            // first five points have moved on each axis.
            double v = dx1 + dx2 + dx3 + dx4 + dx5;
            double h = dy1 + dy2 + dy3 + dy4 + dy5;
            double d6 = userDataInstance.DisposeConnection();
            double dx6 = 0, dy6 = 0;
            // When the sums are equal in size, d6 goes on y and the x offset returns by -v. For
            // example, sums of 20 and -20 give dx6 = -20 and dy6 = d6.
            if (Math.Abs(v) > Math.Abs(h))
            {
                dx6 = d6;
                dy6 = -h;
            }
            else
            {
                dx6 = -v;
                dy6 = d6;
            }
            timer.ResolveOutline(dx1, dy1, dx2, dy2, dx3, dy3);
            timer.ResolveOutline(dx4, dy4, dx5, dy5, dx6, dy6);
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Nine values read in order. The first curve ends flat. The second curve starts flat, its
        /// third and fourth places take the seventh and eighth values, and its last y offset
        /// cancels all three y offsets. For example, 10, 5 and 3 give a last y offset of -18.
        /// </summary>
        private void EnablePane(LineService userDataInstance, GraphicPath timer)
        {
            double dx1 = userDataInstance.DisposeConnection();
            double dy1 = userDataInstance.DisposeConnection();
            double dx2 = userDataInstance.DisposeConnection();
            double dy2 = userDataInstance.DisposeConnection();
            double dx3 = userDataInstance.DisposeConnection();
            double dx4 = userDataInstance.DisposeConnection();
            double dy5 = userDataInstance.DisposeConnection();
            double dx5 = userDataInstance.DisposeConnection();
            double dx6 = userDataInstance.DisposeConnection();

            timer.ResolveOutline(dx1, dy1, dx2, dy2, dx3, 0);
            timer.ResolveOutline(dx4, 0, dy5, dx5, dx6, -(dy1 + dy2 + dx5));
            userDataInstance.OpenMethod();
        }

        /// <summary>
        /// Accented glyph built from two charstrings. The second charstring is drawn first, then
        /// the pen moves by x,y, and then the first is drawn. The stem count is reset before each
        /// because each piece has its own hints.
        /// </summary>
        private void UpdateActivator(int userDataInstance, LineService timer, ref int parentValues, GraphicPath windowAvailable)
        {
            byte[] subrString, flexString;
            double x, y;
            // If fewer than four values are on the stack, or if either charstring lookup gives
            // null, nothing is drawn.
            CleanStore(timer, out subrString, out flexString, out x, out y);
            if (subrString != null && flexString != null)
            {
                // A nesting depth at the limit drops the whole accent and leaves only what was
                // drawn before.
                if (this.subrDepth >= MaxSubrDepth)
                {
                    return;
                }
                this.subrDepth++;
                try
                {
                    parentValues = 0;
                    ConnectToolbar(flexString, userDataInstance, timer, ref parentValues, windowAvailable);
                    windowAvailable.ViewDatabase(x, y);
                    parentValues = 0;
                    ConnectToolbar(subrString, userDataInstance, timer, ref parentValues, windowAvailable);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Reads the accent operator's arguments. With more than four values, the leading extras,
        /// such as a width, are discarded first. The last four are then read in order as x, y and
        /// two codes. For example, [w, 10, 20, 65, 97] gives x 10 and y 20, sends 65 to the
        /// parentValues out value and 97 to the timer out value.
        /// </summary>
        private void CleanStore(LineService userDataInstance, out byte[] timer, out byte[] parentValues, out double windowAvailable, out double firstLog)
        {
            int subrNumber = 0;
            int othersubrNumber = 0;
            timer = parentValues = null;
            windowAvailable = firstLog = 0;
            if (userDataInstance.ConnectToolbar >= 4)
            {
                while (userDataInstance.ConnectToolbar >= 5)
                {
                    userDataInstance.DisposeConnection();
                }
                windowAvailable = userDataInstance.DisposeConnection();
                firstLog = userDataInstance.DisposeConnection();
                othersubrNumber = (int)userDataInstance.DisposeConnection();
                subrNumber = (int)userDataInstance.DisposeConnection();
                // Each code passes through SplitFunction before ShowAspect fetches the bytes for
                // it.
                subrNumber = this.timer.SplitFunction(subrNumber);
                timer = this.timer.ShowAspect(subrNumber);
                othersubrNumber = this.timer.SplitFunction(othersubrNumber);
                parentValues = this.timer.ShowAspect(othersubrNumber);
            }
        }

        /// <summary>
        /// Calls a local subroutine. The index is taken with ChangeDomain and, together with the
        /// glyph's gid, selects bytes through SearchStore. A null result or reaching MaxSubrDepth
        /// skips the call; the popped index is still gone.
        /// </summary>
        private void DeleteDomain(int userDataInstance, LineService timer, ref int parentValues, GraphicPath windowAvailable)
        {
            int ix = (int)timer.ChangeDomain();
            byte[] subrs = this.timer.SearchStore(userDataInstance, ix, true);
            if (subrs != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    ConnectToolbar(subrs, userDataInstance, timer, ref parentValues, windowAvailable);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Global subroutine call. It works like DeleteDomain but looks the index up with
        /// SelectDialog and does not use the gid.
        /// </summary>
        private void DeployAction(int userDataInstance, LineService timer, ref int parentValues, GraphicPath windowAvailable)
        {
            int ix = (int)timer.ChangeDomain();
            byte[] subrs = this.timer.SelectDialog(ix, true);
            if (subrs != null && this.subrDepth < MaxSubrDepth)
            {
                this.subrDepth++;
                try
                {
                    ConnectToolbar(subrs, userDataInstance, timer, ref parentValues, windowAvailable);
                }
                finally
                {
                    this.subrDepth--;
                }
            }
        }

        /// <summary>
        /// Logical and: pops two values and pushes 1 only when both are nonzero, otherwise 0.
        /// </summary>
        private void SaveServer(LineService userDataInstance)
        {
            double b2 = userDataInstance.ChangeDomain();
            if (userDataInstance.ChangeDomain() != 0 && b2 != 0)
            {
                userDataInstance.TestProcess(1);
            }
            else
            {
                userDataInstance.TestProcess(0);
            }
        }

        /// <summary>
        /// Logical or: pushes 1 when either popped value is nonzero, otherwise 0.
        /// </summary>
        private void NavigateAction(LineService userDataInstance)
        {
            double b2 = userDataInstance.ChangeDomain();
            if (userDataInstance.ChangeDomain() != 0 || b2 != 0)
            {
                userDataInstance.TestProcess(1);
            }
            else
            {
                userDataInstance.TestProcess(0);
            }
        }

        /// <summary>
        /// Logical not: pushes 1 for a zero value and 0 for any other value.
        /// </summary>
        private void PrintPath(LineService userDataInstance)
        {
            if (userDataInstance.ChangeDomain() != 0)
            {
                userDataInstance.TestProcess(0);
            }
            else
            {
                userDataInstance.TestProcess(1);
            }
        }

        /// <summary>
        /// Equality: pushes 1 only when the two popped values are exactly equal as doubles.
        /// </summary>
        private void CheckEmulator(LineService userDataInstance)
        {
            double b2 = userDataInstance.ChangeDomain();
            if (userDataInstance.ChangeDomain() == b2)
            {
                userDataInstance.TestProcess(1);
            }
            else
            {
                userDataInstance.TestProcess(0);
            }
        }

        /// <summary>
        /// Conditional choice over four values. For example, [100, 200, 3, 5] pops 5, 3, 200 and
        /// 100. Since 3 &lt;= 5, it pushes 100, the deepest value; otherwise it would push 200.
        /// </summary>
        private void SplitSolution(LineService userDataInstance)
        {
            double v2 = userDataInstance.ChangeDomain();
            double v1 = userDataInstance.ChangeDomain();
            double s1 = userDataInstance.ChangeDomain();
            double s2 = userDataInstance.ChangeDomain();
            if (v1 <= v2)
            {
                userDataInstance.TestProcess(s2);
            }
            else
            {
                userDataInstance.TestProcess(s1);
            }
        }

        /// <summary>
        /// Stores into the transient array. The index is popped first and the value second. An
        /// index outside 0 to 63 still uses up both values but stores nothing. The int cast
        /// truncates, so 2.7 writes slot 2.
        /// </summary>
        private void ViewPane(LineService userDataInstance)
        {
            int i = (int)userDataInstance.ChangeDomain();
            double value = userDataInstance.ChangeDomain();
            if (i >= 0 && i < this.parentValues.Length)
            {
                this.parentValues[i] = value;
            }
        }

        /// <summary>
        /// Pushes slot i back onto the stack. An out-of-range index is consumed and nothing is
        /// pushed. An unset slot holds 0 or a value left from an earlier glyph.
        /// </summary>
        private void RemoveStore(LineService userDataInstance)
        {
            int i = (int)userDataInstance.ChangeDomain();
            if (i >= 0 && i < this.parentValues.Length)
            {
                userDataInstance.TestProcess(this.parentValues[i]);
            }
        }


        /// <summary>
        /// Replaces the popped value with its absolute value.
        /// </summary>
        private void NavigateCondition(LineService userDataInstance)
        {
            double v = userDataInstance.ChangeDomain();
            userDataInstance.TestProcess(Math.Abs(v));
        }

        /// <summary>
        /// Addition. The first value popped is the second operand; the order matters only for
        /// subtraction and division.
        /// </summary>
        private void ResolveSelection(LineService userDataInstance)
        {
            double v2 = userDataInstance.ChangeDomain();
            double v1 = userDataInstance.ChangeDomain();
            userDataInstance.TestProcess(v1 + v2);
        }

        /// <summary>
        /// Subtraction v1 - v2, where v2 was pushed last. For example, [10, 3] gives 7.
        /// </summary>
        private void SearchTextFile(LineService userDataInstance)
        {
            double v2 = userDataInstance.ChangeDomain();
            double v1 = userDataInstance.ChangeDomain();
            userDataInstance.TestProcess(v1 - v2);
        }

        /// <summary>
        /// Division with the same operand order as subtraction. A zero divisor pushes 0 instead of
        /// an infinity or NaN.
        /// </summary>
        private void DisableAssembly(LineService userDataInstance)
        {
            double v2 = userDataInstance.ChangeDomain();
            double v1 = userDataInstance.ChangeDomain();
            if (v2 == 0)
            {
                userDataInstance.TestProcess(0);
            }
            else
            {
                userDataInstance.TestProcess(v1 / v2);
            }
        }

        /// <summary>
        /// Replaces the popped value with its negation.
        /// </summary>
        private void DetachBitmap(LineService userDataInstance)
        {
            double v = userDataInstance.ChangeDomain();
            userDataInstance.TestProcess(-v);
        }

        /// <summary>
        /// Pushes a pseudo-random value in (0, 1]. NextDouble gives a value in [0, 1), and an exact
        /// 0 after the float cast is replaced by 1. A new Random is created on every call.
        /// </summary>
        private void SaveDatabase(LineService userDataInstance)
        {
            float v = (float)new Random().NextDouble();
            if (v == 0)
            {
                v = 1;
            }
            userDataInstance.TestProcess(v);
        }

        /// <summary>
        /// Multiplication of the two popped values.
        /// </summary>
        private void HideDatabase(LineService userDataInstance)
        {
            double v1 = userDataInstance.ChangeDomain();
            double v2 = userDataInstance.ChangeDomain();
            userDataInstance.TestProcess(v1 * v2);
        }

        /// <summary>
        /// Square root with negative input clamped to 0, so -4 gives 0. The result is narrowed to
        /// float before it is pushed.
        /// </summary>
        private void FindControl(LineService userDataInstance)
        {
            double v = userDataInstance.ChangeDomain();
            if (v < 0)
            {
                v = 0;
            }
            userDataInstance.TestProcess((float)Math.Sqrt(v));
        }

        /// <summary>
        /// Pops the top value and discards it.
        /// </summary>
        private void ChangeSymbol(LineService userDataInstance)
        {
            double v = userDataInstance.ChangeDomain();
        }

        /// <summary>
        /// The two popped values are pushed back in the order they were popped, which swaps them:
        /// [a, b] becomes [b, a].
        /// </summary>
        private void FormatBookmark(LineService userDataInstance)
        {
            double v1 = userDataInstance.ChangeDomain();
            double v2 = userDataInstance.ChangeDomain();
            userDataInstance.TestProcess(v1);
            userDataInstance.TestProcess(v2);
        }

        /// <summary>
        /// Copies a value counted from the top of the stack. After the index is popped, index 0
        /// repeats the top value. A negative or too large index is treated as 0. For example, [7,
        /// 8, 9, 2] becomes [7, 8, 9, 7].
        /// </summary>
        private void ConnectStore(LineService userDataInstance)
        {
            int i = (int)userDataInstance.ChangeDomain();
            if (i < 0 || i >= userDataInstance.ConnectToolbar)
            {
                i = 0;
            }
            userDataInstance.TestProcess(userDataInstance[userDataInstance.ConnectToolbar - i - 1]);
        }

        /// <summary>
        /// The top value is the shift j and the value below it is the count n. InsertSolution
        /// receives n first and j second. A count of 0 or below only consumes the two values.
        /// </summary>
        private void ListDisk(LineService userDataInstance)
        {
            int j = (int)userDataInstance.ChangeDomain();
            int n = (int)userDataInstance.ChangeDomain();
            if (n > 0)
            {
                userDataInstance.InsertSolution(n, j);
            }
        }

        /// <summary>
        /// Pushes the value returned by BatchBuildQueue, which leaves the stack one entry longer.
        /// </summary>
        private void UpdateWindow(LineService userDataInstance)
        {
            userDataInstance.TestProcess(userDataInstance.BatchBuildQueue());
        }
    }
}
