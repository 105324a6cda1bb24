/*
 * Routes lookups through ToolbarInvoker handlers built from the entries of a LineStack. The
 * constructor creates one handler per SelectPage entry and picks the handler type from the entry's
 * ListProcess value; for any value outside 1 to 6 the slot stays null. HidePackage and JoinServer
 * try the handlers in array order and stop at the first that reports success. UncheckDevice passes
 * its check to the LineStack kept in the inherited userDataSet field.
 */
namespace MivaFen.Mono
{
    class DialogList : RegistryService
    {
        #region 実装

        private ToolbarInvoker[] m_Buffer;

        #region コンストラクタ

        public DialogList(LineStack generatorToken)
        {
            // The LineStack is stored in the inherited field so that UncheckDevice can query it
            // later.
            userDataSet = generatorToken;
            m_Buffer = new ToolbarInvoker[generatorToken.SelectPage.Length];
            for (int i = 0; i < m_Buffer.Length; i++)
            {
                switch (generatorToken.SelectPage[i].ListProcess)
                {
                    case 1:
                        m_Buffer[i] = new File((NetworkSet)generatorToken.SelectPage[i]);
                        break;
                    case 2:
                        m_Buffer[i] = new NetworkInvoker((ActivatorQueue)generatorToken.SelectPage[i]);
                        break;
                    case 3:
                        m_Buffer[i] = new SelectionEditor((Stub)generatorToken.SelectPage[i]);
                        break;
                    case 4:
                        m_Buffer[i] = new ImageLoader((MenuItemOptions)generatorToken.SelectPage[i]);
                        break;
                    case 5:
                        m_Buffer[i] = new FormTable((BuilderEventArgs)generatorToken.SelectPage[i]);
                        break;
                    case 6:
                        // Case 6 gets its handler from the MenuSite.ListSolution factory instead
                        // of a constructor and stores whatever the factory returns.
                        m_Buffer[i] = MenuSite.ListSolution((PathResolver)generatorToken.SelectPage[i]);
                        break;
                }
            }
            return;
        }

        #endregion

        #region CmapTable

        internal override bool HidePackage(TeltanexDictionary generatorToken)
        {
            bool res = false;
            for (int i = 0; i < m_Buffer.Length; i++)
            {
                res = m_Buffer[i].JoinServer(generatorToken);
                if (res) { break; }
            }
            return res;
        }

        internal override bool JoinServer(ConditionEditor generatorToken)
        {
            bool res = false;
            // An empty input (ExitAssembly 0) and a first value that fails UncheckDevice both end
            // the search before any handler is called.
            if (generatorToken.ExitAssembly == 0) { return false; }
            if (!UncheckDevice(generatorToken.QuoteFunction[0])) { return false; }

            for (int i = 0; i < m_Buffer.Length; i++)
            {
                // This is how slots left null by an unmatched ListProcess are skipped.
                if (m_Buffer[i] == null) { continue; }
                res = m_Buffer[i].OrderDeployment(generatorToken);
                if (res) { break; }
            }
            return res;
        }

        internal override bool UncheckDevice(int generatorToken)
        {
            return userDataSet.DeployAddin(generatorToken);
        }

        #endregion

        #endregion
    }
}
