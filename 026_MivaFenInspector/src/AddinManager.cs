/*
 * Declares a callback taking a node attribute, toolbar options and a text-path flag, plus a
 * five-member enumeration.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal delegate void ActivatorProvider(TreeNodeAttribute path, ToolbarOptions gs, bool isTextPath);

    
    public enum AddinDictionary
    {
        logID,

        firstContainer,

        nodeInstance,

        valuesID,

        windowList,
    }
}
