/*
 * Interprets the byte-coded outline program of one font glyph and turns it into path commands.
 * JoinCommand resolves the glyph index and fetches the glyph's bytes from the parent font held in
 * the windowCache field. It runs the private BatchBuildGroup loop over those bytes, then hands the
 * font matrix, possibly combined with the first sub-font's, to the path and stores the result in a
 * GlyphDefinition. BatchBuildGroup decodes numbers onto a DeploymentSet operand stack and
 * dispatches operator bytes to handlers: path handlers consume operands and call move, line and
 * curve methods on the ExtensibleGraphicPath, arithmetic handlers replace operands, and subroutine
 * and accent handlers re-enter BatchBuildGroup recursively. The stem count and the width flag
 * travel by reference through these calls, while nestingDepth and the 64-slot put/get array are
 * instance state shared across the recursion.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Тип, выполняющий интерпретацию описаний глифов шрифта
    /// </summary>
    class PackageType
    {
        #region Синтетические члены класса

        /// <summary>
        /// Конструктор, позволяющий создать тип с описанием
        /// </summary>
        /// <param name="compare">Описание шрифта</param>
        internal PackageType(WindowSet compare)
        {
            // The parent font is kept for the object's lifetime, and every lookup of glyph bytes,
            // subroutines, character codes and matrices below goes through this.windowCache.
            // Several methods also use windowCache as a parameter name for something else, so the
            // this. prefix marks the font.
            windowCache = compare;

            lineLength = new byte[32];
            // Storage for the put and get operators: 64 slots, with index bounds checked in
            // InsertAssistant and SaveAspect. It is allocated once here, so values written while
            // building one glyph are still present when the next JoinCommand call runs.
            lastLog = new double[64];
        }

        #endregion

        #region Внутренние методы

        /// <summary>
        /// Метод, выполняющий построение указанного глифа
        /// </summary>
        /// <param name="lineLength">Индекс глифа, подлежащего построению</param>
        /// <param name="windowCache">Строящийся контур глифа</param>
        /// <returns>Определение глифа</returns>
        internal GlyphDefinition JoinCommand(Int32 lineLength, ExtensibleGraphicPath windowCache)
        {
            // The result starts empty. Each early return below hands back this definition with
            // nothing added to AllocateControl, so the caller gets an empty glyph rather than an
            // exception.
            GlyphDefinition lastLog = new GlyphDefinition(); // результат
            Boolean checkRange = true; // признак проверки индекса глифа по числу глифов

            // The index is remapped only when ConnectComponent.nodeInitialized is not
            // UInt16.MaxValue and SearchDialog.lastLog is non-null. In every other case the index
            // is used directly and checked against DisconnectPackage.
            if (this.windowCache.ConnectComponent.nodeInitialized != UInt16.MaxValue)
            {
                if (this.windowCache.SearchDialog.lastLog != null)
                {
                    // Index 0 skips the mapping and is used as it is. It still bypasses the count
                    // check, because checkRange is cleared below in either case.
                    if (lineLength != 0)
                    {
                        // Here lineLength is the glyph-index parameter, not the byte-buffer field.
                        // The cast to UInt16 keeps only the low 16 bits, so for example 65537 is
                        // passed on as 1.
                        lineLength = this.windowCache.SearchDialog.BatchBuildGroup((UInt16)lineLength);

                        if (lineLength == 0) // ошибка в разборе
                            return lastLog;
                    }

                    // When this branch is taken, the index is not checked against
                    // DisconnectPackage. The range test that follows therefore applies only to
                    // indices that went through neither the mapping nor the zero case above.
                    checkRange = false;
                }
            }

            // For example, with DisconnectPackage equal to 100, index 100 returns the empty
            // definition while index 99 goes on to fetch its bytes.
            if (checkRange && lineLength >= this.windowCache.DisconnectPackage)
                return lastLog;

            // If IncreaseBookmark returns null, interpretation is skipped entirely and the empty
            // definition is returned.
            Byte[] rebuildIcon = this.windowCache.IncreaseBookmark(lineLength); // байты, определяющие описание указанного глифа

            if (rebuildIcon != null)
            {
                // The value from CleanBookmark is passed down unchanged through every recursive
                // BatchBuildGroup call. Only callsubr uses it, as the first argument of
                // SplitAction when picking a subroutine.
                Int32 logPackage = this.windowCache.CleanBookmark(lineLength);

                // Number of declared stems for this glyph. It is passed by reference, so stems
                // declared inside subroutines count toward the hintmask and cntrmask byte lengths.
                Int32 valuesInitialized = 0;
                // A fresh operand stack for each glyph, shared by the main program and every
                // subroutine it calls. Operands pushed before a callsubr are therefore visible
                // inside it.
                DeploymentSet windowWorkspace = new DeploymentSet(); // стек операндов

                // Unqualified windowCache in this method is the ExtensibleGraphicPath parameter,
                // which shadows the font field. QuoteToolbox is called on the path before any
                // operator adds to it.
                windowCache.QuoteToolbox();
                // The reset matters because an exception during interpretation leaves nestingDepth
                // wherever the throw happened. Without it, a later glyph could start near the
                // limit and have its subroutines skipped without notice.
                nestingDepth = 0;

                // Any exception lands in the empty catch, such as reading a multi-byte number that
                // runs past the end of the bytes. In that case the path is never added and the
                // definition comes back empty.
                try
                {
                    // The glyph bytes, the selector, the shared stack, the stem count and the path
                    // are all passed in. The path collects every move, line and curve the handlers
                    // produce.
                    BatchBuildGroup(rebuildIcon, logPackage, windowWorkspace, ref valuesInitialized, windowCache);

                    // This starts as the font's own matrix and may be combined with, or replaced
                    // by, the first sub-font's matrix below.
                    PdfMatrix fixVsub = this.windowCache.ConnectComponent.valuesInitialized; // матрица общего преобразования шрифта
                    PdfMatrix nblock;

                    if (this.windowCache.ExtractAspect != null) // есть подчиненные шрифты
                    {
                        // Only the first entry of ExtractAspect is consulted. An empty list leaves
                        // the font matrix unchanged.
                        if (this.windowCache.ExtractAspect.Count > 0)
                        {
                            SymbolTable propertySchema = this.windowCache.ExtractAspect[0];

                            if (propertySchema != null && (Object)propertySchema.valuesInitialized != null) // есть актуальный подчиненный шрифт
                            {
                                // When nextManager is true the two matrices are composed.
                                // Otherwise the sub-font matrix is used alone in place of the font
                                // matrix.
                                if (this.windowCache.ConnectComponent.nextManager)
                                {
                                    // Multiply is called on a newly constructed PdfMatrix, not on
                                    // the instance referenced by
                                    // ConnectComponent.valuesInitialized.
                                    fixVsub = new PdfMatrix(fixVsub);
                                    fixVsub.Multiply(propertySchema.valuesInitialized);
                                }
                                else
                                    fixVsub = propertySchema.valuesInitialized;
                            }
                        }
                    }

                    // A separate PdfMatrix is built from the chosen matrix and handed to the
                    // path's TestTeltanex. This happens only after all operators have run over the
                    // glyph.
                    nblock = new PdfMatrix(fixVsub);
                    windowCache.TestTeltanex(nblock);

                    // This is reached only when interpretation and matrix handling threw nothing.
                    // The path's ExtractNode result is then the one entry this call adds to
                    // AllocateControl.
                    lastLog.AllocateControl.Add(windowCache.ExtractNode());
                }
                catch
                {
                }
            }

            return lastLog;
        }

        #endregion

        #region Закрытые поля

        /// <summary>
        /// Вспомогательный буфер байтов
        /// </summary>
        private Byte[] lineLength;
        /// <summary>
        /// Указатель на родительский шрифт
        /// </summary>
        private WindowSet windowCache;
        /// <summary>
        /// Массив временных значений для операторов put и get
        /// </summary>
        private Double[] lastLog;
        /// <summary>
        /// Текущая глубина вложенности вызовов подпрограмм
        /// </summary>
        private Int32 nestingDepth;
        /// <summary>
        /// Предельная глубина вложенности подпрограмм
        /// </summary>
        private const Int32 MaxNestingDepth = 10;

        #endregion

        #region Закрытые стадии интерпретации

        /// <summary>
        /// Метод построения глифа
        /// </summary>
        /// <param name="lineLength">Байты, определяющие описание глифа</param>
        /// <param name="windowCache">Параметр, передаваемый при выборе подпрограмм</param>
        /// <param name="lastLog">Стек операндов</param>
        /// <param name="logInitialized">Счётчик объявленных стемов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void BatchBuildGroup(Byte[] lineLength, Int32 windowCache, DeploymentSet lastLog, ref Int32 logInitialized, ExtensibleGraphicPath rootReason)
        {
            // Recursion guard: a call that arrives with nestingDepth above MaxNestingDepth returns
            // before touching the stack. Starting from 0, calls that find a depth of 0 through 10
            // run, so at most eleven levels of glyph program and subroutines execute. The early
            // return skips the decrement at the end, which keeps the count balanced.
            if (nestingDepth > MaxNestingDepth)
                return;

            nestingDepth++;

            // A width may precede the first stem or move operator. Handlers receive this flag by
            // reference and clear it once they have taken a width. Each recursion level starts
            // with its own flag set to true.
            Boolean logPackage = true; // признак первого оператора (возможна ширина глифа)

            // The index is also advanced inside the loop body, for multi-byte numbers, mask bytes
            // and two-byte operators. The for increment then only moves past the last byte
            // consumed.
            for (Int32 valuesInitialized = 0; valuesInitialized < lineLength.Length; valuesInitialized++)
            {
                Int32 nblock = lineLength[valuesInitialized];
                // Single-byte numbers: value = byte − 139, giving −107..107. For example, byte 139
                // pushes 0 and byte 32 pushes −107.
                if (nblock >= 32 && nblock <= 246)
                {
                    lastLog.RebuildIcon((Double)(nblock - 139));
                }
                else if (nblock >= 247 && nblock <= 250)
                {
                    // Two-byte positive number: (b0 − 247) × 256 + b1 + 108, giving 108..1131. For
                    // example, 247,0 pushes 108 and 250,255 pushes 3×256 + 255 + 108 = 1131.
                    Int32 rebuildIcon = lineLength[valuesInitialized + 1];
                    lastLog.RebuildIcon((Double)((nblock - 247) * 256 + rebuildIcon + 108));
                    valuesInitialized++;    // уже учли второй байт
                }
                else if (nblock >= 251 && nblock <= 254)
                {
                    Int32 nextByte = lineLength[valuesInitialized + 1];
                    // Two-byte negative mirror of the case above: −(b0 − 251) × 256 − b1 − 108.
                    // For example, 251,0 pushes −108 and 254,255 pushes −1131.
                    lastLog.RebuildIcon(-(Double)((nblock - 251) * 256) - nextByte - 108);
                    valuesInitialized++;    // уже учли второй байт
                }
                else
                {
                    switch (nblock)
                    {
                        // These operator codes are recognized but do nothing: no operands are
                        // consumed and no extra bytes are skipped. Codes absent from the switch,
                        // such as 0, fall through the same way.
                        case 2:
                        case 9:
                        case 11:
                        case 13:
                        case 15:
                        case 16:
                        case 17:
                            break;
                        case 255:
                            // Byte 255 starts a fixed-point number. The integer part is a signed
                            // 16-bit value from bytes 1–2, and bytes 3–4 divided by 65536 are
                            // added in single precision. For example, 00 01 80 00 gives 1 +
                            // 32768/65536 = 1.5, and FF FF 80 00 gives −1 + 0.5 = −0.5.
                            Int16 integerPart = (Int16)((lineLength[valuesInitialized + 1] << 8) + lineLength[valuesInitialized + 2]);
                            Int32 fractionPart = (lineLength[valuesInitialized + 3] << 8) + lineLength[valuesInitialized + 4];
                            lastLog.RebuildIcon(integerPart + fractionPart / 65536f);
                            valuesInitialized += 4;    // уже учли байты числа
                            break;
                        case 28:
                            // Byte 28 reads a signed 16-bit integer from the next two bytes. For
                            // example, 01 00 pushes 256, and 80 00 becomes −32768 through the
                            // Int16 cast.
                            lastLog.RebuildIcon((Int16)((lineLength[valuesInitialized + 1] << 8) + lineLength[valuesInitialized + 2]));
                            valuesInitialized += 2;
                            break;
                        // Codes 1 and 18 both run the horizontal stem handler, and codes 3 and 23
                        // both run the vertical one. Within each pair they differ only in the code
                        // byte.
                        case 1:
                            RebuildIcon(lastLog, ref logInitialized, ref logPackage);
                            break;
                        case 3:
                            UpdateBuilder(lastLog, ref logInitialized, ref logPackage);
                            break;
                        case 4:
                            // The move operators 4, 21 and 22 receive the width flag because a
                            // width may precede them. The line and curve operators do not receive
                            // it.
                            TestDisk(lastLog, rootReason, ref logPackage);
                            break;
                        case 5:
                            NavigateDomain(lastLog, rootReason);
                            break;
                        case 6:
                            QuoteToolbox(lastLog, rootReason);
                            break;
                        case 7:
                            CloseOutline(lastLog, rootReason);
                            break;
                        case 8:
                            RegisterVector(lastLog, rootReason);
                            break;
                        case 10:
                            // Subroutine calls (10 and 29) and endchar (14) receive the selector
                            // and the stem count, because they may re-enter BatchBuildGroup with
                            // other bytes.
                            ExtractNode(windowCache, lastLog, ref logInitialized, rootReason);
                            break;
                        case 14:
                            DeleteSolution(windowCache, lastLog, ref logInitialized, rootReason);
                            break;
                        case 18:
                            RebuildIcon(lastLog, ref logInitialized, ref logPackage);
                            break;
                        case 19:
                            // Hintmask and cntrmask return the number of mask bytes that follow
                            // the operator. Adding that count here makes the loop skip those bytes
                            // instead of decoding them as numbers or operators.
                            valuesInitialized += ExitTreeNode(lastLog, ref logInitialized, ref logPackage);
                            break;
                        case 20:
                            valuesInitialized += TestTeltanex(lastLog, ref logInitialized, ref logPackage);
                            break;
                        case 21:
                            JoinNode(lastLog, rootReason, ref logPackage);
                            break;
                        case 22:
                            FormatOutline(lastLog, rootReason, ref logPackage);
                            break;
                        case 23:
                            UpdateBuilder(lastLog, ref logInitialized, ref logPackage);
                            break;
                        case 24:
                            IncreaseMemory(lastLog, rootReason);
                            break;
                        case 25:
                            DeployAssembly(lastLog, rootReason);
                            break;
                        case 26:
                            TogglePlugin(lastLog, rootReason);
                            break;
                        case 27:
                            BatchBuildSymbol(lastLog, rootReason);
                            break;
                        case 29:
                            ListDatabase(windowCache, lastLog, ref logInitialized, rootReason);
                            break;
                        case 30:
                            AttachDomain(lastLog, rootReason);
                            break;
                        case 31:
                            ReplacePane(lastLog, rootReason);
                            break;
                        case 12:
                            // Code 12 is an escape: the next byte picks the operator. Second bytes
                            // missing from this switch are ignored.
                            switch (lineLength[valuesInitialized + 1])
                            {
                                case 3:
                                    RemoveAssembly(lastLog);
                                    break;
                                case 4:
                                    ReduceDevice(lastLog);
                                    break;
                                case 5:
                                    BuildProcess(lastLog);
                                    break;
                                case 9:
                                    FindAddin(lastLog);
                                    break;
                                case 10:
                                    DisableView(lastLog);
                                    break;
                                case 11:
                                    FreePane(lastLog);
                                    break;
                                case 12:
                                    HideBitmap(lastLog);
                                    break;
                                case 14:
                                    ToggleTreeNode(lastLog);
                                    break;
                                case 15:
                                    Build(lastLog);
                                    break;
                                case 18:
                                    ExtractAssembly(lastLog);
                                    break;
                                case 20:
                                    InsertAssistant(lastLog);
                                    break;
                                case 21:
                                    SaveAspect(lastLog);
                                    break;
                                case 22:
                                    ConnectTemplate(lastLog);
                                    break;
                                case 23:
                                    ExtractTeltanex(lastLog);
                                    break;
                                case 24:
                                    EnableDirectory(lastLog);
                                    break;
                                case 26:
                                    BatchBuildCommand(lastLog);
                                    break;
                                case 27:
                                    UpdateTeltanex(lastLog);
                                    break;
                                case 28:
                                    InsertTextFile(lastLog);
                                    break;
                                case 29:
                                    SelectCommand(lastLog);
                                    break;
                                case 30:
                                    SearchFunction(lastLog);
                                    break;
                                case 34:
                                    UpdateEmulator(lastLog, rootReason);
                                    break;
                                case 35:
                                    EditNode(lastLog, rootReason);
                                    break;
                                case 36:
                                    BuildDisk(lastLog, rootReason);
                                    break;
                                case 37:
                                    QuoteDatabase(lastLog, rootReason);
                                    break;
                            }

                            // Advances past the escape's second byte in every case, including
                            // unrecognized second bytes.
                            valuesInitialized++;
                            break;
                    }
                }
            }

            // Restores the depth for the caller. Nested BatchBuildGroup calls made by the handlers
            // have already undone their own increments by now, unless an exception interrupted
            // them.
            nestingDepth--;
        }

        #endregion

        #region Оператор hstem

        /// <summary>
        /// Метод выполнения оператора hstem
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        private void RebuildIcon(DeploymentSet windowCache, ref Int32 lastLog, ref Boolean logInitialized)
        {
            // While the flag is set, an odd operand count means one value precedes the stem pairs.
            // That value is taken as the width with TestTeltanex and the flag is cleared. With an
            // even count the flag stays set.
            if (logInitialized)
            {
                if (windowCache.BatchBuildGroup % 2 == 1)
                {
                    Double logPackage = windowCache.TestTeltanex(); // выбираем ширину
                    logInitialized = false;
                }
            }

            // Each remaining pair declares one stem: the counter rises by one and two operands are
            // removed with ExitTreeNode. For example, 5 operands on the first operator give a
            // width and 2 stems.
            while (windowCache.BatchBuildGroup > 0)
            {
                lastLog++;
                windowCache.ExitTreeNode(); // x
                Double valuesInitialized = windowCache.ExitTreeNode(); // y
            }
        }

        #endregion

        #region Оператор vstem

        /// <summary>
        /// Метод выполнения оператора vstem
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        private void UpdateBuilder(DeploymentSet windowCache, ref Int32 lastLog, ref Boolean logInitialized)
        {
            // Same handling as the horizontal stem handler. An odd count while the flag is set
            // yields a width, and each pair of what remains adds one to the stem counter.
            if (logInitialized)
            {
                if (windowCache.BatchBuildGroup % 2 == 1)
                {
                    Double fromStart = windowCache.TestTeltanex(); // выбираем ширину
                    logInitialized = false;
                }
            }

            while (windowCache.BatchBuildGroup > 0)
            {
                lastLog++;
                Double logPackage = windowCache.ExitTreeNode(); // x
                Double valuesInitialized = windowCache.ExitTreeNode(); // y
            }
        }

        #endregion

        #region Оператор hintmask

        /// <summary>
        /// Метод выполнения оператора hintmask
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        /// <returns>Число байтов маски, которые следует пропустить</returns>
        private Int32 ExitTreeNode(DeploymentSet windowCache, ref Int32 lastLog, ref Boolean logInitialized)
        {
            // Operands still on the stack when a hintmask appears are treated as implied vertical
            // stems. They are counted through UpdateBuilder before the mask length is worked out.
            Int32 valuesInitialized = 0;

            if (windowCache.BatchBuildGroup > 0) // выбираем неявные параметры vstem
                UpdateBuilder(windowCache, ref lastLog, ref logInitialized);
            // The mask is one byte per eight stems, rounded up. For example, 1–8 stems give 1 byte
            // and 10 stems give (9/8)+1 = 2. With no stems the result stays 0 and nothing is
            // skipped.
            if (lastLog > 0)
                valuesInitialized = ((Int32)(lastLog - 1) / 8) + 1;

            // JoinNode is called on the stack after the stems are counted. The returned byte count
            // is then added to the caller's loop index.
            windowCache.JoinNode();

            return valuesInitialized;
        }

        #endregion

        #region Оператор cntrmask

        /// <summary>
        /// Метод выполнения оператора cntrmask
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        /// <returns>Число байтов маски, которые следует пропустить</returns>
        private Int32 TestTeltanex(DeploymentSet windowCache, ref Int32 lastLog, ref Boolean logInitialized)
        {
            // Works exactly like the hintmask handler. Implied stems are counted first, then a
            // mask length of one byte per eight stems, rounded up, is returned for the caller to
            // skip.
            Int32 valuesInitialized = 0;

            if (windowCache.BatchBuildGroup > 0) // выбираем неявные параметры vstem
                UpdateBuilder(windowCache, ref lastLog, ref logInitialized);
            if (lastLog > 0)
                valuesInitialized = ((Int32)(lastLog - 1) / 8) + 1;

            windowCache.JoinNode();

            return valuesInitialized;
        }

        #endregion

        #region Команда rmoveto

        /// <summary>
        /// Метод выполнения команды rmoveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        private void JoinNode(DeploymentSet windowCache, ExtensibleGraphicPath rootReason, ref Boolean logInitialized)
        {
            // With three operands on the first operator, the leading one is the width, and dx and
            // dy are read next from the same end. For example, 50 10 20 gives width 50 and a move
            // by (10, 20).
            if (logInitialized)
            {
                if (windowCache.BatchBuildGroup % 2 == 1)
                {
                    Double fromStart = windowCache.TestTeltanex(); // выбираем ширину
                    logInitialized = false;
                }
            }

            Double logPackage = windowCache.TestTeltanex(); // выбираем x, y
            Double valuesInitialized = windowCache.TestTeltanex();
            // The path's AttachDomain receives the relative move. The horizontal and vertical move
            // handlers call it too, with one coordinate set to 0.
            rootReason.AttachDomain(logPackage, valuesInitialized);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда hmoveto

        /// <summary>
        /// Метод выполнения команды hmoveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        private void FormatOutline(DeploymentSet windowCache, ExtensibleGraphicPath rootReason, ref Boolean logInitialized)
        {
            if (logInitialized)
            {
                // A single coordinate is expected here, so an even count (2) on the first operator
                // means a width precedes it. This is the opposite of the odd test used by the
                // two-coordinate move.
                if (windowCache.BatchBuildGroup % 2 == 0)
                {
                    Double itemValue = windowCache.TestTeltanex(); // выбираем ширину
                    logInitialized = false;
                }
            }

            Double fromStart = windowCache.TestTeltanex(); // выбираем x
            // Horizontal move: dy is fixed at 0.
            rootReason.AttachDomain(fromStart, 0);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда vmoveto

        /// <summary>
        /// Метод выполнения команды vmoveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        /// <param name="logInitialized">Признак первого параметра</param>
        private void TestDisk(DeploymentSet windowCache, ExtensibleGraphicPath rootReason, ref Boolean logInitialized)
        {
            if (logInitialized)
            {
                if (windowCache.BatchBuildGroup % 2 == 0)
                {
                    Double itemValue = windowCache.TestTeltanex(); // выбираем ширину
                    logInitialized = false;
                }
            }

            Double fromStart = windowCache.TestTeltanex(); // выбираем y
            // Vertical move: the same width rule as the horizontal move applies, with dx fixed at
            // 0.
            rootReason.AttachDomain(0, fromStart);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда rlineto

        /// <summary>
        /// Метод выполнения команды rlineto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void NavigateDomain(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Consumes pairs while at least two operands remain, adding one line per pair. A
            // single leftover operand is not drawn.
            while (windowCache.BatchBuildGroup >= 2)
            {
                Double logPackage = windowCache.TestTeltanex(); // выбираем x, y
                Double valuesInitialized = windowCache.TestTeltanex();
                rootReason.EditNode(logPackage, valuesInitialized);
            }

            windowCache.JoinNode();
        }

        #endregion

        #region Команда hlineto

        /// <summary>
        /// Метод выполнения команды hlineto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void QuoteToolbox(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Lines alternate direction. With an odd count the first line is horizontal, and the
            // pairs that follow run vertical then horizontal. For example, 3 operands a b c draw
            // (a,0), (0,b), (c,0).
            if (windowCache.BatchBuildGroup % 2 == 1)
            {
                Double logPackage = windowCache.TestTeltanex();
                rootReason.EditNode(logPackage, 0);

                while (windowCache.BatchBuildGroup > 0)
                {
                    Double valuesInitialized = windowCache.TestTeltanex();

                    rootReason.EditNode(0, valuesInitialized);
                    logPackage = windowCache.TestTeltanex();

                    rootReason.EditNode(logPackage, 0);
                }
            }
            else
            {
                // With an even count every pair runs horizontal then vertical. For example, a b c
                // d draw (a,0), (0,b), (c,0), (0,d).
                while (windowCache.BatchBuildGroup > 0)
                {
                    Double logInitialized = windowCache.TestTeltanex();

                    rootReason.EditNode(logInitialized, 0);
                    Double fromStart = windowCache.TestTeltanex();

                    rootReason.EditNode(0, fromStart);

                }
            }
        }

        #endregion

        #region Команда vlineto

        /// <summary>
        /// Метод выполнения команды vlineto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void CloseOutline(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Mirror of the horizontal case: with an odd count the first line is vertical. For
            // example, a b c draw (0,a), (b,0), (0,c).
            if (windowCache.BatchBuildGroup % 2 == 1)
            {
                Double logPackage = windowCache.TestTeltanex();
                rootReason.EditNode(0, logPackage);

                while (windowCache.BatchBuildGroup > 0)
                {
                    Double valuesInitialized = windowCache.TestTeltanex();

                    rootReason.EditNode(valuesInitialized, 0);
                    logPackage = windowCache.TestTeltanex();

                    rootReason.EditNode(0, logPackage);
                }
            }
            else
            {
                // With an even count each pair runs vertical then horizontal.
                while (windowCache.BatchBuildGroup > 0)
                {
                    Double logInitialized = windowCache.TestTeltanex();

                    rootReason.EditNode(0, logInitialized);
                    Double fromStart = windowCache.TestTeltanex();

                    rootReason.EditNode(fromStart, 0);
                }
            }
        }

        #endregion

        #region Команда rrcurveto

        /// <summary>
        /// Метод выполнения команды rrcurveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void RegisterVector(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Each group of six relative values becomes one curve through the path's
            // DeleteSolution. Fewer than six leftover operands are not drawn.
            while (windowCache.BatchBuildGroup >= 6)
            {
                Double logPackage = windowCache.TestTeltanex(); // выбираем x1, y1, x2, y2, x3, y3
                Double valuesInitialized = windowCache.TestTeltanex();
                Double nblock = windowCache.TestTeltanex();
                Double rebuildIcon = windowCache.TestTeltanex();
                Double logInitialized = windowCache.TestTeltanex();
                Double lastValue = windowCache.TestTeltanex();

                rootReason.DeleteSolution(logPackage, valuesInitialized, nblock, rebuildIcon, logInitialized, lastValue);
            }

            windowCache.JoinNode();
        }

        #endregion

        #region Команда rcurveline

        /// <summary>
        /// Метод выполнения команды rcurveline
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void IncreaseMemory(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Curves are taken while at least eight operands remain, which leaves the final two
            // for a line. For example, 8 operands give one curve then a line, and 14 give two
            // curves then a line.
            while (windowCache.BatchBuildGroup >= 8)
            {
                Double logPackage = windowCache.TestTeltanex(); // выбираем x1, y1, x2, y2, x3, y3
                Double valuesInitialized = windowCache.TestTeltanex();
                Double nblock = windowCache.TestTeltanex();
                Double rebuildIcon = windowCache.TestTeltanex();
                Double logInitialized = windowCache.TestTeltanex();
                Double lastValue = windowCache.TestTeltanex();
                rootReason.DeleteSolution(logPackage, valuesInitialized, nblock, rebuildIcon, logInitialized, lastValue);
            }

            Double fromStart = windowCache.TestTeltanex(); // выбираем x, y
            Double itemValue = windowCache.TestTeltanex();
            rootReason.EditNode(fromStart, itemValue);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда rlinecurve

        /// <summary>
        /// Метод выполнения команды rlinecurve
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void DeployAssembly(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // строим линии
            while (windowCache.BatchBuildGroup >= 8)
            {
                // Lines consume pairs while at least eight operands remain, leaving exactly six
                // for the closing curve. For example, 10 operands draw two lines and then one
                // curve.
                Double logPackage = windowCache.TestTeltanex(); // выбираем x1, y1
                Double valuesInitialized = windowCache.TestTeltanex();
                rootReason.EditNode(logPackage, valuesInitialized);
            }

            // выбираем x1, y1, x2, y2, x3, y3
            Double nblock = windowCache.TestTeltanex();
            Double rebuildIcon = windowCache.TestTeltanex();
            Double logInitialized = windowCache.TestTeltanex();
            Double itemValue = windowCache.TestTeltanex();
            Double fromStart = windowCache.TestTeltanex();
            Double lastValue = windowCache.TestTeltanex();
            // The final six operands form one curve, appended after any lines.
            rootReason.DeleteSolution(nblock, rebuildIcon, logInitialized, itemValue, fromStart, lastValue);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда vvcurveto

        /// <summary>
        /// Метод выполнения команды vvcurveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void TogglePlugin(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            Double itemValue = 0; // при нечётном числе аргументов это значение dx1
            if (windowCache.BatchBuildGroup % 2 == 1)
                itemValue = windowCache.TestTeltanex();

            // Each group of four draws a curve that starts and ends vertically. The optional
            // leading value is dx1 of the first curve only, and dx3 is always 0. For example, five
            // operands a b c d e draw (a, b, c, d, 0, e).
            while (windowCache.BatchBuildGroup >= 4)
            {
                Double logPackage = windowCache.TestTeltanex(); // выбираем y1, x2, y2, y3 (x1 - из dx1 или 0)
                Double valuesInitialized = windowCache.TestTeltanex();
                Double nblock = windowCache.TestTeltanex();
                Double rebuildIcon = windowCache.TestTeltanex();
                rootReason.DeleteSolution(itemValue, logPackage, valuesInitialized, nblock, 0, rebuildIcon);

                // Reset so that only the first curve gets the leading value.
                itemValue = 0;
            }

            windowCache.JoinNode();
        }

        #endregion

        #region Команда hhcurveto

        /// <summary>
        /// Метод выполнения команды hhcurveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void BatchBuildSymbol(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            Double itemValue = 0; // при нечётном числе аргументов это значение dy1
            if (windowCache.BatchBuildGroup % 2 == 1)
                itemValue = windowCache.TestTeltanex();

            // Horizontal counterpart of the handler above: curves start and end horizontally. The
            // optional leading value is dy1 of the first curve, and dy3 is fixed at 0. For
            // example, five operands a b c d e draw (b, a, c, d, e, 0).
            while (windowCache.BatchBuildGroup >= 4)
            {
                Double logPackage = windowCache.TestTeltanex(); // выбираем x1, x2, y2, x3 (y1 - из dy1 или 0)
                Double valuesInitialized = windowCache.TestTeltanex();
                Double nblock = windowCache.TestTeltanex();
                Double rebuildIcon = windowCache.TestTeltanex();
                rootReason.DeleteSolution(logPackage, itemValue, valuesInitialized, nblock, rebuildIcon, 0);

                itemValue = 0;
            }

            windowCache.JoinNode();
        }

        #endregion

        #region Команды vhcurveto и hvcurveto

        /// <summary>
        /// Метод выполнения команды vhcurveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void AttachDomain(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // The operand count decides the pattern. Counts 4, 5, 12, 13 and so on begin with a
            // single vertically starting curve and then alternate pairs. Counts 8, 9, 16, 17 begin
            // directly with the alternating pairs. Counts outside both patterns draw nothing.
            Int32 logPackage = windowCache.BatchBuildGroup;
            if ((logPackage - 4) % 8 == 0 || (logPackage - 4) % 8 == 1)
            {
                Double valuesInitialized = 0; // если в операторе 5 параметров, то здесь значение dx5 или dy5
                // With exactly five operands, the extra last value is removed from the top first,
                // so it becomes the final coordinate of the only curve. For example, a b c d e
                // draw (0, a, b, c, d, e). C# evaluates arguments left to right, which keeps the
                // remaining reads in push order.
                if (logPackage == 5)
                    valuesInitialized = windowCache.ExitTreeNode();

                rootReason.DeleteSolution(0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), valuesInitialized);
                // Each pass draws a horizontally starting curve and then a vertically starting
                // one. When exactly five operands remain before the second curve, the top one is
                // removed first and becomes that curve's last coordinate. For example, with 13
                // operands the first curve takes 4, the pass takes 4, the extra is then removed
                // from the 5 left, and the last 4 finish the curve.
                while (windowCache.BatchBuildGroup >= 8)
                {
                    rootReason.DeleteSolution(windowCache.TestTeltanex(), 0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), 0, windowCache.TestTeltanex());
                    valuesInitialized = windowCache.BatchBuildGroup == 5 ? windowCache.ExitTreeNode() : 0;

                    rootReason.DeleteSolution(0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), valuesInitialized);
                }
            }
            else if (logPackage % 8 == 0 || logPackage % 8 == 1)
            {
                // Here each pass begins with the vertically starting curve and ends with a
                // horizontally starting one, whose dx3 receives the optional extra operand. For
                // example, nine operands a..i draw (0,a,b,c,d,0) and then (e,0,f,g,i,h).
                while (windowCache.BatchBuildGroup >= 8)
                {
                    rootReason.DeleteSolution(0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), 0);
                    Double valuesInitialized = windowCache.BatchBuildGroup == 5 ? windowCache.ExitTreeNode() : 0;

                    rootReason.DeleteSolution(windowCache.TestTeltanex(), 0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), valuesInitialized, windowCache.TestTeltanex());
                }
            }

            // JoinNode runs after whichever branch was taken, including when the count matched
            // neither pattern.
            windowCache.JoinNode();
        }

        /// <summary>
        /// Метод выполнения команды hvcurveto
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void ReplacePane(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Same count rules as the vertical-first handler, with the roles swapped: the lone or
            // first curve starts horizontally. For example, five operands a b c d e draw (a, 0, b,
            // c, e, d).
            Int32 logPackage = windowCache.BatchBuildGroup;
            if ((logPackage - 4) % 8 == 0 || (logPackage - 4) % 8 == 1)
            {
                Double valuesInitialized = 0; // если в операторе 5 параметров, то здесь значение dx5 или dy5
                if (logPackage == 5)
                    valuesInitialized = windowCache.ExitTreeNode();

                rootReason.DeleteSolution(windowCache.TestTeltanex(), 0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), valuesInitialized, windowCache.TestTeltanex());
                while (windowCache.BatchBuildGroup >= 8)
                {
                    rootReason.DeleteSolution(0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), 0);
                    valuesInitialized = windowCache.BatchBuildGroup == 5 ? windowCache.ExitTreeNode() : 0;

                    rootReason.DeleteSolution(windowCache.TestTeltanex(), 0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), valuesInitialized, windowCache.TestTeltanex());
                }
            }
            else if (logPackage % 8 == 0 || logPackage % 8 == 1)
            {
                // For counts 8, 9, 16 and 17, each pass draws a horizontally starting curve and
                // then a vertically starting one. The extra value, when present, goes to the last
                // dy of the second curve.
                while (windowCache.BatchBuildGroup >= 8)
                {
                    rootReason.DeleteSolution(windowCache.TestTeltanex(), 0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), 0, windowCache.TestTeltanex());
                    Double valuesInitialized = windowCache.BatchBuildGroup == 5 ? windowCache.ExitTreeNode() : 0;

                    rootReason.DeleteSolution(0, windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), windowCache.TestTeltanex(), valuesInitialized);
                }
            }

            windowCache.JoinNode();
        }

        #endregion

        #region Команда flex

        /// <summary>
        /// Метод выполнения команды flex
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void EditNode(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Twelve operands become two consecutive six-value curves, read in push order. No
            // other operand is read by this handler.
            Double logPackage = windowCache.TestTeltanex(); // выбираем параметры первой кривой
            Double valuesInitialized = windowCache.TestTeltanex();
            Double nblock = windowCache.TestTeltanex();
            Double rebuildIcon = windowCache.TestTeltanex();
            Double logInitialized = windowCache.TestTeltanex();
            Double lastValue = windowCache.TestTeltanex();
            rootReason.DeleteSolution(logPackage, valuesInitialized, nblock, rebuildIcon, logInitialized, lastValue);

            logPackage = windowCache.TestTeltanex(); // выбираем параметры второй кривой
            valuesInitialized = windowCache.TestTeltanex();
            nblock = windowCache.TestTeltanex();
            rebuildIcon = windowCache.TestTeltanex();
            logInitialized = windowCache.TestTeltanex();
            lastValue = windowCache.TestTeltanex();
            rootReason.DeleteSolution(logPackage, valuesInitialized, nblock, rebuildIcon, logInitialized, lastValue);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда hflex

        /// <summary>
        /// Метод выполнения команды hflex
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void UpdateEmulator(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Seven operands describe two curves that begin and end at the same height. The first
            // curve's dy1 and dy3 are 0, the second curve's end dys are 0, and its middle dy is
            // −dy2, undoing the rise of the first.
            Double logPackage = windowCache.TestTeltanex(); // выбираем dx1, dx2, dy2, dx3, dx4, dx5, dx6
            Double valuesInitialized = windowCache.TestTeltanex();
            Double nblock = windowCache.TestTeltanex();
            Double rebuildIcon = windowCache.TestTeltanex();
            Double logInitialized = windowCache.TestTeltanex();
            Double lastValue = windowCache.TestTeltanex();
            Double itemValue = windowCache.TestTeltanex();

            rootReason.DeleteSolution(logPackage, 0, valuesInitialized, nblock, rebuildIcon, 0);
            rootReason.DeleteSolution(logInitialized, 0, lastValue, -nblock, itemValue, 0);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда flex1

        /// <summary>
        /// Метод выполнения команды flex1
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void QuoteDatabase(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            Double logPackage = windowCache.TestTeltanex(); // выбираем x1, y1, x2, y2, x3, y3
            Double valuesInitialized = windowCache.TestTeltanex();
            Double nblock = windowCache.TestTeltanex();
            Double rebuildIcon = windowCache.TestTeltanex();
            Double logInitialized = windowCache.TestTeltanex();
            Double lastValue = windowCache.TestTeltanex();

            Double itemValue = windowCache.TestTeltanex(); // x4
            Double fromStart = windowCache.TestTeltanex(); // y4
            Double maxValue = windowCache.TestTeltanex(); // x5
            Double minValue = windowCache.TestTeltanex(); // y5

            // The sums of the five x deltas and the five y deltas give the offset of the fifth
            // point from the start.
            Double rowsInitialized = logPackage + nblock + logInitialized + itemValue + maxValue;
            Double columnsInitialized = valuesInitialized + rebuildIcon + lastValue + fromStart + minValue;

            Double d6 = windowCache.TestTeltanex(); // d6

            Double dx6 = 0;
            Double dy6 = 0;

            // The last operand d6 goes to the axis with the larger total movement, and the other
            // axis gets the negated sum, so the curve ends level with the start on that axis. For
            // example, an x sum of 100 and a y sum of 10 give dx6 = d6 and dy6 = −10. On a tie,
            // the else branch uses d6 as dy6.
            if (Math.Abs(rowsInitialized) > Math.Abs(columnsInitialized))
            {
                dx6 = d6;
                dy6 = -columnsInitialized;
            }
            else
            {
                dx6 = -rowsInitialized;
                dy6 = d6;
            }

            // Both curves are appended only after dx6 and dy6 are resolved.
            rootReason.DeleteSolution(logPackage, valuesInitialized, nblock, rebuildIcon, logInitialized, lastValue);
            rootReason.DeleteSolution(itemValue, fromStart, maxValue, minValue, dx6, dy6);

            windowCache.JoinNode();
        }

        #endregion

        #region Команда hflex1

        /// <summary>
        /// Метод выполнения команды hflex1
        /// </summary>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="rootReason">Строящийся контур глифа</param>
        private void BuildDisk(DeploymentSet windowCache, ExtensibleGraphicPath rootReason)
        {
            // Nine operands are read. dy3, dy4 and dy6 are not encoded, so they are filled with 0
            // or derived.
            Double logPackage = windowCache.TestTeltanex(); // выбираем dx1, dy1, dx2, dy2, dx3
            Double valuesInitialized = windowCache.TestTeltanex();
            Double nblock = windowCache.TestTeltanex();
            Double rebuildIcon = windowCache.TestTeltanex();
            Double logInitialized = windowCache.TestTeltanex();

            Double itemValue = windowCache.TestTeltanex(); // выбираем dx4, dx5, dy5, dx6
            Double fromStart = windowCache.TestTeltanex();
            Double maxValue = windowCache.TestTeltanex();
            Double minValue = windowCache.TestTeltanex();

            rootReason.DeleteSolution(logPackage, valuesInitialized, nblock, rebuildIcon, logInitialized, 0);
            // The second curve's final dy is −(dy1 + dy2 + dy5), cancelling every vertical step so
            // the flex ends at the starting height. For example, dy1 = 5, dy2 = 3 and dy5 = −2
            // give a final dy of −6.
            rootReason.DeleteSolution(itemValue, 0, fromStart, maxValue, minValue, -(valuesInitialized + rebuildIcon + maxValue));

            windowCache.JoinNode();
        }

        #endregion

        #region Команда endchar

        /// <summary>
        /// Метод выполнения команды endchar
        /// </summary>
        /// <param name="lineLength">Параметр, передаваемый при выборе подпрограмм</param>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Строящийся контур глифа</param>
        private void DeleteSolution(Int32 lineLength, DeploymentSet windowCache, ref Int32 lastLog, ExtensibleGraphicPath logInitialized)
        {
            // Following the order of TestDrive's out parameters, rootReason receives the accent
            // bytes and itemValue the base bytes. itemWidth and rowHeight receive the horizontal
            // and vertical accent offsets.
            Byte[] rootReason, itemValue;
            Double itemWidth, rowHeight;
            TestDrive(windowCache, out rootReason, out itemValue, out itemWidth, out rowHeight); // байты составляющих глифов и смещение акцента

            // Both glyphs must resolve. Otherwise this handler adds nothing, and the loop in
            // BatchBuildGroup carries on with any remaining bytes.
            if (rootReason != null && itemValue != null) // есть составной глиф
            {
                // The base glyph is interpreted on the same stack and path through a recursive
                // call, which counts toward nestingDepth.
                BatchBuildGroup(itemValue, lineLength, windowCache, ref lastLog, logInitialized); // строим базовый глиф

                // The accent offset is handed to the path's TogglePlugin after the base glyph is
                // built and before the accent is interpreted.
                logInitialized.TogglePlugin(itemWidth, rowHeight);
                // The stem count is reset, so mask lengths inside the accent reflect only the
                // accent's own stems.
                lastLog = 0;

                BatchBuildGroup(rootReason, lineLength, windowCache, ref lastLog, logInitialized); // строим глиф акцента
            }
        }

        /// <summary>
        /// Метод, выбирающий описания глифов, составляющих составной глиф
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        /// <param name="windowCache">Байты глифа акцента</param>
        /// <param name="lastLog">Байты базового глифа</param>
        /// <param name="logInitialized">Смещение акцента по горизонтали</param>
        /// <param name="rootReason">Смещение акцента по вертикали</param>
        private void TestDrive(DeploymentSet lineLength, out Byte[] windowCache, out Byte[] lastLog, out Double logInitialized, out Double rootReason)
        {
            Int32 itemValue = 0;
            Int32 itemWidth = 0;

            // The outputs start as null and 0, which is what the caller receives when fewer than
            // four operands are present.
            windowCache = lastLog = null;
            logInitialized = rootReason = 0;

            if (lineLength.BatchBuildGroup >= 4)
            {
                // Extra leading operands beyond four, such as a width, are read from the bottom
                // and discarded until exactly four remain.
                while (lineLength.BatchBuildGroup >= 5)
                {
                    Double valuesInitialized = lineLength.TestTeltanex(); // этот аргумент нужно проигнорировать
                }

                logInitialized = lineLength.TestTeltanex(); // смещение акцента
                rootReason = lineLength.TestTeltanex(); // смещение акцента

                // выбираем коды составляющих глифов

                itemWidth = (Int32)lineLength.TestTeltanex();
                // Reading continues in push order: itemWidth ends up holding the base glyph's code
                // and itemValue the accent's code.
                itemValue = (Int32)lineLength.TestTeltanex();

                // переводим коды в индексы глифов

                itemValue = this.windowCache.SaveMenuItem(itemValue);
                // SaveMenuItem turns each code into a glyph index, and IncreaseBookmark then
                // fetches that glyph's bytes. The caller tests both results for null.
                windowCache = this.windowCache.IncreaseBookmark(itemValue);

                itemWidth = this.windowCache.SaveMenuItem(itemWidth);
                lastLog = this.windowCache.IncreaseBookmark(itemWidth);
            }
        }

        #endregion

        #region Команда callsubr

        /// <summary>
        /// Метод выполнения команды callsubr
        /// </summary>
        /// <param name="lineLength">Параметр, передаваемый при выборе подпрограмм</param>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Строящийся контур глифа</param>
        private void ExtractNode(Int32 lineLength, DeploymentSet windowCache, ref Int32 lastLog, ExtensibleGraphicPath logInitialized)
        {
            // The subroutine number is removed from the top with ExitTreeNode and truncated toward
            // zero by the cast. It is then passed to SplitAction together with the selector.
            Int32 rootReason = (Int32)windowCache.ExitTreeNode();

            Byte[] itemValue = this.windowCache.SplitAction(lineLength, rootReason, true);
            // A null result skips the call. Otherwise the subroutine runs on the same stack, path
            // and stem counter, one nesting level deeper.
            if (itemValue != null)
            {
                BatchBuildGroup(itemValue, lineLength, windowCache, ref lastLog, logInitialized);
            }
        }

        #endregion

        #region Команда callgsubr

        /// <summary>
        /// Метод выполнения команды callgsubr
        /// </summary>
        /// <param name="lineLength">Параметр, передаваемый при выборе подпрограмм</param>
        /// <param name="windowCache">Стек операндов</param>
        /// <param name="lastLog">Счётчик объявленных стемов</param>
        /// <param name="logInitialized">Строящийся контур глифа</param>
        private void ListDatabase(Int32 lineLength, DeploymentSet windowCache, ref Int32 lastLog, ExtensibleGraphicPath logInitialized)
        {
            // Works like callsubr, except that the bytes come from DisposeMemory, which receives
            // only the number and not the selector. The selector is still passed on to the
            // recursive call.
            Int32 rootReason = (Int32)windowCache.ExitTreeNode();

            Byte[] itemValue = this.windowCache.DisposeMemory(rootReason, true);
            if (itemValue != null)
            {
                BatchBuildGroup(itemValue, lineLength, windowCache, ref lastLog, logInitialized);
            }
        }

        #endregion

        #region Оператор and

        /// <summary>
        /// Метод выполнения оператора and
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void RemoveAssembly(DeploymentSet lineLength)
        {
            // Both operands are removed, and 1 is pushed only when both are non-zero; otherwise 0
            // is pushed.
            Double windowCache = lineLength.ExitTreeNode();
            if (lineLength.ExitTreeNode() != 0 && windowCache != 0)
            {
                lineLength.RebuildIcon(1);
            }
            else
            {
                lineLength.RebuildIcon(0);
            }
        }

        #endregion

        #region Оператор or

        /// <summary>
        /// Метод выполнения оператора or
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void ReduceDevice(DeploymentSet lineLength)
        {
            // Both operands are removed, and 1 is pushed when either is non-zero; only two zeros
            // give 0.
            Double windowCache = lineLength.ExitTreeNode();
            if (lineLength.ExitTreeNode() != 0 || windowCache != 0)
            {
                lineLength.RebuildIcon(1);
            }
            else
            {
                lineLength.RebuildIcon(0);
            }
        }

        #endregion

        #region Оператор not

        /// <summary>
        /// Метод выполнения оператора not
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void BuildProcess(DeploymentSet lineLength)
        {
            // One operand is removed: 0 becomes 1, and any other value, for example 0.5, becomes
            // 0.
            if (lineLength.ExitTreeNode() == 0)
            {
                lineLength.RebuildIcon(1);
            }
            else
            {
                lineLength.RebuildIcon(0);
            }
        }

        #endregion

        #region Оператор eq

        /// <summary>
        /// Метод выполнения оператора eq
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void Build(DeploymentSet lineLength)
        {
            // Two operands are compared for exact floating-point equality. For example, 3 and 3
            // push 1, while 3 and 3.0001 push 0.
            Double windowCache = lineLength.ExitTreeNode();
            if (lineLength.ExitTreeNode() == windowCache)
            {
                lineLength.RebuildIcon(1);
            }
            else
            {
                lineLength.RebuildIcon(0);
            }
        }

        #endregion

        #region Оператор ifelse

        /// <summary>
        /// Метод выполнения оператора ifelse
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void ConnectTemplate(DeploymentSet lineLength)
        {
            // Values are removed top first. With pushes s1 s2 v1 v2, the variables end up as
            // firstResult = s1, secondResult = s2, firstValue = v1 and secondValue = v2.
            Double secondValue = lineLength.ExitTreeNode();
            Double firstValue = lineLength.ExitTreeNode();
            Double secondResult = lineLength.ExitTreeNode();
            Double firstResult = lineLength.ExitTreeNode();
            // Pushes s1 when v1 ≤ v2, otherwise s2. For example, s1 = 10, s2 = 20, v1 = 3, v2 = 5
            // give 10.
            if (firstValue <= secondValue)
            {
                lineLength.RebuildIcon(firstResult);
            }
            else
            {
                lineLength.RebuildIcon(secondResult);
            }
        }

        #endregion

        #region Оператор put

        /// <summary>
        /// Метод выполнения оператора put
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void InsertAssistant(DeploymentSet lineLength)
        {
            // The index is on top with the value beneath it, and the cast truncates the index
            // toward zero. Storage is the 64-slot field lastLog, not a parameter.
            Int32 index = (Int32)lineLength.ExitTreeNode();
            Double value = lineLength.ExitTreeNode();
            // An out-of-range index still consumes both operands but stores nothing.
            if (index >= 0 && index < lastLog.Length)
            {
                lastLog[index] = value;
            }
        }

        #endregion

        #region Оператор get

        /// <summary>
        /// Метод выполнения оператора get
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void SaveAspect(DeploymentSet lineLength)
        {
            Int32 index = (Int32)lineLength.ExitTreeNode();
            // An out-of-range index pushes nothing, so the stack ends one shorter than it does on
            // success.
            if (index >= 0 && index < lastLog.Length)
            {
                lineLength.RebuildIcon(lastLog[index]);
            }
        }

        #endregion

        #region Оператор abs

        /// <summary>
        /// Метод выполнения оператора abs
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void FindAddin(DeploymentSet lineLength)
        {
            Double windowCache = lineLength.ExitTreeNode();
            lineLength.RebuildIcon(Math.Abs(windowCache));
        }

        #endregion

        #region Оператор add

        /// <summary>
        /// Метод выполнения оператора add
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void DisableView(DeploymentSet lineLength)
        {
            // The top operand is added to the one below it, leaving one value in place of two.
            Double windowCache = lineLength.ExitTreeNode();
            Double lastLog = lineLength.ExitTreeNode();
            lineLength.RebuildIcon(lastLog + windowCache);
        }

        #endregion

        #region Оператор sub

        /// <summary>
        /// Метод выполнения оператора sub
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void FreePane(DeploymentSet lineLength)
        {
            // The top value is subtracted from the one below. For example, pushing 10 then 3
            // leaves 7.
            Double windowCache = lineLength.ExitTreeNode();
            Double lastLog = lineLength.ExitTreeNode();
            lineLength.RebuildIcon(lastLog - windowCache);
        }

        #endregion

        #region Оператор div

        /// <summary>
        /// Метод выполнения оператора div
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void HideBitmap(DeploymentSet lineLength)
        {
            Double windowCache = lineLength.ExitTreeNode();
            Double lastLog = lineLength.ExitTreeNode();
            // Division by zero pushes 0 instead of an infinity. Otherwise the lower value is
            // divided by the top one; for example, 10 then 4 gives 2.5.
            if (windowCache == 0)
            {
                lineLength.RebuildIcon(0);
            }
            else
            {
                lineLength.RebuildIcon(lastLog / windowCache);
            }
        }

        #endregion

        #region Оператор neg

        /// <summary>
        /// Метод выполнения оператора neg
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void ToggleTreeNode(DeploymentSet lineLength)
        {
            Double windowCache = lineLength.ExitTreeNode();
            lineLength.RebuildIcon(-windowCache);
        }

        #endregion

        #region Оператор random

        /// <summary>
        /// Метод выполнения оператора random
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void ExtractTeltanex(DeploymentSet lineLength)
        {
            // A new Random instance is created on every call.
            Random windowCache = new Random(); // позволяет получить псевдослучайное число в диапазоне (0;1]
            // The value is narrowed to Single precision before it is used.
            Double lastLog = (Single)windowCache.NextDouble();
            // NextDouble can return 0, which is replaced by 1, so 0 is never pushed.
            if (lastLog == 0)
                lastLog = 1;

            lineLength.RebuildIcon(lastLog);
        }

        #endregion

        #region Оператор mul

        /// <summary>
        /// Метод выполнения оператора mul
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void EnableDirectory(DeploymentSet lineLength)
        {
            Double windowCache = lineLength.ExitTreeNode();
            Double lastLog = lineLength.ExitTreeNode();
            // The two top operands are replaced by their product. For example, 3 then 4 leaves 12.
            lineLength.RebuildIcon(lastLog * windowCache);
        }

        /// <summary>
        /// Метод выполнения оператора sqrt
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void BatchBuildCommand(DeploymentSet lineLength)
        {
            Double windowCache = lineLength.ExitTreeNode();
            // Negative input is clamped to 0, so the square root never yields NaN. The result is
            // rounded to Single precision; for example, 2 gives about 1.4142135.
            if (windowCache < 0)
                windowCache = 0;
            lineLength.RebuildIcon((Single)Math.Sqrt(windowCache));
        }

        #endregion

        #region Оператор drop

        /// <summary>
        /// Метод выполнения оператора drop
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void ExtractAssembly(DeploymentSet lineLength)
        {
            // Removes the top operand and discards it.
            Double windowCache = lineLength.ExitTreeNode();
        }

        #endregion

        #region Оператор exch

        /// <summary>
        /// Метод выполнения оператора exch
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void InsertTextFile(DeploymentSet lineLength)
        {
            // Removes the top value a and then b below it, and pushes a then b, so the two swap
            // places: 1 2 becomes 2 1.
            Double windowCache = lineLength.ExitTreeNode();
            Double lastLog = lineLength.ExitTreeNode();
            lineLength.RebuildIcon(windowCache);
            lineLength.RebuildIcon(lastLog);
        }

        #endregion

        #region Оператор index

        /// <summary>
        /// Метод выполнения оператора index
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void SelectCommand(DeploymentSet lineLength)
        {
            // The index counts down from the top, with 0 meaning the top itself. Negative or
            // too-large values fall back to 0, which copies the top value.
            Int32 windowCache = (Int32)lineLength.ExitTreeNode();
            if (windowCache < 0 || windowCache >= lineLength.BatchBuildGroup)
            {
                windowCache = 0;
            }

            // The element is read through the stack's indexer at position count − n − 1. For
            // example, with five operands left and n = 1, this is position 3, the element just
            // below the top.
            lineLength.RebuildIcon(lineLength[lineLength.BatchBuildGroup - windowCache - 1]);
        }

        #endregion

        #region Оператор roll

        /// <summary>
        /// Метод выполнения оператора roll
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void SearchFunction(DeploymentSet lineLength)
        {
            // The shift amount is on top and the element count beneath it, and both are truncated
            // to integers. The stack's TestDisk is called only for a positive count; otherwise
            // both values are simply discarded.
            Int32 windowCache = (Int32)lineLength.ExitTreeNode();
            Int32 lastLog = (Int32)lineLength.ExitTreeNode();
            if (lastLog > 0)
            {
                lineLength.TestDisk(lastLog, windowCache);
            }
        }

        #endregion

        #region Оператор dup

        /// <summary>
        /// Метод выполнения оператора dup
        /// </summary>
        /// <param name="lineLength">Стек операндов</param>
        private void UpdateTeltanex(DeploymentSet lineLength)
        {
            // Pushes whatever the stack's UpdateBuilder returns, without removing anything first.
            lineLength.RebuildIcon(lineLength.UpdateBuilder());
        }

        #endregion
    }
}
