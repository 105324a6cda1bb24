using System;
using System.Collections.Generic;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

#if !PORTABLE

namespace MivaFen.Render.Win
{
    internal class BuilderLoader
    {
        private Dictionary<int, int> callSubrTracker;
        private int nestedCallCount;
        private PdfPoint[] flexBuffer;
        private bool flexActive;
        private int flexIndex;
        private byte[] pendingGlyph;
        private AspectStack subrManager;
        private double[] transientStorage;

        internal BuilderLoader(AspectStack subrManager)
        {
            this.subrManager = subrManager;

            pendingGlyph = new byte[32];
            transientStorage = new double[64];
            flexBuffer = new PdfPoint[7];

            callSubrTracker = new Dictionary<int, int>();
        }

        internal GlyphDefinition ReduceMemory(int glyphIndex, ExtensibleGraphicPath path)
        {
            GlyphDefinition definition = new GlyphDefinition();

            if (glyphIndex >= 256) 
                return definition;

            byte[] charString = subrManager.UnregisterLine(glyphIndex);
            if (charString != null)
            {
                callSubrTracker.Clear();
                nestedCallCount = 0;
                flexActive = false;
                flexIndex = 0;

                path.TestBitmap();

                GroupEventArgs xOperand = new GroupEventArgs();
                GroupEventArgs yOperand = new GroupEventArgs();
                JoinBuilder(charString, 0, xOperand, yOperand, path, callSubrTracker);

                PdfMatrix matrix = new PdfMatrix(1d / subrManager.LoadDisk, 0, 0, 1d / subrManager.LoadDisk, 0, 0);
                path.ReduceMemory(matrix);
                definition.NavigateActivity.Add(path.CloneResource());
            }

            return definition;
        }

        private void JoinBuilder(byte[] charString, int start, GroupEventArgs stack, GroupEventArgs xyStack, ExtensibleGraphicPath glyph, Dictionary<int, int> sharedSubr)
        {
            bool clear = true;
            int value = 0;
            double num = 0;
            for (int i = 0; i < charString.Length; i++)
            {
                value = charString[i];

                if ((value >= 32) && (value <= 246))
                {
                    num = value - 139;
                    stack.AllocateRegistry(num);
                }
                else if ((value >= 247) && (value <= 250))
                {
                    if ((i + 1) < charString.Length)
                    {
                        int v = charString[i + 1];
                        num = ((value - 247) * 256) + v + 108;
                        stack.AllocateRegistry(num);
                        i++;
                    }
                    else
                    {
                        stack.JoinBuilder();
                        return;
                    }
                }
                else if ((value >= 251) && (value <= 254))
                {
                    if ((i + 1) < charString.Length)
                    {
                        int v = charString[i + 1];
                        num = -((value - 251) * 256) - v - 108;
                        stack.AllocateRegistry(num);
                        i++;
                    }
                    else
                    {
                        stack.JoinBuilder();
                        return;
                    }
                }
                else
                {
                    switch (value)
                    {
                        case 2:
                        case 15:
                        case 16:
                        case 17:
                        case 19:
                        case 20:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 29:
                            {
                                // skip stem hints
                                break;
                            }
                        case 255:
                            {
                                // 32-bit number
                                if ((i + 4) < charString.Length)
                                {
                                    num = (charString[i + 1] << 24) + (charString[i + 2] << 16) + (charString[i + 3] << 8) + charString[i + 4];
                                }
                                else
                                {
                                    stack.JoinBuilder();
                                    break;
                                }
                                stack.AllocateRegistry(num);
                                i += 4;
                                break;
                            }
                        case 28:
                            {
                                // 16-bit signed integer
                                if ((i + 2) < charString.Length)
                                {
                                    num = (short) ((charString[i + 1] << 8) + charString[i + 2]);
                                    stack.AllocateRegistry(num);
                                    i += 2;
                                }
                                else
                                {
                                    stack.JoinBuilder();
                                }
                                break;
                            }
                        case 1:
                            {
                                // |- y dy {dya dyb}* hstem (1) |-
                                ExtractMemory(stack);
                                break;
                            }
                        case 3:
                            {
                                // |- x dx {dxa dxb}* vstem (3)	|-
                                Build(stack);
                                break;
                            }
                        case 4:
                            {
                                //|- dy1 vmoveto (4) |-
                                DeleteOptions(stack, glyph, ref clear);
                                break;
                            }
                        case 5:
                            {
                                // |- {dxa dya}+ rlineto (5) |-
                                SplitContext(stack, glyph);
                                break;
                            }
                        case 6:
                            {
                                // |- dx1 hlineto (6) |-
                                CloneXmlFile(stack, glyph);
                                break;
                            }
                        case 7:
                            {
                                // |- dy1 vlineto (7) |-
                                FormatConnection(stack, glyph);
                                break;
                            }
                        case 8:
                            {
                                // |- {dxa dya dxb dyb dxc dyc}+ rrcurveto (8) |-
                                DeleteConfig(stack, glyph);
                                break;
                            }
                        case 9:
                            {
                                // |- closepath (9) |-
                                SelectFunction(stack, glyph);
                                break;
                            }
                        case 10:
                            {
                                // |- subr# callsubr (10)	|-
                                DisableImage(start, stack, xyStack, glyph, sharedSubr);
                                break;
                            }
                        case 11:
                            {
                                // |- return (11) |-
                                ReduceBookmark();
                                break;
                            }
                        case 12:
                            {
                                // escape
                                if ((i + 1) < charString.Length)
                                {
                                    switch (charString[i + 1])
                                    {
                                        case 0:
                                            {
                                                // dotsection
                                                break;
                                            }
                                        case 1:
                                            {
                                                // |- x0 dx0 x1 dx1 x2 dx2 vstem3 (12 1) |-
                                                TestBitmap(stack);
                                                break;
                                            }
                                        case 2:
                                            {
                                                //|- y0 dy0 y1 dy1 y2 dy2 hstem3 (12 2) |-
                                                TestControl(stack);
                                                break;
                                            }
                                        case 6:
                                            {
                                                //|- asb adx ady bchar achar seac (12 6) |-
                                                UnregisterContext(stack, xyStack, glyph, sharedSubr);
                                                break;
                                            }
                                        case 7:
                                            {
                                                // |- sbx sby wx wy sbw (12 7) |-
                                                CheckActivity(stack, glyph);
                                                break;
                                            }
                                        case 12:
                                            {
                                                // |- num1 num2 div (12 12) |- num1/num2
                                                GeneratePane(stack);
                                                break;
                                            }
                                        case 16:
                                            {
                                                // |- subr# othersubr# callothersubr (12 16) |-
                                                ViewActivator(stack, xyStack, glyph);
                                                break;
                                            }
                                        case 17:
                                            {
                                                //|- arg arg ... arg n pop (12 17) |- arg arg ... arg	
                                                FormatCommand(stack, xyStack);
                                                break;
                                            }
                                        case 33:
                                            {
                                                // |- x y setcurrentpoint (12 33) |- 
                                                UpdateMenuItem(stack, glyph);
                                                break;
                                            }
                                    }

                                    i++;
                                }
                                else
                                {
                                    stack.JoinBuilder();
                                }
                                break;
                            }
                        case 13:
                            {
                                // |- sbx wx hsbw (13) |-
                                OrderComponent(stack, glyph);
                                break;
                            }
                        case 14:
                            {
                                // <endchar>
                                CheckBitmap(stack, glyph);
                                break;
                            }
                        case 18:
                            {
                                // |- x dx {dya dxb}* hstemhm (18)
                                ExtractMemory(stack);
                                break;
                            }
                        case 21:
                            {
                                // |- dx dy rmoveto (21) |-
                                EditComponent(stack, glyph, ref clear);
                                break;
                            }
                        case 22:
                            {
                                // |- dx hmoveto (22) |-
                                RegisterPage(stack, glyph, ref clear);
                                break;
                            }
                        case 30:
                            {
                                // |- dy1 dx2 dy2 dx3 vhcurveto (30) |-
                                NavigateLine(stack, glyph);
                                break;
                            }
                        case 31:
                            {
                                // |- dx1 dx2 dy2 dy3 hvcurveto (31) |-
                                CopyPath(stack, glyph);
                                break;
                            }
                    }
                }
            }
        }

        private void ExtractMemory(GroupEventArgs arg)
        {
            //|- d0 d1 (1)
            arg.AddOutline();
            arg.AddOutline();
            arg.JoinBuilder();
        }

        private void TestControl(GroupEventArgs arg)
        {
            //|- d0 d1 d2 d3 d4 d5 (7)
            double num1 = arg.AddOutline(); //dx1
            double num2 = arg.AddOutline(); //dx2
            double num3 = arg.AddOutline(); //dx3
            double num4 = arg.AddOutline(); //dx4
            double num5 = arg.AddOutline(); //dx5
            double num6 = arg.AddOutline(); //dx6
            arg.JoinBuilder();
        }

        private void Build(GroupEventArgs arg)
        {
            //|- d0 d1 (2)
            arg.AddOutline();
            double x_value = arg.AddOutline();
            arg.JoinBuilder();
        }

        private void TestBitmap(GroupEventArgs arg)
        {
            //|- d0 d1 d2 d3 d4 (6)
            arg.AddOutline();
            double num1 = arg.AddOutline(); //dy1
            double num2 = arg.AddOutline(); //dx2
            double num3 = arg.AddOutline(); //dy2
            double num4 = arg.AddOutline(); //dx3
            double num5 = arg.AddOutline(); //dy3
            arg.JoinBuilder();
        }

        private int ExitDevice(GroupEventArgs stack, ref int nStems, ref bool clearStack)
        {
            int number_of_masks = 0;
            if (stack.DisconnectComponent > 0)
            {
                Build(stack);
            }

            if (nStems > 0)
            {
                number_of_masks = ((nStems - 1) / 8) + 1;
            }
            stack.JoinBuilder();
            return number_of_masks;
        }

        private int BuildTreeNode(GroupEventArgs stack, ref int nStems, ref bool clearStack)
        {
            int number_of_masks = 0;
            if (stack.DisconnectComponent > 0)
            {
                Build(stack);
            }

            if (nStems > 0)
            {
                number_of_masks = ((nStems - 1) / 8) + 1;
            }
            stack.JoinBuilder();
            return number_of_masks;
        }

        private void UpdateMenuItem(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //|- x y setcurrentpoint (12 33) |-
            double x_value = arg.AddOutline();
            double y_value = arg.AddOutline();
            arg.JoinBuilder();
        }

        private void OrderComponent(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //|- sbx wx hsbw (13) |-
            double y_value = arg.AddOutline();
            double x_value = arg.AddOutline();
            glyph.OrderComponent(x_value, 0);
            arg.JoinBuilder();
        }

        private void CheckActivity(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            // |- sbx sby wx wy sbw (12 7) |-
            double y2 = arg.AddOutline();
            double y1 = arg.AddOutline();
            double x2 = arg.AddOutline();
            double x1 = arg.AddOutline();
            glyph.OrderComponent(x1, x2);
            arg.JoinBuilder();
        }

        private void EditComponent(GroupEventArgs arg, ExtensibleGraphicPath glyph, ref bool clearStack)
        {
            //Hint operations used in flex

            double dy = arg.AddOutline();
            double dx = arg.AddOutline();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexBuffer[flexIndex] = new PdfPoint { X = dx, Y = dy };
            }
            else
            {
                glyph.RegisterPage(dx, dy);
            }
            arg.JoinBuilder();
        }

        private void RegisterPage(GroupEventArgs arg, ExtensibleGraphicPath glyph, ref bool clearStack)
        {
            //Hint operations used in flex
            double dx = arg.AddOutline();
            if (flexActive && flexIndex >= 0)
            {
                if (flexIndex < 7)
                {
                    flexBuffer[flexIndex] = new PdfPoint { X = (float)dx, Y = 0 };
                }
            }
            else
            {
                glyph.RegisterPage(dx, 0);
            }

            arg.JoinBuilder();
        }

        private void DeleteOptions(GroupEventArgs arg, ExtensibleGraphicPath glyph, ref bool clearStack)
        {
            //Hint operations used in flex
            double dy = arg.AddOutline();
            if (flexActive && flexIndex >= 0 && flexIndex < 7)
            {
                flexBuffer[flexIndex] = new PdfPoint { X = 0, Y = dy };
            }
            else
            {
                glyph.RegisterPage(0, dy);
            }

            arg.JoinBuilder();
        }

        private void SplitContext(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //rlineto
            double y_value = arg.AddOutline();
            double x_value = arg.AddOutline();
            glyph.SplitContext(x_value, y_value);
            arg.JoinBuilder();
        }

        private void CloneXmlFile(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //hlineto
            double x_value = arg.AddOutline();
            glyph.SplitContext(x_value, 0);
            arg.JoinBuilder();
        }

        private void FormatConnection(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //vlineto
            double y_value = arg.AddOutline();
            glyph.SplitContext(0, y_value);
        }

        private void DeleteConfig(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //rrcurveto
            double dy3 = arg.AddOutline();
            double dx3 = arg.AddOutline();

            double dy2 = arg.AddOutline();
            double dx2 = arg.AddOutline();

            double dy1 = arg.AddOutline();
            double dx1 = arg.AddOutline();

            glyph.FindMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);
            arg.JoinBuilder();
        }

        private void FindMenuItem(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double dx6, dy6;
            while (arg.DisconnectComponent >= 8)
            {
                double dx1 = arg.ReduceMemory();
                double dy1 = arg.ReduceMemory();

                double dx2 = arg.ReduceMemory();
                double dy2 = arg.ReduceMemory();

                double dx3 = arg.ReduceMemory();
                double dy3 = arg.ReduceMemory();

                glyph.FindMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);
            }

            dx6 = arg.ReduceMemory();
            dy6 = arg.ReduceMemory();

            glyph.SplitContext(dx6, dy6);

            arg.JoinBuilder();
        }

        private void GenerateMemory(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double dx1, dy1;
            double dx2, dy2;
            double dx3, dy3;

            while (arg.DisconnectComponent >= 8)
            {
                double lineDx = arg.ReduceMemory();
                double lineDy = arg.ReduceMemory();

                glyph.SplitContext(lineDx, lineDy);
            }

            dx1 = arg.ReduceMemory();
            dy1 = arg.ReduceMemory();

            dx2 = arg.ReduceMemory();
            dy2 = arg.ReduceMemory();

            dx3 = arg.ReduceMemory();
            dy3 = arg.ReduceMemory();

            glyph.FindMenuItem(dx1, dy1, dx2, dy2, dx3, dy3);

            arg.JoinBuilder();
        }

        private void CloneResource(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double dx1 = 0;
            if ((arg.DisconnectComponent % 2) == 1)
            {
                dx1 = arg.ReduceMemory();
            }
            while (arg.DisconnectComponent >= 4)
            {
                double dy1 = arg.ReduceMemory();
                double dx2 = arg.ReduceMemory();
                double dy2 = arg.ReduceMemory();
                double dy3 = arg.ReduceMemory();
                glyph.FindMenuItem(dx1, dy1, dx2, dy2, 0, dy3);
                dx1 = 0;
            }

            arg.JoinBuilder();
        }

        private void IncreaseAssembly(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double dy1 = 0;
            if ((arg.DisconnectComponent % 2) == 1)
            {
                dy1 = arg.ReduceMemory();
            }

            while (arg.DisconnectComponent >= 4)
            {
                double dx1 = arg.ReduceMemory();
                double dx2 = arg.ReduceMemory();
                double dy2 = arg.ReduceMemory();
                double dx3 = arg.ReduceMemory();

                glyph.FindMenuItem(dx1, dy1, dx2, dy2, dx3, 0);
                dy1 = 0;
            }
            arg.JoinBuilder();
        }

        private void NavigateLine(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //|- dy1 dx2 dy2 dx3 vhcurveto (30) |-
            double dx3 = arg.AddOutline();
            double dy2 = arg.AddOutline();
            double dx2 = arg.AddOutline();
            double dy1 = arg.AddOutline();

            glyph.FindMenuItem(0, dy1, dx2, dy2, dx3, 0);
            arg.JoinBuilder();
        }

        private void CopyPath(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            //|- dx1 dx2 dy2 dy3 hvcurveto (31) |-
            double dy3 = arg.AddOutline();
            double dy2 = arg.AddOutline();
            double dx2 = arg.AddOutline();
            double dx1 = arg.AddOutline();

            glyph.FindMenuItem(dx1, 0, dx2, dy2, 0, dy3);
            arg.JoinBuilder();
        }

        private void TestMemory(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double x1 = arg.ReduceMemory();
            double y1 = arg.ReduceMemory();

            double x2 = arg.ReduceMemory();
            double y2 = arg.ReduceMemory();

            double x3 = arg.ReduceMemory();
            double y3 = arg.ReduceMemory();

            glyph.FindMenuItem(x1, y1, x2, y2, x3, y3);

            x1 = arg.ReduceMemory();
            y1 = arg.ReduceMemory();

            x2 = arg.ReduceMemory();
            y2 = arg.ReduceMemory();

            x3 = arg.ReduceMemory();
            y3 = arg.ReduceMemory();

            glyph.FindMenuItem(x1, y1, x2, y2, x3, y3);
            arg.JoinBuilder();
        }

        private void NavigateEditor(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double dx1 = arg.ReduceMemory();
            double dx2 = arg.ReduceMemory();
            double dy2 = arg.ReduceMemory();
            double dx3 = arg.ReduceMemory();
            double dx4 = arg.ReduceMemory();
            double dx5 = arg.ReduceMemory();
            double dx6 = arg.ReduceMemory();

            glyph.FindMenuItem(dx1, 0, dx2, dy2, dx3, 0);
            glyph.FindMenuItem(dx4, 0, dx5, 0, dx6, 0);
            arg.JoinBuilder();
        }

        private void ConnectSymbol(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double x1 = arg.ReduceMemory();
            double y1 = arg.ReduceMemory();

            double x2 = arg.ReduceMemory();
            double y2 = arg.ReduceMemory();

            double x3 = arg.ReduceMemory();
            double y3 = arg.ReduceMemory();

            double x4 = arg.ReduceMemory();
            double y4 = arg.ReduceMemory();

            double x5 = arg.ReduceMemory();
            double y5 = arg.ReduceMemory();

            double x = x1 + x2 + x3 + x4 + x5;
            double y = y1 + y2 + y3 + y4 + y5;

            double x6 = arg.ReduceMemory(); // last operand is either dx or dy of the last point
            double x6d = 0.0;
            double y6d = 0.0;

            if (Math.Abs(x) > Math.Abs(y))
            {
                x6d = x6;
            }
            else
            {
                y6d = x6;
            }

            glyph.FindMenuItem(x1, y1, x2, y2, x3, y3);
            glyph.FindMenuItem(x4, y4, x5, y5, x6d, y6d);
            arg.JoinBuilder();
        }

        private void AllocateDevice(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            double dx1 = arg.ReduceMemory();
            double dy1 = arg.ReduceMemory();

            double dx2 = arg.ReduceMemory();
            double dy2 = arg.ReduceMemory();

            double dx3 = arg.ReduceMemory();

            double dx4 = arg.ReduceMemory();

            double dx5 = arg.ReduceMemory();
            double dy5 = arg.ReduceMemory();

            double dx6 = arg.ReduceMemory();

            glyph.FindMenuItem(dx1, dy1, dx2, dy2, dx3, 0);
            glyph.FindMenuItem(dx4, 0, dx5, dy5, dx6, 0);

            arg.JoinBuilder();
        }

        private void SelectFunction(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            glyph.LoadRegistry();
        }

        private void CheckBitmap(GroupEventArgs arg, ExtensibleGraphicPath glyph)
        {
            glyph.LoadRegistry();
        }

        private void UnregisterContext(GroupEventArgs arg, GroupEventArgs xyStack, ExtensibleGraphicPath glyph, Dictionary<int, int> sharedSubr)
        {
            nestedCallCount++;
            if (nestedCallCount >= 8)
                return; // limit of nested calls
            // the first subr program is bchar
            // the second one is achar
            byte[] achar;
            byte[] bchar;
            double adx, ady;

            BuildNetwork(arg, out achar, out bchar, out adx, out ady);
            if ((achar != null) && (bchar != null))
            {
                JoinBuilder(bchar, 0, arg, xyStack, glyph, sharedSubr);
                glyph.CheckActivity(adx, ady);
                JoinBuilder(achar, 0, arg, xyStack, glyph, sharedSubr);
            }

            nestedCallCount--;
        }

        private void BuildNetwork(GroupEventArgs arg, out byte[] achar, out byte[] bchar, out double adx, out double ady)
        {
            // bchar, achar
            int bsbyte = 0;
            int asbyte = 0;

            adx = ady = 0;
            achar = bchar = null;
            if ((arg.DisconnectComponent >= 4))
            {
                while (arg.DisconnectComponent >= 5)
                {
                    double d = arg.ReduceMemory();
                }

                adx = arg.ReduceMemory();
                ady = arg.ReduceMemory();
                bsbyte = (int)arg.ReduceMemory();
                asbyte = (int)arg.ReduceMemory();
                bchar = subrManager.ReduceTeltanex(bsbyte);
                achar = subrManager.ReduceTeltanex(asbyte);
            }
        }

        private void ReduceBookmark()
        {

        }

        private void DisableImage(int start, GroupEventArgs arg, GroupEventArgs xyStack, ExtensibleGraphicPath glyph, Dictionary<int, int> sharedSubr)
        {
            //|- subr# callsubr (10) -| - # of the called subr (unoffsetted)
            int subr_index = (int)arg.AddOutline();
            if (sharedSubr.ContainsKey(subr_index))
            {
                return; // unsupported subroutines recursion // the cycled call of tha same subr
            }

            sharedSubr[subr_index] = subr_index;

            byte[] ch_string = subrManager.DisconnectToolbar(subr_index);
            if (ch_string != null)
            {
                JoinBuilder(ch_string, start, arg, xyStack, glyph, sharedSubr);
            }

            bool bl = sharedSubr.Remove(subr_index);
        }

        private void ViewActivator(GroupEventArgs arg, GroupEventArgs xyStack, ExtensibleGraphicPath glyph)
        {
            //|- arg1 arg2 ... argN num1(=N) othersubr# callothersubr (12 16) |- arg1 arg2 ... argN
            int othersubr = (int)arg.AddOutline();
            double n = arg.AddOutline(); //the expected numbers of operands in xyStack

            switch (othersubr)
            {
                case 0:
                    {
                        //The end of a flex section
                        //|- arg1 ... argNf N 0 callothersubr (12 16) |- dx0 dy0 ... dx6 dy6 N 0 callothersubr (12 16) |- dx0 dy0 ... dx6 dy6

                        int curveIndex = (int)arg.AddOutline();
                        int flexPointIndex = (int)arg.AddOutline();
                        double y_value = arg.AddOutline();

                        if (flexIndex == 7)
                        {
                            // |- dx1 dy1 ... dx6 dy6 RetValue(=0) -| 
                            double dx1 = flexBuffer[0].X;
                            double dy1 = flexBuffer[0].Y;

                            double dx2 = (dx1 + flexBuffer[1].X);
                            double dy2 = (dy1 + flexBuffer[1].Y);

                            double dx3 = flexBuffer[2].X;
                            double dy3 = flexBuffer[2].Y;

                            double dx4 = flexBuffer[3].X;
                            double dy4 = flexBuffer[3].Y;

                            glyph.FindMenuItem(dx2, dy2, dx3, dy3, dx4, dy4);

                            dx2 = flexBuffer[4].X;
                            dy2 = flexBuffer[4].Y;

                            dx3 = flexBuffer[5].X;
                            dy3 = flexBuffer[5].Y;

                            dx4 = flexBuffer[6].X;
                            dy4 = flexBuffer[6].Y;

                            glyph.FindMenuItem(dx2, dy2, dx3, dy3, dx4, dy4);
                        }

                        flexActive = false;
                        flexIndex = 0;

                        arg.AllocateRegistry(curveIndex);
                        arg.AllocateRegistry(flexPointIndex);
                    }
                    break;
                case 1:
                    {
                        //The begin of a flex section
                        //|- arg1 arg2 ... argN 1 1 callothersubr (12 16) |- arg1 arg2 ... argN N 1 callothersubr (12 16) |-
                        flexActive = true;
                        flexIndex = 0;
                        break;
                    }
                case 2:
                    {
                        //|- arg1 ... argNf N 2 callothersubr (12 16) |- dx0 dy0 ... dx6 dy6 N 2 callothersubr (12 16) |- dx0 dy0 ... dx6 dy6
                        flexIndex++;
                        break;
                    }
                case 3:
                    {
                        //Implicit hinting
                        //|- N 3 callothersubr (12 16) |- dy1 ... dyn 3
                        arg.AllocateRegistry(3);
                        break;
                    }
                default:
                    {
                        //Other OtherSubrs are ignored
                        break;
                    }
            }
        }

        private void FormatCommand(GroupEventArgs arg, GroupEventArgs xyStack)
        {
            // |- arg1 arg2 ... argn n pop (12 17) |- arg1 arg2 ... argn
            if (xyStack.DisconnectComponent > 0)
            {
                double value = xyStack.AddOutline(); // the `n' parameter is omitted and just the first arg is returned
                arg.AllocateRegistry(value);
            }
            else
            {
                arg.AllocateRegistry(0);
            }
        }

        private void ReplaceStream(GroupEventArgs operand)
        {
            // and	num1 num2 and	(2 3) bool
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();

            if ((num1 != 0) && (num2 != 0))
            {
                operand.AllocateRegistry(1);
            }
            else
            {
                operand.AllocateRegistry(0);
            }
        }

        private void ReduceControl(GroupEventArgs operand)
        {
            // or	num1 num2 or	(2 4) bool
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();

            if ((num1 == 0) && (num2 == 0))
            {
                operand.AllocateRegistry(0);
            }
            else
            {
                operand.AllocateRegistry(1);
            }
        }

        private void ListStream(GroupEventArgs operand)
        {
            // not	num1 not (2 5) bool
            double num1 = operand.AddOutline();

            if (num1 != 0)
            {
                operand.AllocateRegistry(0);
            }
            else
            {
                operand.AllocateRegistry(1);
            }
        }

        private void SaveAspect(GroupEventArgs operand)
        {
            // eq	num1 num2 eq	(2 15) bool
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();
            if (num1 == num2)
            {
                operand.AllocateRegistry(1);
            }
            else
            {
                operand.AllocateRegistry(0);
            }
        }

        private void AttachMethod(GroupEventArgs operand)
        {
            // ifelse	num1 num2 v1 v2 ifelse	(2 18) any
            double v2 = operand.AddOutline();
            double v1 = operand.AddOutline();

            double num2 = operand.AddOutline();
            double num1 = operand.AddOutline();

            if (v1 <= v2)
            {
                operand.AllocateRegistry(num1);
            }
            else
            {
                operand.AllocateRegistry(num2);
            }
        }

        private void ShowDirectory(GroupEventArgs operand)
        {
            // put	nnum n put	(2 20) –
            int n = (int)operand.AddOutline();
            double num = operand.AddOutline();

            if (n >= 0 && n < transientStorage.Length)
            {
                transientStorage[n] = num;
            }
        }

        private void RemoveToolbar(GroupEventArgs operand)
        {
            // get	nget	(2 21) any
            int n = (int)operand.AddOutline();
            if (n >= 0 && n < transientStorage.Length)
            {
                operand.AllocateRegistry(transientStorage[n]);
            }
        }

        private void OpenAssembly(GroupEventArgs operand)
        {
            //abs	num1 abs	(2 9) num2
            double num1 = operand.AddOutline();
            operand.AllocateRegistry(Math.Abs(num1));
        }

        private void ViewXmlFile(GroupEventArgs operand)
        {
            //	add	num1 num2 add	(2 10) sum
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();
            operand.AllocateRegistry(num2 + num1);
        }

        private void UpdateBookmark(GroupEventArgs operand)
        {
            //	sub	num1 num2 sub	(2 11) difference
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();
            operand.AllocateRegistry(num2 - num1);
        }

        private void GeneratePane(GroupEventArgs operand)
        {
            //	div	num1 num2 div	(12 12) fraction
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();

            if (num1 == 0)
            {
                operand.AllocateRegistry(0);
            }
            else
            {
                operand.AllocateRegistry((double)num2 / num1);
            }
        }

        private void ReduceTextFile(GroupEventArgs operand)
        {
            //	neg	num1 neg	(2 14) num2
            double num1 = operand.AddOutline();
            operand.AllocateRegistry(-num1);
        }

        private void ReplaceBuilder(GroupEventArgs operand)
        {
            // random	random	(2 23) num2
            double num2 = (float)(new Random()).NextDouble();
            if (num2 == 0) num2 = 1;
            operand.AllocateRegistry(num2);
        }

        private void AllocateTreeNode(GroupEventArgs operand)
        {
            //	mul	num1 num2 mul	(2 24) product
            double num1 = operand.AddOutline();
            double num2 = operand.AddOutline();
            operand.AllocateRegistry(num2 * num1);
        }

        private void DisconnectPane(GroupEventArgs operand)
        {
            //	sqrt	num1 sqrt	(2 25) num2
            double num1 = operand.AddOutline();
            if (num1 < 0) num1 = 0;
            operand.AllocateRegistry((float)Math.Sqrt(num1));
        }

        private void DisposeNode(GroupEventArgs operand)
        {
            //	drop	any drop	(2 18) –
            double v = operand.AddOutline();
        }

        private void JoinMemory(GroupEventArgs operand)
        {
            //	exch	any1 any2 exchange	(2 28) any2 any1
            double v1 = operand.AddOutline();
            double v2 = operand.AddOutline();
            operand.AllocateRegistry(v1);
            operand.AllocateRegistry(v2);
        }

        private void QuoteEditor(GroupEventArgs operand)
        {
            //	index	any1 ...anyn n index any1 …	any1 ... anyn anyn (2 29) any1
            int n = (int)operand.AddOutline();

            if (n < 0 || n >= operand.DisconnectComponent)
                n = 0;

            operand.AllocateRegistry(operand[operand.DisconnectComponent - n - 1]);
        }

        private void JoinVector(GroupEventArgs operand)
        {
            //	roll	any1 ...anyn j n roll	anyj+1 ...anyn any1 ...anyj (2 30) –
            int j = (int)operand.AddOutline();
            int n = (int)operand.AddOutline();
            if (n > 0) operand.TestControl(n, j);
        }

        private void ReplaceFile(GroupEventArgs operand)
        {
            //dup	any dup	any any	(2 27) any any
            operand.AllocateRegistry(operand.LoadRegistry());
        }
    }
}
#else
namespace MivaFen.Render.Win {}
#endif
