/*
 * Eleven values numbered 0 through 10 by declaration order, with rootPath first and nodeID last.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum PathLoader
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
		nodeID
	}
}
