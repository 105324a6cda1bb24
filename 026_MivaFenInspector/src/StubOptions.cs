/*
 * Pushes bytes through a BookmarkInfo transform built over the wrapped stream. Callers feed data
 * with either OrderPackage overload and call Publish last, which finishes the transform and
 * rewinds the stream.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class StubOptions
    {
        #region private fields.

        private System.IO.Stream stream;

        private BookmarkInfo transform;

        /// <summary>
        /// One buffer is reused for every chunk read from an input stream.
        /// </summary>
        private byte[] buffer = new byte[PaneScopeAspectDesigner.HideSolution(1834597)];

        #endregion

        internal StubOptions(System.IO.Stream stream)
        {
            this.stream = stream;

            transform = new BookmarkInfo(stream, (ResourceSerializer)PaneScopeAspectDesigner.HideSolution(1834601), (EmulatorSerializer)PaneScopeAspectDesigner.HideSolution(1834605));
        }

        /// <summary>
        /// Reads the input in buffer-sized chunks and passes each to CleanEditor, stopping when
        /// Read returns a count not above the threshold.
        /// </summary>
        internal void OrderPackage(System.IO.Stream input)
        {
            int bytesRead = input.Read(this.buffer, PaneScopeAspectDesigner.HideSolution(1834577), this.buffer.Length);

            while (bytesRead > PaneScopeAspectDesigner.HideSolution(1834589))
            {
                this.transform.CleanEditor(this.buffer, PaneScopeAspectDesigner.HideSolution(1834581), bytesRead);

                bytesRead = input.Read(this.buffer, PaneScopeAspectDesigner.HideSolution(1834585), this.buffer.Length);
            }
        }

        internal void OrderPackage(byte[] data, int offset, int count)
        {
            this.transform.CleanEditor(data, offset, count);
        }

        /// <summary>
        /// UncheckEmulator runs before IncreaseDatabase. Only then is the stream moved to a fixed
        /// position for reading.
        /// </summary>
        internal void Publish()
        {
            transform.UncheckEmulator();
            transform.IncreaseDatabase();

            this.stream.Position = PaneScopeAspectDesigner.HideSolution(1834593);
        }
    }
}
