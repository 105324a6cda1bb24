/*
 * Interprets Type 2 charstring bytecode to build glyph outlines for a font held in a
 * NetworkLoader. UpdateDomain picks the glyph's bytes and calls path.RegisterToolbar. It then runs
 * Execute over the bytes, hands the path a matrix built from the font and its first
 * ReplaceAssistant entry, and adds the result of BuildTemplate to the glyph. Execute decodes
 * numbers into an XmlFileScope stack and sends each operator byte to its own method. Path
 * operators pass deltas to ExtensibleGraphicPath, hint operators only count stems, and arithmetic
 * operators work on the stack and transientArray. Subroutine calls and accent composition re-enter
 * Execute with the same stack, stem count and path, bounded by subroutineDepth and guarded by
 * composingAccent.
 */
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using System;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds the state that nested Execute calls share: the transient array, the subroutine depth
    /// and the accent flag.
    /// </summary>
    internal class WindowDictionary
    {
        byte[] reservedBytes;

        /// <summary>
        /// Source of glyph bytes, subroutines, matrices and the index mapping used by UpdateDomain.
        /// </summary>
        NetworkLoader font;

        /// <summary>
        /// Storage for the Put and Get operators, with 64 slots; both ignore indices outside 0..63.
        /// </summary>
        double[] transientArray;

        /// <summary>
        /// Upper bound on nested subroutine calls; a call made at depth 10 or more is skipped
        /// rather than run.
        /// </summary>
        const int MaxSubroutineDepth = 10;

        /// <summary>
        /// Current nesting of subroutine calls, raised and lowered around each nested Execute and
        /// reset to 0 while an accent component runs.
        /// </summary>
        int subroutineDepth;

        /// <summary>
        /// Set while EndChar runs the two components of an accented glyph, so an endchar inside
        /// them does not start another composition.
        /// </summary>
        bool composingAccent;

        /// <summary>
        /// Keeps the font and allocates the fixed-size buffers.
        /// </summary>
        internal WindowDictionary(NetworkLoader fontData)
        {
            font = fontData;
            reservedBytes = new byte[32];
            transientArray = new double[64];
        }

        /// <summary>
        /// Builds a GlyphDefinition for glyphIndex; every early exit returns a GlyphDefinition with
        /// nothing added to ListControl.
        /// </summary>
        internal GlyphDefinition UpdateDomain(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition glyph = new GlyphDefinition();

            bool mapped = false;

            // When CopyNetwork.syncObjectInstance isn't 0xFFFF and SaveFunction.childMessage is
            // present, the index goes through SaveFunction.ProcessControl, and the UnregisterIcon
            // bound check below is skipped.
            if (font.CopyNetwork.syncObjectInstance != 0xFFFF && font.SaveFunction.childMessage != null)
            {
                // Index 0 is left as it is but still counts as mapped.
                if (glyphIndex != 0)
                {
                    glyphIndex = font.SaveFunction.ProcessControl((UInt16)glyphIndex);
                    // A nonzero index that maps to 0 yields an empty glyph.
                    if (glyphIndex == 0)
                    {
                        return glyph;
                    }
                }

                mapped = true;
            }

            // Unmapped indices must be below font.UnregisterIcon; with 300 there, index 299
            // proceeds and index 300 returns empty.
            if (!mapped && glyphIndex >= font.UnregisterIcon)
            {
                return glyph;
            }

            // A null result means no outline is drawn, and the empty glyph is returned.
            byte[] charString = font.RemoveQueue(glyphIndex);

            if (charString != null)
            {
                // Selects the local subroutine set that CallLocalSubroutine passes to font.Change.
                int dictionaryIndex = font.OrderClient(glyphIndex);

                int stemCount = 0;

                // One operand stack serves the whole glyph, including its subroutines and accent
                // components.
                XmlFileScope stack = new XmlFileScope();

                // path.RegisterToolbar is called before any outline operator reaches the path.
                path.RegisterToolbar();

                try
                {
                    // If Execute or anything after it throws, the catch below drops the exception
                    // and the glyph comes back without an entry in ListControl.
                    Execute(charString, dictionaryIndex, stack, ref stemCount, path);

                    // Starts from CopyNetwork.managerList; the block below may combine it with
                    // another matrix or replace it.
                    PdfMatrix fontMatrix = font.CopyNetwork.managerList;

                    // The first ReplaceAssistant entry's managerList, when present, changes the
                    // matrix: it is combined with the font matrix through Multiply when
                    // CopyNetwork.dataCache is set, and used in its place otherwise.
                    if (font.ReplaceAssistant != null && font.ReplaceAssistant.Count > 0)
                    {
                        ConnectionQueue fontDict = font.ReplaceAssistant[0];

                        if (fontDict != null && fontDict.managerList != null)
                        {
                            if (font.CopyNetwork.dataCache)
                            {
                                // Multiply is called on a new PdfMatrix built from the font
                                // matrix, not on CopyNetwork.managerList itself.
                                fontMatrix = new PdfMatrix(fontMatrix);

                                fontMatrix.Multiply(fontDict.managerList);
                            }
                            else
                            {
                                fontMatrix = fontDict.managerList;
                            }
                        }
                    }

                    PdfMatrix glyphMatrix = new PdfMatrix(fontMatrix);

                    // path.OpenVector receives the matrix only after every charstring operator has
                    // run, just before BuildTemplate.
                    path.OpenVector(glyphMatrix);

                    // BuildTemplate's result is the only thing added to the glyph.
                    glyph.ListControl.Add(path.BuildTemplate());
                }
                catch
                {
                }
            }

            return glyph;
        }

        /// <summary>
        /// Runs one charstring: bytes 32 to 255 and byte 28 produce numbers handed to UpdateSymbol,
        /// and the other bytes are operators. The loop index i must advance past every operand byte
        /// a case reads after v, or those bytes would be decoded again as numbers or operators.
        /// </summary>
        void Execute(byte[] code, int dictionaryIndex, XmlFileScope stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            // Local to each call, so every subroutine or accent component that re-enters Execute
            // starts with it true again. Stem and move handlers clear it once they have removed a
            // leading width value.
            bool widthPending = true;

            int v = 0;

            double op = 0.0;

            for (int i = 0; i < code.Length; i++)
            {
                v = code[i];

                // One-byte integers are v - 139, so 32 gives -107, 139 gives 0 and 246 gives 107.
                if (v >= 32 && v <= 246)
                {
                    op = v - 139;

                    stack.UpdateSymbol(op);
                }
                else 
                {
                    // Two-byte positive form: (v - 247) * 256 + w + 108. For example, 247 with w 0
                    // gives 108, and 250 with w 255 gives 3*256 + 255 + 108 = 1131.
                    if (v >= 247 && v <= 250)
                    {
                        int w = code[i + 1];

                        op = (v - 247) * 256 + w + 108;

                        stack.UpdateSymbol(op);

                        i++;
                    }
                    else if (v >= 251 && v <= 254)
                    {
                        // Negative counterpart of the form above: 251 with w 0 gives -108, and 254
                        // with w 255 gives -1131.
                        int w = code[i + 1];

                        op = -(v - 251) * 256 - w - 108;

                        stack.UpdateSymbol(op);

                        i++;
                    }
                    else
                    {
                        switch (v)
                        {
                            // These operator bytes are passed over with no effect on the stack or
                            // path.
                            case 2:
                                continue;

                            case 9:
                                continue;

                            case 11:
                                continue;

                            case 13:
                                continue;

                            case 15:
                                continue;

                            case 16:
                                continue;

                            case 17:
                                continue;

                            case 255:
                                // 16.16 fixed point: a signed 16-bit integer part, then a 16-bit
                                // fraction. Bytes 00 01 80 00 give 1 + 32768/65536 = 1.5. The
                                // fraction is divided at float precision before it is added.
                                short idx = (short)((code[i + 1] << 8) + code[i + 2]);

                                int dcache = (code[i + 3] << 8) + code[i + 4];

                                op = idx + dcache / 65536.0f;

                                stack.UpdateSymbol(op);

                                i += 4;
                                break;

                            case 28:
                                // Signed 16-bit integer from the next two bytes, high byte first;
                                // FF FE gives -2.
                                op = (short)((code[i + 1] << 8) + code[i + 2]);

                                stack.UpdateSymbol(op);

                                i += 2;
                                break;

                            case 1:
                                // Bytes 1 and 18 both count horizontal stems, and bytes 3 and 23
                                // both count vertical ones.
                                HorizontalStems(stack, ref stemCount, ref widthPending);
                                break;

                            case 3:
                                VerticalStems(stack, ref stemCount, ref widthPending);
                                break;

                            case 4:
                                VerticalMoveTo(stack, path, ref widthPending);
                                break;

                            case 5:
                                LineTo(stack, path);
                                break;

                            case 6:
                                HorizontalLineTo(stack, path);
                                break;

                            case 7:
                                VerticalLineTo(stack, path);
                                break;

                            case 8:
                                CurveTo(stack, path);
                                break;

                            case 10:
                                CallLocalSubroutine(dictionaryIndex, stack, ref stemCount, path);
                                break;

                            case 12:
                                // Escape operator: the next byte picks the operation, and the i++
                                // below steps over that byte whether or not a case matched.
                                switch (code[i + 1])
                                {
                                    case 3:
                                        And(stack);
                                        break;

                                    case 4:
                                        Or(stack);
                                        break;

                                    case 5:
                                        Not(stack);
                                        break;

                                    case 9:
                                        Abs(stack);
                                        break;

                                    case 10:
                                        Add(stack);
                                        break;

                                    case 11:
                                        Subtract(stack);
                                        break;

                                    case 12:
                                        Divide(stack);
                                        break;

                                    case 14:
                                        Negate(stack);
                                        break;

                                    case 15:
                                        Equal(stack);
                                        break;

                                    case 18:
                                        Drop(stack);
                                        break;

                                    case 20:
                                        Put(stack);
                                        break;

                                    case 21:
                                        Get(stack);
                                        break;

                                    case 22:
                                        IfElse(stack);
                                        break;

                                    case 23:
                                        RandomValue(stack);
                                        break;

                                    case 24:
                                        Multiply(stack);
                                        break;

                                    case 26:
                                        SquareRoot(stack);
                                        break;

                                    case 27:
                                        Duplicate(stack);
                                        break;

                                    case 28:
                                        Exchange(stack);
                                        break;

                                    case 29:
                                        Index(stack);
                                        break;

                                    case 30:
                                        Roll(stack);
                                        break;

                                    case 34:
                                        HFlex(stack, path);
                                        break;

                                    case 35:
                                        Flex(stack, path);
                                        break;

                                    case 36:
                                        HFlex1(stack, path);
                                        break;

                                    case 37:
                                        Flex1(stack, path);
                                        break;
                                }
                                i++;
                                break;

                            case 14:
                                EndChar(dictionaryIndex, stack, ref stemCount, path);
                                break;

                            case 18:
                                HorizontalStems(stack, ref stemCount, ref widthPending);
                                break;

                            case 19:
                                // The returned count of mask bytes is skipped so those bytes are
                                // not decoded as numbers or operators.
                                i += HintMask(stack, ref stemCount, ref widthPending);
                                break;

                            case 20:
                                i += CounterMask(stack, ref stemCount, ref widthPending);
                                break;

                            case 21:
                                MoveTo(stack, path, ref widthPending);
                                break;

                            case 22:
                                HorizontalMoveTo(stack, path, ref widthPending);
                                break;

                            case 23:
                                VerticalStems(stack, ref stemCount, ref widthPending);
                                break;

                            case 24:
                                CurveLine(stack, path);
                                break;

                            case 25:
                                LineCurve(stack, path);
                                break;

                            case 26:
                                VvCurveTo(stack, path);
                                break;

                            case 27:
                                HhCurveTo(stack, path);
                                break;

                            case 29:
                                CallGlobalSubroutine(dictionaryIndex, stack, ref stemCount, path);
                                break;

                            case 30:
                                VhCurveTo(stack, path);
                                break;

                            case 31:
                                HvCurveTo(stack, path);
                                break;
                            // Any other byte is passed over as well.
                            default:
                                continue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts stem hints without recording them, adding one to stemCount for each pair of
        /// values taken. An odd count while widthPending means the extra value is the width, which
        /// is removed with OpenVector; for example, 5 values drop one and add 2 stems.
        /// </summary>
        void HorizontalStems(XmlFileScope stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && (stack.ProcessControl % 2) == 1)
            {
                stack.OpenVector();

                widthPending = false;
            }

            while (stack.ProcessControl > 0)
            {
                stemCount++;

                double dx = stack.BuildPlugin();

                double dy = stack.BuildPlugin();
            }
        }

        /// <summary>
        /// Same handling as HorizontalStems. Vertical and horizontal stems share one stemCount,
        /// which HintMask and CounterMask use to size their masks.
        /// </summary>
        void VerticalStems(XmlFileScope stack, ref int stemCount, ref bool widthPending)
        {
            if (widthPending && (stack.ProcessControl % 2) == 1)
            {
                stack.OpenVector();

                widthPending = false;
            }

            while (stack.ProcessControl > 0)
            {
                stemCount++;
                double dx = stack.BuildPlugin();
                double dy = stack.BuildPlugin();
            }
        }

        /// <summary>
        /// Values still on the stack are counted as vertical stems first. Returns the mask length
        /// at one bit per stem, rounded up to whole bytes: 10 stems give (10 - 1) / 8 + 1 = 2
        /// bytes, 8 stems give 1, and none give 0.
        /// </summary>
        int HintMask(XmlFileScope stack, ref int stemCount, ref bool widthPending)
        {
            int i = 0;

            if (stack.ProcessControl > 0)
            {
                VerticalStems(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                i = (stemCount - 1) / 8 + 1;
            }

            stack.AllocateToolbox();

            return i;
        }

        /// <summary>
        /// Works like HintMask; the returned byte count lets Execute step over the counter mask.
        /// </summary>
        int CounterMask(XmlFileScope stack, ref int stemCount, ref bool widthPending)
        {
            int i = 0;

            if (stack.ProcessControl > 0)
            {
                VerticalStems(stack, ref stemCount, ref widthPending);
            }

            if (stemCount > 0)
            {
                i = (stemCount - 1) / 8 + 1;
            }

            stack.AllocateToolbox();

            return i;
        }

        /// <summary>
        /// Takes two values with OpenVector, as dx then dy, for path.ExitClient. A third value
        /// present while widthPending counts as the width and is removed first.
        /// </summary>
        void MoveTo(XmlFileScope stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending && (stack.ProcessControl % 2) == 1)
            {
                stack.OpenVector();

                widthPending = false;
            }

            double dx = stack.OpenVector();

            double dy = stack.OpenVector();

            path.ExitClient(dx, dy);

            // Called after the operator has used its operands, as most path operators here do.
            stack.AllocateToolbox();
        }

        /// <summary>
        /// Takes one value for x. An even count while widthPending means a width precedes it, so 2
        /// values drop the first and move by the second.
        /// </summary>
        void HorizontalMoveTo(XmlFileScope stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.ProcessControl % 2) == 0)
                {
                    stack.OpenVector();

                    widthPending = false;
                }
            }

            double dx = stack.OpenVector();

            path.ExitClient(dx, 0);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Takes one value for y after dropping a leading width when the count is even; the local
        /// named dx carries that y delta.
        /// </summary>
        void VerticalMoveTo(XmlFileScope stack, ExtensibleGraphicPath path, ref bool widthPending)
        {
            if (widthPending)
            {
                if ((stack.ProcessControl % 2) == 0)
                {
                    double dy = stack.OpenVector();

                    widthPending = false;
                }
            }

            double dx = stack.OpenVector();

            path.ExitClient(0, dx);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Each pair of values becomes one line through path.ReduceWindow, so 6 values make 3
        /// lines.
        /// </summary>
        void LineTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            while (stack.ProcessControl >= 2)
            {
                double dx = stack.OpenVector();

                double dy = stack.OpenVector();

                path.ReduceWindow(dx, dy);
            }

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Lines alternate between horizontal and vertical. With an odd count, a b c gives (a,0),
        /// (0,b), (c,0); with an even count, a b c d gives (a,0), (0,b), (c,0), (0,d). Unlike most
        /// operators here, it does not call AllocateToolbox.
        /// </summary>
        void HorizontalLineTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            if ((stack.ProcessControl % 2) == 1)
            {
                double dx = stack.OpenVector();

                path.ReduceWindow(dx, 0);

                while (stack.ProcessControl > 0)
                {
                    double dy = stack.OpenVector();

                    path.ReduceWindow(0, dy);

                    dx = stack.OpenVector();

                    path.ReduceWindow(dx, 0);
                }
            }
            else
            {
                while (stack.ProcessControl > 0)
                {
                    double dx = stack.OpenVector();

                    path.ReduceWindow(dx, 0);

                    double dy = stack.OpenVector();

                    path.ReduceWindow(0, dy);
                }
            }
        }

        /// <summary>
        /// Counterpart of HorizontalLineTo that starts vertical: a b c gives (0,a), (b,0), (0,c).
        /// </summary>
        void VerticalLineTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            if ((stack.ProcessControl % 2) == 1)
            {
                double dy = stack.OpenVector();

                path.ReduceWindow(0, dy);

                while (stack.ProcessControl > 0)
                {
                    double dx = stack.OpenVector();

                    path.ReduceWindow(dx, 0);

                    dy = stack.OpenVector();

                    path.ReduceWindow(0, dy);
                }
            }
            else
            {
                while (stack.ProcessControl > 0)
                {
                    double dy = stack.OpenVector();

                    path.ReduceWindow(0, dy);
                    
                    double dx = stack.OpenVector();

                    path.ReduceWindow(dx, 0);
                }
            }
        }

        /// <summary>
        /// Every six values make one curve for path.RebuildProject, as two control-point deltas and
        /// an end delta; 12 values make 2 curves.
        /// </summary>
        void CurveTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            while (stack.ProcessControl >= 6)
            {
                double dx1 = stack.OpenVector();

                double dy1 = stack.OpenVector();

                double dx2 = stack.OpenVector();

                double dy2 = stack.OpenVector();

                double dx3 = stack.OpenVector();

                double dy3 = stack.OpenVector();

                path.RebuildProject(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Draws curves while at least eight values remain, then the last two make a line. With 8
        /// values, one curve leaves 2, which is below 8, so those 2 form the closing line.
        /// </summary>
        void CurveLine(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            while (stack.ProcessControl >= 8)
            {
                double dx1 = stack.OpenVector();

                double dy1 = stack.OpenVector();

                double dx2 = stack.OpenVector();

                double dy2 = stack.OpenVector();

                double dx3 = stack.OpenVector();

                double dy3 = stack.OpenVector();

                path.RebuildProject(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            double dxe = stack.OpenVector();

            double dye = stack.OpenVector();

            path.ReduceWindow(dxe, dye);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Draws lines while at least eight values remain, then the last six make a curve. With 10
        /// values, one line is drawn at 10, another at 8, and the curve comes from the remaining 6.
        /// </summary>
        void LineCurve(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            while (stack.ProcessControl >= 8)
            {
                double d1 = stack.OpenVector();

                double d2 = stack.OpenVector();

                path.ReduceWindow(d1, d2);
            }

            double dx1 = stack.OpenVector();

            double dy1 = stack.OpenVector();

            double dx2 = stack.OpenVector();

            double dy2 = stack.OpenVector();

            double dx3 = stack.OpenVector();

            double dy3 = stack.OpenVector();

            path.RebuildProject(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Curves that start and end vertically: each group of four supplies dy1, dx2, dy2 and dy3,
        /// with dx3 fixed at 0. An odd count puts an extra leading value into the first curve's dx1
        /// only, so a b c d e gives one curve (a, b, c, d, 0, e).
        /// </summary>
        void VvCurveTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            double mm = 0;

            if ((stack.ProcessControl % 2) == 1)
            {
                mm = stack.OpenVector();
            }

            while (stack.ProcessControl >= 4)
            {
                double d1 = stack.OpenVector();

                double d2 = stack.OpenVector();

                double d3 = stack.OpenVector();

                double d4 = stack.OpenVector();

                path.RebuildProject(mm, d1, d2, d3, 0, d4);

                mm = 0;
            }

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Horizontal counterpart: each group of four supplies dx1, dx2, dy2 and dx3, with dy3 at
        /// 0, and an odd leading value sets only the first curve's dy1.
        /// </summary>
        void HhCurveTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            double mm = 0;

            if ((stack.ProcessControl % 2) == 1)
            {
                mm = stack.OpenVector();
            }

            while (stack.ProcessControl >= 4)
            {
                double d1 = stack.OpenVector();

                double d2 = stack.OpenVector();

                double d3 = stack.OpenVector();

                double d4 = stack.OpenVector();

                path.RebuildProject(d1, mm, d2, d3, d4, 0);

                mm = 0;
            }

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Draws curves whose start tangents alternate between vertical and horizontal. C#
        /// evaluates arguments left to right, so the OpenVector calls inside each RebuildProject
        /// call take values in parameter order.
        /// </summary>
        void VhCurveTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            int argCount = stack.ProcessControl;

            // C# remainders keep the dividend's sign. Counts 4, 5, 12 and 13 match this branch,
            // which begins with a vertical-start curve, while 8, 9, 16 and 17 match the next one.
            // A count of 3 gives -1 and then 3, so it matches neither branch and nothing is drawn.
            if (((argCount - 4) % 8) == 0 || ((argCount - 4) % 8) == 1)
            {
                double lastDelta = 0;

                // With exactly five values, the extra one is taken with BuildPlugin before the
                // four curve values and becomes the final end delta of that curve.
                if (argCount == 5)
                {
                    lastDelta = stack.BuildPlugin();
                }

                path.RebuildProject(0, stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), lastDelta);

                // With 13 values, the first curve uses 4 and leaves 9. The loop's first curve uses
                // 4 and leaves 5, so the extra value is taken as lastDelta and the last 4 form the
                // closing curve.
                while (stack.ProcessControl >= 8)
                {
                    path.RebuildProject(stack.OpenVector(), 0, stack.OpenVector(), stack.OpenVector(), 0, stack.OpenVector());

                    lastDelta = (stack.ProcessControl == 5) ? stack.BuildPlugin() : 0;

                    path.RebuildProject(0, stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), lastDelta);
                }
            }
            else if ((argCount % 8) == 0 || (argCount % 8) == 1)
            {
                // Each group of eight forms a vertical-start curve followed by a horizontal-start
                // curve; when five values remain, the extra one becomes the second curve's final
                // dx3.
                while (stack.ProcessControl >= 8)
                {
                    path.RebuildProject(0, stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), 0);

                    double lastDelta = (stack.ProcessControl == 5) ? stack.BuildPlugin() : 0;

                    path.RebuildProject(stack.OpenVector(), 0, stack.OpenVector(), stack.OpenVector(), lastDelta, stack.OpenVector());
                }
            }

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Same shapes as VhCurveTo with the starting direction swapped, so the first curve starts
        /// horizontally.
        /// </summary>
        void HvCurveTo(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            int argCount = stack.ProcessControl;

            if ((argCount - 4) % 8 == 0 || (argCount - 4) % 8 == 1) 
            {
                double lastDelta = 0;

                if (argCount == 5)
                {
                    lastDelta = stack.BuildPlugin();
                }

                path.RebuildProject(stack.OpenVector(), 0, stack.OpenVector(), stack.OpenVector(), lastDelta, stack.OpenVector());

                while (stack.ProcessControl >= 8)
                {
                    path.RebuildProject(0, stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), 0);

                    lastDelta = (stack.ProcessControl == 5) ? stack.BuildPlugin() : 0;

                    path.RebuildProject(stack.OpenVector(), 0, stack.OpenVector(), stack.OpenVector(), lastDelta, stack.OpenVector());
                }
            }
            else if (argCount % 8 == 0 || argCount % 8 == 1)
            {
                while (stack.ProcessControl >= 8)
                {
                    path.RebuildProject(stack.OpenVector(), 0, stack.OpenVector(), stack.OpenVector(), 0, stack.OpenVector());

                    double lastDelta = (stack.ProcessControl == 5) ? stack.BuildPlugin() : 0;

                    path.RebuildProject(0, stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), stack.OpenVector(), lastDelta);
                }
            }

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Two consecutive curves from twelve values, six per curve, in the same layout as CurveTo.
        /// </summary>
        void Flex(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.OpenVector();

            double dy1 = stack.OpenVector();

            double dx2 = stack.OpenVector();

            double dy2 = stack.OpenVector();

            double dx3 = stack.OpenVector();

            double dy3 = stack.OpenVector();

            path.RebuildProject(dx1, dy1, dx2, dy2, dx3, dy3);

            dx1 = stack.OpenVector();

            dy1 = stack.OpenVector();

            dx2 = stack.OpenVector();

            dy2 = stack.OpenVector();

            dx3 = stack.OpenVector();

            dy3 = stack.OpenVector();

            path.RebuildProject(dx1, dy1, dx2, dy2, dx3, dy3);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// Horizontal flex: the first curve rises by dy2 in y and the second drops back by dy2, so
        /// the flex ends at the starting height.
        /// </summary>
        void HFlex(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.OpenVector();

            double dx2 = stack.OpenVector();

            double dy2 = stack.OpenVector();

            double dx3 = stack.OpenVector();

            double dx4 = stack.OpenVector();

            double dx5 = stack.OpenVector();

            double dx6 = stack.OpenVector();

            // The y deltas dy1, dy3, dy4 and dy6 are fixed at 0 here.
            path.RebuildProject(dx1, 0, dx2, dy2, dx3, 0);

            path.RebuildProject(dx4, 0, dx5, -dy2, dx6, 0);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// The last point moves along whichever axis moved more in total. For example, summed dx 50
        /// and dy 10 put m in x, bringing y back to its start.
        /// </summary>
        void Flex1(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.OpenVector();

            double dy1 = stack.OpenVector();

            double dx2 = stack.OpenVector();

            double dy2 = stack.OpenVector();

            double dx3 = stack.OpenVector();

            double dy3 = stack.OpenVector();

            double dx4 = stack.OpenVector();

            double dy4 = stack.OpenVector();

            double dx5 = stack.OpenVector();

            double dy5 = stack.OpenVector();

            // A tie between the two magnitudes goes to the else branch, which puts m in y and
            // returns x to its start.
            double dxSum = dx1 + dx2 + dx3 + dx4 + dx5;

            double dySum = dy1 + dy2 + dy3 + dy4 + dy5;

            double m = stack.OpenVector();

            double dx6 = 0;

            double dy6 = 0;

            if (Math.Abs(dxSum) > Math.Abs(dySum))
            {
                dx6 = m;
                dy6 = -dySum;
            }
            else
            {
                dx6 = -dxSum;
                dy6 = m;
            }

            path.RebuildProject(dx1, dy1, dx2, dy2, dx3, dy3);

            path.RebuildProject(dx4, dy4, dx5, dy5, dx6, dy6);

            stack.AllocateToolbox();
        }

        /// <summary>
        /// The second curve moves by d2 in y, and its end point returns to the starting height.
        /// </summary>
        void HFlex1(XmlFileScope stack, ExtensibleGraphicPath path)
        {
            double dx1 = stack.OpenVector();

            double dy1 = stack.OpenVector();

            double dx2 = stack.OpenVector();

            double dy2 = stack.OpenVector();

            double dx3 = stack.OpenVector();

            double d = stack.OpenVector();

            double d1 = stack.OpenVector();

            double d2 = stack.OpenVector();

            double d3 = stack.OpenVector();

            // The first curve ends at height dy1 + dy2, and the second curve's end delta of -(dy1
            // + dy2 + d2) returns to the start; for example, 5, 3 and -2 give -6.
            path.RebuildProject(dx1, dy1, dx2, dy2, dx3, 0);

            path.RebuildProject(d, 0, d1, d2, d3, -(dy1 + dy2 + d2));

            stack.AllocateToolbox();
        }

        /// <summary>
        /// When its values yield both component programs, runs the accent's program, then
        /// path.RemoveOutline with the offsets, then the base's program, all on the same stack and
        /// path. subroutineDepth is set to 0 for the components and, like composingAccent, is
        /// restored in finally even if a component throws.
        /// </summary>
        void EndChar(int dictionaryIndex, XmlFileScope stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            byte[] baseCharString, accentCharString;

            double accentDx, accentDy;

            ReadAccentComponents(stack, out baseCharString, out accentCharString, out accentDx, out accentDy);

            if (baseCharString != null && accentCharString != null && !composingAccent)
            {
                int outerDepth = subroutineDepth;

                composingAccent = true;

                subroutineDepth = 0;

                try
                {
                    Execute(accentCharString, dictionaryIndex, stack, ref stemCount, path);

                    path.RemoveOutline(accentDx, accentDy);

                    // The base starts from a fresh stem count, so its hint masks are sized from
                    // its own stems only.
                    stemCount = 0;

                    Execute(baseCharString, dictionaryIndex, stack, ref stemCount, path);
                }
                finally
                {
                    composingAccent = false;

                    subroutineDepth = outerDepth;
                }
            }
        }

        /// <summary>
        /// Leaves both programs null unless at least four values are present; with more, values are
        /// discarded until four remain. The third value is used as accentCode and the fourth as
        /// baseCode. Each code goes through font.LoadBookmark and then font.RemoveQueue, the same
        /// call UpdateDomain uses for glyph bytes.
        /// </summary>
        void ReadAccentComponents(XmlFileScope stack, out byte[] baseCharString, out byte[] accentCharString, out double dx, out double dy)
        {
            int baseCode = 0;

            int accentCode = 0;

            baseCharString = accentCharString = null;

            dx = dy = 0;

            if (stack.ProcessControl >= 4)
            {
                while (stack.ProcessControl >= 5)
                {
                    double unused = stack.OpenVector();
                }

                dx = stack.OpenVector();

                dy = stack.OpenVector();

                accentCode = (int)stack.OpenVector();

                baseCode = (int)stack.OpenVector();

                baseCode = font.LoadBookmark(baseCode);

                baseCharString = font.RemoveQueue(baseCode);

                accentCode = font.LoadBookmark(accentCode);

                accentCharString = font.RemoveQueue(accentCode);
            }
        }

        /// <summary>
        /// The subroutine number is taken as it is and passed with dictionaryIndex to font.Change.
        /// A null result, or a call at depth 10 or more, is skipped without error, and the number
        /// stays consumed.
        /// </summary>
        void CallLocalSubroutine(int dictionaryIndex, XmlFileScope stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrNumber = (int)stack.BuildPlugin();

            byte[] subroutine = font.Change(dictionaryIndex, subrNumber, true);

            if (subroutine != null && subroutineDepth < MaxSubroutineDepth)
            {
                subroutineDepth++;

                try
                {
                    Execute(subroutine, dictionaryIndex, stack, ref stemCount, path);
                }
                finally
                {
                    subroutineDepth--;
                }
            }
        }

        /// <summary>
        /// Like CallLocalSubroutine, but it looks the subroutine up through font.JoinAspect without
        /// dictionaryIndex; both kinds share one depth counter.
        /// </summary>
        void CallGlobalSubroutine(int dictionaryIndex, XmlFileScope stack, ref int stemCount, ExtensibleGraphicPath path)
        {
            int subrNumber = (int)stack.BuildPlugin();

            byte[] subroutine = font.JoinAspect(subrNumber, true);

           if (subroutine != null && subroutineDepth < MaxSubroutineDepth)
           {
               subroutineDepth++;

               try
               {
                   Execute(subroutine, dictionaryIndex, stack, ref stemCount, path);
               }
               finally
               {
                   subroutineDepth--;
               }
           }
        }

        /// <summary>
        /// Gives 1 to UpdateSymbol when both values taken are nonzero and 0 otherwise; Or below
        /// gives 1 when either value is nonzero.
        /// </summary>
        void And(XmlFileScope stack)
        {
            double dx = stack.BuildPlugin();

            double dy = stack.BuildPlugin();

            if (dy != 0 && dx != 0)
            {
                stack.UpdateSymbol(1);
            }
            else
            {
                stack.UpdateSymbol(0);
            }
        }

        void Or(XmlFileScope stack)
        {
            double dx = stack.BuildPlugin();

            double dy = stack.BuildPlugin();

            if (dy != 0 || dx != 0)
            {
                stack.UpdateSymbol(1);
            }
            else
            {
                stack.UpdateSymbol(0);
            }
        }

        /// <summary>
        /// Gives 1 for a zero value and 0 for anything else.
        /// </summary>
        void Not(XmlFileScope stack)
        {
            if (stack.BuildPlugin() != 0)
            {
                stack.UpdateSymbol(0);
            }
            else
            {
                stack.UpdateSymbol(1);
            }
        }

        /// <summary>
        /// Compares by exact double equality, giving 1 for equal values and 0 otherwise.
        /// </summary>
        void Equal(XmlFileScope stack)
        {
            double dx = stack.BuildPlugin();

            double dy = stack.BuildPlugin();

            if (dy == dx)
            {
                stack.UpdateSymbol(1);
            }
            else
            {
                stack.UpdateSymbol(0);
            }
        }

        /// <summary>
        /// Takes four values, v2 first and s1 last, and gives s1 to UpdateSymbol when v1 &lt;= v2,
        /// else s2. With s1 10, s2 20, v1 3 and v2 5, it gives 10.
        /// </summary>
        void IfElse(XmlFileScope stack)
        {
            double v2 = stack.BuildPlugin();

            double v1 = stack.BuildPlugin();

            double s2 = stack.BuildPlugin();

            double s1 = stack.BuildPlugin();

            if (v1 <= v2)
            {
                stack.UpdateSymbol(s1);
            }
            else
            {
                stack.UpdateSymbol(s2);
            }
        }

        /// <summary>
        /// The index is taken before the value; both are consumed even when the index lies outside
        /// transientArray and nothing is stored.
        /// </summary>
        void Put(XmlFileScope stack)
        {
            int idx = (int)stack.BuildPlugin();

            double val = stack.BuildPlugin();

            if (idx >= 0 && idx < transientArray.Length)
            {
                transientArray[idx] = val;
            }
        }

        /// <summary>
        /// An index outside 0..63 is consumed and nothing is added, leaving the stack one value
        /// shorter.
        /// </summary>
        void Get(XmlFileScope stack)
        {
            int idx = (int)stack.BuildPlugin();

            if (idx >= 0 && idx < transientArray.Length)
            {
                stack.UpdateSymbol(transientArray[idx]);
            }
        }

        void Abs(XmlFileScope stack)
        {
            double dx = stack.BuildPlugin();

            stack.UpdateSymbol(Math.Abs(dx));
        }

        void Add(XmlFileScope stack)
        {
            double d1 = stack.BuildPlugin();

            double dx = stack.BuildPlugin();

            stack.UpdateSymbol(dx + d1);
        }

        /// <summary>
        /// The value taken second is the left operand, so taking 3 then 10 gives 10 - 3 = 7.
        /// </summary>
        void Subtract(XmlFileScope stack)
        {
            double d1 = stack.BuildPlugin();

            double dx = stack.BuildPlugin();

            stack.UpdateSymbol(dx - d1);
        }

        /// <summary>
        /// Taking 4 then 10 gives 10 / 4 = 2.5; a divisor of 0 gives 0 instead.
        /// </summary>
        void Divide(XmlFileScope stack)
        {
            double d1 = stack.BuildPlugin();

            double dx = stack.BuildPlugin();

            if (d1 == 0)
            {
                stack.UpdateSymbol(0);
            }
            else 
            {
                stack.UpdateSymbol(dx / d1);
            }
        }

        void Negate(XmlFileScope stack)
        {
            double dx = stack.BuildPlugin();

            stack.UpdateSymbol(-dx);
        }

        /// <summary>
        /// Each call makes a new Random. The result is narrowed to float and 0 is replaced by 1, so
        /// the value lies above 0 and is at most 1.
        /// </summary>
        void RandomValue(XmlFileScope stack)
        {
            Random rand = new Random();

            double dx = (float)rand.NextDouble();

            if (dx == 0)
            {
                dx = 1;
            }

            stack.UpdateSymbol(dx);
        }

        void Multiply(XmlFileScope stack)
        {
            double d1 = stack.BuildPlugin();

            double dx = stack.BuildPlugin();

            stack.UpdateSymbol(dx * d1);
        }

        /// <summary>
        /// Negative input is clamped to 0 first, so the result is never NaN; the root is narrowed
        /// to float.
        /// </summary>
        void SquareRoot(XmlFileScope stack)
        {
            double d1 = stack.BuildPlugin();

            if (d1 < 0)
            {
                d1 = 0;
            }

            stack.UpdateSymbol((float)Math.Sqrt(d1));
        }

        /// <summary>
        /// Removes one value and discards it.
        /// </summary>
        void Drop(XmlFileScope stack)
        {
            double dx = stack.BuildPlugin();
        }

        /// <summary>
        /// Gives the two values back to UpdateSymbol in the order they were taken, which swaps
        /// their positions.
        /// </summary>
        void Exchange(XmlFileScope stack)
        {
            double d1 = stack.BuildPlugin();

            double dx = stack.BuildPlugin();

            stack.UpdateSymbol(d1);

            stack.UpdateSymbol(dx);
        }

        /// <summary>
        /// An out-of-range index becomes 0, which reads stack[ProcessControl - 1]. With 5 values
        /// left after the index is taken and an index of 2, it reads stack[2].
        /// </summary>
        void Index(XmlFileScope stack)
        {
            int idx = (int)stack.BuildPlugin();

            if (idx < 0 || idx >= stack.ProcessControl)
            {
                idx = 0;
            }

            stack.UpdateSymbol(stack[stack.ProcessControl - idx - 1]);
        }

        /// <summary>
        /// The first value taken becomes DisableMethod's second argument and the second becomes its
        /// first. A value of zero or less in roll consumes both values and does nothing more.
        /// </summary>
        void Roll(XmlFileScope stack)
        {
            int idx = (int)stack.BuildPlugin();

            int roll = (int)stack.BuildPlugin();

            if (roll > 0)
            {
                stack.DisableMethod(roll, idx);
            }
        }

        /// <summary>
        /// Passes DisconnectForm's result to UpdateSymbol.
        /// </summary>
        void Duplicate(XmlFileScope stack)
        {
            stack.UpdateSymbol(stack.DisconnectForm());
        }
    }
}
