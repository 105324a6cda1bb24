/*
 * Interprets compact byte programs that build a glyph outline. CleanSymbol resolves a glyph index
 * through the DiskScope given to the constructor and fetches that glyph's bytes. It runs them
 * through CheckNode with a new QueueEventArgs operand stack and the caller's
 * ExtensibleGraphicPath. CheckNode decodes numbers onto the stack and sends each operator byte to
 * a handler, which reads operands, makes drawing calls on the path and, for most path handlers,
 * clears the stack. Subroutine and composite handlers re-enter CheckNode with other byte arrays,
 * bounded by the shared subrDepth and composingAccent fields. Afterwards a matrix is passed to the
 * path, and the path's PrintIcon result goes into the returned GlyphDefinition.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// One instance keeps its nesting counters and its 64-slot value store across calls, so glyphs
    /// interpreted by the same instance share that store.
    /// </summary>
    internal class StreamDictionary
    {
        /// <summary>
        /// Limits how deeply PrintIcon and DisconnectConnection may nest CheckNode calls. Both
        /// share one counter, so the limit covers any mix of the two.
        /// </summary>
        private const int MaxSubrDepth = 10;
        private byte[] nameMap;
        /// <summary>
        /// Source of glyph bytes, subroutine bytes, index remapping and the base matrix.
        /// </summary>
        private DiskScope currentHandler;
        /// <summary>
        /// Current nesting depth of subroutine calls. It is raised before each nested CheckNode and
        /// lowered in a finally block, so it returns to its old value even when interpretation
        /// throws.
        /// </summary>
        private int subrDepth;
        /// <summary>
        /// True while ShowBitmap is interpreting two component programs. A ShowBitmap reached from
        /// inside those programs does nothing, so composition never nests.
        /// </summary>
        private bool composingAccent;
        /// <summary>
        /// Slots written by SaveDockingPane and read by AttachEmulator. Indexes outside 0..63 are
        /// ignored by both.
        /// </summary>
        double[] containerInstance;        
        internal StreamDictionary(DiskScope nameMap)
        {
            currentHandler = nameMap;
            this.nameMap = new byte[32];
            containerInstance = new double[64];
        }
        /// <summary>
        /// Returns an empty GlyphDefinition whenever the index is rejected, no bytes exist, or
        /// interpretation throws. Otherwise the result holds the single item produced by the path's
        /// PrintIcon.
        /// </summary>
        internal GlyphDefinition CleanSymbol(int nameMap, ExtensibleGraphicPath currentHandler)
        {
            GlyphDefinition containerInstance = new GlyphDefinition();
            
            // With the remap table present, a nonzero index goes through SearchSolution.CheckNode,
            // and a mapped result of 0 means no glyph. Index 0 is passed through unmapped. Without
            // the table, the index is only range-checked against AddPackage.
            if (this.currentHandler.EditStore.wrapper != 0xFFFF && this.currentHandler.SearchSolution.containerInstance != null)
            {
                if (nameMap != 0)
                {
                    nameMap = this.currentHandler.SearchSolution.CheckNode((ushort)nameMap);
                    if (nameMap == 0)
                    {
                        return containerInstance;
                    }
                }
            }
            else
            {
                if (nameMap >= this.currentHandler.AddPackage)
                {
                    return containerInstance;
                }
            }
            
            // A null byte array ends the call, and the path is neither reset nor given a matrix.
            byte[] pathMap = this.currentHandler.GeneratePlugin(nameMap);
            if (pathMap != null)
            {
                // This value is passed unchanged to every nested CheckNode and on to GeneratePane
                // when local subroutines are resolved.
                var handlerList = this.currentHandler.IncreaseStore(nameMap);
              
                // Counts operand pairs taken by the pair-reading handlers across the whole glyph,
                // including nested subroutines, because it is passed by ref. ReplaceAspect and
                // LoadRegistry turn it into a byte count to skip.
                int timerList = 0;

                QueueEventArgs handlerInstance = new QueueEventArgs();

                // Clears the caller's path first, so the result holds only this glyph's drawing
                // calls.
                currentHandler.Unregister();

                try
                {
                    CheckNode(pathMap, handlerList, handlerInstance, ref timerList, currentHandler);
                    // The base matrix comes from EditStore. If the first OrderView entry has a
                    // matrix, it is composed onto a new PdfMatrix built from the base when
                    // wrapperEnabled is set; otherwise it replaces the base outright.
                    var timerInstance = this.currentHandler.EditStore.nextData;

                    if (this.currentHandler.OrderView != null)
                    {
                        if (this.currentHandler.OrderView.Count > 0)
                        {
                            var parentManager = this.currentHandler.OrderView[0];
                            if (parentManager != null && parentManager.nextData != null)
                            {
                                if (this.currentHandler.EditStore.wrapperEnabled)
                                {
                                    timerInstance = new MivaFen.Graphics.PdfMatrix(timerInstance);
                                    timerInstance.Multiply(parentManager.nextData);
                                }
                                else
                                {
                                    timerInstance = parentManager.nextData;
                                }
                            }
                        }
                    }

                    // The path receives its own PdfMatrix built from the chosen one.
                    var currentOutput = new MivaFen.Graphics.PdfMatrix(timerInstance);

                    currentHandler.LoadRegistry(currentOutput);

                    // The Add is the last step of the try block. An exception earlier in it is
                    // swallowed by the empty catch, so the glyph comes back with nothing added.
                    containerInstance.DisconnectActivity.Add(currentHandler.PrintIcon());
                }
                catch
                { 
                
                }
            }

            return containerInstance;
        }
        /// <summary>
        /// Walks the bytes once, left to right. Number bytes push a value onto the stack; every
        /// other byte selects a handler. The local flag starts true for each call, nested calls
        /// included. Handlers that may find one extra leading operand clear it once they have taken
        /// that operand. When a multi-byte number or escape runs past the end of the array, the
        /// whole call returns at once.
        /// </summary>
        void CheckNode(byte[] nameMap, int currentHandler, QueueEventArgs containerInstance, ref int pathMap, ExtensibleGraphicPath handlerList)
        {
            bool timerList = true;
            int parentManager = 0;
            double addressList = 0.0;

            for (int i = 0; i < nameMap.Length; i++)
            {
                parentManager = nameMap[i];

                // One-byte numbers: the value is the byte minus 139. For example, 32 gives -107,
                // 139 gives 0 and 246 gives 107.
                if (parentManager >= 32 && parentManager <= 246)
                {
                    addressList = parentManager - 139;
                    containerInstance.JoinComponent(addressList);
                    continue;
                }

                // Two-byte positive numbers: (b0 - 247) * 256 + b1 + 108. For example, 247,0 gives
                // 108 and 250,255 gives 1131. The i++ skips the second byte.
                if (parentManager >= 247 && parentManager <= 250)
                {
                    if (i + 1 >= nameMap.Length)
                    {
                        return;
                    }
                    int timerInstance = nameMap[i + 1];
                    addressList = ((parentManager - 247) * 256) + timerInstance + 108;
                    containerInstance.JoinComponent(addressList);
                    i++;
                    continue;
                }

                // Two-byte negative numbers: -(b0 - 251) * 256 - b1 - 108. For example, 251,0
                // gives -108 and 254,255 gives -1131.
                if (parentManager >= 251 && parentManager <= 254)
                {
                    if (i + 1 >= nameMap.Length)
                    {
                        return;
                    }
                    int firstSyncObject = nameMap[i + 1];
                    addressList = (-(parentManager - 251) * 256) - firstSyncObject - 108;
                    containerInstance.JoinComponent(addressList);
                    i++;
                    continue;
                }

                switch (parentManager)
                {
                    // These operator bytes are skipped with no change to the stack or the path.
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
                    // Five-byte fixed-point number: a signed 16-bit whole part plus a 16-bit
                    // fraction over 65536. For example, bytes 00 01 80 00 give 1 + 32768/65536 =
                    // 1.5.
                    case 255:
                        if (i + 4 >= nameMap.Length)
                        {
                            return;
                        }
                        short nextData = (short)((nameMap[i + 1] << 8) + nameMap[i + 2]);
                        int wrapperEnabled = (nameMap[i + 3] << 8) + nameMap[i + 4];
                        addressList = nextData + (wrapperEnabled / 65536.0f);
                        containerInstance.JoinComponent(addressList);
                        i += 4;
                        break;
                    // Three-byte number read as a signed 16-bit big-endian value. For example, FF
                    // FE gives -2.
                    case 28:
                        if (i + 2 >= nameMap.Length)
                        {
                            return;
                        }
                        addressList = (short)((nameMap[i + 1] << 8) + nameMap[i + 2]);
                        containerInstance.JoinComponent(addressList);
                        i += 2;
                        break;
                    case 1:
                        JoinComponent(containerInstance, ref pathMap, ref timerList);
                        break;
                    case 3:
                        RebuildResource(containerInstance, ref pathMap, ref timerList);
                        break;
                    case 4:
                        JoinTextFile(containerInstance, handlerList, ref timerList);
                        break;
                    case 5:
                        SplitContext(containerInstance, handlerList);
                        break;
                    case 6:
                        Unregister(containerInstance, handlerList);
                        break;
                    case 7:
                        ExitTextFile(containerInstance, handlerList);
                        break;
                    case 8:
                        PrintDrive(containerInstance, handlerList);
                        break;
                    case 10:
                        PrintIcon(currentHandler, containerInstance, ref pathMap, handlerList);
                        break;
                    // Escape byte: the next byte picks the handler. An unknown second byte does
                    // nothing, but the i++ below still skips it.
                    case 12:
                        if (i + 1 >= nameMap.Length)
                        {
                            return;
                        }
                        switch (nameMap[i + 1])
                        {
                            case 3:
                                JoinGroup(containerInstance);
                                break;
                            case 4:
                                SplitToolbox(containerInstance);
                                break;
                            case 5:
                                JoinDevice(containerInstance);
                                break;
                            case 9:
                                FreeDisk(containerInstance);
                                break;
                            case 10:
                                DisconnectAssembly(containerInstance);
                                break;
                            case 11:
                                ReplaceMethod(containerInstance);
                                break;
                            case 12:
                                Delete(containerInstance);
                                break;
                            case 14:
                                FindCommand(containerInstance);
                                break;
                            case 15:
                                TestEmulator(containerInstance);
                                break;
                            case 18:
                                EditDevice(containerInstance);
                                break;
                            case 20:
                                SaveDockingPane(containerInstance);
                                break;
                            case 21:
                                AttachEmulator(containerInstance);
                                break;
                            case 22:
                                UncheckStore(containerInstance);
                                break;
                            case 23:
                                CheckAssistant(containerInstance);
                                break;
                            case 24:
                                BatchBuildDockingPane(containerInstance);
                                break;
                            case 26:
                                FreePlugin(containerInstance);
                                break;
                            case 27:
                                ResolveDirectory(containerInstance);
                                break;
                            case 28:
                                CheckRegistry(containerInstance);
                                break;
                            case 29:
                                SaveNetwork(containerInstance);
                                break;
                            case 30:
                                SelectImage(containerInstance);
                                break;
                            case 34:
                                CleanSolution(containerInstance, handlerList);
                                break;
                            case 35:
                                UpdateToolbox(containerInstance, handlerList);
                                break;
                            case 36:
                                TestRegistry(containerInstance, handlerList);
                                break;
                            case 37:
                                ReplaceAddin(containerInstance, handlerList);
                                break;
                        }
                        i++;
                        break;
                    case 14:
                        ShowBitmap(currentHandler, containerInstance, ref pathMap, handlerList);
                        break;
                    case 18:
                        JoinComponent(containerInstance, ref pathMap, ref timerList);
                        break;
                    // These handlers return how many following bytes to skip. The bytes are
                    // stepped over here, not interpreted.
                    case 19:
                        i += ReplaceAspect(containerInstance, ref pathMap, ref timerList);
                        break;
                    case 20:
                        i += LoadRegistry(containerInstance, ref pathMap, ref timerList);
                        break;
                    case 21:
                        EditContext(containerInstance, handlerList, ref timerList);
                        break;
                    case 22:
                        DisableToolbox(containerInstance, handlerList, ref timerList);
                        break;
                    case 23:
                        RebuildResource(containerInstance, ref pathMap, ref timerList);
                        break;
                    case 24:
                        CopyStream(containerInstance, handlerList);
                        break;
                    case 25:
                        DisconnectGroup(containerInstance, handlerList);
                        break;
                    case 26:
                        BatchBuildComponent(containerInstance, handlerList);
                        break;
                    case 27:
                        HideControl(containerInstance, handlerList);
                        break;
                    case 29:
                        DisconnectConnection(currentHandler, containerInstance, ref pathMap, handlerList);
                        break;
                    case 30:
                        EditSelection(containerInstance, handlerList);
                        break;
                    case 31:
                        ShowStub(containerInstance, handlerList);
                        break;
                }
            }
        }
        /// <summary>
        /// If the flag is still set and an odd number of operands is waiting, the first operand is
        /// read off and the flag cleared. Each remaining pair then raises the shared counter by
        /// one. For example, 5 operands with the flag set leave 4, and the counter grows by 2.
        /// </summary>
        void JoinComponent(QueueEventArgs nameMap, ref int currentHandler, ref bool containerInstance)
        {
            if (containerInstance && nameMap.CheckNode % 2 == 1)
            {
                var pathMap = nameMap.LoadRegistry();
                containerInstance = false;
            }

            while (nameMap.CheckNode > 0)
            {
                currentHandler++;
                nameMap.ReplaceAspect();

                var handlerList = nameMap.ReplaceAspect();
            }
        }
        /// <summary>
        /// Same pair counting as JoinComponent. CheckNode reaches this for two operator bytes, and
        /// ReplaceAspect and LoadRegistry use it to flush operands waiting before their own work.
        /// </summary>
        void RebuildResource(QueueEventArgs nameMap, ref int currentHandler, ref bool containerInstance)
        {
            if (containerInstance && nameMap.CheckNode % 2 == 1)
            {
                var pathMap = nameMap.LoadRegistry();
                containerInstance = false;
            }

            while (nameMap.CheckNode > 0)
            {
                currentHandler++;
                var handlerList = nameMap.ReplaceAspect();
                var timerList = nameMap.ReplaceAspect();
            }
        }
        /// <summary>
        /// After counting any pending pairs, the skip length is ceil(counter / 8): a counter of 8
        /// gives 1, 9 gives 2 and 0 gives 0. The counter is cumulative for the glyph, so earlier
        /// pair operators also lengthen the skip. The stack is cleared before returning.
        /// </summary>
        int ReplaceAspect(QueueEventArgs nameMap, ref int currentHandler, ref bool containerInstance)
        {
            int retCount = 0;

            if (nameMap.CheckNode > 0)
            {
                RebuildResource(nameMap, ref currentHandler, ref containerInstance);
            }

            if (currentHandler > 0)
            {
                retCount = (currentHandler - 1) / 8 + 1;
            }

            nameMap.EditContext();

            return retCount;
        }
        /// <summary>
        /// Identical to ReplaceAspect; each of the two operator bytes maps to one of them.
        /// </summary>
        int LoadRegistry(QueueEventArgs nameMap, ref int currentHandler, ref bool containerInstance)
        {
            int retCount = 0;

            if (nameMap.CheckNode > 0)
            {
                RebuildResource(nameMap, ref currentHandler, ref containerInstance);
            }

            if (currentHandler > 0)
            {
                retCount = (currentHandler - 1) / 8 + 1;
            }

            nameMap.EditContext();

            return retCount;
        }
        /// <summary>
        /// Skips a leading operand when the flag is set and the count is odd. The next two values
        /// go to EditSelection as an x, y pair.
        /// </summary>
        void EditContext(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler, ref bool containerInstance)
        {
            if (containerInstance)
            {
                if (nameMap.CheckNode % 2 == 1)
                {

                    nameMap.LoadRegistry();

                    containerInstance = false;
                }
            }

            var pathMap = nameMap.LoadRegistry();
            var handlerList = nameMap.LoadRegistry();

            currentHandler.EditSelection(pathMap, handlerList);

            nameMap.EditContext();
        }
        /// <summary>
        /// The leading-operand test here uses an even count, because the operator itself takes one
        /// value. That single value goes to EditSelection as x, with 0 for y.
        /// </summary>
        void DisableToolbox(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler, ref bool containerInstance)
        {
            if (containerInstance)
            {
                if (nameMap.CheckNode % 2 == 0)
                {

                    var pathMap = nameMap.LoadRegistry();

                    containerInstance = false;
                }
            }

            var handlerList = nameMap.LoadRegistry();
            currentHandler.EditSelection(handlerList, 0);

            nameMap.EditContext();
        }
        /// <summary>
        /// Mirror of DisableToolbox: after an optional even-count leading operand, one value goes
        /// to EditSelection as y, with 0 for x.
        /// </summary>
        void JoinTextFile(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler, ref bool containerInstance)
        {
            if (containerInstance)
            {
                if (nameMap.CheckNode % 2 == 0)
                {
                    nameMap.LoadRegistry();
                    containerInstance = false;
                }
            }

            var pathMap = nameMap.LoadRegistry();

            currentHandler.EditSelection(0, pathMap);
            nameMap.EditContext();
        }
        /// <summary>
        /// Each pair is passed to UpdateToolbox. One odd value left at the end is not used, and
        /// EditContext then clears it.
        /// </summary>
        void SplitContext(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap;
            double handlerList;

            while (nameMap.CheckNode >= 2)
            {
                pathMap = nameMap.LoadRegistry();
                handlerList = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(pathMap, handlerList);
            }

            nameMap.EditContext();
        }
        /// <summary>
        /// Alternates axes: each value goes to UpdateToolbox on one axis with 0 on the other. With
        /// an odd count the first value is x. For example, a b c gives (a,0), (0,b), (c,0). With an
        /// even count, pairs are sent as (a,0), (0,b).
        /// </summary>
        void Unregister(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap;
            double handlerList;

            if (nameMap.CheckNode % 2 == 1)
            {
                pathMap = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(pathMap, 0);

                while (nameMap.CheckNode > 0)
                {
                    handlerList = nameMap.LoadRegistry();
                    currentHandler.UpdateToolbox(0, handlerList);

                    pathMap = nameMap.LoadRegistry();
                    currentHandler.UpdateToolbox(pathMap, 0);
                }

                return;
            }

            while (nameMap.CheckNode > 0)
            {
                pathMap = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(pathMap, 0);
                handlerList = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(0, handlerList);
            }
        }
        /// <summary>
        /// Mirror of Unregister that starts on the y axis. For example, odd a b c gives (0,a),
        /// (b,0), (0,c).
        /// </summary>
        void ExitTextFile(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap;
            double handlerList;

            if (nameMap.CheckNode % 2 == 1)
            {
                pathMap = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(0, pathMap);

                while (nameMap.CheckNode > 0)
                {
                    handlerList = nameMap.LoadRegistry();
                    currentHandler.UpdateToolbox(handlerList, 0);

                    pathMap = nameMap.LoadRegistry();
                    currentHandler.UpdateToolbox(0, pathMap);
                }

                return;
            }

            while (nameMap.CheckNode > 0)
            {
                pathMap = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(0, pathMap);
                handlerList = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(handlerList, 0);
            }
        }
        /// <summary>
        /// Six values per ShowBitmap call. A tail of fewer than six is not used and is cleared.
        /// </summary>
        void PrintDrive(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            while (nameMap.CheckNode >= 6)
            {
                var pathMap = nameMap.LoadRegistry();
                var handlerList = nameMap.LoadRegistry();
                var timerList = nameMap.LoadRegistry();

                var parentManager = nameMap.LoadRegistry();
                var addressList = nameMap.LoadRegistry();
                var wrapperEnabled = nameMap.LoadRegistry();

                currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, addressList, wrapperEnabled);
            }
            nameMap.EditContext();
        }
        /// <summary>
        /// Six-value ShowBitmap calls repeat while at least eight values remain, so the last two
        /// always go to one UpdateToolbox call. For example, 14 values give two ShowBitmap calls
        /// and then one UpdateToolbox.
        /// </summary>
        void CopyStream(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap, handlerList;

            while (nameMap.CheckNode >= 8)
            {
                var timerList = nameMap.LoadRegistry();
                var parentManager = nameMap.LoadRegistry();
                var addressList = nameMap.LoadRegistry();

                var wrapperEnabled = nameMap.LoadRegistry();
                var activeFilter = nameMap.LoadRegistry();
                var lockCollection = nameMap.LoadRegistry();

                currentHandler.ShowBitmap(timerList, parentManager, addressList, wrapperEnabled, activeFilter, lockCollection);
            }

            pathMap = nameMap.LoadRegistry();
            handlerList = nameMap.LoadRegistry();
            currentHandler.UpdateToolbox(pathMap, handlerList);
            nameMap.EditContext();
        }
        /// <summary>
        /// Pairs go to UpdateToolbox while at least eight remain, and the final six go to one
        /// ShowBitmap. With exactly 6 values the loop is skipped and only the ShowBitmap call is
        /// made.
        /// </summary>
        void DisconnectGroup(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap, handlerList, timerList, parentManager, addressList, wrapperEnabled;

            while (nameMap.CheckNode >= 8)
            {
                pathMap = nameMap.LoadRegistry();
                handlerList = nameMap.LoadRegistry();
                currentHandler.UpdateToolbox(pathMap, handlerList);
            }

            pathMap = nameMap.LoadRegistry();
            handlerList = nameMap.LoadRegistry();
            timerList = nameMap.LoadRegistry();
            parentManager = nameMap.LoadRegistry();
            addressList = nameMap.LoadRegistry();
            wrapperEnabled = nameMap.LoadRegistry();
            currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, addressList, wrapperEnabled);
            nameMap.EditContext();
        }
        /// <summary>
        /// With an odd count, the first value becomes the first ShowBitmap argument of the first
        /// group only. Each group of four then becomes ShowBitmap(lead, a, b, c, 0, d). For
        /// example, 5 values give ShowBitmap(v1, v2, v3, v4, 0, v5).
        /// </summary>
        void BatchBuildComponent(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap = 0.0;

            if (nameMap.CheckNode % 2 == 1)
            {
                pathMap = nameMap.LoadRegistry();
            }

            while (nameMap.CheckNode >= 4)
            {
                double handlerList = nameMap.LoadRegistry();
                double timerList = nameMap.LoadRegistry();
                double parentManager = nameMap.LoadRegistry();
                double addressList = nameMap.LoadRegistry();

                currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, 0, addressList);

                pathMap = 0.0;
            }

            nameMap.EditContext();
        }
        /// <summary>
        /// Same grouping as BatchBuildComponent. The leading value goes into the second argument
        /// instead, and each group becomes ShowBitmap(a, lead, b, c, d, 0).
        /// </summary>
        void HideControl(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap = 0.0;

            if (nameMap.CheckNode % 2 == 1)
            {
                pathMap = nameMap.LoadRegistry();
            }

            while (nameMap.CheckNode >= 4)
            {
                var handlerList = nameMap.LoadRegistry();
                var timerList = nameMap.LoadRegistry();
                var parentManager = nameMap.LoadRegistry();
                var addressList = nameMap.LoadRegistry();

                currentHandler.ShowBitmap(handlerList, pathMap, timerList, parentManager, addressList, 0);

                pathMap = 0.0;
            }

            nameMap.EditContext();
        }
        /// <summary>
        /// The two branches never both run, because a count fitting the first leaves 4 or 5 modulo
        /// 8 and the second needs 0 or 1. Counts 4, 5, 12, 13 and so on start with a curve whose
        /// first argument is 0 and then alternate. Counts 8, 9, 16 and so on alternate from the
        /// other direction. Any other count draws nothing and is cleared.
        /// </summary>
        void EditSelection(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap;
            double handlerList;
            double lockCollection = 0;
            double activeFilter = 0;
            var lockList = nameMap.CheckNode;
            if ((lockList - 4) % 8 == 0 || (lockList - 4) % 8 == 1)
            {
                double wrapperEnabled = 0;
                if (lockList == 5)
                {
                    wrapperEnabled = nameMap.ReplaceAspect();
                }
                handlerList = nameMap.LoadRegistry();
                lockCollection = nameMap.LoadRegistry();
                activeFilter = nameMap.LoadRegistry();
                pathMap = nameMap.LoadRegistry();


                currentHandler.ShowBitmap(0, handlerList, lockCollection, activeFilter, pathMap, wrapperEnabled);

                while (nameMap.CheckNode >= 8)
                {
                    handlerList = nameMap.LoadRegistry();
                    pathMap = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();
                    lockCollection = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(handlerList, 0, pathMap, activeFilter, 0, lockCollection);

                    // Inside the loop, the extra value is taken only when exactly five values
                    // remain, so it can appear only on the final curve.
                    wrapperEnabled = nameMap.CheckNode == 5 ? nameMap.ReplaceAspect() : 0;

                    handlerList = nameMap.LoadRegistry();
                    lockCollection = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();
                    pathMap = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(0, handlerList, lockCollection, activeFilter, pathMap, wrapperEnabled);
                }
            }

            if (lockList % 8 == 0 || lockList % 8 == 1)
            {

                while (nameMap.CheckNode >= 8)
                {
                    handlerList = nameMap.LoadRegistry();
                    pathMap = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();
                    lockCollection = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(0, handlerList, pathMap, activeFilter, lockCollection, 0);

                    double wrapperEnabled = nameMap.CheckNode == 5 ? nameMap.ReplaceAspect() : 0;

                    pathMap = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();
                    lockCollection = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(pathMap, 0, activeFilter, lockCollection, wrapperEnabled, nameMap.LoadRegistry());
                }
            }

            nameMap.EditContext();
        }
        /// <summary>
        /// Same count rules as EditSelection, with the zero placed in the second ShowBitmap
        /// argument where EditSelection puts it in the first, and the optional extra value in the
        /// fifth argument instead of the sixth.
        /// </summary>
        void ShowStub(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            double pathMap;
            double handlerList;
            double lockCollection = 0;
            double activeFilter = 0;
            var lockList = nameMap.CheckNode;
            if ((lockList - 4) % 8 == 0 || (lockList - 4) % 8 == 1)
            {
                double wrapperEnabled = 0;
                if (lockList == 5)
                {
                    wrapperEnabled = nameMap.ReplaceAspect();
                }
                handlerList = nameMap.LoadRegistry();
                pathMap = nameMap.LoadRegistry();
                activeFilter = nameMap.LoadRegistry();
                lockCollection = nameMap.LoadRegistry();


                currentHandler.ShowBitmap(handlerList, 0, pathMap, activeFilter, wrapperEnabled, lockCollection);

                while (nameMap.CheckNode >= 8)
                {
                    lockCollection = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();
                    pathMap = nameMap.LoadRegistry();
                    handlerList = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(0, lockCollection, activeFilter, pathMap, handlerList, 0);

                    wrapperEnabled = nameMap.CheckNode == 5 ? nameMap.ReplaceAspect() : 0;

                    handlerList = nameMap.LoadRegistry();
                    pathMap = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(handlerList, 0, pathMap, activeFilter, wrapperEnabled, nameMap.LoadRegistry());
                }
            }

            if (lockList % 8 == 0 || lockList % 8 == 1)
            {

                while (nameMap.CheckNode >= 8)
                {
                    var namesCollection = nameMap.LoadRegistry();
                    lockCollection = nameMap.LoadRegistry();
                    activeFilter = nameMap.LoadRegistry();
                    pathMap = nameMap.LoadRegistry();

                    currentHandler.ShowBitmap(namesCollection, 0, lockCollection, activeFilter, 0, pathMap);

                    double wrapperEnabled = nameMap.CheckNode == 5 ? nameMap.ReplaceAspect() : 0;

                    pathMap = nameMap.LoadRegistry();
                    var outputLength = nameMap.LoadRegistry();
                    var outputEnabled = nameMap.LoadRegistry();
                    currentHandler.ShowBitmap(0, pathMap, outputLength, outputEnabled, nameMap.LoadRegistry(), wrapperEnabled);
                }
            }

            nameMap.EditContext();
        }
        /// <summary>
        /// Reads twelve values and passes them in order to two six-argument ShowBitmap calls.
        /// </summary>
        void UpdateToolbox(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            var pathMap = nameMap.LoadRegistry();
            var handlerList = nameMap.LoadRegistry();
            var timerList = nameMap.LoadRegistry();
            var parentManager = nameMap.LoadRegistry();
            var addressList = nameMap.LoadRegistry();
            var wrapperEnabled = nameMap.LoadRegistry();

            currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, addressList, wrapperEnabled);

            pathMap = nameMap.LoadRegistry();
            handlerList = nameMap.LoadRegistry();
            timerList = nameMap.LoadRegistry();
            parentManager = nameMap.LoadRegistry();
            addressList = nameMap.LoadRegistry();
            wrapperEnabled = nameMap.LoadRegistry();

            currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, addressList, wrapperEnabled);

            nameMap.EditContext();
        }
        /// <summary>
        /// Reads seven values. The second-axis arguments of the two curves are 0, v3, 0 and 0, -v3,
        /// 0, so the pair ends at the starting height. For example, v3 = 20 gives +20 on the first
        /// curve and -20 on the second.
        /// </summary>
        void CleanSolution(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            var pathMap = nameMap.LoadRegistry();
            var handlerList = nameMap.LoadRegistry();
            var timerList = nameMap.LoadRegistry();
            var parentManager = nameMap.LoadRegistry();
            var addressList = nameMap.LoadRegistry();
            var wrapperEnabled = nameMap.LoadRegistry();
            var activeFilter = nameMap.LoadRegistry();

            currentHandler.ShowBitmap(pathMap, 0, handlerList, timerList, parentManager, 0);
            currentHandler.ShowBitmap(addressList, 0, wrapperEnabled, -timerList, activeFilter, 0);

            nameMap.EditContext();
        }
        void ReplaceAddin(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            var pathMap = nameMap.LoadRegistry();
            var handlerList = nameMap.LoadRegistry();
            var timerList = nameMap.LoadRegistry();
            var parentManager = nameMap.LoadRegistry();
            var addressList = nameMap.LoadRegistry();
            var wrapperEnabled = nameMap.LoadRegistry();
            var activeFilter = nameMap.LoadRegistry();
            var lockCollection = nameMap.LoadRegistry();
            var namesCollection = nameMap.LoadRegistry();
            var outputLength = nameMap.LoadRegistry();

            // Sums the x and y arguments of the first five points. For example, x = 10 and y = 3
            // give |x| > |y|, so the last point is (v11, -3) and the height returns to its start.
            // Otherwise the last point is (-x, v11).
            var x = pathMap + timerList + addressList + activeFilter + namesCollection;
            var y = handlerList + parentManager + wrapperEnabled + lockCollection + outputLength;

            var outputEnabled = nameMap.LoadRegistry();
            double lockList = 0;
            double currentOutput = 0;
            if (Math.Abs(x) > Math.Abs(y))
            {
                lockList = outputEnabled;
                currentOutput = -y;
            }
            else
            {
                lockList = -x;
                currentOutput = outputEnabled;
            }

            currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, addressList, wrapperEnabled);
            currentHandler.ShowBitmap(activeFilter, lockCollection, namesCollection, outputLength, lockList, currentOutput);

            nameMap.EditContext();
        }
        /// <summary>
        /// Two curves from nine values; the second ends back at the starting height.
        /// </summary>
        void TestRegistry(QueueEventArgs nameMap, ExtensibleGraphicPath currentHandler)
        {
            var pathMap = nameMap.LoadRegistry();
            var handlerList = nameMap.LoadRegistry();
            var timerList = nameMap.LoadRegistry();
            var parentManager = nameMap.LoadRegistry();
            var addressList = nameMap.LoadRegistry();
            var wrapperEnabled = nameMap.LoadRegistry();
            var activeFilter = nameMap.LoadRegistry();
            var lockCollection = nameMap.LoadRegistry();
            var namesCollection = nameMap.LoadRegistry();

            currentHandler.ShowBitmap(pathMap, handlerList, timerList, parentManager, addressList, 0);
            // The last argument cancels the second-axis total v2 + v4 + v8. For example, v2 = 5,
            // v4 = -2 and v8 = 4 give -7.
            currentHandler.ShowBitmap(wrapperEnabled, 0, activeFilter, lockCollection, namesCollection, -(handlerList + parentManager + lockCollection));

            nameMap.EditContext();
        }
        /// <summary>
        /// Composes two component programs. The program found through the first-read index runs
        /// first. The path then gets the two leading values through BatchBuildComponent, the pair
        /// counter is reset to 0, and the other program runs. If either program is missing, or
        /// composition is already under way, nothing happens beyond the operands OpenProcess read.
        /// </summary>
        void ShowBitmap(int nameMap, QueueEventArgs currentHandler, ref int containerInstance, ExtensibleGraphicPath pathMap)
        {
            byte[] byteCodeHint, byteCodeVstem;
            double hsbw, sbx;
            OpenProcess(currentHandler, out byteCodeHint, out byteCodeVstem, out hsbw, out sbx);

            if (byteCodeHint != null && !composingAccent)
            {
                if (byteCodeVstem != null)
                {
                    composingAccent = true;
                    try
                    {
                        CheckNode(byteCodeVstem, nameMap, currentHandler, ref containerInstance, pathMap);
                        pathMap.BatchBuildComponent(hsbw, sbx);
                        containerInstance = 0;
                        CheckNode(byteCodeHint, nameMap, currentHandler, ref containerInstance, pathMap);
                    }
                    finally
                    {
                        composingAccent = false;
                    }
                }
            }
        }
        /// <summary>
        /// Needs at least four values; otherwise both arrays come back null and both numbers 0.
        /// Extra leading values are read off until four remain. These are read as two numbers and
        /// then two indexes, and each index is mapped by CloneStore before GeneratePlugin fetches
        /// its bytes.
        /// </summary>
        void OpenProcess(QueueEventArgs nameMap, out byte[] currentHandler, out byte[] containerInstance, out double pathMap, out double handlerList)
        {
            int byteCodeHintGlobalIndex = 0;
            int byteCodeVstemGlobalIndex = 0;

            currentHandler = containerInstance = null;
            pathMap = handlerList = 0.0;

            if (nameMap.CheckNode >= 4)
            {
                while (nameMap.CheckNode >= 5)
                {
                    nameMap.LoadRegistry();
                }

                pathMap = nameMap.LoadRegistry();
                handlerList = nameMap.LoadRegistry();

                byteCodeVstemGlobalIndex = (int)nameMap.LoadRegistry();
                byteCodeHintGlobalIndex = (int)nameMap.LoadRegistry();

                byteCodeHintGlobalIndex = this.currentHandler.CloneStore(byteCodeHintGlobalIndex);

                currentHandler = this.currentHandler.GeneratePlugin(byteCodeHintGlobalIndex);

                byteCodeVstemGlobalIndex = this.currentHandler.CloneStore(byteCodeVstemGlobalIndex);

                containerInstance = this.currentHandler.GeneratePlugin(byteCodeVstemGlobalIndex);
            }
        }
        /// <summary>
        /// The subroutine index is popped even when the call is then skipped because GeneratePane
        /// returns null or the depth limit of 10 is reached. The nested program shares this call's
        /// stack, path and pair counter.
        /// </summary>
        void PrintIcon(int nameMap, QueueEventArgs currentHandler, ref int containerInstance, ExtensibleGraphicPath pathMap)
        {
            int handlerList = (int)currentHandler.ReplaceAspect();

            var timerList = this.currentHandler.GeneratePane(nameMap, handlerList, true);

            if (timerList != null && subrDepth < MaxSubrDepth)
            {
                subrDepth++;
                try
                {
                    CheckNode(timerList, nameMap, currentHandler, ref containerInstance, pathMap);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }
        /// <summary>
        /// Works like PrintIcon, but looks the index up with FormatActivator and without the glyph
        /// value.
        /// </summary>
        void DisconnectConnection(int nameMap, QueueEventArgs currentHandler, ref int containerInstance, ExtensibleGraphicPath pathMap)
        {
            int handlerList = (int)currentHandler.ReplaceAspect();

            var timerList = this.currentHandler.FormatActivator(handlerList, true);

            if (timerList != null && subrDepth < MaxSubrDepth)
            {
                subrDepth++;
                try
                {
                    CheckNode(timerList, nameMap, currentHandler, ref containerInstance, pathMap);
                }
                finally
                {
                    subrDepth--;
                }
            }
        }
        /// <summary>
        /// Pushes 1.0 only when both popped values are nonzero, otherwise 0.0.
        /// </summary>
        void JoinGroup(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();
            var pathMap = nameMap.ReplaceAspect();
            if (handlerList != 0)
            {
                if (pathMap != 0)
                {
                    nameMap.JoinComponent(1.0);
                    return;
                }
            }

            nameMap.JoinComponent(0.0);
        }
        /// <summary>
        /// Pushes 1.0 when either popped value is nonzero.
        /// </summary>
        void SplitToolbox(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();
            var pathMap = nameMap.ReplaceAspect();

            if (handlerList != 0 || pathMap != 0)
            {
                nameMap.JoinComponent(1.0);
                return;
            }

            nameMap.JoinComponent(0.0);
        }
        /// <summary>
        /// Pushes 1.0 when the popped value is exactly zero, else 0.0.
        /// </summary>
        void JoinDevice(QueueEventArgs nameMap)
        {
            if (nameMap.ReplaceAspect() != 0)
            {
                nameMap.JoinComponent(0.0);
                return;
            }

            nameMap.JoinComponent(1.0);
        }
        /// <summary>
        /// Pushes 1.0 when the two popped values are exactly equal.
        /// </summary>
        void TestEmulator(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();

            if (nameMap.ReplaceAspect() == handlerList)
            {
                nameMap.JoinComponent(1.0);
                return;
            }

            nameMap.JoinComponent(0.0);
        }
        /// <summary>
        /// Values are popped into pathMap, timerList, handlerList and parentManager in that order.
        /// If the second popped is at most the first, the fourth is pushed; otherwise the third is.
        /// </summary>
        void UncheckStore(QueueEventArgs nameMap)
        {
            var pathMap = nameMap.ReplaceAspect();
            var timerList = nameMap.ReplaceAspect();
            var handlerList = nameMap.ReplaceAspect();
            var parentManager = nameMap.ReplaceAspect();

            if (timerList <= pathMap)
            {
                nameMap.JoinComponent(parentManager);
                return;
            }

            nameMap.JoinComponent(handlerList);
        }
        /// <summary>
        /// The index is popped first and truncated toward zero, so 2.9 gives slot 2; the value is
        /// popped second. An out-of-range index drops the value silently.
        /// </summary>
        void SaveDockingPane(QueueEventArgs nameMap)
        {
            int handlerList = (int)nameMap.ReplaceAspect();
            double pathMap = nameMap.ReplaceAspect();

            if (handlerList >= 0)
            {
                if (handlerList < containerInstance.Length)
                {
                    containerInstance[handlerList] = pathMap;
                }
            }
        }
        /// <summary>
        /// An index outside 0..63 pushes nothing, so the stack ends one value shorter.
        /// </summary>
        void AttachEmulator(QueueEventArgs nameMap)
        {
            int handlerList = (int)nameMap.ReplaceAspect();

            if (handlerList >= 0)
            {
                if (handlerList < containerInstance.Length)
                {
                    var pathMap = containerInstance[handlerList];
                    nameMap.JoinComponent(pathMap);
                }
            }
        }
        void FreeDisk(QueueEventArgs nameMap)
        {
            var pathMap = nameMap.ReplaceAspect();
            nameMap.JoinComponent(Math.Abs(pathMap));
        }
        void DisconnectAssembly(QueueEventArgs nameMap)
        {
            var pathMap = nameMap.ReplaceAspect();
            var handlerList = nameMap.ReplaceAspect();

            nameMap.JoinComponent(handlerList + pathMap);
        }
        /// <summary>
        /// Pushes the second popped value minus the first. For example, pops of 3 then 10 give 7.
        /// </summary>
        void ReplaceMethod(QueueEventArgs nameMap)
        {
            var pathMap = nameMap.ReplaceAspect();
            var handlerList = nameMap.ReplaceAspect();
            nameMap.JoinComponent(handlerList - pathMap);
        }
        /// <summary>
        /// Pushes the second popped value divided by the first; a zero divisor pushes 0.0 instead.
        /// </summary>
        void Delete(QueueEventArgs nameMap)
        {
            var pathMap = nameMap.ReplaceAspect();
            var handlerList = nameMap.ReplaceAspect();

            if (pathMap == 0)
            {
                nameMap.JoinComponent(0.0);
            }
            else
            {
                nameMap.JoinComponent(handlerList / pathMap);
            }
        }
        void FindCommand(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();

            nameMap.JoinComponent(-handlerList);
        }
        /// <summary>
        /// Pushes a new random value narrowed to float. A zero draw is replaced by 1.0, so the
        /// pushed value is never 0.
        /// </summary>
        void CheckAssistant(QueueEventArgs nameMap)
        {
            double handlerList = (float)(new Random().NextDouble());

            if (handlerList == 0)
            {
                handlerList = 1.0;
            }

            nameMap.JoinComponent(handlerList);
        }
        void BatchBuildDockingPane(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();
            var pathMap = nameMap.ReplaceAspect();

            nameMap.JoinComponent(pathMap * handlerList);
        }
        /// <summary>
        /// Negative input is clamped to 0 first, so -4 gives 0 and not NaN.
        /// </summary>
        void FreePlugin(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();

            if (handlerList < 0.0)
            {
                handlerList = 0.0;
            }

            nameMap.JoinComponent((float)Math.Sqrt(handlerList));
        }
        /// <summary>
        /// Pops one value and discards it.
        /// </summary>
        void EditDevice(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();
        }
        /// <summary>
        /// Pushes back the first popped value, then the second.
        /// </summary>
        void CheckRegistry(QueueEventArgs nameMap)
        {
            var handlerList = nameMap.ReplaceAspect();
            var pathMap = nameMap.ReplaceAspect();

            nameMap.JoinComponent(handlerList);
            nameMap.JoinComponent(pathMap);
        }
        /// <summary>
        /// Picks a value counted from the top of what remains on the stack. With 3 values left, an
        /// index of 0 reads position 2 and an index of 2 reads position 0. An index that is
        /// negative or not below the count falls back to 0.
        /// </summary>
        void SaveNetwork(QueueEventArgs nameMap)
        {
            int handlerList = (int)nameMap.ReplaceAspect();

            if (handlerList < 0 || handlerList >= nameMap.CheckNode)
            {
                handlerList = 0;
            }

            nameMap.JoinComponent(nameMap[nameMap.CheckNode - handlerList - 1]);
        }
        /// <summary>
        /// The first popped value is the shift and the second the count. A count of 0 or less
        /// passes nothing to JoinTextFile.
        /// </summary>
        void SelectImage(QueueEventArgs nameMap)
        {
            int pathMap = (int)nameMap.ReplaceAspect();
            var handlerList = (int)nameMap.ReplaceAspect();

            if (handlerList > 0)
            {
                nameMap.JoinTextFile(handlerList, pathMap);
            }
        }
        /// <summary>
        /// Pushes whatever RebuildResource returns, adding one value to the stack.
        /// </summary>
        void ResolveDirectory(QueueEventArgs nameMap)
        {
            nameMap.JoinComponent(nameMap.RebuildResource());
        }
    }
}
