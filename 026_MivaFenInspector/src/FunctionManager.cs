using MivaFen;

namespace MivaFen.Inspector
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Defines a portion of a text to consider for applying new style
    /// </summary>
    internal class FunctionManager
    {
        private CommandQueue firstContainer;
        private byte[] insertCategory;
        private int[] hideBoundary;
        private int[] currentNode;
        private ComponentSet[] associateSign;

        /// <summary>
        /// Gets or sets the style to apply to the section
        /// </summary>
        internal CommandQueue SplitBookmark
        {
            get
            {
                return firstContainer;
            }
            set
            {
                firstContainer = value;
            }
        }

        /// <summary>
        /// Gets an array of definining whether an Section is considered for styling
        /// </summary>
        internal byte[] Join
        {
            get
            {
                return insertCategory;
            }
        }

        /// <summary>
        /// Gets a array of indexes identifying the first character of each section
        /// </summary>
        internal int[] ToggleResource
        {
            get
            {
                return hideBoundary;
            }
        }

        /// <summary>
        /// Gets a array of indexes identifying the last character of each section
        /// </summary>
        internal int[] ReplaceConnection
        {
            get
            {
                return currentNode;
            }
        }

        /// <summary>
        /// Gets the components of the section. Each item refers to the same item in the index arrays
        /// </summary>
        internal ComponentSet[] DetachControl
        {
            get
            {
                return associateSign;
            }
        }

        /// <summary>
        /// Gets the total of the lengths of all components in the section.
        /// </summary>
        internal double FormatPackage
        {
            get
            {
                double total = 0;
                // An empty section totals 0.
                for (int i = 0; i <= associateSign.Length - 1; i++)
                {
                    total += associateSign[i].ToggleResource;
                }

                return total;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether there are any sections being suggested for applying to the style
        /// </summary>
        internal bool CleanEditor
        {
            get
            {
                // Only the first flag is checked. An empty section reports false instead of
                // failing on index 0.
                if (insertCategory.Length == 0)
                {
                    return false;
                }
                else
                {
                    return insertCategory[0] > 0;
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag that is passed on to the sections produced from this one.
        /// </summary>
        internal bool UncheckEmulator { get; set; }

        /// <summary>
        /// Defines a portion of text to consider for applying new style
        /// </summary>
        /// <param name="consolePanel">The items providing the indexes and the flags of each part</param>
        /// <param name="withChange">The components of the section</param>
        /// <param name="setModify">The number of items to take</param>
        internal FunctionManager(BitmapInfo[] consolePanel, ComponentSet[] withChange, int setModify)
        {
            // The style starts as CommandQueue.Facade; callers replace it through SplitBookmark.
            this.firstContainer = CommandQueue.Facade;
            currentNode = new int[setModify];
            hideBoundary = new int[setModify];
            insertCategory = new byte[setModify];
            // Only the first setModify items are read, so consolePanel and withChange must each
            // hold at least that many, or an exception is thrown.
            for (int i = 0; i <= currentNode.Length - 1; i++)
            {
                hideBoundary[i] = consolePanel[i].InsertBookmark;
                currentNode[i] = consolePanel[i].DeployProject;
                insertCategory[i] = consolePanel[i].IncreaseDatabase;
            }

            associateSign = new ComponentSet[setModify];
            Array.Copy(withChange, 0, associateSign, 0, setModify);
        }

        /// <summary>
        /// Defines a portion of text to consider for applying new style
        /// </summary>
        /// <param name="startAt">The indexes of the first character of each part</param>
        /// <param name="getProgress">The indexes of the last character of each part</param>
        /// <param name="needMerger">The flags defining whether each part is considered for styling</param>
        /// <param name="lockXPosition">The components of each part</param>
        /// <param name="start">The starting index</param>
        /// <param name="goal">The number of items to take</param>
        internal FunctionManager(int[] startAt, int[] getProgress, byte[] needMerger, ComponentSet[] lockXPosition, int start, int goal)
        {
            // Copies items start to start + goal - 1 from each source array. All four arrays must
            // hold at least start + goal items, so the index arrays, flags and components stay
            // aligned by position.
            this.firstContainer = CommandQueue.Facade;
            this.hideBoundary = new int[goal];
            this.currentNode = new int[goal];
            this.insertCategory = new byte[goal];
            Array.Copy(startAt, start, this.hideBoundary, 0, goal);
            Array.Copy(getProgress, start, this.currentNode, 0, goal);
            Array.Copy(needMerger, start, this.insertCategory, 0, goal);
            this.associateSign = new ComponentSet[goal];
            Array.Copy(lockXPosition, start, this.associateSign, 0, goal);
        }

        /// <summary>
        /// Enumerates locations corresponding to sections being suggested for applying new style
        /// </summary>
        internal List<FunctionManager> IncreaseDatabase()
        {
            var items = new List<FunctionManager>();
            int firstIndex = 0;
            int uncheckMode = 0;
            int setCounter = 0;
            FunctionManager current;
            // Each flagged item becomes its own one-item section. Each unbroken stretch of
            // unflagged items becomes one section. Order is kept. For flags [0,0,1,0], this gives
            // sections for items 0–1, item 2 and item 3.
            for (int i = setCounter; i <= currentNode.Length - 1; i++)
            {
                if (insertCategory[i] > 0)
                {
                    // Close the pending unflagged stretch before adding the flagged item, so the
                    // output order matches the input order.
                    if (uncheckMode > 0)
                    {
                        current = new FunctionManager(hideBoundary, currentNode, insertCategory, associateSign, firstIndex, uncheckMode);
                        // Only unflagged stretches inherit UncheckEmulator. Flagged single-item
                        // sections keep the default false.
                        current.UncheckEmulator = UncheckEmulator;
                        current.firstContainer = firstContainer;
                        items.Add(current);
                        uncheckMode = 0;
                    }

                    // Every flagged item gets a length of 1, even when flagged items are adjacent.
                    current = new FunctionManager(hideBoundary, currentNode, insertCategory, associateSign, i, 1);
                    current.firstContainer = firstContainer;
                    items.Add(current);
                }
                else
                {
                    if (uncheckMode == 0)
                        firstIndex = i;
                    uncheckMode += 1;
                }
            }

            // Flush a trailing unflagged stretch that no flagged item closed. With no items, the
            // list stays empty.
            if (uncheckMode > 0)
            {
                current = new FunctionManager(hideBoundary, currentNode, insertCategory, associateSign, firstIndex, uncheckMode);
                current.UncheckEmulator = UncheckEmulator;
                current.firstContainer = firstContainer;
                items.Add(current);
                uncheckMode = 0;
            }

            return items;
        }
    }
}
