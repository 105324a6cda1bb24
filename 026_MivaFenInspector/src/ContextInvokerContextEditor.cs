/*
 * Orders FunctionInvokerContextEditor items for an IComparer-based sort: ascending by EditSymbol,
 * then descending by JoinEmulator read as a short, and when both keys match the result is a value
 * from PaneManagerContextEditor.SaveLine.
 */
using System.Collections;

namespace MivaFen.Inspector
{
	internal class ContextInvokerContextEditor : IComparer
	{
		public ContextInvokerContextEditor()
		{
		}
		int IComparer.Compare(object lineAvailable, object managerInitialized)
		{
			FunctionInvokerContextEditor left = lineAvailable as FunctionInvokerContextEditor;
			FunctionInvokerContextEditor right = managerInitialized as FunctionInvokerContextEditor;
			if (left.EditSymbol != right.EditSymbol)
			{
				return (int)left.EditSymbol - (int)right.EditSymbol;
			}
			// When both JoinEmulator values are equal, the pair is treated as a tie.
			if ((short)left.JoinEmulator != (short)right.JoinEmulator)
			{
				// Right minus left reverses the order; for example, JoinEmulator 7 against 3 gives
				// 3 − 7, a negative result, so 7 sorts first.
				return (short)right.JoinEmulator - (short)left.JoinEmulator;
			}
			return PaneManagerContextEditor.SaveLine(2924238);
		}
	}
}
