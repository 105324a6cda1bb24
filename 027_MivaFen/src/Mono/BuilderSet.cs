/*
 * Internal enum of two values, 0 and 1.
 */
namespace MivaFen.Mono
{
internal enum BuilderSet
{
syncObjectHandle = 0,
firstNode = 1
}
}
