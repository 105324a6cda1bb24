/*
 * Produces packed int outputs by blending four neighbouring cells of the managerLength byte table.
 * For each step it gets a position from ReplaceConnection and moves it by queryHeader and
 * addressMap. It then splits the position into a cell by shifting and a remainder by masking. The
 * four neighbouring cells are bounds-checked and weighted by products built from the remainders,
 * and four channel sums are accumulated. GenerateResource turns a cell into an index into
 * managerLength. The sums are then shifted back down and packed into one int, the first channel
 * also scaled by generatorCache.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the <see cref="OptionsService"/> restorer.
    /// </summary>
    internal class VectorType : OptionsService
    {
        #region Fields

        /// <summary>
        /// Source bytes supplied by the constructor. Each cell spans a HideSolution multiple of
        /// entries and is read at four offsets, one per channel.
        /// </summary>
        private byte[] managerLength;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VectorType"/> class.
        /// </summary>
        internal VectorType(CommandTree firstContainer, MenuItemTable activeAddress, byte[] userDataDisposed, byte currentNode)
            : base(firstContainer, activeAddress, currentNode)
        {
            previousContainer = PaneScopeAspectDesigner.HideSolution(47564);

            managerLength = userDataDisposed;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Ignores both arguments and returns one fixed value, so all four corners read the same
        /// cell unless a derived class overrides this virtual method.
        /// </summary>
        internal virtual int GenerateResource(int firstContainer, int activeAddress)
        {
            return PaneScopeAspectDesigner.HideSolution(47124);
        }

        internal override void PublishServer(int[] firstContainer, int activeAddress, int userDataDisposed, int currentNode, int addressSet)
        {
            // As in TextFileToken, SplitBookmark gets the start coordinates offset by timer and
            // managerInstance once, before the loop.
            this.currentNode.SplitBookmark(userDataDisposed + timer, currentNode + managerInstance, addressSet);

            int width4 = this.addressSet.FreeCommand;

            int height4 = this.addressSet.AllocatePane;

            int[] arrayColorMap = new int[PaneScopeAspectDesigner.HideSolution(47128)];

            do
            {
                int xx = PaneScopeAspectDesigner.HideSolution(47132);

                int yx = PaneScopeAspectDesigner.HideSolution(47136);

                this.currentNode.ReplaceConnection(ref xx, ref yx);

                // Unlike TextFileToken, the position is moved by queryHeader and addressMap before
                // it is split into a cell and a remainder.
                xx -= queryHeader;

                yx -= addressMap;

                // The shifts give the cell coordinates. The masks that follow keep only the low
                // bits in xx and yx, and these drive all four corner weights.
                int floorx = xx >> PaneScopeAspectDesigner.HideSolution(47140);

                int floory = yx >> PaneScopeAspectDesigner.HideSolution(47144);

                // All four channel sums restart from the same HideSolution value on every step, so
                // one output's sums never leak into the next.
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47148)] = arrayColorMap[PaneScopeAspectDesigner.HideSolution(47152)] = arrayColorMap[PaneScopeAspectDesigner.HideSolution(47156)] = arrayColorMap[PaneScopeAspectDesigner.HideSolution(47160)] = PaneScopeAspectDesigner.HideSolution(47164);

                xx &= PaneScopeAspectDesigner.HideSolution(47168);

                yx &= PaneScopeAspectDesigner.HideSolution(47172);

                // The same lower-bound and width4 check is repeated for each corner, so a cell
                // next to an edge reuses the border column.
                int xmin = floorx;

                if (xmin < PaneScopeAspectDesigner.HideSolution(47176))
                {
                    xmin = PaneScopeAspectDesigner.HideSolution(47180);
                }

                if ((xmin < width4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47184))
                {
                    xmin = width4 - PaneScopeAspectDesigner.HideSolution(47188);
                }

                int ymin = floory;

                if (ymin < PaneScopeAspectDesigner.HideSolution(47192))
                {
                    ymin = PaneScopeAspectDesigner.HideSolution(47196);
                }

                if ((ymin < height4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47200))
                {
                    ymin = height4 - PaneScopeAspectDesigner.HideSolution(47204);
                }

                // First corner is (floorx, floory), with weight (k - xx) * (k - yx), where each k
                // is a HideSolution value. The row passed to GenerateResource is AllocatePane -
                // ymin - a constant, counting from the far edge.
                int colorMin = this.GenerateResource(xmin, (this.addressSet.AllocatePane - ymin - PaneScopeAspectDesigner.HideSolution(47208)));

                int c1c0c0 = (PaneScopeAspectDesigner.HideSolution(47212) - xx) * (PaneScopeAspectDesigner.HideSolution(47216) - yx);

                // Each channel scales colorMin by a HideSolution factor, adds its own offset, and
                // adds weight times that byte to its sum.
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47220)] += c1c0c0 * managerLength[PaneScopeAspectDesigner.HideSolution(47224) * colorMin];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47228)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47232) * colorMin) + PaneScopeAspectDesigner.HideSolution(47236)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47240)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47244) * colorMin) + PaneScopeAspectDesigner.HideSolution(47248)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47252)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47256) * colorMin) + PaneScopeAspectDesigner.HideSolution(47260)];

                // Second corner moves x from floorx by a HideSolution amount, re-checks it against
                // the grid, and keeps ymin from the first corner. Its weight is xx * (k - yx).
                xmin = floorx + PaneScopeAspectDesigner.HideSolution(47264);

                if (xmin < PaneScopeAspectDesigner.HideSolution(47268))
                {
                    xmin = PaneScopeAspectDesigner.HideSolution(47272);
                }

                if ((xmin < width4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47276))
                {
                    xmin = width4 - PaneScopeAspectDesigner.HideSolution(47280);
                }

                colorMin = this.GenerateResource(xmin, (this.addressSet.AllocatePane - ymin - PaneScopeAspectDesigner.HideSolution(47284)));

                c1c0c0 = xx * (PaneScopeAspectDesigner.HideSolution(47288) - yx);

                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47292)] += c1c0c0 * managerLength[PaneScopeAspectDesigner.HideSolution(47296) * colorMin];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47300)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47304) * colorMin) + PaneScopeAspectDesigner.HideSolution(47308)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47312)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47316) * colorMin) + PaneScopeAspectDesigner.HideSolution(47320)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47324)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47328) * colorMin) + PaneScopeAspectDesigner.HideSolution(47332)];

                // Third corner returns x to floorx and moves y from floory instead. Its weight is
                // (k - xx) * yx.
                xmin = floorx;

                if (xmin < PaneScopeAspectDesigner.HideSolution(47336))
                {
                    xmin = PaneScopeAspectDesigner.HideSolution(47340);
                }

                if ((xmin < width4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47344))
                {
                    xmin = width4 - PaneScopeAspectDesigner.HideSolution(47348);
                }

                ymin = floory + PaneScopeAspectDesigner.HideSolution(47352);

                if (ymin < PaneScopeAspectDesigner.HideSolution(47356))
                {
                    ymin = PaneScopeAspectDesigner.HideSolution(47360);
                }

                if ((ymin < height4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47364))
                {
                    ymin = height4 - PaneScopeAspectDesigner.HideSolution(47368);
                }

                if ((ymin < height4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47372))
                {
                    ymin = height4 - PaneScopeAspectDesigner.HideSolution(47376);
                }

                colorMin = this.GenerateResource(xmin, (this.addressSet.AllocatePane - ymin - PaneScopeAspectDesigner.HideSolution(47380)));

                c1c0c0 = (PaneScopeAspectDesigner.HideSolution(47384) - xx) * yx;

                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47388)] += c1c0c0 * managerLength[PaneScopeAspectDesigner.HideSolution(47392) * colorMin];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47396)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47400) * colorMin) + PaneScopeAspectDesigner.HideSolution(47404)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47408)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47412) * colorMin) + PaneScopeAspectDesigner.HideSolution(47416)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47420)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47424) * colorMin) + PaneScopeAspectDesigner.HideSolution(47428)];

                // Fourth corner moves x again and keeps the ymin worked out for the third corner.
                // Its weight is xx * yx.
                xmin = floorx + PaneScopeAspectDesigner.HideSolution(47432);

                if (xmin < PaneScopeAspectDesigner.HideSolution(47436))
                {
                    xmin = PaneScopeAspectDesigner.HideSolution(47440);
                }

                if ((xmin < width4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(47444))
                {
                    xmin = width4 - PaneScopeAspectDesigner.HideSolution(47448);
                }

                colorMin = this.GenerateResource(xmin, (this.addressSet.AllocatePane - ymin - PaneScopeAspectDesigner.HideSolution(47452)));

                // If yx is 0, the third and fourth weights are 0, so only the two corners on row
                // floory add to the sums.
                c1c0c0 = xx * yx;

                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47456)] += c1c0c0 * managerLength[PaneScopeAspectDesigner.HideSolution(47460) * colorMin];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47464)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47468) * colorMin) + PaneScopeAspectDesigner.HideSolution(47472)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47476)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47480) * colorMin) + PaneScopeAspectDesigner.HideSolution(47484)];
                arrayColorMap[PaneScopeAspectDesigner.HideSolution(47488)] += c1c0c0 * managerLength[(PaneScopeAspectDesigner.HideSolution(47492) * colorMin) + PaneScopeAspectDesigner.HideSolution(47496)];

                // In the first term, + binds tighter than >> and <<, so the constant is added to
                // the scaled sum before both shifts. The other three channels are each shifted
                // down and then up into place.
                firstContainer[activeAddress] =
                    (PaneScopeAspectDesigner.HideSolution(47500) +
                    (arrayColorMap[PaneScopeAspectDesigner.HideSolution(47504)] >> PaneScopeAspectDesigner.HideSolution(47508)) * generatorCache >> PaneScopeAspectDesigner.HideSolution(47512) << PaneScopeAspectDesigner.HideSolution(47516)) +

                    ((arrayColorMap[PaneScopeAspectDesigner.HideSolution(47520)] >> PaneScopeAspectDesigner.HideSolution(47524) << PaneScopeAspectDesigner.HideSolution(47528))) +

                    ((arrayColorMap[PaneScopeAspectDesigner.HideSolution(47532)] >> PaneScopeAspectDesigner.HideSolution(47536) << PaneScopeAspectDesigner.HideSolution(47540))) +

                    ((arrayColorMap[PaneScopeAspectDesigner.HideSolution(47544)] >> PaneScopeAspectDesigner.HideSolution(47548)));

                // The output index and the position advance after each value. As a do-while loop,
                // it writes at least one value.
                activeAddress += PaneScopeAspectDesigner.HideSolution(47552);

                this.currentNode = MenuItemTable.ToggleResource(this.currentNode);

                addressSet -= PaneScopeAspectDesigner.HideSolution(47556);
            }
            while (addressSet > PaneScopeAspectDesigner.HideSolution(47560));
        }

        #endregion Methods
    }
}
