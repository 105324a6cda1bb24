namespace MivaFen.Uwp
{
	/// <summary>
	/// Explicit values run 2 through 5, so no member is zero.
	/// </summary>
	internal enum NodeFactory
	{
		Code = 2,
		NoticeTooltip = 3,
		CreatesAction = 4,
		CalculateParsing = 5
	}
}
