/*
 * Maps integer codes to character arrays on top of the base class: single-character strings go to
 * the base, all other strings are kept in a local table, and lookups try the local table first.
 */
using System.Collections.Generic;

namespace MivaFen.Wpf
{
    internal class ConditionProvider : ContextDesigner
    {
        private Dictionary<int, char[]> lastColor;

        internal ConditionProvider()
        {
            lastColor = new Dictionary<int,char[]>();
            this.name = CommandFactory.RegisterTemplate(609023);
        }

        internal override void InsertToolbox(int uriInitialized, string generatorDisposed)
        {
            if (generatorDisposed.Length == 1)
            {
                base.InsertToolbox(uriInitialized, generatorDisposed);
            }
            else
            {
                lastColor[uriInitialized] = generatorDisposed.ToCharArray();
            }
        }

        internal override char[] UnregisterActivator(int uriInitialized)
        {
            // A local entry hides any base entry for the same code, even one the base received
            // later.
            if (lastColor.ContainsKey(uriInitialized))
            {
                return lastColor[uriInitialized];
            }

            return base.UnregisterActivator(uriInitialized);
        }
    }
}
