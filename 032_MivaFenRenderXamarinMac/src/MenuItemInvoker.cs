namespace MivaFen.Render.Xamarin.Mac
{
    using System.IO;
    using MivaFen.Rendering.RenderingSurfaces;

    internal abstract class MenuItemInvoker : ComponentList
    {

        internal MenuItemInvoker(PdfRenderingSurface surface) : base(surface) { }

        /// <summary>
        /// Copies from the current position to the end into stream in 64 KiB blocks. It stops after
        /// a short Read and then puts the position back.
        /// </summary>
        public override void WriteTo(Stream stream)
        {
            byte[] buffer = new byte[65536];
            int read = buffer.Length;
            long currPos = ((Stream)this).Position;
            while (read == buffer.Length)
            {
                read = ((Stream)this).Read(buffer, 0, buffer.Length);
                stream.Write(buffer, 0, read);
            }
            ((Stream)this).Position = currPos;
        }
    }
}
