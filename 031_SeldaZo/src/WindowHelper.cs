/*
 * Enumeration of twenty-four values numbered from zero in declaration order; its first three names
 * match PathDesigner's, but the two types stay distinct.
 */
namespace SeldaZo
{
	internal enum WindowHelper
	{
		valuesEnabled, optionsCollection, currentMessage, currentLog, firstId, parentFilter, colorHandle, 
		fontInitialized, activeCategory, syncObject, parentAddress, urlDisposed, urlLength, optionsHeader, 
		keywordsID, syncObjectDisposed, colorAvailable, captionHandle, optionsLength, logSet, childCategory, 
		outputHeader, parentSession, dataCount, 
	}
}
