/*
 * Declares an internal enum of 24 named constants, each given an implicit int value by declaration
 * order, so inserting or reordering members shifts every later value.
 */
using model = MivaFen.Rendering.Core;
using graphics = MivaFen.Graphics;
using rendering = MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
    internal enum FileService
    {
        reasonCount,
        nextNames,
        lastCaption,
        windowEnabled,
        lineHeader,
        generatorPosition,
        parentVariable,
        timerLength,
        versionToken,
        parentVersion,
        generatorList,
        previousOptions,
        idAvailable,
        handlerPosition,
        activeWrapper,
        rootWrapper,
        rootData,
        sessionLength,
        sessionCount,
        lastUri,
        propStoreDisposed,
        sessionSet,
        urlInstance,
        /// <summary>
        /// As the last member, its implicit value is 23.
        /// </summary>
        lastHandler,
    }
}
