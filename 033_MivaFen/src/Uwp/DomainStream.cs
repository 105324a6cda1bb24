namespace MivaFen.Uwp
{
	/// <summary>
	/// Two-member enum: Code is 0 and NoticeTooltip is 1.
	/// </summary>
	internal enum DomainStream
	{
		Code,

		NoticeTooltip
	}
}
