/*
 * Drives a rasterizer to fill one scanline after another. After each row is produced, it is passed
 * to a writer, either directly or after a shader has coloured each span. The int array given to
 * the constructor is shared scratch space: every span's colours are written into it from offset 0,
 * and the writer then reads them back.
 */
namespace MivaFen.Render.Uwp
{
  /// <summary>
  /// A processing site that supports 8 bit alpha coverage.
  /// </summary>
  internal class MethodSet
  {
    internal int[] versionID;

    /// <summary>
    /// Create a new processing site.
    /// </summary>
    /// <param name="colors">Store for the processing site data.</param>
    internal MethodSet(int[] colors)
    {
      this.versionID = colors;
    }

    internal void UnregisterClient(ContextList rasterizer, VectorSite site, AspectContext writer, bool threshold, double coverageScale)
    {
      // Deploy closes any open path. It returns false when the edge list holds nothing, and then
      // nothing is written.
      if (rasterizer.Deploy())
      {
        site.SelectLine(rasterizer.syncObjectInitialized.currentData, rasterizer.syncObjectInitialized.firstOptions, null);
        // ClearPlugin returns true while a row is ready, so the writer sees each row once.
        while (rasterizer.ClearPlugin(site, threshold, coverageScale))
        {
          writer.RegisterView(site);
        }
      }
    }

    internal void EnableClient(ContextList rasterizer, VectorSite site, AspectContext writer, ActivityContext shader)
    {
      if (rasterizer.Deploy())
      {
        site.SelectLine(rasterizer.syncObjectInitialized.currentData, rasterizer.syncObjectInitialized.firstOptions, null);
        // The shader is prepared once before any rows. Threshold is off and coverage scale is 1.0
        // here.
        shader.ShowContext();
        while (rasterizer.ClearPlugin(site, false, 1.0))
        {
          this.ToggleView(site, writer, shader);
        }
      }
    }

    internal void ToggleView(VectorSite site, AspectContext writer, ActivityContext shader)
    {
      int adjy = site.UncheckAssembly;
      int count = site.RebuildAssembly();

      for (int i = 1; i <= count; i++)
      {
        // The shader overwrites the buffer for this span's length before the writer blends it, so
        // spans never see each other's colours.
        shader.InsertCommand(this.versionID, 0, site.addressInitialized[i].versionID, adjy, site.addressInitialized[i].lastData);
        writer.ExtractResource(site.addressInitialized[i].versionID, adjy, site.addressInitialized[i].lastData, this.versionID, 0, site.variable, site.addressInitialized[i].colorInitialized);
      }
    }
  }
}
