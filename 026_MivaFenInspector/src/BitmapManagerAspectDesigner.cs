/*
 * Contract with four void members; SearchAction takes two jagged byte arrays, each followed by
 * integer arguments.
 */
namespace MivaFen.Inspector
{
    interface BitmapManagerAspectDesigner
    {
        void GenerateResource(bool firstContainer);
        void SearchAction(byte[][] firstContainer, int activeAddress, byte[][] userDataDisposed, int currentNode, int addressSet);
        void QuoteView();
        void DisposeActivator();
    }
}
