/*
 * Applies one record's flagged adjustments to a MemorySettings accumulator, scaling each value
 * through the queue's font with UncheckPane or DeleteDialog. Bits 1 and 2 of HideEmulator always
 * apply when set; bit 4 applies only when XmlFileHelper.ReplaceFile reports true for the queue's
 * deployment setting, and bit 8 only when it reports false.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ConfigProvider
    {
        internal static bool ConnectTemplate(QueueSettings handlerHeader, EditorScope timerID, MemorySettings uriMap)
        {
            bool flag = false;
            short hideEmulator = timerID.HideEmulator; 
            OtfFont component = handlerHeader.CloneDevice;
            bool g = XmlFileHelper.ReplaceFile(handlerHeader.ToggleQueue.DisconnectNetwork.timerID);
            // Example: HideEmulator 5 sets bits 1 and 4, so ReplaceFile grows, and CloseConnection
            // grows only when g is true.
            if ((hideEmulator & 1) == 1)
            {
                uriMap.ReplaceFile += component.UncheckPane(timerID.CloseEmulator);
            }
            if ((hideEmulator & 2) == 2)
            {
                uriMap.ShowDockingPane += component.DeleteDialog(timerID.FreePlugin);
            }
            if ((hideEmulator & 4) == 4)
            {
                if (g)
                {
                    uriMap.CloseConnection += component.UncheckPane(timerID.DisableProcess);
                }
            }
            // Unlike the other bits, bit 8 subtracts from its target.
            if (((hideEmulator & 8) == 8) && !g)
            {
                uriMap.SelectAssistant -= component.DeleteDialog(timerID.BuildAssistant);
            }
            return flag;
        }

    } 
} 
