/*
 * Evaluates PDF function type 4 programs, a small PostScript calculator language kept in a content
 * stream. The decoded stream is parsed once, lazily, into a tree of Instruction objects, where
 * nested braces become Procedure nodes holding their own lists. Calculate clamps the inputs into
 * Domain, pushes them onto an OperandStack, runs the tree with Execute, then pops and clamps the
 * outputs into Range. Replacing PostScript drops the parsed tree, so the next Calculate reparses
 * it.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.PdfFunctions
{
	public class PdfPostScriptFunction : PdfFunction
	{	
		/// <summary>
		/// Used for functions read from a document, so the program is parsed as soon as the object
		/// is built.
		/// </summary>
		internal PdfPostScriptFunction(PdfCosDictionary cos)
			: base(cos)
		{
			ParseProgram();
		}

		/// <summary>
		/// Starts with an empty stream and sets FunctionType to 4; no program is parsed until
		/// Calculate is called.
		/// </summary>
		public PdfPostScriptFunction()
			: base(new PdfCosStream())
		{
			EnableMenu[PdfNames.FunctionType] = new PdfCosNumber(4);
		}

		public PdfPostScriptFunction(byte[] postScript)
			: this()
		{
			PostScript = postScript;
			EnableMenu[PdfNames.FunctionType] = new PdfCosNumber(4);
		}

		/// <summary>
		/// The getter returns the raw Stream, while ParseProgram reads DecodedStream.
		/// </summary>
		public byte[] PostScript
		{
			get { return (EnableMenu as PdfCosStream).Stream; }
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("PostScript", "PostScript cannot be null");
				}

				(EnableMenu as PdfCosStream).Stream = value;
				// Clearing the cached tree makes the next ParseProgram read the new bytes instead
				// of running the old program.
				instructions = null;
			}
		}

		#region private/internal implementation

		enum InstructionKind { Boolean, Number, Operator, Procedure }

		/// <summary>
		/// Null means "not parsed yet"; ParseProgram fills it and the PostScript setter resets it.
		/// </summary>
		private List<Instruction> instructions;

		/// <summary>
		/// Operator instructions store an index into this table as their Value, and Execute and
		/// ToString read it back, so reordering entries changes the meaning of parsed programs. The
		/// "}" entry marks the end of a procedure.
		/// </summary>
		internal static string[] operators = { "abs", "add", "and", "atan", "bitshift", "ceiling", "copy", "cos", "cvi", "cvr", 
											 "div", "dup", "eq", "exch", "exp", "false", "floor", "ge", "gt", "idiv", "index", 
											 "le", "ln", "log", "lt", "mod", "mul", "ne", "neg", "not", "or", "pop", "roll", "round", 
											 "sin", "sqrt", "sub", "true", "truncate", "xor", "if", "ifelse", "}"};

		internal void ParseProgram()
		{
			if(instructions == null)
			{
				instructions = new List<Instruction>();
				byte[] buffer = new byte[64];
				ToolboxContext reader = new ToolboxContext((EnableMenu as PdfCosStream).DecodedStream);

				ParseProcedure(instructions, reader, buffer);

				// A program written as one outer "{ ... }" parses to a single Procedure node, so
				// its children become the top-level list. Those children end with the "}"
				// operator, at which Execute stops.
				if(instructions.Count == 1)
				{
					if(instructions[0].Kind == InstructionKind.Procedure)
					{
						instructions = instructions[0].Children;
					}
				}
			}
		}

		/// <summary>
		/// Stack order example with two inputs and two outputs: inputs x0, x1 are pushed so x1 is
		/// on top, and after running, the top value lands in output[1] and the one below it in
		/// output[0].
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			OperandStack stack = new OperandStack();

			double i;
			int counter;

			int m = RebuildToolbar;
			int n = QuoteSolution;

			double[] output = new double[n];
			double[] domain = Domain;
			double[] range = Range;

			for(counter = 0; counter < m; counter++)
			{
				// Clamps each input into its [min, max] pair from Domain; with a domain of 0 to 1,
				// an input of 1.5 becomes 1 and -0.2 becomes 0.
				i = input[counter] > domain[2 * counter + 1] ? domain[2 * counter + 1] : input[counter] < domain[2 * counter] ? domain[2 * counter] : input[counter];

				stack.Push(i);
			}

			ParseProgram();
			Execute(instructions, stack);

			// Pops in reverse so the last value pushed fills the last output slot. A stack that
			// holds too few values yields 0 for each missing one, because Pop returns 0 when
			// empty.
			for(counter = n - 1; counter >= 0; --counter)
			{
				i = stack.Pop();
				output[counter] = i > range[2 * counter + 1] ? range[2 * counter + 1] : i < range[2 * counter] ? range[2 * counter] : i;
			}

			return output;
		}

		/// <summary>
		/// Reads tokens into buffer until the procedure's closing brace, which appends the "}"
		/// operator and returns true. Any unknown token type, unknown operator name or negative
		/// length ends the loop and returns false. The result of a nested call is not checked, so
		/// parsing of the outer level goes on after a nested failure.
		/// </summary>
		private bool ParseProcedure(List<Instruction> target, ToolboxContext reader, byte[] buffer)
		{
			bool success = true;
			int tokenLength = 0;

			ContextQueue tokenType = ContextQueue.pathEnabled;
			Instruction instruction = null;

			while(success)
			{
				tokenLength = reader.SplitTextFile(buffer, out tokenType);

				if(tokenLength < 0)
				{
					success = false;
					break;
				}

				switch (tokenType)
				{
					case ContextQueue.lastGenerator:
						success = false;
						break;

					// Both of these token types become Number instructions, holding the value
					// DirectoryInvoker.RebuildToolbar returns for the token bytes.
					case ContextQueue.versionCache:
					case ContextQueue.rootContainer:
						double d = DirectoryInvoker.RebuildToolbar(buffer, 0, tokenLength);
						instruction = new Instruction(InstructionKind.Number, d);
						target.Add(instruction);

						break;

					// The new Procedure node is added before its body is parsed, so its Children
					// fill in through the recursive call.
					case ContextQueue.childSession:
						instruction = new Instruction(InstructionKind.Procedure, 0);
						target.Add(instruction);

						ParseProcedure(instruction.Children, reader, buffer);

						break;

					case ContextQueue.optionsDisposed:
						instruction = new Instruction();
						instruction.Kind = InstructionKind.Operator;
						instruction.Value = Array.IndexOf(operators, "}");
						target.Add(instruction);

						return true;

					// Names are matched exactly against the operators table; "true" and "false"
					// also arrive here and become operators, not Boolean instructions.
					case ContextQueue.messageCount:
						string tokenText = MivaFen.Xamarin.Android.MenuItemSet.SplitXmlFile.SplitTeltanex(buffer, 0, tokenLength);

						int i = Array.IndexOf(operators, tokenText);

						if(i < 0)
						{
							success = false;
						}
						else
						{
							instruction = new Instruction(InstructionKind.Operator, i);
							target.Add(instruction);
						}

						break;

					default:
						success = false;

						break;
				}
			}

			return success;
		}

		/// <summary>
		/// Runs one instruction list in order. Procedure nodes are skipped when reached and run
		/// only when a later "if" or "ifelse" reaches back for them. Any operator the
		/// length-and-letter dispatch does not handle, including "}" with its length of 1, returns
		/// and ends this list.
		/// </summary>
		private void Execute(List<Instruction> program, OperandStack stack)
		{
			int i, j;
			double d, e;
			bool a, b;

			int count = program.Count;

			for(int index = 0; index < count; index++)
			{
				switch (program[index].Kind)
				{
					case InstructionKind.Number:
						stack.Push(program[index].Value);

						break;

					case InstructionKind.Operator:
						// Value holds an index into operators, stored as a double.
						string op = operators[(int)program[index].Value];

						if(op == null)
						{
							return;
						}

						// Dispatch first on name length and then on one letter that separates the
						// names of that length, and a full string compare picks the operator. For
						// example "sub", "add", "and" and "mod" are split on their third letter.
						switch (op.Length)
						{
							case 2:
								switch (op[0])
								{
									case 'e':
										if(op == "eq")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.PushBool(e == d);
										}

										break;

									case 'g':
										if(op == "ge")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.PushBool(e >= d);
										}
										else if(op == "gt")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.PushBool(e > d);
										}

										break;

									case 'i':
										if(op == "if")
										{
											// "if" expects its procedure right before it in the
											// list: "b {proc} if" pops b and runs the Children at
											// index - 1.
											a = stack.PopBool();

											if(a)
											{
												Execute(program[index - 1].Children, stack);
											}
										}

										break;

									case 'l':
										if(op == "le")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.PushBool(e <= d);
										}
										else if(op == "ln")
										{
											d = stack.Pop();
											stack.Push(Math.Log(d));
										}
										else if(op == "lt")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.PushBool(e < d);
										}

										break;

									case 'n':
										if(op == "ne")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.PushBool(e != d);
										}

										break;

									case 'o':
										if(op == "or")
										{
											// "or", "and", "xor" and "not" act logically when the
											// top value was pushed as a boolean, otherwise bitwise
											// on the values truncated to int.
											if(stack.IsTopBool)
											{
												a = stack.PopBool();
												b = stack.PopBool();

												stack.PushBool(a | b);
											}
											else
											{
												i = (int)stack.Pop();
												j = (int)stack.Pop();

												stack.Push(i | j);
											}
										}

										break;

									default:
										return;
								}

								break;

							case 3:
								switch (op[2])
								{
									case 'b':
										if(op == "sub")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.Push(e - d);
										}

										break;

									case 'd':
										if(op == "add")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.Push(e + d);
										}
										else if(op == "and")
										{
											if(stack.IsTopBool)
											{
												a = stack.PopBool();
												b = stack.PopBool();

												stack.PushBool(a & b);
											}
											else
											{
												i = (int)stack.Pop();
												j = (int)stack.Pop();

												stack.Push(i & j);
											}
										}
										else if(op == "mod")
										{
											i = (int)stack.Pop();
											j = (int)stack.Pop();

											// C# remainder keeps the sign of the dividend: -7 2
											// mod gives -1.
											stack.Push(j % i);
										}

										break;

									case 'g':
										if(op == "log")
										{
											d = stack.Pop();
											stack.Push(Math.Log10(d));
										}
										else if(op == "neg")
										{
											d = stack.Pop();
											stack.Push(-d);
										}

										break;

									case 'i':
										if(op == "cvi")
										{
											stack.Push((int)stack.Pop());
										}

										break;

									case 'l':
										if(op == "mul")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.Push(e * d);
										}

										break;

									case 'n':
										if(op == "sin")
										{
											d = stack.Pop();
											// Angles for sin and cos are in degrees: 90 sin gives
											// 1.
											stack.Push(Math.Sin((d * Math.PI) / 180));
										}

										break;

									case 'p':
										if(op == "dup")
										{
											stack.Dup();
										}
										else if(op == "exp")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.Push(Math.Pow(e, d));
										}
										else if(op == "pop")
										{
											stack.Pop();
										}

										break;

									case 'r':
										if(op == "cvr")
										{
											stack.Push(stack.Pop());
										}
										else if(op == "xor")
										{
											if(stack.IsTopBool)
											{
												a = stack.PopBool();
												b = stack.PopBool();

												stack.PushBool(a ^ b);
											}
											else
											{
												i = (int)stack.Pop();
												j = (int)stack.Pop();

												stack.Push(i ^ j);
											}
										}

										break;

									case 's':
										if(op == "abs")
										{
											stack.Push(Math.Abs(stack.Pop()));
										}
										else if(op == "cos")
										{
											d = stack.Pop();

											stack.Push(Math.Cos((d * Math.PI) / 180));
										}

										break;

									case 't':
										if(op == "not")
										{
											if(stack.IsTopBool)
											{
												a = stack.PopBool();
												stack.PushBool(!a);
											}
											else
											{
												i = (int)stack.Pop();
												stack.Push(~i);
											}
										}

										break;

									case 'v':
										if(op == "div")
										{
											d = stack.Pop();
											e = stack.Pop();

											stack.Push(e / d);
										}

										break;

									default:
										return;
								}

								break;

							case 4:
								switch (op[0])
								{
									case 'a':
										if(op == "atan")
										{
											d = stack.Pop();
											e = stack.Pop();

											// Result is in degrees within [0, 360): -1 1 atan
											// gives Atan2(-1, 1) = -45, moved to 315.
											e = Math.Atan2(e, d) * 180 / Math.PI;

											if(e < 0)
											{
												e += 360;
											}

											stack.Push(e);
										}

										break;

									case 'c':
										if(op == "copy")
										{
											stack.Copy();
										}

										break;

									case 'e':
										if(op == "exch")
										{
											stack.Exch();
										}

										break;

									case 'i':
										if(op == "idiv")
										{
											i = (int)stack.Pop();
											j = (int)stack.Pop();

											stack.Push(j / i);
										}

										break;

									case 'r':
										if(op == "roll")
										{
											// Pops the shift count first, then the element count:
											// "a b c 3 1 roll" leaves "c a b".
											i = (int)stack.Pop();
											j = (int)stack.Pop();

											stack.Roll(j, i);
										}

										break;

									case 's':
										if(op == "sqrt")
										{
											d = stack.Pop();
											stack.Push(Math.Sqrt(d));
										}

										break;

									case 't':
										if(op == "true")
										{
											stack.PushBool(true);
										}

										break;

									default:
										return;
								}

								break;
																
							case 5:
								switch (op[1])
								{
									case 'a':
										if(op == "false")
										{
											stack.PushBool(false);
										}

										break;

									case 'l':
										if(op == "floor")
										{
											d = stack.Pop();
											stack.Push(Math.Floor(d));
										}

										break;

									case 'n':
										if(op == "index")
										{
											stack.Index();
										}

										break;

									case 'o':
										if(op == "round")
										{
											d = stack.Pop();
											stack.Push(Math.Round(d));
										}

										break;

									default:
										return;
								}

								break;

							case 6:
								switch (op[0])
								{
									case 'i':
										if(op == "ifelse")
										{
											// "c {p1} {p2} ifelse" pops c; true runs p1 at index -
											// 2, false runs p2 at index - 1.
											a = stack.PopBool();

											if(a)
											{
												Execute(program[index - 2].Children, stack);
											}
											else
											{
												Execute(program[index - 1].Children, stack);
											}
										}

										break;

									default:
										return;
								}

								break;

							case 7:
								if(op == "ceiling")
								{
									d = stack.Pop();
									stack.Push(Math.Ceiling(d));
								}
								else
								{
									return;
								}

								break;

							case 8:
								switch (op[0])
								{
									case 'b':
										if(op == "bitshift")
										{
											j = (int)stack.Pop();
											i = (int)stack.Pop();

											if(j > 0)
											{
												stack.Push(i << j);
											}
											else if(j < 0)
											{
												// A negative count shifts right as unsigned, so
												// zeros come in from the left: 8 -2 bitshift gives
												// 2.
												stack.Push((uint)i >> -j);
											}
											else
											{
												stack.Push(i);
											}
										}

										break;

									case 't':
										if(op == "truncate")
										{
											d = stack.Pop();
											stack.Push((int)d);
										}

										break;

									default:
										return;
								}
									
								break;

							default:
								return;
						}

						break;
				}
			}
		}

		/// <summary>
		/// One node of the parsed program: a number, an operator index, or a procedure whose
		/// Children hold its body.
		/// </summary>
		private class Instruction
		{
			InstructionKind kind;

			double value;

			List<Instruction> children = null;

			internal Instruction()
			{

			}

			/// <summary>
			/// Only the Procedure kind gets a child list; for other kinds Children stays null.
			/// </summary>
			internal Instruction(InstructionKind kind, double value)
			{
				this.kind = kind;

				if(kind == InstructionKind.Procedure)
				{
					children = new List<Instruction>();
				}

				this.value = value;
			}

			internal InstructionKind Kind
			{
				get
				{
					return kind;
				}
				set
				{
					kind = value;
				}

			}

			internal double Value
			{
				get
				{
					return value;
				}
				set
				{
					this.value = value;
				}
			}

			internal List<Instruction> Children
			{
				get
				{
					return children;
				}
			}

			/// <summary>
			/// Short text per kind for display; procedures show their child count.
			/// </summary>
			public override string ToString()
			{
				string output = "";

				switch (kind)
				{
					case InstructionKind.Operator:
						output = operators[(int)value];
						break;

					case InstructionKind.Number:
						output = string.Format("{0}.ToString()", value);
						break;

					case InstructionKind.Boolean:
						output = string.Format("{0} != 0", value != 0);
						break;

					case InstructionKind.Procedure:
						output = string.Format("{0} Items", children.Count);
						break;

					default:
						output = string.Format("{0} : {1}", kind, value);
						break;
				}

				return output;
			}
		}

		/// <summary>
		/// Holds values and their kinds in two parallel lists, where kind 1 is a number and 0 a
		/// boolean stored as 1 or 0. Every method keeps count equal to the length of both lists.
		/// </summary>
		private class OperandStack
		{
			List<double> values;
			List<byte> kinds;

			int count = 0;

			internal OperandStack()
			{
				values = new List<double>();
				kinds = new List<byte>();

				count = 0;
			}

			internal void Push(double a)
			{
				values.Add(a);
				kinds.Add(1);
				count++;
			}

			internal void PushBool(bool a)
			{
				values.Add((a) ? 1 : 0);
				kinds.Add(0);
				count++;
			}

			/// <summary>
			/// An empty stack yields 0 instead of throwing, so programs that pop too much run on
			/// with zeros.
			/// </summary>
			internal double Pop()
			{
				if(count <= 0)
				{
					return 0;
				}

				double obj = values[count - 1];

				values.RemoveAt(count - 1);
				kinds.RemoveAt(count - 1);

				count--;

				return obj;
			}

			internal void Dup()
			{
				if(count <= 0)
				{
					return;
				}

				values.Add(values[count - 1]);
				kinds.Add(kinds[count - 1]);

				count++;
			}

			internal void Exch()
			{
				if(count <= 1)
				{
					return;
				}

				double d = values[count - 1];
				double e = values[count - 2];

				values[count - 1] = e;
				values[count - 2] = d;

				byte u = kinds[count - 1];
				byte v = kinds[count - 2];

				kinds[count - 1] = v;
				kinds[count - 2] = u;
			}

			/// <summary>
			/// Pops n, then pushes a copy of the element n below the top: "a b c 0 index" pushes c,
			/// "2 index" pushes a. An n outside the stack size pushes nothing.
			/// </summary>
			internal void Index()
			{
				int m = (int)Pop();

				if(m < 0 || m >= count)
				{
					return;
				}

				values.Add(values[count - m - 1]);
				kinds.Add(kinds[count - m - 1]);

				count++;
			}

			/// <summary>
			/// Pops n and repeats the top n elements in order: "a b 2 copy" leaves "a b a b". An n
			/// of zero or less, or larger than the stack, adds nothing.
			/// </summary>
			internal void Copy()
			{
				int m = (int)Pop();

				if(m <= 0 || m > count)
				{
					return;
				}

				int n = values.Count - m;

				for(int i = 0; i < m; i++)
				{
					values.Add(values[n + i]);
					kinds.Add(kinds[n + i]);

					count++;
				}
			}

			/// <summary>
			/// Any value greater than zero counts as true, so the number 0.5 is true and -1 is
			/// false.
			/// </summary>
			internal bool PopBool()
			{
				if(count <= 0)
				{
					return false;
				}

				double d = values[count - 1];

				values.RemoveAt(count - 1);
				kinds.RemoveAt(count - 1);

				count--;

				return d > 0;
			}

			internal bool IsTopBool
			{
				get
				{
					if(count <= 0)
					{
						return false;
					}

					return (kinds[count - 1] == 0);
				}
			}

			/// <summary>
			/// Rotates the top a elements by b places toward the top, with a capped at the stack
			/// size and a value of zero or less doing nothing.
			/// </summary>
			internal void Roll(int a, int b)
			{
				if(a <= 0)
				{
					return;
				}

				if(a > values.Count)
				{
					a = values.Count;
				}

				if(a == 0)
				{
					return;
				}

				// A negative shift becomes the matching positive one: with a = 3, b = -1 gives 1
				// and then 3 - 1 = 2, turning "a b c" into "b c a".
				if(b >= 0)
				{
					b = b % a;
				}
				else
				{
					b = -b % a;

					if(b != 0)
					{
						b = a - b;
					}
				}

				// Each pass moves the top element down to the bottom of the rolled block and
				// shifts the rest up by one place, so b passes rotate by b.
				for(int i = 0; i < b; i++)
				{
					double d = values[count - 1];
					byte c = kinds[count - 1];

					for(int n = count - 1; n > count - a; --n)
					{
						values[n] = values[n - 1];
						kinds[n] = kinds[n - 1];
					}

					values[count - a] = d;
					kinds[count - a] = c;
				}
			}
		}

		#endregion
	}
}
