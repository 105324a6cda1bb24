/*
 * Abstract base for tone descriptions built from profile tags. It holds either one curve, or three
 * curves together with three XYZ entries. The static factories choose the subclass:
 * ToolboxConverter for the three-channel form and TreeNodeContext for the single-curve form.
 * DiskScope.EnablePane decides which factory to call.
 */
using System;
namespace MivaFen.Uwp
{
    internal abstract class OptionsToken
    {
        /// <summary>
        /// XYZ entries: null for the single-curve form, three slots for the three-channel form.
        /// </summary>
        internal ReferenceHelper[] idAvailable;

        /// <summary>
        /// Curve entries: one slot for the single-curve form, three for the three-channel form.
        /// </summary>
        internal ProcessSite[] managerHandle;

        internal abstract int CopyImage
        {
            get;
        }

        internal const int activeCategory = 0;

        internal const int nextLine = 1;

        internal static readonly string captionMap = Environment.NewLine;

        internal static readonly int manager;

        internal static readonly int idToken;

        internal static readonly int userDataToken;

        internal static readonly int lastReason;

        internal static OptionsToken CheckEmulator(ProcessSite incomingName, ProcessSite objectMap, ProcessSite browserList, ReferenceHelper backgroundDocument, ReferenceHelper landmarkCondition, ReferenceHelper linkQueue)
        {
            return ToolboxConverter.CheckEmulator(incomingName, objectMap, browserList, backgroundDocument, landmarkCondition, linkQueue);
        }

        internal static OptionsToken CheckEmulator(ProcessSite incomingName)
        {
            return TreeNodeContext.CheckEmulator(incomingName);
        }

        protected internal OptionsToken(ProcessSite incomingName)
        {
            // The single-curve form allocates a one-element curve array and leaves the XYZ array
            // null.
            this.managerHandle = new ProcessSite[1];
            this.idAvailable = null;
            this.managerHandle[OptionsToken.idToken] = incomingName;
        }

        protected internal OptionsToken(ProcessSite incomingName, ProcessSite objectMap, ProcessSite browserList, ReferenceHelper backgroundDocument, ReferenceHelper landmarkCondition, ReferenceHelper linkQueue)
        {
            // The three-channel form allocates three slots in each array, and the arguments are
            // stored at the indexes given by the static fields.
            this.managerHandle = new ProcessSite[3];
            this.idAvailable = new ReferenceHelper[3];
            this.managerHandle[OptionsToken.lastReason] = incomingName;
            this.managerHandle[OptionsToken.userDataToken] = objectMap;
            this.managerHandle[OptionsToken.manager] = browserList;
            this.idAvailable[OptionsToken.lastReason] = backgroundDocument;
            this.idAvailable[OptionsToken.userDataToken] = landmarkCondition;
            this.idAvailable[OptionsToken.manager] = linkQueue;
        }
    }
}
