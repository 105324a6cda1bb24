/*
 * Supplies EditorFactory objects for its owner's items. Each call wraps the item at the given
 * index of source.LoadCondition.PublishIcon in a new VectorScope.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
    internal class ResourceType:Server
    {
        private IconInfo source;

        internal ResourceType(IconInfo owner)
        {
            captionEnabled = 0;
            source = owner;
            valuesMap = false;
        }

        internal override EditorFactory AllocateSymbol(int index)
        {
            // The item must be a ToolbarLoader; any other type makes the cast throw
            // InvalidCastException.
            return AllocateSymbol((ToolbarLoader)source.LoadCondition.PublishIcon[index]);
        }

        internal EditorFactory AllocateSymbol(ToolbarLoader item)
        {
            return new VectorScope(item);
        }

    }
}
