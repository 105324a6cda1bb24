/*
 * Plain holder of an int and a TreeNodeDesigner reference, with no behavior.
 */
namespace MivaFen.Mono
{
    internal class MenuInvoker
    {
        internal int activeUserData;

        internal TreeNodeDesigner generatorHandle;
    }
}
