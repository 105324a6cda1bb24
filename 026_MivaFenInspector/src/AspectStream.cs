/*
 * Code table that records a name and a state for each code, on top of StreamToken's empty
 * mappings. It can be seeded from a PaneCollection, taking a name for every fourth code from zero
 * up to a fixed bound, each marked state 2. ChangeNetwork and CopyConfig then update states and
 * names, and AllocatePane and SortActivator answer questions about a code from both maps. Every
 * character maps to 230, and the text conversions produce nothing.
 */
using System;
using System.Collections.Generic;



namespace MivaFen.Inspector
{
    internal class AspectStream : StreamToken
    {
        private Dictionary<int, int> codeStates;
        private Dictionary<int, string> codeNames;

        internal AspectStream()
        {
            codeNames = new Dictionary<int, string>();
            codeStates = new Dictionary<int, int>();
        }

        internal AspectStream(PaneCollection source)
            : this()
        {
            if (source != null)
            {
                char[] name = null;
                for (int code = 0; code < PaneScopeAspectDesigner.HideSolution(2543738); code += 4)
                {
                    name = source.QuoteReference(code);
                    codeNames[code] = new String(name);
                    codeStates[code] = 2;
                }
            }
        }

        internal bool FreeCommand
        {
            get
            {
                return codeNames.Count == 0;
            }
        }

        /// <summary>
        /// False for a code with no state; true for state 0 even without a name; any other state
        /// also needs a recorded name.
        /// </summary>
        internal bool AllocatePane(int code)
        {
            bool result = false;
            if (codeStates.ContainsKey(code))
            {
                if (codeStates[code] == 0)
                {
                    result = true;
                }
                else
                {
                    result = codeNames.ContainsKey(code);
                }
            }

            return result;
        }

        /// <summary>
        /// True for a code never given a state or one in state 1.
        /// </summary>
        internal bool SortActivator(int code)
        {
            bool result = false;
            if (!codeStates.ContainsKey(code) || codeStates[code] == 1)
            {
                result = true;
            }

            return result;
        }

        internal void ChangeNetwork(int code, int state)
        {
            codeStates[code] = state;
        }

        internal override void CopyConfig(int code, String name)
        {
            this.codeNames[code] = name;
        }

        internal override int GenerateForm(char character)
        {
            return 230;
        }

        internal override byte[] EnablePage(string text)
        {
            return null;
        }

        internal override int EnablePage(string text, byte[] buffer, int offset)
        {
            return 0;
        }

        internal override string PrintNetwork(byte[] buffer, int offset, int count)
        {
            return null;
        }
    }
}
