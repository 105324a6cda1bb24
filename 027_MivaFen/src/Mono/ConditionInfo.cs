/*
 * Resolves the current row of a DiskQueue to a cell index and hides that cell. The
 * ResourceResolver's SelectConfig chooses between an arithmetic mapping and a lookup table.
 */
namespace MivaFen.Mono
{
    internal class ConditionInfo : TreeNodeEditor
    {      
        private ResourceResolver filterList;
	
        internal ConditionInfo(ResourceResolver activeUserData)
        {
            this.filterList = activeUserData;
        }

        /// <summary>
        /// Mask that keeps the low 16 bits of a sum.
        /// </summary>
        private int FormatAssembly()
        {
            return 65535;
        }

        /// <summary>
        /// Returns true only when a cell index was found and passed to HideStub. A row that
        /// SortPage cannot map (-1) gives false, and so does a SelectConfig other than 1 or 2.
        /// </summary>
        public override bool FormatActivity(DiskQueue activeUserData)
        {
            bool result = false;

            ContextSerializer currRow =
                activeUserData.OpenIcon.NavigateDomain();

            int originalRowIndex = currRow.IncreaseCommand;

            int rowIndex =
                this.filterList.GenerateEditor.SortPage(currRow.IncreaseCommand);

            if (rowIndex != -1)
            {
                int cellIndex = -1;
                switch (this.filterList.SelectConfig)
                {
                    case 1:
                        int val = this.filterList.SearchXmlFile;
                        int hiWord = this.FormatAssembly();
                        // + binds tighter than &, so this is (row + SearchXmlFile) & 65535: 65530
                        // + 10 = 65540 becomes 4. The result is never negative, so this case
                        // always yields a usable index.
                        cellIndex = originalRowIndex + val & hiWord;
                        break;
                    case 2:
                        // Guards against negative results other than -1 as well as indexes past
                        // the table's end.
                        if (rowIndex >= 0)
                        {
                            if (rowIndex < this.filterList.AddProject.Length)
                            {
                                cellIndex = this.filterList.AddProject[rowIndex];
                            }
                        }
                        break;
                }

                if (cellIndex != -1)
                {
                    activeUserData.HideStub(cellIndex);
                    result = true;
                }
            }

            return result;
        }
    }
}
