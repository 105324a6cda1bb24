/*
 * Evaluates PDF Type 4 (PostScript calculator) functions. The function's stream bytes are parsed
 * once into a tree of PostScriptOperation items, and each Calculate call runs that tree on a fresh
 * OperandStack. Calculate clamps inputs to Domain, pushes them in order, executes, then pops
 * outputs from the top and clamps each to Range. Parsed operators are stored as indexes into
 * currentCategory, and ExecuteOperations maps them back to names to dispatch, so the array order
 * and those stored indexes must stay in step. Procedures are not pushed on the stack; a
 * conditional operator reaches back to the one or two procedure entries just before it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;

namespace MivaFen.PdfFunctions
{
	/// <summary>
	/// The function's COS object is held in PrintServer and must be a PdfCosStream, because the
	/// PostScript getter, the setter and ProcessLine all cast it. The parsed program is cached in
	/// operations and built lazily by ProcessLine.
	/// </summary>
	public class PdfPostScriptFunction : PdfFunction
	{
		/// <summary>
		/// Operations.
		/// </summary>
		private List<PostScriptOperation> operations;

		/// <summary>
		/// Creates an instance of this class for parsing of an existing PDF element.
		/// </summary>
		internal PdfPostScriptFunction(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			// Parsing happens here so an existing function is ready to evaluate; a dictionary that
			// is not a PdfCosStream fails at the cast inside ProcessLine.
			ProcessLine();
		}

		/// <summary>
		/// Creates and instance of this class.
		/// </summary>
		public PdfPostScriptFunction()
			: base(new PdfCosStream())
		{
			// A new function starts as an empty stream marked with FunctionType 4, the PDF
			// function type for PostScript calculator functions.
			this.PrintServer[PdfNames.FunctionType] = new PdfCosNumber(4.0);
		}

		/// <summary>
		/// Creates and instance of this class.
		/// </summary>
		/// <param name="postScript">PostScript function.</param>
		public PdfPostScriptFunction(byte[] postScript)
			: this()
		{
			// The bytes are stored without parsing, and the operation list is built on the first
			// Calculate call.
			PostScript = postScript;
			this.PrintServer[PdfNames.FunctionType] = new PdfCosNumber(4.0);
		}

		/// <summary>
		/// All available operators. Parsed operations store the index of their operator in this array.
		/// </summary>
		internal static string[] currentCategory = new string[]
		{
			FileCollection.DetachQueue(132285),   //abs
			FileCollection.DetachQueue(132292),   //add
			FileCollection.DetachQueue(132299),   //and
			FileCollection.DetachQueue(132306),   //atan
			FileCollection.DetachQueue(132315),   //bitshift
			FileCollection.DetachQueue(132332),   //ceiling
			FileCollection.DetachQueue(132347),   //copy
			FileCollection.DetachQueue(132356),   //cos
			FileCollection.DetachQueue(132363),   //cvi
			FileCollection.DetachQueue(132370),   //cvr
			FileCollection.DetachQueue(132377),   //div
			FileCollection.DetachQueue(132384),   //dup
			FileCollection.DetachQueue(132391),   //eq
			FileCollection.DetachQueue(132396),   //exch
			FileCollection.DetachQueue(132405),   //exp
			FileCollection.DetachQueue(14892),    //false
			FileCollection.DetachQueue(132412),   //floor
			FileCollection.DetachQueue(132423),   //ge
			FileCollection.DetachQueue(132428),   //gt
			FileCollection.DetachQueue(132433),   //idiv
			FileCollection.DetachQueue(79674),    //index
			FileCollection.DetachQueue(132442),   //le
			FileCollection.DetachQueue(132447),   //ln
			FileCollection.DetachQueue(132452),   //log
			FileCollection.DetachQueue(132459),   //lt
			FileCollection.DetachQueue(132464),   //mod
			FileCollection.DetachQueue(132471),   //mul
			FileCollection.DetachQueue(132478),   //ne
			FileCollection.DetachQueue(132483),   //neg
			FileCollection.DetachQueue(132490),   //not
			FileCollection.DetachQueue(132497),   //or
			FileCollection.DetachQueue(132502),   //pop
			FileCollection.DetachQueue(132509),   //roll
			FileCollection.DetachQueue(85768),    //round
			FileCollection.DetachQueue(132518),   //sin
			FileCollection.DetachQueue(132525),   //sqrt
			FileCollection.DetachQueue(132534),   //sub
			FileCollection.DetachQueue(69670),    //true
			FileCollection.DetachQueue(132541),   //truncate
			FileCollection.DetachQueue(132558),   //xor
			FileCollection.DetachQueue(132267),   //if
			FileCollection.DetachQueue(132272),   //ifelse
			FileCollection.DetachQueue(132254),   //end of procedure
		};

		/// <summary>
		/// Gets or sets PostScript function.
		/// </summary>
		public byte[] PostScript
		{
			get
			{
				// Returns the stream bytes as stored; parsing reads DecodedStream instead.
				return ((PdfCosStream)this.PrintServer).Stream;
			}

			// ProcessLine parses only while operations is null, so a program parsed before this
			// assignment stays in use after it.
			set
			{
                if (value == null)
                {
                    throw new ArgumentNullException(FileCollection.DetachQueue(132196), FileCollection.DetachQueue(132209));
                }

				((PdfCosStream)this.PrintServer).Stream = value;
			}
		}

		/// <summary>
		/// Parses operations.
		/// </summary>
		internal void ProcessLine()
		{
			// The null check makes parsing happen once. The cached list is reused afterward, even
			// when parsing stopped early and kept only part of the program.
			if (this.operations == null)
			{
				this.operations = new List<PostScriptOperation>();

				// Token scratch buffer shared by every recursion level of ParseOperations; each
				// token is read from position 0 up to the length that DisconnectCommand returns.
				byte[] buffer = new byte[64];
				MemoryEditor ms = new MemoryEditor(((PdfCosStream)this.PrintServer).DecodedStream);
				// The nested-list parser is used here, and its returned flag is ignored, so a
				// program that fails to parse keeps the operations read before the failure.
				bool b = ParseOperations(this.operations, ms, buffer);

				// A program written as one braced procedure parses to a single Procedure entry.
				// Unwrapping it lets ExecuteOperations run the body directly: { 2 mul } becomes
				// the list 2, mul, end marker.
				if (this.operations.Count == 1)
				{
					if (this.operations[0].Type == OperationType.Procedure)
					{
						this.operations = this.operations[0].Operations;
					}
				}
			}
		}

		/// <summary>
		/// Calculates PostScript function.
		/// </summary>
		/// <param name="input">Input value.</param>
		/// <returns>Result.</returns>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override double[] Calculate(double[] input)
		{
			// A new stack per call keeps evaluations independent, so nothing from earlier calls
			// carries over.
			OperandStack cs = new OperandStack();

			// ConnectActivity gives the number of inputs and PrintDockingPane the number of
			// outputs. input must hold at least ConnectActivity values, and Domain and Range must
			// hold two bounds per value.
			int inputs = this.ConnectActivity;
			int outputs = this.PrintDockingPane;
			double[] outputA = new double[outputs];

			double[] domain = this.Domain;
			double[] range = this.Range;
			double d;

			for (int i = 0; i < inputs; i++)
			{
				// Clamps each input to its Domain pair [2i, 2i+1]. With bounds 0 and 1, an input
				// of 1.5 becomes 1 and -0.2 becomes 0.
				d = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];
				cs.PushNumber(d);
			}

			// Parses on first use, so functions built from raw bytes are parsed here.
			ProcessLine();
			ExecuteOperations(this.operations, cs);

			// Outputs are popped from the top, so the last output is the value left on top. With a
			// then b on the stack and two outputs, outputA[1] is b and outputA[0] is a. A missing
			// value pops as 0 and is then clamped.
			for (int i = outputs - 1; i >= 0; i--)
			{
				d = cs.PopNumber();
				outputA[i] = d > range[2 * i + 1] ? range[2 * i + 1] : d < range[2 * i] ? range[2 * i] : d;
			}

			return outputA;
		}

		/// <summary>
		/// Parses operations into the given list, procedures as nested lists.
		/// </summary>
		private bool ParseOperations(List<PostScriptOperation> list, MemoryEditor reader, byte[] buffer)
		{
			// Reads tokens until input runs out, an invalid token appears, or a closing symbol
			// ends the current procedure. Only the closing symbol returns true, so at top level
			// running out of tokens returns false even for a well-formed program.
			bool isValid = true;
			int index = 0;
			DirectorySite sym = DirectorySite.namesCount;
			PostScriptOperation pso = null;

			while (isValid)
			{
				// DisconnectCommand fills buffer with the next token and reports its kind through
				// sym. It returns the token length, or a negative value when no token is left.
				index = reader.DisconnectCommand(buffer, out sym);

				if (index < 0)
				{
					isValid = false;
					break;
				}

				switch (sym)
				{
					// This kind, and any kind not listed, stops parsing and marks the result
					// invalid.
					case DirectorySite.pathPosition:
						isValid = false;
						break;
					case DirectorySite.addressInstance:
					case DirectorySite.queryHeader:
						// Both numeric kinds are parsed from the token bytes into a double and
						// stored as a Number operation.
						double num = ResourceTable.ConnectActivity(buffer, 0, index);
						pso = new PostScriptOperation(OperationType.Number, num);
						list.Add(pso);
						break;
					case DirectorySite.windowLength:
						// An opening symbol adds a Procedure entry and parses the body recursively
						// into that entry's own list. The outer loop then continues after the
						// body, and the nested result is ignored.
						pso = new PostScriptOperation(OperationType.Procedure, 0);
						list.Add(pso);
						bool b = ParseOperations(pso.Operations, reader, buffer);
						break;
					case DirectorySite.lockInitialized:
						// A closing symbol appends the end-of-procedure operator, which stops
						// ExecuteOperations, and then returns to the enclosing level.
						pso = new PostScriptOperation();
						pso.Type = OperationType.Operator;
						pso.Value = Array.IndexOf(PdfPostScriptFunction.currentCategory, FileCollection.DetachQueue(132254));
						list.Add(pso);
						return true;
					case DirectorySite.uriToken:
						// Operator names are looked up in currentCategory and stored by index; an
						// unknown name stops parsing.
						string opName = MenuResolver.CheckDatabase.EnableMemory(buffer, 0, index);
						int preindex = Array.IndexOf(PdfPostScriptFunction.currentCategory, opName);

						if (preindex < 0)
						{
							isValid = false;
						}
						else
						{
							pso = new PostScriptOperation(OperationType.Operator, preindex);
							list.Add(pso);
						}

						break;
					default:
						isValid = false;
						break;
				}
			}
			return isValid;
		}

		/// <summary>
		/// Parses operations into a flat list.
		/// </summary>
		private bool ParseOperations(MemoryEditor reader, byte[] buffer)
		{
			// Builds one flat list in this.operations and writes each conditional's procedure
			// bodies inline after a four-slot header. After a two-branch conditional the slots
			// hold: the operator, the second body start, the first body start, and the position
			// after the bodies. The single-branch form leaves the second slot unset.
			bool isValid = true;
			int index = 0;
			DirectorySite sym = DirectorySite.namesCount;
			PostScriptOperation pso = null;

			int index1 = -1;
			int index2 = -1;
			int index3 = -1;

			while (isValid)
			{
				index = reader.DisconnectCommand(buffer, out sym);

				if (index < 0)
				{
					isValid = false;
					break;
				}

				switch (sym)
				{
					case DirectorySite.pathPosition:
						isValid = false;
						break;
					case DirectorySite.addressInstance:
					case DirectorySite.queryHeader:
						double num = ResourceTable.ConnectActivity(buffer, 0, index);
						pso = new PostScriptOperation(OperationType.Number, num);
						this.operations.Add(pso);
						break;
					case DirectorySite.windowLength:
						// index1 is where the four placeholder slots begin, and index2 is where
						// the first body is written.
						index1 = this.operations.Count;

						this.operations.Add(new PostScriptOperation());
						this.operations.Add(new PostScriptOperation());
						this.operations.Add(new PostScriptOperation());
						this.operations.Add(new PostScriptOperation());

						index2 = this.operations.Count;

						// The recursive call writes the body into the same list. It returns true
						// once it has appended the end marker for the closing symbol.
						isValid = ParseOperations(reader, buffer);

						if (isValid)
						{
							index = reader.DisconnectCommand(buffer, out sym);

							if (index < 0)
							{
								isValid = false;
							}
							else
							{
								// A second opening symbol right after the first body means a
								// two-branch conditional, and index3 records where that body
								// starts.
								if (sym == DirectorySite.windowLength)
								{
									index3 = this.operations.Count;

									isValid = ParseOperations(reader, buffer);

									if (!isValid)
									{
										break;
									}

									index = reader.DisconnectCommand(buffer, out sym);

									if (index < 0)
									{
										isValid = false;
										break;
									}
								}

								if (sym == DirectorySite.uriToken)
								{
									string opName = MenuResolver.CheckDatabase.EnableMemory(buffer, 0, index);

									// The single-branch conditional needs exactly one body, so a
									// recorded second body makes the program invalid.
									if (opName == FileCollection.DetachQueue(132267))
									{
										if (index3 >= 0)
										{
											isValid = false;
										}
										else
										{
											this.operations[index1].Type = OperationType.Operator;
											this.operations[index1].Value = Array.IndexOf(PdfPostScriptFunction.currentCategory, FileCollection.DetachQueue(132267));

											this.operations[index1 + 2].Type = OperationType.Procedure;
											// Slot index1 + 2 points to the body start, and slot
											// index1 + 3 to the first position after it.
											this.operations[index1 + 2].Value = index2;

											this.operations[index1 + 3].Type = OperationType.Procedure;
											this.operations[index1 + 3].Value = this.operations.Count;
										}
									}
									else if (opName == FileCollection.DetachQueue(132272))
									{
										// The two-branch conditional needs both bodies. Example:
										// if the slots start at 10 and each body is one operation
										// plus its end marker, the first body fills 14 and 15 and
										// the second fills 16 and 17. Slots 11, 12 and 13 then
										// receive 16, 14 and 18.
										if (index3 < 0)
										{
											isValid = false;
										}
										else
										{
											this.operations[index1].Type = OperationType.Operator;
											this.operations[index1].Value = Array.IndexOf(PdfPostScriptFunction.currentCategory, FileCollection.DetachQueue(132272));

											this.operations[index1 + 1].Type = OperationType.Procedure;
											this.operations[index1 + 1].Value = index3;

											this.operations[index1 + 2].Type = OperationType.Procedure;
											this.operations[index1 + 2].Value = index2;

											this.operations[index1 + 3].Type = OperationType.Procedure;
											this.operations[index1 + 3].Value = this.operations.Count;
										}
									}
									else
									{
										// Anything after the bodies other than a conditional
										// operator name invalidates the program.
										isValid = false;
									}
								}
								else
								{
									isValid = false;
								}
							}
						}

						break;
					case DirectorySite.lockInitialized:
						pso = new PostScriptOperation();
						pso.Type = OperationType.Operator;
						pso.Value = Array.IndexOf(PdfPostScriptFunction.currentCategory, FileCollection.DetachQueue(132254));
						this.operations.Add(pso);
						return true;
					case DirectorySite.uriToken:
						string opName1 = MenuResolver.CheckDatabase.EnableMemory(buffer, 0, index);
						int preindex = Array.IndexOf(PdfPostScriptFunction.currentCategory, opName1);

						if (preindex < 0)
						{
							isValid = false;
						}
						else
						{
							pso = new PostScriptOperation(OperationType.Operator, preindex);
							this.operations.Add(pso);
						}

						break;
					default:
						isValid = false;
						break;
				}
			}
			return isValid;
		}

		/// <summary>
		/// Executes all operations on the given stack.
		/// </summary>
		/// <param name="list">Operations.</param>
		/// <param name="stack">Stack.</param>
		private void ExecuteOperations(List<PostScriptOperation> list, OperandStack stack)
		{
			int int1 = 0;
			int int2 = 0;
			double num1 = 0;
			double num2 = 0;
			bool bool1 = true;
			bool bool2 = true;

			// Runs the list front to back. Procedure entries push nothing and are skipped here;
			// they run only through a conditional that follows them.
			for (int i = 0; i < list.Count; i++)
			{
				OperationType nt = list[i].Type;

				if (nt == OperationType.Number)
				{
					// Number entries push their value, and the continue skips operator dispatch.
					stack.PushNumber(list[i].Value);
                    continue;
				}
				else if (nt == OperationType.Operator)
				{
					// Value holds the operator's index in currentCategory, so the name is
					// recovered and compared against the table's strings.
					string opName = currentCategory[(int)list[i].Value];

					if (opName == FileCollection.DetachQueue(132285))   //abs
					{
						stack.PushNumber(Math.Abs(stack.PopNumber()));
					}
					else if (opName == FileCollection.DetachQueue(132292))   //add
					{
						num1 = stack.PopNumber();
						num2 = stack.PopNumber();
						stack.PushNumber(num1 + num2);
					}
					else if (opName == FileCollection.DetachQueue(132299))   //and
					{
						// and, or and xor choose logical or bitwise mode from the top item's type
						// alone, and the second operand is popped as the same kind. The int cast
						// truncates, so 6.7 and 3 give 6 & 3 = 2.
						if (stack.IsBooleanOnTop)
						{
							bool1 = stack.PopBoolean();
							bool2 = stack.PopBoolean();
							stack.PushBoolean(bool1 & bool2);
						}
						else
						{
							int1 = (int)stack.PopNumber();
							int2 = (int)stack.PopNumber();
							stack.PushNumber(int1 & int2);
						}
					}
					else if (opName == FileCollection.DetachQueue(132306))   //atan
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						// Pops the denominator, then the numerator, and returns degrees in [0,
						// 360). Numerator -1 and denominator 0 give -90, which becomes 270.
						num1 = Math.Atan2(num1, num2) * 180 / Math.PI;

						if (num1 < 0)
						{
							num1 += 360;
						}

						stack.PushNumber(num1);
					}
					else if (opName == FileCollection.DetachQueue(132315))   //bitshift
					{
						int2 = (int)stack.PopNumber();
						int1 = (int)stack.PopNumber();

						// Positive counts shift left. Negative counts shift right without sign
						// extension through the uint cast, so -8 shifted by -1 gives 2147483644.
						// C# uses only the low five bits of an int shift count, so a count of 33
						// shifts by 1.
						if (int2 > 0)
						{
							stack.PushNumber(int1 << int2);
						}
						else if (int2 < 0)
						{
							stack.PushNumber((uint)int1 >> -int2);
						}
						else
						{
							stack.PushNumber(int1);
						}
					}
					else if (opName == FileCollection.DetachQueue(132332))   //ceiling
					{
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Ceiling(num1));
					}
					else if (opName == FileCollection.DetachQueue(132347))   //copy
					{
						stack.Copy();
					}
					else if (opName == FileCollection.DetachQueue(132356))   //cos
					{
						num1 = stack.PopNumber();
						// sin and cos take their argument in degrees and convert it to radians
						// before calling Math.
						stack.PushNumber(Math.Cos(num1 * Math.PI / 180));
					}
					else if (opName == FileCollection.DetachQueue(132363))   //cvi
					{
						// cvi and cvr push the popped value back unchanged, so a fractional value
						// stays fractional. A boolean comes back tagged as a number, 1 or 0.
						stack.PushNumber(stack.PopNumber());
					}
					else if (opName == FileCollection.DetachQueue(132370))   //cvr
					{
						stack.PushNumber(stack.PopNumber());
					}
					else if (opName == FileCollection.DetachQueue(132377))   //div
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						// Real division: a zero divisor yields infinity or NaN by double
						// arithmetic rather than an error.
						stack.PushNumber(num1 / num2);
					}
					else if (opName == FileCollection.DetachQueue(132384))   //dup
					{
						stack.Duplicate();
					}
					else if (opName == FileCollection.DetachQueue(132391))   //eq
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						// Comparisons pop numbers, so booleans compare as 1 and 0; the result is
						// pushed as a boolean.
						stack.PushBoolean(num1 == num2);
					}
					else if (opName == FileCollection.DetachQueue(132396))   //exch
					{
						stack.Exchange();
					}
					else if (opName == FileCollection.DetachQueue(132405))   //exp
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Pow(num1, num2));
					}
					else if (opName == FileCollection.DetachQueue(14892))    //false
					{
						stack.PushBoolean(false);
					}
					else if (opName == FileCollection.DetachQueue(132412))   //floor
					{
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Floor(num1));
					}
					else if (opName == FileCollection.DetachQueue(132423))   //ge
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushBoolean(num1 >= num2);
					}
					else if (opName == FileCollection.DetachQueue(132428))   //gt
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushBoolean(num1 > num2);
					}
					else if (opName == FileCollection.DetachQueue(132433))   //idiv
					{
						int2 = (int)stack.PopNumber();
						int1 = (int)stack.PopNumber();
						// idiv and mod truncate both operands to int and follow C# integer rules.
						// -7 and 2 give -3 for idiv and -1 for mod, and a zero divisor throws
						// DivideByZeroException.
						stack.PushNumber(int1 / int2);
					}
					else if (opName == FileCollection.DetachQueue(79674))    //index
					{
						// Index pops its own depth operand; see OperandStack.Index.
						stack.Index();
					}
					else if (opName == FileCollection.DetachQueue(132442))   //le
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushBoolean(num1 <= num2);
					}
					else if (opName == FileCollection.DetachQueue(132447))   //ln
					{
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Log(num1));
					}
					else if (opName == FileCollection.DetachQueue(132452))   //log
					{
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Log10(num1));
					}
					else if (opName == FileCollection.DetachQueue(132459))   //lt
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushBoolean(num1 < num2);
					}
					else if (opName == FileCollection.DetachQueue(132464))   //mod
					{
						int2 = (int)stack.PopNumber();
						int1 = (int)stack.PopNumber();
						stack.PushNumber(int1 % int2);
					}
					else if (opName == FileCollection.DetachQueue(132471))   //mul
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushNumber(num1 * num2);
					}
					else if (opName == FileCollection.DetachQueue(132478))   //ne
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushBoolean(num1 != num2);
					}
					else if (opName == FileCollection.DetachQueue(132483))   //neg
					{
						num1 = stack.PopNumber();
						stack.PushNumber(-num1);
					}
					else if (opName == FileCollection.DetachQueue(132490))   //not
					{
						if (stack.IsBooleanOnTop)
						{
							bool1 = stack.PopBoolean();
							stack.PushBoolean(!bool1);
						}
						else
						{
							int1 = (int)stack.PopNumber();
							stack.PushNumber(~int1);
						}
					}
					else if (opName == FileCollection.DetachQueue(132497))   //or
					{
						if (stack.IsBooleanOnTop)
						{
							bool1 = stack.PopBoolean();
							bool2 = stack.PopBoolean();
							stack.PushBoolean(bool1 | bool2);
						}
						else
						{
							int1 = (int)stack.PopNumber();
							int2 = (int)stack.PopNumber();
							stack.PushNumber(int1 | int2);
						}
					}
					else if (opName == FileCollection.DetachQueue(132502))   //pop
					{
						// Removes the top item whatever its type, and the value is discarded.
						double scrap = stack.PopNumber();
					}
					else if (opName == FileCollection.DetachQueue(132509))   //roll
					{
						// The shift amount is on top with the element count beneath it, matching
						// the argument order of Roll.
						int2 = (int)stack.PopNumber();
						int1 = (int)stack.PopNumber();
						stack.Roll(int1, int2);
					}
					else if (opName == FileCollection.DetachQueue(85768))    //round
					{
						num1 = stack.PopNumber();
						// Math.Round with no mode rounds halves to even, so 2.5 gives 2 and 3.5
						// gives 4.
						stack.PushNumber(Math.Round(num1));
					}
					else if (opName == FileCollection.DetachQueue(132518))   //sin
					{
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Sin(num1 * Math.PI / 180));
					}
					else if (opName == FileCollection.DetachQueue(132525))   //sqrt
					{
						num1 = stack.PopNumber();
						stack.PushNumber(Math.Sqrt(num1));
					}
					else if (opName == FileCollection.DetachQueue(132534))   //sub
					{
						num2 = stack.PopNumber();
						num1 = stack.PopNumber();
						stack.PushNumber(num1 - num2);
					}
					else if (opName == FileCollection.DetachQueue(69670))    //true
					{
						stack.PushBoolean(true);
					}
					else if (opName == FileCollection.DetachQueue(132541))   //truncate
					{
						num1 = stack.PopNumber();
						// The int cast drops the fraction toward zero, so -2.7 gives -2.
						stack.PushNumber((int)num1);
					}
					else if (opName == FileCollection.DetachQueue(132558))   //xor
					{
						if (stack.IsBooleanOnTop)
						{
							bool1 = stack.PopBoolean();
							bool2 = stack.PopBoolean();
							stack.PushBoolean(bool1 ^ bool2);
						}
						else
						{
							int1 = (int)stack.PopNumber();
							int2 = (int)stack.PopNumber();
							stack.PushNumber(int1 ^ int2);
						}
					}
					else if (opName == FileCollection.DetachQueue(132267))   //if
					{
						// The single-branch conditional expects its procedure immediately before
						// it in the list. The boolean was pushed before the procedure entry was
						// reached.
						bool1 = stack.PopBoolean();

						if (bool1)
						{
							this.ExecuteOperations(list[i - 1].Operations, stack);
						}
					}
					else if (opName == FileCollection.DetachQueue(132272))   //ifelse
					{
						// For two branches the true body is list[i - 2] and the false body is
						// list[i - 1]; either one runs on the same stack.
						bool1 = stack.PopBoolean();

						if (bool1)
						{
							this.ExecuteOperations(list[i - 2].Operations, stack);
						}
						else
						{
							this.ExecuteOperations(list[i - 1].Operations, stack);
						}
					}
					else
					{
						// Any operator not matched above, including the end-of-procedure marker
						// appended by the parser, stops this list and returns to the caller.
						return;
					}

					continue;
				}
			}
		}

		/// <summary>
		/// Serves for parsed operations.
		/// </summary>
		private class PostScriptOperation
		{
			/// <summary>
			/// Operation.
			/// </summary>
			private OperationType nt;

			/// <summary>
			/// Number.
			/// </summary>
			private double num;

			/// <summary>
			/// List of operations.
			/// </summary>
			private List<PostScriptOperation> list;

			/// <summary>
			/// Leaves Type at its default and the nested list null; callers fill in Type and Value
			/// afterward.
			/// </summary>
			internal PostScriptOperation()
			{ }

			/// <summary>
			/// Only Procedure entries get a nested list. For other types, Value carries either the
			/// number or the operator's index.
			/// </summary>
			internal PostScriptOperation(OperationType nt, double num)
			{
				this.nt = nt;

				if (nt == OperationType.Procedure)
				{
					this.list = new List<PostScriptOperation>();
				}

				this.num = num;
			}

			internal OperationType Type
			{
				get
				{
					return this.nt;
				}

				set
				{
					this.nt = value;
				}
			}

			internal double Value
			{
				get
				{
					return this.num;
				}

				set
				{
					this.num = value;
				}
			}

			internal List<PostScriptOperation> Operations
			{
				get
				{
					return this.list;
				}
			}

			/// <summary>
			/// Formats the entry for display by type: operators by their table name and procedures
			/// by the count of nested operations.
			/// </summary>
			public override string ToString()
			{
				string line = "";

				switch (this.nt)
				{
					case OperationType.Operator:
						line = currentCategory[(int)this.num];
						break;
					case OperationType.Number:
						line = string.Format(FileCollection.DetachQueue(656116), this.num);
						break;
					case OperationType.Boolean:
						line = string.Format(FileCollection.DetachQueue(138087), this.num != 0);
						break;
					case OperationType.Procedure:
						line = string.Format(FileCollection.DetachQueue(656133), this.list.Count);
						break;
					default:
						line = string.Format(FileCollection.DetachQueue(656166), this.nt, this.num);
						break;
				}

				return line;
			}
		}

		/// <summary>
		/// Operand stack.
		/// </summary>
		private class OperandStack
		{
			/// <summary>
			/// List of values.
			/// </summary>
			private List<double> values;

			/// <summary>
			/// List of types.
			/// </summary>
			private List<byte> types;

			/// <summary>
			/// Index.
			/// </summary>
			private int count;

			/// <summary>
			/// Items are kept in two parallel lists: the values and their type tags, 1 for number
			/// and 0 for boolean. count equals the length of both lists. Booleans are stored as 1
			/// or 0, so one value list serves both types.
			/// </summary>
			internal OperandStack()
			{
				this.values = new List<double>();
				this.types = new List<byte>();
				this.count = 0;
			}

			internal void PushNumber(double value)
			{
				this.values.Add(value);
				this.types.Add(1);
				this.count++;
			}

			internal void PushBoolean(bool value)
			{
				this.values.Add(value ? 1 : 0);
				this.types.Add(0);
				this.count++;
			}

			/// <summary>
			/// An empty stack pops 0 rather than throwing, so a program that underflows keeps
			/// running with zeros.
			/// </summary>
			internal double PopNumber()
			{
                if (this.count <= 0)
                {
                    return 0;
                }

				double d = this.values[this.count - 1];
				this.values.RemoveAt(this.count - 1);
				this.types.RemoveAt(this.count - 1);
				this.count--;
				return d;
			}

			/// <summary>
			/// Copies the top value together with its type tag, and does nothing on an empty stack.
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
			/// Swaps the two top items together with their tags, and does nothing with fewer than
			/// two.
			/// </summary>
			internal void Exchange()
			{
				if (this.count <= 1)
				{
					return;
				}

				double t = this.values[this.count - 1];
				double t1 = this.values[this.count - 2];

				this.values[this.count - 1] = t1;
				this.values[this.count - 2] = t;

				byte b = this.types[this.count - 1];
				byte b1 = this.types[this.count - 2];

				this.types[this.count - 1] = b1;
				this.types[this.count - 2] = b;
			}

			/// <summary>
			/// Pops n and pushes a copy of the item n places below the top, so 0 duplicates the
			/// top. On a, b, c, an n of 1 pushes b. An out-of-range n is consumed and nothing is
			/// pushed.
			/// </summary>
			internal void Index()
			{
				int n = (int)PopNumber();

				if (n < 0 || n >= this.count)
				{
					return;
				}

				this.values.Add(this.values[this.count - n - 1]);
				this.types.Add(this.types[this.count - n - 1]);
				this.count++;
			}

			/// <summary>
			/// Pops n and appends copies of the top n items in order, so a, b, c with 2 gives a, b,
			/// c, b, c. An n of zero or below, or above the remaining size, is consumed and nothing
			/// else changes.
			/// </summary>
			internal void Copy()
			{
				int n = (int)PopNumber();

				if (n <= 0 || n > this.values.Count)
				{
					return;
				}

				int index = this.values.Count - n;

				for (int i = 0; i < n; i++)
				{
					double value = this.values[index + i];
					byte type = this.types[index + i];

					this.values.Add(this.values[index + i]);
					this.types.Add(this.types[index + i]);
					this.count++;
				}
			}

			/// <summary>
			/// Any value above zero reads as true, so -1 reads as false; an empty stack gives
			/// false.
			/// </summary>
			internal bool PopBoolean()
			{
				if (this.count <= 0)
				{
					return false;
				}

				double b = this.values[this.count - 1];
				this.values.RemoveAt(this.count - 1);
				this.types.RemoveAt(this.count - 1);
				this.count--;
				return b > 0;
			}

			/// <summary>
			/// An empty stack reports false, which sends and, or, xor and not into integer mode.
			/// </summary>
			internal bool IsBooleanOnTop
			{
				get
				{
					if (this.count <= 0)
					{
						return false;
					}

					return this.types[this.count - 1] == 0;
				}
			}

			/// <summary>
			/// Rotates the top elementCount items by shift positions toward the top. A count beyond
			/// the stack size is clamped to the stack size, and a zero or negative count does
			/// nothing.
			/// </summary>
			internal void Roll(int elementCount, int shift)
			{
				if (elementCount == 0)
				{
					return;
				}

				if (elementCount > this.values.Count)
				{
					elementCount = this.values.Count;
				}

				if (elementCount <= 0)
				{
					return;
				}

				// Normalizes the shift to the range 0 to elementCount - 1, so a negative shift
				// becomes an equivalent positive one: a count of 3 with a shift of -1 becomes 2.
				shift = shift % elementCount;

				if (shift < 0)
				{
					shift += elementCount;
				}

				// Each pass moves the top item to the bottom of the window and slides the others
				// up one place. a, b, c rolled once becomes c, a, b, and rolled twice becomes b,
				// c, a.
				for (int j = 0; j < shift; j++)
				{
					double vd = this.values[this.count - 1];
					byte vb = this.types[this.count - 1];

					for (int i = this.count - 1; i > this.count - elementCount; i--)
					{
						this.values[i] = this.values[i - 1];
						this.types[i] = this.types[i - 1];
					}

					this.values[this.count - elementCount] = vd;
					this.types[this.count - elementCount] = vb;
				}
			}
		}

		/// <summary>
		/// Operation.
		/// </summary>
		private enum OperationType
		{
			/// <summary>
			/// Boolean.
			/// </summary>
			Boolean,

			/// <summary>
			/// Number.
			/// </summary>
			Number,

			/// <summary>
			/// Operation.
			/// </summary>
			Operator,

			/// <summary>
			/// procedure
			/// </summary>
			Procedure
		}
	}
}
