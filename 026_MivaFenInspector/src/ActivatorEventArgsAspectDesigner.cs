/*
 * Plain holder of one DialogTypeAspectDesigner reference, with no behavior of its own.
 */
namespace MivaFen.Inspector
{
    internal class ActivatorEventArgsAspectDesigner
    {
        public DialogTypeAspectDesigner firstContainer;

        public ActivatorEventArgsAspectDesigner() { }
    }
}
