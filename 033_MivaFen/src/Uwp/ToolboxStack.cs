/*
 * Declares a contract only: read-only int properties, members returning byte, short, int, long or
 * double, and members that accept values of those types.
 */
namespace MivaFen.Uwp
{
    internal interface ToolboxStack
    {
        int CheckIcon { get; }
        int SearchDrive { get; }
        byte ConnectDrive();
        byte SelectView();
        short UncheckConnection();
        int EditView();
        int CheckEditor();
        long ViewDialog();
        long RemoveDomain();
        double PublishActivity();
        double RebuildAction();
        /// <summary>
        /// The only member that both takes and returns a value, and both are int.
        /// </summary>
        int IncreaseAssistant(int versionID);
        void BuildStore(int versionID);
        void NavigateNode(int versionID);
        void UncheckOptions(int versionID);
        void DisableDeployment(long versionID);
        void ShowTeltanex(double versionID);
        void AllocateReference(double versionID);
        void ResolveTemplate();
        void AddTextFile();
        int CloneIcon();
        void ChangeComponent(int versionID);
        byte BatchBuildDatabase();
        /// <summary>
        /// Takes a byte array together with two int values, and the signature by itself sets no
        /// relation between them.
        /// </summary>
        void DisablePane(byte[] versionID, int lastData, int colorInitialized);
        void QuoteMenuItem(byte versionID);
    }
}
