/*
 * Builds a glyph outline from a byte sequence. ClearView fetches the bytes for a code below 256
 * from a TreeNodeSettings. AddPackage walks them, decoding inline numbers into an ImageHelper
 * operand holder and sending operator bytes to small handlers that read operands and feed
 * coordinates to an ExtensibleGraphicPath. Two handlers call back into AddPackage: PrintMenuItem
 * for a numbered sequence, guarded by a set of indices in progress, and ToggleBuilder for a pair
 * of sequences, guarded by a depth counter. A recording mode switched by RegisterAction stores
 * single moves in a seven-point array instead of drawing them, then later draws them as two
 * six-value calls. All of this per-glyph state lives in fields that ClearView resets first, so one
 * instance must interpret one glyph at a time.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    internal class ConnectionSettings
    {
        /// <summary>
        /// Indices of sequences that PrintMenuItem is expanding right now. An index already present
        /// is not entered again, which stops a sequence from reaching itself directly or through
        /// others. Cleared at the start of each ClearView.
        /// </summary>
        Dictionary<int, int> uriInitialized;

        /// <summary>
        /// Nesting depth of ToggleBuilder. Once it reaches 8, a further ToggleBuilder call returns
        /// at once. ClearView resets it to 0 for each glyph.
        /// </summary>
        int generatorDisposed;

        byte[] childVersion;

        /// <summary>
        /// Source of every byte sequence: AttachPartition by glyph code, InsertPartition for
        /// sequences called by code 10, and PrintSolution for the pair that ToggleBuilder combines.
        /// Its UnregisterPlugin value is the divisor for the final scale.
        /// </summary>
        TreeNodeSettings previousCaption;

        /// <summary>
        /// Sixty-four stored values used by DisposeProject and DisposeOptions; an index outside
        /// 0..63 is ignored by both.
        /// </summary>
        double[] activeSession;

        /// <summary>
        /// When true, the single-move handlers for codes 4, 21 and 22 store a point in addressToken
        /// instead of drawing. RegisterAction mode 1 sets it; mode 0 and ClearView clear it.
        /// </summary>
        bool variableID;
        /// <summary>
        /// Seven recorded points. RegisterAction mode 0 reads them only when fontPosition equals 7.
        /// </summary>
        PdfPoint[] addressToken;
        /// <summary>
        /// Slot that the next recorded move goes to. RegisterAction mode 2 advances it; at 7 or
        /// more, moves are drawn directly even while recording.
        /// </summary>
        int fontPosition;

        /// <summary>
        /// The same instance is reused across glyphs, so all buffers are allocated once here and
        /// only the TreeNodeSettings is supplied.
        /// </summary>
        internal ConnectionSettings(TreeNodeSettings uriInitialized)
        {
            this.previousCaption = uriInitialized;

            this.childVersion = new byte[32];

            this.activeSession = new double[64];

            this.addressToken = new PdfPoint[7];

            this.uriInitialized = new Dictionary<int, int>();
        }

        /// <summary>
        /// Builds the outline for one glyph code. A code of 256 or more, or a code whose byte
        /// sequence is null, gives an empty GlyphDefinition and leaves the path untouched.
        /// </summary>
        internal GlyphDefinition ClearView(int uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            GlyphDefinition childVersion = new MivaFen.Rendering.Core.Fonts.GlyphDefinition();

            if (uriInitialized >= 256)
            {
                return childVersion;
            }

            byte[] previousCaption = this.previousCaption.AttachPartition(uriInitialized);

            if (previousCaption != null)
            {
                // The fields outlive a single call, so they must be reset before each walk. A
                // leftover index would block a sequence, a leftover depth would cut off
                // ToggleBuilder, and a leftover recording flag would divert moves into the point
                // array.
                this.uriInitialized.Clear();

                this.generatorDisposed = 0;

                this.variableID = false;
                this.fontPosition = 0;

                generatorDisposed.UncheckPage();

                // The first holder receives operands. The second is a side holder that
                // RegisterAction fills and HideMemory moves back into the first.
                ImageHelper activeSession = new ImageHelper();
                ImageHelper addressToken = new ImageHelper();

                // The glyph's index set is passed down so nested PrintMenuItem calls share it with
                // this walk.
                AddPackage(previousCaption, 0, activeSession, addressToken, generatorDisposed, this.uriInitialized);

                // Scales both axes by the reciprocal of UnregisterPlugin, with no translation; for
                // example, a value of 1000 gives a factor of 0.001 on x and y.
                PdfMatrix fontPosition = new PdfMatrix(1d / this.previousCaption.UnregisterPlugin, 0, 0, 1d / this.previousCaption.UnregisterPlugin, 0, 0);
                generatorDisposed.ClearView(fontPosition);

                // Only this branch adds an entry, so a missing sequence leaves RegisterTemplate as
                // the constructor made it.
                childVersion.RegisterTemplate.Add(generatorDisposed.AllocateStream());
            }

            return childVersion;
        }

        /// <summary>
        /// Walks a byte sequence once, left to right. Bytes 32..255 and byte 28 encode numbers,
        /// which are decoded and handed to SelectDatabase on the operand holder; every other byte
        /// selects an operator handler. The int parameter is only forwarded to PrintMenuItem, and
        /// the loop always starts at byte 0. Recursive calls from PrintMenuItem and ToggleBuilder
        /// share the same holders, path and index set.
        /// </summary>
        void AddPackage(byte[] uriInitialized, int generatorDisposed, ImageHelper childVersion, ImageHelper previousCaption, ExtensibleGraphicPath activeSession, Dictionary<int, int> variableID)
        {
            bool addressToken = true;

            int fontPosition = 0;
            double pageClickable = 0;

            for (int i = 0; i < uriInitialized.Length; i++)
            {
                fontPosition = uriInitialized[i];

                // number
                if (fontPosition >= 32 && fontPosition <= 246)
                {
                    // One-byte number: 32 gives -107, 139 gives 0 and 246 gives 107.
                    pageClickable = fontPosition - 139;

                    childVersion.SelectDatabase(pageClickable);
                }
                else if (fontPosition >= 247 && fontPosition <= 250)
                {
                    // push 2 number
                    if (i + 1 < uriInitialized.Length)
                    {
                        int updateProcessor = uriInitialized[i + 1];

                        // Two-byte positive number from 108 to 1131. Bytes 247,0 give 108; bytes
                        // 250,255 give 3*256+255+108 = 1131.
                        pageClickable = ((fontPosition - 247) * 256) + updateProcessor + 108;

                        childVersion.SelectDatabase(pageClickable);

                        // Skips the data byte so it is not read again as a code.
                        i++;
                    }
                    else
                    {
                        // If the sequence ends before the data byte, the holder gets AddPackage
                        // and the whole walk stops.
                        childVersion.AddPackage();

                        return;
                    }
                }
                else if (fontPosition >= 251 && fontPosition <= 254)
                {
                    // push 2 number
                    if (i + 1 < uriInitialized.Length)
                    {
                        int encodingManager = uriInitialized[i + 1];

                        // Negative mirror of the range above. Bytes 251,0 give -108; bytes 254,255
                        // give -(3*256)-255-108 = -1131.
                        pageClickable = -((fontPosition - 251) * 256) - encodingManager - 108;

                        childVersion.SelectDatabase(pageClickable);

                        i++;
                    }
                    else
                    {
                        childVersion.AddPackage();

                        return;
                    }
                }
                else
                {
                    // Only bytes 0..31 reach this switch, because every byte from 32 to 255 is
                    // handled above.
                    switch (fontPosition)
                    {
                        // These codes are skipped without reading or changing any operand, so
                        // whatever is held stays for the next operator.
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

                        // push 4-byte number
                        case 255:
                            // Needs four more bytes, combined big-endian: 0,1,0,0 gives 65536. If
                            // fewer remain, the holder gets AddPackage and, unlike the two-byte
                            // forms above, the walk goes on with the next byte treated as a code.
                            if (i + 4 < uriInitialized.Length)
                            {
                                pageClickable = (uriInitialized[i + 1] << 24) + (uriInitialized[i + 2] << 16) + (uriInitialized[i + 3] << 8) + uriInitialized[i + 4];
                            }
                            else
                            {
                                childVersion.AddPackage();

                                continue;
                            }

                            childVersion.SelectDatabase(pageClickable);

                            // Skips the four data bytes.
                            i += 4;

                            continue;
                        // push 2 bytes signed number
                        case 28:
                            if (i + 2 < uriInitialized.Length)
                            {
                                // The cast to short makes the 16-bit value signed. Bytes 255,254
                                // form 0xFFFE, which reads as -2; bytes 0,5 give 5.
                                pageClickable = (short)((uriInitialized[i + 1] << 8) + uriInitialized[i + 2]);

                                childVersion.SelectDatabase(pageClickable);

                                i += 2;
                            }
                            else
                            {
                                // With fewer than two data bytes left, the holder gets AddPackage
                                // and decoding goes on at the next byte.
                                childVersion.AddPackage();
                            }

                            continue;

                        // Codes 1 and 18 go to the same handler.
                        case 1:
                            PublishTreeNode(childVersion);

                            continue;
                        case 3:
                            CloneView(childVersion);

                            continue;
                        case 4:
                            // Codes 4, 21 and 22 also pass the local flag by reference, but their
                            // recording behaviour is driven by the variableID and fontPosition
                            // fields.
                            UncheckAssembly(childVersion, activeSession, ref addressToken);

                            continue;
                        case 5:
                            DeleteFunction(childVersion, activeSession);

                            continue;
                        case 6:
                            ShowGroup(childVersion, activeSession);

                            continue;
                        case 7:
                            EditRegistry(childVersion, activeSession);

                            continue;
                        case 8:
                            TestReference(childVersion, activeSession);

                            continue;
                        // Codes 9 and 14 call PublishPartition on the path and leave the operands
                        // as they are.
                        case 9:
                            IncreaseProcess(childVersion, activeSession);

                            continue;
                        // Expands the numbered sequence whose index is the next operand,
                        // recursively, with the same holders and path.
                        case 10:
                            PrintMenuItem(generatorDisposed, childVersion, previousCaption, activeSession, variableID);

                            continue;

                        // Code 11 has no effect.
                        case 11:
                            LoadXmlFile();

                            continue;

                        // Two-byte code: the next byte selects the handler. A second byte that is
                        // not listed is still consumed and does nothing. A 12 at the very end
                        // gives the holder AddPackage instead.
                        case 12:
                            if (i + 1 < uriInitialized.Length)
                            {
                                switch (uriInitialized[i + 1])
                                {
                                    case 1:
                                        UncheckPage(childVersion);
                                        break;
                                    case 2:
                                        IncreaseFile(childVersion);
                                        break;
                                    // Code 12,6 combines two sequences and needs the side holder
                                    // as well as the main one.
                                    case 6:
                                        ToggleBuilder(childVersion, previousCaption, activeSession, variableID);
                                        break;
                                    case 7:
                                        InsertToolbox(childVersion, activeSession);
                                        break;
                                    case 12:
                                        BatchBuildProject(childVersion);
                                        break;
                                    // Codes 12,16 and 12,17 are the only ones that use the side
                                    // holder that ClearView created.
                                    case 16:
                                        RegisterAction(childVersion, previousCaption, activeSession);
                                        break;
                                    case 17:
                                        HideMemory(childVersion, previousCaption);
                                        break;
                                    case 33:
                                        JoinToolbar(childVersion, activeSession);
                                        break;
                                }

                                // Consumes the selector byte in every case, listed or not.
                                i++;
                            }
                            else
                            {
                                childVersion.AddPackage();
                            }

                            continue;

                        case 13:
                            UnregisterTemplate(childVersion, activeSession);

                            continue;
                        case 14:
                            EnableBuilder(childVersion, activeSession);

                            continue;

                        case 18:
                            PublishTreeNode(childVersion);

                            continue;

                        case 21:
                            GenerateBuilder(childVersion, activeSession, ref addressToken);

                            continue;
                        case 22:
                            ToggleAssistant(childVersion, activeSession, ref addressToken);

                            continue;
                        case 30:
                            NavigateReference(childVersion, activeSession);

                            continue;
                        case 31:
                            DetachPlugin(childVersion, activeSession);

                            continue;

                        // Only code 0 reaches this branch, because 1..31 are all listed above; it
                        // is ignored.
                        default:
                            continue;
                    }
                }
            }
        }

        /// <summary>
        /// Reads two operands and discards them, then calls AddPackage on the holder; codes 1 and
        /// 18 therefore draw nothing.
        /// </summary>
        void PublishTreeNode(ImageHelper uriInitialized)
        {
            double activeSession = uriInitialized.QuoteEmulator();
            double variableID = uriInitialized.QuoteEmulator();

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 12,2 reads six operands without drawing anything.
        /// </summary>
        void IncreaseFile(ImageHelper uriInitialized)
        {
            double pageClickable = uriInitialized.QuoteEmulator();
            double generatorDisposed = uriInitialized.QuoteEmulator();
            double previousCaption = uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();
            double variableID = uriInitialized.QuoteEmulator();
            double addressToken = uriInitialized.QuoteEmulator();
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Reads two operands and draws nothing. Used for code 3 and by UnregisterActivator and
        /// UnregisterMethod.
        /// </summary>
        void CloneView(ImageHelper uriInitialized)
        {
            uriInitialized.QuoteEmulator();
            double pageClickable = uriInitialized.QuoteEmulator();

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 12,1 reads six operands without drawing.
        /// </summary>
        void UncheckPage(ImageHelper uriInitialized)
        {
            uriInitialized.QuoteEmulator();
            double generatorDisposed = uriInitialized.QuoteEmulator();
            double previousCaption = uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();
            double variableID = uriInitialized.QuoteEmulator();
            uriInitialized.QuoteEmulator();
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Computes how many bytes hold a given number of bits, rounding up: 1 to 8 bits give 1, 9
        /// give 2, and 0 or less give 0. If any operands are held, CloneView reads two of them
        /// first.
        /// </summary>
        int UnregisterActivator(ImageHelper uriInitialized, ref int generatorDisposed, ref bool childVersion)
        {
            int previousCaption = 0;

            if (uriInitialized.CloseDomain > 0)
            {
                CloneView(uriInitialized);
            }

            if (generatorDisposed > 0)
            {
                previousCaption = (generatorDisposed - 1) / 8 + 1;
            }
            uriInitialized.AddPackage();

            return previousCaption;
        }

        /// <summary>
        /// Same computation as UnregisterActivator: 17 bits give (17-1)/8+1 = 3 bytes.
        /// </summary>
        int UnregisterMethod(ImageHelper uriInitialized, ref int generatorDisposed, ref bool childVersion)
        {
            int previousCaption = 0;

            if (uriInitialized.CloseDomain > 0)
            {
                CloneView(uriInitialized);
            }

            if (generatorDisposed > 0)
            {
                previousCaption = (generatorDisposed - 1) / 8 + 1;
            }
            uriInitialized.AddPackage();

            return previousCaption;
        }

        /// <summary>
        /// Code 12,33 reads two operands and draws nothing.
        /// </summary>
        void JoinToolbar(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            uriInitialized.QuoteEmulator();
            double childVersion = uriInitialized.QuoteEmulator();
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 13 reads two operands and passes the second one read to the path's
        /// UnregisterTemplate, with 0 as the other argument.
        /// </summary>
        void UnregisterTemplate(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double childVersion = uriInitialized.QuoteEmulator();
            double addressToken = uriInitialized.QuoteEmulator();

            generatorDisposed.UnregisterTemplate(addressToken, 0);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 12,7 reads four operands. It passes the fourth and the third read, in that order,
        /// to UnregisterTemplate and discards the second.
        /// </summary>
        void InsertToolbox(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.QuoteEmulator();
            uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();
            double variableID = uriInitialized.QuoteEmulator();

            generatorDisposed.UnregisterTemplate(variableID, activeSession);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 21 is a two-value move. Operands are read Y first and then X, so the path gets
        /// (second read, first read). In recording mode with a free slot, the point is stored
        /// instead. The slot index is not advanced here, so repeated moves overwrite one slot until
        /// RegisterAction mode 2.
        /// </summary>
        void GenerateBuilder(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed, ref bool childVersion)
        {
            double activeSession = uriInitialized.QuoteEmulator();
            double variableID = uriInitialized.QuoteEmulator();

            if (this.variableID == true)
            {
                if (this.fontPosition >= 0 && this.fontPosition < 7)
                {
                    this.addressToken[this.fontPosition] = new PdfPoint();
                    this.addressToken[this.fontPosition].X = variableID;
                    this.addressToken[this.fontPosition].Y = activeSession;
                }
                else
                {
                    generatorDisposed.ToggleAssistant(variableID, activeSession);
                }
            }
            else
            {
                generatorDisposed.ToggleAssistant(variableID, activeSession);
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 22 takes its single operand as X, with Y set to 0. The recorded X goes through
        /// float, so a stored point keeps at most single precision, while the drawn one keeps the
        /// double.
        /// </summary>
        void ToggleAssistant(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed, ref bool childVersion)
        {
            double activeSession = uriInitialized.QuoteEmulator();
            if (this.variableID == true)
            {
                if (this.fontPosition >= 0 && this.fontPosition < 7)
                {
                    this.addressToken[this.fontPosition] = new PdfPoint();
                    this.addressToken[this.fontPosition].X = (float)activeSession;
                    this.addressToken[this.fontPosition].Y = 0;
                }
                else
                {
                    generatorDisposed.ToggleAssistant(activeSession, 0);
                }
            }
            else
            {
                generatorDisposed.ToggleAssistant(activeSession, 0);
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 4 takes its single operand as Y, with X set to 0; otherwise it behaves the same as
        /// code 21.
        /// </summary>
        void UncheckAssembly(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed, ref bool childVersion)
        {
            double variableID = uriInitialized.QuoteEmulator();

            if (this.variableID == true)
            {
                if (this.fontPosition >= 0 && this.fontPosition < 7)
                {
                    this.addressToken[this.fontPosition] = new PdfPoint();
                    this.addressToken[this.fontPosition].X = 0;
                    this.addressToken[this.fontPosition].Y = variableID;
                }
                else
                {
                    generatorDisposed.ToggleAssistant(0, variableID);
                }
            }
            else
            {
                generatorDisposed.ToggleAssistant(0, variableID);
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 5 reads two operands and passes them to DeleteFunction swapped, with the second
        /// read first.
        /// </summary>
        void DeleteFunction(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();

            generatorDisposed.DeleteFunction(activeSession, previousCaption);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 6 passes its one operand as the first coordinate and 0 as the second.
        /// </summary>
        void ShowGroup(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double variableID = uriInitialized.QuoteEmulator();

            generatorDisposed.DeleteFunction(variableID, 0);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 7 passes 0 as the first coordinate and its operand as the second.
        /// </summary>
        void EditRegistry(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double variableID = uriInitialized.QuoteEmulator();

            generatorDisposed.DeleteFunction(0, variableID);
        }

        /// <summary>
        /// Code 8 reads six operands and passes them in reverse read order, so the last value read
        /// becomes the first argument.
        /// </summary>
        void TestReference(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double activeSession = uriInitialized.QuoteEmulator();
            double childVersion = uriInitialized.QuoteEmulator();
            double activeSession1 = uriInitialized.QuoteEmulator();
            double pageClickable1 = uriInitialized.QuoteEmulator();
            double activeSession2 = uriInitialized.QuoteEmulator();
            double pageClickable2 = uriInitialized.QuoteEmulator();

            generatorDisposed.IncreaseCommand(pageClickable2, activeSession2, pageClickable1, activeSession1, childVersion, activeSession);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Reads with ClearView rather than QuoteEmulator. The loop ends only as ClearView lowers
        /// CloseDomain. If each ClearView takes one value, 14 held values give two six-value calls
        /// and leave two values for the final DeleteFunction.
        /// </summary>
        void IncreaseCommand(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double generatorDisposed1, generatorDisposed2;

            while (uriInitialized.CloseDomain >= 8)
            {
                double pageClickable = uriInitialized.ClearView();
                double childVersion = uriInitialized.ClearView();
                double activeSession1 = uriInitialized.ClearView();
                double pageClickable1 = uriInitialized.ClearView();
                double activeSession2 = uriInitialized.ClearView();
                double pageClickable2 = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(pageClickable, childVersion, activeSession1, pageClickable1, activeSession2, pageClickable2);
            }

            generatorDisposed1 = uriInitialized.ClearView();
            generatorDisposed2 = uriInitialized.ClearView();

            generatorDisposed.DeleteFunction(generatorDisposed1, generatorDisposed2);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Works in the opposite order to IncreaseCommand: two-value calls while 8 or more values
        /// remain, then one six-value call from the rest. If each ClearView takes one value, 10
        /// values give passes at 10 and 8, and the remaining six form the last call.
        /// </summary>
        void OpenEditor(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double pageClickable, activeSession1, childVersion, pageClickable1, activeSession2, pageClickable2;

            while (uriInitialized.CloseDomain >= 8)
            {
                activeSession1 = uriInitialized.ClearView();
                childVersion = uriInitialized.ClearView();

                generatorDisposed.DeleteFunction(activeSession1, childVersion);
            }

            pageClickable = uriInitialized.ClearView();
            activeSession1 = uriInitialized.ClearView();
            childVersion = uriInitialized.ClearView();
            pageClickable1 = uriInitialized.ClearView();
            activeSession2 = uriInitialized.ClearView();
            pageClickable2 = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(pageClickable, activeSession1, childVersion, pageClickable1, activeSession2, pageClickable2);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// An odd count means one extra leading value. It becomes the first argument of the first
        /// six-value call only, and the fifth argument is always 0. For example, 5 values give the
        /// extra value plus one group of four.
        /// </summary>
        void AllocateStream(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double activeSession = 0;

            if (uriInitialized.CloseDomain % 2 == 1)
            {
                activeSession = uriInitialized.ClearView();
            }

            while (uriInitialized.CloseDomain >= 4)
            {
                double pageClickable = uriInitialized.ClearView();
                double childVersion = uriInitialized.ClearView();
                double activeSession1 = uriInitialized.ClearView();
                double pageClickable1 = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(activeSession, pageClickable, childVersion, activeSession1, 0, pageClickable1);

                activeSession = 0;
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Mirror of AllocateStream: the extra value goes into the second argument, and the sixth
        /// argument is always 0.
        /// </summary>
        void UncheckClient(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double activeSession = 0;

            if (uriInitialized.CloseDomain % 2 == 1)
            {
                activeSession = uriInitialized.ClearView();
            }

            while (uriInitialized.CloseDomain >= 4)
            {
                double pageClickable = uriInitialized.ClearView();
                double childVersion = uriInitialized.ClearView();
                double activeSession1 = uriInitialized.ClearView();
                double pageClickable1 = uriInitialized.ClearView();

                generatorDisposed.IncreaseCommand(pageClickable, activeSession, childVersion, activeSession1, pageClickable1, 0);

                activeSession = 0;
            }

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 30 reads four operands and places them in reverse read order between zeros: (0,
        /// 4th, 3rd, 2nd, 1st, 0).
        /// </summary>
        void NavigateReference(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double activeSession = uriInitialized.QuoteEmulator();
            double childVersion = uriInitialized.QuoteEmulator();
            double activeSession1 = uriInitialized.QuoteEmulator();
            double pageClickable1 = uriInitialized.QuoteEmulator();

            generatorDisposed.IncreaseCommand(0, pageClickable1, activeSession1, childVersion, activeSession, 0);
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Code 31 reads four operands and places them as (4th, 0, 3rd, 2nd, 0, 1st).
        /// </summary>
        void DetachPlugin(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();
            double variableID = uriInitialized.QuoteEmulator();
            double addressToken = uriInitialized.QuoteEmulator();

            generatorDisposed.IncreaseCommand(addressToken, 0, variableID, activeSession, 0, previousCaption);
            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Twelve values read in order feed two consecutive six-value calls.
        /// </summary>
        void SearchCondition(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.ClearView();
            double childVersion = uriInitialized.ClearView();
            double activeSession1 = uriInitialized.ClearView();
            double variableID1 = uriInitialized.ClearView();
            double activeSession2 = uriInitialized.ClearView();
            double variableID2 = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(previousCaption, childVersion, activeSession1, variableID1, activeSession2, variableID2);

            previousCaption = uriInitialized.ClearView();
            childVersion = uriInitialized.ClearView();
            activeSession1 = uriInitialized.ClearView();
            variableID1 = uriInitialized.ClearView();
            activeSession2 = uriInitialized.ClearView();
            variableID2 = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(previousCaption, childVersion, activeSession1, variableID1, activeSession2, variableID2);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Seven values are spread over two six-value calls, with zeros filling the remaining
        /// slots.
        /// </summary>
        void UncheckGroup(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.ClearView();
            double childVersion = uriInitialized.ClearView();
            double activeSession1 = uriInitialized.ClearView();
            double variableID1 = uriInitialized.ClearView();
            double activeSession2 = uriInitialized.ClearView();
            double variableID2 = uriInitialized.ClearView();
            double addressToken = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(previousCaption, 0, childVersion, activeSession1, variableID1, 0);
            generatorDisposed.IncreaseCommand(activeSession2, 0, variableID2, 0, addressToken, 0);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Reads eleven values. The first ten feed two six-value calls, and the eleventh goes to
        /// the fifth argument of the second call if the odd-position sum has the larger absolute
        /// value; otherwise it goes to the sixth. For example, sums 30 and -10 put it fifth, and a
        /// tie puts it sixth.
        /// </summary>
        void ClearProject(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.ClearView();
            double childVersion = uriInitialized.ClearView();
            double activeSession1 = uriInitialized.ClearView();
            double variableID1 = uriInitialized.ClearView();
            double activeSession2 = uriInitialized.ClearView();
            double variableID2 = uriInitialized.ClearView();
            double addressToken1 = uriInitialized.ClearView();
            double fontPosition = uriInitialized.ClearView();
            double fifthX = uriInitialized.ClearView();
            double fifthY = uriInitialized.ClearView();

            double pageClickable = previousCaption + activeSession1 + activeSession2 + addressToken1 + fifthX;
            double generatorDisposed1 = childVersion + variableID1 + variableID2 + fontPosition + fifthY;
            double lastDelta = uriInitialized.ClearView();
            double lastX = 0;
            double generatorDisposed2 = 0;

            if (System.Math.Abs(pageClickable) > System.Math.Abs(generatorDisposed1))
            {
                lastX = lastDelta;
            }
            else
            {
                generatorDisposed2 = lastDelta;
            }

            generatorDisposed.IncreaseCommand(previousCaption, childVersion, activeSession1, variableID1, activeSession2, variableID2);
            generatorDisposed.IncreaseCommand(addressToken1, fontPosition, fifthX, fifthY, lastX, generatorDisposed2);

            uriInitialized.AddPackage();
        }

        /// <summary>
        /// Nine values over two six-value calls: (1st..5th, 0) and then (6th, 0, 7th, 8th, 9th, 0).
        /// </summary>
        void DisconnectStub(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            double previousCaption = uriInitialized.ClearView();
            double childVersion = uriInitialized.ClearView();
            double activeSession1 = uriInitialized.ClearView();
            double variableID1 = uriInitialized.ClearView();
            double activeSession2 = uriInitialized.ClearView();
            double variableID2 = uriInitialized.ClearView();
            double addressToken1 = uriInitialized.ClearView();
            double fontPosition = uriInitialized.ClearView();
            double fifthX = uriInitialized.ClearView();

            generatorDisposed.IncreaseCommand(previousCaption, childVersion, activeSession1, variableID1, activeSession2, 0);
            generatorDisposed.IncreaseCommand(variableID2, 0, addressToken1, fontPosition, fifthX, 0);

            uriInitialized.AddPackage();
        }

        void IncreaseProcess(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            generatorDisposed.PublishPartition();
        }

        void EnableBuilder(ImageHelper uriInitialized, ExtensibleGraphicPath generatorDisposed)
        {
            generatorDisposed.PublishPartition();
        }

        /// <summary>
        /// Code 12,6: the counter rises on entry and falls after both walks, so it measures nesting
        /// depth. From depth 8 on, the call returns at once and draws nothing.
        /// </summary>
        void ToggleBuilder(ImageHelper uriInitialized, ImageHelper generatorDisposed, ExtensibleGraphicPath childVersion, Dictionary<int, int> previousCaption)
        {
            this.generatorDisposed++;

            if (this.generatorDisposed >= 8)
            {
                return;
            }

            byte[] generatorDisposed1, childVersion1;
            double activeSession, variableID;
            // Needs at least four operands; with fewer, both sequences stay null and nothing is
            // drawn.
            SortMethod(uriInitialized, out generatorDisposed1, out childVersion1, out activeSession, out variableID);

            if (generatorDisposed1 != null && childVersion1 != null)
            {
                // The sequence looked up from the third operand read is walked first. Then
                // InsertToolbox gets the first two operands, and then the sequence from the fourth
                // operand is walked. Both walks share this glyph's holders, path and index set.
                AddPackage(childVersion1, 0, uriInitialized, generatorDisposed, childVersion, previousCaption);
                childVersion.InsertToolbox(activeSession, variableID);
                AddPackage(generatorDisposed1, 0, uriInitialized, generatorDisposed, childVersion, previousCaption);
            }

            this.generatorDisposed--;
        }

        /// <summary>
        /// Discards values until four remain, then reads two offsets and two sequence numbers. The
        /// loop relies on each ClearView lowering CloseDomain; with 6 values and one value per
        /// read, two are dropped first. With fewer than 4 values, every output stays null or 0.
        /// </summary>
        void SortMethod(ImageHelper uriInitialized, out byte[] generatorDisposed, out byte[] childVersion, out double previousCaption, out double activeSession)
        {
            int variableID = 0, addressToken = 0;

            previousCaption = activeSession = 0;

            generatorDisposed = childVersion = null;

            if (uriInitialized.CloseDomain >= 4)
            {
                while (uriInitialized.CloseDomain >= 5)
                {
                    double skipped = uriInitialized.ClearView();
                }

                previousCaption = uriInitialized.ClearView();
                activeSession = uriInitialized.ClearView();
                addressToken = (int)uriInitialized.ClearView();
                variableID = (int)uriInitialized.ClearView();

                childVersion = this.previousCaption.PrintSolution(addressToken);
                generatorDisposed = this.previousCaption.PrintSolution(variableID);
            }
        }

        void LoadXmlFile()
        {
            return;
        }

        /// <summary>
        /// Code 10: the operand is truncated to int to form the sequence index. If the index is
        /// already in the set, the call returns at once, so a sequence reached again from inside
        /// itself is not expanded twice. The index is removed after the walk, so the same sequence
        /// can be called again later in the glyph.
        /// </summary>
        void PrintMenuItem(int uriInitialized, ImageHelper generatorDisposed, ImageHelper childVersion, ExtensibleGraphicPath previousCaption, Dictionary<int, int> activeSession)
        {
            int variableID = (int)generatorDisposed.QuoteEmulator();

            if (activeSession.ContainsKey(variableID) == true)
            {
                return;
            }

            activeSession[variableID] = variableID;
            // A null lookup draws nothing, but the index is still removed below.
            byte[] addressToken = this.previousCaption.InsertPartition(variableID);

            if (addressToken != null)
            {
                AddPackage(addressToken, uriInitialized, generatorDisposed, childVersion, previousCaption, activeSession);
            }

            activeSession.Remove(variableID);
        }

        /// <summary>
        /// Code 12,16: the first operand selects a mode. The second is read and not used.
        /// </summary>
        void RegisterAction(ImageHelper uriInitialized, ImageHelper generatorDisposed, ExtensibleGraphicPath childVersion)
        {
            int previousCaption = (int)uriInitialized.QuoteEmulator();
            double argumentCount = uriInitialized.QuoteEmulator();

            switch (previousCaption)
            {
                case 0:
                    int baseDiff = (int)uriInitialized.QuoteEmulator();
                    int accentDiff = (int)uriInitialized.QuoteEmulator();
                    double asb = uriInitialized.QuoteEmulator();

                    // Draws only if all seven slots were filled; otherwise the recorded points are
                    // dropped. The first six-value call uses point 0 plus point 1 as its first
                    // pair and points 2 and 3 unchanged. The second call uses points 4, 5 and 6.
                    if (this.fontPosition == 7)
                    {
                        double baseOriginX = this.addressToken[0].X;
                        double baseOriginY = this.addressToken[0].Y;
                        double baseDeltaX = baseOriginX + this.addressToken[1].X;
                        double baseDeltaY = baseOriginY + this.addressToken[1].Y;
                        double baseVecX = this.addressToken[2].X;
                        double baseVecY = this.addressToken[2].Y;
                        double baseEndX = this.addressToken[3].X;
                        double baseEndY = this.addressToken[3].Y;

                        childVersion.IncreaseCommand(baseDeltaX, baseDeltaY, baseVecX, baseVecY, baseEndX, baseEndY);

                        double accentFirstX = this.addressToken[4].X;
                        double accentFirstY = this.addressToken[4].Y;
                        double accentSecondX = this.addressToken[5].X;
                        double accentSecondY = this.addressToken[5].Y;
                        double accentEndX = this.addressToken[6].X;
                        double accentEndY = this.addressToken[6].Y;

                        childVersion.IncreaseCommand(accentFirstX, accentFirstY, accentSecondX, accentSecondY, accentEndX, accentEndY);
                    }
                    this.variableID = false;
                    this.fontPosition = 0;

                    // The two truncated values go to the side holder, where HideMemory (code
                    // 12,17) can move them back into the main holder.
                    generatorDisposed.SelectDatabase(baseDiff);
                    generatorDisposed.SelectDatabase(accentDiff);
                    break;

                // Starts recording at slot 0.
                case 1:
                    this.variableID = true;
                    this.fontPosition = 0;
                    break;

                case 2:
                    this.fontPosition++;
                    break;

                // Puts 3 on the side holder.
                case 3:
                    generatorDisposed.SelectDatabase(3);
                    break;
            }
        }

        /// <summary>
        /// Code 12,17 moves one value from the side holder to the main holder, or puts 0 when the
        /// side holder is empty.
        /// </summary>
        void HideMemory(ImageHelper uriInitialized, ImageHelper generatorDisposed)
        {
            if (generatorDisposed.CloseDomain > 0)
            {
                double previousCaption = generatorDisposed.QuoteEmulator();
                uriInitialized.SelectDatabase(previousCaption);
            }
            else
            {
                uriInitialized.SelectDatabase(0);
            }
        }

        /// <summary>
        /// Logical AND of two operands, given as 1 or 0: 2 and 5 give 1, while 2 and 0 give 0.
        /// </summary>
        void CleanDeployment(ImageHelper uriInitialized)
        {
            double previousCaption = uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();

            if (activeSession != 0 && previousCaption != 0)
            {
                uriInitialized.SelectDatabase(1);
            }
            else
            {
                uriInitialized.SelectDatabase(0);
            }
        }

        /// <summary>
        /// Logical OR as 1 or 0: 0 and 0 give 0, and any nonzero operand gives 1.
        /// </summary>
        void OrderAspect(ImageHelper uriInitialized)
        {
            double previousCaption = uriInitialized.QuoteEmulator();
            double activeSession = uriInitialized.QuoteEmulator();

            if (activeSession != 0 || previousCaption != 0)
            {
                uriInitialized.SelectDatabase(1);
            }
            else
            {
                uriInitialized.SelectDatabase(0);
            }
        }

        /// <summary>
        /// Logical NOT: a nonzero operand gives 0, and 0 gives 1.
        /// </summary>
        void SaveTemplate(ImageHelper uriInitialized)
        {
            double value = uriInitialized.QuoteEmulator();

            if (value != 0)
            {
                uriInitialized.SelectDatabase(0);
            }
            else
            {
                uriInitialized.SelectDatabase(1);
            }
        }

        /// <summary>
        /// Gives 1 when both operands are exactly equal and 0 otherwise, with no tolerance for
        /// rounding.
        /// </summary>
        void BuildMemory(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();

            if (second == first)
            {
                uriInitialized.SelectDatabase(1);
            }
            else
            {
                uriInitialized.SelectDatabase(0);
            }
        }

        /// <summary>
        /// Reads four values. If the second read is at most the first, it puts back the fourth;
        /// otherwise the third. For example, reads 5, 3, 10, 20 give 20, because 3 &lt;= 5.
        /// </summary>
        void IncreaseView(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();
            double third = uriInitialized.QuoteEmulator();
            double fourth = uriInitialized.QuoteEmulator();

            if (second <= first)
            {
                uriInitialized.SelectDatabase(fourth);
            }
            else
            {
                uriInitialized.SelectDatabase(third);
            }
        }

        /// <summary>
        /// Stores the second operand at the slot named by the first. An index out of range drops
        /// the value without error.
        /// </summary>
        void DisposeProject(ImageHelper uriInitialized)
        {
            var index = (int)uriInitialized.QuoteEmulator();
            double value = uriInitialized.QuoteEmulator();

            if (index >= 0 && index < this.activeSession.Length)
            {
                this.activeSession[index] = value;
            }
        }

        /// <summary>
        /// Fetches a stored value. An index outside 0..63 puts nothing back, so the holder ends up
        /// one value shorter.
        /// </summary>
        void DisposeOptions(ImageHelper uriInitialized)
        {
            int index = (int)uriInitialized.QuoteEmulator();

            if (index >= 0 && index < this.activeSession.Length)
            {
                uriInitialized.SelectDatabase(this.activeSession[index]);
            }
        }

        /// <summary>
        /// Puts back the absolute value of the operand.
        /// </summary>
        void CloneStub(ImageHelper uriInitialized)
        {
            double value = uriInitialized.QuoteEmulator();
            value = System.Math.Abs(value);
            uriInitialized.SelectDatabase(value);
        }

        /// <summary>
        /// Puts back the sum of the two operands.
        /// </summary>
        void DisposeWindow(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();

            uriInitialized.SelectDatabase(second + first);
        }

        /// <summary>
        /// Puts back the second read minus the first read: reads 2 then 7 give 5.
        /// </summary>
        void AttachFunction(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();

            uriInitialized.SelectDatabase(second - first);
        }

        /// <summary>
        /// Code 12,12 divides the second read by the first read. A zero divisor gives 0 rather than
        /// infinity. Reads 4 then 12 give 3.
        /// </summary>
        void BatchBuildProject(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();

            if (first == 0)
            {
                uriInitialized.SelectDatabase(0);
            }
            else
            {
                uriInitialized.SelectDatabase(second / first);
            }
        }

        /// <summary>
        /// Puts back the negated operand.
        /// </summary>
        void OrderReference(ImageHelper uriInitialized)
        {
            double value = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(-value);
        }

        /// <summary>
        /// Puts back a random value narrowed through float, using a new Random on each call. A
        /// result of exactly 0 becomes 1, so the value is never zero.
        /// </summary>
        void DisableStore(ImageHelper uriInitialized)
        {
            double value = (float)new System.Random().NextDouble();

            if (value == 0)
            {
                value = 1;
            }

            uriInitialized.SelectDatabase(value);
        }

        /// <summary>
        /// Puts back the product of the two operands.
        /// </summary>
        void ClearAspect(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();

            uriInitialized.SelectDatabase(second * first);
        }

        /// <summary>
        /// Square root with negative input clamped to 0, narrowed through float: -4 gives 0, and 2
        /// gives about 1.4142135.
        /// </summary>
        void SearchNode(ImageHelper uriInitialized)
        {
            double value = uriInitialized.QuoteEmulator();

            if (value < 0)
            {
                value = 0;
            }

            uriInitialized.SelectDatabase((float)System.Math.Sqrt(value));
        }

        /// <summary>
        /// Reads one operand and discards it.
        /// </summary>
        void LoadToolbox(ImageHelper uriInitialized)
        {
            double value = uriInitialized.QuoteEmulator();
        }

        /// <summary>
        /// Puts both values back in the order they were read.
        /// </summary>
        void DisconnectView(ImageHelper uriInitialized)
        {
            double first = uriInitialized.QuoteEmulator();
            double second = uriInitialized.QuoteEmulator();
            uriInitialized.SelectDatabase(first);
            uriInitialized.SelectDatabase(second);
        }

        /// <summary>
        /// Copies a held value chosen by an index counted from the end. After the index is read,
        /// with 5 values held, index 0 copies position 4 and index 1 copies position 3. A negative
        /// index, or one not below the count, falls back to 0.
        /// </summary>
        void ChangePage(ImageHelper uriInitialized)
        {
            int index = (int)uriInitialized.QuoteEmulator();

            if (index < 0 || index >= uriInitialized.CloseDomain)
            {
                index = 0;
            }

            uriInitialized.SelectDatabase(uriInitialized[uriInitialized.CloseDomain - index - 1]);
        }

        /// <summary>
        /// Reads a shift and then a count, and passes them to IncreaseFile as (count, shift). A
        /// count of zero or less does nothing.
        /// </summary>
        void ResolveComponent(ImageHelper uriInitialized)
        {
            int shift = (int)uriInitialized.QuoteEmulator();
            int count = (int)uriInitialized.QuoteEmulator();

            if (count > 0)
            {
                uriInitialized.IncreaseFile(count, shift);
            }
        }

        /// <summary>
        /// Puts back the result of the holder's own PublishPartition.
        /// </summary>
        void SortAssistant(ImageHelper uriInitialized)
        {
            uriInitialized.SelectDatabase(uriInitialized.PublishPartition());
        }
    }
}
