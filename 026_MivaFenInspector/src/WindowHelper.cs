/*
 * Names small integer codes and bit groups, and supplies static tests that read parts of a flags
 * word. Every test first masks flags with a constant from PaneManagerContextEditor. It then
 * compares the result, checks which range it falls in, or returns the masked bits. This lets
 * callers such as AssistantInvoker classify a point's flags without knowing the word's layout.
 */
namespace MivaFen.Inspector
{
	internal class WindowHelper
	{
		/// <summary>
		/// Consecutive codes from 0 to 4.
		/// </summary>
		internal const int lineAvailable = 0;

		internal const int managerInitialized = 1;

		internal const int activeMessage = 2;

		internal const int lastPropStore = 3;

		internal const int childVariable = 4;

		/// <summary>
		/// 15 sets the four bits below lockMap; activeManager has the same value.
		/// </summary>
		internal const int messageCollection = 15;

		internal const int activeManager = messageCollection;

		internal const int addressAvailable = 0;

		/// <summary>
		/// Each constant doubles the previous one starting from 16, giving 16, 32, 64 and 128.
		/// </summary>
		internal const int lockMap = addressAvailable + 16;

		internal const int rootUri = lockMap + 16;

		internal const int currentName = rootUri + 32;

		internal const int categoryEnabled = currentName + 64;

		/// <summary>
		/// 240 is the sum of lockMap, rootUri, currentName and categoryEnabled.
		/// </summary>
		internal const int childAddress = 240;

		public WindowHelper()
		{
		}

		/// <summary>
		/// Two-stage range test: below the first bound a constant gives the answer; otherwise the
		/// result is whether the masked value is below the second bound. JoinEmulator has the same
		/// shape with its own constants.
		/// </summary>
		internal static bool ReduceDialog(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52377);
			return flags < PaneManagerContextEditor.SaveLine(52381) ? PaneManagerContextEditor.SaveLine(52389) != 0 : flags < PaneManagerContextEditor.SaveLine(52385);
		}

		internal static bool JoinEmulator(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52393);
			return flags < PaneManagerContextEditor.SaveLine(52397) ? PaneManagerContextEditor.SaveLine(52405) != 0 : flags < PaneManagerContextEditor.SaveLine(52401);
		}

		/// <summary>
		/// Equality tests on the masked value. AssistantInvoker uses CopyLine to control its drain
		/// loop and ReplaceTextFile to decide whether a curve point's flags are rewritten.
		/// </summary>
		internal static bool CopyLine(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52409);
			return flags == PaneManagerContextEditor.SaveLine(52413);
		}

		internal static bool ReplaceTextFile(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52417);
			return flags == PaneManagerContextEditor.SaveLine(52421);
		}

		internal static bool HidePartition(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52425);
			return flags == PaneManagerContextEditor.SaveLine(52429);
		}

		internal static bool DetachStore(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52433);
			return flags == PaneManagerContextEditor.SaveLine(52437) ? PaneManagerContextEditor.SaveLine(52445) != 0 : flags == PaneManagerContextEditor.SaveLine(52441);
		}

		internal static bool PublishReference(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52449);
			return flags == PaneManagerContextEditor.SaveLine(52453);
		}

		internal static bool ProcessMenu(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52457);
			return flags == PaneManagerContextEditor.SaveLine(52461);
		}

		/// <summary>
		/// A second mask is applied before the comparison, so the test looks at one bit group
		/// inside the first.
		/// </summary>
		internal static bool SelectMenuItem(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52465);
			return (flags & PaneManagerContextEditor.SaveLine(52469)) == PaneManagerContextEditor.SaveLine(52473);
		}

		internal static bool DisableAssistant(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52477);
			return (flags & PaneManagerContextEditor.SaveLine(52481)) == PaneManagerContextEditor.SaveLine(52485);
		}

		/// <summary>
		/// Unsigned comparison: a masked value with the sign bit set counts as large rather than
		/// negative.
		/// </summary>
		internal static bool CopyMethod(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52497);
			return (uint)(flags & PaneManagerContextEditor.SaveLine(52501)) > (uint)PaneManagerContextEditor.SaveLine(52505);
		}

		internal static bool DisposeGroup(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52509);
			return (uint)(flags & PaneManagerContextEditor.SaveLine(52513)) > (uint)PaneManagerContextEditor.SaveLine(52517);
		}

		internal static bool SaveAspect(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52521);
			return (uint)(flags & PaneManagerContextEditor.SaveLine(52525)) > (uint)PaneManagerContextEditor.SaveLine(52529);
		}

		internal static bool OrderComponent(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52533);
			return (uint)(flags & PaneManagerContextEditor.SaveLine(52537)) > (uint)PaneManagerContextEditor.SaveLine(52541);
		}

		/// <summary>
		/// These return the masked bits instead of a bool.
		/// </summary>
		internal static int ExitToolbar(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52545);
			return flags & PaneManagerContextEditor.SaveLine(52549);
		}

		internal static int EditBuilder(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52553);
			return flags & PaneManagerContextEditor.SaveLine(52557);
		}

		internal static int FreeView(int flags)
		{
			flags &= PaneManagerContextEditor.SaveLine(52561);
			return flags & PaneManagerContextEditor.SaveLine(52565);
		}

		/// <summary>
		/// Masks flags, keeps the part that EditBuilder extracts, then ORs in value, so no bit set
		/// in value is ever cleared.
		/// </summary>
		internal static int RemoveGroup(int flags, int value)
		{
			flags &= PaneManagerContextEditor.SaveLine(52569);
			return EditBuilder(flags) | value;
		}
	}
}
