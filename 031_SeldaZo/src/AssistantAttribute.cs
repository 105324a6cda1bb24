/*
 * Declares an internal int-backed enumeration whose 24 names carry the values 0 through 23, with
 * no gaps, in declaration order.
 */
namespace SeldaZo
{
    using System.Windows;

    using MivaFen.Core.Cos;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

	enum AssistantAttribute
	{
        /// <summary>
        /// Because logPosition is zero, it is the default value of any field of this type that is
        /// never assigned.
        /// </summary>
        logPosition = 0,
        managerInitialized = 1,
        pathHeader = 2,
        firstWindow = 3,
        lockMap = 4,
        generatorDisposed = 5,
        nextPath = 6,
        addressInstance = 7,
        filterMap = 8,
        nextReason = 9,
        nextHandler = 10,
        keywordsList = 11,
        currentNames = 12,
        valuesDisposed = 13,
        caption = 14,
        pathHandle = 15,
        lineSet = 16,
        uriHeader = 17,
        messageEnabled = 18,
        handlerPosition = 19,
        syncObjectList = 20,
        firstId = 21,
        nameMap = 22,
        currentNode = 23,
	}
}
