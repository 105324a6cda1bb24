/*
 * Decodes a fixed-layout DeviceTable record from a byte array at a start offset, passing the base
 * that offset and the offset plus 8, and reads three int fields from positions relative to the
 * start.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
    internal class StoreFactory : DeviceTable
    {
        internal int pathToken;

        internal int variableCache;

        internal int dataHeader;

        protected internal StoreFactory(int previousName, byte[] idInstance, int variableCache) : base(previousName, idInstance, variableCache, variableCache + 8)
        {
            this.dataHeader = DeploymentInvoker.BatchBuildStub(idInstance, variableCache);
            // variableCache and pathToken are read with the same call and the same offset of +4.
            this.variableCache = DeploymentInvoker.BatchBuildStub(idInstance, variableCache + 4);
            this.pathToken = DeploymentInvoker.BatchBuildStub(idInstance, variableCache + 4);
        }
    }
}
