namespace MivaFen.Uwp
{
	/// <summary>
	/// Enum numbered 0 to 3; NotifyProxy repeats CalculateParsing's value 3.
	/// </summary>
	internal enum TreeNodeEventArgs
	{
		Code,
		NoticeTooltip,
		CreatesAction,
		CalculateParsing,
		NotifyProxy = 3
	}
}
