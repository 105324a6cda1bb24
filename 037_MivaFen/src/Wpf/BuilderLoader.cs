namespace MivaFen.Wpf
{
    using System;
    using System.Linq;

    /// <summary>
    /// Represents an instance loader for IPagesVisitor objects.
    /// </summary>
    internal class BuilderLoader : PageManager
    {
        /// <summary>
        /// Represents the processand.
        /// </summary>
        private enum DriveFactory
        {
            /// <summary>
            /// Represents the requiredFeature.
            /// </summary>
            CreateWatcher = 0,
            /// <summary>
            /// Represents the resolveWorkspace.
            /// </summary>
            TestLocations = 1,
            /// <summary>
            /// Represents the aliasQueue.
            /// </summary>
            MoveFolder = 2,
        }

        /// <summary>
        /// Represents the DatabaseScope class.
        /// </summary>
        internal class DatabaseScope : BuilderConverter.ImageResolver
        {
            /// <summary>
            /// Represents the pathInvokers field.
            /// </summary>
            private PathInvoker[] pathInvokers;

            /// <summary>
            /// Represents the indexes field.
            /// </summary>
            private int[] indexes;

            /// <summary>
            /// Initializes a new instance of the <see cref="DatabaseScope"/> class.
            /// </summary>
            /// <param name="pathInvokers">The line invokers.</param>
            internal DatabaseScope(PathInvoker[] pathInvokers)
            {
                // The array is kept as given, and BatchBuild indexes it directly by queue. This
                // means queue must be below its length.
                this.pathInvokers = pathInvokers;
                this.indexes = new int[pathInvokers.Length];
                // The sort order is identity: slot i tests invoker i. This matches the fixed
                // offset-0 use in UncheckDatabase and ProcessBuilder.
                for (int index = 0; index < this.indexes.Length; index++)
                {
                    this.indexes[index] = index;
                }
            }

            /// <summary>
            /// Gets the indexes.
            /// </summary>
            /// <value>The indexes.</value>
            internal int[] SortOutline
            {
                get
                {
                    return this.indexes;
                }
            }

            /// <summary>
            /// Determines a reeds order for symbols in an invoker.
            /// </summary>
            /// <param name="symbol">The symbol.</param>
            /// <param name="queue">The identifier.</param>
            /// <param name="key">The key.</param>
            /// <returns>The reed.</returns>
            internal override bool BatchBuild(TemplateAttribute symbol, int queue, object key)
            {
                // Each queue value selects its own invoker, so position i of a sequence is tested
                // only against invoker i.
                return this.pathInvokers[queue].DeleteSymbol(symbol.DisposePane);
            }
        }

        /// <summary>
        /// Represents the PropertyScope class.
        /// </summary>
        internal class EditorProvider : BuilderConverter.ImageResolver
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="EditorProvider"/> class.
            /// </summary>
            internal EditorProvider()
            {
            }

            /// <summary>
            /// Determines a reeds order for symbols in an invoker.
            /// </summary>
            /// <param name="symbol">The symbol.</param>
            /// <param name="queue">The identifier.</param>
            /// <param name="key">The key.</param>
            /// <returns>The reed.</returns>
            internal override bool BatchBuild(TemplateAttribute symbol, int queue, object key)
            {
                // key must be an XmlFileProvider, or the cast throws. A glyph matches when its
                // class value equals queue.
                XmlFileProvider propertyVisitor = (XmlFileProvider)key;
                return propertyVisitor.DeployPackage(symbol.DisposePane) == queue;
            }
        }

        /// <summary>
        /// Attempts to disposes the pane.
        /// </summary>
        /// <param name="inputData">The context.</param>
        /// <returns>The symboled.</returns>
        internal static BuilderLoader DisposePane(MenuSettings inputData)
        {
            // Any other StreamAction value leaves generator null, and null is what the caller gets
            // back.
            BuilderLoader generator = null;
            switch (inputData.CleanPackage)
            {
                case StreamAction.WriteSnippets:
                    generator = new MenuItemOptions((ToolboxAttribute)inputData);
                    break;
                case StreamAction.UpdateFile:
                    generator = new ConditionType((LineAttribute)inputData);
                    break;
                case StreamAction.FormProcessSelected:
                    generator = new SelectionOptions((ActivitySet)inputData);
                    break;
            }

            return generator;
        }

        /// <summary>
        /// Represents a color handle for an atom. The atom uses the placement of the line context for comparing the timer value of the context with other lines. If an atom doesn't use coloring, the values of the color handle parameter are sorted.
        /// </summary>
        protected int[] colorHandle = new int[64];

        /// <summary>
        /// Initializes a new instance of the <see cref="BuilderLoader"/> class.
        /// </summary>
        public BuilderLoader()
        {
        }

        /// <summary>
        /// Processes the specified ILineGenerator and state.
        /// </summary>
        /// <param name="replacementToolbox">The ILineGenerator.</param>
        /// <param name="escapeGenericProperty">The state.</param>
        /// <param name="websiteServer">The identifiers.</param>
        /// <param name="blockRegistry">The handles.</param>
        /// <param name="oldLoadContext">The location map.</param>
        /// <param name="prefixClass">The location queue.</param>
        /// <param name="inputContext">The context.</param>
        /// <param name="poolManager">The property visitor.</param>
        /// <returns>System.Boolean.</returns>
        protected bool SortEditor(MethodSet replacementToolbox, int escapeGenericProperty, int[] websiteServer, int blockRegistry, int oldLoadContext, int prefixClass, int[] inputContext, DialogFactory poolManager)
        {
            // This only runs when ProcessBuilder is false or both context lengths are zero.
            // Otherwise it reports no match rather than ignoring glyphs it cannot check from here.
            if ((replacementToolbox.ProcessBuilder == false) || (oldLoadContext == 0 && prefixClass == 0))
            {
                return BuilderConverter.PrintPage(replacementToolbox, escapeGenericProperty, websiteServer, blockRegistry, poolManager.RegisterQueue, poolManager.ProcessBuilder);
            }

            return false;
        }

        /// <summary>
        /// Processes a configuration.
        /// </summary>
        /// <param name="lineGenerator">The line generator.</param>
        /// <param name="state">The state.</param>
        /// <param name="identifiers">The identifiers.</param>
        /// <param name="handles">The handles.</param>
        /// <param name="symbolMap">The handle.</param>
        /// <param name="locationMap">The location map.</param>
        /// <param name="locationQueue">The location queue.</param>
        /// <param name="inputContext">The location count.</param>
        /// <param name="context">The context.</param>
        /// <param name="poolManager">The property visitor.</param>
        /// <returns>The Processecute.</returns>
        protected bool PrintPage(LineHelper lineGenerator, int state, int[] identifiers, int handles, int[] symbolMap, int locationMap, int[] locationQueue, int inputContext, int[] context, DialogFactory poolManager)
        {
            // This is the fallback end position passed to ChangeToolbar when any stage below fails
            // before a better end is known.
            int sceneForenameLength = lineGenerator.SortAction.RebuildPartition;
            int removesRedundantResults = 0;

            // This matches the run itself. On success, removesRedundantResults holds the index
            // just past the last matched glyph, and colorHandle holds each matched glyph's
            // position, which TestContext later reads.
            if (BuilderConverter.UncheckDatabase(lineGenerator, state, identifiers, handles, poolManager.RegisterQueue, poolManager.ProcessBuilder, ref removesRedundantResults, this.colorHandle, null))
            {
                int validationStates = removesRedundantResults;
                sceneForenameLength = validationStates;
                // A zero end index is treated as no match. The glyphs after the run are checked
                // starting at that end index.
                if ((validationStates != 0) && this.UncheckDatabase(lineGenerator, poolManager, locationQueue, inputContext, removesRedundantResults, ref sceneForenameLength))
                {
                    // The glyphs before the run are matched from the current position.
                    // appendClosingValue comes back as the index reached, or as the failing index
                    // on a miss.
                    int appendClosingValue = lineGenerator.SortAction.SortTextFile;
                    if (this.ProcessBuilder(lineGenerator, poolManager, symbolMap, locationMap, ref appendClosingValue) == false)
                    {
                        lineGenerator.SortAction.ShowAssistant(appendClosingValue, sceneForenameLength);
                        return false;
                    }

                    // FreeNode runs only after both sides matched. The nested rules are then
                    // applied from the next state, with the positions recorded for the run.
                    lineGenerator.SortAction.FreeNode(appendClosingValue, sceneForenameLength);
                    TestContext(lineGenerator, state + 1, this.colorHandle, context, removesRedundantResults);
                    return true;
                }
            }

            // Both the input failure and the following-glyph failure end here, with
            // sceneForenameLength as the farthest index known.
            lineGenerator.SortAction.ChangeToolbar(lineGenerator.SortAction.RebuildPartition, sceneForenameLength);
            return false;
        }

        /// <summary>
        /// Processes the layout of an instance handle.
        /// </summary>
        /// <returns>The <see cref="T:MivaFen.Wpf.BuilderConverter.ImageResolver" />.</returns>
        protected virtual BuilderConverter.ImageResolver TestAssembly()
        {
            return null;
        }

        /// <summary>
        /// Processes the registry to the handle.
        /// </summary>
        /// <returns>The <see cref="T:MivaFen.Wpf.BuilderConverter.ImageResolver" />.</returns>
        protected virtual BuilderConverter.ImageResolver LoadDomain()
        {
            return null;
        }

        /// <summary>
        /// Processes the engines for the symbol map.
        /// </summary>
        /// <returns>The <see cref="T:MivaFen.Wpf.BuilderConverter.ImageResolver" />.</returns>
        protected virtual BuilderConverter.ImageResolver RegisterQueue()
        {
            return null;
        }

        /// <summary>
        /// Determines for placements of lines in the symbol queue by invoker.
        /// </summary>
        /// <param name="lineGenerator">A line generator.</param>
        /// <param name="propertyVisitor">The property visitor.</param>
        /// <param name="symbolSortIndexes">The indexes for symbol.</param>
        /// <param name="symbolSortIndexCount">The number of symbols to match.</param>
        /// <param name="startIndex">The index following the start position.</param>
        /// <param name="internalValuesIndex">The internalize symbol internal value index.</param>
        /// <returns>A Boolean value indicating whether all symbols were matched.</returns>
        protected bool UncheckDatabase(LineHelper lineGenerator, DialogFactory propertyVisitor, int[] symbolSortIndexes, int symbolSortIndexCount, int startIndex, ref int internalValuesIndex)
        {
            MemoryInfo memoryManager = lineGenerator.IncreaseFunction;

            // The cursor starts one before startIndex, so the first step lands on startIndex
            // itself.
            memoryManager.OpenAddin(startIndex - 1);
            memoryManager.ProcessBuilder(propertyVisitor.JoinReference, propertyVisitor.OpenAddin);
            // The same sort array is used from offset 0 on every call. This is why each
            // DatabaseScope starts with identity indexes.
            memoryManager.JoinReference(symbolSortIndexes, 0);

            int[] watcherEvents = new int[1];
            for (int index = 0; index < symbolSortIndexCount; index++)
            {
                // On a miss, watcherEvents[0] carries the index where matching stopped. That value
                // goes to the caller instead of a match end.
                if (memoryManager.DisposePane(watcherEvents) == false)
                {
                    internalValuesIndex = watcherEvents[0];
                    return false;
                }
            }

            // The match end is one past the last glyph reached, which is the exclusive end of the
            // checked span.
            internalValuesIndex = memoryManager.LoadDomain + 1;
            return true;
        }

        /// <summary>
        /// Determines for placements of lines in the symbol list by invoker, symbol valueIndex array and location array.
        /// </summary>
        /// <param name="lineGenerator">A line generator.</param>
        /// <param name="propertyVisitor">The property visitor.</param>
        /// <param name="symbolSortIndexes">The symbol for symbol.</param>
        /// <param name="symbolSortIndexCount">The internalize symbol armssize.</param>
        /// <param name="availableSortAction">The index reached by the match.</param>
        /// <returns>A Boolean value indicating whether the location was placed.</returns>
        protected virtual bool ProcessBuilder(LineHelper lineGenerator, DialogFactory propertyVisitor, int[] symbolSortIndexes, int symbolSortIndexCount, ref int availableSortAction)
        {
            MemoryInfo memoryManager = lineGenerator.IncreaseFunction;

            // This side starts at the current position, not one before it. Each SortEditor step
            // moves to an earlier glyph.
            memoryManager.OpenAddin(lineGenerator.SortAction.OrderMenu);
            memoryManager.ProcessBuilder(propertyVisitor.TestAssembly, propertyVisitor.LoadDomain);
            memoryManager.JoinReference(symbolSortIndexes, 0);

            int[] watcherEvents = new int[1];
            for (int index = 0; index < symbolSortIndexCount; index++)
            {
                if (memoryManager.SortEditor(watcherEvents) == false)
                {
                    availableSortAction = watcherEvents[0];
                    return false;
                }
            }

            // Unlike the forward case, no +1 is added. The result is the index of the last glyph
            // reached.
            availableSortAction = memoryManager.LoadDomain;
            return true;
        }

        /// <summary>
        /// Determines for placements of indexes in the symbol array with the placement visitor, symbol index array count and symbol array.
        /// </summary>
        /// <param name="lineGenerator">A line generator.</param>
        /// <param name="loweredParameterIndex">The internal symbol index.</param>
        /// <param name="internalValueHandle">A symbol valueHandle handle.</param>
        /// <param name="indexValue">The index for symbol.</param>
        /// <param name="availableValueIndex">The synchronize index value index.</param>
        internal static void TestContext(LineHelper lineGenerator, int loweredParameterIndex, int[] internalValueHandle, int[] indexValue, int availableValueIndex)
        {
            PartitionStream partitionManager = lineGenerator.SortAction;
            int upperIndex = partitionManager.OrderMenu;
            // This is where the matched span ends after shifting the run's recorded positions by
            // the same offset as the partition.
            int symbolValueIndex = upperIndex + availableValueIndex - partitionManager.RebuildPartition;
            int index;
            int lineIndex2;
            int itemsMarkersCount;

            // update internally the placements of symbols
            int updateSecuredKey = upperIndex - partitionManager.RebuildPartition;
            for (index = 0; index < loweredParameterIndex; index++)
            {
                internalValueHandle[index] += updateSecuredKey;
            }

            // update symbol valueIndex
            int normalizeInitialValueIndex = 0;
            // indexValue is read as pairs: first a position slot, then a nested lookup reference.
            // Only the low 16 bits of each are used.
            while (normalizeInitialValueIndex < indexValue.Length)
            {
                int registerLineHandle = indexValue[normalizeInitialValueIndex] & 65535;
                // A slot at or past the recorded count has no position, so the pair is skipped.
                if (registerLineHandle < loweredParameterIndex)
                {
                    // This captures the partition end before the nested lookup runs. The
                    // difference afterwards is how many glyphs it added (positive) or removed
                    // (negative).
                    int availableValue = partitionManager.OrderMenu + partitionManager.EditSolution;
                    if (internalValueHandle[registerLineHandle] < availableValue)
                    {
                        // If the cursor cannot be moved to the slot's position, the remaining
                        // pairs are abandoned. The final AttachQueue still runs.
                        if (partitionManager.AttachQueue(internalValueHandle[registerLineHandle]) == false)
                        {
                            break;
                        }

                        int activeIndex1 = indexValue[normalizeInitialValueIndex + 1] & 65535;
                        if (lineGenerator.LoadView(activeIndex1))
                        {
                            itemsMarkersCount = partitionManager.OrderMenu + partitionManager.EditSolution - availableValue;
                            if (itemsMarkersCount != 0)
                            {
                                symbolValueIndex += itemsMarkersCount;
                                // The span end is never left before the position the nested rule
                                // acted on. If it would be, the growth is widened to reach that
                                // position.
                                if (symbolValueIndex < internalValueHandle[registerLineHandle])
                                {
                                    itemsMarkersCount += internalValueHandle[registerLineHandle] - symbolValueIndex;
                                    symbolValueIndex = internalValueHandle[registerLineHandle];
                                }

                                int indexStart1 = registerLineHandle + 1;
                                // A removal is capped by the number of slots after this one. For
                                // example, with 5 slots, slot 1 and a delta of -10, the cap is 2 -
                                // 5 = -3. This keeps indexStart1 within the array.
                                if (itemsMarkersCount <= 0)
                                {
                                    itemsMarkersCount = Math.Max(itemsMarkersCount, indexStart1 - loweredParameterIndex);
                                    indexStart1 -= itemsMarkersCount;
                                }
                                else if ((itemsMarkersCount + loweredParameterIndex) > 64)
                                {
                                    break;
                                }

                                // This copies slots after the affected one by the size of the
                                // change. Array.Copy is safe for overlapping ranges, so neither
                                // growth nor shrinkage overwrites entries that are still unread.
                                Array.Copy(internalValueHandle, indexStart1, internalValueHandle, indexStart1 + itemsMarkersCount, loweredParameterIndex - indexStart1);

                                indexStart1 += itemsMarkersCount;
                                loweredParameterIndex += itemsMarkersCount;

                                // Newly created slots get consecutive positions following the
                                // affected one. For example, with positions [3,4,5], slot 0 and a
                                // delta of 2, this gives [3,4,5,6,7]. The old 4 and 5 become 6 and
                                // 7 in the next loop.
                                for (lineIndex2 = registerLineHandle + 1; lineIndex2 < indexStart1; lineIndex2++)
                                {
                                    internalValueHandle[lineIndex2] = internalValueHandle[lineIndex2 - 1] + 1;
                                }

                                // Slots past the inserted ones keep their glyphs. Their positions
                                // move by the same delta.
                                for (; indexStart1 < loweredParameterIndex; indexStart1++)
                                {
                                    internalValueHandle[indexStart1] += itemsMarkersCount;
                                }
                            }
                        }
                    }
                }

                normalizeInitialValueIndex += 2;
            }

            // The cursor is left at the end of the whole matched span, adjusted for every nested
            // change applied.
            partitionManager.AttachQueue(symbolValueIndex);
        }
    }

    /// <summary>
    /// Represents the placement of loaders.
    /// </summary>
    internal class ReferenceSet
    {
        private int fileLoaderIndex;

        private int actionLoaderIndex;

        public ReferenceSet()
        {
        }

        internal int BatchBuild
        {
            get { return this.fileLoaderIndex; }
            set { this.fileLoaderIndex = value; }
        }

        internal int SortOutline
        {
            get { return this.actionLoaderIndex; }
            set { this.actionLoaderIndex = value; }
        }
    }

    /// <summary>
    /// Represents the availability map for symbols.
    /// </summary>
    internal class ConditionTable
    {
        /// <summary>
        /// The position of an atom.
        /// </summary>
        protected OutlineEditor symbol;

        public ConditionTable()
        {
        }

        internal OutlineEditor EnableNetwork
        {
            get
            {
                return this.symbol;
            }
        }
    }
}
