/*
 * Fills a run of packed int outputs by single-cell lookup. For each step it takes the
 * MenuItemTable position and shifts it down to a cell. It keeps that cell inside the FreeCommand
 * by AllocatePane grid, then packs the generatorCache term with three bytes of that cell from the
 * ActivityTree's table.
 */
namespace MivaFen.Inspector
{
    internal class TextFileToken : OptionsService
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TextFileToken"/> class.
        /// </summary>
        internal TextFileToken(CommandTree firstContainer, MenuItemTable activeAddress, byte userDataDisposed)
            : base(firstContainer, activeAddress, userDataDisposed)
        {
            // previousContainer later multiplies the cell index, so it acts as the byte stride per
            // cell.
            previousContainer = PaneScopeAspectDesigner.HideSolution(48732);
        }

        #endregion Constructors

        #region Methods

        internal override void PublishServer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            // SplitBookmark receives the start coordinates, offset by timer and managerInstance,
            // once before the loop. After that, ReplaceConnection supplies each step's position.
            this.currentNode.SplitBookmark(userDataDisposed + timer, currentNode + managerInstance, addressSet);

            ActivityTree designer = this.addressSet.GenerateResource as ActivityTree;

            byte[] arrayColorGenerator = designer.SaveActivator[PaneScopeAspectDesigner.HideSolution(48640)];

            int width4 = this.addressSet.FreeCommand;

            int height4 = this.addressSet.AllocatePane;

            int[] arrayColorMap = new int[PaneScopeAspectDesigner.HideSolution(48644)];

            do
            {
                // xx and yx are reset to constants every step before ReplaceConnection sets them,
                // so no coordinate carries over between outputs.
                int xx = PaneScopeAspectDesigner.HideSolution(48648);

                int yx = PaneScopeAspectDesigner.HideSolution(48652);

                this.currentNode.ReplaceConnection(ref xx, ref yx);

                int floorx = xx >> PaneScopeAspectDesigner.HideSolution(48656);

                int floory = yx >> PaneScopeAspectDesigner.HideSolution(48660);

                int xmin = floorx;

                // The lower-bound and width4/height4 checks keep the cell inside the grid, so
                // positions past an edge reuse a border cell.
                if (xmin < PaneScopeAspectDesigner.HideSolution(48664))
                {
                    xmin = PaneScopeAspectDesigner.HideSolution(48668);
                }

                if ((xmin < width4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(48672))
                {
                    xmin = width4 - PaneScopeAspectDesigner.HideSolution(48676);
                }

                int ymin = floory;

                if (ymin < PaneScopeAspectDesigner.HideSolution(48680))
                {
                    ymin = PaneScopeAspectDesigner.HideSolution(48684);
                }

                if ((ymin < height4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(48688))
                {
                    ymin = height4 - PaneScopeAspectDesigner.HideSolution(48692);
                }

                // The row is AllocatePane - ymin - a constant, so rows count from the far edge. If
                // that row is 5, width4 is 8 and xmin is 3, the cell index before scaling is 43.
                int colorMin = ((this.addressSet.AllocatePane - ymin - PaneScopeAspectDesigner.HideSolution(48696)) * width4) + xmin;

                colorMin *= previousContainer;

                // Packs generatorCache with the bytes at colorMin and at two further offsets, each
                // placed at its own shift.
                firstContainer[activeAddress] =
                    (generatorCache << PaneScopeAspectDesigner.HideSolution(48700)) +
                    (arrayColorGenerator[colorMin] << PaneScopeAspectDesigner.HideSolution(48704)) +

                    ((arrayColorGenerator[colorMin + PaneScopeAspectDesigner.HideSolution(48708)] << PaneScopeAspectDesigner.HideSolution(48712))) +

                    ((arrayColorGenerator[colorMin + PaneScopeAspectDesigner.HideSolution(48716)]));

                activeAddress += PaneScopeAspectDesigner.HideSolution(48720);

                // The position advances after each output. The do-while form writes at least one
                // value whatever addressSet is.
                this.currentNode = MenuItemTable.ToggleResource(this.currentNode);

                addressSet -= PaneScopeAspectDesigner.HideSolution(48724);
            }
            while (addressSet > PaneScopeAspectDesigner.HideSolution(48728));
        }

        #endregion Methods
    }
}
