/*
 * Twenty-one values numbered implicitly 0 through 20; the names follow the same order as the first
 * twenty-one in EmulatorService, so the numbers match name by name, though converting between the
 * two types still needs a cast.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum ProcessAttribute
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
		sessionLength
    }
}
