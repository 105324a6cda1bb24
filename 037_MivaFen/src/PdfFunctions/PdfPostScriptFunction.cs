/*
 * Evaluates PDF type 4 (PostScript calculator) functions. The stream's decoded bytes are parsed
 * once into a tree of Instruction objects. Each Calculate call then clamps the inputs to Domain,
 * pushes them onto a fresh CalculatorStack, interprets the instructions, and pops and clamps the
 * outputs to Range. Nested procedures are kept as Procedure instructions that are skipped in
 * sequence and run only when a following if or ifelse selects them. The stack tags each entry as
 * number or boolean, so the logical operators can choose between boolean and bitwise behaviour.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Resources;
using MivaFen.Wpf;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Represents type 4 function (PostScript calculator).
	/// </summary>
	public class PdfPostScriptFunction : PdfFunction
	{
		/// <summary>
		/// Parsed function code.
		/// </summary>
		private List<Instruction> code;

		/// <summary>
		/// Wraps an existing function object and parses its code at once. Parse failures do not
		/// throw: an unknown operator or unexpected token ends parsing and keeps the instructions
		/// read so far.
		/// </summary>
		internal PdfPostScriptFunction(PdfCosDictionary function) : base(function)
		{
			ParseCode();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPostScriptFunction"/> class.
		/// </summary>
		public PdfPostScriptFunction() : base(new PdfCosStream())
		{
			// A new function starts with an empty stream, so only the function type is set here;
			// the code comes later through PostScript.
			this.SelectActivator[PdfNames.FunctionType] = new PdfCosNumber(4.0);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfPostScriptFunction"/> class.
		/// </summary>
		/// <param name="postScript">Type 4 function PostScript calculator source.</param>
		/// <exception cref="System.ArgumentNullException"><c>postScript</c> is null.</exception>
		public PdfPostScriptFunction(byte[] postScript) : this()
		{
			this.PostScript = postScript;
			this.SelectActivator[PdfNames.FunctionType] = new PdfCosNumber(4.0);
		}

		/// <summary>
		/// PostScript calculator operators.
		/// </summary>
		internal static string[] Operators = new string[] { "abs", "add", "and", "atan", "bitshift", "ceiling", "copy", "cos", "cvi",
			                                                "cvr", "div", "dup", "eq", "exch", "exp", "false", "floor", "ge", "gt", "idiv", "index", "le", "ln", "log",
			                                                "lt", "mod", "mul", "ne", "neg", "not", "or", "pop", "roll", "round", "sin", "sqrt", "sub", "true", "truncate", "xor",
			                                                "if", "ifelse", "return" };

		/// <summary>
		/// Gets or sets the PostScript.
		/// </summary>
		/// <value>The post script.</value>
		public byte[] PostScript
		{
			get
			{
				// Returns the raw, undecoded stream bytes; ParseCode reads the decoded form
				// instead.
				return (this.SelectActivator as PdfCosStream).Stream;
			}
			set
			{
				if (value == null)
				{
					// A null source is rejected; an empty array is accepted and stored.
					throw new ArgumentNullException("PostScript", Messages.Constraint_PostScriptRequired);
				}

				(this.SelectActivator as PdfCosStream).Stream = value;
			}
		}

		/// <summary>
		/// Parses the function code.
		/// </summary>
		internal void ParseCode()
		{
			// Parsing is lazy and happens only once: later calls, including the one in every
			// Calculate, return at once while code is non-null.
			if (this.code == null)
			{
				this.code = new List<Instruction>();

				// One token buffer is shared by every recursive ParseProcedure call, so each token
				// is converted to a number or string before the next token is read.
				byte[] word = new byte[64];
				ContextFactory scanner = new ContextFactory((this.SelectActivator as PdfCosStream).DecodedStream);

				this.ParseProcedure(this.code, scanner, word);

				// The whole program normally arrives as one outer procedure; its body is unwrapped
				// so Execute runs its instructions directly instead of skipping a lone Procedure
				// entry.
				if (this.code.Count == 1)
				{
					if (this.code[0].Type == InstructionType.Procedure)
					{
						this.code = this.code[0].Procedure;
					}
				}
			}
		}

		/// <summary>
		/// Calculates outputs for inputs using type 4 function.
		/// </summary>
		/// <param name="input">Function inputs</param>
		/// <returns>Function outputs.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			// A new stack per call keeps Calculate free of state left over from earlier
			// evaluations.
			CalculatorStack stack = new CalculatorStack();

			// m inputs are pushed and n outputs popped; input must hold at least m values, Domain
			// 2m values and Range 2n values, or indexing throws.
			int m = (int)this.CheckBuilder;
			int n = (int)this.LoadDisk;

			double[] outs = new double[n];

			double[] domains = this.Domain;
			double[] ranges = this.Range;

			for (int i = 0; i < m; i++)
			{
				// Clamps input i to the pair Domain[2i], Domain[2i+1]; with domain [0, 1], an
				// input of 1.5 becomes 1 and -0.2 becomes 0. Input 0 ends up deepest on the stack.
				double s = input[i] > domains[2 * i + 1] ? domains[2 * i + 1] : input[i] < domains[2 * i] ? domains[2 * i] : input[i];
				stack.Push(s);
			}

			this.ParseCode();
			this.Execute(this.code, stack);

			// Outputs are popped from the top, so the topmost value becomes the last output. With
			// too few values on the stack, Pop yields 0, which is then clamped.
			for (int j = n - 1; j >= 0; j--)
			{
				double y = stack.Pop();
				outs[j] = y > ranges[2 * j + 1] ? ranges[2 * j + 1] : y < ranges[2 * j] ? ranges[2 * j] : y;
			}

			return outs;
		}

		/// <summary>
		/// Parses the procedure.
		/// </summary>
		/// <param name="tokens">The tokens.</param>
		/// <param name="scanner">The scanner.</param>
		/// <param name="word">The word.</param>
		/// <returns></returns>
		private bool ParseProcedure(List<Instruction> tokens, ContextFactory scanner, byte[] word)
		{
			// Each nested procedure recurses, so deeply nested source throws
			// InsufficientExecutionStackException instead of overflowing the thread stack.
			RuntimeHelpers.EnsureSufficientExecutionStack();

			bool result = true;
			int length = 0;

			XmlFileFactory type = XmlFileFactory.currentLine;

			Instruction code = null;

			while (result)
			{
				// The scanner fills word with the next token and reports its kind; a negative
				// length means no more tokens.
				length = scanner.ReplaceFile(word, out type);

				if (length < 0)
				{
					result = false;
					break;
				}

				switch (type)
				{
					// This token kind ends parsing of the current level with failure.
					case XmlFileFactory.uriHeader:
						result = false;
						break;

					case XmlFileFactory.handlerHeader:
					case XmlFileFactory.timerID:

						// Both number token kinds are parsed from the buffer into a double;
						// integers and reals are stored alike.
						double val = TextFileCollection.CheckBuilder(word, 0, length);
						code = new Instruction(InstructionType.Number, val);
						tokens.Add(code);
						break;

					// A nested procedure is added as one Procedure instruction whose body is
					// filled by the recursive call. The recursive result is not checked, so
					// parsing continues after the nested call returns.
					case XmlFileFactory.userDataHeader:
						code = new Instruction(InstructionType.Procedure, 0);
						tokens.Add(code);

						bool opened = this.ParseProcedure(code.Procedure, scanner, word);
						break;

					// The token that closes a procedure appends a return marker and ends this
					// level. Execute stops at the marker, so a procedure never runs past its own
					// end.
					case XmlFileFactory.childHandler:

						code = new Instruction();
						code.Type = InstructionType.Operator;
						code.Value = Array.IndexOf(PdfPostScriptFunction.Operators, "return");
						tokens.Add(code);

						return true;

					case XmlFileFactory.urlHeader:
						string token = DirectoryTable.ToggleSelection.ToggleAspect(word, 0, length);
						// The operator is stored as its index in Operators; a name not in that
						// table stops parsing with failure.
						int index = Array.IndexOf(PdfPostScriptFunction.Operators, token);

						if (index < 0)
						{
							result = false;
						}
						else
						{
							code = new Instruction(InstructionType.Operator, index);
							tokens.Add(code);
						}
						break;

					default: result = false; break;
				}
			}

			return result;
		}

		/// <summary>
		/// Executes the code.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <param name="stack">The stack.</param>
		private void Execute(List<Instruction> code, CalculatorStack stack)
		{
			// if and ifelse recurse into nested procedures, so the same stack-depth guard applies
			// as in parsing.
			RuntimeHelpers.EnsureSufficientExecutionStack();

			int word0, word1;
			double value0, value1;
			bool boolean0, boolean1;

			for (int i = 0; i < code.Count; i++)
			{
				switch (code[i].Type)
				{
					case InstructionType.Number:
						stack.Push(code[i].Value);
						break;

					// Value holds an index into Operators, set by the parser.
					case InstructionType.Operator:

						string key = Operators[(int)code[i].Value];

						switch (key)
						{
							case "abs":
								stack.Push(Math.Abs(stack.Pop()));
								break;

							case "add":
								value1 = stack.Pop();
								value0 = stack.Pop();
								stack.Push(value0 + value1);
								break;

							// When the top is a boolean, both operands are read as booleans;
							// otherwise both are truncated to int and combined bitwise. or, xor
							// and not follow the same rule.
							case "and":
								if (stack.IsBooleanOnTop)
								{
									boolean0 = stack.PopBoolean();
									boolean1 = stack.PopBoolean();
									stack.PushBoolean(boolean0 & boolean1);
								}
								else
								{
									word0 = (int)stack.Pop();
									word1 = (int)stack.Pop();
									stack.Push(word0 & word1);
								}

								break;

							// Pops the denominator first, then the numerator, and returns the
							// angle in degrees within [0, 360). For example, num -1 and den 0
							// gives -90, which becomes 270.
							case "atan":
								value0 = stack.Pop();
								value1 = stack.Pop();
								value1 = Math.Atan2(value1, value0) * 180 / Math.PI;
								if (value1 < 0)
									value1 += 360;
								stack.Push(value1);
								break;

							case "bitshift":
								word0 = (int)stack.Pop();
								word1 = (int)stack.Pop();
								// A positive shift moves left. A negative shift is a logical right
								// shift through uint, so -8 shifted by -1 becomes a large positive
								// value instead of -4.
								if (word0 > 0)
									stack.Push(word1 << word0);
								else if (word0 < 0)
									stack.Push((uint)word1 >> -word0);
								else
									stack.Push(word1);
								break;

							case "ceiling":
								value1 = stack.Pop();
								stack.Push(Math.Ceiling(value1));
								break;

							case "copy":
								stack.Copy();
								break;

							case "cos":
								value1 = stack.Pop();
								// Trigonometric operators take degrees, converted to radians for
								// Math.
								stack.Push(Math.Cos(value1 * Math.PI / 180));
								break;

							case "cvi":
								// The int cast truncates toward zero, so 2.7 becomes 2 and -2.7
								// becomes -2.
								stack.Push((int)stack.Pop());
								break;

							case "cvr":
								// Popping and pushing again retags the top entry as a number, even
								// if it was a boolean.
								stack.Push(stack.Pop());
								break;

							case "div":
								value0 = stack.Pop();
								value1 = stack.Pop();
								// Uses double division, so a zero divisor gives infinity or NaN
								// rather than an exception.
								stack.Push(value1 / value0);
								break;

							case "dup":
								stack.Duplicate();
								break;

							case "eq":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.PushBoolean(value1 == value0);
								break;

							case "exch":
								stack.Exchange();
								break;

							case "exp":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.Push(Math.Pow(value1, value0));
								break;

							case "false":
								stack.PushBoolean(false);
								break;

							case "floor":
								value1 = stack.Pop();
								stack.Push(Math.Floor(value1));
								break;

							case "ge":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.PushBoolean(value1 >= value0);
								break;

							case "gt":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.PushBoolean(value1 > value0);
								break;

							case "idiv":
								word0 = (int)stack.Pop();
								word1 = (int)stack.Pop();
								// A zero divisor yields 0 instead of throwing. Dividing by -1 is
								// done as a double negation, so int.MinValue / -1 does not raise
								// OverflowException.
								if (word0 == 0)
									stack.Push(0);
								else if (word0 == -1)
									stack.Push(-(double)word1);
								else
									stack.Push(word1 / word0);
								break;

							case "index":
								stack.Index();
								break;

							case "le":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.PushBoolean(value1 <= value0);
								break;

							case "ln":
								value1 = stack.Pop();
								stack.Push(Math.Log(value1));
								break;

							case "log":
								value1 = stack.Pop();
								stack.Push(Math.Log10(value1));
								break;

							case "lt":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.PushBoolean(value1 < value0);
								break;

							case "mod":
								word0 = (int)stack.Pop();
								word1 = (int)stack.Pop();
								// x % -1 is always 0, and handling it here keeps int.MinValue % -1
								// from throwing. The C# remainder takes the sign of the dividend,
								// so -7 mod 3 is -1.
								if (word0 == 0 || word0 == -1)
									stack.Push(0);
								else
									stack.Push(word1 % word0);
								break;

							case "mul":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.Push(value1 * value0);
								break;

							case "ne":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.PushBoolean(value1 != value0);
								break;

							case "neg":
								value1 = stack.Pop();
								stack.Push(-value1);
								break;

							case "not":
								if (stack.IsBooleanOnTop)
								{
									boolean0 = stack.PopBoolean();
									stack.PushBoolean(!boolean0);
								}
								else
								{
									word0 = (int)stack.Pop();
									stack.Push(~word0);
								}

								break;

							case "or":
								if (stack.IsBooleanOnTop)
								{
									boolean0 = stack.PopBoolean();
									boolean1 = stack.PopBoolean();
									stack.PushBoolean(boolean0 | boolean1);
								}
								else
								{
									word0 = (int)stack.Pop();
									word1 = (int)stack.Pop();
									stack.Push(word0 | word1);
								}

								break;

							case "pop":
								value1 = stack.Pop();
								break;

							case "roll":
								// The shift count j is on top and the element count n below it, so
								// they are passed to Roll in reverse of the pop order.
								word0 = (int)stack.Pop();
								word1 = (int)stack.Pop();

								stack.Roll(word1, word0);
								break;

							case "round":
								value1 = stack.Pop();
								// Math.Round uses banker's rounding by default, so 2.5 becomes 2
								// and 3.5 becomes 4.
								stack.Push(Math.Round(value1));
								break;

							case "sin":
								value1 = stack.Pop();
								stack.Push(Math.Sin(value1 * Math.PI / 180));
								break;

							case "sqrt":
								value1 = stack.Pop();
								stack.Push(Math.Sqrt(value1));
								break;

							case "sub":
								value0 = stack.Pop();
								value1 = stack.Pop();
								stack.Push(value1 - value0);
								break;

							case "true":
								stack.PushBoolean(true);
								break;

							case "truncate":
								value1 = stack.Pop();
								// Truncates toward zero through an int cast; the result is pushed
								// as a number.
								stack.Push((int)value1);
								break;

							case "xor":
								if (stack.IsBooleanOnTop)
								{
									boolean0 = stack.PopBoolean();
									boolean1 = stack.PopBoolean();
									stack.PushBoolean(boolean0 ^ boolean1);
								}
								else
								{
									word0 = (int)stack.Pop();
									word1 = (int)stack.Pop();
									stack.Push(word0 ^ word1);
								}

								break;

							// The procedure run is the instruction just before if, so the parser's
							// ordering of procedure and operator must be kept.
							case "if":
								boolean0 = stack.PopBoolean();
								if (boolean0)
									this.Execute(code[i - 1].Procedure, stack);
								break;

							// The first of the two preceding procedures runs when the condition is
							// true, the second when it is false.
							case "ifelse":
								boolean0 = stack.PopBoolean();
								if (boolean0)
									this.Execute(code[i - 2].Procedure, stack);
								else
									this.Execute(code[i - 1].Procedure, stack);
								break;

							// The return marker and any unlisted operator end execution of the
							// current instruction list only; an enclosing list continues after its
							// if or ifelse.
							default:
								return;
						}

						break;

					// Procedure instructions are passive here; they run only through a later if or
					// ifelse.
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Represents a calculator instruction.
		/// </summary>
		private class Instruction
		{
			/// <summary>
			/// Instruction type.
			/// </summary>
			private InstructionType type;

			/// <summary>
			/// Instruction value.
			/// </summary>
			private double value;

			/// <summary>
			/// Instructions of the procedure.
			/// </summary>
			private List<Instruction> procedure;

			/// <summary>
			/// Initializes a new instance of the <see cref="Instruction"/> class.
			/// </summary>
			internal Instruction()
			{
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="Instruction"/> class.
			/// </summary>
			/// <param name="type">Instruction type.</param>
			/// <param name="value">Instruction value.</param>
			internal Instruction(InstructionType type, double value)
			{
				this.type = type;

				// Only Procedure instructions get a body list; for every other type, Procedure
				// stays null.
				if (type == InstructionType.Procedure)
				{
					this.procedure = new List<Instruction>();
				}

				this.value = value;
			}

			/// <summary>
			/// Gets or sets the type.
			/// </summary>
			/// <value>The instruction type.</value>
			internal InstructionType Type
			{
				get
				{
					return this.type;
				}
				set
				{
					this.type = value;
				}
			}

			/// <summary>
			/// Holds the number for Number instructions and the Operators index for Operator
			/// instructions.
			/// </summary>
			internal double Value
			{
				get
				{
					return this.value;
				}
				set
				{
					this.value = value;
				}
			}

			/// <summary>
			/// Gets the contents.
			/// </summary>
			/// <value>The instructions of the procedure.</value>
			internal List<Instruction> Procedure
			{
				get
				{
					return this.procedure;
				}
			}

			/// <summary>
			/// Returns a <see cref="string"/> that represents this instance.
			/// </summary>
			/// <returns>A <see cref="string"/> that represents this instance.</returns>
			public override string ToString()
			{
				string result = "";

				switch (this.type)
				{
					case InstructionType.Operator:
						result = PdfPostScriptFunction.Operators[(int)this.value];
						break;

					case InstructionType.Number:
						result = String.Format(TextResource.MemoryInfo, this.value);
						break;

					case InstructionType.Boolean:
						result = String.Format(TextResource.ContextFactory, this.value != 0);
						break;

					case InstructionType.Procedure:
						result = String.Format(TextResource.DockingPaneResolver, this.procedure.Count);
						break;

					default:
						result = String.Format(TextResource.TokenMemory, this.type, this.value);
						break;
				}

				return result;
			}
		}

		/// <summary>
		/// Represent calculation stack.
		/// </summary>
		private class CalculatorStack
		{
			/// <summary>
			/// The stack
			/// </summary>
			private List<double> values;
			/// <summary>
			/// Parallel to values: 1 tags a number and 0 a boolean. Every push and pop updates both
			/// lists and count together.
			/// </summary>
			private List<byte> types;
			private int count;

			/// <summary>
			/// Initializes a new instance of the <see cref="MivaFen.PdfFunctions.PdfPostScriptFunction.CalculatorStack"/> class.
			/// </summary>
			internal CalculatorStack()
			{
				this.values = new List<double>();
				this.types = new List<byte>();
				this.count = 0;
			}

			/// <summary>
			/// Pushes the specified value.
			/// </summary>
			/// <param name="value">The value.</param>
			internal void Push(double value)
			{
				this.values.Add(value);
				this.types.Add((byte)1);

				this.count++;
			}

			/// <summary>
			/// Pushes the specified value.
			/// </summary>
			/// <param name="value">if set to <c>true</c> [value].</param>
			internal void PushBoolean(bool value)
			{
				this.values.Add(value ? 1 : 0);
				this.types.Add((byte)0);

				this.count++;
			}

			/// <summary>
			/// Pops this instance.
			/// </summary>
			/// <returns></returns>
			internal double Pop()
			{
				// Underflow is tolerated: an empty stack yields 0 instead of throwing.
				if (this.count <= 0)
				{
					return 0;
				}

				double result = this.values[this.count - 1];
				this.values.RemoveAt(this.count - 1);
				this.types.RemoveAt(this.count - 1);
				this.count--;

				return result;
			}

			/// <summary>
			/// Duplicates this instance.
			/// </summary>
			internal void Duplicate()
			{
				if (this.count <= 0)
				{
					return;
				}

				this.values.Add(this.values[this.count - 1]);
				this.types.Add(this.types[this.count - 1]);
				this.count++;
			}

			/// <summary>
			/// Swaps top 2 items.
			/// </summary>
			internal void Exchange()
			{
				if (this.count <= 1)
				{
					return;
				}

				double value0 = this.values[this.count - 1];
				double value1 = this.values[this.count - 2];

				this.values[this.count - 1] = value1;
				this.values[this.count - 2] = value0;

				byte type0 = this.types[this.count - 1];
				byte type1 = this.types[this.count - 2];

				this.types[this.count - 1] = type1;
				this.types[this.count - 2] = type0;
			}

			/// <summary>
			/// Retrieves and pushes the specified element.
			/// </summary>
			internal void Index()
			{
				// Pops n, then pushes a copy of the entry n places below the new top; 0 duplicates
				// the top. With [a b c], 1 index gives [a b c b]. An out-of-range n is ignored
				// after it has been popped.
				int index = (int)this.Pop();

				if (index < 0 || index >= this.count)
				{
					return;
				}

				this.values.Add(this.values[this.count - index - 1]);
				this.types.Add(this.types[this.count - index - 1]);
				this.count++;
			}

			/// <summary>
			/// Copies top N items.
			/// </summary>
			internal void Copy()
			{
				// Pops n, then appends copies of the top n entries in order. With [a b c], 2 copy
				// gives [a b c b c]. Zero, negative or too-large counts do nothing.
				int count = (int)this.Pop();

				if (count <= 0 || count > this.values.Count)
				{
					return;
				}

				int index = this.values.Count - count;

				for (int i = 0; i < count; i++)
				{
					this.values.Add(this.values[index + i]);
					this.types.Add(this.types[index + i]);
					this.count++;
				}
			}

			/// <summary>
			/// Pops this instance.
			/// </summary>
			/// <returns></returns>
			internal bool PopBoolean()
			{
				if (this.count <= 0)
				{
					return false;
				}

				double value = this.values[this.count - 1];
				this.values.RemoveAt(this.count - 1);
				this.types.RemoveAt(this.count - 1);

				this.count--;

				// Any value greater than zero counts as true, so the number 0 or a negative number
				// reads as false.
				return value > 0;
			}

			/// <summary>
			/// Gets a value indicating whether the top item is a boolean.
			/// </summary>
			/// <value><c>true</c> if the top item is a boolean; otherwise, <c>false</c>.</value>
			internal bool IsBooleanOnTop
			{
				get
				{
					// An empty stack reports a number, so logical operators fall back to their
					// bitwise form.
					if (this.count <= 0)
					{
						return false;
					}

					return this.types[this.count - 1] == 0;
				}
			}

			/// <summary>
			/// Rolls n elements m times.
			/// </summary>
			/// <param name="numberOfElements">The number of elements.</param>
			/// <param name="times">The times.</param>
			internal void Roll(int numberOfElements, int times)
			{
				if (numberOfElements <= 0)
				{
					return;
				}

				if (numberOfElements > this.values.Count)
				{
					numberOfElements = this.values.Count;
				}

				// Catches an empty stack after the clamp above.
				if (numberOfElements == 0)
				{
					return;
				}

				// The shift count is normalised into [0, n). A negative count becomes n minus its
				// remainder, so 3 -1 roll performs two upward rotations.
				if (times >= 0)
				{
					times %= numberOfElements;
				}
				else
				{
					times = -times % numberOfElements;
					if (times != 0)
						times = numberOfElements - times;
				}

				// Each pass moves the top entry to the bottom of the window and shifts the rest
				// up. For example, [a b c] with n = 3 and one pass becomes [c a b].
				for (int i = 0; i < times; i++)
				{
					double value = this.values[this.count - 1];
					byte type = this.types[this.count - 1];

					for (int j = this.count - 1; j > this.count - numberOfElements; j--)
					{
						this.values[j] = this.values[j - 1];
						this.types[j] = this.types[j - 1];
					}

					this.values[this.count - numberOfElements] = value;
					this.types[this.count - numberOfElements] = type;
				}
			}
		}

		/// <summary>
		/// Represents postscript calculator member.
		/// </summary>
		private enum InstructionType
		{
			Boolean,
			Number,
			Operator,
			/// <summary>
			/// A Procedure instruction carries a nested instruction list in place of a value.
			/// </summary>
			Procedure
		}
	}
}
