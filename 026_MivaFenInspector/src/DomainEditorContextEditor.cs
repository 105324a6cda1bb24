/*
 * Supplies the base context editor with another pair of byte tests and its own RebuildAddin check.
 * It also overrides ReplaceComponent to handle one kind of entry before the base logic sees it.
 * ReplaceComponent reads a timestamp and a kind byte for the given string from arh. When the kind
 * passes NavigateXmlFile and the timestamp is earlier than the given time, it writes a fixed
 * string into the scope's arf field and returns early.
 */
using System;

namespace MivaFen.Inspector
{
    internal class DomainEditorContextEditor : ConnectionSettingsContextEditor
    {
        public DomainEditorContextEditor(EmulatorAttributeContextEditor lineAvailable)
            : base(lineAvailable)
        {
        }

        protected override bool NavigateXmlFile(byte lineAvailable) => lineAvailable == PaneManagerContextEditor.SaveLine(2974130);

        protected override bool SaveLine(byte lineAvailable)
            => lineAvailable == PaneManagerContextEditor.SaveLine(2974134);

        /// <summary>
        /// Passes a fixed string from IconConverterContextEditor in place of the caller's second
        /// argument, which is ignored along with the scope.
        /// </summary>
        protected override bool RebuildAddin(string lineAvailable, string managerInitialized, TreeNodeScopeContextEditor activeMessage)
            => arh.SaveLine(lineAvailable, IconConverterContextEditor.NavigateXmlFile(794332));

        protected override bool ReplaceComponent(
            string lineAvailable,
            TreeNodeScopeContextEditor managerInitialized,
            DateTime activeMessage
        )
        {
            DateTime timestamp = arh.AttachDrive(lineAvailable);
            byte kind = arh.ToggleDatabase(lineAvailable);
            if (NavigateXmlFile(kind))
                if (timestamp < activeMessage)
                {
                    managerInitialized.arf = IconConverterContextEditor.NavigateXmlFile(794439);
                    return PaneManagerContextEditor.SaveLine(2974138) != 0;
                }
            // Any other kind, or a timestamp not earlier than activeMessage, falls through to the
            // base implementation unchanged.
            return base.ReplaceComponent(lineAvailable, managerInitialized, activeMessage);
        }
    }
}
