/*
 * Internal enum with explicit values 0 to 3 in order.
 */
namespace MivaFen.Mono
{
internal enum AddinToken
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 3
}
}
