/*
 * Builds a set of per-symbol tables and the rules that go with them, on top of base classes that
 * hold the shared fields. In each class's RegisterProcess, integers and strings read through
 * PaneManagerContextEditor and IconConverterContextEditor set a few characters and flags, then
 * fill variableCache with one entry per key character. Most entries get a byte array from
 * PatternData.Load. A few classes also override how a trailing character is computed from
 * logAvailable. ActivatorTable also overrides how one entry is drawn, how numeric text is
 * rewritten and how input is accepted.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Shared helper used by every RegisterProcess below, so each table entry needs only two keys
	/// instead of repeating the array setup.
	/// </summary>
	internal static class PatternData
	{
		/// <summary>
		/// Takes two keys into the PaneManagerContextEditor table: one for the array length and one
		/// passed on to fill it.
		/// </summary>
		internal static byte[] Load(int lengthKey, int dataKey)
		{
			// A negative looked-up length makes the array creation throw OverflowException, and
			// zero gives an empty pattern.
			byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(lengthKey)];
			// Arrays are reference types, so whatever ToggleDatabase writes into this array shows
			// in the one returned.
			PaneManagerContextEditor.ToggleDatabase(pattern, dataKey);
			return pattern;
		}
	}

	public class TreeNodeService : CommanselneNoer
	{
		public TreeNodeService()
		{
		}
		
		public TreeNodeService(string lineAvailable)
			: base(lineAvailable)
		{
		}
		
		/// <summary>
		/// Runs in the base class's setup flow. Every entry's key character, its own character, its
		/// integer value and its pattern come from consecutive table keys that step by four, so a
		/// new entry needs new keys.
		/// </summary>
		protected override void RegisterProcess()
		{
			// The chained assignment sets parentManager first, then copies the same character into
			// timerEnabled.
			this.timerEnabled = this.parentManager = (char)PaneManagerContextEditor.SaveLine(1292056);
			// The same text key, 54307, sets activeLog in every RegisterProcess here.
			this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
			this.valuesEnabled = PaneManagerContextEditor.AttachDrive(1292060);
			
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292068)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292072), PaneManagerContextEditor.SaveLine(1292076), PatternData.Load(1292080, 1292084));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292090)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292094), PaneManagerContextEditor.SaveLine(1292098), PatternData.Load(1292102, 1292106));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292112)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292116), PaneManagerContextEditor.SaveLine(1292120), PatternData.Load(1292124, 1292128));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292134)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292138), PaneManagerContextEditor.SaveLine(1292142), PatternData.Load(1292146, 1292150));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292156)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292160), PaneManagerContextEditor.SaveLine(1292164), PatternData.Load(1292168, 1292172));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292178)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292182), PaneManagerContextEditor.SaveLine(1292186), PatternData.Load(1292190, 1292194));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292200)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292204), PaneManagerContextEditor.SaveLine(1292208), PatternData.Load(1292212, 1292216));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292222)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292226), PaneManagerContextEditor.SaveLine(1292230), PatternData.Load(1292234, 1292238));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292244)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292248), PaneManagerContextEditor.SaveLine(1292252), PatternData.Load(1292256, 1292260));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292266)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292270), PaneManagerContextEditor.SaveLine(1292274), PatternData.Load(1292278, 1292282));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292288)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292292), PaneManagerContextEditor.SaveLine(1292296), PatternData.Load(1292300, 1292304));
		}
	}
	public class ViewProvider : SolutionEventArgs
	{
		public ViewProvider()
		{
		}
		
		public ViewProvider(string lineAvailable)
			: base(lineAvailable)
		{
		}
		
		/// <summary>
		/// Unlike TreeNodeService, this also sets syncObjectID, which decides whether
		/// RebuildConnection returns anything.
		/// </summary>
		protected override void RegisterProcess()
		{
			this.timerEnabled = (char)PaneManagerContextEditor.SaveLine(1292310);
			this.parentManager = (char)PaneManagerContextEditor.SaveLine(1292314);
			// Any nonzero looked-up value turns the trailing-character computation on.
			this.syncObjectID = PaneManagerContextEditor.SaveLine(1292318) != 0;
			this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
			this.pathDisposed = PaneManagerContextEditor.AttachDrive(1292322);
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292330)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292334), PaneManagerContextEditor.SaveLine(1292338), PatternData.Load(1292342, 1292346));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292355)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292359), PaneManagerContextEditor.SaveLine(1292363), PatternData.Load(1292367, 1292371));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292380)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292384), PaneManagerContextEditor.SaveLine(1292388), PatternData.Load(1292392, 1292396));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292405)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292409), PaneManagerContextEditor.SaveLine(1292413), PatternData.Load(1292417, 1292421));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292430)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292434), PaneManagerContextEditor.SaveLine(1292438), PatternData.Load(1292442, 1292446));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292455)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292459), PaneManagerContextEditor.SaveLine(1292463), PatternData.Load(1292467, 1292471));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292480)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292484), PaneManagerContextEditor.SaveLine(1292488), PatternData.Load(1292492, 1292496));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292505)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292509), PaneManagerContextEditor.SaveLine(1292513), PatternData.Load(1292517, 1292521));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292530)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292534), PaneManagerContextEditor.SaveLine(1292538), PatternData.Load(1292542, 1292546));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292555)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292559), PaneManagerContextEditor.SaveLine(1292563), PatternData.Load(1292567, 1292571));
			// This entry's pattern is built by hand rather than through PatternData.Load. Only the
			// two indexed positions get values, and every other byte stays at the default zero.
			byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(1292592)];
			// A looked-up index outside the array throws IndexOutOfRangeException.
			pattern[PaneManagerContextEditor.SaveLine(1292596)] = (byte)PaneManagerContextEditor.SaveLine(1292600);
			pattern[PaneManagerContextEditor.SaveLine(1292604)] = (byte)PaneManagerContextEditor.SaveLine(1292608);
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292580)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292584), PaneManagerContextEditor.SaveLine(1292588), pattern);
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292612)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292616), PaneManagerContextEditor.SaveLine(1292620), PatternData.Load(1292624, 1292628));
		}
		
		/// <summary>
		/// Returns null when syncObjectID is false. Otherwise it walks logAvailable from the end,
		/// builds a weighted sum and turns its remainder into one character written into a new
		/// array.
		/// </summary>
		internal protected override char[] RebuildConnection()
		{
			if (this.syncObjectID)
			{
				char[] chrs = new char[PaneManagerContextEditor.SaveLine(1292632)];
				int num = PaneManagerContextEditor.SaveLine(1292636);
				int num1 = PaneManagerContextEditor.SaveLine(1292640);
				// The loop runs while the result of the comparison, as 0 or 1, equals the
				// looked-up value. The index moves down by a looked-up step each pass.
				for (int i = this.logAvailable.Length - PaneManagerContextEditor.SaveLine(1292644); (i < PaneManagerContextEditor.SaveLine(1292668) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1292672); i -= PaneManagerContextEditor.SaveLine(1292664))
				{
					// Each character's code minus a looked-up base gives the value that is added
					// to the sum.
					int num2 = this.logAvailable[i] - PaneManagerContextEditor.SaveLine(1292648);
					num = num + num2 * num1;
					// The weight grows by a fixed step and drops back to a looked-up value once it
					// passes a limit. With a start of 2, a step of 1, a limit of 4 and a reset of
					// 2, the weights run 2, 3, 4, 2, 3, 4 and so on.
					num1 = num1 + PaneManagerContextEditor.SaveLine(1292652);
					if (num1 > PaneManagerContextEditor.SaveLine(1292656))
					{
						num1 = PaneManagerContextEditor.SaveLine(1292660);
					}
				}
				// One remainder maps to a fixed character. Any other remainder r maps to a base
				// character plus (a constant minus r), so each remainder gives its own character.
				if (num % PaneManagerContextEditor.SaveLine(1292676) == PaneManagerContextEditor.SaveLine(1292680))
				{
					chrs[PaneManagerContextEditor.SaveLine(1292684)] = (char)PaneManagerContextEditor.SaveLine(1292688);
				}
				else
				{
					chrs[PaneManagerContextEditor.SaveLine(1292692)] = (char)(PaneManagerContextEditor.SaveLine(1292696) + 
                        (PaneManagerContextEditor.SaveLine(1292700) - 
                        num % PaneManagerContextEditor.SaveLine(1292704)));
				}
				return chrs;
			}
			return null;
		}
	}
	public class ActivatorTable : SolutionEventArgs
	{
		/// <summary>
		/// The multiplier that DisableToolbar applies to the step of flagged entries. It is exposed
		/// through ChangeWindow and set in RegisterProcess.
		/// </summary>
		protected double valuesEnabled;
		
		public ActivatorTable()
		{
		}
		
		public ActivatorTable(string lineAvailable)
			: base(lineAvailable)
		{
		}
		
		public double ChangeWindow
		{
			get
			{
				return this.valuesEnabled;
			}
			set
			{
				this.valuesEnabled = value;
			}
		}
		
		/// <summary>
		/// Reads and writes the inherited pathDisposed field, which RegisterProcess also sets from
		/// the table.
		/// </summary>
		public double RebuildAssistant
		{
			get
			{
				return this.pathDisposed;
			}
			set
			{
				this.pathDisposed = value;
			}
		}
		
		/// <summary>
		/// Both entries use patterns with one byte set, and DisableToolbar tests a byte at a
		/// looked-up index to choose between the two drawing branches.
		/// </summary>
		protected override void RegisterProcess()
		{
			this.timerEnabled = (char)PaneManagerContextEditor.SaveLine(1292708);
			this.parentManager = (char)PaneManagerContextEditor.SaveLine(1292712);
			this.reasonToken = PaneManagerContextEditor.AttachDrive(1292716);
			this.valuesEnabled = PaneManagerContextEditor.AttachDrive(1292724);
			this.pathDisposed = PaneManagerContextEditor.AttachDrive(1292732);
			this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
			byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(1292752)];
			pattern[PaneManagerContextEditor.SaveLine(1292756)] = (byte)PaneManagerContextEditor.SaveLine(1292760);
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292740)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292744), PaneManagerContextEditor.SaveLine(1292748), pattern);
			pattern = new byte[PaneManagerContextEditor.SaveLine(1292776)];
			pattern[PaneManagerContextEditor.SaveLine(1292780)] = (byte)PaneManagerContextEditor.SaveLine(1292784);
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292764)] = new ServerScope((char)PaneManagerContextEditor.SaveLine(1292768), PaneManagerContextEditor.SaveLine(1292772), pattern);
		}
		
		/// <summary>
		/// Draws the entry for lineAvailable through syncObject.RebuildAddin and returns how far
		/// the position moved. The start is offset by managerSet before drawing, and that offset is
		/// removed again in the return value.
		/// </summary>
		internal override double DisableToolbar(char lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, double childVariable)
		{
			ServerScope variable = this.variableCache[lineAvailable];
			// Keeps the caller's start so the return value is the advance and not the new absolute
			// position.
			double num = managerInitialized;
			managerInitialized = this.managerSet + managerInitialized;
			// Flagged entries have their step scaled by valuesEnabled. In both branches lastQuery
			// shifts the drawn start by a looked-up fraction and is subtracted from the drawn
			// extent.
			if (variable.ToggleDatabase[PaneManagerContextEditor.SaveLine(1292788)] > PaneManagerContextEditor.SaveLine(1292792))
			{
				this.syncObject.RebuildAddin(managerInitialized + this.lastQuery / PaneManagerContextEditor.AttachDrive(1292796), activeMessage, childVariable * this.valuesEnabled - this.lastQuery, lastPropStore, this.cancelSet);
				managerInitialized = managerInitialized + childVariable * this.valuesEnabled;
			}
			else
			{
				this.syncObject.RebuildAddin(managerInitialized + this.lastQuery / PaneManagerContextEditor.AttachDrive(1292804), 
                    activeMessage, 
                    childVariable - this.lastQuery, 
                    lastPropStore, 
                    this.cancelSet);
				managerInitialized = managerInitialized + childVariable;
			}
			// Example: with managerSet 5, a start of 10, childVariable 2, valuesEnabled 3 and the
			// first branch taken, the position goes 15, then 21, and the method returns 21 - 5 -
			// 10 = 6.
			return managerInitialized - this.managerSet - num;
		}
		
		/// <summary>
		/// Turns the integer in lineAvailable into a string. Each pass tests a remainder, inserts
		/// one of two strings at a looked-up position and reduces the number. int.Parse throws on
		/// text that is not an integer or is out of range.
		/// </summary>
		protected override string ChangeMemory(string lineAvailable)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			int num = int.Parse(lineAvailable);
			// The unsigned comparison treats a negative number as a large value, so negative input
			// still enters the loop.
			while ((uint)num > (uint)PaneManagerContextEditor.SaveLine(1292844))
			{
				if (num % PaneManagerContextEditor.SaveLine(1292812) == PaneManagerContextEditor.SaveLine(1292816))
				{
					stringBuilder.Insert(PaneManagerContextEditor.SaveLine(1292820), IconConverterContextEditor.NavigateXmlFile(1305));
					// Subtracting before dividing keeps the division exact for each branch's
					// remainder. Each branch uses its own looked-up subtrahend and divisor.
					num = (num - PaneManagerContextEditor.SaveLine(1292824)) / PaneManagerContextEditor.SaveLine(1292828);
				}
				else
				{
					stringBuilder.Insert(PaneManagerContextEditor.SaveLine(1292832), IconConverterContextEditor.NavigateXmlFile(13884));
					num = (num - PaneManagerContextEditor.SaveLine(1292836)) / PaneManagerContextEditor.SaveLine(1292840);
				}
			}
			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Only text that the base check accepts is parsed and range-tested. A failed base check is
		/// returned unchanged.
		/// </summary>
		internal protected override bool SelectMenu(string lineAvailable)
		{
			bool flag = base.SelectMenu(lineAvailable);
			if (flag)
			{
				int num = int.Parse(lineAvailable);
				if (num < PaneManagerContextEditor.SaveLine(1292848))
				{
					// Below the lower bound, the result is a fixed looked-up answer and not a
					// comparison.
					flag = PaneManagerContextEditor.SaveLine(1292860) != 0;
				}
				else
				{
					// At or above the lower bound, the result is true when "greater than the upper
					// bound", as 0 or 1, equals the looked-up value.
					flag = (num > PaneManagerContextEditor.SaveLine(1292852) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1292856);
				}
			}
			return flag;
		}
	}
	public class DialogFactory : VectorStream
	{
		public DialogFactory()
		{
		}
		
		public DialogFactory(string lineAvailable)
			: base(lineAvailable)
		{
		}
		
		/// <summary>
		/// The base setup runs first, so the fields and entries assigned here are applied after
		/// whatever it sets.
		/// </summary>
		protected override void RegisterProcess()
		{
			base.RegisterProcess();
			this.timerEnabled = this.parentManager = (char)PaneManagerContextEditor.SaveLine(1292864);
			this.syncObjectID = PaneManagerContextEditor.SaveLine(1292868) != 0;
			this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
			// A looked-up-length array with two indexed slots set. Any other slots stay zero.
			int[] versions = new int[PaneManagerContextEditor.SaveLine(1292872)];
			versions[PaneManagerContextEditor.SaveLine(1292876)] = PaneManagerContextEditor.SaveLine(1292880);
			versions[PaneManagerContextEditor.SaveLine(1292884)] = PaneManagerContextEditor.SaveLine(1292888);
			this.versionInitialized = versions;
			// Entries here are IconHelper instances rather than ServerScope, built with the same
			// character, integer and pattern arguments.
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292892)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1292896), PaneManagerContextEditor.SaveLine(1292900), PatternData.Load(1292904, 1292908));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292914)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1292918), PaneManagerContextEditor.SaveLine(1292922), PatternData.Load(1292926, 1292930));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292936)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1292940), PaneManagerContextEditor.SaveLine(1292944), PatternData.Load(1292948, 1292952));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292958)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1292962), PaneManagerContextEditor.SaveLine(1292966), PatternData.Load(1292970, 1292974));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1292980)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1292984), PaneManagerContextEditor.SaveLine(1292988), PatternData.Load(1292992, 1292996));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1293002)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1293006), PaneManagerContextEditor.SaveLine(1293010), PatternData.Load(1293014, 1293018));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1293024)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1293028), PaneManagerContextEditor.SaveLine(1293032), PatternData.Load(1293036, 1293040));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1293046)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1293050), PaneManagerContextEditor.SaveLine(1293054), PatternData.Load(1293058, 1293062));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1293068)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1293072), PaneManagerContextEditor.SaveLine(1293076), PatternData.Load(1293080, 1293084));
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1293090)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1293094), PaneManagerContextEditor.SaveLine(1293098), PatternData.Load(1293102, 1293106));
			// The last entry again gets a hand-built pattern with one byte set, like those in
			// ActivatorTable.
			byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(1293124)];
			pattern[PaneManagerContextEditor.SaveLine(1293128)] = (byte)PaneManagerContextEditor.SaveLine(1293132);
			this.variableCache[(char)PaneManagerContextEditor.SaveLine(1293112)] = new IconHelper((char)PaneManagerContextEditor.SaveLine(1293116), PaneManagerContextEditor.SaveLine(1293120), pattern);
		}
		
		/// <summary>
		/// Follows ViewProvider.RebuildConnection, except that every character counts with the same
		/// weight and the sum is a plain total of the values.
		/// </summary>
		internal protected override char[] RebuildConnection()
		{
			if (this.syncObjectID)
			{
				char[] chrs = new char[PaneManagerContextEditor.SaveLine(1293136)];
				int num = PaneManagerContextEditor.SaveLine(1293140);
				for (int i = this.logAvailable.Length - PaneManagerContextEditor.SaveLine(1293144); (i < PaneManagerContextEditor.SaveLine(1293156) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1293160); i -= PaneManagerContextEditor.SaveLine(1293152))
				{
					int num1 = this.logAvailable[i] - PaneManagerContextEditor.SaveLine(1293148);
					num = num + num1;
				}
				// The remainder chooses between a fixed character and a base character offset by a
				// constant minus the remainder, as in ViewProvider.
				if (num % PaneManagerContextEditor.SaveLine(1293164) == PaneManagerContextEditor.SaveLine(1293168))
				{
					chrs[PaneManagerContextEditor.SaveLine(1293172)] = (char)PaneManagerContextEditor.SaveLine(1293176);
				}
				else
				{
					chrs[PaneManagerContextEditor.SaveLine(1293180)] = (char)(PaneManagerContextEditor.SaveLine(1293184) + (PaneManagerContextEditor.SaveLine(1293188) - num % PaneManagerContextEditor.SaveLine(1293192)));
				}
				return chrs;
			}
			return null;
		}
	}
}
