/*
 * Single-method contract that takes a SolutionOptions, an OtfFont and a ReferenceLayout together
 * and returns a bool.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal interface MenuItemOptions
	{
		bool FindCommand(SolutionOptions rootPath, OtfFont captionCollection, ReferenceLayout addressHeader);
	}
}
