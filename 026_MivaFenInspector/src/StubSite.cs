namespace MivaFen.Inspector
{
    /// <summary>
    /// Default color space whose conversions delegate to a shared helper and whose settings are
    /// four values.
    /// </summary>
    public class StubSite : SolutionOptions
    {
        /// <summary>
        /// Creates new instance of the <see cref="StubSite"/> class.
        /// </summary>
        public StubSite() : base(SelectionLoader.queryID)
        {
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1299013);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><b>true</b> if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Any two instances compare equal, so every instance is interchangeable.
            return (obj is StubSite ? true : false);
        }

        public override string SaveAspect
        {
            get { return IconConverterContextEditor.NavigateXmlFile(21832); }
        }

        /// <summary>
        /// Serves as a hash function for a particular type. <b>GetHashCode</b> is suitable for use in hashing algorithms and data structures like a hash table.
        /// </summary>
        /// <returns>A hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override int SelectMenuItem
        {
            get { return PaneManagerContextEditor.SaveLine(1298885); }
        }

        internal override PaneLoader DisableAssistant
        {
            get { return (PaneLoader)PaneManagerContextEditor.SaveLine(1298889); }
        }

        #region Public methods

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddAssembly(double[] lineAvailable, int managerInitialized, byte[] activeMessage, int lastPropStore, int childVariable)
        {
            // Starting values for the three outputs; the helper call fills them from the input by
            // reference.
            double first = PaneManagerContextEditor.AttachDrive(1298893);
            double second = PaneManagerContextEditor.AttachDrive(1298901);
            double third = PaneManagerContextEditor.AttachDrive(1298909);

            BitmapEditor.OrderPartition(lineAvailable, managerInitialized, ref first, ref second, ref third);

            activeMessage[lastPropStore] = (byte)(first * PaneManagerContextEditor.AttachDrive(1298917) + PaneManagerContextEditor.AttachDrive(1298925));
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298933)] = (byte)(second * PaneManagerContextEditor.AttachDrive(1298937) + PaneManagerContextEditor.AttachDrive(1298945));
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298953)] = (byte)(third * PaneManagerContextEditor.AttachDrive(1298957) + PaneManagerContextEditor.AttachDrive(1298965));
        }

        /// <summary>
        /// Copies four input values unchanged to the output at the given offsets.
        /// </summary>
        internal override void CopyMethod(double[] lineAvailable, int managerInitialized, double[] activeMessage, int lastPropStore)
        {
            activeMessage[lastPropStore] = lineAvailable[managerInitialized];
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298973)] = lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1298977)];
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298981)] = lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1298985)];
            activeMessage[lastPropStore + PaneManagerContextEditor.SaveLine(1298989)] = lineAvailable[managerInitialized + PaneManagerContextEditor.SaveLine(1298993)];
        }

        internal override MenuType DisposeGroup(double[] lineAvailable)
        {
            SolutionDictionary result = new SolutionDictionary(lineAvailable[PaneManagerContextEditor.SaveLine(1298997)], lineAvailable[PaneManagerContextEditor.SaveLine(1299001)], lineAvailable[PaneManagerContextEditor.SaveLine(1299005)], lineAvailable[PaneManagerContextEditor.SaveLine(1299009)]);

            return result;
        }

        #endregion
    }
}
