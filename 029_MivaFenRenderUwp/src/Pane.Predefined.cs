namespace MivaFen.Render.Uwp
{
    // STAND-IN: the predefined CJK CMaps below are named by EditToolbar, but their tables stand in
    // no copy of the part (the built ones are KSCpc-EUC-H, KSC-EUC-H and UniGB-UCS2-V in Pane.2.cs
    // and pane.cs, ETen-B5-H/V and UniJIS-UCS2-V/HW-H in CommandList.3/.4.cs). Each gives null, so
    // EditToolbar reports the encoding as not supported, as it does for any unknown CMap name.
    internal partial class Pane
    {
        private static Pane PublishReference() => null;      // Adobe-GB1-UCS2
        private static Pane ShowContext() => null;           // UniCNS-UTF16-H
        private static Pane DisablePane() => null;           // UniJIS-UTF16-H, UniJIS-UCS2-H
        private static Pane CloneProcess() => null;          // Adobe-Japan1-UCS2
        private static Pane Deploy() => null;                // Adobe-Korea1-UCS2
        private static Pane ClearPlugin() => null;           // 83pv-RKSJ-H
        private static Pane SplitAssistant() => null;        // 90ms-RKSJ-H/V
        private static Pane RemoveDomain() => null;          // KSCms-UHC-H
        private static Pane SearchDrive() => null;           // UniGB-UCS2-H
        private static Pane RebuildAction() => null;         // UniKS-UCS2-H
        private static Pane SortWindow() => null;            // 90msp-RKSJ-H
        private static Pane InsertCommand() => null;         // UniCNS-UCS2-H
        private static Pane AddTextFile() => null;           // UniGB-UTF16-H
        private static Pane PublishActivity() => null;       // UniKS-UTF16-H
        private static Pane ChangeComponent() => null;       // GBK-EUC-H, GBKp-EUC-H
        private static Pane CloneIcon() => null;             // GBK2K-H/V
        private static Pane DisconnectBookmark() => null;    // Adobe-CNS1-UCS2
    }
}
