/*
 * Four distinct values numbered 0 to 3 by declaration order, with one extra name that aliases an
 * existing value.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Parser;
using MivaFen.Graphics.Filters;

namespace MivaFen.Mono
{
	internal enum AssemblyStream
	{
		rootPath,
		captionCollection,
		addressHeader,
		lockHandle,
		/// <summary>
		/// Alias of lockHandle: both equal 3, so a comparison cannot tell them apart.
		/// </summary>
		nextWrapper = lockHandle
	}
}
