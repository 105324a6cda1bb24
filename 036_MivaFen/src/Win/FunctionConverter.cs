/*
 * Bit-flag values for OR-ing into an int: single low bits from 1 to 0x40, zero for no bit, and
 * four distinct bits in the top byte.
 */
namespace MivaFen.Win
{
	internal class FunctionConverter
	{
		internal const int ObjectMultipleComponentMark = 0x0;
        internal const int ActiveLanguage = 0x1;
		internal const int OleDbValue = 0x2;
		internal const int ConfigName = 0x04;
		internal const int AbsenceGuardianPhone = 0x08;
		internal const int InstrumentDelete = 0x10;
		internal const int FormContainer = 0x20;
		internal const int UtilityInfo = 0x40;
		/// <summary>
		/// These sit in bits 24 to 27, clear of the low-byte flags.
		/// </summary>
		internal const int ConnectionMonitorUpdate = 0x01000000;
		internal const int IncludeElement = 0x02000000;
		internal const int SetTime = 0x04000000;
		internal const int PerformOperation = 0x08000000;
		internal const int LogHint = 0x01000000;
	}
}
