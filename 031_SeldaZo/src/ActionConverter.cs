using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Rasterizes paths into a bitmap through a compositing engine.
    /// </summary>
    internal class ActionConverter
    {
        #region Members
        /// <summary>
        /// Contains the colors produced for the span being composited.
        /// </summary>
        internal int[] uriInitialized;
        #endregion

        #region methods

        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="colors">The buffer that receives span colors.</param>
        internal ActionConverter(int[] colors)
        {
            // Every span is coloured into this array at offset 0, so each span replaces the
            // previous span's colours.
            uriInitialized = colors;
        }

        /// <summary>
        /// Produces a series of horizontal spans that comprise the input path and
        /// passes them to the specified compositing engine.
        /// </summary>
        /// <param name="traveler">The source that produces the spans.</param>
        /// <param name="spans">The span buffer filled for each scanline.</param>
        /// <param name="engine">The compositing engine that receives the spans.</param>
        /// <param name="flag">The flag passed to the span source for each scanline.</param>
        /// <param name="lineWidth">The width passed to the span source for each scanline.</param>
        internal void RegisterTemplate(TextFileConverter traveler, MenuItemAttribute spans, MethodStream engine, bool flag, double lineWidth)
        {
            // When AllocateStream returns false, spans is left untouched and the engine receives
            // nothing.
            if (traveler.AllocateStream())
            {
                // The span buffer is set up once per path, before the first scanline.
                spans.UncheckPage(traveler.sessionEnabled.activeSession, traveler.sessionEnabled.addressToken, null);
                // There is one PublishPartition call per scanline, until UncheckClient returns
                // false.
                while (traveler.UncheckClient(spans, flag, lineWidth))
                {
                    engine.PublishPartition(spans);
                }
            }
        }

        /// <summary>
        /// Produces a series of horizontal spans that comprise the input path,
        /// fills them with colors from the specified color source and passes
        /// them to the specified compositing engine.
        /// </summary>
        /// <param name="traveler">The source that produces the spans.</param>
        /// <param name="spans">The span buffer filled for each scanline.</param>
        /// <param name="engine">The compositing engine that receives the spans.</param>
        /// <param name="colorSource">The source that fills the span colors.</param>
        internal void UnregisterPane(TextFileConverter traveler, MenuItemAttribute spans, MethodStream engine, DatabaseHelper colorSource)
        {
            if (traveler.AllocateStream())
            {
                spans.UncheckPage(traveler.sessionEnabled.activeSession, traveler.sessionEnabled.addressToken, null);
                // Called once per path, before any span is coloured.
                colorSource.UncheckGroup();

                // Unlike in RegisterTemplate, the flag here is always false and the width always
                // 1.
                while (traveler.UncheckClient(spans, false, 1))
                {
                    DisposeMemory(spans, engine, colorSource);
                }
            }
        }

        /// <summary>
        /// Span entries start at index 1. Colours must be fetched before QuoteEmulator runs,
        /// because it reads them from uriInitialized.
        /// </summary>
        internal void DisposeMemory(MenuItemAttribute spans, MethodStream engine, DatabaseHelper colorSource)
        {
            int y = spans.InsertToolbox;
            int spanCount = spans.GenerateBuilder();

            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                colorSource.NavigateReference(
                    uriInitialized,
                    0,
                    spans.currentNames[spanIndex].uriInitialized,
                    y,
                    spans.currentNames[spanIndex].generatorDisposed);

                // Colour offset 0 matches the offset NavigateReference was given. The mask is
                // spans.sessionInitialized at the span's childVersion offset.
                engine.QuoteEmulator(
                    spans.currentNames[spanIndex].uriInitialized,
                    y,
                    spans.currentNames[spanIndex].generatorDisposed,
                    uriInitialized,
                    0,
                    spans.sessionInitialized,
                    spans.currentNames[spanIndex].childVersion);
            }
        }
        #endregion
    }
}
