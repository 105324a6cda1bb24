/*
 * Declares an internal enumeration of twenty-four named values, numbered from zero in declaration
 * order because none has an explicit value.
 */
using CoreAnimation;
using CoreFoundation;
using CoreGraphics;
using Foundation;
using Security;
using UIKit;

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS {
    internal enum TreeNodeQueue {
        /// <summary>
        /// Zero, so it is also the default of any unassigned field of this type.
        /// </summary>
        previousOutput,
        activeLock,
        lastNames,
        firstColor,
        rootSession,
        nextCategory,
        lastPath,
        childGenerator,
        uriID,
        pathCache,
        lastHandler,
        wrapperCollection,
        valuesList,
        logHeader,
        syncObjectDisposed,
        currentQuery,
        nameAvailable,
        nextLock,
        firstUserData,
        sessionInitialized,
        colorInitialized,
        nextFont,
        variableHeader,
        /// <summary>
        /// Value 23; inserting or reordering members shifts every later value.
        /// </summary>
        previousAddress,
    }
}
