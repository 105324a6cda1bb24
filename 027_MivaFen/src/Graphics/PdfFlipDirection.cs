/*
 * Flags; VerticalFlip|HorizontalFlip is 3, setting both, and NoFlip is zero.
 */
using System;

namespace MivaFen.Graphics
{
[Flags]
public enum PdfFlipDirection
{
NoFlip = 0,
VerticalFlip = 1,
HorizontalFlip = 2,
}
}
