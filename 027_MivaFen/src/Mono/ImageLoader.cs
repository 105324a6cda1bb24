/*
 * Matches sequences of values against rule lists held in a MenuItemOptions. Both entry points look
 * up a value in ShowSymbol and, when it is covered, try each ConfigManager in ExitQueue at that
 * index until one succeeds. OrderDeployment only compares a ConditionEditor's values with each
 * rule's ViewPage. JoinServer works on a TeltanexDictionary, has AspectSettings.CopyClient match
 * the rule's ViewPage, and on success passes the reported positions to BuildPackage.
 */
namespace MivaFen.Mono
{
    class ImageLoader : ProcessOptions
    {
        #region 実装

        private MenuItemOptions m_Generator;

        #region コンストラクタ

        internal ImageLoader(MenuItemOptions generatorToken)
        {
            m_Generator = generatorToken;
            return;
        }

        #endregion

        #region ProcessOptions

        public override bool OrderDeployment(ConditionEditor generatorToken)
        {
            // The value looked up is the one at index GenerateGroup, which need not be index 0.
            int planProject = m_Generator.ShowSymbol.QuoteResource(generatorToken.QuoteFunction[generatorToken.GenerateGroup]);
            if (planProject == -1) { return false; }
            ConfigManager[] lib = m_Generator.ExitQueue[planProject];
            for (int i = 0; i < lib.Length; i++)
            {
                if (CloneSymbol(generatorToken, lib[i])) { return true; }
            }
            return false;
        }

        #endregion // ProcessOptions

        #region 特定対応

        /// <summary>
        /// A rule matches when the input holds exactly one more value than ViewPage and input
        /// values 1 onward equal ViewPage in order; input value 0 is not compared here. Example:
        /// ViewPage {5, 7} matches ExitAssembly 3 with QuoteFunction {x, 5, 7} for any x, but not
        /// {x, 5, 8}.
        /// </summary>
        private bool CloneSymbol(ConditionEditor generatorToken, ConfigManager userDataSet)
        {
            if (generatorToken.ExitAssembly != userDataSet.ViewPage.Length + 1) { return false; }
            int i = 1;
            while (i < generatorToken.ExitAssembly)
            {
                if (generatorToken.QuoteFunction[i] != userDataSet.ViewPage[i - 1]) { return false; }
                i++;
            }
            return true;
        }

        #endregion

        #region ProcessOptions

        public override bool JoinServer(TeltanexDictionary generatorToken)
        {
            DriveLoader cmap = generatorToken.FindNode.FreeEmulator();
            // As in OrderDeployment, -1 means the current glyph is not covered and nothing
            // matches.
            int j = m_Generator.ShowSymbol.QuoteResource(cmap.ListSolution);
            if (j == -1) { return false; }
            ConfigManager[] lib = m_Generator.ExitQueue[j];
            for (int i = 0; i < lib.Length; i++)
            {
                if (ConnectAspect(generatorToken, lib[i])) { return true; }
            }
            return false;
        }

        private bool ConnectAspect(TeltanexDictionary generatorToken, ConfigManager userDataSet)
        {
            int[] charPath = new int[1];
            int codes = 0;
            // BuildPackage later reads activeKeywords[0] through activeKeywords[ViewPage.Length]
            // and charPath[0], after both arrays have been passed to CopyClient.
            int[] activeKeywords = new int[64];
            if (userDataSet.ViewPage.Length == 0)
            {
                generatorToken.FindAssembly(userDataSet.ConnectPlugin);
                return true;
            }
            if (!AspectSettings.CopyClient(generatorToken, userDataSet.ViewPage.Length, userDataSet.ViewPage, 0, new AspectSettings.BuilderSite(), null, ref codes, activeKeywords, charPath))
            {
                // On a failed match, the value left in codes is passed to SaveCommand together
                // with the current DeleteSymbol before the method returns false.
                generatorToken.FindNode.SaveCommand(generatorToken.FindNode.DeleteSymbol, codes);
                return false;
            }
            // BuildPackage always returns true, so any successful CopyClient call makes this
            // method return true.
            bool isSub = BuildPackage(generatorToken, userDataSet.ViewPage.Length, activeKeywords, codes, userDataSet.ConnectPlugin, charPath[0]);
            return true;
        }

        private bool BuildPackage(TeltanexDictionary generatorToken, int userDataSet, int[] activeKeywords, int reasonList, int categoryPosition, int reasonCache)
        {
            TeltanexEventArgs mambaProvider = generatorToken.FindNode;
            mambaProvider.CleanPlugin(mambaProvider.DeleteSymbol, reasonList);
            bool uriHeader = mambaProvider.DisableTemplate[activeKeywords[0]].ProcessActivity();
            bool idID = mambaProvider.DisableTemplate[activeKeywords[0]].UnregisterDatabase();
            bool childVersion;
            DriveLoader messageToken;
            int backCode, fillCode, outCode, len, outLen;
            // If any later position fails UnregisterDatabase, both flags drop to false, and that
            // makes childVersion true.
            for (int i = 0; i < userDataSet; i++)
            {
                if (!mambaProvider.DisableTemplate[activeKeywords[i + 1]].UnregisterDatabase())
                {
                    uriHeader = false;
                    idID = false;
                    break;
                }
            }
            childVersion = !uriHeader && !idID;
            messageToken = mambaProvider.FreeEmulator();
            // backCode is 4 and fillCode is ViewControl() & 7 (0 to 7) only when childVersion
            // holds; otherwise both are 0.
            backCode = (childVersion) ? (4) : (0);
            fillCode = (childVersion) ? (mambaProvider.ViewControl() & 7) : (0);
            outCode = messageToken.FormatStream();
            len = messageToken.QuoteView();
            outLen = len;
            if (childVersion)
            {
                messageToken.CleanConnection(fillCode, reasonCache);
                if (messageToken.ListConnection() == 12)
                {
                    messageToken.ProcessMenuItem(7);
                }
            }
            generatorToken.DetachPartition(categoryPosition, backCode);
            // For each later position, the code calls CleanConnection() and refetches the current
            // entry until DeleteSymbol reaches activeKeywords[i + 1]. When childVersion holds, it
            // writes a spare value into each entry it passes.
            for (int i = 0; i < userDataSet; i++)
            {
                messageToken = mambaProvider.FreeEmulator();
                while (mambaProvider.DeleteSymbol < activeKeywords[i + 1])
                {
                    if (childVersion)
                    {
                        int linespacing = messageToken.DisconnectVector();
                        if (linespacing == 0)
                        {
                            linespacing = len;
                        }
                        // spare is the length counted before the latest entry plus the smaller of
                        // linespacing and len, with a linespacing of 0 replaced by len. For
                        // example, outLen 30, len 10 and linespacing 4 give 20 + 4 = 24, and
                        // linespacing 0 gives 20 + 10 = 30.
                        int spare = (outLen - len) + System.Math.Min(linespacing, len);
                        messageToken.ViewDatabase(fillCode, spare);
                    }
                    bool lstLen = mambaProvider.CleanConnection();
                    messageToken = mambaProvider.FreeEmulator();
                }
                outCode = messageToken.FormatStream();
                len = messageToken.QuoteView();
                outLen += len;
                mambaProvider.DeleteSymbol++;
            }
            // After the last position, following entries up to DisposeDirectory get the same spare
            // computation while they share outCode and have a nonzero DisconnectVector. The walk
            // stops at the first entry that fails either test.
            if (!idID && outCode != 0)
            {
                int spare;
                int i = mambaProvider.DeleteSymbol;
                while (i < mambaProvider.DisposeDirectory)
                {
                    if (outCode != mambaProvider.DisableTemplate[i].FormatStream()) { break; }
                    int linespacing = mambaProvider.DisableTemplate[i].DisconnectVector();
                    if (linespacing == 0) { break; }
                    spare = (outLen - len) + System.Math.Min(linespacing, len);
                    mambaProvider.DisableTemplate[i].ViewDatabase(fillCode, spare);
                    i++;
                }
            }
            return true;
        }

        #endregion

        #endregion
    }
}
