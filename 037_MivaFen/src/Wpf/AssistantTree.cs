/*
 * Holds one overridable byte-array method whose base version returns null for any input.
 */
namespace MivaFen.Wpf
{
    internal class AssistantTree
    {
        public AssistantTree()
        {
        }
        
        
        internal virtual byte[] FreeVector(byte[] data)
        {
            return null;
        }
    }
}
