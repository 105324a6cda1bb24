/*
 * Paints rasterized coverage in the fixed color held in idLength. Both entry points prepare the
 * rasterizer with DisconnectProcess, size the scanline over its horizontal extent with no mask,
 * then pull scanlines one at a time with DisableStub. QuoteXmlFile hands each scanline to the
 * OptionsConverter, while RemoveMethod walks its spans itself.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class SelectionSet
    {
        internal int[] idLength;

        internal SelectionSet(int[] idLength)
        {
            this.idLength = idLength;
        }

        internal void QuoteXmlFile(TreeNodeDesigner proxy, TreeNodeSite rdr, OptionsConverter stubCall, bool needsAA)
        {
            if (proxy.DisconnectProcess())
            {
                rdr.ShowFile(proxy.panel.idInstance, proxy.panel.versionHeader, null);
                while (proxy.DisableStub(rdr, needsAA))
                {
                    stubCall.ClearImage(rdr);
                }
            }
        }

        internal void RemoveMethod(TreeNodeDesigner proxy, TreeNodeSite rdr, OptionsConverter stubCall, QueueLoader builder)
        {
            if (proxy.DisconnectProcess())
            {
                rdr.ShowFile(proxy.panel.idInstance, proxy.panel.versionHeader, null);
                builder.SearchPlugin();
                while (proxy.DisableStub(rdr, false))
                {
                    this.ReduceResource(rdr, stubCall, builder);
                }
            }
        }

        /// <summary>
        /// Spans are numbered from 1; each goes to the QueueLoader and then to the OptionsConverter
        /// with its start, the row, its length and its cover offset.
        /// </summary>
        internal void ReduceResource(TreeNodeSite rdr, OptionsConverter stubCall, QueueLoader builder)
        {
            int navigateAssembly = rdr.NavigateAssembly;
            int num = rdr.SaveFile();
            for (int i = 1; i <= num; i++)
            {
                builder.ReduceAspect(this.idLength, 0, rdr.rootData[i].idLength, navigateAssembly, rdr.rootData[i].windowID);
                stubCall.TestActivator(rdr.rootData[i].idLength, navigateAssembly, rdr.rootData[i].windowID, this.idLength, 0, rdr.generatorDisposed, rdr.rootData[i].messageLength);
            }
        }
    }
}
