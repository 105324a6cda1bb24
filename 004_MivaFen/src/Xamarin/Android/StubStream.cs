/*
 * IconEditor subclass whose constructor accepts only cancelInstance values of 1 or 3. OrderAddin
 * delegates to AddDomain, which gets a result from nextOptions. For three-operand inputs, it
 * remaps each entry of that result's nextManager array. Four-operand inputs return nextOptions'
 * result unchanged, and any other operand count returns the input itself.
 */
namespace MivaFen.Xamarin.Android
{
    using System;

    internal class StubStream :
        IconEditor
    {
        protected internal StubStream(
            ToolboxSerializer versionCache,
            ToolbarTree rootContainer
            ) :
            base(versionCache, rootContainer)
        {
            this.PublishNetwork();
        }

        internal static ToolboxSerializer TestToolbox(
            ToolboxSerializer versionCache,
            ToolbarTree rootContainer
            )
        {
            // This factory returns the new instance through its ToolboxSerializer type.
            return new StubStream(versionCache, rootContainer);
        }

        internal override IconInvoker AddDomain(
            IconInvoker versionCache,
            int rootContainer
            )
        {
            int operandsCount = versionCache.OpenTreeNode;
            // MaxX is 2 raised to the bit count that nextOptions.ToggleLine reports, and Offset is
            // three-eighths of it.
            double MaxX = Math.Pow(2.0, (double)nextOptions.ToggleLine(rootContainer));
            double Offset = MaxX*0.375;
            if (operandsCount == 3) {
                // The cast throws InvalidCastException if nextOptions returns anything other than
                // an ImageConverter.
                ImageConverter port = (ImageConverter)nextOptions.OrderAddin(versionCache, rootContainer);
                for (int i = 0; i < port.nextManager.Length; i++) {
                    int shift = port.nextManager[i];
                    // The net effect is about 2·shift − MaxX/4. For example, with MaxX 16 and
                    // Offset 6, a value of 5 becomes 13, then 7, then 14, and finally 6. The casts
                    // truncate when MaxX is below 2.
                    shift += (int)(MaxX/2);
                    shift -= (int)Offset;
                    shift *= 2;
                    shift -= (int)(MaxX/2);
                    port.nextManager[i] = shift;
                }
                versionCache = port;
            } else if (operandsCount == 4) {
                ConnectionDesigner rod = (ConnectionDesigner) nextOptions.OrderAddin(versionCache, rootContainer);

                versionCache = rod;
            }
            return versionCache;
        }

        internal override IconInvoker OrderAddin(
            IconInvoker versionCache,
            int rootContainer
            )
        {
            return this.AddDomain(versionCache, rootContainer);
        }

        private void PublishNetwork()
        {
            // Any other value throws, so construction fails and no instance is produced.
            if (this.cancelInstance != 1)
            {
                if (this.cancelInstance != 3)
                {
                    throw new Exception();
                }
            }
        }
    }
}
