/*
 * The enum is stored as a short. firstContainer and activeAddress are both zero, the following
 * members count up to lastColor at thirteen, managerLength jumps to sixteen, and the last two
 * follow at seventeen and eighteen.
 */
namespace MivaFen.Inspector
{
    enum AssemblyOptionsAspectDesigner : short
    {
        firstContainer,
        activeAddress = 0,
        userDataDisposed,
        currentNode,
        addressSet,
        queryHeader,
        addressMap,
        timer,
        managerInstance,
        previousContainer,
        generatorCache,
        userDataID,
        handler,
        lockAvailable,
        lastColor,
        managerLength = 16,
        valuesPosition,
        nameSet
    }
}
