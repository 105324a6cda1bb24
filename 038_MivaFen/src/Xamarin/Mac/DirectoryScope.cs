/*
 * Declares an internal interface with six read-only integer properties and twenty methods. Most
 * methods take one to three integers and return an integer. A few differ: two return nothing, two
 * map a PluginStream to a PluginStream, and one builds a SymbolConverter from two integers.
 */
namespace MivaFen.Xamarin.Mac
{
    internal interface DirectoryScope
    {
        int DisableAssembly { get; }
        int CloneBitmap { get; }
        int ChangeView { get; }
        int SortToolbar { get; }
        int PrintToolbox { get; }
        int DisableSolution { get; }
        int EnableBuilder(int fontHeader);
        int CloseComponent(int fontHeader);
        int HideFile(int fontHeader);
        int EditConfig(int fontHeader);
        int ListMemory(int fontHeader);
        int LoadOutline(int fontHeader);
        int ExitStream(int fontHeader, int reasonPosition, int messageToken);
        int ExtractPartition(int fontHeader, int reasonPosition, int messageToken);
        int DisposeRegistry(int fontHeader, int reasonPosition);
        int IncreaseToolbar(int fontHeader, int reasonPosition);
        void SelectQueue(int fontHeader, int reasonPosition);
        void OpenContext();
        PluginStream EditBuilder(PluginStream fontHeader);
        int QuoteReference(int fontHeader, int reasonPosition);
        int ExitProject(int fontHeader, int reasonPosition);
        int HideIcon(int fontHeader);
        int DetachAddin(int fontHeader);
        /// <summary>
        /// ListAction is overloaded, so an implementer must supply both forms: this one maps a
        /// PluginStream, and the next takes no argument and returns an integer.
        /// </summary>
        PluginStream ListAction(PluginStream fontHeader);
        int ListAction();
        SymbolConverter PublishSolution(int fontHeader, int reasonPosition);
    }
}
