/*
 * Defines three integer-backed enums with explicit values; each longer enum begins with the same
 * names at the same numbers as the shorter ones and then continues the sequence without gaps.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal enum DockingPaneEditor
	{
		handlerID = 0, wrapperHandle = 1, previousReason = 2
	}


	internal enum WindowTree
	{
		handlerID = 0, wrapperHandle = 1, previousReason = 2, fontHeader = 3, pathCount = 4
	}


	internal enum CommandSettings
	{
		/// <summary>
		/// Members run contiguously from 0 to 23, twenty-four in all.
		/// </summary>
		handlerID = 0, wrapperHandle = 1, previousReason = 2, fontHeader = 3, pathCount = 4, idPosition = 5, activeOptions = 6,
		sessionDisposed = 7, keywordsSet = 8, dataList = 9, filterToken = 10, childReason = 11, versionSet = 12, handlerAvailable = 13,
		activeReason = 14, messageID = 15, dataCount = 16, previousSession = 17, sessionList = 18, addressEnabled = 19,
		categoryEnabled = 20, keywordsAvailable = 21, childUserData = 22, lineMap = 23
	}
}
