/*
 * Names three int values from 0 to 2, so default(FormInvoker) is syncObjectHandle.
 */
namespace MivaFen.Mono;

internal enum FormInvoker : int {
    syncObjectHandle = 0,
    firstNode = 1,
    nodeInstance = 2,
}
