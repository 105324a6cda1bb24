/*
 * Evaluates a PDF type 4 function whose body is a PostScript-style program held in a stream.
 * ParseProgram lexes the decoded stream once into a tree of tokens, where each nested block
 * becomes a Block token owning its children, and caches it in tokens. Calculate clamps the inputs
 * to Domain, pushes them onto a fresh OperandStack, runs Execute over the cached tokens, then pops
 * the outputs and clamps them to Range. Operators are stored as indexes into the operators table,
 * and Execute maps each index back to its string and branches on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// Holds no evaluation state besides the cached token list; each Calculate call builds its own
	/// operand stack, so results depend only on the input and the program.
	/// </summary>
	public class PdfPostScriptFunction : PdfFunction
	{
		/// <summary>
		/// Parsed program, null until ParseProgram first runs; Number tokens carry literals,
		/// Operator tokens an index into operators, Block tokens a child list.
		/// </summary>
		private List<Token> tokens;

		/// <summary>
		/// Table of operator names; a token stores a position in this array, and Execute and
		/// ToString map it back to the string. ParseTokens rejects any name missing from it. The
		/// last entry is appended as the terminator of each block and is the one entry Execute has
		/// no branch for.
		/// </summary>
		internal static string[] operators = new string[]
		{
			ClientSettings.CloneDirectory(132381), ClientSettings.CloneDirectory(132395), ClientSettings.CloneDirectory(132402),
			ClientSettings.CloneDirectory(132507), ClientSettings.CloneDirectory(132561), ClientSettings.CloneDirectory(132595),
			ClientSettings.CloneDirectory(132516), ClientSettings.CloneDirectory(132388), ClientSettings.CloneDirectory(132416),
			ClientSettings.CloneDirectory(132423), ClientSettings.CloneDirectory(132437), ClientSettings.CloneDirectory(132444),
			ClientSettings.CloneDirectory(132610), ClientSettings.CloneDirectory(132525), ClientSettings.CloneDirectory(132451),
			ClientSettings.CloneDirectory(14750), ClientSettings.CloneDirectory(132650), ClientSettings.CloneDirectory(132615),
			ClientSettings.CloneDirectory(132620), ClientSettings.CloneDirectory(132534), ClientSettings.CloneDirectory(79560),
			ClientSettings.CloneDirectory(132625), ClientSettings.CloneDirectory(132630), ClientSettings.CloneDirectory(132465),
			ClientSettings.CloneDirectory(132635), ClientSettings.CloneDirectory(132409), ClientSettings.CloneDirectory(132479),
			ClientSettings.CloneDirectory(132640), ClientSettings.CloneDirectory(132472), ClientSettings.CloneDirectory(132486),
			ClientSettings.CloneDirectory(132645), ClientSettings.CloneDirectory(132458), ClientSettings.CloneDirectory(132543),
			ClientSettings.CloneDirectory(85053), ClientSettings.CloneDirectory(132493), ClientSettings.CloneDirectory(132552),
			ClientSettings.CloneDirectory(132500), ClientSettings.CloneDirectory(69539), ClientSettings.CloneDirectory(132578),
			ClientSettings.CloneDirectory(132430), ClientSettings.CloneDirectory(132363), ClientSettings.CloneDirectory(132368),
			ClientSettings.CloneDirectory(132350)
		};

		/// <summary>
		/// Builds the token list at load time, so later Calculate calls reuse it.
		/// </summary>
		internal PdfPostScriptFunction(PdfCosDictionary dictionary) : base(dictionary)
		{
			ParseProgram();
		}

		/// <summary>
		/// Starts from an empty stream and marks it as function type 4, the PDF PostScript
		/// calculator type.
		/// </summary>
		public PdfPostScriptFunction() : base(new PdfCosStream())
		{
			DisconnectFile[PdfNames.FunctionType] = new PdfCosNumber(4);
		}

		/// <summary>
		/// Chains to the parameterless constructor, so the stream exists before PostScript assigns
		/// its bytes; a null array throws from the setter.
		/// </summary>
		public PdfPostScriptFunction(byte[] postScript) : this()
		{
			PostScript = postScript;

			DisconnectFile[PdfNames.FunctionType] = new PdfCosNumber(4);
		}

		#region Public Properties

		/// <summary>
		/// Raw bytes of the function stream; the getter returns the stored Stream while parsing
		/// reads DecodedStream.
		/// </summary>
		public byte[] PostScript
		{
			get
			{
				return ((PdfCosStream) DisconnectFile).Stream;
			}

			set
			{
				// Null is rejected with ArgumentNullException; an empty array is accepted and
				// stored.
				if (value == null)
				{
					throw new ArgumentNullException(ClientSettings.CloneDirectory(132292), ClientSettings.CloneDirectory(132305));
				}
				((PdfCosStream) DisconnectFile).Stream = value;
			}
		}
		#endregion

		/// <summary>
		/// Builds tokens only while the field is null, so the list is parsed once per instance and
		/// later changes to PostScript are not parsed again by this method.
		/// </summary>
		internal void ParseProgram()
		{
			if (tokens == null)
			{
				tokens = new List<Token>();

				// Scratch buffer the lexer fills with each token's text; the value DeleteNode
				// returns is passed on as the length of that text.
				byte[] buffer = new byte[64];

				XmlFileTable table = new XmlFileTable(((PdfCosStream) DisconnectFile).DecodedStream);
				bool success = ParseTokens(tokens, table, buffer);

				// A program wrapped in one outer block parses as a single Block token; its
				// children replace the list so Execute runs the body directly instead of skipping
				// a block no operator consumes.
				if (tokens.Count == 1)
				{
					if (tokens[0].Type == TokenType.Block)
					{
						tokens = tokens[0].Children;
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			// A new stack per call, so nothing from an earlier evaluation carries into this one.
			OperandStack stack = new OperandStack();

			double value;

			// DisposeMethod gives how many inputs are read and clamped, AddOutline how many
			// outputs are popped; input must hold at least domainCount values or indexing throws.
			int domainCount = DisposeMethod;
			int rangeCount = AddOutline;
			double[] result = new double[rangeCount];

			double[] domain = Domain;
			double[] range = Range;

			int i;
			for (i = 0; i < domainCount; i++)
			{
				// Clamps input i into the pair domain[2i], domain[2i+1]; with domain 0 1 an input
				// of 1.5 becomes 1 and -0.2 becomes 0.
				value = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];
				stack.PushNumber(value);
			}

			// Makes sure tokens exist for an instance built through a public constructor, which
			// does not parse.
			ParseProgram();
			Execute(tokens, stack);

			// Pops from the last output down, since the program leaves outputs in order with the
			// last on top; a stack ending 0.2 0.7 with rangeCount 2 gives result[1] = 0.7 and
			// result[0] = 0.2. A stack that runs short yields 0 for the missing values before
			// clamping.
			for (i = rangeCount - 1; i >= 0; i--)
			{
				value = stack.PopNumber();
				result[i] = value > range[2 * i + 1] ? range[2 * i + 1] : value < range[2 * i] ? range[2 * i] : value;
			}

			return result;
		}

		// ReSharper disable PossibleNullReferenceException
		private bool ParseTokens(List<Token> target, XmlFileTable lexer, byte[] buffer)
		{
			// Recursive parse into target: reads tokens until input ends, a name is unknown, or
			// the block terminator appears; the terminator returns true so the caller resumes
			// after the block, while end of input ends the loop with false.
			bool success = true;

			int position = 0;
			NodeInfo nodeInfo = NodeInfo.nodePosition;

			Token token = null;

			while (success)
			{
				// The lexer fills buffer and reports the token kind through nodeInfo; a negative
				// result ends parsing.
				position = lexer.DeleteNode(buffer, out nodeInfo);

				if (position < 0)
				{
					success = false;
					break;
				}

				switch (nodeInfo)
				{
					case NodeInfo.childWrapper:
						success = false;
						break;

					case NodeInfo.syncObjectHandle:
					// Both numeric kinds are converted from the buffer text to a double and stored
					// as Number tokens.
					case NodeInfo.firstNode:
					{
						double val = ControlContext.DisposeMethod(buffer, 0, position);

						token = new Token(TokenType.Number, val);
						target.Add(token);
						break;
					}

					case NodeInfo.logCount:
						// Opens a nested block: the Block token is added first, then the recursive
						// call fills its Children up to the matching terminator.
						token = new Token(TokenType.Block, 0);
						target.Add(token);
						bool result = ParseTokens(token.Children, lexer, buffer);
						break;

					case NodeInfo.valuesSet:

						// Closes the current block by adding the terminator, the last operators
						// entry, and returning to the enclosing call; since Execute has no branch
						// for that entry, reaching it ends the run of the block.
						token = new Token();
						token.Type = TokenType.Operator;
						token.Value = Array.IndexOf(PdfPostScriptFunction.operators, ClientSettings.CloneDirectory(132350));

						target.Add(token);

						return true;

					case NodeInfo.variableCollection:

						// A name is looked up in operators by exact string; an unknown name stops
						// parsing with false, leaving the tokens added so far in place.
						string str = DatabaseSerializer.AttachConfig.NavigateLine(buffer, 0, position);

						int index = Array.IndexOf(PdfPostScriptFunction.operators, str);

						if (index < 0)
						{
							success = false;
						}
						else
						{
							token = new Token(TokenType.Operator, index);
							target.Add(token);
						}
						break;

					default:
						success = false;
						break;
				}
			}

			return success;
		}

		// ReSharper disable PossibleNullReferenceException
		private bool ParseFlatTokens(XmlFileTable lexer, byte[] buffer)
		{
			// Writes one flat list into this.tokens instead of nesting: each block body is laid
			// out inline, preceded by four reserved slots filled once the operator after the
			// blocks is known. It adds to the field directly, so tokens must already be non-null.
			bool success = true;

			int position = 0;
			NodeInfo nodeInfo = NodeInfo.nodePosition;

			Token token = null;


			// Start of the four reserved slots, start of the first block body, and start of the
			// second body, or -1 when no second block was read.
			int savedNodeCountToken = -1;
			int savedNodeCountFallbackLabel = -1;
			int savedNodeCountLabelIndex = -1;
			while (success)
			{
				position = lexer.DeleteNode(buffer, out nodeInfo);

				if (position < 0)
				{
					success = false;
					break;
				}

				switch (nodeInfo)
				{
					case NodeInfo.childWrapper:
						success = false;
						break;

					case NodeInfo.syncObjectHandle:
					case NodeInfo.firstNode:
					{
						double val = ControlContext.DisposeMethod(buffer, 0, position);

						token = new Token(TokenType.Number, val);
						this.tokens.Add(token);
						break;
					}

					case NodeInfo.logCount:

						// Reserves four placeholder tokens; slot 0 becomes the operator and slots
						// 1 to 3 hold token positions as Block values.
						savedNodeCountToken = this.tokens.Count;

						this.tokens.Add(new Token());
						this.tokens.Add(new Token());
						this.tokens.Add(new Token());
						this.tokens.Add(new Token());

						savedNodeCountFallbackLabel = this.tokens.Count;

						// Parses the first body inline; it returns true once it reaches the block
						// terminator.
						success = ParseFlatTokens(lexer, buffer);

						if (success)
						{
							position = lexer.DeleteNode(buffer, out nodeInfo);

							if (position < 0)
							{
								success = false;
								break;
							}

							// A second block right after the first is parsed inline too and its
							// start recorded; then one more token is read, which must be the
							// operator name.
							if (nodeInfo == NodeInfo.logCount)
							{
								savedNodeCountLabelIndex = this.tokens.Count;
								success = ParseFlatTokens(lexer, buffer);
								if (!success)
								{
									break;
								}

								position = lexer.DeleteNode(buffer, out nodeInfo);
								if (position < 0)
								{
									success = false;
									break;
								}
							}

							if (nodeInfo == NodeInfo.variableCollection)
							{
								string opName = DatabaseSerializer.AttachConfig.NavigateLine(buffer, 0, position);

								// One-block form, the entry Execute treats as run-if-true:
								// rejected when a second block was read. Slot 2 gets the body
								// start and slot 3 the position just past it, slot 1 stays a
								// default token. Slots at 10 to 13 and a body of 3 tokens give
								// slot 2 = 14 and slot 3 = 17.
								if (opName == ClientSettings.CloneDirectory(132363))
								{
									if (savedNodeCountLabelIndex >= 0)
									{
										success = false;
									}
									else
									{
										this.tokens[savedNodeCountToken].Type = TokenType.Operator;
										this.tokens[savedNodeCountToken].Value = Array.IndexOf(operators, ClientSettings.CloneDirectory(132363));

										this.tokens[savedNodeCountToken + 2].Type = TokenType.Block;
										this.tokens[savedNodeCountToken + 2].Value = savedNodeCountFallbackLabel;

										this.tokens[savedNodeCountToken + 3].Type = TokenType.Block;
										this.tokens[savedNodeCountToken + 3].Value = this.tokens.Count; // current position
									}
								}
								else if (opName == ClientSettings.CloneDirectory(132368))
								{
									// Two-block form, the entry Execute treats as a choice between
									// two blocks: requires a second block. Slot 1 gets the start
									// of the second body, slot 2 the start of the first, slot 3
									// the position past both.
									if (savedNodeCountLabelIndex < 0)
									{
										success = false;
									}
									else
									{
										this.tokens[savedNodeCountToken].Type = TokenType.Operator;
										this.tokens[savedNodeCountToken].Value = Array.IndexOf(operators, ClientSettings.CloneDirectory(132368));

										this.tokens[savedNodeCountToken + 1].Type = TokenType.Block;
										this.tokens[savedNodeCountToken + 1].Value = savedNodeCountLabelIndex;

										this.tokens[savedNodeCountToken + 2].Type = TokenType.Block;
										this.tokens[savedNodeCountToken + 2].Value = savedNodeCountFallbackLabel;

										this.tokens[savedNodeCountToken + 3].Type = TokenType.Block;
										this.tokens[savedNodeCountToken + 3].Value = this.tokens.Count; // current position
									}
								}
								else
								{
									// Any other name, or a non-name token, after the blocks fails
									// the parse.
									success = false;
								}
							}
							else
							{
								success = false;
							}
						}
						break;

					case NodeInfo.valuesSet:

						token = new Token();
						token.Type = TokenType.Operator;
						token.Value = Array.IndexOf(PdfPostScriptFunction.operators, ClientSettings.CloneDirectory(132350));

						this.tokens.Add(token);

						return true;

					case NodeInfo.variableCollection:

						string str = DatabaseSerializer.AttachConfig.NavigateLine(buffer, 0, position);

						int index = Array.IndexOf(PdfPostScriptFunction.operators, str);

						if (index < 0)
						{
							success = false;
						}
						else
						{
							token = new Token(TokenType.Operator, index);
							this.tokens.Add(token);
						}

						break;

					default:
						success = false;
						break;
				}
			}
			return success;
		}

		// ReSharper restore PossibleNullReferenceException

		private void Execute(List<Token> program, OperandStack stack)
		{
			int i1;
			int i2;
			double d1;
			double d2;

			bool b1;
			bool b2;

			// Runs the list left to right; Number tokens are pushed, while Block and Boolean
			// tokens match no case and are skipped, blocks running only when a later operator
			// picks them up from the positions just before it.
			for (int i = 0; i < program.Count; i++)
			{
				switch (program[i].Type)
				{
					case TokenType.Number:
						stack.PushNumber(program[i].Value);
						break;

					case TokenType.Operator:

						// Maps the stored index back to its name; each branch below compares
						// against one table entry.
						string op = operators[(int) program[i].Value];

						if (op == ClientSettings.CloneDirectory(132381))
						{
							stack.PushNumber(Math.Abs(stack.PopNumber()));
						}
						else if (op == ClientSettings.CloneDirectory(132395))
						{
							d1 = stack.PopNumber();
							d2 = stack.PopNumber();
							stack.PushNumber(d1 + d2);
						}
						else if (op == ClientSettings.CloneDirectory(132402))
						{
							// The tag of the top entry alone picks logical or bitwise behavior; in
							// the bitwise path both numbers are truncated to int first.
							if (stack.IsBooleanOnTop)
							{
								b1 = stack.PopBoolean();
								b2 = stack.PopBoolean();
								stack.PushBoolean(b1 & b2);
							}
							else
							{
								i1 = (int) stack.PopNumber();
								i2 = (int) stack.PopNumber();
								stack.PushNumber(i1 & i2);
							}
						}
						else if (op == ClientSettings.CloneDirectory(132507))
						{
							// Pops the second operand first; the angle is turned into degrees and
							// moved into 0 to 360, so operands -1 and 0 give -90 and then 270.
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							d1 = Math.Atan2(d1, d2) * 180 / Math.PI;

							if (d1 < 0)
							{
								d1 += 360;
							}

							stack.PushNumber(d1);
						}
						else if (op == ClientSettings.CloneDirectory(132561))
						{
							// A positive count shifts left, a negative one shifts right without
							// sign extension: 1 and 3 give 8, 16 and -2 give 4.
							i2 = (int) stack.PopNumber();
							i1 = (int) stack.PopNumber();

							if (i2 > 0)
							{
								stack.PushNumber(i1 << i2);
							}
							else if (i2 < 0)
							{
								stack.PushNumber((uint)i1 >> -i2);
							}
							else
							{
								stack.PushNumber(i1);
							}
						}
						else if (op == ClientSettings.CloneDirectory(132595))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Ceiling(d1));
						}
						else if (op == ClientSettings.CloneDirectory(132516))
						{
							stack.Copy();
						}
						else if (op == ClientSettings.CloneDirectory(132388))
						{
							d1 = stack.PopNumber();
							// The argument is in degrees, so 60 gives 0.5; the sine branch below
							// works the same way.
							stack.PushNumber(Math.Cos(d1 * Math.PI / 180));
						}
						else if (op == ClientSettings.CloneDirectory(132416))
						{
							// Pops and pushes back the same number; its only effect is retagging a
							// boolean on top as a number, and the next branch does the same.
							stack.PushNumber(stack.PopNumber());
						}
						else if (op == ClientSettings.CloneDirectory(132423))
						{
							stack.PushNumber(stack.PopNumber());
						}
						else if (op == ClientSettings.CloneDirectory(132437))
						{
							// Real division; a zero divisor yields infinity or NaN from double
							// arithmetic rather than an exception.
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushNumber(d1 / d2);
						}
						else if (op == ClientSettings.CloneDirectory(132444))
						{
							stack.Dup();
						}
						else if (op == ClientSettings.CloneDirectory(132610))
						{
							// Compares as numbers, so booleans compare as 1 and 0.
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushBoolean(d1 == d2);
						}
						else if (op == ClientSettings.CloneDirectory(132525))
						{
							stack.Exch();
						}
						else if (op == ClientSettings.CloneDirectory(132451))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Pow(d1, d2));
						}
						else if (op == ClientSettings.CloneDirectory(14750))
						{
							stack.PushBoolean(false);
						}
						else if (op == ClientSettings.CloneDirectory(132650))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Floor(d1));
						}
						else if (op == ClientSettings.CloneDirectory(132615))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushBoolean(d1 >= d2);
						}
						else if (op == ClientSettings.CloneDirectory(132620))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushBoolean(d1 > d2);
						}
						else if (op == ClientSettings.CloneDirectory(132534))
						{
							i2 = (int) stack.PopNumber();
							i1 = (int) stack.PopNumber();
							// Both operands are truncated toward zero first: 7 and 2 give 3, -7
							// and 2 give -3; a divisor that truncates to 0 throws
							// DivideByZeroException.
							stack.PushNumber(i1 / i2);
						}
						else if (op == ClientSettings.CloneDirectory(79560))
						{
							stack.Index();
						}
						else if (op == ClientSettings.CloneDirectory(132625))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushBoolean(d1 <= d2);
						}
						else if (op == ClientSettings.CloneDirectory(132630))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Log(d1));
						}
						else if (op == ClientSettings.CloneDirectory(132465))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Log10(d1));
						}
						else if (op == ClientSettings.CloneDirectory(132635))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushBoolean(d1 < d2);
						}
						else if (op == ClientSettings.CloneDirectory(132409))
						{
							i2 = (int) stack.PopNumber();
							i1 = (int) stack.PopNumber();
							// The remainder keeps the sign of the dividend: -7 and 2 give -1.
							stack.PushNumber(i1 % i2);
						}
						else if (op == ClientSettings.CloneDirectory(132479))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushNumber(d1 * d2);
						}
						else if (op == ClientSettings.CloneDirectory(132640))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushBoolean(!(d1 == d2));
						}
						else if (op == ClientSettings.CloneDirectory(132472))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(-d1);
						}
						else if (op == ClientSettings.CloneDirectory(132486))
						{
							if (stack.IsBooleanOnTop)
							{
								b1 = stack.PopBoolean();
								stack.PushBoolean(!b1);
							}
							else
							{
								i1 = (int) stack.PopNumber();
								// Bitwise complement of the truncated number: 5 gives -6.
								stack.PushNumber(~i1);
							}
						}
						else if (op == ClientSettings.CloneDirectory(132645))
						{
							if (stack.IsBooleanOnTop)
							{
								b1 = stack.PopBoolean();
								b2 = stack.PopBoolean();
								stack.PushBoolean(b1 | b2);
							}
							else
							{
								i1 = (int) stack.PopNumber();
								i2 = (int) stack.PopNumber();
								stack.PushNumber(i1 | i2);
							}
						}
						else if (op == ClientSettings.CloneDirectory(132458))
						{
							// Discards the top entry whatever its tag.
							stack.PopNumber();
						}
						else if (op == ClientSettings.CloneDirectory(132543))
						{
							// Pops the shift amount first, then the window size.
							i2 = (int) stack.PopNumber();
							i1 = (int) stack.PopNumber();
							stack.Roll(i1, i2);
						}
						else if (op == ClientSettings.CloneDirectory(85053))
						{
							d1 = stack.PopNumber();
							// Math.Round's default rounds halves to even: 2.5 gives 2, 3.5 gives
							// 4.
							stack.PushNumber(Math.Round(d1));
						}
						else if (op == ClientSettings.CloneDirectory(132493))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Sin(d1 * Math.PI / 180));
						}
						else if (op == ClientSettings.CloneDirectory(132552))
						{
							d1 = stack.PopNumber();
							stack.PushNumber(Math.Sqrt(d1));
						}
						else if (op == ClientSettings.CloneDirectory(132500))
						{
							d2 = stack.PopNumber();
							d1 = stack.PopNumber();
							stack.PushNumber(d1 - d2);
						}
						else if (op == ClientSettings.CloneDirectory(69539))
						{
							stack.PushBoolean(true);
						}
						else if (op == ClientSettings.CloneDirectory(132578))
						{
							d1 = stack.PopNumber();
							// Truncates toward zero: -2.7 gives -2.
							stack.PushNumber((int) d1);
						}
						else if (op == ClientSettings.CloneDirectory(132430))
						{
							if (stack.IsBooleanOnTop)
							{
								b1 = stack.PopBoolean();
								b2 = stack.PopBoolean();
								stack.PushBoolean(b1 ^ b2);
							}
							else
							{
								i1 = (int) stack.PopNumber();
								i2 = (int) stack.PopNumber();
								stack.PushNumber(i1 ^ i2);
							}
						}
						else if (op == ClientSettings.CloneDirectory(132363))
						{
							// Runs the block token directly before this operator only when the
							// popped flag is true.
							b1 = stack.PopBoolean();
							if (b1)
							{
								Execute(program[i - 1].Children, stack);
							}
						}
						else if (op == ClientSettings.CloneDirectory(132368))
						{
							// True runs the block two positions back, false the one just before.
							b1 = stack.PopBoolean();
							if (b1)
							{
								Execute(program[i - 2].Children, stack);
							}
							else
							{
								Execute(program[i - 1].Children, stack);
							}
						}
						else
						{
							// The block terminator, or any other unmatched name, ends this list
							// and returns to the caller's list.
							return;
						}
						break;
				}
			}
		}

		#region Nested Classes

		private enum TokenType
		{
			Boolean,
			Number,
			Operator,
			Block
		}

		#endregion Nested Classes

		/// <summary>
		/// Program node; Value holds the literal for Number, the operators index for Operator, and
		/// for Block either 0 or, in ParseFlatTokens, a token position.
		/// </summary>
		private class Token
		{
			internal Token()
			{
			}

			/// <summary>
			/// Only the Block type gets a Children list here; other types and the parameterless
			/// constructor leave it null.
			/// </summary>
			internal Token(TokenType type, double value)
			{
				this.type = type;

				// ReSharper disable once ConvertIfStatementToSwitchStatement
				if (type == TokenType.Block)
				{
					children = new List<Token>();
				}

				this.value = value;
			}

			internal TokenType Type
			{
				get
				{
					return type;
				}

				set
				{
					type = value;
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

			internal List<Token> Children
			{
				get
				{
					return children;
				}
			}

			/// <summary>
			/// Debug text; Boolean tokens show true for any nonzero Value and Block tokens show
			/// their child count, which needs Children set.
			/// </summary>
			public override string ToString()
			{
				string strToken = "";

				switch (type)
				{
					case TokenType.Operator:
						strToken = PdfPostScriptFunction.operators[(int) value];
						break;

					case TokenType.Number:

						// ReSharper disable once UseStringInterpolation
						strToken = string.Format(ClientSettings.CloneDirectory(655766), value);
						break;

					case TokenType.Boolean:

						strToken = string.Format(ClientSettings.CloneDirectory(138183), value != 0);
						break;

					case TokenType.Block:

						strToken = string.Format(ClientSettings.CloneDirectory(655783), children.Count);
						break;

					default:

						// ReSharper disable once UseStringInterpolation
						strToken = string.Format(ClientSettings.CloneDirectory(655816), type, value);
						break;
				}

				return strToken;
			}

			// ReSharper disable once NotAccessedField.Local
			private TokenType type;
			private double value;
			private List<Token> children;
		}

		/// <summary>
		/// Doubles with a parallel kinds list tagging each entry 1 for number and 0 for boolean,
		/// booleans stored as 1 and 0; values, kinds and count must stay the same length, so every
		/// operation updates all three.
		/// </summary>
		private class OperandStack
		{
			internal OperandStack()
			{
				values = new List<double>();
				kinds = new List<byte>();

				count = 0;
			}

			internal void PushNumber(double value)
			{
				this.values.Add(value);
				kinds.Add(1);

				count++;
			}

			internal void PushBoolean(bool value)
			{
				this.values.Add(value ? 1 : 0);
				kinds.Add(0);

				count++;
			}

			/// <summary>
			/// An empty stack yields 0 instead of throwing, so a program that pops too much keeps
			/// running.
			/// </summary>
			internal double PopNumber()
			{
				if (count <= 0)
				{
					return 0;
				}

				double value = values[count - 1];
				values.RemoveAt(count - 1);
				kinds.RemoveAt(count - 1);
				count--;

				return value;
			}

			internal void Dup()
			{
				if (count <= 0)
				{
					return;
				}

				values.Add(values[count - 1]);
				kinds.Add(kinds[count - 1]);
				count++;
			}

			/// <summary>
			/// Swaps tags along with values so a boolean keeps its tag when moved; fewer than two
			/// entries does nothing.
			/// </summary>
			internal void Exch()
			{
				if (count <= 1)
				{
					return;
				}

				// exchange
				double temp = values[count - 1];

				double value = values[count - 2];
				values[count - 1] = value;
				values[count - 2] = temp;

				byte tempByte = kinds[count - 1];
				byte valueByte = kinds[count - 2];
				kinds[count - 1] = valueByte;
				kinds[count - 2] = tempByte;
			}

			/// <summary>
			/// Pops n, then pushes a copy of the entry n places below the new top; 0 duplicates the
			/// top and a b c with 1 gives a b c b. Out-of-range n only consumes the popped value.
			/// </summary>
			internal void Index()
			{
				int index = (int) PopNumber();

				if (index < 0 || index >= count)
				{
					return;
				}

				values.Add(values[count - index - 1]);
				kinds.Add(kinds[count - index - 1]);
				count++;
			}

			/// <summary>
			/// Pops n and appends copies of the top n entries in order: a b c with 2 becomes a b c
			/// b c. Zero, negative or too large n does nothing beyond the pop.
			/// </summary>
			internal void Copy()
			{
				int copyCount = (int) PopNumber();

				if (copyCount <= 0 || copyCount > count)
				{
					return;
				}

				int startIndex = values.Count - copyCount;

				for (int i = 0; i < copyCount; i++)
				{
					values.Add(values[startIndex + i]);

					kinds.Add(kinds[startIndex + i]);
					count++;
				}
			}

			/// <summary>
			/// Any value above 0 reads as true, so a number 2 gives true and -1 false; empty gives
			/// false.
			/// </summary>
			internal bool PopBoolean()
			{
				if (count <= 0)
				{
					return false;
				}

				double value = values[count - 1];
				values.RemoveAt(count - 1);
				kinds.RemoveAt(count - 1);
				count--;

				return value > 0;
			}

			internal bool IsBooleanOnTop
			{
				get
				{
					if (count <= 0)
					{
						return false;
					}

					return kinds[count - 1] == 0;
				}
			}

			/// <summary>
			/// Rotates the top n entries j places toward the top; a negative j becomes n - (|j| mod
			/// n). Each pass moves the top entry to the bottom of the window: a b c with n 3 and j
			/// 1 gives c a b, and j -1 becomes 2 passes giving b c a.
			/// </summary>
			internal void Roll(int n, int j)
			{
				if (n <= 0)
				{
					return;
				}

				// A window larger than the stack is cut to its depth.
				if (n > this.values.Count)
				{
					n = this.values.Count;
				}

				if (j >= 0)
				{
					j = j % n;
				}
				else
				{
					j = -j % n;
					if (j != 0)
					{
						j = n - j;
					}
				}

				for (int i = 0; i < j; i++)
				{
					double temp = this.values[count - 1];
					byte tempByte = this.kinds[count - 1];

					for (int k = count - 1; k > count - n; k--)
					{
						this.values[k] = this.values[k - 1];
						this.kinds[k] = this.kinds[k - 1];
					}

					this.values[count - n] = temp;
					this.kinds[count - n] = tempByte;
				}
			}

			private List<double> values;
			private List<byte> kinds;

			private int count;
		}
	}
}
