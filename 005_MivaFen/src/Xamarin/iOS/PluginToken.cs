/*
 * Declares a contract for reading and writing primitive values. Its methods return byte, short,
 * int, long or double, and matching methods take int, long, double or byte arguments.
 * UpdateXmlFile takes a byte array together with two int arguments. The parameterless void methods
 * GeneratePartition and ReplaceReference can act only on the implementer's own state.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface PluginToken
    {
        byte ChangePane();

        byte SaveResource();

        short DisposeImage();

        int PrintBookmark();

        int DisconnectPlugin();

        int ExitDrive
        {
            get;
        }

        int FormatDisk(int activeValues);

        void ClearDialog(int activeValues);

        int NavigateStore
        {
            get;
        }

        void IncreaseSolution(int activeValues);

        void AttachDirectory(int activeValues);

        /// <summary>
        /// TestDrive and SearchControl return long, and TestDomain is the only member that accepts
        /// a long.
        /// </summary>
        long TestDrive();

        long SearchControl();

        void TestDomain(long activeValues);

        void RegisterTreeNode(double activeValues);

        /// <summary>
        /// SaveTeltanex and NavigateMemory return double, while RegisterTreeNode and AllocateDomain
        /// accept one.
        /// </summary>
        double SaveTeltanex();

        double NavigateMemory();

        void AllocateDomain(double activeValues);

        void GeneratePartition();

        void ReplaceReference();

        int UpdateMethod();

        void BuildAction(int activeValues);

        byte DetachXmlFile();

        void UpdateXmlFile(byte[] activeValues, int urlDisposed, int keywordsMap);

        void BuildServer(byte activeValues);
    }
}
