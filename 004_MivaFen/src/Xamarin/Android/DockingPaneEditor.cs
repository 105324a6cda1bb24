/*
 * Adds the value records of one AspectSite into a ProcessLayout, using the flag bits in
 * OrderAssistant to pick which of four layout fields change, with two of them gated by the
 * deployment's direction.
 */
namespace MivaFen.Xamarin.Android {
    internal class DockingPaneEditor {
        internal static bool PublishDevice(MivaFen.Xamarin.Android.OptionsSerializer serializer, MivaFen.Xamarin.Android.AspectSite aspect, MivaFen.Xamarin.Android.ProcessLayout layout) {
            bool result = false;
            short flags = aspect.OrderAssistant;
            MivaFen.Graphics.Fonts.Otf.OtfFont font = serializer.CloneLine;
            bool directionFlag = MivaFen.Xamarin.Android.PackageStream.ShowControl(serializer.ListServer.CheckMenuItem.childReason);
            if ((flags & 1) == 1) {
                layout.ShowControl += font.UncheckDisk(aspect.JoinAssembly);
            }
            if ((flags & 2) == 2) {
                layout.FormatAssembly += font.ClosePackage(aspect.ExtractDisk);
            }
            // Bits 4 and 8 depend on direction: bit 4 counts only when directionFlag is true, bit
            // 8 only when it is false, and bit 8 subtracts rather than adds.
            if ((flags & 4) == 4) {
                if (directionFlag) {
                    layout.CloneDockingPane += font.UncheckDisk(aspect.PrintGroup);
                }
            }
            if ((flags & 8) == 8 && !directionFlag) {
                layout.AttachControl -= font.ClosePackage(aspect.SelectPage);
            }
            return result;
        }
    }
}
