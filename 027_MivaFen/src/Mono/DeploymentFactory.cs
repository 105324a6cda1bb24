/*
 * Internal enum with explicit values 0 to 4 in order.
 */
namespace MivaFen.Mono
{
internal enum DeploymentFactory
{
syncObjectHandle = 0,
firstNode = 1,
nodeInstance = 2,
handlerID = 3,
nodeID = 4
}
}
