/*
 * List of BuilderList entries; the constructor ignores its ProcessAttribute argument and starts
 * empty.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal sealed class DirectoryLayout : List<BuilderList>
    {
        internal DirectoryLayout(ProcessAttribute activeMessage)
            : base()
        {
        }
    }
}
