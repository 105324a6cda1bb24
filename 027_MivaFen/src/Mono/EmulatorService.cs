/*
 * Thirty-one distinct values numbered 0 through 30 by declaration order, plus one alias name.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum EmulatorService
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle,
		nextWrapper,
		queryHandle,
		messageMap,
		lineInitialized,
		currentName,
		addressInstance,
		nodeID,
		lockAvailable,		
        filterAvailable,
		timerCount,
		colorSet,
		generatorDisposed,
		keywordsToken,
		queryList,
		urlInitialized,
		rootHandler,
		sessionLength,
		nextLock,
        timerHandle,
        outputHandle,
        nameCount,
        uriInstance,
        lastLog,
        managerAvailable,
        cancelHeader,
        activeCategory,
        timerInstance,
        /// <summary>
        /// Alias of nextLock: both are 21, so a switch cannot list both as case labels.
        /// </summary>
        filterList = nextLock
    }
}
