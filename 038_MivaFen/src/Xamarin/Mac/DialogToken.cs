/*
 * Declares an internal enum with three explicitly numbered members and an internal interface whose
 * members mostly either return one byte, short, int, long or double without arguments or take one
 * such value and return nothing.
 */
using CoreGraphics;
using CoreFoundation;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Values are fixed at 0, 1 and 2, so casts to int stay the same if members are reordered.
    /// </summary>
    internal enum StoreSerializer
    {
        dataAvailable = 0,
        wrapperEnabled = 1,
        timerList = 2
    }
  
    internal interface DialogToken
    {
        byte HideNetwork();
        byte ReduceRegistry();
        short ProcessServer();
        int ClearServer();

        /// <summary>
        /// Both properties are get-only, so callers of the interface can read them but not assign
        /// them.
        /// </summary>
        int TestContext { get; }
        int CheckGroup { get; }

        long QuoteActivity();
        int ProcessActivator();
        long CloseStore();
        double PrintWindow();
        double ClonePath();
        int UpdateOptions(int dataAvailable);
        void CloseOptions(int dataAvailable);
        void ExitDirectory(int dataAvailable);
        void AttachIcon(int dataAvailable);
        void BuildToolbar(long dataAvailable);
        void SelectDomain(double dataAvailable);
        void ProcessDrive(double dataAvailable);
        void DisableDockingPane();
        void SelectStub();
        int JoinConfig();
        void RegisterDisk(int dataAvailable);
        byte OrderReference();
        void ClearLine(byte[] dataAvailable, int wrapperEnabled, int timerList);
        void SplitDrive(byte dataAvailable);
    }
}
