/*
 * Flags enum of single-bit values, meant to be combined with | and tested bit by bit.
 */
using System;

namespace MivaFen.Uwp
{
	[Flags]
	internal enum MethodResolver
	{
		Code = 1,
		NoticeTooltip = Code * 2,
		CreatesAction = NoticeTooltip * 2,
		/// <summary>
		/// 4 * 4096 gives 16384, so ExtendIn is 32768 and AssignEngine is 65536.
		/// </summary>
		CalculateParsing = CreatesAction * 4096,
		ExtendIn = CalculateParsing * 2,
		AssignEngine = ExtendIn * 2,
		/// <summary>
		/// Has the same value as ScheduleIdle, so the two names stand for one bit.
		/// </summary>
		ChangeByte = 33554432,
		CloneElement = 4096,
		CompilePower = 8192,
		HidePath = 1048576,
		ExecuteActions = 4194304,
		ReplaceRuntime = 8388608,
		DeferLock = 16777216,
		ScheduleIdle = 33554432,
		AssemblyCell = 131072,
		SearchLink = 262144,
		NotifyContainer = 524288,
		SendMemory = 2097152,
		CompletePath = 67108864
	}
}
