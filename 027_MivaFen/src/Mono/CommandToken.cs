/*
 * Decodes a fixed-layout record from a byte array at a given start offset. The DeviceTable base
 * receives the start offset and that offset plus 8, and the constructor then reads five fields at
 * positions relative to the start.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class CommandToken : DeviceTable
    {
        internal ServerManager namesInitialized;

        internal ServerManager outputHandle;

        internal int childQuery;

        internal int variableCache;

        internal int dataHeader;

        protected internal CommandToken(int previousName, byte[] idInstance, int variableCache) : base(previousName, idInstance, variableCache, variableCache + 8)
        {
            // Two pairs of fields share an offset. variableCache and namesInitialized both read at
            // +4, and outputHandle and childQuery both read at +12, each through a different
            // DeploymentInvoker helper.
            this.dataHeader = DeploymentInvoker.BatchBuildStub(idInstance, variableCache);
            this.variableCache = DeploymentInvoker.BatchBuildStub(idInstance, variableCache + 4);
            this.namesInitialized = DeploymentInvoker.BatchBuildEmulator(idInstance, variableCache + 4);
            this.outputHandle = DeploymentInvoker.BatchBuildEmulator(idInstance, variableCache + 12);
            this.childQuery = DeploymentInvoker.BatchBuildStub(idInstance, variableCache + 12);
        }
    }
}
