/*
 * Reads one byte per cell from a byte table held by the ActivityTree behind
 * addressSet.GenerateResource. The table is indexed row by row, with FreeCommand entries per row.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents the <see cref="ActivityTree"/> restorer.
    /// </summary>
    internal class DirectoryTree : MenuType
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryTree"/> class.
        /// </summary>
        internal DirectoryTree(CommandTree firstContainer, MenuItemTable activeAddress, byte userDataDisposed)
            : base(firstContainer, activeAddress, firstContainer.NavigateIcon, userDataDisposed)
        {
            // Set in the body, so this value holds once the base constructor has run.
            previousContainer = PaneScopeAspectDesigner.HideSolution(47120);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The index is activeAddress * FreeCommand + firstContainer. With FreeCommand 10, the
        /// arguments (3, 2) read element 23. If GenerateResource is not an ActivityTree, the as
        /// cast yields null and the table read throws.
        /// </summary>
        internal override int GenerateResource(int firstContainer, int activeAddress)
        {
            ActivityTree designer = this.addressSet.GenerateResource as ActivityTree;

            byte[] arrayColorGenerator = designer.SaveActivator[PaneScopeAspectDesigner.HideSolution(47116)];

            int result = arrayColorGenerator[(activeAddress * this.addressSet.FreeCommand) + firstContainer];

            return result;
        }

        #endregion Methods
    }
}
