/*
 * Keeps a singly linked chain of TextFileScope nodes, each pointing to the next through
 * OpenPackage, and treats each node's two integers as a start and end index into a
 * StreamCollection's ProcessLayout buffer. EditComponent appends to the tail, and FormatActivity
 * reorders the chain ascending by each node's FormatActivity key. SearchTemplate walks the chain
 * in its current order, picks one AssemblyTree value per node and writes it over that node's span
 * and the entries after it. The chain head is the only state, and every member shares it.
 */
namespace MivaFen.Mono
{
    internal class AspectSettings
    {
        /// <summary>
        /// Head of the chain; null means empty.
        /// </summary>
        private TextFileScope activeUserData;

        internal AspectSettings()
        {
        }

        /// <summary>
        /// Walks from the head to the last node and links the argument there, so each append costs
        /// a full traversal. The argument's own OpenPackage is not cleared, so any nodes already
        /// hanging off it stay attached.
        /// </summary>
        internal void EditComponent(TextFileScope activeUserData)
        {
            if (this.activeUserData == null)
            {
                this.activeUserData = activeUserData;
            }
            else
            {
                TextFileScope last = this.activeUserData;

                while (last.OpenPackage != null)
                {
                    last = last.OpenPackage;
                }
                last.OpenPackage = activeUserData;
            }
        }

        /// <summary>
        /// Drops only the head reference; the detached nodes keep their OpenPackage links to each
        /// other.
        /// </summary>
        internal void ClearPlugin()
        {
            this.activeUserData = null;
        }

        /// <summary>
        /// True when nothing has been added since construction or since the last ClearPlugin.
        /// </summary>
        internal bool OpenPackage
        {
            get
            {
                return (this.activeUserData == null);
            }
        }
        
        /// <summary>
        /// Insertion sort: each node is detached and placed into a new ascending chain by
        /// ClearBitmap. A chain longer than 64 nodes is left unsorted.
        /// </summary>
        internal void FormatActivity()
        {
            TextFileScope sorted = null;
            TextFileScope current = this.activeUserData;
            int count = 0;
            TextFileScope next;
            // This counting pass runs before any link is touched, so an over-long chain returns
            // unchanged rather than half sorted.
            for (TextFileScope probe = this.activeUserData; probe != null; probe = probe.OpenPackage)
            {
                if (++count > 64)
                {
                    return;
                }
            }
            count = 0;
            while (current != null)
            {
                if (count > 63)
                {
                    return;
                }

                count++;

                // The successor is read before ClearBitmap rewrites current.OpenPackage; otherwise
                // the walk would follow the new sorted chain instead of the old one.
                next = current.OpenPackage;
                sorted = this.ClearBitmap(sorted, current);
                current = next;                
            }

            this.activeUserData = sorted;
        } 
 
        /// <summary>
        /// Calls FindContext once per node, passing that node's FormatActivity as the lower index
        /// and its SearchTemplate as the upper index into the collection's buffer, in chain order.
        /// </summary>
        internal void SearchTemplate(StreamCollection activeUserData)
        {         
            TextFileScope current = this.activeUserData;            
            TextFileScope next;
            while (current != null)
            {
                this.FindContext(activeUserData, current.FormatActivity, current.SearchTemplate);
                next = current.OpenPackage;
                current = next;
            }
        }

        /// <summary>
        /// Inserts generatorHandle into the ascending chain headed by activeUserData and returns
        /// the head, which may be new. Equal keys go after existing ones, so the sort is stable:
        /// keys 5, 2, 5 build [5], then [2, 5], then [2, 5, 5] with the second 5 last.
        /// </summary>
        private TextFileScope ClearBitmap(TextFileScope activeUserData, TextFileScope generatorHandle)
        {
            if (activeUserData == null)
            {
                generatorHandle.OpenPackage = null;
                return generatorHandle;
            }

            TextFileScope current = activeUserData;
            // A strictly smaller key becomes the new head and points at the old one.
            if (generatorHandle.FormatActivity < current.FormatActivity)
            {
                generatorHandle.OpenPackage = current;
                return generatorHandle;
            }

            //find a place for new node
            while (current != null)
            {
                TextFileScope next = current.OpenPackage;

                if (next == null)
                {
                    generatorHandle.OpenPackage = null;
                    current.OpenPackage = generatorHandle;
                    return activeUserData;
                }

                // Stops before the first successor with a strictly larger key; reaching the tail
                // (next == null above) appends instead.
                if (generatorHandle.FormatActivity < next.FormatActivity)
                {
                    current.OpenPackage = generatorHandle;
                    generatorHandle.OpenPackage = next;
                    return activeUserData;
                }

                current = next;
            }

            return activeUserData;
        }

        /// <summary>
        /// Chooses one value for the span from generatorHandle to filterList and applies it through
        /// EnablePath. An odd FindContext on the collection makes uriMap the preferred value,
        /// otherwise filterList; the other one is the fallback. The first interior entry carrying
        /// the preferred value settles it at once. Interior entries carrying only the fallback
        /// value defer to a ViewQueue test. With no interior entries, or none matching either
        /// value, the buffer is left unchanged.
        /// </summary>
        private void FindContext(StreamCollection activeUserData, int generatorHandle, int filterList)
        {                               
            AssemblyTree nonMinimaColor;
            AssemblyTree extremumColor;
            AssemblyTree color;

            int activeColorIndex = 0;
            // Last index EnablePath may extend to: ClearBitmap - 1.
            int optimalColorIndex = activeColorIndex + activeUserData.ClearBitmap - 1;
            int bottomIndex = activeColorIndex + generatorHandle;
            int topIndex = activeColorIndex + filterList;
            ProcessLayout[] buffer = activeUserData.SearchTemplate;

            // C# % keeps the sign, so a negative odd FindContext gives -1 and selects filterList.
            extremumColor = activeUserData.FindContext % 2 == 1 ? AssemblyTree.uriMap : AssemblyTree.filterList;
            nonMinimaColor = extremumColor == AssemblyTree.filterList ? AssemblyTree.uriMap : AssemblyTree.filterList;

            bool hasNonMinima = false;

            // Needs at least one entry strictly between the bounds: 2 and 5 scan indexes 3 and 4,
            // while 2 and 3 scan nothing.
            if (generatorHandle < filterList - 1)
            {
                for (int i = bottomIndex + 1; i <= topIndex - 1; i++)
                {
                    // An entry counts as uriMap when its RemoveFunction is uriMap or its
                    // IncreaseCommand flag is set; this is checked before filterList.
                    color = buffer[i].RemoveFunction == AssemblyTree.uriMap || buffer[i].IncreaseCommand
                        ? AssemblyTree.uriMap :
                        buffer[i].RemoveFunction == AssemblyTree.filterList
                            ? AssemblyTree.filterList 
                            : default(AssemblyTree);

                    if (color == extremumColor)
                    {
                        this.EnablePath(buffer, bottomIndex, topIndex, optimalColorIndex, extremumColor);
                        return;
                    }
                    else
                    if (color == nonMinimaColor)
                    {
                        hasNonMinima = true;
                    }
                }
            }


            if (hasNonMinima)
            {
                // The fallback value wins only if the matching ViewQueue test passes over entries
                // 0 to bottomIndex with the collection's EnablePath value. Otherwise the preferred
                // value is applied anyway.
                if ((nonMinimaColor == AssemblyTree.filterList && ViewQueue.InsertDrive(buffer, activeColorIndex, bottomIndex, activeUserData.EnablePath))
                    ||
                    (nonMinimaColor == AssemblyTree.uriMap && ViewQueue.JoinBookmark(buffer, activeColorIndex, bottomIndex, activeUserData.EnablePath)))
                {
                    this.EnablePath(buffer, bottomIndex, topIndex, optimalColorIndex, nonMinimaColor);
                }
                else
                {
                    this.EnablePath(buffer, bottomIndex, topIndex, optimalColorIndex, extremumColor);
                }
            }
        }

        /// <summary>
        /// Writes uriMap to both bounds, then to nextFont entries inside and after the span. Each
        /// scan skips non-nextFont entries whose OpenXmlFile is -1 and stops at the first other
        /// one. The trailing scan runs up to and including optionsToken, so that index must lie
        /// inside the array.
        /// </summary>
        private void EnablePath(ProcessLayout[] activeUserData, int generatorHandle, int filterList, int optionsToken, AssemblyTree uriMap)
        {
            activeUserData[generatorHandle].RemoveFunction = uriMap;
            activeUserData[filterList].RemoveFunction = uriMap;

            for (int i = generatorHandle + 1; i <= filterList - 1; i++)
            {
                if (activeUserData[i].ExtractTemplate == AssemblyTree.nextFont)
                {
                    activeUserData[i].RemoveFunction = uriMap;
                }
                else
                if (activeUserData[i].OpenXmlFile != -1)
                {
                    break;
                }
            }

            for (int i = filterList + 1; i <= optionsToken; i++)
            {
                if (activeUserData[i].ExtractTemplate == AssemblyTree.nextFont)
                {
                    activeUserData[i].RemoveFunction = uriMap;
                }
                else
                if (activeUserData[i].OpenXmlFile != -1)
                {
                    break;
                }
            }
        }
    }
}
