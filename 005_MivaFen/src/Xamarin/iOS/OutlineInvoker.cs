/*
 * Declares a contract of integer operations that take one to three ints, plus read-only int
 * properties. It also has methods that map DockingPaneService values and one, BuildDirectory, that
 * builds a FormService from two ints. Like the other interfaces here, it holds no state and fixes
 * no call order.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface OutlineInvoker
    {
        int TestDevice(int activeValues);

        int SaveToolbar(int activeValues);

        int ToggleTreeNode(int activeValues);

        int CloneToolbox(int activeValues);

        int RemoveProcess(int activeValues);

        int FreeForm(int activeValues);

        /// <summary>
        /// DisposeGroup and ReplaceContext both take three ints, so swapping arguments or methods
        /// compiles without error.
        /// </summary>
        int DisposeGroup(int activeValues, int urlDisposed, int keywordsMap);

        int ReplaceContext(int activeValues, int urlDisposed, int keywordsMap);

        int ExtractTextFile(int activeValues, int urlDisposed);

        int ShowDisk
        {
            get;
        }

        int TestProject(int activeValues, int urlDisposed);

        void TestToolbox(int activeValues, int urlDisposed);

        int LoadFile
        {
            get;
        }

        void ReplaceControl();

        DockingPaneService RebuildSelection(DockingPaneService activeValues);

        int JoinDockingPane
        {
            get;
        }

        int PublishDirectory(int activeValues, int urlDisposed);

        int HideTeltanex
        {
            get;
        }

        int TogglePackage
        {
            get;
        }

        int InsertDevice(int activeValues, int urlDisposed);

        int EnableRegistry(int activeValues);

        int SearchAction(int activeValues);

        int SaveFile
        {
            get;
        }

        /// <summary>
        /// ResolveContext is overloaded in the same way as UpdateDeployment: one form maps a
        /// DockingPaneService and the other takes no arguments and returns an int.
        /// </summary>
        DockingPaneService ResolveContext(DockingPaneService activeValues);

        int ResolveContext();

        /// <summary>
        /// This is the only member that returns a FormService, and it builds it from two int
        /// arguments.
        /// </summary>
        FormService BuildDirectory(int activeValues, int urlDisposed);
    }
}
