namespace MivaFen.Xamarin.Mac
{
    internal interface DirectoryAttribute
    {
        int ListSymbol { get; }
        int ReplaceDatabase { get; }
        byte UnregisterAssistant();
        byte HideControl();
        short ProcessTreeNode();
        int RebuildAddin();
        int DisposeReference();
        long AddSymbol();
        long IncreaseVector();
        double RebuildSymbol();
        double DeployNode();
        int QuoteBitmap(int variableID);
        void BuildServer(int variableID);
        void JoinToolbar(int variableID);
        void SplitPane(int variableID);
        void AddBookmark(long variableID);
        void ResolveBookmark(double variableID);
        void TestDevice(double variableID);
        void RegisterAspect();
        void ProcessAddin();
        int ToggleComponent();
        void RebuildImage(int variableID);
        byte SelectOutline();
        void RebuildControl(byte[] variableID, int categoryHeader, int urlID);
        void UpdateDomain(byte variableID);
    }
}
