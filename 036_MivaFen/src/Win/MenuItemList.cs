/*
 * Adds font-derived amounts to one DeviceSet according to the bit flags in a FileEditor's
 * UpdatePlugin. Bit 1 adds to UncheckConfig and bit 2 adds to TestEditor. Bits 4 and 8 each apply
 * only in one orientation, as TextFileTree.UncheckConfig reports for the current selection.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Win
{
    internal class MenuItemList
    {
        internal static bool AllocateTextFile(
            DomainContext context, FileEditor item, DeviceSet device)
        {
            bool retVal = false;
            short op = item.UpdatePlugin;
            OtfFont ot = context.UnregisterEmulator;
            SelectionContext code = context.ToggleRegistry.RegisterDeployment.wrapperInitialized;
            Boolean reverse = TextFileTree.UncheckConfig(code);
            if (((int)(op) & 1) == 1)
            {
                Int32 fullWidth = ot.BatchBuildQueue(item.SplitActivator);
                device.UncheckConfig += fullWidth;
            }
            if (((int)(op) & 2) == 2)
            {
                device.TestEditor += ot.CheckPackage(item.UncheckNode);
            }
            if (((int)(op) & 4) == 4)
            {
                if (reverse)
                {
                    device.BuildSelection += ot.BatchBuildQueue(item.HidePath);
                }
            }
            if (((int)(op) & 8) == 8)
            {
                if (!(reverse))
                {
                    // Unlike the other bits, bit 8 subtracts its amount.
                    device.QuoteRegistry -= ot.CheckPackage(item.FormatPath);
                }
            }
            return retVal;
        }
    }
}
