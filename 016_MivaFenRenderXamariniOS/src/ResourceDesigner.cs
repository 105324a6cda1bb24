/*
 * Interprets a font glyph's charstring bytecode and turns it into path commands, one glyph at a
 * time. LoadConfig fetches the program for a code below 256, resets the per-glyph state, runs
 * Execute, scales the result by 1/SavePane and adds the built path to the glyph. Execute decodes
 * numbers onto a MenuInfo operand stack and dispatches operator bytes to the methods below.
 * Subroutine calls and accented composites re-enter Execute with the same stacks, path and map of
 * running subroutines. Flex state held in fields links the moveto methods with
 * CallOtherSubroutine, so those operators only work together in charstring order within one glyph.
 */
using System.Collections.Generic;
using System;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ResourceDesigner
    {
        /// <summary>
        /// Subroutine numbers currently running, keyed and valued by the same index; CallSubroutine
        /// adds an index before running it and removes it afterwards, and LoadConfig clears the map
        /// for each glyph.
        /// </summary>
        System.Collections.Generic.Dictionary<int, int> activeSubroutines;
        /// <summary>
        /// Nesting count of Seac composites; Seac stops descending once this reaches 8.
        /// </summary>
        int accentDepth;
        byte[] buffer;
        private ActivitySerializer font;
        /// <summary>
        /// Storage for Put and Get with 64 slots, indexes 0 to 63; indexes outside that range are
        /// ignored.
        /// </summary>
        private double[] transientArray;
        /// <summary>
        /// Set by other-subroutine 1 and cleared by other-subroutine 0; while true, the moveto
        /// operators record points in flexPoints instead of moving the path.
        /// </summary>
        private bool flexActive = false;
        /// <summary>
        /// Seven relative points of a flex sequence; the slot written is flexPointCount, which only
        /// other-subroutine 2 advances.
        /// </summary>
        private MivaFen.Graphics.PdfPoint [] flexPoints;
        private int flexPointCount = 0;
        /// <summary>
        /// The working arrays are allocated once and reused for every glyph decoded through this
        /// instance, so calls on one instance must not overlap.
        /// </summary>
        internal ResourceDesigner(ActivitySerializer font)
        {
            this.font = font;
            this.buffer = new byte[32];
            this.transientArray = new double[64];
            this.flexPoints = new MivaFen.Graphics.PdfPoint[7];
            this.activeSubroutines=new  System.Collections.Generic.Dictionary<int,int>();
        }
        /// <summary>
        /// Builds the glyph for a character code; codes of 256 and above, or codes for which
        /// SearchResource returns null, yield an empty GlyphDefinition with nothing added to
        /// UncheckBookmark.
        /// </summary>
        internal MivaFen.Rendering.Core.Fonts.GlyphDefinition LoadConfig(int code, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            MivaFen.Rendering.Core.Fonts.GlyphDefinition glyph = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();
            if(code>=256)
              return glyph;
            byte[] charString=this.font.SearchResource(code);
    if(charString!=null)
    {
                // Per-glyph state is reset first, so a subroutine guard, accent depth or
                // half-finished flex left by the previous glyph cannot affect this one.
                this.activeSubroutines.Clear();
                this.accentDepth = 0;
                this.flexActive = false;
                this.flexPointCount = 0;
                path.EditCommand ();
                // Two fresh stacks: stack holds charstring operands, and psStack receives values
                // from CallOtherSubroutine that Pop later moves back.
                MenuInfo stack=new MenuInfo();
                MenuInfo psStack=new MenuInfo();
                this.Execute (charString, 0, stack, psStack, path, this.activeSubroutines);
                // Scaling both axes by 1/SavePane maps charstring units into glyph space, so with
                // SavePane 1000 a point at 500 lands at 0.5.
                MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(1.0 / this.font.SavePane, 0.0, 0.0, 1.0 / this.font.SavePane, 0.0, 0.0);
                path.LoadConfig(matrix);
                glyph.UncheckBookmark.Add(path.GenerateTemplate());

    }
    return glyph;
        }
         /// <summary>
         /// Runs one charstring byte program from its first byte to its last, pushing decoded
         /// numbers with ChangeBitmap and handing each operator byte to its method; a number whose
         /// trailing bytes are missing calls ProcessSymbol instead of being pushed.
         /// </summary>
         void Execute(byte[] charString, int level, MenuInfo stack,
            MenuInfo psStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path,System.Collections.Generic. Dictionary<int,int> callingSubroutines)
        {
            bool on = true;
            int op=0;
            double value=0;
            for(int i=0; i<charString.Length; i++)
            {
                op=charString[i];
                // Bytes 32 to 246 encode small integers in one byte as byte - 139, so 32 gives
                // -107, 139 gives 0 and 246 gives 107.
                if(op>=32 && op<=246)
                {
                    value=op-139;
                    stack.ChangeBitmap(value);
                    continue;
                }
                else if(op>=247 && op<=250)
                {
                    // Bytes 247 to 250 take one more byte w for positive values (byte - 247) * 256
                    // + w + 108, from 108 for (247, 0) up to 1131 for (250, 255); i++ skips the
                    // extra byte.
                    if(i+1<charString.Length)
                    {
                        int next=charString[i+1];
                        value=(op-247)*256+next+108;
                        stack.ChangeBitmap(value);
                        i++;
                        continue;
                    }
                    else
                    {
                        stack.ProcessSymbol ();
                        return;
                    }
                }
                else if(op>=251 && op<=254)
                {
                    // Bytes 251 to 254 mirror this for negatives as -(byte - 251) * 256 - w - 108,
                    // from -108 for (251, 0) down to -1131 for (254, 255).
                    if(i+1<charString.Length)
                    {
                        int next=charString[i+1];
                        value=-(op-251)*256-next-108;
                        stack.ChangeBitmap(value);
                        i++;
                        continue;
                    }
                    else
                    {
                        stack.ProcessSymbol ();
                        return;
                    }
                }
                // Remaining bytes are operators; the codes listed with continue, and any byte not
                // handled below, are skipped without touching the stack.
                switch(op)
                {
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
                    case 255:
                    {
                        // Byte 255 is followed by a 4-byte big-endian signed integer, so 0, 0, 1,
                        // 0 gives 256; the bytes are consumed only when all four are present.
                        if(i+4<charString.Length)
                        {
                            value=(charString[i+1]<<24)+(charString[i+2]<<16)+(charString[i+3]<<8)+charString[i+4];
                        }
                        else
                        {
                            stack.ProcessSymbol ();
                            continue;
                        }
                        stack.ChangeBitmap (value);
                        i+=4;
                        break;
                    }
                    case 28:
                    {
                        if(i+2<charString.Length)
                        {
                            // Byte 28 reads a 2-byte big-endian value and casts it to short, so
                            // 0xFF 0xFE becomes -2 rather than 65534.
                            value=(short)((charString[i+1]<<8)+charString[i+2]);
                            stack.ChangeBitmap (value);
                            i+=2;
                        }
                        else
                        {
                            stack.ProcessSymbol ();
                        }
                        break;
                    }
                    case 1:
                    {
                        this.HStem(stack);
                        break;
                    }
                    case 3:
                    {
                        this.VStem (stack);
                        break;
                    }
                    case 4:
                    {
                        this.VMoveTo (stack, path, ref on);
                        break;
                    }
                    case 5:
                    {
                        this.RLineTo (stack, path);
                        break;
                    }
                    case 6:
                    {
                        this.HLineTo (stack, path);
                        break;
                    }
                    case 7:
                    {
                        this.VLineTo (stack, path);
                        break;
                    }
                    case 8:
                    {
                        this.RRCurveTo (stack, path);
                        break;
                    }
                    case 9:
                    {
                        this.ClosePath (stack, path);
                        break;
                    }
                    case 10:
                    {
                        // The subroutine runs at the same level with both stacks, the path and the
                        // guard map shared, so whatever it leaves on stack is seen by the caller.
                        this.CallSubroutine (level, stack, psStack, path, callingSubroutines);
                        break;
                    }
                    case 11:
                    {
                        // Op 11 does not stop the loop; a subroutine's Execute returns to
                        // CallSubroutine only when its bytes run out.
                        this.ReturnFromSubroutine ();
                        break;
                    }
                    case 12:
                    {
                        // Byte 12 is an escape: the next byte selects the operator and i++
                        // consumes it, unknown second bytes are ignored, and an escape as the very
                        // last byte calls ProcessSymbol.
                        if (i + 1 < charString.Length)
                        {
                            switch(charString[i+1])
                            {
                                case 1:
                                    this.VStem3 (stack);
                                    break;
                                case 2:
                                    this.HStem3 (stack);
                                    break;
                                case 6:
                                    this.Seac (stack, psStack, path, callingSubroutines);
                                    break;
                                case 7:
                                    this.SideBearingWidth (stack, path);
                                    break;
                                case 12:
                                    this.Divide (stack);
                                    break;
                                case 16:
                                    this.CallOtherSubroutine (stack, psStack, path);
                                    break;
                                case 17:
                                    this.Pop (stack, psStack);
                                    break;
                                case 33:
                                    this.SetCurrentPoint (stack, path);
                                    break;
                                default:
                                    break;
                            }
                            i++;
                        }
                        else
                        {
                            stack.ProcessSymbol ();
                        }
                        break;
                    }
                    case 13:
                    {
                        this.HorizontalSideBearingWidth (stack, path);
                        break;
                    }
                    case 14:
                    {
                        this.EndChar (stack, path);
                        break;
                    }
                    case 18:
                    {
                        // Code 18 is handled exactly as code 1.
                        this.HStem(stack);
                        break;
                    }
                    case 21:
                    {
                        this.RMoveTo (stack, path, ref on);
                        break;
                    }
                    case 22:
                    {
                        this.HMoveTo (stack, path, ref on);
                        break;
                    }
                    case 30:
                    {
                        this.VHCurveTo (stack, path);
                        break;
                    }
                    case 31:
                    {
                        this.HVCurveTo (stack, path);
                        break;
                    }
                    default:
                        continue;
                }
            }
        }
        /// <summary>
        /// Stem hints are read off the stack and discarded; none of the stem methods pass anything
        /// to the path.
        /// </summary>
        void HStem(MenuInfo stack)
        {
            stack.CheckEmulator();
            stack.CheckEmulator();
            stack.ProcessSymbol ();
        }
        void HStem3(MenuInfo stack)
        {
            double dy2=stack.CheckEmulator();
            double y2=stack.CheckEmulator();
            stack.CheckEmulator ();
            double y1=stack.CheckEmulator();
            double dy0=stack.CheckEmulator();
            double y0=stack.CheckEmulator();
            stack.ProcessSymbol ();
        }
        void VStem(MenuInfo stack)
        {
            stack.CheckEmulator();
            double x=stack.CheckEmulator();
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Takes the six operands of a triple stem and drops them.
        /// </summary>
        void VStem3(MenuInfo stack)
        {
            double dx2=stack.CheckEmulator();
            double x2=stack.CheckEmulator();
            double dx1=stack.CheckEmulator();
            double x1=stack.CheckEmulator();
            double dx0=stack.CheckEmulator();
            double x0=stack.CheckEmulator();
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Returns the number of mask bytes for hintCount hints, one byte per 8 hints: 0 hints
        /// gives 0, 8 gives 1, 9 gives 2; any operands present are first taken as a vertical stem.
        /// </summary>
        int HintMask(MenuInfo stack, ref int hintCount, ref bool on)
        {
            int len = 0;
            if (stack.RebuildMethod > 0)
            {
                this.VStem (stack);
            }
            if(hintCount>0)
            {
                len=(hintCount-1)/8+1;
            }
            stack.ProcessSymbol ();
            return len;
        }
        /// <summary>
        /// Same byte count as HintMask, (hintCount - 1) / 8 + 1, so 16 hints give 2.
        /// </summary>
        int CounterMask(MenuInfo stack, ref int hintCount, ref bool on)
        {
            
            int len=0;
            if (stack.RebuildMethod > 0)
            {
                this.VStem (stack);
            }
            if(hintCount>0)
            {
                len=(hintCount-1)/8+1;
            }
            stack.ProcessSymbol ();
            return len;
        }
        /// <summary>
        /// Both coordinates are taken and dropped; the path's current point is not changed.
        /// </summary>
        void SetCurrentPoint(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            stack.CheckEmulator();
            double x=stack.CheckEmulator();
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Operands are pushed as side bearing then width, so width comes off first; only the side
        /// bearing is given to InsertServer, with y fixed at 0.
        /// </summary>
        void HorizontalSideBearingWidth(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double width=stack.CheckEmulator();
            double sideBearing=stack.CheckEmulator();
            path.InsertServer (sideBearing, 0.0);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Four-operand form of the above, pushed as sideBearingX, sideBearingY, widthX, widthY;
        /// the width is dropped.
        /// </summary>
        void SideBearingWidth(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double widthY=stack.CheckEmulator();
            double widthX=stack.CheckEmulator();
            double sideBearingY=stack.CheckEmulator();
            double sideBearingX=stack.CheckEmulator();
            path.InsertServer (sideBearingX, sideBearingY);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Inside a flex sequence the relative move is stored in the current flexPoints slot and
        /// the path is not moved; otherwise the move goes to ExitDockingPane. The 0 to 6 check
        /// keeps writes inside the seven slots.
        /// </summary>
        void RMoveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool on)
        {
            double dy=stack.CheckEmulator();
            double dx=stack.CheckEmulator();
            if(flexActive&&flexPointCount>=0&&flexPointCount<7)
            {
                flexPoints[flexPointCount]= new MivaFen.Graphics.PdfPoint();
                flexPoints[flexPointCount].X = dx;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                path.ExitDockingPane (dx, dy);
            }
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Horizontal-only move, stored as (dx, 0) during flex and otherwise passed as a move with
        /// dy 0.
        /// </summary>
        void HMoveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool on)
        {
            double dx=stack.CheckEmulator();
            if(flexActive)
            {
                if(flexPointCount>=0&&flexPointCount<7)
                {
                    flexPoints[flexPointCount]= new MivaFen.Graphics.PdfPoint();
                    flexPoints[flexPointCount].X = (float)dx;
                    flexPoints[flexPointCount].Y = 0;
                }
            }
            else
            {
                path.ExitDockingPane (dx, 0.0);
            }
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Vertical-only counterpart, stored or passed with dx 0.
        /// </summary>
        void VMoveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, ref bool on)
        {
            double dy=stack.CheckEmulator();
            if(flexActive&&flexPointCount>=0&&flexPointCount<7)
            {
                flexPoints[flexPointCount]= new MivaFen.Graphics.PdfPoint();
                flexPoints[flexPointCount].X = 0;
                flexPoints[flexPointCount].Y = dy;
            }
            else
            {
                path.ExitDockingPane (0.0, dy);
            }
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Relative line; dy is taken before dx because it was pushed last.
        /// </summary>
        void RLineTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dy=stack.CheckEmulator();
            double dx=stack.CheckEmulator();
            path.ClearPath (dx, dy);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Horizontal line with the vertical step fixed at 0.
        /// </summary>
        void HLineTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx=stack.CheckEmulator();
            path.ClearPath (dx, 0.0);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Vertical line with the horizontal step fixed at 0.
        /// </summary>
        void VLineTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dy=stack.CheckEmulator();
            path.ClearPath (0.0, dy);
        }
        /// <summary>
        /// Six operands pushed as dx1 dy1 dx2 dy2 dx3 dy3 come off in reverse, and UncheckControl
        /// receives them in the order they were pushed.
        /// </summary>
        void RRCurveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dy3=stack.CheckEmulator();
            double dx3=stack.CheckEmulator();
            double dy2=stack.CheckEmulator();
            double dx2=stack.CheckEmulator();
            double dy1=stack.CheckEmulator();
            double dx1=stack.CheckEmulator();
            path.UncheckControl (dx1, dy1, dx2, dy2, dx3, dy3);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Reads with LoadConfig in argument order: while at least 8 operands remain, six make a
        /// curve, then the last two make a line; 14 operands give two curves and a line.
        /// </summary>
        void RCurveLine(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            while (stack.RebuildMethod >= 8)
            {
                double dx1=stack.LoadConfig();
                double dy1=stack.LoadConfig();
                double dx2=stack.LoadConfig();
                double dy2=stack.LoadConfig();
                double dx3=stack.LoadConfig();
                double dy3=stack.LoadConfig();
                path.UncheckControl (dx1, dy1, dx2, dy2, dx3, dy3);
            }
            double dx=stack.LoadConfig();
            double dy=stack.LoadConfig();

            path.ClearPath (dx, dy);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Opposite order: lines of two operands while 8 or more remain, then one six-operand
        /// curve; 10 operands give two lines and a curve.
        /// </summary>
        void RLineCurve(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            while (stack.RebuildMethod >= 8)
            {
                double dx=stack.LoadConfig();
                double dy=stack.LoadConfig();
                path.ClearPath (dx, dy);
            }
            double dx1=stack.LoadConfig();
            double dy1=stack.LoadConfig();
            double dx2=stack.LoadConfig();
            double dy2=stack.LoadConfig();
            double dx3=stack.LoadConfig();
            double dy3=stack.LoadConfig();
            path.UncheckControl (dx1, dy1, dx2, dy2, dx3, dy3);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// An odd operand count means a leading dx1 used by the first curve only; each group of
        /// four then makes a curve with dx3 fixed at 0, so 5 operands give dx1 and one curve.
        /// </summary>
        void VVCurveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1 = 0;
            if(stack.RebuildMethod%2==1)
            {
                dx1=stack.LoadConfig();
            }
            while(stack.RebuildMethod>=4)
            {
                double dy1=stack.LoadConfig();
                double dx2=stack.LoadConfig();
                double dy2=stack.LoadConfig();
                double dy3=stack.LoadConfig();
                path.UncheckControl (dx1, dy1, dx2, dy2, 0, dy3);
                dx1=0;
            }
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Horizontal counterpart: an optional leading dy1 for the first curve, then groups of four
        /// with dy3 fixed at 0.
        /// </summary>
        void HHCurveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dy1 = 0;
            if(stack.RebuildMethod%2==1)
            {
                dy1=stack.LoadConfig();
            }
            while(stack.RebuildMethod>=4)
            {
                double dx1=stack.LoadConfig();
                double dx2=stack.LoadConfig();
                double dy2=stack.LoadConfig();
                double dx3=stack.LoadConfig();
                path.UncheckControl (dx1, dy1, dx2, dy2, dx3, 0);
                dy1=0;
            }
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Curve starting vertically and ending horizontally: dx1 and dy3 are 0, and the four
        /// operands supply dy1, dx2, dy2 and dx3.
        /// </summary>
        void VHCurveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx3=stack.CheckEmulator();
            double dy2=stack.CheckEmulator();
            double dx2=stack.CheckEmulator();
            double dy1=stack.CheckEmulator();
            path.UncheckControl (0, dy1, dx2, dy2, dx3, 0);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Starts horizontally and ends vertically: dy1 and dx3 are 0.
        /// </summary>
        void HVCurveTo(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dy3=stack.CheckEmulator();
            double dy2=stack.CheckEmulator();
            double dx2=stack.CheckEmulator();
            double dx1=stack.CheckEmulator();
            path.UncheckControl (dx1, 0, dx2, dy2, 0, dy3);
            stack.ProcessSymbol ();
        }

        /// <summary>
        /// Twelve operands in argument order make two consecutive relative curves.
        /// </summary>
        void Flex(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1=stack.LoadConfig();
            double dy1=stack.LoadConfig();
            double dx2=stack.LoadConfig();
            double dy2=stack.LoadConfig();
            double dx3=stack.LoadConfig();
            double dy3=stack.LoadConfig();
            path.UncheckControl (dx1, dy1, dx2, dy2, dx3, dy3);
            dx1=stack.LoadConfig();
            dy1=stack.LoadConfig();
            dx2=stack.LoadConfig();
            dy2=stack.LoadConfig();
            dx3=stack.LoadConfig();
            dy3=stack.LoadConfig();
            path.UncheckControl (dx1, dy1, dx2, dy2, dx3, dy3);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Seven operands: dy2 is the only vertical step of the first curve, and the second curve
        /// is fully horizontal.
        /// </summary>
        void HFlex(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1=stack.LoadConfig();
            double dx2=stack.LoadConfig();
            double dy2=stack.LoadConfig();
            double dx3=stack.LoadConfig();
            double dx4=stack.LoadConfig();
            double dx5=stack.LoadConfig();
            double dx6=stack.LoadConfig();
            path.UncheckControl (dx1, 0, dx2, dy2, dx3, 0);
            path.UncheckControl (dx4, 0, dx5, 0, dx6, 0);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Eleven operands: ten describe five points, and the last is the final step along the axis
        /// with the larger total movement. With sums (100, 10) it becomes dx6 and dy6 stays 0; with
        /// equal magnitudes it becomes dy6.
        /// </summary>
        void Flex1(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1=stack.LoadConfig();
            double dy1=stack.LoadConfig();
            double dx2=stack.LoadConfig();
            double dy2=stack.LoadConfig();
            double dx3=stack.LoadConfig();
            double dy3=stack.LoadConfig();
            double dx4=stack.LoadConfig();
            double dy4=stack.LoadConfig();
            double dx5=stack.LoadConfig();
            double dy5=stack.LoadConfig();
            double sumX=dx1+dx2+dx3+dx4+dx5;
            double sumY=dy1+dy2+dy3+dy4+dy5;
            double last=stack.LoadConfig();
            double dx6 = 0;
            double dy6 = 0;
            if(Math.Abs(sumX)>Math.Abs(sumY))
            {
                dx6=last;
            }
            else
            {
                dy6=last;
            }
            path.UncheckControl (dx1, dy1, dx2, dy2, dx3, dy3);
            path.UncheckControl (dx4, dy4, dx5, dy5, dx6, dy6);
            stack.ProcessSymbol ();
        }
        /// <summary>
        /// Nine operands: both curves end with a zero vertical step.
        /// </summary>
        void HFlex1(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            double dx1=stack.LoadConfig();
            double dy1=stack.LoadConfig();
            double dx2=stack.LoadConfig();
            double dy2=stack.LoadConfig();
            double dx3=stack.LoadConfig();
            double dx4=stack.LoadConfig();
            double dx5=stack.LoadConfig();
            double dy5=stack.LoadConfig();
            double dx6=stack.LoadConfig();
            path.UncheckControl (dx1, dy1, dx2, dy2, dx3, 0);
            path.UncheckControl (dx4, 0, dx5, dy5, dx6, 0);
            stack.ProcessSymbol ();
        }

        /// <summary>
        /// Closepath only calls DetachVector on the path; operands on the stack are left as they
        /// are.
        /// </summary>
        void ClosePath(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            path.DetachVector();
        }
        
        /// <summary>
        /// Same path call as ClosePath.
        /// </summary>
        void EndChar(MenuInfo stack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            path.DetachVector ();
        }
        /// <summary>
        /// Builds an accented glyph from two other charstrings: the base runs first, CloseContext
        /// applies the accent offset (dx, dy), then the accent runs on the same path and stacks.
        /// accentDepth stops composites that refer to composites at depth 8.
        /// </summary>
        void Seac(MenuInfo stack, MenuInfo psStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> callingSubroutines)
        {
            this.accentDepth++;
            if(this.accentDepth>=8)
            {
                return;
            }
            byte[] accent, baseGlyph;
            double dx, dy;
            this.ReadAccentComponents (stack, out accent, out baseGlyph, out dx, out dy);
            if (accent != null && baseGlyph != null)
            {
                this.Execute (baseGlyph, 0, stack, psStack, path, callingSubroutines);
                path.CloseContext (dx, dy);
                this.Execute (accent, 0, stack, psStack, path, callingSubroutines);
            }
            this.accentDepth--;
        }
        /// <summary>
        /// With fewer than 4 operands both charstrings stay null and Seac draws nothing. Otherwise
        /// LoadConfig is called until four operands remain, and those are taken as dx, dy, base
        /// code and accent code, so 0 120 200 65 194 gives dx 120, dy 200, base 65 and accent 194
        /// after the 0 is dropped.
        /// </summary>
        void ReadAccentComponents(MenuInfo stack, out byte[] accent, out byte[] baseGlyph, out double dx, out double dy)
        {
            int accentCode = 0;
            int baseCode = 0;
            dx = dy = 0;
            accent = baseGlyph = null;
            if(stack.RebuildMethod>=4)
            {
                while (stack.RebuildMethod >= 5)
                {
                    double sideBearing=stack.LoadConfig();
                }
                dx=stack.LoadConfig();
                dy=stack.LoadConfig();
                baseCode=(int)stack.LoadConfig();
                accentCode=(int)stack.LoadConfig();
                baseGlyph=this.font.DetachAssembly(baseCode);
                accent=this.font.DetachAssembly(accentCode);
            }
        }

        void ReturnFromSubroutine()
        {
            return;
        }
        /// <summary>
        /// A subroutine index already running in this call chain is skipped, so subroutine 5
        /// calling 5 returns at once; removing the index afterwards lets later calls to 5 that are
        /// not nested run again. A null from BuildMethod skips the call.
        /// </summary>
        void CallSubroutine(int level, MenuInfo stack, MenuInfo psStack,
            MivaFen.Rendering.Core.ExtensibleGraphicPath path, Dictionary<int, int> callingSubroutines)
        {
            int index = (int)stack.CheckEmulator();
            if(callingSubroutines.ContainsKey(index))
            {
                return;
            }
            callingSubroutines[index] = index;
            byte[] subroutine = this.font.BuildMethod(index);
            if (subroutine!=null)
                this.Execute(subroutine, level, stack, psStack, path, callingSubroutines);
            callingSubroutines.Remove(index);
        }
        /// <summary>
        /// Other-subroutines for flex: 1 starts collecting points, 2 advances to the next slot, 0
        /// turns seven collected points into two curves, and 3 pushes 3 onto psStack. argumentCount
        /// is taken but does not change how many operands each case reads.
        /// </summary>
        void CallOtherSubroutine(MenuInfo stack, MenuInfo psStack, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            int subroutine=(int)stack.CheckEmulator();
            double argumentCount=stack.CheckEmulator();
            switch(subroutine)
            {
                case 0:
                {
                    int endY=(int)stack.CheckEmulator();
                    int endX=(int)stack.CheckEmulator();
                    double flexHeight = stack.CheckEmulator();
                    // Only a full set of seven points produces curves; points 0 and 1 are summed
                    // into the first control point, and points 2 to 6 are used as they are. Any
                    // other count draws nothing, but the flex state is still reset.
                    if (this.flexPointCount == 7)
                    {
                        double x2 = this.flexPoints[0].X;
                        double y2 = this.flexPoints[0].Y;
                        double x3 = x2 + this.flexPoints[1].X;
                        double y3 = y2 + this.flexPoints[1].Y;
                        double x4 = this.flexPoints[2].X;
                        double y4 = this.flexPoints[2].Y;
                        double x5 = this.flexPoints[3].X;
                        double y5 = this.flexPoints[3].Y;
                        path.UncheckControl (x3, y3, x4, y4, x5, y5);
                        x3 = this.flexPoints[4].X;
                        y3 = this.flexPoints[4].Y;
                        x4 = this.flexPoints[5].X;
                        y4 = this.flexPoints[5].Y;
                        x5 = this.flexPoints[6].X;
                        y5 = this.flexPoints[6].Y;
                        path.UncheckControl(x3, y3, x4, y4, x5, y5);
                    }
                    this.flexActive = false;
                    this.flexPointCount = 0;
                    // The end coordinates go to psStack so the Pop operators that follow can move
                    // them back onto the main stack.
                    psStack.ChangeBitmap (endY);
                    psStack.ChangeBitmap (endX);
                    break;
                }
                case 1:
                {
                    this.flexActive = true;
                    this.flexPointCount = 0;
                    break;
                }
                case 2:
                {
                    this.flexPointCount++;
                    break;
                }
                case 3:
                {
                    psStack.ChangeBitmap (3.0);
                    break;
                }
                default:
                    break;
            }
        }
        /// <summary>
        /// Moves one value from psStack to stack; when psStack is empty it pushes 0, so the caller
        /// still gets an operand.
        /// </summary>
        void Pop(MenuInfo stack, MenuInfo psStack)
        {
            if (psStack.RebuildMethod > 0)
            {
                double value=psStack.CheckEmulator();
                stack.ChangeBitmap(value);
            }
            else
            {
                stack.ChangeBitmap(0);
            }
        }
        /// <summary>
        /// The logical operators push 1 for true and 0 for false; any nonzero operand counts as
        /// true.
        /// </summary>
        void And(MenuInfo stack)
        {
            double first=stack.CheckEmulator();
            double second=stack.CheckEmulator();
            if(first!=0 && second!=0)
            {
                stack.ChangeBitmap(1);
            }
            else
            {
                stack.ChangeBitmap (0);
            }
        }
        void Or(MenuInfo stack)
        {
            double first=stack.CheckEmulator();
            double second=stack.CheckEmulator();
            if(first!=0 || second!=0)
            {
                stack.ChangeBitmap(1);
            }
            else
            {
                stack.ChangeBitmap (0);
            }
        }
        void Not(MenuInfo stack)
        {
            double value=stack.CheckEmulator();
            if(value!=0)
            {
                stack.ChangeBitmap(0);
            }
            else
            {
                stack.ChangeBitmap (1);
            }
        }
        void Equal(MenuInfo stack)
        {
            double first=stack.CheckEmulator();
            double second=stack.CheckEmulator();
            if(second==first)
            {
                stack.ChangeBitmap(1);
            }
            else
            {
                stack.ChangeBitmap (0);
            }
        }
        /// <summary>
        /// Takes four operands pushed as s1 s2 v1 v2 and pushes s1 when v1 &lt;= v2, otherwise s2;
        /// 10 20 3 5 leaves 10.
        /// </summary>
        void IfElse(MenuInfo stack)
        {
            double v2=stack.CheckEmulator();
            double v1=stack.CheckEmulator();
            double s2=stack.CheckEmulator();
            double s1=stack.CheckEmulator();
            if(v1<=v2)
            {
                stack.ChangeBitmap(s1);
            }
            else
            {
                stack.ChangeBitmap(s2);
            }
        }
        /// <summary>
        /// Stores the value at index in transientArray; an index outside 0 to 63 drops the value.
        /// </summary>
        void Put(MenuInfo stack)
        {
            int index=(int)stack.CheckEmulator();
            double value=stack.CheckEmulator();
            if(index>=0 && index<this.transientArray.Length)
            {
                this.transientArray[index]=value;
            }
        }
        /// <summary>
        /// Pushes the stored value; an out-of-range index pushes nothing.
        /// </summary>
        void Get(MenuInfo stack)
        {
            int index=(int)stack.CheckEmulator();
            if(index>=0 && index<this.transientArray.Length)
            {
                stack.ChangeBitmap (this.transientArray [index]);
            }
        }

        void Abs(MenuInfo stack)
        {
            double value=stack.CheckEmulator();
            stack.ChangeBitmap (Math.Abs (value));
        }
        /// <summary>
        /// Operands come off in reverse, so first is the one pushed earlier; Subtract relies on
        /// this, and 10 3 sub gives 7.
        /// </summary>
        void Add(MenuInfo stack)
        {
            double second=stack.CheckEmulator();
            double first=stack.CheckEmulator();
            stack.ChangeBitmap (first + second);
        }
        void Subtract(MenuInfo stack)
        {
            double second=stack.CheckEmulator();
            double first=stack.CheckEmulator();
            stack.ChangeBitmap (first-second);
        }
        /// <summary>
        /// Division by zero pushes 0 instead of an infinity; 10 4 div pushes 2.5.
        /// </summary>
        void Divide(MenuInfo stack)
        {
            double divisor=stack.CheckEmulator();
            double dividend=stack.CheckEmulator();
            if(divisor==0)
            {
                stack.ChangeBitmap(0);
            }
            else
            {
                stack.ChangeBitmap (dividend / divisor);
            }
        }
        void Negate(MenuInfo stack)
        {
            double value=stack.CheckEmulator();
            stack.ChangeBitmap (-value);
        }
        /// <summary>
        /// Pushes a random value that is never 0: a zero draw becomes 1.
        /// </summary>
        void PushRandom(MenuInfo stack)
        {

            double value=(float)new global::System.Random().NextDouble();
            if(value==0)
            {
                value=1;
            }
            stack.ChangeBitmap (value);
        }
        void Multiply(MenuInfo stack)
        {
            double second=stack.CheckEmulator();
            double first=stack.CheckEmulator();
            stack.ChangeBitmap (first*second);
        }
        /// <summary>
        /// Negative inputs are clamped to 0 so the result is never NaN; the root is rounded to
        /// float precision.
        /// </summary>
        void Sqrt(MenuInfo stack)
        {
            double value=stack.CheckEmulator();
            if(value<0)
            {
                value=0;
            }
            stack.ChangeBitmap ((float)Math.Sqrt (value));
        }
        void Drop(MenuInfo stack)
        {
            double value=stack.CheckEmulator();
        }
        /// <summary>
        /// Pushes the two values back in the order they were taken, which swaps them: a b becomes b
        /// a.
        /// </summary>
        void Exchange(MenuInfo stack)
        {
            double first=stack.CheckEmulator();
            double second=stack.CheckEmulator();
            stack.ChangeBitmap (first);
            stack.ChangeBitmap (second);
        }
        /// <summary>
        /// Copies the operand index places below the top, counted after the index itself is
        /// removed, so a b c with index 1 pushes b; an out-of-range index falls back to 0, which
        /// copies the top.
        /// </summary>
        void Index(MenuInfo stack)
        {
            int index=(int)stack.CheckEmulator();
            if(index<0 || index>=stack.RebuildMethod)
            {
                index=0;
            }
            stack.ChangeBitmap (stack [stack.RebuildMethod - index - 1]);
        }
        /// <summary>
        /// Passes count and shift to BatchBuildToolbox only when count is positive; otherwise the
        /// two operands are just consumed.
        /// </summary>
        void Roll(MenuInfo stack)
        {
            int shift=(int)stack.CheckEmulator();
            int count=(int)stack.CheckEmulator();
            if(count>0)
            {
                stack.BatchBuildToolbox(count, shift);
            }
        }
        /// <summary>
        /// Pushes the value returned by DetachVector.
        /// </summary>
        void Duplicate(MenuInfo stack)
        {
            stack.ChangeBitmap(stack.DetachVector());
        }
    }
}
