/*
 * Defines an int-backed enum of twenty-four members, Operation0 through Operation23, numbered 0 to
 * 23 by declaration order since none has an explicit value.
 */
using System.Runtime.ExceptionServices;

namespace MivaFen.Render.Mono
{
	internal enum RenderOperation
	{
		Operation0,
		Operation1,
		Operation2,
		Operation3,
		Operation4,
		Operation5,
		Operation6,
		Operation7,
		Operation8,
		Operation9,
		Operation10,
		Operation11,
		Operation12,
		Operation13,
		Operation14,
		Operation15,
		Operation16,
		Operation17,
		Operation18,
		Operation19,
		Operation20,
		Operation21,
		Operation22,
		Operation23,
	}
}
