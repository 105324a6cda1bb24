/*
 * Values run from 2 to 5; default(NodeType) is 0, which matches no member.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal enum NodeType
	{
		rootPath = 2,
		captionCollection = 3,
		addressHeader = 4,
		lockHandle = 5
	}
}
