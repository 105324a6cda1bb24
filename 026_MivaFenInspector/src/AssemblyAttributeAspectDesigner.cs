/*
 * Six distinct powers of two from one to thirty-two, declared without the Flags attribute, so
 * ToString does not list combined names.
 */
namespace MivaFen.Inspector
{
    enum AssemblyAttributeAspectDesigner
    {
        firstContainer = 1,
        activeAddress = 2,
        userDataDisposed = 4,
        currentNode = 8,
        addressSet = 16,
        queryHeader = 32
    }
}
