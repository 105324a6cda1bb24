/*
 * Checks a named source for a particular layout. OrderPartition opens it through
 * MenuItemTableContextEditor.RemoveProcess and requires its DisposeMethod byte to be one of two
 * accepted values and ExitAssistant to succeed. It then compares two bytes read from the source
 * against values that OptionsManagerContextEditor.ReplaceComponent computes from one long offset.
 * Each failed check returns its own result derived from SaveLine.
 */
namespace MivaFen.Inspector
{
    internal class DomainSetContextEditor : MenuItemTableContextEditor
    {
        public DomainSetContextEditor()
        {
        }

        public override bool OrderPartition(string lineAvailable)
        {
            // The using block disposes the opened source on every return path below, including the
            // early failures.
            using (FormLayoutContextEditor managerInitialized = MenuItemTableContextEditor.RemoveProcess(lineAvailable))
            {
                byte activeMessage = DisposeMethod(managerInitialized);
                if (activeMessage != PaneManagerContextEditor.SaveLine(2974054))
                {
                    if (activeMessage != PaneManagerContextEditor.SaveLine(2974058))
                        return PaneManagerContextEditor.SaveLine(2974062) != 0;
                }
                if (!ExitAssistant(managerInitialized))
                    return PaneManagerContextEditor.SaveLine(2974066) != 0;
                // The same offsetValue feeds both later comparisons, so it is read once before
                // either byte is fetched.
                long offsetValue = managerInitialized.RemoveProcess(PaneManagerContextEditor.SaveLine(2974070), PaneManagerContextEditor.SaveLine(2974074)).ClearResource();
                // ar_ is assigned just before each ToggleDatabase read; the two reads differ both
                // in this value and in their arguments.
                managerInitialized.ar_ = PaneManagerContextEditor.SaveLine(2974078);
                byte firstByte = (byte)managerInitialized.ToggleDatabase(PaneManagerContextEditor.SaveLine(2974082));
                if (OptionsManagerContextEditor.ReplaceComponent(offsetValue, (byte)PaneManagerContextEditor.SaveLine(2974086), (byte)PaneManagerContextEditor.SaveLine(2974090), (byte)PaneManagerContextEditor.SaveLine(2974094)) != firstByte)
                    return PaneManagerContextEditor.SaveLine(2974098) != 0;
                managerInitialized.ar_ = PaneManagerContextEditor.SaveLine(2974102);
                byte secondByte = (byte)managerInitialized.ToggleDatabase(PaneManagerContextEditor.SaveLine(2974106));
                if (OptionsManagerContextEditor.ReplaceComponent(offsetValue, (byte)PaneManagerContextEditor.SaveLine(2974110), (byte)PaneManagerContextEditor.SaveLine(2974114), (byte)PaneManagerContextEditor.SaveLine(2974118)) != secondByte)
                    return PaneManagerContextEditor.SaveLine(2974122) != 0;
                // Reached only when both computed bytes match the bytes read from the source.
                return PaneManagerContextEditor.SaveLine(2974126) != 0;
            }
        }
    }
}
