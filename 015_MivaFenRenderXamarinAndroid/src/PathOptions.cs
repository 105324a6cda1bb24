/*
 * Turns a glyph's byte-coded drawing program into a scaled path. OpenTextFile fetches the program
 * for a glyph number below 256 from the owning TextFile, resets the per-glyph state, and runs
 * Interpret. It then scales the built path by 1/HideNode and adds it to the returned
 * GlyphDefinition. Interpret walks the bytes: operand bytes become numbers handed to the arguments
 * scope, and operator bytes (with 12 as a two-byte escape) go to handlers that read their operands
 * back and issue move, line and curve calls on the path. Subroutine calls and accented-character
 * composition re-enter Interpret on other byte arrays from the owner, sharing the same scopes,
 * path and remapping set. Flex state in the instance fields spans several operators.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// The interpreter of glyph path programs.
    /// </summary>
    internal class PathOptions
    {
        /// <summary>
        /// Holds the numbers of the subroutines currently being interpreted; only the keys matter,
        /// and each maps to itself. CallSubroutine adds a number before running it and removes it
        /// afterwards, so a subroutine reached again through its own call chain is skipped instead
        /// of recursing without end.
        /// </summary>
        private Dictionary<int, int> remappedSubroutines;

        /// <summary>
        /// Nesting count for AccentedCharacter; composition stops once this reaches eight.
        /// OpenTextFile sets it back to zero for every glyph.
        /// </summary>
        private int seacDepth;

        private byte[] buffer;

        /// <summary>
        /// The font that owns the glyph programs.
        /// </summary>
        private TextFile owner;

        /// <summary>
        /// The transient array used by the put and get operators.
        /// </summary>
        private double[] transientArray;

        /// <summary>
        /// A flag that indicates if flex points are being collected.
        /// </summary>
        private bool isCollectingFlexPoints;

        /// <summary>
        /// The points collected for a flex curve.
        /// </summary>
        private PdfPoint[] partials;

        /// <summary>
        /// The index of the current flex point.
        /// </summary>
        private int flexPointIndex;

        /// <summary>
        /// Fixed sizes are set here: 64 slots for Put and Get, and 7 flex slots. The 7 slots match
        /// the seven points that CallOtherSubroutine operation 0 needs before it emits its two
        /// curves.
        /// </summary>
        internal PathOptions(TextFile owner)
        {
            this.owner = owner;
            this.buffer = new byte[32];
            this.transientArray = new double[64];
            this.partials = new PdfPoint[7];
            this.remappedSubroutines = new Dictionary<int, int>();
        }

        /// <summary>
        /// The interpreter to the path operator data
        /// </summary>
        /// <param name="operators">
        /// The glyph number
        /// </param>
        /// <param name="path">
        /// Extensible graphic path interface
        /// </param>
        internal GlyphDefinition OpenTextFile(int operators, ExtensibleGraphicPath path)
        {
            // Callers receive this empty definition for glyph numbers of 256 or more and for
            // glyphs whose program the owner cannot supply.
            var definition = new GlyphDefinition();

            // Numbers of 256 or more return at once, without touching the path or the instance
            // state.
            if (operators >= 256)
            {
                return definition;
            }

            // A null program leaves the path untouched and yields the empty definition.
            byte[] program = this.owner.BatchBuildFunction(operators);

            if (program != null)
            {
                // The instance is reused across glyphs. The subroutine set, accent depth and flex
                // state left by the previous glyph must be cleared here, or a stale entry would
                // suppress a subroutine call or start this glyph mid-flex.
                this.remappedSubroutines.Clear();
                this.seacDepth = 0;
                this.isCollectingFlexPoints = false;
                this.flexPointIndex = 0;

                path.EnablePackage();

                // Fresh scopes for each glyph keep operands or results left over from an earlier
                // glyph out of this one. Subroutines and accent parts of this glyph reuse these
                // same two scopes.
                CommandScope arguments = new CommandScope();
                CommandScope results = new CommandScope();

                this.Interpret(program, 0, arguments, results, path, this.remappedSubroutines);

                // Scales both axes by 1/HideNode with no translation. For example, with HideNode
                // at 1000 a point at (500, 250) becomes (0.5, 0.25).
                PdfMatrix matrix = new PdfMatrix(1.0 / this.owner.HideNode, 0, 0, 1.0 / this.owner.HideNode, 0, 0);

                path.OpenTextFile(matrix);

                // The definition only gains an entry on this path, after interpretation and the
                // transform have both run.
                definition.OpenDisk.Add(path.UncheckWindow());
            }

            return definition;
        }

        /// <summary>
        /// Interpreter of the run routine of path program code
        /// </summary>
        /// <param name="program">
        /// a routine of path program codes byte array.
        /// </param>
        /// <param name="level">
        /// a level of recursion of the interpreter
        /// </param>
        /// <param name="arguments">
        /// an instance of CommandScope for temporary storage of function arguments
        /// </param>
        /// <param name="results">
        /// an instance of CommandScope for temporary storage of operation results
        /// </param>
        /// <param name="path">
        /// Extensible graphic path interface
        /// </param>
        /// <param name="remapping">
        /// an instance of Dictionary for remapping glyph operators id to actual path program
        /// </param>
        private void Interpret(byte[] program, int level, CommandScope arguments, CommandScope results, ExtensibleGraphicPath path, Dictionary<int, int> remapping)
        {
            bool started = true;
            int code = 0;
            double value = 0.0;
            // Each pass decodes one code byte. Multi-byte operands and escaped operators advance i
            // past their extra bytes, so at the top of the loop i always points at the next unread
            // code.
            for (var i = 0; i < program.Length; i++)
            {
                code = program[i];

                // Single-byte operands are the byte minus 139: 32 gives -107, 139 gives 0 and 246
                // gives 107.
                if (code >= 32 && code <= 246)
                {
                    value = code - 139;
                    arguments.OpenPath(value);
                    continue;
                }

                // Two-byte positive operands cover 108 to 1131. For example, 247 followed by 0
                // gives 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
                if (code >= 247 && code <= 250)
                {
                    if (i + 1 < program.Length)
                    {
                        int next = program[i + 1];
                        value = (code - 247) * 256 + next + 108;
                        arguments.OpenPath(value);
                        i++;
                    }
                    else
                    {
                        // A truncated two-byte operand ends interpretation of this program. The
                        // truncated cases of codes 255, 28 and 12 below keep scanning instead.
                        arguments.HidePackage();
                        return;
                    }

                    continue;
                }

                // Mirror of the range above for negatives: 251 followed by 0 gives -108, and 254
                // followed by 255 gives -(3*256)-255-108 = -1131.
                if (code >= 251 && code <= 254)
                {
                    if (i + 1 < program.Length)
                    {
                        int next = program[i + 1];
                        value = -(code - 251) * 256 - next - 108;
                        arguments.OpenPath(value);
                        i++;
                    }
                    else
                    {
                        arguments.HidePackage();
                        return;
                    }

                    continue;
                }

                switch (code)
                {
                    // These operator codes are accepted and skipped without reading or changing
                    // any operands.
                    case 2:
                        continue;

                    case 15:
                        continue;

                    case 16:
                        continue;

                    case 17:
                        continue;

                    case 19:
                        continue;

                    case 20:
                        continue;

                    case 23:
                        continue;

                    case 24:
                        continue;

                    case 25:
                        continue;

                    case 26:
                        continue;

                    case 27:
                        continue;

                    case 29:
                        continue;

                    // The four following bytes form a big-endian 32-bit signed integer. The first
                    // byte is shifted into the sign bit, so the bytes 255, 255, 255, 254 give -2
                    // rather than a large positive number.
                    case 255:
                        {
                            if (i + 4 < program.Length)
                            {
                                value = (program[i + 1] << 24) + (program[i + 2] << 16) + (program[i + 3] << 8) + program[i + 4];
                            }
                            else
                            {
                                // When fewer than four bytes remain, no value is pushed and
                                // scanning continues at the very next byte, so the leftover bytes
                                // are decoded as codes.
                                arguments.HidePackage();
                                continue;
                            }

                            arguments.OpenPath(value);
                            i += 4;
                        }

                        continue;

                    // The two following bytes form a signed 16-bit value through the short cast:
                    // 1, 0 gives 256; 128, 0 gives -32768; and 255, 255 gives -1.
                    case 28:
                        {
                            if (i + 2 < program.Length)
                            {
                                value = (short)((program[i + 1] << 8) + program[i + 2]);
                                arguments.OpenPath(value);
                                i += 2;
                            }
                            else
                            {
                                arguments.HidePackage();
                            }

                            continue;
                        }

                    // Operator bytes dispatch to handlers that read their own operands from
                    // arguments; codes 1 and 18 share HorizontalStem.
                    case 1:
                        this.HorizontalStem(arguments);
                        continue;

                    case 3:
                        this.VerticalStem(arguments);
                        continue;

                    case 4:
                        this.VerticalMoveTo(arguments, path, ref started);
                        continue;

                    case 5:
                        this.RelativeLineTo(arguments, path);
                        continue;

                    case 6:
                        this.HorizontalLineTo(arguments, path);
                        continue;

                    case 7:
                        this.VerticalLineTo(arguments, path);
                        continue;

                    case 8:
                        this.RelativeCurveTo(arguments, path);
                        continue;

                    case 9:
                        this.ClosePath(arguments, path);
                        continue;

                    // Subroutines run with the same scopes and path. Operands pushed before the
                    // call are visible inside the subroutine, and values it leaves behind remain
                    // for the caller's next operator.
                    case 10:
                        this.CallSubroutine(level, arguments, results, path, remapping);
                        continue;

                    // Code 11 does not stop the loop; a subroutine's run ends only when the bytes
                    // of its program are exhausted.
                    case 11:
                        this.ReturnFromSubroutine();
                        continue;

                    // Escape byte: the next byte selects the operator. That byte is consumed by
                    // the i++ below even when it matches none of the cases, so an unknown escape
                    // skips two bytes.
                    case 12:
                        {
                            if (i + 1 < program.Length)
                            {
                                int temp = program[i + 1];
                                switch (temp)
                                {
                                    case 1:
                                        this.VerticalStem3(arguments);
                                        break;

                                    case 2:
                                        this.HorizontalStem3(arguments);
                                        break;

                                    case 6:
                                        this.AccentedCharacter(arguments, results, path, remapping);
                                        break;

                                    case 7:
                                        this.SideBearingWidth(arguments, path);
                                        break;

                                    case 12:
                                        this.Divide(arguments);
                                        break;

                                    case 16:
                                        this.CallOtherSubroutine(arguments, results, path);
                                        break;

                                    case 17:
                                        this.Pop(arguments, results);
                                        break;

                                    case 33:
                                        this.SetCurrentPoint(arguments, path);
                                        break;
                                }

                                i++;
                            }
                            else
                            {
                                arguments.HidePackage();
                            }

                            continue;
                        }

                    case 13:
                        this.HorizontalSideBearingWidth(arguments, path);
                        continue;

                    // Drawing through GenerateResource here does not leave the loop, so any bytes
                    // after this code are still decoded.
                    case 14:
                        this.EndCharacter(arguments, path);
                        continue;

                    case 18:
                        this.HorizontalStem(arguments);
                        continue;

                    case 21:
                        this.RelativeMoveTo(arguments, path, ref started);
                        continue;

                    case 22:
                        this.HorizontalMoveTo(arguments, path, ref started);
                        continue;

                    case 30:
                        this.VerticalHorizontalCurveTo(arguments, path);
                        continue;

                    case 31:
                        this.HorizontalVerticalCurveTo(arguments, path);
                        continue;
                }
            }
        }

        /// <summary>
        /// Hinting changes nothing in the path; the handler only reads its two stem operands before
        /// calling HidePackage.
        /// </summary>
        private void HorizontalStem(CommandScope arguments)
        {
            var rnd = arguments.TogglePane();
            var hintfcn = arguments.TogglePane();
            arguments.HidePackage();
        }

        /// <summary>
        /// Reads six operands and calls HidePackage, leaving the path unchanged.
        /// </summary>
        private void HorizontalStem3(CommandScope arguments)
        {
            var rnd = arguments.TogglePane();
            var arg1 = arguments.TogglePane();

            var cp1 = arguments.TogglePane();
            var cp2 = arguments.TogglePane();
            var flex1 = arguments.TogglePane();
            var flex2 = arguments.TogglePane();

            arguments.HidePackage();
        }

        private void VerticalStem(CommandScope arguments)
        {
            var rnd = arguments.TogglePane();
            var hintfcn = arguments.TogglePane();
            arguments.HidePackage();
        }

        /// <summary>
        /// Reads six operands and calls HidePackage, leaving the path unchanged, like
        /// HorizontalStem3.
        /// </summary>
        private void VerticalStem3(CommandScope arguments)
        {
            var rnd = arguments.TogglePane();
            var arg1 = arguments.TogglePane();

            var cp1 = arguments.TogglePane();
            var cp2 = arguments.TogglePane();
            var flex1 = arguments.TogglePane();
            var flex2 = arguments.TogglePane();

            arguments.HidePackage();
        }

        /// <summary>
        /// Returns how many bytes hold j bits at eight per byte: j = 0 gives 0, j = 8 gives
        /// ((8-1)&gt;&gt;3)+1 = 1, and j = 9 gives ((9-1)&gt;&gt;3)+1 = 2. Any pending operands are
        /// first passed through VerticalStem.
        /// </summary>
        private int HintMask(CommandScope arguments, ref int j, ref bool active)
        {
            int s = 0;
            if (arguments.QuoteDockingPane > 0)
            {
                this.VerticalStem(arguments);
            }

            if (j > 0)
            {
                s = ((j - 1) >> 3) + 1;
            }

            arguments.HidePackage();
            return s;
        }

        /// <summary>
        /// Computes the same byte count as HintMask, for example j = 17 gives ((17-1)&gt;&gt;3)+1 =
        /// 3, after passing any pending operands through VerticalStem.
        /// </summary>
        private int CounterMask(CommandScope arguments, ref int j, ref bool active)
        {
            int s = 0;
            if (arguments.QuoteDockingPane > 0)
            {
                this.VerticalStem(arguments);
            }

            if (j > 0)
            {
                s = ((j - 1) >> 3) + 1;
            }

            arguments.HidePackage();
            return s;
        }

        /// <summary>
        /// Reads two operands and calls HidePackage without moving the current point of the path.
        /// </summary>
        private void SetCurrentPoint(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var rnd = arguments.TogglePane();
            var dx = arguments.TogglePane();
            arguments.HidePackage();
        }

        /// <summary>
        /// The second value read becomes the x given to ResolveDirectory, with y fixed at zero.
        /// </summary>
        private void HorizontalSideBearingWidth(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dy = arguments.TogglePane();
            var dx = arguments.TogglePane();
            path.ResolveDirectory(dx, 0.0);
            arguments.HidePackage();
        }

        /// <summary>
        /// Of the four values read, the third and fourth reach ResolveDirectory as the y and the x.
        /// </summary>
        private void SideBearingWidth(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var y1 = arguments.TogglePane();
            var x1 = arguments.TogglePane();
            var y = arguments.TogglePane();
            var x = arguments.TogglePane();
            path.ResolveDirectory(x, y);
            arguments.HidePackage();
        }

        /// <summary>
        /// While a flex sequence is being collected and the slot index is 0 to 6, the offset is
        /// stored in partials instead of moving the path. The slot index itself only advances
        /// through CallOtherSubroutine operation 2, so two moves without that call overwrite the
        /// same slot.
        /// </summary>
        private void RelativeMoveTo(CommandScope arguments, ExtensibleGraphicPath path, ref bool started)
        {
            var dy = arguments.TogglePane();
            var dx = arguments.TogglePane();
            if (this.isCollectingFlexPoints && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.partials[this.flexPointIndex] = new PdfPoint();
                this.partials[this.flexPointIndex].X = dx;
                this.partials[this.flexPointIndex].Y = dy;
            }
            else
            {
                path.ResolveTreeNode(dx, dy);
            }

            arguments.HidePackage();
        }

        /// <summary>
        /// Routes the move the same way as RelativeMoveTo with y fixed at zero. A stored flex x
        /// passes through a float cast, so it keeps only single precision.
        /// </summary>
        private void HorizontalMoveTo(CommandScope arguments, ExtensibleGraphicPath path, ref bool started)
        {
            var dx = arguments.TogglePane();
            if (this.isCollectingFlexPoints && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.partials[this.flexPointIndex] = new PdfPoint();
                this.partials[this.flexPointIndex].X = (float)dx;
                this.partials[this.flexPointIndex].Y = 0.0;
            }
            else
            {
                path.ResolveTreeNode(dx, 0.0);
            }

            arguments.HidePackage();
        }

        /// <summary>
        /// Routes the move the same way as RelativeMoveTo with x fixed at zero.
        /// </summary>
        private void VerticalMoveTo(CommandScope arguments, ExtensibleGraphicPath path, ref bool started)
        {
            var dy = arguments.TogglePane();
            if (this.isCollectingFlexPoints && this.flexPointIndex >= 0 && this.flexPointIndex < 7)
            {
                this.partials[this.flexPointIndex] = new PdfPoint();
                this.partials[this.flexPointIndex].X = 0.0;
                this.partials[this.flexPointIndex].Y = dy;
            }
            else
            {
                path.ResolveTreeNode(0.0, dy);
            }

            arguments.HidePackage();
        }

        /// <summary>
        /// The second value read becomes the x offset and the first the y offset.
        /// </summary>
        private void RelativeLineTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dy = arguments.TogglePane();
            var dx = arguments.TogglePane();
            path.OrderEditor(dx, dy);
            arguments.HidePackage();
        }

        private void HorizontalLineTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dx = arguments.TogglePane();
            path.OrderEditor(dx, 0.0);
            arguments.HidePackage();
        }

        private void VerticalLineTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dy = arguments.TogglePane();
            path.OrderEditor(0.0, dy);
        }

        /// <summary>
        /// The six values reach ChangeDrive in reverse of the order read; the last value read
        /// becomes the first argument.
        /// </summary>
        private void RelativeCurveTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dy3 = arguments.TogglePane();
            var dx3 = arguments.TogglePane();
            var dy2 = arguments.TogglePane();
            var dx2 = arguments.TogglePane();
            var dy1 = arguments.TogglePane();
            var dx1 = arguments.TogglePane();
            path.ChangeDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            arguments.HidePackage();
        }

        /// <summary>
        /// Each pass reads six values for one curve while at least eight remain. The two that
        /// remain after the loop form a closing line. For example, with 14 values, two passes of
        /// six leave two for the line.
        /// </summary>
        private void RelativeCurveLine(CommandScope arguments, ExtensibleGraphicPath path)
        {
            while (arguments.QuoteDockingPane >= 8)
            {
                double dx1 = arguments.OpenTextFile(), dy1 = arguments.OpenTextFile(),
                       dx2 = arguments.OpenTextFile(), dy2 = arguments.OpenTextFile(),
                       dx3 = arguments.OpenTextFile(), dy3 = arguments.OpenTextFile();
                path.ChangeDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            var dx = arguments.OpenTextFile();
            var dy = arguments.OpenTextFile();
            path.OrderEditor(dx, dy);
            arguments.HidePackage();
        }

        /// <summary>
        /// Pairs are read as lines while at least eight values remain, and the last six form one
        /// curve. The curve's values reach ChangeDrive in the order they were read. For example, 10
        /// values give two lines and then a curve.
        /// </summary>
        private void RelativeLineCurve(CommandScope arguments, ExtensibleGraphicPath path)
        {
            while (arguments.QuoteDockingPane >= 8)
            {
                var dx = arguments.OpenTextFile();
                var dy = arguments.OpenTextFile();
                path.OrderEditor(dx, dy);
            }

            var dy3 = arguments.OpenTextFile();
            var dx3 = arguments.OpenTextFile();
            var dy2 = arguments.OpenTextFile();
            var dx2 = arguments.OpenTextFile();
            var dy1 = arguments.OpenTextFile();
            var dx1 = arguments.OpenTextFile();
            path.ChangeDrive(dy3, dx3, dy2, dx2, dy1, dx1);
            arguments.HidePackage();
        }

        /// <summary>
        /// An odd operand count means the first value read is the x offset of the first curve only.
        /// It is zeroed after that curve, so later curves start straight along y. For example, 9
        /// values give dx1 and then two curves of four; each curve ends with a zero x offset.
        /// </summary>
        private void VerticalVerticalCurveTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            double dx1 = 0.0;
            if (arguments.QuoteDockingPane % 2 == 1)
            {
                dx1 = arguments.OpenTextFile();
            }

            while (arguments.QuoteDockingPane >= 4)
            {
                var dy1 = arguments.OpenTextFile();
                var dx2 = arguments.OpenTextFile();
                var dy2 = arguments.OpenTextFile();
                var dy3 = arguments.OpenTextFile();

                path.ChangeDrive(dx1, dy1, dx2, dy2, 0, dy3);

                dx1 = 0.0;
            }

            arguments.HidePackage();
        }

        /// <summary>
        /// Mirrors VerticalVerticalCurveTo with the axes swapped. An odd count supplies dy1 for the
        /// first curve only, and each curve of four values ends with a zero y offset.
        /// </summary>
        private void HorizontalHorizontalCurveTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            double dy1 = 0.0;
            if (arguments.QuoteDockingPane % 2 == 1)
            {
                dy1 = arguments.OpenTextFile();
            }

            while (arguments.QuoteDockingPane >= 4)
            {
                var dx1 = arguments.OpenTextFile();
                var dx2 = arguments.OpenTextFile();
                var dy2 = arguments.OpenTextFile();
                var dx3 = arguments.OpenTextFile();

                path.ChangeDrive(dx1, dy1, dx2, dy2, dx3, 0);

                dy1 = 0.0;
            }

            arguments.HidePackage();
        }

        /// <summary>
        /// Places the four values positionally: the first x and the final y offsets are zero. The
        /// value read last fills the first free slot and the value read first becomes the final x.
        /// </summary>
        private void VerticalHorizontalCurveTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dy2 = arguments.TogglePane();
            var dx2 = arguments.TogglePane();
            var dy1 = arguments.TogglePane();
            var dx1 = arguments.TogglePane();
            path.ChangeDrive(0.0, dx1, dy1, dx2, dy2, 0.0);
            arguments.HidePackage();
        }

        /// <summary>
        /// Places the four values positionally: the first y and the final x offsets are zero. The
        /// value read last becomes the first x and the value read first becomes the final y.
        /// </summary>
        private void HorizontalVerticalCurveTo(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dy2 = arguments.TogglePane();
            var dx2 = arguments.TogglePane();
            var dy1 = arguments.TogglePane();
            var dx1 = arguments.TogglePane();
            path.ChangeDrive(dx1, 0.0, dy1, dx2, 0.0, dy2);
            arguments.HidePackage();
        }

        /// <summary>
        /// Reads twelve values and draws two curves, each from six consecutive reads passed in the
        /// order they were read.
        /// </summary>
        private void Flex(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var arg10 = arguments.OpenTextFile();
            var arg9 = arguments.OpenTextFile();
            var arg8 = arguments.OpenTextFile();
            var arg7 = arguments.OpenTextFile();
            var arg6 = arguments.OpenTextFile();
            var arg5 = arguments.OpenTextFile();

            path.ChangeDrive(arg10, arg9, arg8, arg7, arg6, arg5);

            var arg4 = arguments.OpenTextFile();
            var arg3 = arguments.OpenTextFile();
            var arg2 = arguments.OpenTextFile();
            var arg1 = arguments.OpenTextFile();
            var dy = arguments.OpenTextFile();
            var dx = arguments.OpenTextFile();
            path.ChangeDrive(arg4, arg3, arg2, arg1, dy, dx);
            arguments.HidePackage();
        }

        /// <summary>
        /// Reads seven values into two curves. The first curve gets read values in its first,
        /// third, fourth and fifth slots. The second curve gets values only in its x slots, so its
        /// y offsets are all zero.
        /// </summary>
        private void HorizontalFlex(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var arg13 = arguments.OpenTextFile();
            var arg12 = arguments.OpenTextFile();
            var arg11 = arguments.OpenTextFile();
            var arg10 = arguments.OpenTextFile();
            var arg9 = arguments.OpenTextFile();
            var arg8 = arguments.OpenTextFile();
            var arg7 = arguments.OpenTextFile();

            path.ChangeDrive(arg13, 0.0, arg12, arg11, arg10, 0.0);
            path.ChangeDrive(arg9, 0.0, arg8, 0.0, arg7, 0.0);
            arguments.HidePackage();
        }

        /// <summary>
        /// Reads ten values as five offset pairs plus one final value. The final value becomes the
        /// last point's x or y, whichever axis the five offsets travel further along.
        /// </summary>
        private void Flex1(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dx1 = arguments.OpenTextFile();
            var dy1 = arguments.OpenTextFile();
            var dx2 = arguments.OpenTextFile();
            var dy2 = arguments.OpenTextFile();
            var dx3 = arguments.OpenTextFile();
            var dy3 = arguments.OpenTextFile();
            var dx4 = arguments.OpenTextFile();
            var dy4 = arguments.OpenTextFile();
            var dx5 = arguments.OpenTextFile();
            var dy5 = arguments.OpenTextFile();

            // For example, x offsets totalling 100 and y offsets totalling 10 make |xdist| the
            // larger. The final value then becomes the x offset and the final y offset is zero. On
            // a tie the value goes to y.
            double xdist = dx1 + dx2 + dx3 + dx4 + dx5;
            double ydist = dy1 + dy2 + dy3 + dy4 + dy5;
            double arg1 = arguments.OpenTextFile();
            double p6x = 0.0, p6y = 0.0;
            if (Math.Abs(xdist) > Math.Abs(ydist))
            {
                p6x = arg1;
            }
            else
            {
                p6y = arg1;
            }

            path.ChangeDrive(dx1, dy1, dx2, dy2, dx3, dy3);
            path.ChangeDrive(dx4, dy4, dx5, dy5, p6x, p6y);

            arguments.HidePackage();
        }

        /// <summary>
        /// Reads nine values into two curves whose final y offsets are zero; the second curve also
        /// starts with a zero y offset.
        /// </summary>
        private void HorizontalFlex1(CommandScope arguments, ExtensibleGraphicPath path)
        {
            var dx1 = arguments.OpenTextFile();
            var dy1 = arguments.OpenTextFile();
            var dx2 = arguments.OpenTextFile();
            var dy2 = arguments.OpenTextFile();
            var dx3 = arguments.OpenTextFile();
            var dx4 = arguments.OpenTextFile();
            var dx5 = arguments.OpenTextFile();
            var dy5 = arguments.OpenTextFile();
            var dx6 = arguments.OpenTextFile();
            path.ChangeDrive(dx1, dy1, dx2, dy2, dx3, 0.0);
            path.ChangeDrive(dx4, 0.0, dx5, dy5, dx6, 0.0);
            arguments.HidePackage();
        }

        /// <summary>
        /// Closes the subpath through GenerateResource without reading or changing any operands;
        /// EndCharacter does the same.
        /// </summary>
        private void ClosePath(CommandScope arguments, ExtensibleGraphicPath path)
        {
            path.GenerateResource();
        }

        private void EndCharacter(CommandScope arguments, ExtensibleGraphicPath path)
        {
            path.GenerateResource();
        }

        /// <summary>
        /// Composes a glyph from two programs supplied by the owner. The first program runs, then
        /// DisconnectNode receives the first two values read, then the second program runs on the
        /// same scopes and path.
        /// </summary>
        private void AccentedCharacter(CommandScope arguments, CommandScope results, ExtensibleGraphicPath path, Dictionary<int, int> remapping)
        {
            this.seacDepth++;
            // The depth is counted before this check, so the eighth nested level returns without
            // drawing or reading operands.
            if (this.seacDepth >= 8)
            {
                return;
            }

            byte[] changes;
            byte[] subrmap;
            double n;
            double index;
            this.ReadAccentedCharacterArguments(arguments, out changes, out subrmap, out n, out index);

            // Both parts must be found; if either lookup returns null, neither part is drawn.
            if (changes != null && subrmap != null)
            {
                this.Interpret(subrmap, 0, arguments, results, path, remapping);
                path.DisconnectNode(n, index);
                this.Interpret(changes, 0, arguments, results, path, remapping);
            }

            this.seacDepth--;
        }

        /// <summary>
        /// Needs at least four operands or returns nulls and zeros. Any extra operands beyond four
        /// are read first and dropped. The next four reads are n, index, and the two numbers looked
        /// up through SearchToolbox. For example, with six operands, two are dropped and the last
        /// four are used.
        /// </summary>
        private void ReadAccentedCharacterArguments(CommandScope arguments, out byte[] changes, out byte[] subrmap, out double n, out double index)
        {
            int arg0 = 0, arg1 = 0;
            n = index = 0;
            changes = subrmap = null;
            if (arguments.QuoteDockingPane >= 4)
            {
                while (arguments.QuoteDockingPane >= 5)
                {
                    var dt = arguments.OpenTextFile();
                }

                n = arguments.OpenTextFile();
                index = arguments.OpenTextFile();
                arg1 = (int)arguments.OpenTextFile();
                arg0 = (int)arguments.OpenTextFile();
                subrmap = this.owner.SearchToolbox(arg1);
                changes = this.owner.SearchToolbox(arg0);
            }
        }

        private void ReturnFromSubroutine()
        {
        }

        /// <summary>
        /// The first value read is the subroutine number, truncated to an int, so 3.7 calls
        /// subroutine 3.
        /// </summary>
        private void CallSubroutine(int level, CommandScope arguments, CommandScope results, ExtensibleGraphicPath path, Dictionary<int, int> remapping)
        {
            int operatorToRemap = (int)arguments.TogglePane();

            // A number already in the set is being interpreted further up this call chain; calling
            // it again would loop, so the call is ignored.
            if (remapping.ContainsKey(operatorToRemap))
            {
                return;
            }

            remapping[operatorToRemap] = operatorToRemap;
            byte[] remapped = this.owner.PublishDeployment(operatorToRemap);
            if (remapped != null)
            {
                this.Interpret(remapped, level, arguments, results, path, remapping);
            }

            // Removing the number after the run lets the same subroutine be called again later in
            // sequence; only re-entry while it is still running is blocked.
            remapping.Remove(operatorToRemap);
        }

        /// <summary>
        /// Reads the operation number and then one more value before dispatching. Unrecognised
        /// operations consume those two values and do nothing else.
        /// </summary>
        private void CallOtherSubroutine(CommandScope arguments, CommandScope results, ExtensibleGraphicPath path)
        {
            int operation = (int)arguments.TogglePane();
            double relative = arguments.TogglePane();

            switch (operation)
            {
                // Ends a flex sequence. This reads three more values, draws the collected curves
                // if all seven points arrived, clears the collection state, and leaves two values
                // in results for Pop to move back.
                case 0:
                    {
                        int contr1 = (int)arguments.TogglePane();
                        int contr0 = (int)arguments.TogglePane();
                        double flex = arguments.TogglePane();

                        // Exactly seven points must have been collected. A typical sequence is
                        // operation 1 followed by seven moves, each followed by operation 2, which
                        // leaves the index at 7. Any other count skips drawing.
                        if (this.flexPointIndex == 7)
                        {
                            double x1 = this.partials[0].X, y1 = this.partials[0].Y;
                            // The first curve's first control point is slot 0 plus slot 1, while
                            // slots 2 and 3 are used as stored. The second curve takes slots 4 to
                            // 6 directly.
                            double x2 = x1 + this.partials[1].X, y2 = y1 + this.partials[1].Y;
                            double x3 = this.partials[2].X, y3 = this.partials[2].Y;
                            double x4 = this.partials[3].X, y4 = this.partials[3].Y;
                            path.ChangeDrive(x2, y2, x3, y3, x4, y4);

                            x2 = this.partials[4].X;
                            y2 = this.partials[4].Y;
                            x3 = this.partials[5].X;
                            y3 = this.partials[5].Y;
                            x4 = this.partials[6].X;
                            y4 = this.partials[6].Y;
                            path.ChangeDrive(x2, y2, x3, y3, x4, y4);
                        }

                        this.isCollectingFlexPoints = false;
                        this.flexPointIndex = 0;
                        results.OpenPath(contr1);
                        results.OpenPath(contr0);
                    }

                    break;

                // Starts collecting: later moves fill partials from slot 0 instead of moving the
                // path.
                case 1:
                    this.isCollectingFlexPoints = true;
                    this.flexPointIndex = 0;
                    break;

                // Advances to the next flex slot; RelativeMoveTo stops storing once the index
                // passes 6.
                case 2:
                    this.flexPointIndex++;
                    break;

                // Leaves 3 in results, where a following Pop moves it into arguments.
                case 3:
                    results.OpenPath(3);
                    break;
            }
        }

        /// <summary>
        /// Moves one value from results into arguments. When results is empty it pushes 0, so the
        /// operator that follows still finds an operand.
        /// </summary>
        private void Pop(CommandScope arguments, CommandScope results)
        {
            if (results.QuoteDockingPane > 0)
            {
                double val1 = results.TogglePane();
                arguments.OpenPath(val1);
                return;
            }

            arguments.OpenPath(0);
        }

        /// <summary>
        /// Pushes 1 when both values read are non-zero and 0 otherwise; Or and Not follow the same
        /// 1 or 0 convention.
        /// </summary>
        private void And(CommandScope arguments)
        {
            var b = arguments.TogglePane();
            var a = arguments.TogglePane();
            if (a != 0 && b != 0)
            {
                arguments.OpenPath(1);
            }
            else
            {
                arguments.OpenPath(0);
            }
        }

        private void Or(CommandScope arguments)
        {
            var b = arguments.TogglePane();
            var a = arguments.TogglePane();
            if (a != 0 || b != 0)
            {
                arguments.OpenPath(1);
            }
            else
            {
                arguments.OpenPath(0);
            }
        }

        private void Not(CommandScope arguments)
        {
            var a = arguments.TogglePane();
            if (a == 0)
            {
                arguments.OpenPath(1);
            }
            else
            {
                arguments.OpenPath(0);
            }
        }

        /// <summary>
        /// Pushes 1 when the two values read are exactly equal as doubles and 0 otherwise.
        /// </summary>
        private void Equal(CommandScope arguments)
        {
            var b = arguments.TogglePane();
            var a = arguments.TogglePane();
            if (a != b)
            {
                arguments.OpenPath(0);
            }
            else
            {
                arguments.OpenPath(1);
            }
        }

        /// <summary>
        /// Reads four values and pushes one of the last two. If the second value read is not
        /// greater than the first, the fourth read is pushed; otherwise the third is. For example,
        /// reads 5, 3, 10, 20 push 20.
        /// </summary>
        private void IfElse(CommandScope arguments)
        {
            var e1 = arguments.TogglePane();
            var e2 = arguments.TogglePane();
            var v1 = arguments.TogglePane();
            var v2 = arguments.TogglePane();
            if (e2 <= e1)
            {
                arguments.OpenPath(v2);
            }
            else
            {
                arguments.OpenPath(v1);
            }
        }

        /// <summary>
        /// Reads an index and then a value. An index outside 0 to 63 stores nothing, and a
        /// fractional index is truncated, so 2.9 writes slot 2.
        /// </summary>
        private void Put(CommandScope arguments)
        {
            int i = (int)arguments.TogglePane();
            var value = arguments.TogglePane();

            if (i >= 0 && i < this.transientArray.Length)
            {
                this.transientArray[i] = value;
            }
        }

        /// <summary>
        /// An index outside 0 to 63 pushes nothing, so the stack ends up one value shorter than
        /// after a successful read.
        /// </summary>
        private void Get(CommandScope arguments)
        {
            int i = (int)arguments.TogglePane();
            if (i >= 0)
            {
                if (i < this.transientArray.Length)
                {
                    arguments.OpenPath(this.transientArray[i]);
                }
            }
        }

        private void Abs(CommandScope arguments)
        {
            var num1 = arguments.TogglePane();
            arguments.OpenPath(Math.Abs(num1));
        }

        private void Add(CommandScope arguments)
        {
            var num2 = arguments.TogglePane();
            var num1 = arguments.TogglePane();
            arguments.OpenPath(num1 + num2);
        }

        private void Subtract(CommandScope arguments)
        {
            var num2 = arguments.TogglePane();
            var num1 = arguments.TogglePane();
            arguments.OpenPath(num1 - num2);
        }

        /// <summary>
        /// Division by zero pushes 0 instead of an infinity or NaN, so 7 divided by 0 leaves 0.
        /// </summary>
        private void Divide(CommandScope arguments)
        {
            var num2 = arguments.TogglePane();
            var num1 = arguments.TogglePane();
            if (num2 == 0.0)
            {
                arguments.OpenPath(0.0);
            }
            else
            {
                arguments.OpenPath(num1 / num2);
            }
        }

        private void Negate(CommandScope arguments)
        {
            var num1 = arguments.TogglePane();
            arguments.OpenPath(-num1);
        }

        /// <summary>
        /// The draw is rounded to float precision, and a zero draw is replaced by 1, so the pushed
        /// value is never 0 and never more than 1.
        /// </summary>
        private void PushRandom(CommandScope arguments)
        {
            Random rnd = new Random();
            double value = (float)rnd.NextDouble();

            if (value == 0.0)
            {
                value = 1.0;
            }

            arguments.OpenPath(value);
        }

        private void Multiply(CommandScope arguments)
        {
            var num2 = arguments.TogglePane();
            var num1 = arguments.TogglePane();
            arguments.OpenPath(num1 * num2);
        }

        /// <summary>
        /// Negative input is clamped to 0 so the result is never NaN; the root is rounded to float
        /// precision.
        /// </summary>
        private void SquareRoot(CommandScope arguments)
        {
            var num1 = arguments.TogglePane();
            if (num1 < 0.0)
            {
                num1 = 0.0;
            }

            arguments.OpenPath((float)Math.Sqrt(num1));
        }

        private void Drop(CommandScope arguments)
        {
            arguments.TogglePane();
        }

        /// <summary>
        /// Pushes the two values back in the order they were read, which reverses them relative to
        /// the order they were taken off.
        /// </summary>
        private void Exchange(CommandScope arguments)
        {
            var val2 = arguments.TogglePane();
            var val1 = arguments.TogglePane();
            arguments.OpenPath(val2);
            arguments.OpenPath(val1);
        }

        /// <summary>
        /// An index outside 0 to one less than the operand count falls back to 0. The copied
        /// element sits p places below the highest position, so p = 0 copies the element at the
        /// highest index.
        /// </summary>
        private void Index(CommandScope arguments)
        {
            int p = (int)arguments.TogglePane();
            if (p < 0 || p >= arguments.QuoteDockingPane)
            {
                p = 0;
            }

            arguments.OpenPath(arguments[arguments.QuoteDockingPane - p - 1]);
        }

        /// <summary>
        /// Reads p and then n; nothing is passed to PrintFile unless n is positive.
        /// </summary>
        private void Roll(CommandScope arguments)
        {
            var p = (int)arguments.TogglePane();
            var n = (int)arguments.TogglePane();
            if (n > 0)
            {
                arguments.PrintFile(n, p);
            }
        }

        /// <summary>
        /// The 'dup' path operator.
        /// </summary>
        /// <param name="arguments">
        /// The arguments.
        /// </param>
        private void Duplicate(CommandScope arguments)
        {
            arguments.OpenPath(arguments.GenerateResource());
        }
    }
}
