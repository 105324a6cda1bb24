namespace MivaFen.Inspector
{
    /// <summary>
    /// Records the content of a page state (PageContext): the drawing code writes its bytes here, and
    /// when the state ends the recording is replaced by its compressed form, which PageContext marks
    /// with the compression filter entry.
    /// </summary>
    internal class TemplateDesigner : DirectoryContext
    {
        private bool managerInitialized;

        /// <summary>
        /// Of the three settings, callers read back only the second (SelectIcon), which PageContext
        /// carries over to the next state's recorder.
        /// </summary>
        internal TemplateDesigner(bool lineAvailable, bool managerInitialized, bool activeMessage)
        {
            this.managerInitialized = managerInitialized;
        }

        internal bool SelectIcon
        {
            get { return managerInitialized; }
        }

        internal void SaveDevice(byte[] lineAvailable, int managerInitialized, int activeMessage)
        {
            Write(lineAvailable, managerInitialized, activeMessage);
        }

        /// <summary>
        /// Ends the recording; nothing is buffered outside the stream, so there is nothing to write out.
        /// </summary>
        internal void ExtractStub()
        {
            Flush();
        }

        /// <summary>
        /// The recorded bytes, compressed.
        /// </summary>
        internal TeltanexManager AttachCommand()
        {
            return StubService.DisposeMethod(this);
        }
    }
}
