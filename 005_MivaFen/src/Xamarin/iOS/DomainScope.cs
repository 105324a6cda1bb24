/*
 * Declares an abstract contract that subclasses must supply: ten int and one bool read-only
 * properties and three operations, plus three shared integer constants. NavigateMethod and
 * UpdateTemplate take the same eleven arguments, three objects each followed by a group of
 * integers.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal abstract class DomainScope
	{
		/// <summary>
		/// Static readonly integers holding 2, 1 and 0, shared by every subclass and not
		/// overridable.
		/// </summary>
		internal static readonly int wrapperMap = 2;
		internal static readonly int rootLog = 1;
		internal static readonly int nextPath = 0;
		internal abstract int SplitComponent
		{
			get;
		}
		internal abstract int ExitTreeNode
		{
			get;
		}
		internal abstract int GeneratePage
		{
			get;
		}
		internal abstract bool SearchControl
		{
			get;
		}
		internal abstract int ReduceToolbox
		{
			get;
		}
		internal abstract int ChangeDomain
		{
			get;
		}
		internal abstract int AttachControl
		{
			get;
		}
		internal abstract int IncreaseAspect
		{
			get;
		}
		internal abstract int DisableMenuItem
		{
			get;
		}
		internal abstract int ReplaceDialog
		{
			get;
		}
		internal abstract int ConnectSymbol
		{
			get;
		}
		internal abstract bool DetachReference(int first, int second, int third);
		internal abstract void NavigateMethod(Object source, int first, int second, int third, Object target, int fourth, int fifth, int sixth, Object extra, int seventh, int eighth);
		internal abstract void UpdateTemplate(Object source, int first, int second, int third, Object target, int fourth, int fifth, int sixth, Object extra, int seventh, int eighth);
	}
}
