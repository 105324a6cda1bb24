/*
 * Plain data holder of three uint fields and one double; ServerEditorAspectDesigner.firstContainer
 * fills an array with fresh, default-valued instances.
 */
namespace MivaFen.Inspector
{
    internal class ActivatorSettingsAspectDesigner
    {
        public uint firstContainer;
        public double activeAddress;
        public uint userDataDisposed;
        public uint currentNode;

        public ActivatorSettingsAspectDesigner() { }
    }
}
