/*
 * Contract with no behaviour of its own: two read-only int properties, many parameterless methods
 * returning byte, short, int, long or double, and void methods that mostly take a single value of
 * those types.
 */
namespace MivaFen.Xamarin.iOS
{
    interface TemplateType
    {
        int UpdateMemory { get; }        
        int UnregisterEmulator { get; }
        byte SaveReference();
        byte FormatDialog();
        short ShowProject();
        int EditLine();
        int SortOptions();
        long DisconnectAssistant();
        long GenerateGroup();
        double SortDirectory();
        double CloneQueue();
        /// <summary>
        /// Increase is the only member that both takes and returns an int.
        /// </summary>
        int Increase(int uriCollection);
        void DisconnectServer(int uriCollection);
        void ListImage(int uriCollection);
        void CopyBookmark(int uriCollection);
        void DeleteDisk(long uriCollection);
        void IncreaseClient(double uriCollection);
        void OrderStub(double uriCollection);
        void ReplaceCommand();
        void ChangeNode();
        int ReduceDirectory();
        void FreeMenuItem(int uriCollection);
        byte ExtractAssistant();
        /// <summary>
        /// BuildConfig is the only member taking an array, passed alongside two int arguments.
        /// </summary>
        void BuildConfig(byte[] uriCollection, int containerCache, int filterInitialized);
        void OrderGroup(byte uriCollection);
    }
}
