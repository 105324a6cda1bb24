/*
 * Declares eight internal enums with overlapping member names. valuesCount, handlerCollection and
 * userDataLength are 0, 1 and 2 in every one of them. DatabaseFactory and IconSet carry [Flags],
 * so their members can be combined and tested bitwise.
 */
using System;

namespace MivaFen.Win
{
	/// <summary>
	/// Composite members are bit unions: captionLength 3 is userDataLength|handlerCollection, and
	/// nextMessage 13 is lastCaption 8 | keywordsID 4 | handlerCollection 1.
	/// </summary>
	[Flags] internal enum DatabaseFactory
	{
		captionLength = 3,
		rootQuery = 32,
		parentHandler = 16,
		lockToken = 64,
		lastCaption = 8,
		lineAvailable = 12,
		nextMessage = 13,
		keywordsID = 4,
		userDataLength = 2,
		valuesCount = 0,
		handlerCollection = 1
	};

	internal enum DeviceConverter
	{
		keywordsID = 3,
		lastCaption = 4,
		valuesCount = 0,
		handlerCollection = 1,
		userDataLength = 2
	};

	/// <summary>
	/// lineAvailable 5 is lastCaption|handlerCollection and nextMessage 6 is
	/// lastCaption|userDataLength, so HasFlag(lastCaption) is true for both.
	/// </summary>
	[Flags] internal enum IconSet
	{
		valuesCount = 0,
		handlerCollection = 1,
		lastCaption = 4,
		lineAvailable = 5,
		nextMessage = 6,
		userDataLength = 2,
		keywordsID = 3
	};

	internal enum PathType
	{
		valuesCount = 0,
		handlerCollection = 1,
		userDataLength = 2
	};

	internal enum TreeNodeResolver
	{
		lastCaption = 4,
		valuesCount = 0,
		handlerCollection = 1,
		userDataLength = 2,
		keywordsID = 3
	};

	internal enum ReferenceTree
	{
		keywordsID = 3,
		lastCaption = 4,
		valuesCount = 0,
		handlerCollection = 1,
		userDataLength = 2
	};

	/// <summary>
	/// Values 7 through 15 are unused, so the numbering jumps from nextMessage 6 to captionLength
	/// 16.
	/// </summary>
	internal enum MenuDictionary
	{
		lastCaption = 4,
		lineAvailable = 5,
		nextMessage = 6,
		captionLength = 16,
		rootQuery = 18,
		parentHandler = 17,
		lockToken = 19,
		reasonInitialized = 20,
		previousId = 21,
		keywordsID = 3,
		userDataLength = 2,
		valuesCount = 0,
		handlerCollection = 1
	};

	/// <summary>
	/// The members cover every value from 0 through 24 without gaps, so any value in that range
	/// names a member.
	/// </summary>
	internal enum SymbolLayout
	{
		captionLength = 7,
		rootQuery = 9,
		parentHandler = 8,
		lockToken = 10,
		reasonInitialized = 11,
		previousId = 12,
		lastCaption = 4,
		nodeAvailable = 13,
		variableToken = 14,
		nodeInitialized = 15,
		uriCount = 16,
		messageHandle = 17,
		handlerCache = 18,
		cancelPosition = 19,
		keywordsList = 20,
		fontCount = 21,
		lineAvailable = 5,
		filterEnabled = 22,
		nextMessage = 6,
		nextVersion = 23,
		optionsEnabled = 24,
		keywordsID = 3,
		userDataLength = 2,
		valuesCount = 0,
		handlerCollection = 1
	}

} // namespace MivaFen.Win
