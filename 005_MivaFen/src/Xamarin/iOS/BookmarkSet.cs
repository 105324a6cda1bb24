/*
 * Flag enumeration of five single-bit values plus keywordsMap, which is 31, the OR of all five
 * bits (1|2|4|8|16).
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Content;

namespace MivaFen.Xamarin.iOS
{
	[Flags]
	enum BookmarkSet
	{
		messageHandle = 0,
		idLength = 1,
		fontPosition = 2,
		previousCancel = 4,
		childWrapper = 8,
		wrapperAvailable = 16,
		keywordsMap = 31
	}
}
