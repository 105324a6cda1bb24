#if WinMono


namespace MivaFen.Render.Mono
{
    internal class PaneHelper : SymbolSite
    {
        internal PaneHelper(MivaFen.Content.PdfVisualImage render, ProjectInvoker width, ProcessSerializer height, byte bgraData)
            : base(render, width, height, render.Palette, bgraData)
        {
            this.userDataInstance = 1;
        }

        internal override int CleanAssistant(int x, int y)
        {
            if (x < 0)
                x = 0;
            if (x >= this.addressID)
                x = this.addressID - 1;
            if (y < 0)
                y = 0;
            if (y >= this.uriHeader)
                y = this.uriHeader - 1;

            return this.rootName[y * this.childKeywords.Width + x];
        }
    }
}
#endif
