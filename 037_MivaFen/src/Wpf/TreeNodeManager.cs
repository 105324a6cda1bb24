/*
 * Keeps two tables keyed by integer code: a state number and a text. The ConfigSettings
 * constructor copies the texts for codes 0 to 255 from another instance and marks each with state
 * 1. TestReference and IncreaseCommand read the state table and OpenEditor sets it. InsertToolbox
 * and UnregisterActivator write and read the text table, the latter rewriting some
 * single-character texts on the way out.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class TreeNodeManager : NodeInvoker
    {
        private Dictionary<int, int> variableID;
        private Dictionary<int, string> previousCaption;

        internal TreeNodeManager()
        {
            variableID = new Dictionary<int, int>();
            previousCaption = new Dictionary<int, string>();
        }

        internal TreeNodeManager(ConfigSettings uriInitialized): this()
        {
            // With a null source nothing is copied, so EditRegistry stays true.
            if (uriInitialized != null)
            {
                char[] chars = null;
                for (int i = 0; i < 256; i++)
                {
                    chars = uriInitialized.UnregisterActivator(i);
                    previousCaption[i] = new string(chars);
                    // Every copied code gets state 1, so TestReference reports it even when its
                    // text is empty.
                    variableID[i] = 1;
                }
            }
        }

        internal bool EditRegistry
        {
            get
            {
                // True when no text has been stored, whatever the state table holds.
                return previousCaption.Count == 0;
            }
        }

        internal bool TestReference(int uriInitialized)
        {
            bool valueContained = false;

            // Codes with no state are never reported. State 1 is enough on its own; any other
            // state also needs a stored text.
            if (variableID.ContainsKey(uriInitialized))
            {
                if (variableID[uriInitialized] == 1)
                {
                    valueContained = true;
                }
                else
                {
                    valueContained = previousCaption.ContainsKey(uriInitialized);
                }
            }

            return valueContained;
        }

        internal bool IncreaseCommand(int uriInitialized)
        {
            bool flag = false;

            if (variableID.ContainsKey(uriInitialized))
            {
                // Only state 2 counts; a code with no state or another state gives false.
                if (variableID[uriInitialized] == 2)
                {
                    flag = true;
                }
            }

            return flag;
        }

        internal void OpenEditor(int uriInitialized, int generatorDisposed)
        {
            variableID[uriInitialized] = generatorDisposed;
        }

        internal override void InsertToolbox(int uriInitialized, string generatorDisposed)
        {
            // Texts of every length are stored here, replacing any earlier text for the code.
            previousCaption[uriInitialized] = generatorDisposed;
        }

        internal override int UncheckPage(char uriInitialized)
        {
            return -1;
        }

        internal override char[] UnregisterActivator(int uriInitialized)
        {
            // An unknown code yields an empty array rather than null.
            string v = "";

            if (previousCaption.ContainsKey(uriInitialized))
            {
                v = previousCaption[uriInitialized];
            }

            // For code 0 only, one specific text is turned into an empty result.
            if (uriInitialized == 0)
            {
                if (v == CommandFactory.RegisterTemplate(126850))
                {
                    v = "";
                }
            }

            if (v != null)
            {
                int length = v.Length;
                // Only a single-character text from 64256 to 64262 is swapped for a lookup string.
                // For example, a text of char 64257 comes back as the characters of
                // RegisterTemplate(129136), while "ab" or any other single character passes
                // through unchanged.
                if (length == 1)
                {
                    switch (v[0])
                    {
                        case (char)64256:
                            v = CommandFactory.RegisterTemplate(499208);
                            break;

                        case (char)64257:
                            v = CommandFactory.RegisterTemplate(129136);
                            break;

                        case (char)64258:
                            v = CommandFactory.RegisterTemplate(129141);
                            break;

                        case (char)64259:
                            v = CommandFactory.RegisterTemplate(499213);
                            break;

                        case (char)64260:
                            v = CommandFactory.RegisterTemplate(499220);
                            break;

                        case (char)64261:
                            v = CommandFactory.RegisterTemplate(607476);
                            break;

                        case (char)64262:
                            v = CommandFactory.RegisterTemplate(499227);
                            break;
                    }
                }
            }

            return v.ToCharArray();
        }

        internal override byte[] UnregisterMethod(string uriInitialized)
        {
            return null;
        }

        internal override int UnregisterMethod(string uriInitialized, byte[] generatorDisposed, int childVersion)
        { return 0; }

        internal override string JoinToolbar(byte[] uriInitialized, int generatorDisposed, int childVersion)
        { return null; }
    }
}
