/*
 * Fills the table with a power curve whose exponent comes from the converter's first entry.
 */
using System;

namespace MivaFen.Mono
{
    internal class MenuItemType : EmulatorScope
    {
        internal double rootVersion = -1d;

        internal MenuItemType(DatabaseConverter activeUserData, int generatorHandle) : base(activeUserData, generatorHandle)
        {
            rootVersion = DatabaseConverter.ReplaceSolution(activeUserData.CloseOptions(0));
            for (int i = 0; i < generatorHandle; i++)
                uriMap[i] = (float)Math.Pow(i / (float)(generatorHandle - 1), rootVersion);
        }
    }
}
