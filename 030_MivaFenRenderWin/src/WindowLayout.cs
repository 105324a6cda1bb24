/*
 * Decodes a glyph's charstring bytes into a path. BatchBuild fetches the bytes from the
 * BookmarkLoader, resets per-glyph state and passes them to AllocateDirectory, which hands numbers
 * to one DatabaseManager and sends each operator byte to a handler that reads its operands and
 * calls ExtensibleGraphicPath drawing methods. Subroutine calls (byte 10) and the 12 6 handler
 * re-enter AllocateDirectory on other byte arrays, sharing the stores, the path and the subroutine
 * guard. A second DatabaseManager passes values between the 12 16 and 12 17 handlers. The fields
 * versionEnabled, outputInstance and nodeMap let moves be held as seven points that 12 16 turns
 * into two curves.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
 
namespace MivaFen.Render.Win
{
    /// <summary>
    /// Represents Type2 charstring interpretator.
    /// </summary>
    internal class WindowLayout
    {
        /// <summary>
        /// Subroutine numbers that FormatFunction is currently expanding. A number already present
        /// is not entered again, so a subroutine cannot call itself directly or through others.
        /// Cleared at the start of each glyph.
        /// </summary>
        Dictionary<int,int> previousWindow;
        /// <summary>
        /// Nesting depth of UncheckSolution, which stops decoding once the count reaches 8. Reset
        /// to 0 for each glyph.
        /// </summary>
        int childManager;

        byte[] firstId;
        /// <summary>
        /// Source of the glyph's own bytes (ListMemory), subroutine bytes (BuildRegistry), the
        /// arrays UncheckSolution decodes (GenerateStub) and the SearchBitmap scale.
        /// </summary>
        BookmarkLoader categoryToken;
        /// <summary>
        /// 64 slots written by ViewConfig and read by UncheckDrive. Indices outside 0..63 are
        /// ignored by both.
        /// </summary>
        double[] activeFont;
        /// <summary>
        /// True while move operators store points in nodeMap instead of moving the path. Selector 1
        /// of ExitRegistry sets it and selector 0 clears it.
        /// </summary>
        bool versionEnabled;

        /// <summary>
        /// Seven held move points. ExitRegistry emits its two curves only when outputInstance has
        /// reached exactly 7.
        /// </summary>
        PdfPoint[] nodeMap;
        /// <summary>
        /// Slot in nodeMap that the next held move writes. Selector 2 of ExitRegistry advances it.
        /// </summary>
        int outputInstance;
 
        internal WindowLayout(BookmarkLoader previousWindow)
        {
            this.categoryToken = previousWindow;
            this.firstId = new byte[32];
            this.activeFont = new double[64];
            this.nodeMap = new PdfPoint[7];
            this.previousWindow = new Dictionary<int, int>();
        }

        /// <summary>
        /// Codes of 256 or more, and codes for which ListMemory yields null, return a definition
        /// with nothing added. The reset below keeps held points, depth and the subroutine guard
        /// from carrying over from the previous glyph.
        /// </summary>
        internal GlyphDefinition BatchBuild(Int32 previousWindow, ExtensibleGraphicPath firstId)
        {
            GlyphDefinition categoryToken = new GlyphDefinition();

            if (previousWindow >= 256)
            {
                return categoryToken;
            }

            byte[] activeFont = this.categoryToken.ListMemory(previousWindow);

            if (activeFont != null)
            {
                this.previousWindow.Clear();
                this.childManager = 0;
                this.versionEnabled = false;
                this.outputInstance = 0;

                firstId.AddRegistry();

                // Two separate stores. The first receives decoded numbers and is read by every
                // operator. The second only carries values between ExitRegistry and DeployPath.
                DatabaseManager versionEnabled = new DatabaseManager();
                DatabaseManager outputInstance = new DatabaseManager();

                this.AllocateDirectory(activeFont, 0, versionEnabled, outputInstance, firstId, this.previousWindow);

                // Applied after all operators have drawn: both axes are scaled by the reciprocal
                // of SearchBitmap, with no skew and no translation.
                PdfMatrix activeManager = new PdfMatrix(1 / this.categoryToken.SearchBitmap, 0, 0, 1 / this.categoryToken.SearchBitmap, 0, 0);

                firstId.BatchBuild(activeManager);

                // The finished path, as EditAssistant returns it, is appended to the glyph's
                // AllocateConnection collection.
                categoryToken.AllocateConnection.Add(firstId.EditAssistant());
            }

            return categoryToken;
        }

        /// <summary>
        /// Walks one byte array from the start. Bytes 32 to 254, and bytes 28 and 255, begin
        /// numbers that are handed to firstId through QuoteNode; every other byte is an operator.
        /// childManager is passed unchanged to FormatFunction, and versionEnabled is the guard set
        /// shared by all nested calls.
        /// </summary>
        void AllocateDirectory(Byte[] previousWindow, Int32 childManager, DatabaseManager firstId, DatabaseManager categoryToken, ExtensibleGraphicPath activeFont, Dictionary<int, int> versionEnabled)
        {
            bool versionEstabled = true;
 
            int memoryMap = 0;
            double activeManager;
        
            for (int releaseSettings = 0; releaseSettings < previousWindow.Length; releaseSettings++)
            {
                memoryMap = previousWindow[releaseSettings];

                // One-byte number, value minus 139: 139 gives 0, 32 gives -107 and 246 gives 107.
                if (memoryMap >= 32 && memoryMap <= 246)
                {
                    activeManager = memoryMap - 139;

                    firstId.QuoteNode(activeManager);
                }
                else if (memoryMap >= 247 && memoryMap <= 250)
                {
                    if ((releaseSettings + 1) < previousWindow.Length)
                    {
                        int publishSettings = previousWindow[releaseSettings + 1];

                        // Two-byte positive number, (b0 - 247) * 256 + b1 + 108. For example, 247
                        // 0 gives 108 and 250 255 gives 3 * 256 + 255 + 108 = 1131. The extra
                        // increment consumes b1.
                        activeManager = ((memoryMap - 247) * 256) + publishSettings + 108;

                        firstId.QuoteNode(activeManager);

                        releaseSettings++;
                    }
                    else
                    {
                        // A lead byte with no byte after it ends decoding: the store's
                        // AllocateDirectory is called and the loop is left.
                        firstId.AllocateDirectory();

                        break;
                    }
                }
                else if (memoryMap >= 251 && memoryMap <= 254)
                {
                    if ((releaseSettings + 1) < previousWindow.Length)
                    {
                        int cleanSettings = previousWindow[releaseSettings + 1];

                        // Mirror of the range above with negative results: 251 0 gives -108 and
                        // 254 255 gives -1131.
                        activeManager = -((memoryMap - 251) * 256) - cleanSettings - 108;

                        firstId.QuoteNode(activeManager);

                        releaseSettings++;
                    }
                    else
                    {
                        firstId.AllocateDirectory();

                        break;
                    }
                }
                else
                {
                    switch (memoryMap)
                    {
                        // These operator bytes are passed over without reading or changing any
                        // operand. Bytes with no case at all behave the same way.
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
                            break;

                        case 255:
                            // Four following bytes are combined big-endian as a signed 32-bit
                            // integer. For example, 0 1 0 0 gives 65536, and a first byte of 128
                            // or more gives a negative value. The index then moves past the four
                            // bytes.
                            if ((releaseSettings + 4) < previousWindow.Length)
                            {
                                activeManager = (previousWindow[releaseSettings + 1] << 24) + (previousWindow[releaseSettings + 2] << 16) + (previousWindow[releaseSettings + 3] << 8) + previousWindow[releaseSettings + 4];
                            }
                            else
                            {
                                firstId.AllocateDirectory();

                                break;
                            }

                            firstId.QuoteNode(activeManager);

                            releaseSettings += 4;

                            break;

                        case 28:
                            if ((releaseSettings + 2) < previousWindow.Length)
                            {
                                // Two following bytes are read as a signed 16-bit value through
                                // the Int16 cast: 0x01 0x00 gives 256 and 0xFF 0xFE gives -2.
                                activeManager = (Int16)((previousWindow[releaseSettings + 1] << 8) + previousWindow[releaseSettings + 2]);

                                firstId.QuoteNode(activeManager);

                                releaseSettings += 2;
                            }
                            else
                            {
                                firstId.AllocateDirectory();

                                break;
                            }

                            break;

                        case 1:
                            this.CleanDeployment(firstId);
                            break;

                        case 3:
                            this.PrintProject(firstId);
                            break;

                        // Move operators (4, 21, 22): while versionEnabled is set they store
                        // points in nodeMap instead of moving the path.
                        case 4:
                            this.ResolvePartition(firstId, activeFont, ref versionEstabled);
                            break;

                        case 5:
                            this.FreeAction(firstId, activeFont);
                            break;

                        case 6:
                            this.QuoteOptions(firstId, activeFont);
                            break;

                        case 7:
                            this.RebuildBookmark(firstId, activeFont);
                            break;

                        case 8:
                            this.BatchBuildForm(firstId, activeFont);
                            break;

                        case 9:
                            this.RemovePackage(firstId, activeFont);
                            break;

                        case 10:
                            // Subroutine call. FormatFunction reads the subroutine number itself
                            // and re-enters this method with the same stores, path and guard set.
                            this.FormatFunction(childManager, firstId, categoryToken, activeFont, versionEnabled);
                            break;

                        case 11:
                            this.UpdateView();
                            break;

                        case 12:
                            // Escape: the next byte picks the handler. The increment below
                            // consumes that byte even when no case matches it.
                            if ((releaseSettings + 1) < previousWindow.Length)
                            {
                                switch (previousWindow[releaseSettings + 1])
                                {
                                    case 1:
                                        this.AddRegistry(firstId);

                                        break;

                                    case 2:
                                        this.BatchBuildTextFile(firstId);

                                        break;

                                    case 6:
                                        // Decodes two further byte arrays into the same path; see
                                        // UncheckSolution.
                                        this.UncheckSolution(firstId, categoryToken, activeFont, versionEnabled);

                                        break;

                                    case 7:
                                        this.ClearMenuItem(firstId, activeFont);

                                        break;

                                    case 12:
                                        this.AttachIcon(firstId);

                                        break;

                                    case 16:
                                        // ExitRegistry and DeployPath are the only handlers given
                                        // the second store. Values one of them places there are
                                        // taken back by the other.
                                        this.ExitRegistry(firstId, categoryToken, activeFont);

                                        break;

                                    case 17:
                                        this.DeployPath(firstId, categoryToken);

                                        break;

                                    case 33:
                                        this.PublishSymbol(firstId, activeFont);

                                        break;
                                }

                                releaseSettings++;
                            }
                            else
                            {
                                firstId.AllocateDirectory();

                                break;
                            }

                            break;

                        case 13:
                            this.RegisterSymbol(firstId, activeFont);
                            break;

                        case 14:
                            this.CleanLine(firstId, activeFont);
                            break;

                        // Byte 18 is handled exactly like byte 1.
                        case 18:
                            this.CleanDeployment(firstId);
                            break;

                        case 21:
                            this.OrderDatabase(firstId, activeFont, ref versionEstabled);
                            break;

                        case 22:
                            this.FindAspect(firstId, activeFont, ref versionEstabled);
                            break;

                        case 30:
                            this.LoadProcess(firstId, activeFont);
                            break;

                        case 31:
                            this.EditPane(firstId, activeFont);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handler for bytes 1 and 18. Reads two values, ends with AllocateDirectory and leaves the
        /// path as it was.
        /// </summary>
        void CleanDeployment(DatabaseManager previousWindow)
        {
            double releaseSettings = previousWindow.UncheckMemory();
            double memoryMap = previousWindow.UncheckMemory();

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Handler for 12 2. Reads six values and draws nothing.
        /// </summary>
        void BatchBuildTextFile(DatabaseManager previousWindow)
        {
            previousWindow.UncheckMemory();

            double activeManager = previousWindow.UncheckMemory();

            previousWindow.UncheckMemory();

            double cleanSettings = previousWindow.UncheckMemory();
            double updateSettings = previousWindow.UncheckMemory();
            double createSettings = previousWindow.UncheckMemory();

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Handler for byte 3, and also called by AttachPartition and OpenTextFile. Reads two
        /// values and draws nothing.
        /// </summary>
        void PrintProject(DatabaseManager previousWindow)
        {
            double memoryMap = previousWindow.UncheckMemory();
            double activeManager = previousWindow.UncheckMemory();
            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Handler for 12 1. Reads six values and draws nothing.
        /// </summary>
        void AddRegistry(DatabaseManager previousWindow)
        {
            previousWindow.UncheckMemory();

            double releaseSettings = previousWindow.UncheckMemory();
            double memoryMap = previousWindow.UncheckMemory();
            double activeManager = previousWindow.UncheckMemory();
            double publishSettings = previousWindow.UncheckMemory();

            previousWindow.UncheckMemory();
            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Returns the ceiling of childManager divided by 8, computed as ((n - 1) / 8) + 1 for n
        /// above 0. For example, 8 gives 1, 9 gives 2 and 0 gives 0. If the store reports any
        /// values, PrintProject reads two first. Neither ref argument is changed.
        /// </summary>
        Int32 AttachPartition(DatabaseManager previousWindow, ref Int32 childManager, ref bool firstId)
        {
            Int32 activeFont = 0;

            if (previousWindow.DisconnectMethod > 0)
            {
                this.PrintProject(previousWindow);
            }

            if (childManager > 0)
            {
                activeFont = ((childManager - 1) / 8) + 1;
            }

            previousWindow.AllocateDirectory();

            return activeFont;
        }

        /// <summary>
        /// Same computation as AttachPartition: childManager 17 gives ((17 - 1) / 8) + 1 = 3.
        /// </summary>
        Int32 OpenTextFile(DatabaseManager previousWindow, ref Int32 childManager, ref bool firstId)
        {
            Int32 categoryToken = 0;

            if (previousWindow.DisconnectMethod > 0)
            {
                this.PrintProject(previousWindow);
            }

            if (childManager > 0)
            {
                categoryToken = ((childManager - 1) / 8) + 1;
            }

            previousWindow.AllocateDirectory();

            return categoryToken;
        }

        /// <summary>
        /// Handler for 12 33. Reads two values and leaves the path unchanged.
        /// </summary>
        void PublishSymbol(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double activeManager = previousWindow.UncheckMemory();

            previousWindow.UncheckMemory();

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Of the two values read, only the second reaches the path, as RegisterSymbol(second, 0).
        /// </summary>
        void RegisterSymbol(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double publishSettings = previousWindow.UncheckMemory();
            double releaseSettings = previousWindow.UncheckMemory();

            childManager.RegisterSymbol(releaseSettings, 0);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Reads four values. The fourth and the third read become the two RegisterSymbol
        /// arguments, in that order.
        /// </summary>
        void ClearMenuItem(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double createSettings = previousWindow.UncheckMemory();

            double releaseSettings = previousWindow.UncheckMemory();

            double publishSettings = previousWindow.UncheckMemory();
            double cleanSettings = previousWindow.UncheckMemory();
            childManager.RegisterSymbol(cleanSettings, publishSettings);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// The value read second is X and the value read first is Y, so argument order is the
        /// reverse of reading order. While versionEnabled is set, the point goes to
        /// nodeMap[outputInstance] if that slot is within 0..6. A slot past the end falls back to
        /// moving the path.
        /// </summary>
        void OrderDatabase(DatabaseManager previousWindow, ExtensibleGraphicPath childManager, ref bool firstId)
        {
            double memoryMap = previousWindow.UncheckMemory();
            double updateSettings = previousWindow.UncheckMemory();

            if (this.versionEnabled)
            {
                if (this.outputInstance >= 0 && this.outputInstance < this.nodeMap.Length)
                {
                    this.nodeMap[this.outputInstance] = new PdfPoint();

                    this.nodeMap[this.outputInstance].X = updateSettings;
                    this.nodeMap[this.outputInstance].Y = memoryMap;
                }
                else
                {
                    childManager.FindAspect(updateSettings, memoryMap);
                }
            }
            else
            {
                childManager.FindAspect(updateSettings, memoryMap);
            }

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Horizontal form: the one value read is X and Y is 0. When the point is held, X is
        /// narrowed through float before it is stored.
        /// </summary>
        void FindAspect(DatabaseManager previousWindow, ExtensibleGraphicPath childManager, ref bool firstId)
        {
            double activeFont = previousWindow.UncheckMemory();

            if (this.versionEnabled)
            {
                if (this.outputInstance >= 0 && this.outputInstance < this.nodeMap.Length)
                {
                    this.nodeMap[this.outputInstance] = new PdfPoint();

                    this.nodeMap[this.outputInstance].X = (float)activeFont;
                    this.nodeMap[this.outputInstance].Y = 0;
                }
                else
                {
                    childManager.FindAspect(activeFont, 0);
                }
            }
            else
            {
                childManager.FindAspect(activeFont, 0);
            }

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Vertical form: X is 0 and the value read is Y. Points are held the same way as in
        /// OrderDatabase.
        /// </summary>
        void ResolvePartition(DatabaseManager previousWindow, ExtensibleGraphicPath childManager, ref bool firstId)
        {
            double releaseSettings = previousWindow.UncheckMemory();

            if (this.versionEnabled)
            {
                if (this.outputInstance >= 0 && this.outputInstance < this.nodeMap.Length)
                {
                    this.nodeMap[this.outputInstance] = new PdfPoint();

                    this.nodeMap[this.outputInstance].X = 0;
                    this.nodeMap[this.outputInstance].Y = releaseSettings;
                }
                else
                {
                    childManager.FindAspect(0, releaseSettings);
                }
            }
            else
            {
                childManager.FindAspect(0, releaseSettings);
            }

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Line with both offsets, passed as (second value read, first value read).
        /// </summary>
        void FreeAction(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double memoryMap = previousWindow.UncheckMemory();
            double activeManager = previousWindow.UncheckMemory();
            childManager.FreeAction(activeManager, memoryMap);
            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Line along X only: FreeAction(value, 0).
        /// </summary>
        void QuoteOptions(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double memoryMap = previousWindow.UncheckMemory();

            childManager.FreeAction(memoryMap, 0);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Line along Y only: FreeAction(0, value).
        /// </summary>
        void RebuildBookmark(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double memoryMap = previousWindow.UncheckMemory();
            childManager.FreeAction(0, memoryMap);
        }

        /// <summary>
        /// Six values make one curve. They reach CloneTreeNode in the reverse of reading order, so
        /// the sixth value read becomes the first argument.
        /// </summary>
        void BatchBuildForm(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double createSettings = previousWindow.UncheckMemory();
            double updateSettings = previousWindow.UncheckMemory();
            double helpProvider = previousWindow.UncheckMemory();
            double editorManager = previousWindow.UncheckMemory();
            double viewGenerator = previousWindow.UncheckMemory();
            double releaseSettings = previousWindow.UncheckMemory();

            childManager.CloneTreeNode(releaseSettings, viewGenerator, editorManager, helpProvider, updateSettings, createSettings);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Values here come from BatchBuild rather than UncheckMemory and are passed in reading
        /// order. While DisconnectMethod stays at 8 or more, each six values make one curve; the
        /// last two values then make a line.
        /// </summary>
        void CloneTreeNode(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            while (previousWindow.DisconnectMethod >= 8)
            {
                double buildDependency = previousWindow.BatchBuild();
                double childrenFileCount = previousWindow.BatchBuild();
                double projectData = previousWindow.BatchBuild();
                double projectFiles = previousWindow.BatchBuild();
                double omitted = previousWindow.BatchBuild();
                double modifieds = previousWindow.BatchBuild();

                childManager.CloneTreeNode(buildDependency, childrenFileCount, projectData, projectFiles, omitted, modifieds);
            }

            double buildDependencys = previousWindow.BatchBuild();
            double childrenFileCounts = previousWindow.BatchBuild();
            childManager.FreeAction(buildDependencys, childrenFileCounts);
            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// The reverse arrangement of the method above: pairs make lines while DisconnectMethod is
        /// 8 or more, then six values make one closing curve.
        /// </summary>
        void SortOptions(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            while (previousWindow.DisconnectMethod >= 8)
            {
                double omitted = previousWindow.BatchBuild();
                double modifieds = previousWindow.BatchBuild();

                childManager.FreeAction(omitted, modifieds);
            }

            double omitteds = previousWindow.BatchBuild();
            double modifiedss = previousWindow.BatchBuild();
            double configEditor = previousWindow.BatchBuild();
            double addDependency = previousWindow.BatchBuild();
            double countChildren = previousWindow.BatchBuild();
            double exitRegistry = previousWindow.BatchBuild();

            childManager.CloneTreeNode(omitteds, modifiedss, configEditor, addDependency, countChildren, exitRegistry);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// When DisconnectMethod is odd, one extra value is read first. It serves only as the first
        /// argument of the first curve and is then reset to 0. Each group of four a, b, c, d gives
        /// CloneTreeNode(extra, a, b, c, 0, d).
        /// </summary>
        void EditAssistant(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double memoryMap = 0;
 
            if ((previousWindow.DisconnectMethod % 2) == 1)
            {
                memoryMap = previousWindow.BatchBuild();
            }

            while (previousWindow.DisconnectMethod >= 4)
            {
                double configEditor = previousWindow.BatchBuild();
                double updateSettings = previousWindow.BatchBuild();
                double matchPersistence = previousWindow.BatchBuild();
                double fileName = previousWindow.BatchBuild();

                childManager.CloneTreeNode(memoryMap, configEditor, updateSettings, matchPersistence, 0, fileName);

                memoryMap = 0;
            }

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Counterpart of EditAssistant: the odd extra value becomes the second argument of the
        /// first curve, and each group of four gives CloneTreeNode(a, extra, b, c, d, 0).
        /// </summary>
        void UpdateDatabase(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double memoryMap = 0;

            if ((previousWindow.DisconnectMethod % 2) == 1)
            {
                memoryMap = previousWindow.BatchBuild();
            }

            while (previousWindow.DisconnectMethod >= 4)
            {
                double activeManager = previousWindow.BatchBuild();
                double updateSettings = previousWindow.BatchBuild();
                double matchPersistence = previousWindow.BatchBuild();
                double fileName = previousWindow.BatchBuild();

                childManager.CloneTreeNode(activeManager, memoryMap, updateSettings, matchPersistence, fileName, 0);

                memoryMap = 0;
            }

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Handler for byte 30. Values a, b, c, d in reading order produce CloneTreeNode(0, d, c,
        /// b, a, 0).
        /// </summary>
        void LoadProcess(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double releaseSettings = previousWindow.UncheckMemory();
            double memoryMap = previousWindow.UncheckMemory();
            double activeManager = previousWindow.UncheckMemory();
            double publishSettings = previousWindow.UncheckMemory();

            childManager.CloneTreeNode(0, publishSettings, activeManager, memoryMap, releaseSettings, 0);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Handler for byte 31. Values a, b, c, d in reading order produce CloneTreeNode(d, 0, c,
        /// b, 0, a).
        /// </summary>
        void EditPane(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double releaseSettings = previousWindow.UncheckMemory();
            double memoryMap = previousWindow.UncheckMemory();
            double activeManager = previousWindow.UncheckMemory();
            double publishSettings = previousWindow.UncheckMemory();

            childManager.CloneTreeNode(publishSettings, 0, activeManager, memoryMap, 0, releaseSettings);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Twelve values in reading order give two curves of six each.
        /// </summary>
        void JoinServer(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double activeManager = previousWindow.BatchBuild();
            double memoryMap = previousWindow.BatchBuild();
            double createSettings = previousWindow.BatchBuild();
            double updateSettings = previousWindow.BatchBuild();
            double exitRegistry = previousWindow.BatchBuild();
            double loadRoot = previousWindow.BatchBuild();

            childManager.CloneTreeNode(activeManager, memoryMap, createSettings, updateSettings, exitRegistry, loadRoot);

            activeManager = previousWindow.BatchBuild();
            memoryMap = previousWindow.BatchBuild();
            createSettings = previousWindow.BatchBuild();
            updateSettings = previousWindow.BatchBuild();
            exitRegistry = previousWindow.BatchBuild();
            loadRoot = previousWindow.BatchBuild();

            childManager.CloneTreeNode(activeManager, memoryMap, createSettings, updateSettings, exitRegistry, loadRoot);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Seven values v1..v7 give CloneTreeNode(v1, 0, v2, v3, v4, 0) and then CloneTreeNode(v5,
        /// 0, v6, 0, v7, 0).
        /// </summary>
        void ExtractOutline(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double activeManager = previousWindow.BatchBuild();
            double memoryMap = previousWindow.BatchBuild();
            double createSettings = previousWindow.BatchBuild();
            double updateSettings = previousWindow.BatchBuild();
            double exitRegistry = previousWindow.BatchBuild();
            double loadRoot = previousWindow.BatchBuild();
            double releaseSettings = previousWindow.BatchBuild();

            childManager.CloneTreeNode(activeManager, 0, memoryMap, createSettings, updateSettings, 0);
            childManager.CloneTreeNode(exitRegistry, 0, loadRoot, 0, releaseSettings, 0);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Eleven values give two curves. The last value goes to the X slot of the final pair when
        /// the sum of values 1, 3, 5, 7 and 9 is larger in magnitude than the sum of values 2, 4,
        /// 6, 8 and 10. Otherwise it goes to Y, and the other slot is 0. For example, an X sum of
        /// 10 and a Y sum of -3 put it in X.
        /// </summary>
        void SaveDockingPane(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double activeManager = previousWindow.BatchBuild();
            double memoryMap = previousWindow.BatchBuild();
            double createSettings = previousWindow.BatchBuild();
            double updateSettings = previousWindow.BatchBuild();
            double exitRegistry = previousWindow.BatchBuild();
            double loadRoot = previousWindow.BatchBuild();
            double releaseSettings = previousWindow.BatchBuild();
            double publishSettings = previousWindow.BatchBuild();
            double cleanSettings = previousWindow.BatchBuild();
            double updateSettingss = previousWindow.BatchBuild();

            double activeFont = (activeManager + createSettings + exitRegistry + releaseSettings + cleanSettings);
            double configureTriggers = (memoryMap + updateSettings + loadRoot + publishSettings + updateSettingss);
            double uncheckServer = previousWindow.BatchBuild();

            double getRegistry = 0;
            double batchBuild = 0;

            if (Math.Abs(activeFont) > Math.Abs(configureTriggers))
            {
                getRegistry = uncheckServer;
            }
            else
            {
                batchBuild = uncheckServer;
            }

            childManager.CloneTreeNode(activeManager, memoryMap, createSettings, updateSettings, exitRegistry, loadRoot);
            childManager.CloneTreeNode(releaseSettings, publishSettings, cleanSettings, updateSettingss, getRegistry, batchBuild);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Nine values v1..v9 give CloneTreeNode(v1, v2, v3, v4, v5, 0) and CloneTreeNode(v6, 0,
        /// v7, v8, v9, 0).
        /// </summary>
        void PrintRegistry(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            double activeManager = previousWindow.BatchBuild();
            double memoryMap = previousWindow.BatchBuild();
            double createSettings = previousWindow.BatchBuild();
            double updateSettings = previousWindow.BatchBuild();
            double exitRegistry = previousWindow.BatchBuild();
            double loadRoot = previousWindow.BatchBuild();
            double releaseSettings = previousWindow.BatchBuild();
            double publishSettings = previousWindow.BatchBuild();
            double cleanSettings = previousWindow.BatchBuild();

            childManager.CloneTreeNode(activeManager, memoryMap, createSettings, updateSettings, exitRegistry, 0);
            childManager.CloneTreeNode(loadRoot, 0, releaseSettings, publishSettings, cleanSettings, 0);

            previousWindow.AllocateDirectory();
        }

        /// <summary>
        /// Handler for byte 9. Calls QuoteVector on the path and makes no call on the store.
        /// </summary>
        void RemovePackage(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            childManager.QuoteVector();
        }

        /// <summary>
        /// Same effect as RemovePackage, used for byte 14.
        /// </summary>
        void CleanLine(DatabaseManager previousWindow, ExtensibleGraphicPath childManager)
        {
            childManager.QuoteVector();
        }

        /// <summary>
        /// The increment that brings the count to 8 returns at once. Otherwise the array named by
        /// the third value DisconnectResource reads is decoded first. The path then gets
        /// ClearMenuItem with the first two values, and the array named by the fourth value is
        /// decoded last. If either array is null, nothing is drawn. Nested decoding passes depth 0
        /// and shares both stores, the path and the guard set.
        /// </summary>
        void UncheckSolution(DatabaseManager previousWindow, DatabaseManager childManager, ExtensibleGraphicPath firstId, Dictionary<int, int> categoryToken)
        {
            this.childManager++;

            if (this.childManager >= 8)
            {
                return;
            }
 
            byte[] previousWindows;
            byte[] getRegistry;

            double categoryTokens;
            double activeFont;

            this.DisconnectResource(previousWindow, out previousWindows, out getRegistry, out categoryTokens, out activeFont);

            if (previousWindows != null && getRegistry != null)
            {
                this.AllocateDirectory(getRegistry, 0, previousWindow, childManager, firstId, categoryToken);
                firstId.ClearMenuItem(categoryTokens, activeFont);
                this.AllocateDirectory(previousWindows, 0, previousWindow, childManager, firstId, categoryToken);
            }

            // Undoes the increment so that later calls at this level see the same depth.
            this.childManager--;
        }

        /// <summary>
        /// With DisconnectMethod below 4, every output stays 0 or null. Otherwise values are read
        /// and dropped while DisconnectMethod is 5 or more. Four more are then read: two doubles,
        /// then two numbers truncated to int and looked up with GenerateStub.
        /// </summary>
        void DisconnectResource(DatabaseManager previousWindow, out byte[] childManager, out byte[] firstId, out double categoryToken, out double activeFont)
        {
            int memoryMap = 0;
            int activeManager = 0;

            categoryToken = activeFont = 0;
            childManager = firstId = null;

            if (previousWindow.DisconnectMethod >= 4)
            {
                while (previousWindow.DisconnectMethod >= 5)
                {
                    previousWindow.BatchBuild();
                }

                categoryToken = previousWindow.BatchBuild();
                activeFont = previousWindow.BatchBuild();

                activeManager = (Int32)previousWindow.BatchBuild();
                memoryMap = (Int32)previousWindow.BatchBuild();

                firstId = this.categoryToken.GenerateStub(activeManager);
                childManager = this.categoryToken.GenerateStub(memoryMap);
            }
        }

        void UpdateView()
        {
        }

        /// <summary>
        /// The subroutine number is read as a double and truncated to int. A number already in the
        /// guard set is skipped, which stops endless recursion. Otherwise it is added, its
        /// BuildRegistry bytes are decoded with the same stores and path, and it is removed
        /// afterwards so later calls to the same subroutine still run. A null byte array draws
        /// nothing.
        /// </summary>
        void FormatFunction(Int32 previousWindow, DatabaseManager childManager, DatabaseManager firstId, ExtensibleGraphicPath categoryToken, Dictionary<int, int> activeFont)
        {
            Int32 versionEnabled = (Int32)childManager.UncheckMemory();

            if (activeFont.ContainsKey(versionEnabled))
            {
                return;
            }

            activeFont[versionEnabled] = versionEnabled;

            Byte[] outputInstance = this.categoryToken.BuildRegistry(versionEnabled);

            if (outputInstance != null)
            {
                this.AllocateDirectory(outputInstance, previousWindow, childManager, firstId, categoryToken, activeFont);
            }

            bool nextValues = activeFont.Remove(versionEnabled);
        }

        /// <summary>
        /// Reads a selector and one more value. Selector 0 reads three more, two of them truncated
        /// to int; if exactly seven points were held, it emits them as two curves, then stops
        /// holding points and puts the two integers into the second store. Selector 1 starts
        /// holding at slot 0, 2 advances to the next slot, and 3 puts 3 into the second store.
        /// Other selectors do nothing further.
        /// </summary>
        void ExitRegistry(DatabaseManager previousWindow, DatabaseManager childManager, ExtensibleGraphicPath firstId)
        {
            int memoryMap = (Int32)previousWindow.UncheckMemory();
            double activeManager = previousWindow.UncheckMemory();
            
            switch (memoryMap)
            {
                case 0:
                    int publishSettings = (int)previousWindow.UncheckMemory();
                    int releaseSettings = (int)previousWindow.UncheckMemory();
                    double cleanSettings = previousWindow.UncheckMemory();

                    if (this.outputInstance == this.nodeMap.Length)
                    {
                        double startX, startY, firstX, firstY, secondX, secondY, endX;
                        double endY;
                        double updateSettings, publishSettingss, createSettings, helpProvider;
                        double builtDeployment, groupPackage;

                        // The first curve's first point is nodeMap[1] offset by nodeMap[0]; all
                        // other points are used as stored. For example, nodeMap[0] (10, 0) and
                        // nodeMap[1] (5, 2) give (15, 2).
                        startX = this.nodeMap[0].X;
                        startY = this.nodeMap[0].Y;
                        firstX = startX + this.nodeMap[1].X;
                        firstY = startY + this.nodeMap[1].Y;
                        secondX = this.nodeMap[2].X;
                        secondY = this.nodeMap[2].Y;
                        endX = this.nodeMap[3].X;
                        endY = this.nodeMap[3].Y;
                        firstId.CloneTreeNode(firstX, firstY, secondX, secondY, endX, endY);
                        updateSettings = this.nodeMap[4].X;
                        publishSettingss = this.nodeMap[4].Y;
                        createSettings = this.nodeMap[5].X;
                        helpProvider = this.nodeMap[5].Y;
                        builtDeployment = this.nodeMap[6].X;
                        groupPackage = this.nodeMap[6].Y;
                        firstId.CloneTreeNode(updateSettings, publishSettingss, createSettings, helpProvider, builtDeployment, groupPackage);
                    }

                    // Holding ends here even when fewer than seven points were collected; in that
                    // case those points are not drawn.
                    this.versionEnabled = false;
                    this.outputInstance = 0;
                    childManager.QuoteNode(publishSettings);
                    childManager.QuoteNode(releaseSettings);

                    break;

                case 1:
                    this.versionEnabled = true;
                    this.outputInstance = 0;

                    break;

                case 2:
                    this.outputInstance++;

                    break;

                case 3:
                    childManager.QuoteNode(3);

                    break;
            }
        }

        /// <summary>
        /// Handler for 12 17. Takes one value from the second store and gives it to the first. When
        /// the second store reports no values, 0 is given instead.
        /// </summary>
        void DeployPath(DatabaseManager previousWindow, DatabaseManager childManager)
        {
            if (childManager.DisconnectMethod > 0)
            {
                double exitRegistry = childManager.UncheckMemory();
                previousWindow.QuoteNode(exitRegistry);
            }
            else
            {
                previousWindow.QuoteNode(0);
            }
        }

        /// <summary>
        /// Gives 1 when both values read are nonzero, otherwise 0.
        /// </summary>
        void UncheckDialog(DatabaseManager previousWindow)
        {
            double memoryMap = previousWindow.UncheckMemory();

            if (previousWindow.UncheckMemory() != 0 && memoryMap != 0)
            {
                previousWindow.QuoteNode(1);
            }
            else
            {
                previousWindow.QuoteNode(0);
            }
        }

        /// <summary>
        /// Gives 1 when either value read is nonzero, otherwise 0.
        /// </summary>
        void SelectTextFile(DatabaseManager previousWindow)
        {
            double activeFont = previousWindow.UncheckMemory();
            if (previousWindow.UncheckMemory() != 0 || activeFont != 0)
            {
                previousWindow.QuoteNode(1);
            }
            else
            {
                previousWindow.QuoteNode(0);
            }
        }

        /// <summary>
        /// Logical negation: 0 becomes 1 and any nonzero value becomes 0.
        /// </summary>
        void OrderCommand(DatabaseManager previousWindow)
        {
            if (previousWindow.UncheckMemory() != 0)
            {
                previousWindow.QuoteNode(0);
            }
            else
            {
                previousWindow.QuoteNode(1);
            }
        }

        /// <summary>
        /// Gives 1 when the two values read are exactly equal as doubles, otherwise 0.
        /// </summary>
        void UpdatePlugin(DatabaseManager previousWindow)
        {
            double memoryMap = previousWindow.UncheckMemory();

            if (previousWindow.UncheckMemory() == memoryMap)
            {
                previousWindow.QuoteNode(1);
            }
            else
            {
                previousWindow.QuoteNode(0);
            }
        }

        /// <summary>
        /// Reads a, b, c, d in order and gives d when b &lt;= a, otherwise c. For example, a 5, b
        /// 3, c 7, d 9 gives 9.
        /// </summary>
        void ProcessStream(DatabaseManager previousWindow)
        {
            double firstValue = previousWindow.UncheckMemory();
            double cleanSettings = previousWindow.UncheckMemory();
            double helpProvider = previousWindow.UncheckMemory();
            double lastValue = previousWindow.UncheckMemory();

            if (cleanSettings <= firstValue)
            {
                previousWindow.QuoteNode(lastValue);
            }
            else
            {
                previousWindow.QuoteNode(helpProvider);
            }
        }

        /// <summary>
        /// The first value read is truncated to an index, and the second is stored in activeFont at
        /// that index. An index outside 0..63 stores nothing.
        /// </summary>
        void ViewConfig(DatabaseManager previousWindow)
        {
            int batchBuild = (int)previousWindow.UncheckMemory();
            double childrenFileCounts = previousWindow.UncheckMemory();

            if (batchBuild >= 0)
            {
                if (batchBuild < this.activeFont.Length)
                {
                    this.activeFont[batchBuild] = childrenFileCounts;
                }
            }
        }

        /// <summary>
        /// Gives back the value stored at the index read. For an index outside 0..63, nothing is
        /// handed to QuoteNode.
        /// </summary>
        void UncheckDrive(DatabaseManager previousWindow)
        {
            int activeFont = (int)previousWindow.UncheckMemory();

            if (activeFont >= 0)
            {
                if (activeFont < this.activeFont.Length)
                {
                    previousWindow.QuoteNode(this.activeFont[activeFont]);
                }
            }
        }

        /// <summary>
        /// Gives the absolute value of the value read.
        /// </summary>
        void AttachDeployment(DatabaseManager previousWindow)
        {
            double exitRegistry = previousWindow.UncheckMemory();
            previousWindow.QuoteNode(Math.Abs(exitRegistry));
        }

        /// <summary>
        /// Gives the sum of the two values read.
        /// </summary>
        void DeployCondition(DatabaseManager previousWindow)
        {
            double childrenFileCounts = previousWindow.UncheckMemory();
            double exitRegistry = previousWindow.UncheckMemory();
            previousWindow.QuoteNode(exitRegistry + childrenFileCounts);
        }

        /// <summary>
        /// Gives the second value read minus the first: reading 3 then 10 gives 7.
        /// </summary>
        void OpenServer(DatabaseManager previousWindow)
        {
            double childrenFileCounts = previousWindow.UncheckMemory();
            double exitRegistry = previousWindow.UncheckMemory();
            previousWindow.QuoteNode(exitRegistry - childrenFileCounts);
        }

        /// <summary>
        /// Gives the second value read divided by the first, so reading 2 then 10 gives 5. A zero
        /// divisor gives 0 rather than infinity.
        /// </summary>
        void AttachIcon(DatabaseManager previousWindow)
        {
            double childrenFileCounts = previousWindow.UncheckMemory();
            double exitRegistry = previousWindow.UncheckMemory();

            if (childrenFileCounts == 0)
            {
                previousWindow.QuoteNode(0);
            }
            else
            {
                previousWindow.QuoteNode(exitRegistry / childrenFileCounts);
            }
        }

        /// <summary>
        /// Gives the negated value.
        /// </summary>
        void ChangeEditor(DatabaseManager previousWindow)
        {
            double releaseSettings = previousWindow.UncheckMemory();
            previousWindow.QuoteNode(-releaseSettings);
        }

        /// <summary>
        /// Gives a pseudo-random number from a new Random on each call, narrowed through float. A
        /// result of 0 is replaced by 1, so the value given is never 0.
        /// </summary>
        void ReduceResource(DatabaseManager previousWindow)
        {
            double packageResults = (float)(new Random()).NextDouble();

            if (packageResults == 0)
            {
                packageResults = 1;
            }

            previousWindow.QuoteNode(packageResults);
        }

        /// <summary>
        /// Gives the product of the two values read.
        /// </summary>
        void UnregisterPlugin(DatabaseManager previousWindow)
        {
            double releaseSettings = previousWindow.UncheckMemory();
            double memoryMap = previousWindow.UncheckMemory();
            previousWindow.QuoteNode(memoryMap * releaseSettings);
        }

        /// <summary>
        /// Square root with negatives clamped to 0, so -4 gives 0 and 9 gives 3. The result is
        /// narrowed through float.
        /// </summary>
        void CleanDatabase(DatabaseManager previousWindow)
        {
            double memoryMap = previousWindow.UncheckMemory();

            if (memoryMap < 0)
            {
                memoryMap = 0;
            }

            previousWindow.QuoteNode((float)Math.Sqrt(memoryMap));
        }

        /// <summary>
        /// Reads one value and keeps nothing.
        /// </summary>
        void TestVector(DatabaseManager previousWindow)
        {
            double activeFont = previousWindow.UncheckMemory();
        }

        /// <summary>
        /// Reads two values and gives them back in reading order.
        /// </summary>
        void SaveComponent(DatabaseManager previousWindow)
        {
            double memoryMap = previousWindow.UncheckMemory();
            double buildSetting = previousWindow.UncheckMemory();
 
            previousWindow.QuoteNode(memoryMap);
            previousWindow.QuoteNode(buildSetting);
        }

        /// <summary>
        /// Copies an existing entry: after reading index i, entry DisconnectMethod - i - 1 of the
        /// store is given. An i below 0, or not below DisconnectMethod, becomes 0. For example,
        /// DisconnectMethod 5 and i 1 copy entry 3.
        /// </summary>
        void DisableDockingPane(DatabaseManager previousWindow)
        {
            int releaseSettings = (int)previousWindow.UncheckMemory();

            if (releaseSettings < 0 || releaseSettings >= previousWindow.DisconnectMethod)
            {
                releaseSettings = 0;
            }

            previousWindow.QuoteNode(previousWindow[previousWindow.DisconnectMethod - releaseSettings - 1]);
        }

        /// <summary>
        /// Reads two integers and calls the store's BatchBuildTextFile(second, first) only when the
        /// second is above 0.
        /// </summary>
        void SaveDrive(DatabaseManager previousWindow)
        {
            int exitRegistry = (int)previousWindow.UncheckMemory();

            int createSetting = (int)previousWindow.UncheckMemory();

            if (createSetting > 0)
            {
                previousWindow.BatchBuildTextFile(createSetting, exitRegistry);
            }
        }

        /// <summary>
        /// Gives the store's own QuoteVector result back to it through QuoteNode.
        /// </summary>
        void ProcessPage(DatabaseManager previousWindow)
        {
            previousWindow.QuoteNode(previousWindow.QuoteVector());
        }
    }
}
