/*
 * Declares a contract made mostly of int-to-int operations and read-only int properties. A few
 * members take and return DockingPaneService or IconSet values. The interface carries no state and
 * fixes no call order, so all behaviour comes from implementations. Several methods share the
 * single-int signature, so the compiler cannot catch a call made to the wrong one of them.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface MenuItemProvider
    {
        int UncheckPage(int activeValues);

        int ProcessStore(int activeValues);

        int SelectTeltanex(int activeValues, int urlDisposed);

        int SearchProcess(int activeValues, int urlDisposed);

        int EditCommand(int activeValues);

        int DeployFile(int activeValues);

        int DeployOutline(int activeValues);

        /// <summary>
        /// ConnectMenuItem and CloneAssembly return nothing, so any effect they have must be a
        /// change to the implementing object.
        /// </summary>
        void ConnectMenuItem(int activeValues, int urlDisposed);

        void CloneAssembly();

        int InsertSelection
        {
            get;
        }

        int ViewFile
        {
            get;
        }

        int ShowXmlFile
        {
            get;
        }

        int ReplaceNetwork
        {
            get;
        }

        int RemoveDevice
        {
            get;
        }

        int DisconnectComponent
        {
            get;
        }

        int RebuildControl
        {
            get;
        }

        DockingPaneService CleanXmlFile(DockingPaneService activeValues);

        int ExitDialog(int activeValues);

        int CopyLine(int activeValues);

        /// <summary>
        /// UpdateDeployment is overloaded: this form maps one DockingPaneService to another, and
        /// the parameterless form below returns an int.
        /// </summary>
        DockingPaneService UpdateDeployment(DockingPaneService activeValues);

        int UpdateDeployment();

        int ResolveDatabase(int activeValues);

        int GenerateSelection
        {
            get;
        }

        int ViewQueue
        {
            get;
        }

        int SortDockingPane
        {
            get;
        }

        /// <summary>
        /// FreeTextFile and HideStub have the same shape, taking an IconSet and an int and
        /// returning an IconSet.
        /// </summary>
        IconSet FreeTextFile(IconSet activeValues, int urlDisposed);

        int ShowAction
        {
            get;
        }

        IconSet HideStub(IconSet activeValues, int urlDisposed);

        int GenerateWindow
        {
            get;
        }
    }
}
