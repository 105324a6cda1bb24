/*
 * Internal enum with explicit values 0 to 2 in order.
 */
namespace MivaFen.Mono
{
internal enum DeviceSite
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2
}
}
