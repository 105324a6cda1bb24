/*
 * Path command codes and flag bits, with predicates over them. Commands use the low four bits and
 * flags use the bits above. Every predicate first clears PATH_FLAGS_RESETSTART, so that bit never
 * changes a result.
 */
namespace MivaFen.Render.Mono
{
	internal class NetworkInvoker
	{
		/// <summary>
		/// Command codes range from 0 to 15; COMMAND_LAST and COMMAND_END share 15.
		/// </summary>
		internal const int START = 0;
		internal const int JOIN = 1;
		internal const int CLOSE = 2;
		internal const int CURVE3 = 3;
		internal const int CURVE4 = 4;
		internal const int COMMAND_LAST = 15;
		internal const int COMMAND_END = 15;
		/// <summary>
		/// Single-bit flags; PATH_FLAGS_MASK (240) covers all four.
		/// </summary>
		internal const int PATH_FLAGS_NONE = 0;
		internal const int PATH_FLAGS_CW = 16;
		internal const int PATH_FLAGS_CCW = 32;
		internal const int PATH_FLAGS_CLOSE = 64;
		internal const int PATH_FLAGS_RESETSTART = 128;
		internal const int PATH_FLAGS_MASK = 240;

		/// <summary>
		/// True for plain codes 1..14 only. Any flag other than RESETSTART lifts the value to 15 or
		/// more, so CLOSE | RESETSTART (130) passes but CLOSE | PATH_FLAGS_CLOSE (66) fails.
		/// </summary>
		static internal bool HideDomain(int cmd)
		{
			cmd &= ~PATH_FLAGS_RESETSTART;
			return cmd >= JOIN && cmd < COMMAND_LAST;
		}

		static internal bool LoadProject(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c >= CLOSE && c < COMMAND_LAST;
		}

		static internal bool SaveMenu(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c == START;
		}

		static internal bool UnregisterPane(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c == JOIN;
		}

		static internal bool TestDirectory(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c == CLOSE;
		}

		static internal bool EditOutline(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c == CURVE3 || c == CURVE4;
		}

		static internal bool RebuildOutline(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c == CURVE3;
		}

		static internal bool SortOutline(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c == CURVE4;
		}

		/// <summary>
		/// Tests that all four low bits are set, whatever the flags are.
		/// </summary>
		static internal bool DetachPage(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (c & COMMAND_END) == COMMAND_END;
		}

		/// <summary>
		/// Ignores the winding flags, so 95 (79 | CW) reduces to 79 and matches.
		/// </summary>
		static internal bool DisablePath(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (c & ~(PATH_FLAGS_CW | PATH_FLAGS_CCW)) == (COMMAND_END | PATH_FLAGS_CLOSE);
		}

		static internal bool RegisterProject(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			// True for START, JOIN or any end command.
			return (SaveMenu(c) || UnregisterPane(c) || DetachPage(c));
		}

		static internal bool RebuildProject(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (c & PATH_FLAGS_CCW) != 0;
		}

		static internal bool CloneBuilder(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (c & PATH_FLAGS_CW) != 0;
		}

		static internal bool ConnectTextFile(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (c & (PATH_FLAGS_CW | PATH_FLAGS_CCW)) != 0;
		}

		static internal bool CheckMenuItem(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (c & PATH_FLAGS_CLOSE) != 0;
		}

		static internal int ResolveStream(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c & PATH_FLAGS_CLOSE;
		}

		static internal int ViewEditor(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c & ~(PATH_FLAGS_CW | PATH_FLAGS_CCW);
		}

		static internal int ChangeDockingPane(int c)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return c & (PATH_FLAGS_CW | PATH_FLAGS_CCW);
		}

		/// <summary>
		/// Clears the winding flags of c and ORs in f.
		/// </summary>
		static internal int ResolvePlugin(int c, int f)
		{
			c &= ~PATH_FLAGS_RESETSTART;
			return (ViewEditor(c) | f);
		}
	}
}
