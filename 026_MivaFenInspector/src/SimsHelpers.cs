/*
 * Declares two plain data holders with internal fields and no methods: one left entirely at
 * default values, and one whose fields are partly seeded at construction from
 * PaneManagerContextEditor.SaveLine while the rest stay at their defaults.
 */
using System.Windows.Forms;
using MivaFen.Graphics;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Every field here starts at its default, zero for the numbers and null for both arrays, so
    /// code reading the arrays has to handle null before indexing them.
    /// </summary>
    internal class QueueProvider
    {
        internal short lineAvailable;

        internal int managerInitialized;

        internal int activeMessage;

        internal ushort[] lastPropStore;

        internal ushort[] childVariable;
    }

    internal class AddinInfo
    {
        /// <summary>
        /// Field initializers run in declaration order each time an instance is built, so every new
        /// AddinInfo calls SaveLine once per initialized field and casts each result to that
        /// field's type.
        /// </summary>
        internal uint lineAvailable = (uint)PaneManagerContextEditor.SaveLine(79717);

        internal uint managerInitialized = (uint)PaneManagerContextEditor.SaveLine(79721);

        internal uint activeMessage = (uint)PaneManagerContextEditor.SaveLine(79725);

        internal uint lastPropStore = (uint)PaneManagerContextEditor.SaveLine(79729);

        internal uint childVariable = (uint)PaneManagerContextEditor.SaveLine(79733);

        internal uint messageCollection = (uint)PaneManagerContextEditor.SaveLine(79737);

        internal bool activeManager;

        internal double addressAvailable;

        internal double lockMap;

        internal double rootUri;

        internal int currentName;

        /// <summary>
        /// Unlike its uint neighbours, this result is cast to int.
        /// </summary>
        internal int categoryEnabled = (int)PaneManagerContextEditor.SaveLine(79741);

        internal ActionEventArgs childAddress;

        /// <summary>
        /// True exactly when the returned value, cast to uint, is nonzero.
        /// </summary>
        internal bool logHeader = (uint)PaneManagerContextEditor.SaveLine(79745) != 0;

        internal uint sessionEnabled = (uint)PaneManagerContextEditor.SaveLine(79749);

        /// <summary>
        /// Reference fields such as this one and childAddress start null, since nothing in this
        /// class assigns them.
        /// </summary>
        internal ActionList dataHeader;

        internal uint categorySet;

        internal double[] nextWrapper;

        internal double managerEnabled;

        internal uint idAvailable;

        internal uint rootWindow;

        internal uint sessionDisposed;

        internal uint firstPath;

        internal uint lineHeader;

        internal int reasonPosition;

        internal uint nameCount = (uint)PaneManagerContextEditor.SaveLine(79753);

        internal uint currentCategory = (uint)PaneManagerContextEditor.SaveLine(79757);

        internal uint currentSyncObject = (uint)PaneManagerContextEditor.SaveLine(79761);

        internal int pathCount;

        internal int windowSet;

        internal int captionCache;

        internal int lastUrl;

        internal uint childContainer = (uint)PaneManagerContextEditor.SaveLine(79765);

        internal uint keywordsLength = (uint)PaneManagerContextEditor.SaveLine(79769);

        internal uint generatorSet;

        internal uint nextVariable;

        internal uint managerHandle = (uint)PaneManagerContextEditor.SaveLine(79773);
    }
}
