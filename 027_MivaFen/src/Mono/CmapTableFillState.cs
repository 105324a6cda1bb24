/*
 * Builds a ToolbarCollection from an array of int tokens and an AssemblyDesigner. StubContext and
 * CommandList are plain property holders alongside it. CleanSymbol is the entry point: it has
 * ReplacePlugin turn each token into a SelectionInvoker, then sets the collection's remaining
 * values to 0, null or -1. ReplacePlugin reads one byte per token from ResourceQueue.PublishAction
 * and splits it into a FormEventArgs kind, a signed offset and two flags that depend on the kind.
 */
namespace MivaFen.Mono
{
    class ToolbarCollection
    {
        #region プロパティ

        internal EmulatorService ListSolution { get; set; }

        internal int BatchBuildStub { get; set; }

        internal long PublishAction { get; set; }

        internal AssemblyDesigner NavigateActivity { get; set; }

        internal int PrintIcon { get; set; }

        internal int CopyClient { get; set; }

        internal SelectionInvoker[] FindNode { get; set; }

        internal BookmarkManager FreeSymbol { get; set; }

        internal BookmarkManager DisableEmulator { get; set; }

        internal SolutionQueue CloneSymbol { get; set; }

        internal SolutionQueue ConnectAspect { get; set; }

        internal int BuildPackage { get; set; }

        internal string DisableTemplate { get; set; }

        internal int DisposeDirectory { get; set; }

        #endregion

        #region 静的要素

        #region メソッド

        /// <summary>
        /// Stores the SelectionInvoker array itself, so changes made later through FindNode reach
        /// the same elements. CopyClient equals FindNode.Length, BuildPackage starts at -1, and
        /// DisposeDirectory is never set, so it stays 0.
        /// </summary>
        internal static ToolbarCollection CleanSymbol(int[] generatorToken, AssemblyDesigner userDataSet)
        {
            ToolbarCollection ctx = new ToolbarCollection();
            SelectionInvoker[] flags = ReplacePlugin(generatorToken);
            ctx.ListSolution = EmulatorService.userDataSet;
            ctx.PublishAction = 0L;
            ctx.BatchBuildStub = 0;
            ctx.NavigateActivity = userDataSet;
            ctx.PrintIcon = 0;
            ctx.CopyClient = generatorToken.Length;
            ctx.FindNode = flags;
            ctx.FreeSymbol = null;
            ctx.DisableEmulator = null;
            ctx.CloneSymbol = null;
            ctx.ConnectAspect = null;
            ctx.BuildPackage = -1;
            ctx.DisableTemplate = null;
            return ctx;
        }

        /// <summary>
        /// Returns one SelectionInvoker per token, in token order; an empty token array gives an
        /// empty result.
        /// </summary>
        private static SelectionInvoker[] ReplacePlugin(int[] generatorToken)
        {
            SelectionInvoker[] lat = new SelectionInvoker[generatorToken.Length];
            for (int i = 0; i < lat.Length; i++)
            {
                lat[i] = new SelectionInvoker();
                lat[i].CheckIcon = generatorToken[i];
                // Byte layout used below: bits 0–4 hold the kind, bits 5–6 the offset size and bit
                // 7 the sign of the offset.
                byte uri = ResourceQueue.PublishAction(generatorToken[i]);
                lat[i].PublishOutline = (FormEventArgs)(uri & 31);
                // Example: byte 0xA3 (1010 0011) gives kind 3, offset size (0xA3 >> 5) & 3 = 1 and
                // sign bit 1, so PublishAction becomes token - 1 and NavigateActivity becomes
                // NetworkType.userDataSet; with sign bit 0 the results would be token + 1 and
                // NetworkType.generatorToken.
                int r = (uri >> 5) & 3;
                // When the offset size is 0, the entry keeps its constructor defaults:
                // PublishAction -1 and NavigateActivity NetworkType.activeKeywords.
                if (r != 0)
                {
                    int jflag = (uri >> 7) & 1;
                    int fact = 1;
                    NetworkType yPosition = NetworkType.generatorToken;
                    if (jflag == 1)
                    {
                        fact = -1;
                        yPosition = NetworkType.userDataSet;
                    }
                    r = fact * r;
                    lat[i].PublishAction = generatorToken[i] + r;
                    lat[i].NavigateActivity = yPosition;
                }
                lat[i].ReplaceSelection = lat[i].PublishOutline;
                lat[i].ListSolution = false;
                lat[i].BatchBuildStub = false;
                // The two flags never both become true: childVersion or reasonCache sets
                // ListSolution, the three kinds in the else branch set BatchBuildStub, and any
                // other kind leaves both false.
                if (lat[i].PublishOutline == FormEventArgs.childVersion || lat[i].PublishOutline == FormEventArgs.reasonCache)
                {
                    lat[i].ListSolution = true;
                }
                else if (lat[i].PublishOutline == FormEventArgs.captionCache || lat[i].PublishOutline == FormEventArgs.firstLine || lat[i].PublishOutline == FormEventArgs.userDataCount)
                {
                    lat[i].BatchBuildStub = true;
                }
                lat[i].PrintIcon = 0;
                lat[i].CopyClient = 0;
                // FindNode and FreeSymbol both start as the entry's own index.
                lat[i].FindNode = i;
                lat[i].FreeSymbol = i;
            }
            return lat;
        }

        #endregion

        #endregion
    }

    class StubContext
    {
        #region プロパティ

        internal int HidePackage { get; set; }

        internal int UncheckDevice { get; set; }

        #endregion
    }

    class CommandList
    {
        #region プロパティ

        internal SelectionInvoker[] OrderDeployment { get; set; }

        internal int QuoteFunction { get; set; }

        internal int GenerateGroup { get; set; }

        internal FormEventArgs ExitAssembly { get; set; }

        internal FormEventArgs ChangeRegistry { get; set; }

        #endregion
    }
}
