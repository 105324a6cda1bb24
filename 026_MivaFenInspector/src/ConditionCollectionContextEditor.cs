/*
 * Supplies the base context editor with two byte tests and a RebuildAddin check. Each byte test
 * compares its argument to a value from PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
    internal class ConditionCollectionContextEditor : ConnectionSettingsContextEditor
    {
        public ConditionCollectionContextEditor(EmulatorAttributeContextEditor lineAvailable)
            : base(lineAvailable)
        {
        }

        protected override bool NavigateXmlFile(byte lineAvailable)
            => lineAvailable == PaneManagerContextEditor.SaveLine(2974142);

        protected override bool SaveLine(byte lineAvailable)
            => lineAvailable == PaneManagerContextEditor.SaveLine(2974146);

        /// <summary>
        /// The scope argument is ignored; the result is whatever arh.SaveLine returns for the two
        /// strings.
        /// </summary>
        protected override bool RebuildAddin(string lineAvailable, string managerInitialized, TreeNodeScopeContextEditor activeMessage)
            => arh.SaveLine(lineAvailable, managerInitialized);
    }
}
