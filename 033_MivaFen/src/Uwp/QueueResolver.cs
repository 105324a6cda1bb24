/*
 * Holds the registers, input buffer and read offset that DeploymentInfo's decoder updates on every
 * call.
 */
namespace MivaFen.Uwp
{
    class QueueResolver
    {
        internal uint versionID;

        internal int lastData;

        internal int colorInitialized;

        internal uint reasonHeader;

        internal int currentData;

        internal byte[] pathInstance;

        internal int firstOptions;
    }
}
