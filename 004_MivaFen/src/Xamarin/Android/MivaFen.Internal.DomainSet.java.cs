/*
 * Fills the inherited integer table with a power curve. Entry i is (i / (n − 1))^g, scaled by
 * containerCache and rounded half up, where g is the first table entry divided by 256.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class DomainSet : XmlFileProvider
    {
        #region Constructors
        internal DomainSet(MenuEventArgs versionCache, int rootContainer, int containerCache) : base(versionCache, rootContainer, containerCache)
        {
            double exponent = MenuEventArgs.FindForm(versionCache.EnableSymbol(0));
            for (int versionCache_i = 0; versionCache_i < rootContainer; versionCache_i++)
            {
                // E.g. n 3, g 2 and scale 100 give 0, 25 and 100.
                outputList[versionCache_i] = (int)Math.Floor(Math.Pow((versionCache_i / (float)(rootContainer - 1)), exponent) * containerCache + 0.5);
            }
        }
        #endregion
    }
}
