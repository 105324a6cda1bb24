/*
 * Feeds bytes into an ActivityStack built on the given stream, then finishes the stack and rewinds
 * that stream, so the Write overloads must be called before Complete.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    internal class ToolboxInvoker
    {
        private const int SizeActionBuffer = 16384;

        private Stream stream;
        private ActivityStack stack;
        private byte[] readBuffer = new byte[SizeActionBuffer];
        internal ToolboxInvoker(Stream stream)
        {
            this.stream = stream;
            stack = new ActivityStack(stream, TemplateStack.sessionCount, FormProvider.lastNames);
        }

        /// <summary>
        /// Passes each chunk that Read returns to CheckActivator and stops when Read returns 0.
        /// </summary>
        internal void Write(Stream input)
        {
            int k = input.Read(readBuffer, 0, readBuffer.Length);
            while (k > 0)
            {
                stack.CheckActivator(readBuffer, 0, k);

                k = input.Read(readBuffer, 0, readBuffer.Length);
            }
        }
        internal void Write(byte[] data, int offset, int count)
        {
            int k = stack.CheckActivator(data, offset, count);
        }
        internal void Complete()
        {
            stack.ReduceMenu();

            stack.NavigateEditor();
            // The stream must support seeking; rewinding lets the result be read from the start.
            stream.Position = 0;
        }
    }
}
