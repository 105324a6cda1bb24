/*
 * Builds an integer table of versionCache + 1 entries from a two-piece curve over x = i /
 * versionCache: a straight line up to x = containerCache, then a power curve. Every entry is
 * scaled by rootContainer, rounded half up and shifted down by offset. The static EnableMenu is a
 * plain factory for the constructor.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class ComponentSite : XmlFileProvider
    {
        #region Constructors
        protected internal ComponentSite(int versionCache, int rootContainer, double containerCache, double cancelEnabled, double outputList, double activeCancel, double optionsMap) : base(versionCache + 1, rootContainer)
        {
            int cancelEnabled_i;
            double step = 1.0 / versionCache;
            int linearEnd = (int)Math.Floor(containerCache * versionCache);
            cancelEnabled *= rootContainer;
            // offset is half of rootContainer rounded up, e.g. 255 gives 128; subtracting it from
            // every entry centres the table around zero.
            int offset = (rootContainer + 1) / 2;
            // this.outputList is the inherited table, while the bare outputList is a parameter.
            // E.g. versionCache 4 and containerCache 0.5 give linearEnd 2, so indices 0–2 use the
            // line cancelEnabled × x.
            for (cancelEnabled_i = 0; cancelEnabled_i <= linearEnd; cancelEnabled_i++)
            {
                this.outputList[cancelEnabled_i] = (int)(Math.Floor(cancelEnabled * (cancelEnabled_i * step) + 0.5) - offset);
            }
            outputList *= rootContainer;
            optionsMap *= rootContainer;
            // Resumes where the linear loop stopped and fills the remaining indices up to
            // versionCache inclusive with outputList × x^activeCancel − optionsMap.
            for (; cancelEnabled_i <= versionCache; cancelEnabled_i++)
            {
                this.outputList[cancelEnabled_i] = (int)(Math.Floor(outputList * Math.Pow(cancelEnabled_i * step, activeCancel) - optionsMap + 0.5) - offset);
            }
        }
        #endregion
        
        #region Static Methods
        internal static ComponentSite EnableMenu(int versionCache, int rootContainer, double containerCache, double cancelEnabled, double outputList, double activeCancel, double optionsMap)
        {
            return new ComponentSite(versionCache, rootContainer, containerCache, cancelEnabled, outputList, activeCancel, optionsMap);
        }
        #endregion
    }
}
