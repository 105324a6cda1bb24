/*
 * Walks the entries of a ConfigConverter and sends each entry whose DisableSolution matches a
 * value read from pathAvailable to a handler chosen by its kind. GenerateServer starts the walk
 * only when the first entry has QuoteFile 0. ExitAssembly(ConfigConverter) resets pathAvailable
 * and the entry index, rewrites the path entries at most once, and may wrap a dispatch in paired
 * SelectConfig calls. Kind 0 entries go to PublishFile, which builds an XmlFileAttribute and
 * resolves it against the stored font and list.
 */
namespace MivaFen.Uwp;

using MivaFen.Graphics.Fonts.Otf;

internal partial class MemorySet
{
    private DiskFactory keywordsToken;
    private OtfFont idInitialized;
    private DialogList pathAvailable;
    /// <summary>
    /// Index of the entry being walked; reset to 0 when a walk starts and advanced for every entry,
    /// matched or not.
    /// </summary>
    private int handler;

    public MemorySet(DiskFactory keywordsToken, OtfFont idInitialized, DialogList pathAvailable)
    {
        this.keywordsToken = keywordsToken;
        this.idInitialized = idInitialized;
        this.pathAvailable = pathAvailable;
        this.handler = 0;
    }

    internal void GenerateServer(ConfigConverter keywordsToken)
    {
        // An empty array or a first entry of another kind leaves all state untouched, and the
        // walk's result is discarded.
        if (keywordsToken.ReplaceProcess.Length > 0 && keywordsToken.ReplaceProcess[0].QuoteFile == 0)
        {
            this.ExitAssembly(keywordsToken);
        }
    }

    private bool ExitAssembly(ConfigConverter keywordsToken)
    {
        this.pathAvailable.ReplaceToolbar(0, -1);
        bool addedKeyword = false;
        bool pathsConfigured = false;
        this.handler = 0;
        for (int i = keywordsToken.ReplaceProcess.Length, index = 0; index < i; ++index)
        {
            DeviceSet contextItems = keywordsToken.ReplaceProcess[index];
            if (File.CopyAction(this.pathAvailable.InsertPackage.idInitialized) == contextItems.DisableSolution)
            {
                // flag is true when RegisterReference disagrees with whether the current id equals
                // one of the two listed BookmarkQueue values.
                bool flag = contextItems.RegisterReference != (this.pathAvailable.InsertPackage.idInitialized == BookmarkQueue.pathAvailable || this.pathAvailable.InsertPackage.idInitialized == BookmarkQueue.nodeMap);
                // pathsConfigured limits this rewrite to the first matching entry with
                // RegisterWindow set in each walk.
                if (!pathsConfigured && contextItems.RegisterWindow)
                {
                    pathsConfigured = true;
                    PathScope[] paths = this.pathAvailable.PublishPlugin;
                    for (int j = this.pathAvailable.CopyPane, k = 0; k < j; ++k)
                    {
                        paths[k].EditOptions = 2;
                        paths[k].FormatBitmap = (short)((this.pathAvailable.InsertPackage.idInitialized != BookmarkQueue.idInitialized && this.pathAvailable.InsertPackage.idInitialized != BookmarkQueue.handler) ? 1 : -1);
                    }
                }
                if (flag)
                {
                    // SelectConfig is called once before and once after the dispatch, so it runs
                    // twice or not at all for this entry.
                    this.pathAvailable.SelectConfig();
                }
                // Using |= keeps the result true once any entry reports work, and every later
                // entry is still processed.
                addedKeyword |= this.ExitAssembly(contextItems);
                if (flag)
                {
                    this.pathAvailable.SelectConfig();
                }
            }
            ++this.handler;
        }
        return addedKeyword;
    }

    private bool ExitAssembly(DeviceSet keywordsToken)
    {
        switch (keywordsToken.QuoteFile)
        {
            case 0:
                return this.PublishFile(keywordsToken);
            case 2:
                return this.ShowCommand(keywordsToken);
        }
        // Kinds other than 0 and 2 are ignored and count as no work.
        return false;
    }

    private bool PublishFile(DeviceSet keywordsToken)
    {
        // Both guards return false, so the caller counts the entry as not handled.
        if (!this.keywordsToken.QuotePlugin)
        {
            return false;
        }
        if (keywordsToken.RegisterReference)
        {
            return false;
        }
        XmlFileAttribute mouseActive = new XmlFileAttribute(keywordsToken, keywordsToken.RegisterWindow);
        mouseActive.ResolveSymbol(this.idInitialized, this.pathAvailable, this.keywordsToken.InsertPackage, true);
        return true;
    }
}
