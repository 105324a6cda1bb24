namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Bitmap linear brush
    /// </summary>
    internal class FunctionInvoker : FunctionToken
    {
        /// <summary>
        /// Initializes new instance of class bitmap linear brush.
        /// </summary>
        /// <param name="keywordsSet">Bitmap.</param>        
        internal FunctionInvoker(Content.PdfVisualImage keywordsSet, NodeTable handlerInstance, byte wrapperCollection)
            : base(keywordsSet, handlerInstance, keywordsSet.Palette, wrapperCollection)
        {
            filterEnabled = 1;
        }


        /// <summary>
        /// Returns the palette index at specified coordinates.
        /// </summary>
        /// <param name="keywordsSet">X coordinate.</param>
        /// <param name="handlerInstance">Y coordinate.</param>
        /// <returns>Palette index.</returns>
        internal override int TestControl(int keywordsSet, int handlerInstance)
        {
            var data = (timerID.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            // One byte per index with no row padding, so the row stride is exactly the width.
            int index = handlerInstance * timerID.Width + keywordsSet;
            // Reads outside the data give index 0, not an exception.
            if (index < 0 || index >= data.Length)
                return 0;
            return data[index];
        }
    }
}
