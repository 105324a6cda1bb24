/*
 * Turns a byte buffer into a tree of instruction nodes and runs that tree on a small typed stack
 * machine to map input values to output values. HidePartition parses the buffer once through
 * DetachStore and caches the result in managerInitialized. ToggleDatabase clamps the inputs,
 * pushes them onto a fresh PackageService, runs the cached program with PublishReference, and then
 * pops and clamps the outputs. The parser and the evaluator share the static activeMessage table:
 * operator nodes store a position in it, and each position has its own behaviour.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;

#endregion

namespace MivaFen.Inspector
{
	public class AspectInvoker : ResourceSerializer
	{		
		/// <summary>
		/// Parsed program, built on first use by HidePartition and reused by every later
		/// ToggleDatabase call.
		/// </summary>
		private List<EmulatorCollection> managerInitialized;
		/// <summary>
		/// Operator table filled by the static constructor. Nodes store positions in it, so
		/// reordering entries changes what every parsed program does.
		/// </summary>
		internal static string[] activeMessage;

		/// <summary>
		/// Only this constructor parses right away; the public ones defer parsing to the first
		/// ToggleDatabase call.
		/// </summary>
		internal AspectInvoker(AddinHelper lineAvailable) : base(lineAvailable) { HidePartition(); }
		public AspectInvoker() : base(new WindowType()) { EditSymbol[SelectionLoader.currentLog] = new Component(4.0); }
		/// <summary>
		/// Chains to the parameterless constructor first, so the WindowType exists before the
		/// buffer is stored on it.
		/// </summary>
		public AspectInvoker(byte[] lineAvailable) : this() 
		{ 
			ReplaceTextFile = lineAvailable;
			EditSymbol[SelectionLoader.currentLog] = new Component(4.0);
		}
		static AspectInvoker()
		{
			// Each entry's effect is set by its case in PublishReference, not by its text. For
			// example, "floor(x)" pushes the ceiling and "&&" pushes the natural log.
			activeMessage = 
				new string[] {
								 "-", "x", "y", "x**y", "x/y", "floor(x)", "ceil(x)", "abs(x)", "=", "round(x)", "sqrt(x)",
								 "ln(x)", "log10(x)", "%", "<<", ">>", ">", ">=", "<", "<=", "||", "or",
								 "&&", "and", "~", "|", "&", "!", "not", "^", "xor", "==", "!=", ".",
								 "{", "sin(x)", "cos(x)", "rad(x)", "TRUE", "FALSE", "if(c,a,b)", "if(a,b,c)", "pop"
							};
		}
			
		public byte[] ReplaceTextFile
		{
			// Both accessors cast EditSymbol to WindowType, so they only work when the base was
			// built with a WindowType.
			get { return (EditSymbol as WindowType).AllocateBookmark; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("buf", "Buffer cannot be null.");
				(EditSymbol as WindowType).AllocateBookmark = value;
			}
		}

		/// <summary>
		/// Parses only while managerInitialized is null, so later changes to the buffer do not
		/// rebuild an existing program.
		/// </summary>
		internal void HidePartition()
		{
			if (managerInitialized == null)
			{
				managerInitialized = new List<EmulatorCollection>();
				// Scratch space handed to the token reader. Number and name text is decoded from
				// it.
				byte[] buf = new byte[256];
				DetachStore(this.managerInitialized, new ConfigToken((EditSymbol as WindowType).SaveMenu), buf);
				// A program that is one outer block is unwrapped, so its children become the
				// top-level list.
				if (managerInitialized.Count == 1 && managerInitialized[0].RebuildAddin == PathSerializer.lastPropStore)
					managerInitialized = managerInitialized[0].AttachDrive;
			}
		}

		/// <summary>
		/// Hidden from editor completion but still callable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] ToggleDatabase(double[] lineAvailable)
		{
			PackageService ms = new PackageService();			
			int inDataLength = AttachNetwork;
			int outDataLength = AttachDrive;
			double[] outData = new double[outDataLength];
			double[] inMinMax = ReduceDialog;
			double[] outMinMax = JoinEmulator;

			for (int i = 0; i < inDataLength; ++i)
			{
				// Clamps input i to the pair at 2i (min) and 2i+1 (max). With min 0 and max 10, an
				// input of 12 becomes 10 and -3 becomes 0.
				double value = (lineAvailable[i] > inMinMax[2 * i + 1]) ? inMinMax[2 * i + 1] : (lineAvailable[i] < inMinMax[2 * i]) ? inMinMax[2 * i] : lineAvailable[i];
				ms.RebuildAddin(value);
			}
			HidePartition();
			PublishReference(managerInitialized, ms);

			// The last output is popped first, so the value left on top of the stack fills the
			// highest slot. If the stack runs short, AttachDrive yields NaN. NaN fails both
			// comparisons, so it passes through the clamp unchanged.
			for (int i = outDataLength - 1; i >= 0; --i)
			{
				double value = ms.AttachDrive();
				outData[i] = (value > outMinMax[2 * i + 1]) ? outMinMax[2 * i + 1] : (value < outMinMax[2 * i]) ? outMinMax[2 * i] : value;
			}
			return outData;
		}
		/// <summary>
		/// Reads tokens until the reader returns a negative length, meets an unknown operator name
		/// or hits an unhandled token kind; in those cases it returns false. A nested call also
		/// stops at the block-closing token.
		/// </summary>
		private bool DetachStore(List<EmulatorCollection> lineAvailable, ConfigToken managerInitialized, byte[] activeMessage)
		{
			bool state = true, flag;
			int decoded = -1;
			ConfigInvoker op;
			EmulatorCollection e = null;

			while (state)
			{
				decoded = managerInitialized.ExitAssistant(activeMessage, out op);
				if (decoded < 0)
				{
					state = false;
					break;
				}
				switch (op)
				{
					case ConfigInvoker.lineAvailable:
					case ConfigInvoker.managerInitialized:
						// Both numeric token kinds become plain number nodes built from the
						// decoded text.
						double v = AssistantEditor.EditConfig(activeMessage, 1, decoded);
						e = new EmulatorCollection(PathSerializer.managerInitialized, v);
						lineAvailable.Add(e);
						break;
					case ConfigInvoker.rootWindow:
						e = new EmulatorCollection(PathSerializer.lastPropStore, 0);
						lineAvailable.Add(e);
						// Recursively fills the new block's children. The parent keeps reading
						// afterwards whatever the nested call returns.
						flag = DetachStore(e.AttachDrive, managerInitialized, activeMessage);
						break;
					case ConfigInvoker.sessionDisposed:
						e = new EmulatorCollection();
						e.RebuildAddin = PathSerializer.activeMessage;
						// Closes a block by appending a "pop" operator node. At run time this node
						// ends the block's execution.
						e.ReplaceComponent = Array.IndexOf(AspectInvoker.activeMessage, "pop");
						lineAvailable.Add(e);
						return false;
					case ConfigInvoker.logHeader:
						string variableString = TreeNodeQueue.AddAssembly.PublishReference(activeMessage, 1, decoded);
						// Names not found in the operator table stop parsing; the nodes read so
						// far are kept.
						int index = Array.IndexOf(AspectInvoker.activeMessage, variableString);
						if (index < 0)
						{
							state = false; 
							break;
						}
						e = new EmulatorCollection(PathSerializer.activeMessage, index);
						lineAvailable.Add(e);
						break;
					default:
						state = false; 
						break;
				}
			}
			return state;
		}			
		/// <summary>
		/// Walks the node list in order against the shared stack. Number nodes push their value and
		/// operator nodes act on the stack. Block nodes do nothing when reached: they run only when
		/// a following if-operator picks them.
		/// </summary>
		private void PublishReference(List<EmulatorCollection> lineAvailable, PackageService managerInitialized)
		{
			int intA = 0;
			int intB = 0;
			double changemayor = 0.0;
			double changeminor = 0.0;
			bool boolA = false;
			bool boolB = false;
			for (int i = 0; i < lineAvailable.Count; ++i)
			{
				PathSerializer type = lineAvailable[i].RebuildAddin;
				switch (type)
				{
					case PathSerializer.managerInitialized:
						managerInitialized.RebuildAddin(lineAvailable[i].ReplaceComponent);
						break;
					case PathSerializer.activeMessage:
						// Binary cases pop the top into changemayor or intB first and the value
						// beneath it second. For example, "sqrt(x)" on a stack of 8 then 2 pushes
						// 8 / 2 = 4.
						string op = activeMessage[(int)lineAvailable[i].ReplaceComponent];
						switch (op)
						{
							case "-":
								managerInitialized.RebuildAddin(Math.Abs(managerInitialized.AttachDrive()));
								break;
							case "x":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(changemayor + changeminor);
								break;
							case "y":
								// The operator checks only the type of the top entry. A boolean
								// top gives logical AND; otherwise both values are truncated to
								// int and combined bitwise.
								if (managerInitialized.EditSymbol)
								{
									boolA = managerInitialized.ExitAssistant();
									boolB = managerInitialized.ExitAssistant();
									managerInitialized.ReplaceComponent(boolA && boolB);
								}
								else
								{
									intA = (int)managerInitialized.AttachDrive();
									intB = (int)managerInitialized.AttachDrive();
									managerInitialized.RebuildAddin(intA & intB);
								}
								break;
							case "x**y":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								// The angle from atan2(lower, top) in degrees, moved into the
								// range 0 to 360. A lower value of 1 with a top of 0 gives 90.
								changeminor = Math.Atan2(changeminor, changemayor) * 180.0 / Math.PI;
								if (changeminor < 0.0)
									changeminor += 360;
								managerInitialized.RebuildAddin(changeminor);
								break;
							case "x/y":
								intB = (int)managerInitialized.AttachDrive();
								intA = (int)managerInitialized.AttachDrive();
								// The top is the shift count, masked to five bits. A positive
								// count shifts left and a negative one shifts right as unsigned: 1
								// with 3 gives 8, 16 with -2 gives 4.
								if (intB > 0)
									managerInitialized.RebuildAddin(intA << (intB & 0x1F));
								else if (intB < 0)
									managerInitialized.RebuildAddin((uint)intA >> ((-intB) & 0x1F));
								else
									managerInitialized.RebuildAddin(intA);
								break;
							case "floor(x)":
								changemayor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(System.Math.Ceiling(changemayor));
								break;
							case "ceil(x)":
								// Pops a count n and copies the top n entries.
								managerInitialized.DisposeMethod();
								break;
							case "abs(x)":
								changemayor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(Math.Cos(changemayor * Math.PI / 180.0));
								break;
							case "=":
								// Pops and pushes the same value back as a number, which turns a
								// boolean top into a numeric one.
								managerInitialized.RebuildAddin(managerInitialized.AttachDrive());
								break;
							case "round(x)":
								managerInitialized.RebuildAddin(managerInitialized.AttachDrive());
								break;
							case "sqrt(x)":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(changeminor / changemayor);
								break;
							case "ln(x)":
								// Duplicates the top entry.
								managerInitialized.ToggleDatabase();
								break;
							case "log10(x)":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.ReplaceComponent(changeminor == changemayor);
								break;
							case "%":
								// Swaps the top two entries and their type flags.
								managerInitialized.EditConfig();
								break;
							case "<<":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								// Raises the lower value to the power of the top: 2 then 3 gives
								// 8.
								managerInitialized.RebuildAddin(Math.Pow(changeminor, changemayor));
								break;
							case ">>":
								managerInitialized.ReplaceComponent(false);
								break;
							case ">":
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(Math.Floor(changeminor));
								break;
							case ">=":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								// Comparison cases push a boolean comparing the lower value with
								// the top: here lower >= top. "<" pushes lower > top, "or" lower
								// <= top, "~" lower < top, "log10(x)" equality and "!" inequality.
								managerInitialized.ReplaceComponent(changeminor >= changemayor);
								break;
							case "<":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.ReplaceComponent(changeminor > changemayor);
								break;
							case "<=":
								intB = (int)managerInitialized.AttachDrive();
								intA = (int)managerInitialized.AttachDrive();
								// Integer division of the lower value by the top. A zero top
								// raises DivideByZeroException, and "|" below behaves the same way
								// for modulo.
								managerInitialized.RebuildAddin(intA / intB);
								break;
							case "||":
								// Pops an index and copies the entry that many places below the
								// new top.
								managerInitialized.RemoveProcess();
								break;
							case "or":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.ReplaceComponent(changeminor <= changemayor);
								break;
							case "&&":
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(Math.Log(changeminor));
								break;
							case "and":
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(Math.Log10(changeminor));
								break;
							case "~":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.ReplaceComponent(changeminor < changemayor);
								break;
							case "|":
								intB = (int)managerInitialized.AttachDrive();
								intA = (int)managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(intA % intB);
								break;
							case "&":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(changeminor * changemayor);
								break;
							case "!":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.ReplaceComponent(changeminor != changemayor);
								break;
							case "not":
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(-changeminor);
								break;
							case "^":
								if (managerInitialized.EditSymbol)
								{
									boolA = managerInitialized.ExitAssistant();
									managerInitialized.ReplaceComponent(!boolA);
								}
								else
								{
									intA = (int)managerInitialized.AttachDrive();
									managerInitialized.RebuildAddin(~intA);
								}
								break;
							case "xor":
								if (managerInitialized.EditSymbol)
								{
									boolA = managerInitialized.ExitAssistant();
									boolB = managerInitialized.ExitAssistant();
									managerInitialized.ReplaceComponent(boolA || boolB);
								}
								else
								{
									intA = (int)managerInitialized.AttachDrive();
									intB = (int)managerInitialized.AttachDrive();
									managerInitialized.RebuildAddin(intA | intB);
								}
								break;
							case "==":
								// Pops and discards the top entry.
								managerInitialized.AttachDrive();
								break;
							case "!=":
								intB = (int)managerInitialized.AttachDrive();
								intA = (int)managerInitialized.AttachDrive();
								// The top is the tick count and the entry beneath it is the depth
								// of the roll.
								managerInitialized.AttachNetwork(intA, intB);
								break;
							case ".":
								changeminor = managerInitialized.AttachDrive();
								// Math.Round uses round-half-to-even by default, so 2.5 becomes 2.
								managerInitialized.RebuildAddin(Math.Round(changeminor));
								break;
							case "{":
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(Math.Sin(changeminor * Math.PI / 180.0));
								break;
							case "sin(x)":
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(Math.Sqrt(changeminor));
								break;
							case "cos(x)":
								changemayor = managerInitialized.AttachDrive();
								changeminor = managerInitialized.AttachDrive();
								managerInitialized.RebuildAddin(changeminor - changemayor);
								break;
							case "rad(x)":
								managerInitialized.ReplaceComponent(true);
								break;
							case "TRUE":
								changeminor = managerInitialized.AttachDrive();
								// The int cast truncates toward zero: -2.7 becomes -2.
								managerInitialized.RebuildAddin((int)changeminor);
								break;
							case "FALSE":
								if (managerInitialized.EditSymbol)
								{
									boolA = managerInitialized.ExitAssistant();
									boolB = managerInitialized.ExitAssistant();
									managerInitialized.ReplaceComponent(boolA ^ boolB);
								}
								else
								{
									intA = (int)managerInitialized.AttachDrive();
									intB = (int)managerInitialized.AttachDrive();
									managerInitialized.RebuildAddin(intA ^ intB);
								}
								break;
							case "if(c,a,b)":
								boolA = managerInitialized.ExitAssistant();
								if (boolA)
									PublishReference(lineAvailable[i - 1].AttachDrive, managerInitialized);
								break;
							case "if(a,b,c)":
								boolA = managerInitialized.ExitAssistant();
								// For a sequence of condition, block A, block B, then this
								// operator, A runs when the condition is greater than zero and B
								// runs otherwise. The condition must already be on the stack,
								// since blocks push nothing when passed over.
								if (boolA)
									PublishReference(lineAvailable[i - 2].AttachDrive, managerInitialized);
								else
									PublishReference(lineAvailable[i - 1].AttachDrive, managerInitialized);
								break;
							case "pop":
								// Ends execution of the current list only; a caller running an
								// outer list goes on with its next node.
								return;
							default:
								return;
						}
						break;
				}
			}
		}
		/// <summary>
		/// One program node: a type tag, a numeric payload and, for blocks only, a child list.
		/// </summary>
		private class EmulatorCollection
		{
			private PathSerializer type;
			private double value;
			private List<EmulatorCollection> children;

			internal EmulatorCollection() { }
			/// <summary>
			/// Only block nodes (lastPropStore) get a child list; for every other node AttachDrive
			/// stays null.
			/// </summary>
			internal EmulatorCollection(PathSerializer type, double value)
			{				
				this.type = type;
				if (type == PathSerializer.lastPropStore)
					children = new List<EmulatorCollection>();
				this.value = value;
			}
			internal PathSerializer RebuildAddin { get { return type; } set { type = value; } }
			/// <summary>
			/// For operator nodes this holds a position in the operator table, stored as a double.
			/// </summary>
			internal double ReplaceComponent { get { return value; } set { this.value = value; } }
			internal List<EmulatorCollection> AttachDrive { get { return children; } }			
			public override string ToString()
			{
				string res = "";
				switch (type)
				{
					case PathSerializer.activeMessage: res = activeMessage[(int)value]; break;
					case PathSerializer.managerInitialized: res = String.Format("{0}", (double)value); break;
					case PathSerializer.lineAvailable: res = String.Format("[{0}]", value != 0); break;
					case PathSerializer.lastPropStore: res = String.Format("[size = {0}]", children.Count); break;
					default:
						res = String.Format("{0} {1}", type, value); break;
				}
				return res;
			}
		}
		/// <summary>
		/// A stack of doubles with a parallel list of type flags: 0 for numbers and 1 for booleans.
		/// stackPointer always equals the number of entries.
		/// </summary>
		private class PackageService
		{
			private List<double> stack;
			private List<byte> types;
			private int stackPointer;

			internal PackageService()
			{
				stack = new List<double>();
				types = new List<byte>();
				stackPointer = 0;
			}
			internal void RebuildAddin(double value) 
			{ 
				stack.Add(value);
				types.Add(0);
				++stackPointer; 
			}
			internal void ReplaceComponent(bool value) 
			{
				stack.Add(value ? 1 : 0);
				types.Add(1);
				++stackPointer;
			}
			internal double AttachDrive() 
			{
				// An empty stack yields NaN instead of throwing.
				if (stackPointer <= 0)
					return Double.NaN;
				
				double tmp = stack[stackPointer - 1];
				
				stack.RemoveAt(stackPointer - 1);
				types.RemoveAt(stackPointer - 1);
				--stackPointer;

				return tmp;
			}
			internal void ToggleDatabase() 
			{ 
				if (stackPointer <= 0)
					return;
				
				// Copies the top value and its type flag, so a duplicated boolean stays boolean.
				stack.Add(stack[stackPointer - 1]);
				types.Add(types[stackPointer - 1]);
				++stackPointer;
			}
			internal void EditConfig()
			{ 
				if (stackPointer < 2)
					return;

				double tmp = stack[stackPointer - 1];
				double tmp2 = stack[stackPointer - 2];
				
				stack[stackPointer - 1] = tmp2;
				stack[stackPointer - 2] = tmp;
				
				byte tmp3 = types[stackPointer - 1];
				byte tmp4 = types[stackPointer - 2];
				
				types[stackPointer - 2] = tmp3;
				types[stackPointer - 1] = tmp4;
			}
			internal void RemoveProcess() 
			{
				// The index counts down from the top after the index itself is popped. On a, b, c
				// an index of 0 copies c and 2 copies a. Out-of-range indexes push nothing.
				int index = (int)AttachDrive();
				if (index < 0 || index >= stackPointer)
					return;

				stack.Add(stack[stackPointer - index - 1]);
				types.Add(types[stackPointer - index - 1]);
				++stackPointer;
			}
			internal void DisposeMethod()
			{
				// Copies the top count entries in their order: a, b, c with a count of 2 becomes
				// a, b, c, b, c. A count of zero or less, or one larger than the stack, does
				// nothing further.
				int count = (int)AttachDrive();
				if (count <= 0 || count > stackPointer)
					return;

				int start = stack.Count - (count);

				for (int i=0; i<count; i++)
				{
					stack.Add(stack[start + i]);
					types.Add(types[start + i]);
					++stackPointer;
				}
			}
			internal bool ExitAssistant() 
			{
				if (stackPointer <= 0)
					return false;
				
				double tmp = stack[stackPointer - 1];
				
				stack.RemoveAt(stackPointer - 1);
				types.RemoveAt(stackPointer - 1);
				--stackPointer;

				// An empty stack reads as false. Otherwise any value greater than zero is true, so
				// NaN and negative values are false.
				return tmp > 0;
			}
			/// <summary>
			/// True only when the top entry was pushed as a boolean. The typed operators use this
			/// to choose between logical and bitwise behaviour.
			/// </summary>
			internal bool EditSymbol 
			{ 
				get 
				{
					if (stackPointer <= 0)
						return false;
					return types[stackPointer - 1] == 1;
				}
			}
			/// <summary>
			/// Rotates the top value entries ticks times, each time moving the top entry down to
			/// the bottom of that group. With a, b, c, d, value 3 and ticks 1, the stack becomes a,
			/// d, b, c.
			/// </summary>
			internal void AttachNetwork(int value, int ticks)
			{
				if (value <= 0)
					return;
				if (value > stack.Count)
					value = stack.Count;
				if (value == 0)
					return;
				// Negative tick counts are brought into range: -1 with a value of 3 becomes 2
				// forward rotations.
				ticks = ticks % value;
				if (ticks < 0)
					ticks += value;
				for (int i=0; i<ticks; i++)
				{
					double el = stack[stackPointer - 1];
					byte t = types[stackPointer - 1];

					for (int j=stackPointer - 1; j>stackPointer - value; j--)
					{
						stack[j] = stack[j - 1];
						types[j] = types[j - 1];
					}
					stack[stackPointer - value] = el;
					types[stackPointer - value] = t;
				}
			}
		}
		/// <summary>
		/// Node type tags as ToString shows them: 0 a boolean constant, 1 a number, 2 an operator
		/// position and 3 a block with children.
		/// </summary>
		private enum PathSerializer
		{
			lineAvailable = 0,
			managerInitialized = 1,
			activeMessage = 2,
			lastPropStore = 3
		}
	}

}
