/*
 * A plain data holder with three public unsigned integer fields and an array of
 * VectorDesignerContextEditor objects, and no behaviour.
 */
namespace MivaFen.Inspector
{
    internal class ActivatorDesignerContextEditor
    {
        public uint lineAvailable;

        public uint managerInitialized;

        public uint activeMessage;

        public VectorDesignerContextEditor[] lastPropStore;
    }
}
