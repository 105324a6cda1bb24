namespace SeldaZo
{
	/// <summary>
	/// Selects which brush or brush combination a state change applies to.
	/// </summary>
	internal enum Aspect
	{
		StrokeBrush,
		FillBrush,
		StrokeBrushContext,
		StrokeBrushFill,
		Auto,
	}
}
