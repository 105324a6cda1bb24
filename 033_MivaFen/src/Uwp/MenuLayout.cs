namespace MivaFen.Uwp
{
#if __IOS__ || __ANDROID__ || WINDOWS_WPF || NETFRAMEWORK && !NETFRAMEWORK_NATIVE
#else
    internal class MenuLayout
    {
        internal static bool ConnectPlugin(DiskTree keywordsToken, Client idInitialized, PathScope pathAvailable)
        {
            bool handler = false;

            short QuoteFile = idInitialized.QuoteFile;
            MivaFen.Graphics.Fonts.Otf.OtfFont font = keywordsToken.ResolveControl;

            bool useKerning = File.CopyAction(keywordsToken.EnableControl.InsertPackage.idInitialized);
            if ((QuoteFile & 1) == 1)
            {
                pathAvailable.CopyAction += font.CloseGroup(idInitialized.PrintAspect);
            }
            if ((QuoteFile & 2) == 2)
            {
                pathAvailable.ProcessCondition += font.JoinFile(idInitialized.EditTemplate);
            }
            if ((QuoteFile & 4) == 4)
            {
                if (useKerning)
                {
                    pathAvailable.PrintActivity += font.CloseGroup(idInitialized.AddGroup);
                }
            }
            if ((QuoteFile & 8) == 8 && !useKerning)
            {
                pathAvailable.ViewSelection -= font.JoinFile(idInitialized.ClonePane);
            }

            return handler;
        }
    }
#endif
}
