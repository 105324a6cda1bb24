/*
 * Contract of six read-only int properties and methods that mostly map one to three int arguments
 * to an int, plus void TestDialog and CopyPane and members passing DatabaseEventArgs or returning
 * a ServerSite.
 */
namespace MivaFen.Xamarin.Mac
{
    internal interface XmlFileToken
    {
        int EnableImage
        {
            get;
        }

        int UpdateDrive
        {
            get;
        }

        int DetachReference
        {
            get;
        }

        int CheckServer
        {
            get;
        }

        int BuildAction
        {
            get;
        }

        int ShowCommand
        {
            get;
        }

        int ProcessPane(int firstGenerator);

        int ToggleControl(int firstGenerator);

        int EditActivity(int firstGenerator);

        int LoadXmlFile(int firstGenerator);

        int DeployConnection(int firstGenerator);

        int EditGroup(int firstGenerator);

        int EditPartition(int firstGenerator, int childData, int addressDisposed);

        int ShowNode(int firstGenerator, int childData, int addressDisposed);

        int EditAddin(int firstGenerator, int childData);

        int CopyAssembly(int firstGenerator, int childData);

        void TestDialog(int firstGenerator, int childData);

        void CopyPane();

        DatabaseEventArgs ConnectForm(DatabaseEventArgs firstGenerator);

        int DisableToolbar(int firstGenerator, int childData);

        int PrintMenuItem(int firstGenerator, int childData);

        int BuildStub(int firstGenerator);

        int OrderResource(int firstGenerator);

        /// <summary>
        /// RemoveMethod is overloaded: this form maps a DatabaseEventArgs to another, while the
        /// next returns an int with no arguments, so callers pick by argument list.
        /// </summary>
        DatabaseEventArgs RemoveMethod(DatabaseEventArgs firstGenerator);

        int RemoveMethod();

        /// <summary>
        /// The only member producing a ServerSite; it takes two ints.
        /// </summary>
        ServerSite UncheckNode(int firstGenerator, int childData);
    }
}
