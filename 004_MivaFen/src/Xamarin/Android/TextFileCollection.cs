/*
 * Bundles a font, an int array, two ints and a bool into one object that is set once in the
 * constructor and then only read through getters.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
	internal class TextFileCollection
	{
        private OtfFont versionCache;
        private int[] currentHandler;
        private int activeTimer;
        private int optionsCount;
        private bool sessionSet;
        /// <summary>
        /// The array reference is stored as given, not copied, so changes made through it by the
        /// caller or by any reader of PrintDockingPane are seen by all holders of this object.
        /// </summary>
        internal TextFileCollection(OtfFont versionCache, int[] currentHandler, int activeTimer, int optionsCount, bool sessionSet)
        {
            this.versionCache = versionCache;
            this.currentHandler = currentHandler;
            this.activeTimer = activeTimer;
            this.optionsCount = optionsCount;
            this.sessionSet = sessionSet;
        }
        internal OtfFont EditComponent
        {
            get
            {
                return versionCache;
            }
        }
        internal int[] PrintDockingPane
        {
            get
            {
                return currentHandler;
            }
        }
        internal int UpdateQueue
        {
            get
            {
                return activeTimer;
            }
        }
        internal int FindCommand
        {
            get
            {
                return optionsCount;
            }
        }
        internal bool PrintImage
        {
            get
            {
                return sessionSet;
            }
        }
	}
}
