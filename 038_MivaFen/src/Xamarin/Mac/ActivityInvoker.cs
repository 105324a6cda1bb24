/*
 * Internal interface of six read-only int properties and operations that mostly take and return
 * ints. Two methods map one ProcessInvoker to another, and BuildMenu produces a ToolboxSettings
 * from two ints. No behaviour is defined here, so what each call returns depends entirely on the
 * implementing type.
 */
namespace MivaFen.Xamarin.Mac
{
    internal interface ActivityInvoker
    {
        int UncheckBookmark { get; }
        int SaveDevice { get; }
        int TestImage { get; }
        int GenerateTeltanex { get; }
        int JoinFile { get; }
        int GenerateView { get; }
        int DisconnectProject(int addressInstance);
        int SaveWindow(int addressInstance);
        int FindEmulator(int addressInstance);
        int OpenMethod(int addressInstance);
        int TestConfig(int addressInstance);
        int AllocatePlugin(int addressInstance);
        int DisconnectDomain(int addressInstance, int queryHeader, int currentCategory);
        int FreeOutline(int addressInstance, int queryHeader, int currentCategory);
        int DeleteQueue(int addressInstance, int queryHeader);
        int CleanStore(int addressInstance, int queryHeader);
        /// <summary>
        /// DisconnectVector and CopyResource are the only members that return nothing.
        /// </summary>
        void DisconnectVector(int addressInstance, int queryHeader);
        void CopyResource();
        ProcessInvoker DetachConfig(ProcessInvoker addressInstance);
        int FindOutline(int addressInstance, int queryHeader);
        int FindFunction(int addressInstance, int queryHeader);
        int DeployTemplate(int addressInstance);
        int RemoveToolbar(int addressInstance);
        /// <summary>
        /// ConnectControl is overloaded, and the argument list picks the form: a ProcessInvoker
        /// argument returns a ProcessInvoker, and no argument returns an int.
        /// </summary>
        ProcessInvoker ConnectControl(ProcessInvoker addressInstance);
        int ConnectControl();
        ToolboxSettings BuildMenu(int addressInstance, int queryHeader);
    }
}
