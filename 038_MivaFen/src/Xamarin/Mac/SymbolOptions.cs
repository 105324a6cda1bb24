/*
 * Resolves a level (ResolveConnection) and a category (ProcessBookmark) for every entry of an
 * EditorSerializer's ActivatorLoader array through a fixed chain of passes, then reverses
 * ChangeDrive values level by level. UnregisterConfig sets the level ceiling PrintForm to 125 and
 * calls FreePane, which runs the passes in order and stops with -4 at the first that does not
 * report 1. Each pass writes a stage marker into InsertResource, and most clear and then set the
 * SplitVector change flag. The early passes pick a base level, assign levels through an
 * ActivatorLayout and drop entries by setting their level to -1. They then cut the array into
 * same-level DeploymentHelper blocks and chain those blocks into ControlResolver scripts, and each
 * entry of the static rule table is applied to every script through DeleteNetwork.
 * IncreaseTreeNode separately groups a resolved array into CommandStream runs of one level each.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Holds the passes that FreePane chains together and the small helpers they share. Every field
    /// and method apart from the empty constructor is static, so the only shared state is the
    /// previousFilter rule table and the EditorSerializer passed to each call.
    /// </summary>
    internal class SymbolOptions
    {
        public SymbolOptions()
        {
        }

        #region Public

        /// <summary>
        /// Rule table that DeleteNetwork indexes with (int)SolutionCollection, so each entry's
        /// position must equal the integer value of the enum member that selects it. Each of the
        /// eleven PartitionCollection entries wraps one ServerResolver pass in an ActionSerializer,
        /// from OrderSymbol first to ResolveConnection last, together with three values from
        /// MemoryContext.AttachToolbar. DeleteNetwork calls the entry's FreePane once with each
        /// script's ServerResolver.
        /// </summary>
        private static PartitionCollection[] previousFilter = new PartitionCollection[]
                                                              {
                                                                  new PartitionCollection(new ActionSerializer(OrderSymbol), 
                                                                                          MemoryContext.AttachToolbar(83402), 
                                                                                          MemoryContext.AttachToolbar(83445), 
                                                                                          MemoryContext.AttachToolbar(83450)),
                                                                  new PartitionCollection(new ActionSerializer(PrintForm), 
                                                                                          MemoryContext.AttachToolbar(83501), 
                                                                                          MemoryContext.AttachToolbar(83546),
                                                                                          MemoryContext.AttachToolbar(83551)), 
                                                                  new PartitionCollection(new ActionSerializer(AllocateVector),
                                                                                          MemoryContext.AttachToolbar(83604), 
                                                                                          MemoryContext.AttachToolbar(83623), 
                                                                                          MemoryContext.AttachToolbar(83628)),
                                                                  new PartitionCollection(new ActionSerializer(ExitReference),
                                                                                          MemoryContext.AttachToolbar(83653), 
                                                                                          MemoryContext.AttachToolbar(83688), 
                                                                                          MemoryContext.AttachToolbar(83693)),
                                                                  new PartitionCollection(new ActionSerializer(OpenOutline), 
                                                                                          MemoryContext.AttachToolbar(83734),
                                                                                          MemoryContext.AttachToolbar(83771), 
                                                                                          MemoryContext.AttachToolbar(83776)),
                                                                  new PartitionCollection(new ActionSerializer(SearchOutline), 
                                                                                          MemoryContext.AttachToolbar(83819), 
                                                                                          MemoryContext.AttachToolbar(83846),
                                                                                          MemoryContext.AttachToolbar(83851)),
                                                                  new PartitionCollection(new ActionSerializer(ReplaceGroup), 
                                                                                          MemoryContext.AttachToolbar(83892), 
                                                                                          MemoryContext.AttachToolbar(83911),
                                                                                          MemoryContext.AttachToolbar(83916)),
                                                                  new PartitionCollection(new ActionSerializer(SplitVector), 
                                                                                          MemoryContext.AttachToolbar(83941), 
                                                                                          MemoryContext.AttachToolbar(83984), 
                                                                                          MemoryContext.AttachToolbar(83989)),
                                                                  new PartitionCollection(new ActionSerializer(OrderBuilder),
                                                                                          MemoryContext.AttachToolbar(84040), 
                                                                                          MemoryContext.AttachToolbar(84089),
                                                                                          MemoryContext.AttachToolbar(84094)),
                                                                  new PartitionCollection(new ActionSerializer(OrderServer), 
                                                                                          MemoryContext.AttachToolbar(84153), 
                                                                                          MemoryContext.AttachToolbar(84198), 
                                                                                          MemoryContext.AttachToolbar(84203)),
                                                                  new PartitionCollection(new ActionSerializer(ResolveConnection), 
                                                                                          MemoryContext.AttachToolbar(84258), 
                                                                                          MemoryContext.AttachToolbar(84269),
                                                                                          MemoryContext.AttachToolbar(84274)),
                                                              };

        /// <summary>
        /// Returns true as soon as any value in the array maps to category valuesAvailable,
        /// childManager or currentValues. It returns false when none does or when the array is
        /// empty. Each value is looked up through TemplateSite.OrderBuilder, and only part of the
        /// result is used as the XmlFileToken.
        /// </summary>
        internal static bool AttachToolbar(int[] previousFilter)
        {
            for (int i = 0; i < previousFilter.Length; i++)
            {
                // Masking with 0x1f keeps bits 0 to 4, so the cast sees 0 to 31 whatever the upper
                // bits hold; for example, a lookup result of 0x25 is read as 0x05.
                XmlFileToken category = (XmlFileToken)(TemplateSite.OrderBuilder(previousFilter[i]) & 0x1f);
                if (category == XmlFileToken.valuesAvailable ||
                    category == XmlFileToken.childManager ||
                    category == XmlFileToken.currentValues)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cuts the array into runs of equal ResolveConnection level and returns one CommandStream
        /// per run, in array order, or reversed when firstValues is RightToLeft. Entries at level
        /// -1 are skipped without ending a run, and their DisposeMenuItem values are not copied.
        /// Example: levels 0, 0, -1, 1, 1, 0 give three runs: level 0 at packed offset 0 with two
        /// items, level 1 at offset 2 with two, and level 0 at offset 4 with one.
        /// </summary>
        internal static List<CommandStream> IncreaseTreeNode(EditorSerializer previousFilter, PdfTextDirection firstValues)
        {
            // Sized for every entry, though only the first positionCount slots get filled. Slots
            // hold DisposeMenuItem values packed without the skipped entries, and each run's
            // previousFilter field is an index into this packed order.
            int[] positions = new int[previousFilter.ChangeDrive.Length];
            CommandStream currentScript = null;
            List<CommandStream> scripts = new List<CommandStream>();
            int positionCount = 0;

            int currentOrder = -1;
            for (int i = 0; i < previousFilter.ChangeDrive.Length; i++)
            {
                if (previousFilter.ChangeDrive[i].ResolveConnection != -1)
                {
                    // A run starts only when the level differs from that of the previous kept
                    // entry, so two stretches at the same level that are separated only by -1
                    // entries merge into one run.
                    if (currentOrder != previousFilter.ChangeDrive[i].ResolveConnection)
                    {
                        currentScript = new CommandStream();
                        scripts.Add(currentScript);
                        currentScript.previousFilter = positionCount;
                        currentScript.firstValues = 1;
                        // Even levels map to LeftToRight and odd levels to RightToLeft; for
                        // example, level 2 gives LeftToRight and level 3 gives RightToLeft.
                        currentScript.lockHandle = previousFilter.ChangeDrive[i].ResolveConnection % 2 == 0 ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
                        currentOrder = previousFilter.ChangeDrive[i].ResolveConnection;
                    }
                    else
                    {
                        currentScript.firstValues++;
                    }
                    positions[positionCount] = previousFilter.ChangeDrive[i].DisposeMenuItem;
                    positionCount++;
                }
            }

            for (int i = 0; i < scripts.Count; i++)
            {
                scripts[i].nextPath = new int[scripts[i].firstValues];
                // Buffer.BlockCopy counts in bytes, so both the source offset and the length are
                // multiplied by 4, the size of an int; a run starting at packed index 3 with 2
                // items copies bytes 12 to 19.
                Buffer.BlockCopy(positions, 4 * scripts[i].previousFilter, scripts[i].nextPath, 0, 4 * scripts[i].firstValues);
            }

            // Reversal swaps only whole runs; the positions inside each run keep their array
            // order.
            if (firstValues == PdfTextDirection.RightToLeft)
            {
                scripts.Reverse();
            }
            return scripts;
        }

        /// <summary>
        /// Entry point for a full resolve. It sets PrintForm to 125, the ceiling ConnectCommand
        /// allows for odd levels (ViewForm allows one less for even levels), and returns FreePane's
        /// 1 or -4.
        /// </summary>
        internal static int UnregisterConfig(EditorSerializer previousFilter)
        {
            previousFilter.PrintForm = 125;
            return FreePane(previousFilter);
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Runs the passes in a fixed order and returns -4 at the first one that does not report 1;
        /// the EditorSerializer then keeps whatever that pass and the earlier ones wrote. The order
        /// matters because each pass reads what the previous ones left: levels from ProcessBookmark
        /// feed PublishIcon's removals, blocks from ResolveMenu feed ChangeMenu's scripts, and
        /// RemoveTextFile reverses using the final levels. In the shown code, a result other than 1
        /// can come only from DeleteNetwork, either directly or through ToggleBuilder.
        /// </summary>
        internal static int FreePane(EditorSerializer previousFilter)
        {
            if (InsertNetwork(previousFilter) != 1)
            {
                return -4;
            }
            if (ProcessBookmark(previousFilter) != 1)
            {
                return -4;
            }
            if (PublishIcon(previousFilter) != 1)
            {
                return -4;
            }
            if (ResolveMenu(previousFilter) != 1)
            {
                return -4;
            }
            if (ChangeMenu(previousFilter) != 1)
            {
                return -4;
            }
            if (ToggleBuilder(previousFilter) != 1)
            {
                return -4;
            }
            // These three rule-table passes follow the seven run by ToggleBuilder, so they see the
            // categories those seven have already rewritten in every script.
            if (DeleteNetwork(previousFilter, SolutionCollection.parentPropStore) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.valuesAvailable) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.lineCache) != 1)
            {
                return -4;
            }
            // UpdatePath has to follow all the category rules, because it raises levels from the
            // final lockHandle and childManager categories and from the InsertResource flags those
            // rules set.
            if (UpdatePath(previousFilter) != 1)
            {
                return -4;
            }
            if (DeployStore(previousFilter) != 1)
            {
                return -4;
            }
            if (RemoveTextFile(previousFilter) != 1)
            {
                return -4;
            }

            return 1;
        }

        /// <summary>
        /// Applies one rule-table pass to every script in the chain headed by GeneratePlugin. It
        /// returns 0 if the pass returned -1 for the last script it ran on, and 1 otherwise,
        /// including when there are no scripts. A single ServerResolver is refilled for each
        /// script, so only the five fields copied below are fresh per call; anything else a pass
        /// leaves on it carries over to the next script.
        /// </summary>
        private static int DeleteNetwork(EditorSerializer previousFilter, SolutionCollection firstValues)
        {
            PartitionCollection scriptPass;
            ServerResolver deploymentContext = new ServerResolver ();
            // The enum's integer value is the table index; a value of 3, for example, selects the
            // fourth entry, the one built around ExitReference.
            scriptPass = SymbolOptions.previousFilter[(int)firstValues];

            previousFilter.SplitVector = 0;
            int result = 1;

            ControlResolver validationScript = previousFilter.GeneratePlugin;
            while (validationScript != null)
            {
                // Maps the script onto the pass context: its instruction array and its count, its
                // InsertResource, and the edge categories SplitVector and OrderBuilder that
                // ViewResource set on it.
                deploymentContext.DeleteNetwork = validationScript.OrderServer;
                deploymentContext.ToggleBuilder = validationScript.ProcessBookmark;
                deploymentContext.InsertNetwork = validationScript.InsertResource;
                deploymentContext.SearchDeployment = validationScript.SplitVector;
                deploymentContext.ClonePackage = validationScript.OrderBuilder;

                result = scriptPass.FreePane (deploymentContext);

                if (result == 1)
                {
                    previousFilter.SplitVector = 1;
                }
                else
                    if (result == -1)
                    {
                        // Only -1 stops the remaining scripts. A 0 result, which several passes
                        // use for no change, leaves the flag as it was and moves on to the next
                        // script.
                        break;
                    }

                validationScript = validationScript.ClonePackage;
            }

            // The stage marker is written whatever the passes returned, including after an early
            // stop on -1, so InsertResource names the last rule attempted.
            switch (firstValues)
            {
                case SolutionCollection.previousFilter:
                    previousFilter.InsertResource = ImageInfo.parentPropStore;
                    break;

                case SolutionCollection.firstValues:
                    previousFilter.InsertResource = ImageInfo.valuesAvailable;
                    break;

                case SolutionCollection.lockHandle:
                    previousFilter.InsertResource = ImageInfo.lineCache;
                    break;

                case SolutionCollection.nextPath:
                    previousFilter.InsertResource = ImageInfo.syncObjectPosition;
                    break;

                case SolutionCollection.childManager:
                    previousFilter.InsertResource = ImageInfo.lockInitialized;
                    break;

                case SolutionCollection.variableDisposed:
                    previousFilter.InsertResource = ImageInfo.childVersion;
                    break;

                case SolutionCollection.urlPosition:
                    previousFilter.InsertResource = ImageInfo.currentValues;
                    break;

                case SolutionCollection.parentPropStore:
                    previousFilter.InsertResource = ImageInfo.previousNames;
                    break;

                case SolutionCollection.valuesAvailable:
                    previousFilter.InsertResource = ImageInfo.firstPropStore;
                    break;

                case SolutionCollection.lineCache:
                    previousFilter.InsertResource = ImageInfo.propStorePosition;
                    break;

                default:
                    break;
            }

            // Any final result other than -1, including 0, counts as success for FreePane and
            // ToggleBuilder.
            return result == -1 ? 0 : 1;
        }

        /// <summary>
        /// Runs the first seven rule-table passes over all scripts, in enum order, and returns -4
        /// at the first DeleteNetwork that does not return 1. Each later pass sees the categories
        /// the earlier ones rewrote.
        /// </summary>
        private static int ToggleBuilder(EditorSerializer previousFilter)
        {
            if (DeleteNetwork(previousFilter, SolutionCollection.previousFilter) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.firstValues) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.lockHandle) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.nextPath) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.childManager) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.variableDisposed) != 1)
            {
                return -4;
            }
            if (DeleteNetwork(previousFilter, SolutionCollection.urlPosition) != 1)
            {
                return -4;
            }

            return 1;
        }

        /// <summary>
        /// Chooses the base level stored in ResolveConnection. ActivatorFactory.firstValues forces
        /// 1, ActivatorFactory.lockHandle derives it from the first decisive entry, and any other
        /// OrderServer keeps the existing value. In every case it marks the EditorSerializer
        /// changed and returns 1.
        /// </summary>
        private static int InsertNetwork(EditorSerializer previousFilter)
        {
            if (previousFilter.OrderServer == ActivatorFactory.firstValues)
            {
                previousFilter.ResolveConnection = 1;
            }
            else
                if (previousFilter.OrderServer == ActivatorFactory.lockHandle)
                {
                    // Looks for the first lockHandle, childManager or currentValues entry. A
                    // lockHandle ends the scan with the level unchanged, the other two set level
                    // 1, and entries of any other category are passed over.
                    for (int i = 0; i < previousFilter.ChangeDrive.Length; i++)
                    {
                    XmlFileToken category = previousFilter.ChangeDrive[i].ProcessBookmark;
                    if (category == XmlFileToken.lockHandle)
                        {
                            break;
                        }
                    if (category == XmlFileToken.childManager ||
                            category == XmlFileToken.currentValues)
                        {
                            previousFilter.ResolveConnection = 1;
                            break;
                        }
                    else if (previousFilter.ChangeDrive[i].SplitVector)
                        {
                            // An entry with SplitVector set opens a nested stretch, which is
                            // skipped as a whole through ClonePackage. If the stretch has no
                            // matching nameLength, the scan ends there and the level stays as it
                            // was.
                            int partitionEndIndex;
                            if (!ClonePackage(i, previousFilter.ChangeDrive, out partitionEndIndex))
                            {
                                break;
                            }
                            // Jumping to the matching nameLength index lets the loop's i++ resume
                            // just past it; for an opener at 2 closed at 5, scanning continues at
                            // 6.
                            i = partitionEndIndex;
                        }
                    }
                }

            previousFilter.SplitVector = 1;
            previousFilter.InsertResource = ImageInfo.lockHandle;
            return 1;
        }

        /// <summary>
        /// Makes the same base-level choice as InsertNetwork, but scans only the first UpdatePath
        /// entries and does not skip nested stretches, so a decisive category inside one of them
        /// can set the level here.
        /// </summary>
        private static int SearchDeployment(EditorSerializer previousFilter)
        {
            if (previousFilter.OrderServer == ActivatorFactory.firstValues)
            {
                previousFilter.ResolveConnection = 1;
            }
            else
                if (previousFilter.OrderServer == ActivatorFactory.lockHandle)
                {
                    ActivatorLoader[] instructions = previousFilter.ChangeDrive;
                    for (int i = 0, n = previousFilter.UpdatePath; i < n; i++)
                    {
                    XmlFileToken category = instructions[i].ProcessBookmark;
                    if (category == XmlFileToken.lockHandle)
                        {
                            break;
                        }
                    if (category == XmlFileToken.childManager ||
                            category == XmlFileToken.currentValues)
                        {
                            previousFilter.ResolveConnection = 1;
                            break;
                        }
                    }
                }

            previousFilter.SplitVector = 1;
            previousFilter.InsertResource = ImageInfo.lockHandle;
            return 1;
        }

        /// <summary>
        /// Finds the nameLength entry that closes the opener at index previousFilter and returns
        /// its index through lockHandle. Depth starts at 1; each later entry with SplitVector set
        /// adds one and each nameLength removes one. The result is true once depth reaches 0, and
        /// false with -1 if the array ends first. Example: opener at 2, then opener at 3,
        /// nameLength at 4 and nameLength at 5 give depths 2, 1 and 0, so 5 is returned.
        /// </summary>
        private static bool ClonePackage(int previousFilter, ActivatorLoader[] firstValues, out int lockHandle)
        {
            lockHandle = -1;

            int unbalancedStartCount = 1;
            previousFilter++;

            while (previousFilter < firstValues.Length)
            {
                // The nameLength test comes first, so an entry that is nameLength and also has
                // SplitVector set only closes.
                if (firstValues[previousFilter].ProcessBookmark == XmlFileToken.nameLength)
                {
                    unbalancedStartCount--;

                    if (unbalancedStartCount == 0)
                    {
                        lockHandle = previousFilter;
                        return true;
                    }
                }
                else if (firstValues[previousFilter].SplitVector)
                {
                    unbalancedStartCount++;
                }
                previousFilter++;
            }

            return false;
        }

        /// <summary>
        /// Scans backward from firstValues-1 down to lockHandle to see whether the
        /// propStorePosition at firstValues has a matching opener. Each propStorePosition passed
        /// adds one to the depth, and each activeSession, containerAvailable, nextCaption or
        /// previousOptions removes one; reaching 0 means a match. Example: for opener,
        /// propStorePosition, propStorePosition, checking the entry at 2 gives depth 2 and then 1,
        /// so the result is false.
        /// </summary>
        private static bool DisconnectPartition(ActivatorLoader[] previousFilter, int firstValues, int lockHandle)
        {
            int unbalancedGroupEndCount = 1;
            for (int i = firstValues - 1; i >= lockHandle; i--)
            {
                XmlFileToken category = previousFilter[i].ProcessBookmark;
                if (category == XmlFileToken.propStorePosition)
                {
                    unbalancedGroupEndCount++;
                }
                else
                    if (category == XmlFileToken.activeSession ||
                        category == XmlFileToken.containerAvailable ||
                        category == XmlFileToken.nextCaption || category == XmlFileToken.previousOptions)
                    {
                        unbalancedGroupEndCount--;
                        if (unbalancedGroupEndCount == 0)
                        {
                            return true;
                        }
                    }
            }

            return false;
        }

        /// <summary>
        /// Assigns levels in one forward pass with an ActivatorLayout, treating only the four
        /// openers, propStorePosition, syncObjectPosition and firstPropStore specially. buildIndent
        /// is the level given to ordinary entries and lastScriptType is the override applied to
        /// them. Both are handed to the layout when an opener takes effect and are restored from
        /// layout.DeleteNetwork() at a matched propStorePosition. It returns 1 with stage nextPath.
        /// </summary>
        private static int DisposeMenuItem(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;

            int buildIndent = previousFilter.ResolveConnection;
            MenuSerializer lastScriptType = MenuSerializer.previousFilter;
            ActivatorLayout layout = new ActivatorLayout();

            for (int i = 0; i < previousFilter.ChangeDrive.Length; i++)
            {
                ActivatorLoader instruction = previousFilter.ChangeDrive[i];
                XmlFileToken instructionType = instruction.ProcessBookmark;
                switch (instructionType)
                {
                    case XmlFileToken.containerAvailable:
                    {
                        // containerAvailable and previousOptions ask ConnectCommand for the next
                        // odd level, and activeSession and nextCaption ask ViewForm for the next
                        // even one. A result of -1 means the ceiling would be passed; the opener
                        // is then ignored and the level and override stay as they were.
                        int newIndent = ConnectCommand(previousFilter, buildIndent);
                        if (newIndent == -1)
                        {
                            break;
                        }
                        // The old level and override are recorded in the layout before buildIndent
                        // moves, so the matching propStorePosition can bring them back.
                        VectorInvoker newScriptType = layout.IncreaseTreeNode(buildIndent, lastScriptType);
                        layout.FreePane(previousFilter, newScriptType);
                        buildIndent = newIndent;
                        lastScriptType = MenuSerializer.previousFilter;
                        break;
                    }
                    case XmlFileToken.activeSession:
                    {
                        int newIndent = ViewForm(previousFilter, buildIndent);
                        if (newIndent == -1)
                        {
                            break;
                        }
                        VectorInvoker newScriptType = layout.IncreaseTreeNode(buildIndent, lastScriptType);
                        layout.FreePane(previousFilter, newScriptType);
                        buildIndent = newIndent;
                        lastScriptType = MenuSerializer.previousFilter;
                        break;
                    }
                    case XmlFileToken.previousOptions:
                    {
                        int newIndent = ConnectCommand(previousFilter, buildIndent);
                        if (newIndent == -1)
                        {
                            break;
                        }
                        VectorInvoker newScriptType = layout.IncreaseTreeNode(buildIndent, lastScriptType);
                        layout.FreePane(previousFilter, newScriptType);
                        buildIndent = newIndent;
                        // previousOptions sets the override lockHandle, which turns later ordinary
                        // entries into childManager; the firstValues override set by nextCaption
                        // turns them into lockHandle.
                        lastScriptType = MenuSerializer.lockHandle;
                        break;
                    }
                    case XmlFileToken.nextCaption:
                    {
                        int newIndent = ViewForm(previousFilter, buildIndent);
                        if (newIndent == -1)
                        {
                            break;
                        }
                        VectorInvoker newScriptType = layout.IncreaseTreeNode(buildIndent, lastScriptType);
                        layout.FreePane(previousFilter, newScriptType);
                        buildIndent = newIndent;
                        lastScriptType = MenuSerializer.firstValues;
                        break;
                    }
                    case XmlFileToken.propStorePosition:
                    {
                        // A propStorePosition with no matching opener earlier in the array leaves
                        // the layout and the current level as they are.
                        if (!DisconnectPartition(previousFilter.ChangeDrive, i, 0))
                        {
                            break;
                        }
                        VectorInvoker indentParams = layout.DeleteNetwork();
                        buildIndent = indentParams.UnregisterConfig;
                        lastScriptType = indentParams.FreePane;
                        break;
                    }
                    case XmlFileToken.syncObjectPosition:
                        // syncObjectPosition entries take the base level rather than the current
                        // nested one.
                        instruction.ResolveConnection = previousFilter.ResolveConnection;
                        previousFilter.SplitVector = 1;
                        break;
                    case XmlFileToken.firstPropStore:
                        break;
                    default:
                        // Ordinary entries take the current level and, under an override, get
                        // their category replaced and InsertResource cleared; for example, at
                        // level 3 under lockHandle an entry becomes childManager at level 3.
                        instruction.ResolveConnection = buildIndent;
                        if (lastScriptType == MenuSerializer.lockHandle)
                        {
                            instruction.ProcessBookmark = XmlFileToken.childManager;
                            instruction.InsertResource = false;
                        }
                        else 
                            if (lastScriptType == MenuSerializer.firstValues)
                            {
                                instruction.ProcessBookmark = XmlFileToken.lockHandle;
                                instruction.InsertResource = false;
                            }
                        previousFilter.SplitVector = 1;
                        break;
                }
            }

            previousFilter.InsertResource = ImageInfo.nextPath;
            return 1;
        }

        /// <summary>
        /// Resolves each entry's level with an ActivatorLayout that starts from an entry for the
        /// base level, with no override and the flag false. The four openers and the flagged
        /// categories logMap, handlerInstance and firstSession add layout entries when the next
        /// level fits. Those that do not fit are counted instead, so their closers can be matched
        /// without changing the layout. It returns 1 with stage nextPath.
        /// </summary>
        private static int ProcessBookmark(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;
            XmlFileToken instructionType;

            // nestLevel counts the flagged entries currently applied. blockCount counts flagged
            // openers that were not applied. scriptsToModify counts unflagged openers that were
            // not applied while blockCount was 0.
            int nestLevel, blockCount, scriptsToModify, scriptIndex;
            ActivatorLayout layout = new ActivatorLayout();
            VectorInvoker scriptParams = layout.UnregisterConfig(previousFilter.ResolveConnection, MenuSerializer.previousFilter, false);
            layout.FreePane(previousFilter, scriptParams);

            blockCount = 0;
            nestLevel = 0;
            scriptsToModify = 0;

            for (int i = 0; i < previousFilter.ChangeDrive.Length; i++)
            {
                instructionType = previousFilter.ChangeDrive[i].ProcessBookmark;
                switch (instructionType)
                {
                    case XmlFileToken.containerAvailable:
                        scriptParams = layout.ToggleBuilder();
                        scriptIndex = ConnectCommand(previousFilter, scriptParams.UnregisterConfig);
                        // An opener is applied only while nothing has overflowed. Once blockCount
                        // or scriptsToModify is non-zero, later openers are skipped too.
                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.previousFilter, false);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                            if (blockCount == 0)
                            {
                                // A skipped opener is counted here only when no flagged opener is
                                // pending in blockCount, so the counts stay separate.
                                scriptsToModify++;
                            }
                        break;
                    case XmlFileToken.activeSession:
                        scriptParams = layout.ToggleBuilder();
                        scriptIndex = ViewForm(previousFilter, scriptParams.UnregisterConfig);
                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.previousFilter, false);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                            if (blockCount == 0)
                            {
                                scriptsToModify++;
                            }
                        break;
                    case XmlFileToken.previousOptions:
                        scriptParams = layout.ToggleBuilder();
                        scriptIndex = ConnectCommand(previousFilter, scriptParams.UnregisterConfig);
                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.lockHandle, false);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                            if (blockCount == 0)
                            {
                                scriptsToModify++;
                            }
                        break;
                    case XmlFileToken.nextCaption:
                        scriptParams = layout.ToggleBuilder();
                        scriptIndex = ViewForm(previousFilter, scriptParams.UnregisterConfig);
                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.firstValues, false);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                            if (blockCount == 0)
                            {
                                scriptsToModify++;
                            }
                        break;
                    case XmlFileToken.logMap:
                        scriptParams = layout.ToggleBuilder();
                        // The flagged opener itself takes the level and override in force before
                        // its own entry is added; an override replaces its category with
                        // lockHandle for firstValues, or with childManager otherwise.
                        previousFilter.ChangeDrive[i].ResolveConnection = scriptParams.UnregisterConfig;
                        if (scriptParams.FreePane != MenuSerializer.previousFilter)
                        {
                            previousFilter.ChangeDrive[i].ProcessBookmark = scriptParams.FreePane == MenuSerializer.firstValues ? XmlFileToken.lockHandle : XmlFileToken.childManager;
                        }
                        previousFilter.SplitVector = 1;
                        scriptIndex = ConnectCommand(previousFilter, scriptParams.UnregisterConfig);
                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            // nestLevel records applied flagged openers, so a nameLength unwinds
                            // only when one exists; a flagged opener that does not fit goes to
                            // blockCount instead.
                            nestLevel++;
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.previousFilter, true);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                        {
                            blockCount++;
                        }
                        break;
                    case XmlFileToken.handlerInstance:
                        scriptParams = layout.ToggleBuilder();
                        previousFilter.ChangeDrive[i].ResolveConnection = scriptParams.UnregisterConfig;
                        if (scriptParams.FreePane != MenuSerializer.previousFilter)
                        {
                            previousFilter.ChangeDrive[i].ProcessBookmark = scriptParams.FreePane == MenuSerializer.firstValues ? XmlFileToken.lockHandle : XmlFileToken.childManager;
                        }
                        previousFilter.SplitVector = 1;
                        scriptIndex = ViewForm(previousFilter, scriptParams.UnregisterConfig);
                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            nestLevel++;
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.previousFilter, true);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                        {
                            blockCount++;
                        }
                        break;
                    case XmlFileToken.firstSession:
                        int secondLayer, balanceScore;
                        if (ClonePackage(i, previousFilter.ChangeDrive, out secondLayer))
                        {
                            // firstSession picks its direction from the first decisive category
                            // between itself and its matching nameLength, or up to the array end
                            // if there is none. UnregisterVector returns 1 for childManager or
                            // currentValues, which selects the next odd level, and 0 otherwise,
                            // which selects the next even level.
                            balanceScore = UnregisterVector(previousFilter.ChangeDrive, i + 1, secondLayer);
                        }
                        else
                        {
                            balanceScore = UnregisterVector(previousFilter.ChangeDrive, i + 1, previousFilter.ChangeDrive.Length);
                        }

                        scriptParams = layout.ToggleBuilder();
                        previousFilter.ChangeDrive[i].ResolveConnection = scriptParams.UnregisterConfig;
                        if (scriptParams.FreePane != MenuSerializer.previousFilter)
                        {
                            previousFilter.ChangeDrive[i].ProcessBookmark = scriptParams.FreePane == MenuSerializer.firstValues ? XmlFileToken.lockHandle : XmlFileToken.childManager;
                        }
                        previousFilter.SplitVector = 1;

                        if (balanceScore == 1)
                        {
                            scriptIndex = ConnectCommand(previousFilter, scriptParams.UnregisterConfig);
                        }
                        else
                        {
                            scriptIndex = ViewForm(previousFilter, scriptParams.UnregisterConfig);
                        }

                        if (scriptIndex != -1 && blockCount == 0 && scriptsToModify == 0)
                        {
                            nestLevel++;
                            scriptParams = layout.UnregisterConfig(scriptIndex, MenuSerializer.previousFilter, true);
                            layout.FreePane(previousFilter, scriptParams);
                        }
                        else
                        {
                            blockCount++;
                        }
                        break;
                    case XmlFileToken.nameLength:

                        // A nameLength first cancels a flagged opener that was not applied.
                        // Otherwise, if a flagged entry is applied, it clears scriptsToModify and
                        // removes layout entries down to and including the most recent flagged
                        // one.
                        if (blockCount > 0)
                        {
                            blockCount--;
                        }
                        else
                            if (nestLevel != 0)
                            {
                                scriptsToModify = 0;
                                bool skipNormalCorrection = true;
                                // Unflagged entries are removed one at a time. The loop stops when
                                // ToggleBuilder() returns an entry with DeleteNetwork set, and the
                                // call after the loop then removes that entry.
                                while (skipNormalCorrection)
                                {
                                    scriptParams = layout.ToggleBuilder();
                                    if (!scriptParams.DeleteNetwork)
                                    {
                                        scriptParams = layout.DeleteNetwork();
                                    }
                                    else
                                    {
                                        skipNormalCorrection = false;
                                    }
                                }
                                scriptParams = layout.DeleteNetwork();
                                nestLevel--;
                            }
                        // The nameLength takes the level and override in force after the
                        // unwinding, which is the level outside the stretch it closes.
                        scriptParams = layout.ToggleBuilder();
                        previousFilter.ChangeDrive[i].ResolveConnection = scriptParams.UnregisterConfig;
                        if (scriptParams.FreePane != MenuSerializer.previousFilter)
                        {
                            previousFilter.ChangeDrive[i].ProcessBookmark = scriptParams.FreePane == MenuSerializer.firstValues ? XmlFileToken.lockHandle : XmlFileToken.childManager;
                        }
                        previousFilter.SplitVector = 1;

                        break;
                    case XmlFileToken.propStorePosition:
                        if (blockCount > 0)
                        {
                            // Here continue has the same effect as break, because nothing follows
                            // the switch in the loop body; a propStorePosition inside an unapplied
                            // flagged stretch is ignored.
                            continue;
                        }
                        else
                            if (scriptsToModify > 0)
                            {
                                // Closers first use up the count of unapplied openers, so they do
                                // not remove layout entries those openers never added.
                                scriptsToModify--;
                            }
                            else
                            {
                                scriptParams = layout.ToggleBuilder();
                                // An entry is removed only when it is unflagged and
                                // layout.AttachToolbar is at least 2; otherwise the closer changes
                                // nothing.
                                if (!scriptParams.DeleteNetwork && layout.AttachToolbar >= 2)
                                {
                                    scriptParams = layout.DeleteNetwork();
                                }
                            }
                        break;
                    case XmlFileToken.firstPropStore:
                        // A firstPropStore entry whose DisposeMenuItem is 0x200C or 0x200D copies
                        // the level of the entry before it. Other firstPropStore entries keep
                        // their level here and are set to -1 by PublishIcon.
                        if (i > 0 &&
                                (previousFilter.ChangeDrive[i].DisposeMenuItem == 0x200C ||
                                previousFilter.ChangeDrive[i].DisposeMenuItem == 0x200D))
                        {
                            previousFilter.ChangeDrive[i].ResolveConnection = previousFilter.ChangeDrive[i - 1].ResolveConnection;
                        }
                        break;
                    case XmlFileToken.syncObjectPosition:
                        previousFilter.ChangeDrive[i].ResolveConnection = previousFilter.ResolveConnection;
                        previousFilter.SplitVector = 1;
                        break;
                    default:
                        // Ordinary entries take the level of the entry ToggleBuilder() returns. An
                        // override replaces the category (a lockHandle override gives
                        // childManager, a firstValues override gives lockHandle) and clears
                        // InsertResource.
                        scriptParams = layout.ToggleBuilder();
                        previousFilter.ChangeDrive[i].ResolveConnection = scriptParams.UnregisterConfig;
                        if (scriptParams.FreePane == MenuSerializer.lockHandle)
                        {
                            previousFilter.ChangeDrive[i].ProcessBookmark = XmlFileToken.childManager;
                            previousFilter.ChangeDrive[i].InsertResource = false;
                        }
                        else 
                            if (scriptParams.FreePane == MenuSerializer.firstValues)
                            {
                                previousFilter.ChangeDrive[i].ProcessBookmark = XmlFileToken.lockHandle;
                                previousFilter.ChangeDrive[i].InsertResource = false;
                            }
                        previousFilter.SplitVector = 1;
                        break;
                }
            }
            previousFilter.InsertResource = ImageInfo.nextPath;
            return 1;
        }

        /// <summary>
        /// Marks entries as removed by setting ResolveConnection to -1. This applies to
        /// containerAvailable, previousOptions, activeSession, nextCaption and propStorePosition
        /// entries, and to firstPropStore entries other than those with DisposeMenuItem 0x200C or
        /// 0x200D. Any entry at -1 afterwards, including one already there, also gets ChangeDrive
        /// and ResolveMenu set to -1. It returns 1 with stage childManager.
        /// </summary>
        private static int PublishIcon(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;

            for (int i = 0; i < previousFilter.ChangeDrive.Length; i++)
            {
                XmlFileToken instructionType = previousFilter.ChangeDrive[i].ProcessBookmark;
                switch (instructionType)
                {
                    case XmlFileToken.firstPropStore:
                        // Entries with DisposeMenuItem 0x200C or 0x200D are kept, because
                        // ProcessBookmark gave them their neighbour's level.
                        if (previousFilter.ChangeDrive[i].DisposeMenuItem != 0x200C &&
                            previousFilter.ChangeDrive[i].DisposeMenuItem != 0x200D)
                        {
                            previousFilter.ChangeDrive[i].ResolveConnection = -1;
                            previousFilter.SplitVector = 1;
                        }
                        break;
                    case XmlFileToken.containerAvailable:
                    case XmlFileToken.previousOptions:
                    case XmlFileToken.activeSession:
                    case XmlFileToken.nextCaption:
                    case XmlFileToken.propStorePosition:
                        previousFilter.ChangeDrive[i].ResolveConnection = -1;
                        previousFilter.SplitVector = 1;
                        break;
                    default:
                        break;
                }
                if (previousFilter.ChangeDrive[i].ResolveConnection == -1)
                {
                    previousFilter.ChangeDrive[i].ChangeDrive = -1;
                    previousFilter.ChangeDrive[i].ResolveMenu = -1;
                }
            }

            previousFilter.InsertResource = ImageInfo.childManager;
            return 1;
        }

        /// <summary>
        /// Looks through PathManager slots 1 to 63 for one whose IncreaseTreeNode equals
        /// lockHandle. On a match it adds to the ViewToken a ConditionService built from the slot's
        /// UnregisterConfig and the offset nextPath, calls PathManager.UnregisterConfig on that
        /// slot and returns 1. It returns 0 when FreePane reports 0 for a slot or when none of the
        /// 63 slots matches.
        /// </summary>
        private static int InsertResource(PathManager previousFilter, ViewToken firstValues, int lockHandle, int nextPath)
        {
            int registerIndex;
            DomainStack registerContent = null;
            for (registerIndex = 1; registerIndex <= 63; registerIndex++)
            {
                if (previousFilter.FreePane(ref registerContent, registerIndex) == 0)
                {
                    return 0;
                }

                // A mismatch gets through only in the two cross pairs, a slot value of 0x232A with
                // lockHandle 0x3009 or 0x3009 with 0x232A; every other mismatch moves on to the
                // next slot.
                if (registerContent.IncreaseTreeNode != lockHandle)
                {
                    if (registerContent.IncreaseTreeNode != 0x232A || lockHandle != 0x3009)
                    {
                        if (registerContent.IncreaseTreeNode != 0x3009 || lockHandle != 0x232A)
                        {
                            continue;
                        }
                    }
                }

                ConditionService jump = new ConditionService(registerContent.UnregisterConfig, nextPath);
                firstValues.AttachToolbar(jump);
                previousFilter.UnregisterConfig(registerIndex);
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Pairs up the entries of one script through a PathManager and a ViewToken. Only entries
        /// of category nextPath whose OrderServer is not ProcessProvider.lockHandle are used:
        /// ProcessProvider.previousFilter entries are added with their OrderBuilder and offset, and
        /// the others are matched by DisposeMenuItem through InsertResource. It returns 0 if an add
        /// fails or if ViewToken.UnregisterConfig is set afterwards. Otherwise it calls the
        /// ViewToken's FreePane, DeleteNetwork and IncreaseTreeNode and returns 1.
        /// </summary>
        private static int SplitVector(ServerResolver previousFilter)
        {
            PathManager deploymentCore = new PathManager();
            ViewToken executionStack = new ViewToken();
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int i = 0;
            int last = previousFilter.ToggleBuilder - 1;
            int result;
            // offset advances together with i, so it is the entry's index within the script's own
            // array, not within the EditorSerializer's full array.
            for (int offset = 0; i <= last; i++, offset++)
            {
                if (instructions[i].OrderServer != ProcessProvider.lockHandle && instructions[i].ProcessBookmark == XmlFileToken.nextPath)
                {
                    if (instructions[i].OrderServer == ProcessProvider.previousFilter)
                    {
                        if (deploymentCore.IncreaseTreeNode(instructions[i].OrderBuilder, offset) == 0)
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        result = InsertResource(deploymentCore, executionStack, instructions[i].DisposeMenuItem, offset);
                    }
                }
            }

            // Returning 0 does not stop DeleteNetwork's loop, which stops only on -1, so later
            // scripts are still processed.
            if (executionStack.UnregisterConfig)
            {
                return 0;
            }

            executionStack.FreePane();
            executionStack.DeleteNetwork(previousFilter);
            executionStack.IncreaseTreeNode();
            return 1;
        }

        /// <summary>
        /// Gives each entry whose category passes GeneratePlugin the category lockHandle when its
        /// nearest decisive neighbours on both sides are lockHandle. It gives such an entry
        /// childManager when both neighbours are childManager or have InsertResource set. The
        /// backward search runs to the script start and falls back to the before category
        /// SearchDeployment; the forward search runs to the last entry and falls back to
        /// ClonePackage. It returns 1 if anything changed.
        /// </summary>
        private static int OrderBuilder(ServerResolver previousFilter)
        {
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int i = 0;
            int last = previousFilter.ToggleBuilder - 1;
            for (int i2 = i; i2 <= last; i2++)
            {
                if (GeneratePlugin(instructions[i2].ProcessBookmark))
                {
                    // The scan runs forward and turns entries into lockHandle or childManager, so
                    // an entry set here becomes the decisive left neighbour of the next one. For
                    // example, lockHandle, nextPath, nextPath, lockHandle turns both middle
                    // entries into lockHandle.
                    if (ResolvePlugin(instructions, i, i2, previousFilter.SearchDeployment))
                    {
                        if (IncreaseDockingPane(instructions, last, i2, previousFilter.ClonePackage))
                        {
                            instructions[i2].ProcessBookmark = XmlFileToken.lockHandle;
                            result = 1;
                            continue;
                        }
                    }
                    // The childManager test runs whenever the lockHandle test did not match on
                    // both sides, and it counts entries with InsertResource set as childManager.
                    if (RebuildEditor(instructions, i, i2, previousFilter.SearchDeployment))
                    {
                        if (DisableTreeNode(instructions, last, i2, previousFilter.ClonePackage))
                        {
                            instructions[i2].ProcessBookmark = XmlFileToken.childManager;
                            result = 1;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gives each entry still in a GeneratePlugin category the category of its own level's
        /// parity: lockHandle for an even level, childManager for an odd one. For example, a
        /// nextPath entry at level 3 becomes childManager. It returns 1 if any entry changed.
        /// </summary>
        private static int OrderServer(ServerResolver previousFilter)
        {
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int i = 0;
            int last = previousFilter.ToggleBuilder - 1;
            for (int i2 = i; i2 <= last; i2++)
            {
                if (GeneratePlugin(instructions[i2].ProcessBookmark))
                {
                    if (instructions[i2].ResolveConnection % 2 == 0)
                    {
                        instructions[i2].ProcessBookmark = XmlFileToken.lockHandle;
                    }
                    else
                    {
                        instructions[i2].ProcessBookmark = XmlFileToken.childManager;
                    }
                    result = 1;
                }
            }
            return result;
        }

        /// <summary>
        /// A pass that changes nothing and returns 1. DeleteNetwork treats that as a change and
        /// sets the EditorSerializer's flag for each script it runs on.
        /// </summary>
        private static int ResolveConnection(ServerResolver previousFilter)
        {
            return 1;
        }

        /// <summary>
        /// Raises each kept entry's level from its final category and InsertResource flag. On an
        /// odd level, lockHandle or a flagged entry goes up by 1; on an even level, childManager
        /// goes up by 1 and otherwise a flagged entry goes up by 2. Examples: level 1 lockHandle
        /// becomes 2, level 0 childManager becomes 1, and a flagged level 0 lockHandle becomes 2.
        /// It returns 1 with stage activeSession.
        /// </summary>
        private static int UpdatePath(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;

            for (int i = 0; i < previousFilter.ChangeDrive.Length; i++)
            {
                if (previousFilter.ChangeDrive[i].ResolveConnection == -1)
                {
                    continue;
                }

                if (previousFilter.ChangeDrive[i].ResolveConnection % 2 == 1)
                {
                    if (previousFilter.ChangeDrive[i].ProcessBookmark == XmlFileToken.lockHandle || previousFilter.ChangeDrive[i].InsertResource)
                    {
                        previousFilter.ChangeDrive[i].ResolveConnection += 1;
                        previousFilter.SplitVector = 1;
                    }
                }
                else
                    if (previousFilter.ChangeDrive[i].ProcessBookmark == XmlFileToken.childManager)
                    {
                        // On an even level the childManager test comes first, so a flagged
                        // childManager rises by 1, not 2.
                        previousFilter.ChangeDrive[i].ResolveConnection += 1;
                        previousFilter.SplitVector = 1;
                    }
                    else if (previousFilter.ChangeDrive[i].InsertResource)
                    {
                        previousFilter.ChangeDrive[i].ResolveConnection += 2;
                        previousFilter.SplitVector = 1;
                    }
            }

            previousFilter.InsertResource = ImageInfo.activeSession;
            return 1;
        }

        /// <summary>
        /// Builds each script's flat instruction array by joining the ProcessBookmark slices
        /// PublishIcon through SplitVector of the DeploymentHelper on each node. The array is sized
        /// from the sum of the blocks' OrderServer counts, which is also stored in the script's
        /// ProcessBookmark. A null chain returns 1. A script whose total is 0 returns 0 at once,
        /// and later scripts are left without arrays.
        /// </summary>
        private static int ChangeDrive(ControlResolver previousFilter)
        {
            if (previousFilter == null)
            {
                return 1;
            }

            for (ControlResolver script = previousFilter; script != null; script = script.ClonePackage)
            {
                int instructionCount = 0;
                for (PathSite node = script.DisconnectPartition; node != null; node = node.IncreaseTreeNode)
                {
                    instructionCount += node.UnregisterConfig.OrderServer;
                }

                script.ProcessBookmark = instructionCount;
                if (instructionCount == 0)
                {
                    return 0;
                }

                ActivatorLoader[] instructions = new ActivatorLoader[instructionCount];
                int position = 0;
                for (PathSite node = script.DisconnectPartition; node != null; node = node.IncreaseTreeNode)
                {
                    DeploymentHelper block = node.UnregisterConfig;
                    // The array was sized from OrderServer, so each block's OrderServer must equal
                    // SplitVector - PublishIcon + 1 for these copies to fill it exactly.
                    for (int i = block.PublishIcon; i <= block.SplitVector; i++)
                    {
                        instructions[position] = block.ProcessBookmark[i];
                        position++;
                    }
                }

                script.OrderServer = instructions;
            }

            return 1;
        }

        /// <summary>
        /// Splits the instruction array into DeploymentHelper blocks of one level each and links
        /// them from ResolveMenu. A block whose entries are all removed gets no DeploymentHelper.
        /// OrderComponent then copies each block's slice, and DeployToolbox gives each block its
        /// edge categories. It returns OrderComponent's result when that is not 1, and otherwise 1
        /// with stage variableDisposed.
        /// </summary>
        private static int ResolveMenu(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;

            int blockIndex = 1;
            bool finished = false;
            int blockLevel, blockLength;
            int blockStart = 0;
            int nextStart = 0;
            while (!finished)
            {
                // Each call scans from blockStart to the array end and reports where the next
                // block starts; finished becomes true once the scan has passed the last entry.
                finished = GenerateAction(previousFilter.ChangeDrive, blockStart, previousFilter.ChangeDrive.Length - 1, out nextStart, out blockLevel, out blockLength);
                if (blockLevel != -1)
                {
                    DeploymentHelper block;
                    // The last block runs to the array end and so takes in any removed entries
                    // after its final kept entry; every other block ends just before nextStart.
                    if (finished)
                    {
                        block = ConnectView(blockIndex, previousFilter.ChangeDrive, blockStart, previousFilter.ChangeDrive.Length - 1, blockLevel, blockLength);
                    }
                    else
                    {
                        block = ConnectView(blockIndex, previousFilter.ChangeDrive, blockStart, nextStart - 1, blockLevel, blockLength);
                    }
                    ReplaceStream(previousFilter, block);
                }

                if (!finished)
                {
                    blockStart = nextStart;
                    // blockIndex advances even when no block was created, so block indexes can
                    // have gaps.
                    blockIndex++;
                }
            }

            int result = OrderComponent(previousFilter.ResolveMenu);
            if (result != 1)
            {
                return result;
            }

            DeployToolbox(previousFilter);
            previousFilter.SplitVector = 1;
            previousFilter.InsertResource = ImageInfo.variableDisposed;
            return 1;
        }

        /// <summary>
        /// Groups blocks into ControlResolver scripts numbered from 1, using each block's
        /// UpdatePath to hold the script number, with 0 meaning not yet placed. A block whose
        /// OrderBuilder entry has SplitVector set pulls in later blocks at the same level that
        /// begin with nameLength, each added as a PathSite node. This stops at the first added
        /// block whose OrderBuilder entry lacks the flag. ChangeDrive then builds the scripts'
        /// arrays and ViewResource their edge categories; the pass returns 1 with stage
        /// urlPosition.
        /// </summary>
        private static int ChangeMenu(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;

            int scriptCount = 0;
            for (DeploymentHelper block = previousFilter.ResolveMenu; block != null; block = block.DisposeMenuItem)
            {
                // Blocks already taken into an earlier script are skipped, so each block belongs
                // to at most one script.
                if (block.UpdatePath != 0)
                {
                    continue;
                }

                scriptCount++;
                // scriptCount is incremented first, so script numbers start at 1 and 0 stays free
                // to mark blocks not yet placed.
                ControlResolver script = new ControlResolver(scriptCount, block);
                CopyWindow(previousFilter, script);
                block.UpdatePath = scriptCount;

                if (block.OrderBuilder.SplitVector)
                {
                    DeploymentHelper nextBlock = block;
                    int blockLevel = block.ChangeDrive;
                    while (nextBlock.DisposeMenuItem != null)
                    {
                        nextBlock = nextBlock.DisposeMenuItem;
                        // Blocks at another level, already placed, or not beginning with
                        // nameLength are passed over; the search does not stop at them.
                        if (nextBlock.UpdatePath == 0 &&
                            nextBlock.ChangeDrive == blockLevel &&
                            ShowToolbox(nextBlock) == XmlFileToken.nameLength)
                        {
                            PathSite node = new PathSite();
                            nextBlock.UpdatePath = scriptCount;
                            node.UnregisterConfig = nextBlock;
                            BuildControl(script, node);
                            // The chain continues only while the newly added block's OrderBuilder
                            // entry also has SplitVector set.
                            if (!nextBlock.OrderBuilder.SplitVector)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            ChangeDrive(previousFilter.GeneratePlugin);
            ViewResource(previousFilter);
            previousFilter.SplitVector = 1;
            previousFilter.InsertResource = ImageInfo.urlPosition;
            return 1;
        }

        /// <summary>
        /// Lists the categories that the direction searches pass over instead of stopping at:
        /// nextPath, childVersion, lockInitialized, syncObjectPosition and the four from
        /// TestDirectory.
        /// </summary>
        private static bool GeneratePlugin(XmlFileToken previousFilter)
        {
            return previousFilter == XmlFileToken.nextPath ||
                   previousFilter == XmlFileToken.childVersion ||
                   previousFilter == XmlFileToken.lockInitialized ||
                   previousFilter == XmlFileToken.syncObjectPosition ||
                   TestDirectory(previousFilter);
        }

        /// <summary>
        /// Checks whether the nearest entry before lockHandle, scanning down to firstValues, has
        /// category nextPath; only level -1 entries are passed over. It returns false when
        /// lockHandle equals firstValues and when the first kept entry reached has some other
        /// category.
        /// </summary>
        private static bool AllocateConfig(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return false;
            }

            for (int i = lockHandle - 1; i >= firstValues; i--)
            {
                // The category is tested before the -1 check, so a removed entry of the target
                // category still counts as a match.
                if (previousFilter[i].ProcessBookmark == nextPath)
                {
                    return true;
                }
                if (previousFilter[i].ResolveConnection != -1)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Forward counterpart of AllocateConfig, scanning from lockHandle+1 to firstValues, which
        /// here is the last index; ExitReference uses both to require the same category on each
        /// side. It returns false when lockHandle is already the last index.
        /// </summary>
        private static bool SelectBookmark(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return false;
            }

            for (int i = lockHandle + 1; i <= firstValues; i++)
            {
                if (previousFilter[i].ProcessBookmark == nextPath)
                {
                    return true;
                }
                if (previousFilter[i].ResolveConnection != -1)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches backward from lockHandle-1 to firstValues for the nearest decisive entry:
        /// lockHandle gives true, removed entries and GeneratePlugin categories are passed over,
        /// and any other category gives false. If the start is reached, or lockHandle equals
        /// firstValues, the result is whether the fallback nextPath is lockHandle. Example:
        /// lockHandle, syncObjectPosition, target gives true, while childManager, target gives
        /// false.
        /// </summary>
        internal static bool ResolvePlugin(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return nextPath == XmlFileToken.lockHandle;
            }

            for (int i = lockHandle - 1; i >= firstValues; i--)
            {
                if (previousFilter[i].ProcessBookmark == XmlFileToken.lockHandle)
                {
                    return true;
                }
                else
                    if (previousFilter[i].ResolveConnection == -1)
                    {
                        continue;
                    }
                    else
                        if (GeneratePlugin(previousFilter[i].ProcessBookmark))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
            }

            return nextPath == XmlFileToken.lockHandle;
        }

        /// <summary>
        /// Forward counterpart of ResolvePlugin. It scans from lockHandle+1 to the last index
        /// firstValues and falls back to whether nextPath is lockHandle.
        /// </summary>
        private static bool IncreaseDockingPane(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return nextPath == XmlFileToken.lockHandle;
            }

            for (int i = lockHandle + 1; i <= firstValues; i++)
            {
                if (previousFilter[i].ProcessBookmark == XmlFileToken.lockHandle)
                {
                    return true;
                }
                else
                    if (previousFilter[i].ResolveConnection == -1)
                    {
                        continue;
                    }
                    else
                        if (GeneratePlugin(previousFilter[i].ProcessBookmark))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
            }

            return nextPath == XmlFileToken.lockHandle;
        }

        /// <summary>
        /// Same backward search as ResolvePlugin, but it looks for childManager and falls back to
        /// whether nextPath is childManager.
        /// </summary>
        private static bool FreeServer(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return nextPath == XmlFileToken.childManager;
            }

            for (int i = lockHandle - 1; i >= firstValues; i--)
            {
                if (previousFilter[i].ProcessBookmark == XmlFileToken.childManager)
                {
                    return true;
                }
                else
                    if (previousFilter[i].ResolveConnection == -1)
                    {
                        continue;
                    }
                    else
                        if (GeneratePlugin(previousFilter[i].ProcessBookmark))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
            }
            return nextPath == XmlFileToken.childManager;
        }

        /// <summary>
        /// Same forward search as IncreaseDockingPane, but it looks for childManager and falls back
        /// to whether nextPath is childManager.
        /// </summary>
        private static bool CloseQueue(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return nextPath == XmlFileToken.childManager;
            }

            for (int i = lockHandle + 1; i <= firstValues; i++)
            {
                if (previousFilter[i].ProcessBookmark == XmlFileToken.childManager)
                {
                    return true;
                }
                else
                    if (previousFilter[i].ResolveConnection == -1)
                    {
                        continue;
                    }
                    else
                        if (GeneratePlugin(previousFilter[i].ProcessBookmark))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
            }

            return nextPath == XmlFileToken.childManager;
        }

        /// <summary>
        /// Backward search like FreeServer, except that any kept or removed entry with
        /// InsertResource set also ends the search with true, whatever its category.
        /// </summary>
        internal static bool RebuildEditor(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return nextPath == XmlFileToken.childManager;
            }

            for (int i = lockHandle - 1; i >= firstValues; i--)
            {
                if (previousFilter[i].ProcessBookmark == XmlFileToken.childManager || previousFilter[i].InsertResource)
                {
                    return true;
                }
                else
                    if (previousFilter[i].ResolveConnection == -1)
                    {
                        continue;
                    }
                    else
                        if (GeneratePlugin(previousFilter[i].ProcessBookmark))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
            }
            return nextPath == XmlFileToken.childManager;
        }

        /// <summary>
        /// Forward counterpart of RebuildEditor, scanning to the last index firstValues with the
        /// same InsertResource rule.
        /// </summary>
        private static bool DisableTreeNode(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, XmlFileToken nextPath)
        {
            if (lockHandle == firstValues)
            {
                return nextPath == XmlFileToken.childManager;
            }

            for (int i = lockHandle + 1; i <= firstValues; i++)
            {
                if (previousFilter[i].ProcessBookmark == XmlFileToken.childManager || previousFilter[i].InsertResource)
                {
                    return true;
                }
                else
                    if (previousFilter[i].ResolveConnection == -1)
                    {
                        continue;
                    }
                    else
                        if (GeneratePlugin(previousFilter[i].ProcessBookmark))
                        {
                            continue;
                        }
                        else
                        {
                            return false;
                        }
            }

            return nextPath == XmlFileToken.childManager;
        }

        /// <summary>
        /// Appends a block to the list headed by ResolveMenu with tail ChangeMenu. The tail is read
        /// only when the head is set, so both must be updated together.
        /// </summary>
        private static void ReplaceStream(EditorSerializer previousFilter, DeploymentHelper firstValues)
        {
            if (previousFilter.ResolveMenu == null)
            {
                previousFilter.ResolveMenu = firstValues;
            }
            else
            {
                previousFilter.ChangeMenu.DisposeMenuItem = firstValues;
            }
            previousFilter.ChangeMenu = firstValues;
        }

        /// <summary>
        /// Appends a script to the chain headed by GeneratePlugin with tail AllocateConfig, linking
        /// the scripts through ClonePackage.
        /// </summary>
        private static void CopyWindow(EditorSerializer previousFilter, ControlResolver firstValues)
        {
            if (previousFilter.GeneratePlugin == null)
            {
                previousFilter.GeneratePlugin = firstValues;
            }
            else
            {
                previousFilter.AllocateConfig.ClonePackage = firstValues;
            }
            previousFilter.AllocateConfig = firstValues;
        }

        /// <summary>
        /// Appends a node to a script's list headed by DisconnectPartition with tail
        /// DisposeMenuItem, linking the nodes through IncreaseTreeNode.
        /// </summary>
        private static void BuildControl(ControlResolver previousFilter, PathSite firstValues)
        {
            if (previousFilter.DisconnectPartition == null)
            {
                previousFilter.DisconnectPartition = firstValues;
            }
            else
            {
                previousFilter.DisposeMenuItem.IncreaseTreeNode = firstValues;
            }
            previousFilter.DisposeMenuItem = firstValues;
        }

        /// <summary>
        /// Replaces each previousNames entry with the category of the nearest earlier kept entry,
        /// starting from the script's before category SearchDeployment. It also sets InsertResource
        /// when that category is valuesAvailable or variableDisposed. Example: with
        /// SearchDeployment childManager, the entries previousNames, lockHandle, previousNames
        /// become childManager, lockHandle, lockHandle. It returns 1 if any entry changed.
        /// </summary>
        private static int OrderSymbol(ServerResolver previousFilter)
        {
            XmlFileToken prevCategory;
            int result = 0;

            prevCategory = previousFilter.SearchDeployment;

            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            for (int i = 0, last = previousFilter.ToggleBuilder; i < last; i++)
            {
                if (instructions[i].ProcessBookmark == XmlFileToken.previousNames)
                {
                    instructions[i].ProcessBookmark = prevCategory;

                    if (prevCategory == XmlFileToken.valuesAvailable || prevCategory == XmlFileToken.variableDisposed)
                        instructions[i].InsertResource = true;

                    result = 1;
                }
                else
                {
                    // Removed entries do not update prevCategory, and a replaced entry leaves it
                    // as it was, since it already equals the category just copied.
                    if (instructions[i].ResolveConnection != -1)
                    {
                        prevCategory = instructions[i].ProcessBookmark;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the script backward. Each variableDisposed whose nearest earlier lockHandle,
        /// childManager or currentValues entry is currentValues becomes valuesAvailable. When there
        /// is no such earlier entry, the before category SearchDeployment decides. It returns 1 if
        /// any entry changed.
        /// </summary>
        private static int PrintForm(ServerResolver previousFilter)
        {
            XmlFileToken lastCategory;
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            for (int i = previousFilter.ToggleBuilder - 1; i >= 0; i--)
            {
                if (instructions[i].ProcessBookmark == XmlFileToken.variableDisposed)
                {
                    lastCategory = previousFilter.SearchDeployment;

                    if (i > 0)
                    {
                        // This search looks only at categories, so a removed entry of one of those
                        // three categories still decides.
                        for (int j = i - 1; j >= 0; j--)
                        {
                        XmlFileToken category = instructions[j].ProcessBookmark;
                        if (category == XmlFileToken.lockHandle ||
                                category == XmlFileToken.childManager ||
                                category == XmlFileToken.currentValues)
                            {
                                lastCategory = instructions[j].ProcessBookmark;
                                break;
                            }
                        }
                    }

                    if (lastCategory == XmlFileToken.currentValues)
                    {
                        instructions[i].ProcessBookmark = XmlFileToken.valuesAvailable;
                        result = 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Turns currentValues entries into childManager, and gives firstPropStore entries with
        /// DisposeMenuItem 0x200C or 0x200D the category of the entry before them. The scan runs
        /// forward, so a copy sees an already converted neighbour: currentValues followed by such a
        /// firstPropStore ends as childManager, childManager. It returns 1 if any entry changed.
        /// </summary>
        private static int AllocateVector(ServerResolver previousFilter)
        {
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            for (int i = previousFilter.ToggleBuilder - 1, j = 0; j <= i; j++)
            {
                if (instructions[j].ProcessBookmark == XmlFileToken.currentValues)
                {
                    instructions[j].ProcessBookmark = XmlFileToken.childManager;
                    result = 1;
                }
                else if (instructions[j].ProcessBookmark == XmlFileToken.firstPropStore && j > 0 &&
                    (instructions[j].DisposeMenuItem == 0x200C ||
                    instructions[j].DisposeMenuItem == 0x200D))
                {
                    // The j > 0 test excludes index 0, which has no entry before it to copy from.
                    instructions[j].ProcessBookmark = instructions[j - 1].ProcessBookmark;
                    result = 1;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a urlPosition or lineCache entry into the category its nearest kept neighbours on
        /// both sides share. urlPosition changes only between two variableDisposed entries;
        /// lineCache changes between two variableDisposed entries or, failing that, between two
        /// valuesAvailable entries. Changed entries get InsertResource set. The scan runs forward,
        /// so an entry changed here can act as the left neighbour of the next.
        /// </summary>
        private static int ExitReference(ServerResolver previousFilter)
        {
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int i = 0;
            int last = previousFilter.ToggleBuilder - 1;
            for (int i2 = i; i2 <= last; i2++)
            {
                if (instructions[i2].ProcessBookmark == XmlFileToken.urlPosition)
                {
                    if (AllocateConfig(instructions, i, i2, XmlFileToken.variableDisposed) && SelectBookmark(instructions, last, i2, XmlFileToken.variableDisposed))
                    {
                        instructions[i2].ProcessBookmark = XmlFileToken.variableDisposed;
                        instructions[i2].InsertResource = true;
                        result = 1;
                    }
                }
                else if (instructions[i2].ProcessBookmark == XmlFileToken.lineCache)
                {
                    if (AllocateConfig(instructions, i, i2, XmlFileToken.variableDisposed) && SelectBookmark(instructions, last, i2, XmlFileToken.variableDisposed))
                    {
                        instructions[i2].ProcessBookmark = XmlFileToken.variableDisposed;
                        instructions[i2].InsertResource = true;
                        result = 1;
                        // continue skips the valuesAvailable test once the entry has become
                        // variableDisposed.
                        continue;
                    }
                    if (AllocateConfig(instructions, i, i2, XmlFileToken.valuesAvailable) && SelectBookmark(instructions, last, i2, XmlFileToken.valuesAvailable))
                    {
                        instructions[i2].ProcessBookmark = XmlFileToken.valuesAvailable;
                        instructions[i2].InsertResource = true;
                        result = 1;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Spreads variableDisposed into the parentPropStore entries on both sides of each
        /// variableDisposed entry, passing over removed entries and stopping at the first kept
        /// entry of another category. The converted entries get InsertResource set. Example:
        /// parentPropStore, variableDisposed, parentPropStore, lockHandle turns both
        /// parentPropStore entries into flagged variableDisposed entries. It returns 1 if anything
        /// changed.
        /// </summary>
        private static int OpenOutline(ServerResolver previousFilter)
        {
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int first = 0;
            int last = previousFilter.ToggleBuilder - 1;
            int i = first;
            while (i <= last)
            {
                if (instructions[i].ProcessBookmark == XmlFileToken.variableDisposed)
                {
                    int j;
                    if (i > 0)
                    {
                        // Going backward, a kept entry of any other category ends the spread,
                        // while entries at level -1 are crossed.
                        for (j = i - 1; j >= first; j--)
                        {
                            if (instructions[j].ProcessBookmark == XmlFileToken.parentPropStore)
                            {
                                instructions[j].ProcessBookmark = XmlFileToken.variableDisposed;
                                instructions[j].InsertResource = true;
                                result = 1;
                            }
                            else
                                if (instructions[j].ResolveConnection != -1)
                                {
                                    break;
                                }
                        }
                    }

                    if (i < last)
                    {
                        for (j = i + 1; j <= last; j++)
                        {
                            if (instructions[j].ProcessBookmark == XmlFileToken.parentPropStore)
                            {
                                instructions[j].ProcessBookmark = XmlFileToken.variableDisposed;
                                instructions[j].InsertResource = true;
                                result = 1;
                            }
                            else
                                if (instructions[j].ResolveConnection != -1)
                                {
                                    break;
                                }
                        }
                        // After the forward spread, i moves to the entry that stopped it, or past
                        // the last index, so converted entries are not scanned again; the stopping
                        // entry is examined next.
                        i = j;
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns any remaining urlPosition, lineCache or parentPropStore entries into nextPath, one
        /// of the GeneratePlugin categories that the direction searches pass over. It returns 1 if
        /// any entry changed.
        /// </summary>
        private static int SearchOutline(ServerResolver previousFilter)
        {
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int i = 0;
            int last = previousFilter.ToggleBuilder - 1;
            for (int i2 = i; i2 <= last; i2++)
            {
            XmlFileToken instruction = instructions[i2].ProcessBookmark;
            if (instruction == XmlFileToken.urlPosition ||
                    instruction == XmlFileToken.lineCache || instruction == XmlFileToken.parentPropStore)
                {
                    instructions[i2].ProcessBookmark = XmlFileToken.nextPath;
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// Walks the script backward. Each variableDisposed entry whose nearest earlier lockHandle
        /// or childManager entry is lockHandle becomes lockHandle with InsertResource cleared. The
        /// same happens when no such entry exists and the before category SearchDeployment is
        /// lockHandle. It returns 1 if any entry changed.
        /// </summary>
        private static int ReplaceGroup(ServerResolver previousFilter)
        {
            XmlFileToken lastCategory;
            int result = 0;
            ActivatorLoader[] instructions = previousFilter.DeleteNetwork;
            int i = 0;
            int num = previousFilter.ToggleBuilder - 1;
            while (num >= i)
            {
                if (instructions[num].ProcessBookmark == XmlFileToken.variableDisposed)
                {
                    lastCategory = XmlFileToken.previousFilter;

                    if (num == i)
                    {
                        lastCategory = previousFilter.SearchDeployment;
                    }
                    else
                    {
                        // lastCategory takes every category visited, so when no lockHandle or
                        // childManager is found, the j == i step below replaces it with
                        // SearchDeployment.
                        for (int j = num - 1; j >= i; j--)
                        {
                            lastCategory = instructions[j].ProcessBookmark;
                            bool lastCategoryIsBranch = lastCategory == XmlFileToken.lockHandle || lastCategory == XmlFileToken.childManager;
                            if (lastCategoryIsBranch)
                            {
                                break;
                            }

                            if (j == i)
                            {
                                lastCategory = previousFilter.SearchDeployment;
                            }
                        }
                    }

                    if (lastCategory == XmlFileToken.lockHandle)
                    {
                        instructions[num].ProcessBookmark = XmlFileToken.lockHandle;
                        instructions[num].InsertResource = false;
                        result = 1;
                    }
                }
                num--;
            }
            return result;
        }

        /// <summary>
        /// Creates the DeploymentHelper for a block from its index, the instruction array, its
        /// first and last indexes, its level and its length.
        /// </summary>
        private static DeploymentHelper ConnectView(int previousFilter, ActivatorLoader[] firstValues, int lockHandle, int nextPath, int childManager, int variableDisposed)
        {
            return new DeploymentHelper(previousFilter, firstValues, lockHandle, nextPath, childManager, variableDisposed);
        }

        /// <summary>
        /// True for the three flagged openers that ProcessBookmark handles (logMap, handlerInstance
        /// and firstSession) and for their closer nameLength; GeneratePlugin and DeployStore both
        /// use this test.
        /// </summary>
        private static bool TestDirectory(XmlFileToken previousFilter)
        {
            return previousFilter == XmlFileToken.handlerInstance ||
                   previousFilter == XmlFileToken.logMap ||
                   previousFilter == XmlFileToken.firstSession ||
                   previousFilter == XmlFileToken.nameLength;
        }

        /// <summary>
        /// Returns the category of the first kept entry in a block's range, or
        /// XmlFileToken.previousFilter when every entry in it is at level -1. ChangeMenu uses it to
        /// find blocks that begin with nameLength.
        /// </summary>
        internal static XmlFileToken ShowToolbox(DeploymentHelper previousFilter)
        {
            for (int i = previousFilter.PublishIcon; i <= previousFilter.SplitVector; i++)
            {
                if (previousFilter.ProcessBookmark[i].ResolveConnection != -1)
                {
                    return previousFilter.ProcessBookmark[i].ProcessBookmark;
                }
            }

            return XmlFileToken.previousFilter;
        }

        /// <summary>
        /// Returns the smallest odd level above firstValues, or -1 when that would exceed
        /// PrintForm. Odd inputs add 2 and even inputs add 1, so 1 gives 3 and 2 gives 3; with
        /// PrintForm at 125, an input of 124 gives 125 while 125 gives -1.
        /// </summary>
        private static int ConnectCommand(EditorSerializer previousFilter, int firstValues)
        {
            int nextIndent;
            if (firstValues % 2 == 1)
            {
                nextIndent = firstValues + 2;
            }
            else
            {
                nextIndent = firstValues + 1;
            }
            return nextIndent <= previousFilter.PrintForm ? nextIndent : -1;
        }

        /// <summary>
        /// Returns the smallest even level above firstValues, or -1 when that would exceed
        /// PrintForm - 1. Even inputs add 2 and odd inputs add 1, so 0 gives 2 and 1 gives 2; with
        /// PrintForm at 125, an input of 123 gives 124 while 124 gives -1.
        /// </summary>
        private static int ViewForm(EditorSerializer previousFilter, int firstValues)
        {
            int nextIndent;
            if (firstValues % 2 == 0)
            {
                nextIndent = firstValues + 2;
            }
            else
            {
                nextIndent = firstValues + 1;
            }
            return nextIndent <= previousFilter.PrintForm - 1 ? nextIndent : -1;
        }

        /// <summary>
        /// Returns 1 when the first decisive entry in the range from firstValues up to but not
        /// including lockHandle is childManager or currentValues. It returns 0 when that entry is
        /// lockHandle, when none is found, or when a nested stretch has no matching nameLength.
        /// Entries with SplitVector set are skipped together with everything up to their matching
        /// nameLength.
        /// </summary>
        private static int UnregisterVector(ActivatorLoader[] previousFilter, int firstValues, int lockHandle)
        {
            XmlFileToken instructionType;
            for (int i = firstValues; i < lockHandle; i++)
            {
                instructionType = previousFilter[i].ProcessBookmark;

                if (instructionType == XmlFileToken.lockHandle)
                {
                    return 0;
                }
                else
                    if (instructionType == XmlFileToken.childManager ||
                        instructionType == XmlFileToken.currentValues)
                    {
                        return 1;
                    }
                    else
                        if (previousFilter[i].SplitVector)
                        {
                            // Setting i to the closer's index lets the loop's i++ continue just
                            // after the nested stretch.
                            int partitionEndIndex;
                            if (ClonePackage(i, previousFilter, out partitionEndIndex))
                            {
                                i = partitionEndIndex;
                            }
                            else
                            {
                                return 0;
                            }
                        }
            }

            return 0;
        }

        /// <summary>
        /// Gives every block in the list its own array in GeneratePlugin, sized by OrderServer and
        /// filled from index 0 with ProcessBookmark[PublishIcon..SplitVector]. A block running from
        /// 10 to 12, for example, fills slots 0 to 2. It returns 1.
        /// </summary>
        private static int OrderComponent(DeploymentHelper previousFilter)
        {
            while (previousFilter != null)
            {
                previousFilter.GeneratePlugin = new ActivatorLoader[previousFilter.OrderServer];
                for (int i = previousFilter.PublishIcon; i <= previousFilter.SplitVector; i++)
                {
                    previousFilter.GeneratePlugin[i - previousFilter.PublishIcon] = previousFilter.ProcessBookmark[i];
                }

                previousFilter = previousFilter.DisposeMenuItem;
            }

            return 1;
        }

        /// <summary>
        /// Puts selected entries back on the base level. Each lockInitialized or syncObjectPosition
        /// entry, judged by PublishIcon rather than by the ProcessBookmark the rules rewrite, takes
        /// the base level, and so do the childVersion and TestDirectory entries just before it. At
        /// the last index, the trailing childVersion and TestDirectory entries also take the base
        /// level. It returns 1 with stage nextCaption.
        /// </summary>
        private static int DeployStore(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;

            ActivatorLoader[] instructions = previousFilter.ChangeDrive;

            // The loop bound is UpdatePath rather than the array length, so only that many entries
            // are examined.
            for (int i = 0, last = previousFilter.UpdatePath; i < last; i++)
            {
                if (instructions[i].PublishIcon == XmlFileToken.lockInitialized || instructions[i].PublishIcon == XmlFileToken.syncObjectPosition)
                {
                    if (instructions[i].ResolveConnection != previousFilter.ResolveConnection)
                    {
                        instructions[i].ResolveConnection = previousFilter.ResolveConnection;
                        previousFilter.SplitVector = 1;
                    }

                    if (i > 0)
                    {
                        // The backward walk stops at the first entry that is neither childVersion
                        // nor a TestDirectory category and whose UpdatePath is not -1; entries
                        // with UpdatePath -1 are passed over.
                        for (int j = i - 1; j >= 0; j--)
                        {
                            if (instructions[j].PublishIcon == XmlFileToken.childVersion)
                            {
                                instructions[j].ResolveConnection = previousFilter.ResolveConnection;
                            }
                            else
                                if (TestDirectory(instructions[j].PublishIcon))
                                {
                                    instructions[j].ResolveConnection = previousFilter.ResolveConnection;
                                }
                                else if (instructions[j].UpdatePath != -1)
                                {
                                    break;
                                }
                        }
                    }
                }

                // At the final index this walk resets childVersion and TestDirectory entries
                // counting back from the end. It stops at the first other entry whose level is not
                // -1 and marks the EditorSerializer changed for each reset.
                if (i == last - 1)
                {
                    for (int j = i; j >= 0; j--)
                    {
                        if (instructions[j].PublishIcon == XmlFileToken.childVersion)
                        {
                            instructions[j].ResolveConnection = previousFilter.ResolveConnection;
                            previousFilter.SplitVector = 1;
                        }
                        else
                            if (TestDirectory(instructions[j].PublishIcon))
                            {
                                instructions[j].ResolveConnection = previousFilter.ResolveConnection;
                                previousFilter.SplitVector = 1;
                            }
                            else if (instructions[j].ResolveConnection != -1)
                            {
                                break;
                            }
                    }
                }
            }

            previousFilter.InsertResource = ImageInfo.nextCaption;
            return 1;
        }

        /// <summary>
        /// Reverses the ChangeDrive values of entries firstValues through lockHandle in place,
        /// using each entry's ResolveMenu as scratch, so ResolveMenu ends up equal to the new
        /// ChangeDrive. Example: ChangeDrive values 7, 8, 9 at indexes 2 to 4 become 9, 8, 7.
        /// </summary>
        private static void BatchBuildRegistry(EditorSerializer previousFilter, int firstValues, int lockHandle)
        {
            int k = firstValues;
            int l = lockHandle;
            while (k <= lockHandle)
            {
                previousFilter.ChangeDrive[k].ResolveMenu = previousFilter.ChangeDrive[l].ChangeDrive;
                k++;
                l--;
            }

            k = firstValues;
            while (k <= lockHandle)
            {
                previousFilter.ChangeDrive[k].ChangeDrive = previousFilter.ChangeDrive[k].ResolveMenu;
                k++;
            }
        }

        /// <summary>
        /// Reverses ChangeDrive values level by level, from the highest kept level down to the
        /// lowest odd one. At each level, stretches of entries at that level or above, taking in
        /// the removed entries inside or after them, are passed to BatchBuildRegistry. Example:
        /// levels 0, 1, 1, 2 give max 2 and lowest odd 1; at level 2 the lone entry at index 3
        /// stays in place, and at level 1 indexes 1 to 3 are reversed. It returns 1 with stage
        /// containerAvailable.
        /// </summary>
        private static int RemoveTextFile(EditorSerializer previousFilter)
        {
            previousFilter.SplitVector = 0;
            ActivatorLoader[] instructions = previousFilter.ChangeDrive;
            int first = 0;
            int last = previousFilter.UpdatePath;
            int maxScript = 0;
            // 126 lies above the 125 ceiling, so any kept odd level lowers it. If no kept level is
            // odd it stays 126, and the reversal loop then runs only for levels of 126 or more.
            int minScript = 126;
            bool guessIsZero = true;
            while (first < last)
            {
                if (instructions[first].ResolveConnection != -1)
                {
                    guessIsZero = false;

                    if (instructions[first].ResolveConnection > maxScript)
                    {
                        maxScript = instructions[first].ResolveConnection;
                    }

                    if (instructions[first].ResolveConnection % 2 == 1)
                    {
                        if (instructions[first].ResolveConnection < minScript)
                        {
                            minScript = instructions[first].ResolveConnection;
                        }
                    }
                }
                first++;
            }

            // With no kept entries, or an UpdatePath of 0, there is nothing to reverse.
            if (guessIsZero)
            {
                previousFilter.InsertResource = ImageInfo.containerAvailable;
                return 1;
            }

            for (int level = maxScript; level >= minScript; level--)
            {
                instructions = previousFilter.ChangeDrive;
                bool branchUsed = false;
                bool runHasMore = false;
                int currentScript = -1;
                int currentScript2 = -1;
                for (int i = 0; i < previousFilter.UpdatePath; i++)
                {
                    // An entry at or above the current level starts the stretch or extends its
                    // end; runHasMore records that a second such entry was seen.
                    if (instructions[i].ResolveConnection >= level)
                    {
                        if (!branchUsed)
                        {
                            branchUsed = true;
                            currentScript = i;
                        }
                        else
                        {
                            runHasMore = true;
                            currentScript2 = i;
                        }
                    }
                    else if (instructions[i].ResolveConnection == -1)
                    {
                        // A removed entry extends an open stretch but does not start one.
                        if (branchUsed)
                        {
                            currentScript2 = i;
                        }
                    }
                    else
                    {
                        // A kept entry below the level closes the stretch, which is reversed when
                        // its end lies past its start.
                        branchUsed = false;
                        if (currentScript2 > currentScript && runHasMore)
                        {
                            BatchBuildRegistry(previousFilter, currentScript, currentScript2);
                            previousFilter.SplitVector = 1;
                        }
                        currentScript = -1;
                        currentScript2 = -1;
                    }
                }

                // A stretch still open at the end of the array is closed here under the same
                // conditions.
                if (branchUsed && currentScript2 > currentScript && runHasMore)
                {
                    BatchBuildRegistry(previousFilter, currentScript, currentScript2);
                    previousFilter.SplitVector = 1;
                }
            }

            previousFilter.InsertResource = ImageInfo.containerAvailable;
            return 1;
        }

        /// <summary>
        /// Scans from firstValues toward lockHandle for one block. Kept entries must share the
        /// level of the first kept one, removed entries are taken along, and the block also ends
        /// just after a kept entry with SplitVector set. The block's level (-1 if it held only
        /// removed entries) comes back through childManager and its length through
        /// variableDisposed. nextPath gets the next start index, or -1 together with a true result
        /// when the scan passed lockHandle. Example: levels 0, 0, 1 scanned from 0 to 2 give level
        /// 0, length 2, next start 2 and false.
        /// </summary>
        private static bool GenerateAction(ActivatorLoader[] previousFilter, int firstValues, int lockHandle, out int nextPath, out int childManager, out int variableDisposed)
        {
            int j, scriptId;
            bool isBranchOrEndIf;
            j = firstValues;
            nextPath = -1;
            while (j <= lockHandle)
            {
                scriptId = previousFilter[j].ResolveConnection;
                isBranchOrEndIf = false;

                if (scriptId != -1)
                {
                    // Only a kept entry can end a block this way; a removed entry with SplitVector
                    // set does not.
                    if (previousFilter[j].SplitVector)
                    {
                        isBranchOrEndIf = true;
                    }

                    if (nextPath == -1)
                    {
                        nextPath = scriptId;
                    }
                    else
                        if (scriptId != nextPath)
                        {
                            break;
                        }
                }
                j++;
                // j is advanced before this break, so the flagged entry stays inside its block and
                // the next block starts after it. A level change breaks before j++, so that entry
                // starts the next block.
                if (isBranchOrEndIf) break;
            }

            childManager = nextPath;
            variableDisposed = j - firstValues;

            if (j > lockHandle)
            {
                nextPath = -1;
                return true;
            }
            else
            {
                nextPath = j;
                return false;
            }
        }

        /// <summary>
        /// Sets each block's edge categories from level parity, with odd giving childManager and
        /// even giving lockHandle. ResolveMenu uses the higher of the previous block's level and
        /// the block's own; ChangeMenu uses the higher of the next block's level and its own. The
        /// base level stands in before the first block and after the last. Example: base 0 and
        /// block levels 0, 1, 0 give the middle block childManager on both sides and the first
        /// block lockHandle before and childManager after.
        /// </summary>
        private static void DeployToolbox(EditorSerializer previousFilter)
        {
            int previousBlockIndent, nextBlockIndent, currentBlockIndent;

            DeploymentHelper instructionPeek = previousFilter.ResolveMenu;
            //if no peek, no need to do anything
            if (instructionPeek == null)
            {
                return;
            }

            previousBlockIndent = previousFilter.ResolveConnection;

            while (instructionPeek != null)
            {
                if (instructionPeek.DisposeMenuItem == null)
                {
                    nextBlockIndent = previousFilter.ResolveConnection;
                }
                else
                {
                    nextBlockIndent = instructionPeek.DisposeMenuItem.ChangeDrive;
                }

                currentBlockIndent = previousBlockIndent > instructionPeek.ChangeDrive ? previousBlockIndent : instructionPeek.ChangeDrive;

                instructionPeek.ResolveMenu = currentBlockIndent % 2 == 1 ? XmlFileToken.childManager : XmlFileToken.lockHandle;

                currentBlockIndent = nextBlockIndent > instructionPeek.ChangeDrive ? nextBlockIndent : instructionPeek.ChangeDrive;

                instructionPeek.ChangeMenu = currentBlockIndent % 2 == 1 ? XmlFileToken.childManager : XmlFileToken.lockHandle;

                previousBlockIndent = instructionPeek.ChangeDrive;
                instructionPeek = instructionPeek.DisposeMenuItem;
            }
        }

        /// <summary>
        /// Copies edge categories onto each script: SplitVector from the ResolveMenu of its first
        /// node's block and OrderBuilder from the ChangeMenu of its last node's block. Each script
        /// must have at least one node, because both ends are dereferenced.
        /// </summary>
        private static void ViewResource(EditorSerializer previousFilter)
        {
            int previousBlockIndent, currentBlockIndent;

            ControlResolver scriptPeek = previousFilter.GeneratePlugin;
            while (scriptPeek != null)
            {
                scriptPeek.SplitVector = scriptPeek.DisconnectPartition.UnregisterConfig.ResolveMenu;

                scriptPeek.OrderBuilder = scriptPeek.DisposeMenuItem.UnregisterConfig.ChangeMenu;
                // When the last block's OrderBuilder entry has SplitVector set, the after category
                // is instead the parity of the higher of the base level and the script's
                // InsertResource; for example, base 0 and InsertResource 3 give childManager.
                if (scriptPeek.DisposeMenuItem.UnregisterConfig.OrderBuilder.SplitVector)
                {
                    previousBlockIndent = previousFilter.ResolveConnection;
                    currentBlockIndent = previousBlockIndent > scriptPeek.InsertResource ? previousBlockIndent : scriptPeek.InsertResource;
                    scriptPeek.OrderBuilder = currentBlockIndent % 2 == 1 ? XmlFileToken.childManager : XmlFileToken.lockHandle;
                }

                scriptPeek = scriptPeek.ClonePackage;
            }
        }

        #endregion Private
    }
}
