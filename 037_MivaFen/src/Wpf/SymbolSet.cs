/*
 * Calls AddSymbol on every entry of the ToolbarResolver and always returns false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    class SymbolSet : ServerManager {
        public bool SearchTextFile(TemplateAttribute valuesEnabled, OtfFont optionsCollection, ToolbarResolver currentMessage) {
            ResourceOptions[] nodePaks = currentMessage.ShowComponent;
            for (int nodeCnt = currentMessage.ListDevice, i = 0; i<nodeCnt; i++)
                nodePaks[i].AddSymbol();
            return false;
        }
    }
}
