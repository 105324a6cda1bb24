namespace MivaFen.Uwp
{
	/// <summary>
	/// Four-member enum with implicit values 0 through 3.
	/// </summary>
	internal enum StubStack
	{
		Code,
		NoticeTooltip,
		CreatesAction,
		CalculateParsing
	}
}
