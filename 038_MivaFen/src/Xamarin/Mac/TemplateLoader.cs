/*
 * Interface extending ToolboxInfo with two read-only integer properties and three methods.
 * SortStream returns a Teltanex from two integers. UnregisterFunction and AddOutline share one
 * signature, taking and returning TreeNodeEventArgs.
 */
namespace MivaFen.Xamarin.Mac
{
	internal interface TemplateLoader : ToolboxInfo
    {
        int ConnectPlugin { get; }
        int QuoteMethod { get; }

        Teltanex SortStream(int activeContainer, int versionToken);
        TreeNodeEventArgs UnregisterFunction(int activeContainer, int versionToken, int activeWrapper, Teltanex keywordsLength, TreeNodeEventArgs colorHandle);
        TreeNodeEventArgs AddOutline(int activeContainer, int versionToken, int activeWrapper, Teltanex keywordsLength, TreeNodeEventArgs colorHandle);
    }
}
