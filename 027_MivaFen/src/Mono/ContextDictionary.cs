/*
 * Declares an empty ToolboxLayout subclass that has only a parameterless constructor.
 */
namespace MivaFen.Mono
{
    class ContextDictionary : ToolboxLayout
    {
        public ContextDictionary()
        {
        }
    }
}
