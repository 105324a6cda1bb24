/*
 * Declares a holder type with five double fields; nothing here reads or writes them.
 */
namespace Mivoza.Graphics.Win.Aurora
{
    internal class ActionProvider
    {
        internal double queryEnabled;
        
        internal double optionsInitialized;
        
        internal double windowHandle;
        
        internal double lockLength;
        
        internal double filterAvailable;
    }
}
