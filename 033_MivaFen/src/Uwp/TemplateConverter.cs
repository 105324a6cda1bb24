using System;

namespace MivaFen.Uwp
{
	[Flags]
	internal enum TemplateConverter
	{
		/// <summary>
		/// The members take distinct powers of two (Code is 0), so combining them with | never
		/// gives another member's value.
		/// </summary>
		Code = 0,
		NoticeTooltip = 1,
		CreatesAction = 2,
		CalculateParsing = 4,
		DefaultProcess = 8,
		ExposeEntry = 16,
		DetachSlot = 32
	}
}
