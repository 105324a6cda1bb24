/*
 * Integer constants; syncObjectHandle and firstNode both equal 15, nodePosition 0x4000 is 16384,
 * and nodeAvailable 0x0400 is 1024.
 */
namespace MivaFen.Mono
{
internal static class DatabaseFactory
{
internal const int syncObjectHandle = 15;
internal const int firstNode = 0x0F;
internal const int nodeInstance = 0;
internal const int handlerID = 1;
internal const int nodeID = 2;
internal const int lastCaption = -2;
internal const int optionsLength = -3;
internal const int outputList = -5;
internal const int nodePosition = 0x4000;
internal const int nodeAvailable = 0x0400;
};
}
