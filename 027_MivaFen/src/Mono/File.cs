/*
 * Maps the current input value to a result through one NetworkSet and reports whether a result was
 * produced. The value must first be covered by ShowSymbol. Format 1 adds QuoteNetwork and keeps
 * the low 16 bits of the sum. Format 2 takes the result from BatchBuildConnection at the covered
 * index.
 */
namespace MivaFen.Mono
{
    class File : ProcessOptions
    {
        #region 実装

        private NetworkSet m_Generator;

        internal File(NetworkSet generatorToken)
        {
            m_Generator = generatorToken;
            return;
        }

        private int DisposeDirectory()
        {
            return 65535;
        }

        public override bool JoinServer(TeltanexDictionary generatorToken)
        {
            bool res = false;
            DriveLoader httpsss = generatorToken.FindNode.FreeEmulator();
            int userDataSet = httpsss.ListSolution;
            int j = m_Generator.ShowSymbol.QuoteResource(httpsss.ListSolution);
            if (j != -1) // グリフが見つかった場合
            {
                int k = -1;
                // Any FreeNetwork value other than 1 or 2 leaves k at -1, so the method returns
                // false without calling FindAssembly.
                switch (m_Generator.FreeNetwork)
                {
                    case 1: //format 1
                        int offset = m_Generator.QuoteNetwork;
                        int mask = DisposeDirectory();
                        // The 65535 mask wraps the sum into the range 0..65535; for example, value
                        // 65530 with offset 10 gives 65540 & 65535 = 4.
                        k = (userDataSet + offset) & mask;
                        break;
                    case 2: //format 2
                        if (j >= 0)
                        {
                            if (j < m_Generator.BatchBuildConnection.Length)
                            {
                                k = m_Generator.BatchBuildConnection[j];
                            }
                        }
                        break;
                }
                if (k != -1)
                {
                    generatorToken.FindAssembly(k);
                    res = true;
                }
            }
            return res;
        }

        #endregion
    }
}
