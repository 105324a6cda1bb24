using System;

namespace MivaFen.Uwp
{
	[Flags]
	internal enum TemplateConverter
	{
		/// <summary>
		/// The members take the default sequential values 0 to 6, not powers of two. Combining them
		/// with | can give another member's value, since 1 | 2 = 3 = CalculateParsing.
		/// </summary>
		Code,
		NoticeTooltip,
		CreatesAction,
		CalculateParsing,
		DefaultProcess,
		ExposeEntry,
		DetachSlot
	}
}
