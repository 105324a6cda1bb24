/*
 * Turns one glyph's charstring bytes into a path outline, scaled by the font table's ListDomain,
 * and wraps it in a GlyphDefinition. NavigateComponent resets the per-glyph state, fetches the
 * bytes from the BuilderTable and hands them to EnableToolbox. EnableToolbox decodes the bytes
 * into numbers and operators. Each number goes to the first RegistryToken through DeleteCommand,
 * and each operator calls a private handler that reads its operands back and draws on the
 * ExtensibleGraphicPath. Subroutine calls (10) and the accent operator (escape 6) re-enter
 * EnableToolbox with the same tokens, path and guard dictionary. The flex fields carry state
 * between escape 16 calls and the move handlers.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Interprets font charstrings into glyph outlines.
    /// </summary>
    internal class ToolboxList
    {

        #region Private fields

        /// <summary>
        /// Subroutine numbers on the active call chain, used by PublishFunction to stop a
        /// subroutine from re-entering itself. Keys and values are the same number.
        /// </summary>
        private Dictionary<int, int> messageAvailable;
        /// <summary>
        /// Nesting depth of RebuildImage calls. It is reset for each glyph, and RebuildImage stops
        /// nesting once it reaches 8.
        /// </summary>
        private int fontAvailable;
        private byte[] rootPath;
        private BuilderTable nameSet;
        /// <summary>
        /// 64-slot value store used by DeployStream and CloseComponent. Both check the index
        /// against its length.
        /// </summary>
        private double[] handlerPosition;
        /// <summary>
        /// True while flex points are being collected. It is set by escape 16 with number 1 and
        /// cleared by number 0. While it is true, the three move handlers record points instead of
        /// moving the path.
        /// </summary>
        private bool variableCount;
        /// <summary>
        /// The seven flex points, indexed by filterSet. Slot 0 holds a reference point that
        /// SaveToolbar adds to slot 1. Slots 2 to 6 are used as they stand.
        /// </summary>
        private MivaFen.Graphics.PdfPoint[] previousKeywords;
        /// <summary>
        /// Slot in previousKeywords that the next move writes. Escape 16 number 2 advances it, and
        /// number 0 draws the flex only when it equals 7.
        /// </summary>
        private int filterSet;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the ToolboxList class.
        /// </summary>
        /// <param name="messageAvailable">The table that supplies the charstrings and subroutines.</param>
        internal ToolboxList(BuilderTable messageAvailable)
        {
            // The table is kept so that later calls can fetch glyph charstrings, subroutines
            // (SaveControl) and accent components (PrintToolbox).
            nameSet = messageAvailable;
            rootPath = new byte[32];
            handlerPosition = new double[64];
            previousKeywords = new MivaFen.Graphics.PdfPoint[7];
            this.messageAvailable = new Dictionary<int, int>();
        }


        #endregion

        #region Internal methods

        /// <summary>
        /// Builds the outline for glyph code messageAvailable by drawing into the caller's path
        /// fontAvailable. The result gets at most one outline, taken from the path by Detach. The
        /// same instance can be reused across glyphs because the per-glyph state is reset here
        /// first.
        /// </summary>
        internal GlyphDefinition NavigateComponent(int messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            GlyphDefinition a = new GlyphDefinition();

            // Codes of 256 and above return a definition with an empty ExitOptions list, and the
            // path is left untouched.
            if (messageAvailable >= 0x100)
            {
                return a;
            }

            // A null result means the table has no charstring for this code, so the empty
            // definition is returned.
            byte[] b = nameSet.DisableActivity(messageAvailable);

            if (b != null)
            {
                // The guard dictionary, seac depth and flex state are reset here. State left over
                // from an earlier glyph would otherwise block subroutines or start mid-flex.
                this.messageAvailable.Clear();

                this.fontAvailable = 0;
                variableCount = false;
                filterSet = 0;

                fontAvailable.EnableNode();

                // The first token receives the decoded operands. The second token receives values
                // that escape 16 hands out and that escape 17 moves back onto the first token.
                RegistryToken c = new RegistryToken();

                RegistryToken d = new RegistryToken();

                EnableToolbox(b, 0, c, d, fontAvailable, this.messageAvailable);

                // The scale is uniform with no translation. For example, with ListDomain 1000 a
                // point at (500, -250) becomes (0.5, -0.25).
                Graphics.PdfMatrix e = new Graphics.PdfMatrix((1.0 / this.nameSet.ListDomain), 0, 0, (1.0 / this.nameSet.ListDomain), 0, 0);

                fontAvailable.EnableToolbox(e);

                // The path is transformed in place before Detach, so the detached outline is
                // already scaled.
                a.ExitOptions.Add(fontAvailable.Detach());
            }

            return a;
        }

        #endregion



        #region Private methods

        /// <summary>
        /// Interprets one byte array from its start. Number bytes are decoded and passed to
        /// rootPath.DeleteCommand, and operator bytes dispatch to the handlers below. Subroutines
        /// and accents call this method again with the same tokens, path and guard dictionary, so
        /// operands and drawing carry across nested calls. The local a is passed by ref to the move
        /// handlers, but none of them changes it.
        /// </summary>
        private void EnableToolbox(byte[] messageAvailable, int fontAvailable, RegistryToken rootPath, RegistryToken nameSet,
            ExtensibleGraphicPath handlerPosition, Dictionary<int, int> variableCount)
        {
            bool a = true;

            int b = 0;

            double c = 0;

            // The index d is advanced inside the loop by the extra bytes that multi-byte numbers
            // and escapes consume.
            for (int d = 0; d < messageAvailable.Length; d++)
            {
                b = messageAvailable[d];

                // A single byte carries a value from -107 to 107. For example, 139 gives 0, 32
                // gives -107 and 246 gives 107.
                if ((b >= 32) && (b <= 246))
                {
                    c = b - 139;

                    rootPath.DeleteCommand(c);
                }
                else if ((b >= 247) && (b <= 250))
                {
                    if ((d + 1) < messageAvailable.Length)
                    {
                        int e = messageAvailable[d + 1];

                        // A positive value from 108 to 1131. For example, 247 followed by 0 gives
                        // 108, and 250 followed by 255 gives 3*256+255+108 = 1131.
                        c = (((b - 247) * 256) + e) + 108;

                        rootPath.DeleteCommand(c);

                        d++;
                    }
                    else
                    {
                        // The second byte is missing. The first token is cleared and the whole
                        // charstring ends here, including any bytes a caller still had to run.
                        rootPath.FindFile();
                        return;
                    }
                }
                else if ((b >= 251) && (b <= 254))
                {
                    if ((d + 1) < messageAvailable.Length)
                    {
                        int e = messageAvailable[d + 1];

                        // The negative mirror of the case above, from -108 to -1131. For example,
                        // 251 followed by 0 gives -108, and 254 followed by 255 gives -1131.
                        c = ((-(b - 251) * 256) - e) - 108;

                        rootPath.DeleteCommand(c);

                        d++;
                    }
                    else
                    {
                        rootPath.FindFile();

                        return;
                    }
                }
                else
                {
                    // Byte values below 32 that are listed here as plain continues are skipped,
                    // and none of them take operands.
                    switch (b)
                    {
                        case 2: //reserved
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

                            // The four bytes after 255 form a big-endian 32-bit value. If fewer
                            // than four remain, the token is cleared and the loop goes on from the
                            // next byte, so the leftover bytes are read as ordinary numbers or
                            // operators.
                            if ((d + 4) < messageAvailable.Length)
                            {
                                c = (messageAvailable[d + 1] << 24) + (messageAvailable[d + 2] << 16) + (messageAvailable[d + 3] << 8) + messageAvailable[d + 4];
                            }
                            else
                            {
                                rootPath.FindFile();
                                continue;
                            }

                            rootPath.DeleteCommand(c);

                            d += 4;
                            continue;
                        case 28:
                            if ((d + 2) < messageAvailable.Length)
                            {
                                // The two bytes after 28 form a signed 16-bit value through the
                                // short cast. For example, 0xFF 0xFE gives -2. A truncated value
                                // clears the token and the loop goes on from the next byte, as
                                // with 255.
                                c = (short)((messageAvailable[d + 1] << 8) + messageAvailable[d + 2]);
                                rootPath.DeleteCommand(c);
                                d += 2;
                                continue;
                            }
                            else
                            {
                                rootPath.FindFile();
                                continue;
                            }
                        case 1: //hstem
                            {
                                FindFile(rootPath);
                                continue;
                            }
                        case 3: // vstem
                            {
                                IncreaseIcon(rootPath);
                                continue;
                            }
                        case 4: //vmoveto
                            {
                                SelectStream(rootPath, handlerPosition, ref a);
                                continue;
                            }
                        case 5: //rlineto
                            {
                                NavigateTeltanex(rootPath, handlerPosition);
                                continue;
                            }
                        case 6: //hlineto
                            {
                                AllocateProcess(rootPath, handlerPosition);
                                continue;
                            }
                        case 7: //vlineto
                            {
                                CloneCondition(rootPath, handlerPosition);
                                continue;
                            }
                        case 8: //rrcurveto
                            {
                                CloseTextFile(rootPath, handlerPosition);
                                continue;
                            }
                        case 9: //closepath
                            {
                                InsertActivity(rootPath, handlerPosition);
                                continue;
                            }
                        case 10: //callsubr
                            {
                                // The int parameter fontAvailable is forwarded to each nested call
                                // unchanged. The loop itself always starts at index 0.
                                PublishFunction(fontAvailable, rootPath, nameSet, handlerPosition, variableCount);
                                continue;
                            }
                        case 11: // return
                            {
                                // Nothing happens here, because the nested EnableToolbox call made
                                // by PublishFunction ends when the subroutine's bytes run out.
                                SelectVector();
                                continue;
                            }
                        case 12: // escape
                            {
                                // The byte after 12 selects the sub-operator. Values not listed do
                                // nothing, but the selector byte is still consumed by the d++
                                // below. If the selector is missing, the token is cleared.
                                if ((d + 1) < messageAvailable.Length)
                                {
                                    switch (messageAvailable[d + 1])
                                    {
                                        case 1:
                                            {
                                                AttachMenuItem(rootPath);
                                                break;
                                            }
                                        case 2:
                                            {
                                                BatchBuildServer(rootPath);
                                                break;
                                            }
                                        case 6:
                                            {
                                                RebuildImage(rootPath, nameSet, handlerPosition, variableCount);
                                                break;
                                            }
                                        case 7:
                                            {
                                                SelectEditor(rootPath, handlerPosition);
                                                break;
                                            }
                                        case 12: //div
                                            {
                                                SelectTreeNode(rootPath);
                                                break;
                                            }
                                        case 16:
                                            {
                                                SaveToolbar(rootPath, nameSet, handlerPosition);
                                                break;
                                            }
                                        case 17:
                                            {
                                                RemoveXmlFile(rootPath, nameSet);

                                                break;
                                            }
                                        case 33:
                                            {
                                                AddPlugin(rootPath, handlerPosition);
                                                break;
                                            }
                                    }

                                    d++;
                                }
                                else
                                {
                                    rootPath.FindFile();
                                }
                                continue;
                            }
                        case 13:
                            {
                                AttachAction(rootPath, handlerPosition);
                                continue;
                            }
                        case 14: //endchar
                            {
                                // This closes the current subpath just as operator 9 does. Any
                                // bytes after it are still interpreted.
                                SortTextFile(rootPath, handlerPosition);
                                continue;
                            }
                        case 18: //hstemhm
                            {
                                FindFile(rootPath);
                                continue;
                            }
                        case 21: //rmoveto
                            {
                                PublishBitmap(rootPath, handlerPosition, ref a);
                                continue;
                            }
                        case 22:  //hmoveto
                            {
                                PublishMenuItem(rootPath, handlerPosition, ref a);
                                continue;
                            }
                        case 30:  //vhcurveto
                            {
                                AllocateStore(rootPath, handlerPosition);
                                continue;
                            }
                        case 31: //hvcurveto
                            {
                                InsertAssembly(rootPath, handlerPosition);
                                continue;
                            }
                        default:
                            {
                                continue;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Hint operands are read and thrown away, and the token is cleared. No hint data reaches
        /// the path.
        /// </summary>
        private void FindFile(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Reads six values and discards them as hints, then clears the token.
        /// </summary>
        private void BatchBuildServer(RegistryToken messageAvailable)
        {
            messageAvailable.NavigateComponent();

            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            double c = messageAvailable.NavigateComponent();

            messageAvailable.NavigateComponent();

            double f = messageAvailable.NavigateComponent();

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Reads two hint values and clears the token. EnableNode and RegisterDirectory also call
        /// it to discard pending operands.
        /// </summary>
        private void IncreaseIcon(RegistryToken messageAvailable)
        {
            messageAvailable.NavigateComponent();

            double a = messageAvailable.NavigateComponent();

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Reads six values and discards them as hints, then clears the token.
        /// </summary>
        private void AttachMenuItem(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            double c = messageAvailable.NavigateComponent();

            double d = messageAvailable.NavigateComponent();

            messageAvailable.NavigateComponent();

            double h = messageAvailable.NavigateComponent();

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Returns the number of bytes needed to hold fontAvailable one-bit flags, rounded up. For
        /// example, 8 gives 1, 9 gives 2 and 0 gives 0. Any pending operands are discarded first,
        /// and the token is cleared. The ref flag is not touched.
        /// </summary>
        private int EnableNode(RegistryToken messageAvailable, ref int fontAvailable, ref bool rootPath)
        {
            int a = 0;

            if (messageAvailable.AllocateTextFile > 0)
            {
                IncreaseIcon(messageAvailable);
            }

            if (fontAvailable > 0)
            {
                a = ((fontAvailable - 1) / 8) + 1;
            }

            messageAvailable.FindFile();

            return a;
        }

        /// <summary>
        /// Same computation as EnableNode. For example, 16 flags give ((16-1)/8)+1 = 2 bytes. The
        /// token is cleared on return.
        /// </summary>
        private int RegisterDirectory(RegistryToken messageAvailable, ref int fontAvailable, ref bool rootPath)
        {
            int a = 0;

            if (messageAvailable.AllocateTextFile > 0)
            {
                IncreaseIcon(messageAvailable);
            }

            if (fontAvailable > 0)
            {
                a = ((fontAvailable - 1) / 8) + 1;
            }

            messageAvailable.FindFile();

            return a;
        }

        /// <summary>
        /// Reads two values and clears the token without moving the path.
        /// </summary>
        private void AddPlugin(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Of the two values read, only the second sets the path's starting point, as x with y 0.
        /// The first value read is discarded.
        /// </summary>
        private void AttachAction(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double b = messageAvailable.NavigateComponent();

            double a = messageAvailable.NavigateComponent();

            fontAvailable.SelectEditor(a, 0);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Reads four values and uses the fourth as x and the third as y for the path's starting
        /// point. The first two values read are discarded.
        /// </summary>
        private void SelectEditor(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double c = messageAvailable.NavigateComponent();

            double d = messageAvailable.NavigateComponent();

            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            fontAvailable.SelectEditor(b, a);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// The first value read becomes dy and the second becomes dx. During flex collection with a
        /// valid slot, the pair is stored in previousKeywords and the path does not move. Outside
        /// flex, or once filterSet is past 6, the path moves by the pair instead.
        /// </summary>
        private void PublishBitmap(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable, ref bool rootPath)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            if (variableCount)
            {
                if ((filterSet >= 0) && (filterSet < 7))
                {
                    previousKeywords[filterSet] = new Graphics.PdfPoint();

                    previousKeywords[filterSet].X = b;

                    previousKeywords[filterSet].Y = a;

                    messageAvailable.FindFile();

                    return;
                }
            }

            fontAvailable.SelectStream(b, a);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Horizontal move with dy 0. In flex mode, dx is stored after passing through a float
        /// cast.
        /// </summary>
        private void PublishMenuItem(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable, ref bool rootPath)
        {
            double a = messageAvailable.NavigateComponent();

            if (variableCount)
            {
                if ((filterSet >= 0) && (filterSet < 7))
                {
                    previousKeywords[filterSet] = new Graphics.PdfPoint();

                    previousKeywords[filterSet].X = (float)a;

                    previousKeywords[filterSet].Y = 0;

                    messageAvailable.FindFile();

                    return;
                }
            }

            fontAvailable.SelectStream(a, 0);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Vertical move with dx 0, following the same flex rule as PublishBitmap.
        /// </summary>
        private void SelectStream(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable, ref bool rootPath)
        {
            double a = messageAvailable.NavigateComponent();

            if (variableCount)
            {
                if ((filterSet >= 0) && (filterSet < 7))
                {
                    previousKeywords[filterSet] = new Graphics.PdfPoint();

                    previousKeywords[filterSet].X = 0;

                    previousKeywords[filterSet].Y = a;

                    messageAvailable.FindFile();

                    return;
                }
            }

            fontAvailable.SelectStream(0, a);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Line by (second read, first read) as (dx, dy).
        /// </summary>
        private void NavigateTeltanex(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            fontAvailable.AllocateProcess(b, a);

            messageAvailable.FindFile();
        }

        private void AllocateProcess(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            fontAvailable.AllocateProcess(a, 0);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Draws a vertical line of one operand. Unlike its horizontal counterpart, it leaves the
        /// token uncleared.
        /// </summary>
        private void CloneCondition(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            fontAvailable.AllocateProcess(0, a);
        }

        /// <summary>
        /// Six values are read and passed to HideAspect in reverse, so the last value read becomes
        /// the first argument.
        /// </summary>
        private void CloseTextFile(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            double c = messageAvailable.NavigateComponent();

            double d = messageAvailable.NavigateComponent();

            double e = messageAvailable.NavigateComponent();

            double f = messageAvailable.NavigateComponent();

            fontAvailable.HideAspect(f, e, d, c, b, a);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Reads operands through EnableToolbox() rather than NavigateComponent. While eight or
        /// more remain, it draws a curve from each six, then draws a line from the final two. For
        /// example, with 8 operands it draws one curve and then one line.
        /// </summary>
        private void ConnectAction(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            while (messageAvailable.AllocateTextFile >= 8)
            {
                double a = messageAvailable.EnableToolbox();

                double b = messageAvailable.EnableToolbox();

                double c = messageAvailable.EnableToolbox();

                double d = messageAvailable.EnableToolbox();

                double e = messageAvailable.EnableToolbox();

                double f = messageAvailable.EnableToolbox();

                fontAvailable.HideAspect(a, b, c, d, e, f);
            }

            double g = messageAvailable.EnableToolbox();

            double h = messageAvailable.EnableToolbox();

            fontAvailable.AllocateProcess(g, h);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// The mirror of ConnectAction: while eight or more operands remain, each pair draws a
        /// line, and the final six draw a curve. For example, 10 operands give two lines and then
        /// one curve.
        /// </summary>
        private void HideAspect(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            while (messageAvailable.AllocateTextFile >= 8)
            {
                double a = messageAvailable.EnableToolbox();

                double b = messageAvailable.EnableToolbox();

                fontAvailable.AllocateProcess(a, b);
            }

            double c = messageAvailable.EnableToolbox();

            double d = messageAvailable.EnableToolbox();

            double e = messageAvailable.EnableToolbox();

            double f = messageAvailable.EnableToolbox();

            double g = messageAvailable.EnableToolbox();

            double h = messageAvailable.EnableToolbox();

            fontAvailable.HideAspect(c, d, e, f, g, h);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// An odd count takes one leading value as the first curve's starting dx. Each group of
        /// four then draws a curve whose third dx is 0. For example, with 5 operands the first
        /// value is the leading dx and the other four make one curve. After the first curve the
        /// leading value is reset to 0.
        /// </summary>
        private void RegisterPlugin(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = 0;
            if ((messageAvailable.AllocateTextFile % 2) == 1)
            {
                a = messageAvailable.EnableToolbox();
            }
            while (messageAvailable.AllocateTextFile >= 4)
            {
                double b = messageAvailable.EnableToolbox();

                double c = messageAvailable.EnableToolbox();

                double d = messageAvailable.EnableToolbox();

                double e = messageAvailable.EnableToolbox();

                fontAvailable.HideAspect(a, b, c, d, 0, e);

                a = 0;
            }

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Like RegisterPlugin with the axes swapped. An odd leading value becomes the first
        /// curve's starting dy, and each curve's last dy is 0.
        /// </summary>
        private void Detach(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = 0;
            if ((messageAvailable.AllocateTextFile % 2) == 1)
            {
                a = messageAvailable.EnableToolbox();
            }
            while (messageAvailable.AllocateTextFile >= 4)
            {
                double b = messageAvailable.EnableToolbox();

                double c = messageAvailable.EnableToolbox();

                double d = messageAvailable.EnableToolbox();

                double e = messageAvailable.EnableToolbox();

                fontAvailable.HideAspect(b, a, c, d, e, 0);

                a = 0;
            }

            messageAvailable.FindFile();
        }

        private void AllocateStore(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            double c = messageAvailable.NavigateComponent();

            double d = messageAvailable.NavigateComponent();

            fontAvailable.HideAspect(0, d, c, b, a, 0);

            messageAvailable.FindFile();
        }

        private void InsertAssembly(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            double c = messageAvailable.NavigateComponent();

            double d = messageAvailable.NavigateComponent();

            fontAvailable.HideAspect(d, 0, c, b, 0, a);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Reads twelve operands and draws two curves from six each, in the order read.
        /// </summary>
        private void GeneratePane(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.EnableToolbox();

            double b = messageAvailable.EnableToolbox();

            double c = messageAvailable.EnableToolbox();

            double d = messageAvailable.EnableToolbox();

            double e = messageAvailable.EnableToolbox();

            double f = messageAvailable.EnableToolbox();

            fontAvailable.HideAspect(a, b, c, d, e, f);

            a = messageAvailable.EnableToolbox();

            b = messageAvailable.EnableToolbox();

            c = messageAvailable.EnableToolbox();

            d = messageAvailable.EnableToolbox();

            e = messageAvailable.EnableToolbox();

            f = messageAvailable.EnableToolbox();

            fontAvailable.HideAspect(a, b, c, d, e, f);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Seven operands make two curves. Their Y offsets are zero except c, which the second
        /// curve takes back as -c.
        /// </summary>
        private void EditPage(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.EnableToolbox();

            double b = messageAvailable.EnableToolbox();

            double c = messageAvailable.EnableToolbox();

            double d = messageAvailable.EnableToolbox();

            double e = messageAvailable.EnableToolbox();

            double f = messageAvailable.EnableToolbox();

            double g = messageAvailable.EnableToolbox();

            fontAvailable.HideAspect(a, 0, b, c, d, 0);

            fontAvailable.HideAspect(e, 0, f, -c, g, 0);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Ten operands set two curves' control and end offsets, apart from the last point. l and k
        /// are the summed dx and dy of the first five pairs.
        /// </summary>
        private void ExtractLine(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.EnableToolbox();

            double b = messageAvailable.EnableToolbox();

            double c = messageAvailable.EnableToolbox();

            double d = messageAvailable.EnableToolbox();

            double e = messageAvailable.EnableToolbox();

            double f = messageAvailable.EnableToolbox();

            double g = messageAvailable.EnableToolbox();

            double h = messageAvailable.EnableToolbox();

            double i = messageAvailable.EnableToolbox();

            double j = messageAvailable.EnableToolbox();

            double l = (a + c + e + g) + i;

            double k = (b + d + f + h) + j;

            double m = messageAvailable.EnableToolbox();

            double n = -l;

            double v = -k;

            // The eleventh operand goes on the axis with the larger total travel, and the other
            // axis returns to its start. For example, l = 100 and k = 20 give a last point of (m,
            // -20).
            if (Math.Abs(l) > Math.Abs(k))
            {
                n = m;
            }
            else
            {
                v = m;
            }

            fontAvailable.HideAspect(a, b, c, d, e, f);

            fontAvailable.HideAspect(g, h, i, j, n, v);

            messageAvailable.FindFile();
        }

        /// <summary>
        /// Nine operands make two curves; the second curve's Y offsets are zero except for h and the
        /// last, which returns to the starting y.
        /// </summary>
        private void GenerateForm(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            double a = messageAvailable.EnableToolbox();

            double b = messageAvailable.EnableToolbox();

            double c = messageAvailable.EnableToolbox();

            double d = messageAvailable.EnableToolbox();

            double e = messageAvailable.EnableToolbox();

            double f = messageAvailable.EnableToolbox();

            double g = messageAvailable.EnableToolbox();

            double h = messageAvailable.EnableToolbox();

            double i = messageAvailable.EnableToolbox();

            fontAvailable.HideAspect(a, b, c, d, e, 0);

            // The final dy cancels the earlier ones so the curve ends at the starting y. For
            // example, b = 10, d = 5 and h = -3 give -12.
            fontAvailable.HideAspect(f, 0, g, h, i, -(b + d + h));

            messageAvailable.FindFile();
        }

        private void InsertActivity(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            fontAvailable.PrintXmlFile();
        }

        private void SortTextFile(RegistryToken messageAvailable, ExtensibleGraphicPath fontAvailable)
        {
            fontAvailable.PrintXmlFile();
        }

        /// <summary>
        /// Builds an accented glyph from two other charstrings, sharing the tokens, guard
        /// dictionary and path with the caller. At a depth of 8 or more it returns at once.
        /// </summary>
        private void RebuildImage(RegistryToken messageAvailable, RegistryToken fontAvailable, ExtensibleGraphicPath rootPath, Dictionary<int, int> nameSet)
        {
            this.fontAvailable++;
            if (this.fontAvailable >= 8)
                return;

            byte[] a;
            byte[] b;

            double c;
            double d;

            // If fewer than four operands are available, both arrays stay null and nothing is
            // drawn.
            OpenActivity(messageAvailable, out a, out b, out c, out d);

            if ((a != null) && (b != null))
            {
                // The component found from the third operand is drawn first. The path's
                // PublishBitmap then gets the first two operands, and the component from the
                // fourth operand is drawn last. The seac operands were read with EnableToolbox(),
                // and the token is not cleared between the two nested runs.
                EnableToolbox(b, 0, messageAvailable, fontAvailable, rootPath, nameSet);

                rootPath.PublishBitmap(c, d);

                EnableToolbox(a, 0, messageAvailable, fontAvailable, rootPath, nameSet);
            }

            this.fontAvailable--;
        }

        /// <summary>
        /// Reads the accent operands through EnableToolbox(). While five or more remain, the extra
        /// values are dropped, so only the last four are used: two offsets followed by two
        /// component codes. Each code is looked up with PrintToolbox, and a missing entry leaves
        /// that array null.
        /// </summary>
        private void OpenActivity(RegistryToken messageAvailable, out byte[] fontAvailable, out byte[] rootPath, out double nameSet, out double handlerPosition)
        {
            handlerPosition = 0.0;
            nameSet = 0.0;

            fontAvailable = null;
            rootPath = null;

            int i = 0;
            int j = 0;

            if (messageAvailable.AllocateTextFile >= 4)
            {
                while (messageAvailable.AllocateTextFile >= 5)
                {
                    messageAvailable.EnableToolbox();
                }

                nameSet = messageAvailable.EnableToolbox();
                handlerPosition = messageAvailable.EnableToolbox();

                j = (int)messageAvailable.EnableToolbox();
                i = (int)messageAvailable.EnableToolbox();

                rootPath = this.nameSet.PrintToolbox(j);
                fontAvailable = this.nameSet.PrintToolbox(i);
            }
        }

        /// <summary>
        /// Nothing to do here. Subroutine return is handled by the end of the nested EnableToolbox
        /// call.
        /// </summary>
        private void SelectVector()
        {

        }

        /// <summary>
        /// Reads a subroutine number and runs its bytes through EnableToolbox on the same tokens
        /// and path. A number already on the call chain is skipped, which stops both direct and
        /// indirect self-calls. The number is still consumed in that case. After a nested run, the
        /// number is removed so the subroutine can be called again later.
        /// </summary>
        private void PublishFunction(int messageAvailable, RegistryToken fontAvailable, RegistryToken rootPath, ExtensibleGraphicPath nameSet, Dictionary<int, int> handlerPosition)
        {
            int a = (int)fontAvailable.NavigateComponent();

            if (handlerPosition.ContainsKey(a))
            {
                return;
            }

            handlerPosition[a] = a;

            byte[] b = this.nameSet.SaveControl(a);

            if (b != null)
            {
                EnableToolbox(b, messageAvailable, fontAvailable, rootPath, nameSet, handlerPosition);
            }

            bool e = handlerPosition.Remove(a);
        }

        /// <summary>
        /// Of the first two values read, the first selects the action and the second is only read.
        /// Numbers other than 0 to 3 do nothing further.
        /// </summary>
        private void SaveToolbar(RegistryToken messageAvailable, RegistryToken fontAvailable, ExtensibleGraphicPath rootPath)
        {
            int a = (int)messageAvailable.NavigateComponent();

            double g = messageAvailable.NavigateComponent();

            switch (a)
            {
                case 0:
                    {
                        // The three further values are read in every case 0, even when no flex is
                        // drawn. The second and third are handed to the second token below.
                        int r = (int)messageAvailable.NavigateComponent();

                        int c = (int)messageAvailable.NavigateComponent();

                        double h = messageAvailable.NavigateComponent();

                        // The flex is drawn only when exactly seven points were collected.
                        // Otherwise the flex is ended without drawing anything.
                        if (filterSet == 7)
                        {
                            double f = previousKeywords[0].X;

                            double b = previousKeywords[0].Y;


                            // The first control point is the reference point plus point 1. For
                            // example, (10, 0) and (5, 2) give (15, 2).
                            double d = f + previousKeywords[1].X;

                            double o = b + previousKeywords[1].Y;


                            double k = previousKeywords[2].X;

                            double t = previousKeywords[2].Y;


                            double l = previousKeywords[3].X;

                            double u = previousKeywords[3].Y;


                            rootPath.HideAspect(d, o, k, t, l, u);


                            d = previousKeywords[4].X;

                            o = previousKeywords[4].Y;


                            k = previousKeywords[5].X;

                            t = previousKeywords[5].Y;


                            l = previousKeywords[6].X;

                            u = previousKeywords[6].Y;


                            rootPath.HideAspect(d, o, k, t, l, u);
                        }

                        variableCount = false;
                        filterSet = 0;

                        // These values go to the second token, where escape 17 (RemoveXmlFile)
                        // moves them back onto the first token.
                        fontAvailable.DeleteCommand(r);
                        fontAvailable.DeleteCommand(c);

                        break;
                    }
                case 1:
                    {
                        // Starts flex collection at slot 0. The following moves are recorded, and
                        // each number 2 call advances to the next slot.
                        variableCount = true;
                        filterSet = 0;
                        break;
                    }
                case 2:
                    {
                        filterSet++;
                        break;
                    }
                case 3:
                    {
                        // The constant 3 is handed to the second token for a later escape 17 to
                        // pick up.
                        fontAvailable.DeleteCommand(3);
                        break;
                    }
            }
        }

        /// <summary>
        /// Moves one value from the second token to the first. When the second token is empty, 0 is
        /// handed over instead, so the first token always gets exactly one value.
        /// </summary>
        private void RemoveXmlFile(RegistryToken messageAvailable, RegistryToken fontAvailable)
        {
            if (fontAvailable.AllocateTextFile > 0)
            {
                double a = fontAvailable.NavigateComponent();

                messageAvailable.DeleteCommand(a);
            }
            else
            {
                messageAvailable.DeleteCommand(0);
            }
        }

        /// <summary>
        /// Hands back 1 only if both values read are nonzero, and 0 otherwise.
        /// </summary>
        private void FindBookmark(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            if ((messageAvailable.NavigateComponent() != 0) && (a != 0))
            {
                messageAvailable.DeleteCommand(1);
            }
            else
            {
                messageAvailable.DeleteCommand(0);
            }
        }

        /// <summary>
        /// Hands back 1 if either value read is nonzero, and 0 only when both are zero.
        /// </summary>
        private void OpenQueue(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            if ((messageAvailable.NavigateComponent() != 0) || (a != 0))
            {
                messageAvailable.DeleteCommand(1);
            }
            else
            {
                messageAvailable.DeleteCommand(0);
            }
        }

        /// <summary>
        /// Hands back 0 for a nonzero value and 1 for zero.
        /// </summary>
        private void LoadForm(RegistryToken messageAvailable)
        {
            if (messageAvailable.NavigateComponent() != 0)
            {
                messageAvailable.DeleteCommand(0);
            }
            else
            {
                messageAvailable.DeleteCommand(1);
            }
        }

        /// <summary>
        /// Hands back 1 when the two values read are equal, and 0 otherwise.
        /// </summary>
        private void ToggleDomain(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            if (messageAvailable.NavigateComponent() == a)
            {
                messageAvailable.DeleteCommand(1);
            }
            else
            {
                messageAvailable.DeleteCommand(0);
            }
        }

        /// <summary>
        /// Reads four values. If the second read is less than or equal to the first, it hands back
        /// the fourth value, otherwise the third. For example, reading 2, 1, 7, 9 hands back 9.
        /// </summary>
        private void AttachEditor(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            double c = messageAvailable.NavigateComponent();

            double d = messageAvailable.NavigateComponent();

            if (b <= a)
            {
                messageAvailable.DeleteCommand(d);
            }
            else
            {
                messageAvailable.DeleteCommand(c);
            }
        }

        /// <summary>
        /// The first value read is the slot and the second is the value stored there. Slots outside
        /// 0 to 63 are ignored.
        /// </summary>
        private void DeployStream(RegistryToken messageAvailable)
        {
            int a = (int)messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            if ((a >= 0) && (a < handlerPosition.Length))
            {
                handlerPosition[a] = b;
            }
        }

        /// <summary>
        /// An index outside 0 to 63 hands nothing back, so the token receives no value.
        /// </summary>
        private void CloseComponent(RegistryToken messageAvailable)
        {
            int a = (int)messageAvailable.NavigateComponent();

            if ((a >= 0) && (a < handlerPosition.Length))
            {
                messageAvailable.DeleteCommand(handlerPosition[a]);
            }
        }

        private void SelectControl(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            messageAvailable.DeleteCommand(Math.Abs(a));
        }

        private void InsertDomain(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            messageAvailable.DeleteCommand(b + a);
        }

        /// <summary>
        /// Hands back the second value read minus the first. For example, reading 3 then 10 gives
        /// 7.
        /// </summary>
        private void ReplaceControl(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            messageAvailable.DeleteCommand(b - a);
        }

        private void SelectTreeNode(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            // A zero divisor gives 0 instead of infinity. Otherwise the second value read is
            // divided by the first, so reading 2 then 10 gives 5.
            if (a == 0)
            {
                messageAvailable.DeleteCommand(0);
            }
            else
            {
                messageAvailable.DeleteCommand(b / a);
            }
        }

        private void DisableMenu(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            messageAvailable.DeleteCommand(-a);
        }

        /// <summary>
        /// Produces a value in the range 0 to 1 where 0 is replaced by 1, so zero is never handed
        /// back. A new Random is created on each call.
        /// </summary>
        private void IncreaseTextFile(RegistryToken messageAvailable)
        {
            Random a = new System.Random();

            double b = (float)a.NextDouble();

            if (b == 0)
            {
                b = 1;
            }

            messageAvailable.DeleteCommand(b);
        }

        private void DisableXmlFile(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            messageAvailable.DeleteCommand(b * a);
        }

        /// <summary>
        /// Negative inputs are clamped to 0 before the square root, so the result is never NaN. It
        /// is then narrowed to float.
        /// </summary>
        private void EditTreeNode(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            if (a < 0)
            {
                a = 0;
            }

            messageAvailable.DeleteCommand((float)Math.Sqrt(a));
        }

        /// <summary>
        /// Reads and discards one value.
        /// </summary>
        private void ExitActivity(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();
        }

        /// <summary>
        /// The two values are handed back in the order they were read.
        /// </summary>
        private void DisableEmulator(RegistryToken messageAvailable)
        {
            double a = messageAvailable.NavigateComponent();

            double b = messageAvailable.NavigateComponent();

            messageAvailable.DeleteCommand(a);

            messageAvailable.DeleteCommand(b);
        }

        /// <summary>
        /// Hands back a copy of the entry that lies a places in from the end of the token's indexed
        /// contents, with an out-of-range a treated as 0. For example, with 5 entries and a = 1,
        /// entry 3 is copied.
        /// </summary>
        private void ResolveIcon(RegistryToken messageAvailable)
        {
            int a = (int)(messageAvailable.NavigateComponent());

            if (a < 0 || a >= messageAvailable.AllocateTextFile)
            {
                a = 0;
            }

            messageAvailable.DeleteCommand(messageAvailable[(messageAvailable.AllocateTextFile - a) - 1]);
        }

        /// <summary>
        /// The first value read and the second are passed to IncreaseIcon in reverse order. Nothing
        /// happens when the second value is 0 or negative.
        /// </summary>
        private void ChangeSolution(RegistryToken messageAvailable)
        {
            int a = (int)(messageAvailable.NavigateComponent());

            int b = (int)(messageAvailable.NavigateComponent());

            if (b > 0)
            {
                messageAvailable.IncreaseIcon(b, a);
            }
        }

        private void ProcessPlugin(RegistryToken messageAvailable)
        {
            // Hands the token's PrintXmlFile result back to the same token through DeleteCommand.
            messageAvailable.DeleteCommand(messageAvailable.PrintXmlFile());
        }
        #endregion
    }
}
