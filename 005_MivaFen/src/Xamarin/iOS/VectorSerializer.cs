/*
 * Interface of six read-only integer properties and methods that mostly map one to three integers
 * to an integer. It also has two methods mapping a ViewInfo to a ViewInfo, two methods returning
 * nothing, and one returning a BuilderInfo from two integers. ComponentStream extends it.
 */
namespace MivaFen.Xamarin.iOS
{
    internal interface VectorSerializer
    {
        int LoadReference { get; }
        int ExitAction { get; }
        int DeleteStub { get; }
        int FreeStream { get; }
        int ResolveSymbol { get; }
        int DisconnectDisk { get; }

        int SelectCondition(int previousMessage);

        int ListWindow(int previousMessage);

        int QuoteDrive(int previousMessage);

        int ConnectSelection(int previousMessage);

        int GenerateReference(int previousMessage);

        int DeleteActivity(int previousMessage);

        int ListClient(int previousMessage, int firstColor, int generatorList);

        int ViewEditor(int previousMessage, int firstColor, int generatorList);

        int SearchActivity(int previousMessage, int firstColor);

        int DisconnectPath(int previousMessage, int firstColor);

        void ListFunction(int previousMessage, int firstColor);

        /// <summary>
        /// UpdatePartition takes no arguments and returns nothing, so any effect an implementation
        /// has must go through its own state.
        /// </summary>
        void UpdatePartition();

        ViewInfo InsertQueue(ViewInfo previousMessage);

        int EditIcon(int previousMessage, int firstColor);

        int UnregisterNetwork(int previousMessage, int firstColor);

        int ExitAssistant(int previousMessage);

        int DeleteXmlFile(int previousMessage);

        ViewInfo BuildToolbar(ViewInfo previousMessage);

        /// <summary>
        /// This overload of BuildToolbar takes no arguments and returns an int, while the other
        /// maps a ViewInfo to a ViewInfo.
        /// </summary>
        int BuildToolbar();

        /// <summary>
        /// ComponentStream, which extends this interface, declares ProcessIcon again with this same
        /// signature.
        /// </summary>
        BuilderInfo ProcessIcon(int previousMessage, int firstColor);
    }
}
