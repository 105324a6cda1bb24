/*
 * Maps the current row of a DiskQueue through a StoreOptions table to a list of cell indexes and
 * acts on the list's length. One cell is hidden, none unregisters options on OpenIcon, and several
 * are copied with a merge index before OrderAssistant runs. SortPage returning -1 means the row
 * has no entry.
 */
namespace MivaFen.Mono
{
    internal class FunctionSerializer : TreeNodeEditor
    {
        private StoreOptions filterList;        
	
        internal FunctionSerializer(StoreOptions activeUserData)
        {
            this.filterList = activeUserData;       
        }

        /// <summary>
        /// Applies only when EnablePath is exactly 1, and tests only the first ClearBitmap entry;
        /// any other value returns false.
        /// </summary>
        public override bool SearchTemplate(ImageCollection activeUserData)
        {
            if (activeUserData.EnablePath == 1)
            {
                return this.filterList.GenerateEditor.FormatConnection(activeUserData.ClearBitmap[0]);
            }
            return false;
        }

        public override bool FormatActivity(DiskQueue activeUserData)
        {
            int index = this.filterList.GenerateEditor.SortPage(activeUserData.OpenIcon.NavigateDomain().IncreaseCommand);
            if (index == -1)
            {                
                return false;
            }
            return this.DisableStream(activeUserData, this.filterList.PrintServer[index]);
        }

        /// <summary>
        /// Always returns true; false results come only from the lookups in the callers.
        /// </summary>
        private bool DisableStream(DiskQueue activeUserData, int[] generatorHandle)
        {
            int newColCount = generatorHandle.Length;

            switch (newColCount)
            {
                case 1:
                    activeUserData.HideStub(generatorHandle[0]);
                    return true;

                case 0:
                    activeUserData.OpenIcon.UnregisterOptions();
                    return true;

                default:

                    bool isFixedRow =
                        activeUserData.OpenIcon.NavigateDomain().FindDisk();

                    // Fixed rows use merge index 2, others 0.
                    int colCellMergeTypeInfoIndex = isFixedRow ? 2 : 0;

                    // Read once before the loop, so EditDevice calls inside it do not change which
                    // branch later iterations take.
                    int actionContext =
                        activeUserData.OpenIcon.NavigateDomain().UncheckTreeNode();

                    for (int i = 0; i < newColCount; i++)
                    {
                        if (actionContext == 0)
                        {
                            activeUserData.OpenIcon.NavigateDomain().EditDevice(i);
                        }

                        activeUserData.CopyCommand(generatorHandle[i], colCellMergeTypeInfoIndex);
                    }

                    // Runs once after all cells are copied, not once per cell.
                    activeUserData.OpenIcon.OrderAssistant();

                    return true;
            }
        }
    }
}
