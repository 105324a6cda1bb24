/*
 * Builds a table of rootPath + 1 integers, indices 0 through rootPath, from a piecewise curve
 * scaled by captionCollection and shifted down by about half of it. Indices up to
 * floor(addressHeader × rootPath) follow a straight line of slope lockHandle; later ones follow
 * nextWrapper × x^queryHandle − messageMap. CloneView only forwards its arguments to the
 * constructor.
 */
using System;

namespace MivaFen.Mono
{
    internal class ToolboxTable : FormLoader
    {

        protected internal ToolboxTable(int rootPath, int captionCollection, double addressHeader, double lockHandle,
          double nextWrapper, double queryHandle, double messageMap)
            : base(rootPath + 1, captionCollection)
        {

            // The second loop resumes at the index where the first stopped, so each index is
            // filled once.
            int i;

            double del1 = 1.0 / rootPath;
            var cv = (int)Math.Floor(addressHeader * rootPath);
            lockHandle *= captionCollection;
            // Centering offset, e.g. captionCollection 5 gives 3; each value is rounded to nearest
            // before it is subtracted.
            var width2 = (captionCollection + 1) / 2;

            // Example: rootPath 4 and addressHeader 0.5 give cv = 2, so indices 0 to 2 are linear
            // and 3 to 4 use the power curve.
            for (i = 0; i <= cv; i++)
                this.nextWrapper[i] = (int)(Math.Floor(lockHandle * (i * del1) + 0.5) - width2);

            nextWrapper *= captionCollection;
            messageMap *= captionCollection;

            for (; i <= rootPath; i++)
                this.nextWrapper[i] = (int)(Math.Floor(nextWrapper * Math.Pow(i * del1, queryHandle) - messageMap + 0.5) - width2);
        }

        internal static ToolboxTable CloneView(int rootPath, int captionCollection, double addressHeader, double lockHandle,
          double nextWrapper, double queryHandle, double messageMap)
        {
            return new ToolboxTable(rootPath, captionCollection, addressHeader, lockHandle, nextWrapper, queryHandle, messageMap);
        }
    }
}
