namespace MivaFen.Wpf
{
    /// <summary>
    /// Represents an panning type for lines invokers.
    /// </summary>
    internal class SelectionOptions : BuilderLoader
    {
        /// <summary>
        /// The atom.
        /// </summary>
        private ActivitySet patchData;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionOptions"/> class.
        /// </summary>
        /// <param name="patchData">The patch data.</param>
        internal SelectionOptions(ActivitySet patchData)
        {
            this.patchData = patchData;
        }

        /// <summary>
        /// Determines whether the specified symbolMap is applicable.
        /// </summary>
        /// <param name="lineGenerator">The line context.</param>
        /// <returns>A Boolean value indicating whether the specified symbolMap is applicable.</returns>
        public override bool EnableNetwork(MethodSet lineGenerator)
        {
            // Minus one is passed because the count given as 1 is used alongside it. The three
            // arrays are the run, the glyphs before and the glyphs after.
            BuilderLoader.DatabaseScope input = new BuilderLoader.DatabaseScope(this.patchData.ResolveSelection);
            DialogFactory poolManager = new DialogFactory(new BuilderLoader.DatabaseScope(this.patchData.DisableActivity), null, input, null, new BuilderLoader.DatabaseScope(this.patchData.TogglePartition), null);
            // Two separate DatabaseScope instances are built over the same run array: one for the
            // match and one passed through poolManager. Each has its own identity indexes.
            return this.SortEditor(lineGenerator, this.patchData.ResolveSelection.Length - 1, input.SortOutline, 1, this.patchData.DisableActivity.Length, this.patchData.TogglePartition.Length, this.patchData.AddBookmark, poolManager);
        }

        /// <summary>
        /// Determines whether the specified output mode is applicable.
        /// </summary>
        /// <param name="lineGenerator">The source queue.</param>
        /// <returns>A Boolean value indicating whether the specified output context is applicable.</returns>
        public override bool FindView(LineHelper lineGenerator)
        {
            // The current glyph must pass DeleteSymbol before any matching is done, so a cheap
            // reject comes first.
            if (!this.patchData.DeleteSymbol(lineGenerator.SortAction.SelectToolbox().DisposePane))
            {
                return false;
            }

            BuilderLoader.DatabaseScope input = new BuilderLoader.DatabaseScope(this.patchData.ResolveSelection);
            BuilderLoader.DatabaseScope removeItems = new BuilderLoader.DatabaseScope(this.patchData.DisableActivity);
            BuilderLoader.DatabaseScope keyPairs = new BuilderLoader.DatabaseScope(this.patchData.TogglePartition);
            DialogFactory poolManager = new DialogFactory(removeItems, null, input, null, keyPairs, null);
            // removeItems is checked backward from the current position, and keyPairs is checked
            // forward from the run's end. AddBookmark supplies the slot/lookup pairs for
            // TestContext.
            return this.PrintPage(lineGenerator, this.patchData.ResolveSelection.Length - 1, input.SortOutline, 1, removeItems.SortOutline, this.patchData.DisableActivity.Length, keyPairs.SortOutline, this.patchData.TogglePartition.Length, this.patchData.AddBookmark, poolManager);
        }

        /// <summary>
        /// Processes the layout of an instance handle.
        /// </summary>
        /// <returns>The <see cref="T:MivaFen.Wpf.BuilderConverter.ImageResolver" />.</returns>
        protected override BuilderConverter.ImageResolver TestAssembly()
        {
            // These overrides return fresh scopes for the run, the following glyphs and the
            // preceding glyphs. The base class returns null for each.
            return new BuilderLoader.DatabaseScope(this.patchData.ResolveSelection);
        }

        /// <summary>
        /// Processes the registry to the handle.
        /// </summary>
        /// <returns>The <see cref="T:MivaFen.Wpf.BuilderConverter.ImageResolver" />.</returns>
        protected override BuilderConverter.ImageResolver LoadDomain()
        {
            return new BuilderLoader.DatabaseScope(this.patchData.TogglePartition);
        }

        /// <summary>
        /// Processes the engines for the symbol map.
        /// </summary>
        /// <returns>The <see cref="T:MivaFen.Wpf.BuilderConverter.ImageResolver" />.</returns>
        protected override BuilderConverter.ImageResolver RegisterQueue()
        {
            return new BuilderLoader.DatabaseScope(this.patchData.DisableActivity);
        }
    }
}
