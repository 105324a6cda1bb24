/*
 * Declares members that implementers must supply: byte, short, int, long and double getters with
 * no arguments, and two read-only int properties. It also declares methods that take an int, long,
 * double, byte, or a byte array with two ints. Only ConnectPage and InsertStub return a value
 * among those with arguments or side effects, and the interface fixes no call order.
 */
namespace MivaFen.Uwp
{
    interface ConfigAttribute
    {
        byte EditBitmap();
        byte EditDisk();
        short TogglePackage();
        int TestForm();
        int FreeSymbol();
        int QuotePlugin { get; }
        int SortBookmark { get; }
        long ProcessMemory();
        long EnableDomain();
        double DeleteQueue();
        double CloseOptions();
        int ConnectPage(int keywordsToken);
        void SplitToolbar(int keywordsToken);
        void CloseGroup(int keywordsToken);
        void JoinFile(int keywordsToken);
        void FreeProject(long keywordsToken);
        void ViewView(double keywordsToken);
        void ShowGroup(double keywordsToken);
        void SortProject();
        void SearchMenuItem();
        int InsertStub();
        void PublishPage(int keywordsToken);
        byte DetachOutline();
        void UpdateControl(byte[] keywordsToken, int idInitialized, int pathAvailable);
        void ViewAddin(byte keywordsToken);
    }
}
