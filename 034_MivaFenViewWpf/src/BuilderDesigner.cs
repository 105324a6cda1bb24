namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class representing the terminating block.
    /// </summary>
    internal class BuilderDesigner : TreeNodeSet
    {
        /// <summary>
        /// The block identifier.
        /// </summary>
        internal const int BlockIdentifier = 59;

        /// <summary>
        /// Gets the type of the clientId.
        /// </summary>
        /// <value>
        /// The type of the clientId.
        /// </value>
        internal override PluginDesigner UncheckClient
        {
            // The terminator carries no data, so its only distinguishing feature is this kind
            // value.
            get { return PluginDesigner.previousCaption; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuilderDesigner"/> class.
        /// </summary>
        private BuilderDesigner()
        {
        }

        /// <summary>
        /// Instances this instance.
        /// </summary>
        /// <returns></returns>
        internal static BuilderDesigner SortMethod()
        {
            // There is no state in this type, so every call returns an equal, empty marker.
            return new BuilderDesigner();
        }
    }
}
