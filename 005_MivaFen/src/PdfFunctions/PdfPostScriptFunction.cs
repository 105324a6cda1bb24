/*
 * Evaluates a PDF type 4 (PostScript calculator) function against a stream that holds the program
 * text. ParseProgram tokenizes the decoded stream once into a tree of Token objects, with nested
 * procedures kept as children. Calculate clamps each input to its Domain pair and pushes it onto a
 * fresh OperandStack, runs the token tree through Execute, then pops the outputs and clamps them
 * to their Range pairs. Operators are stored as indices into the shared Operators table, so
 * parsing, execution and ToString all depend on that one array.
 */
namespace MivaFen.PdfFunctions
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Xamarin.iOS;

    /// <summary>
    /// Represents PDF type 4 function.
    /// </summary>
    public class PdfPostScriptFunction : PdfFunction
    {
        /// <summary>
        /// Parsed token list, built lazily by ParseProgram and kept for later calls; null until the
        /// first parse.
        /// </summary>
        private List<Token> program;

        /// <summary>
        /// Wraps an existing function dictionary and parses its program at once, so a malformed
        /// stream is tokenized here rather than on the first Calculate.
        /// </summary>
        internal PdfPostScriptFunction(PdfCosDictionary nodeInitialized) : base(nodeInitialized)
        {
            ParseProgram();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPostScriptFunction" /> class.
        /// </summary>
        public PdfPostScriptFunction()
            : base(new PdfCosStream())
        {
            // Marks the new stream as a type 4 function; the token list stays null until
            // ParseProgram runs.
            BuildPage[PdfNames.FunctionType] = new PdfCosNumber(4);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPostScriptFunction" /> class.
        /// </summary>
        public PdfPostScriptFunction(byte[] postScript)
            : this()
        {
            // Goes through the PostScript setter, so a null array throws ArgumentNullException
            // before the stream is touched.
            PostScript = postScript;

            BuildPage[PdfNames.FunctionType] = new PdfCosNumber(4);
        }

        /// <summary>
        /// Lookup table of operator names: an Operator token's Value is an index into it, and
        /// Execute compares the name at that index against the same resolved strings. The last
        /// entry is the one ParseProcedure attaches when a procedure closes, and the entries the
        /// Execute comments mark as if and ifelse are the two before it.
        /// </summary>
        internal static string[] Operators =
            {
                SelectionResolver.NavigateProcess(132285), SelectionResolver.NavigateProcess(132292),
                SelectionResolver.NavigateProcess(132299), SelectionResolver.NavigateProcess(132306),
                SelectionResolver.NavigateProcess(132315), SelectionResolver.NavigateProcess(132332),
                SelectionResolver.NavigateProcess(132347), SelectionResolver.NavigateProcess(132356),
                SelectionResolver.NavigateProcess(132363), SelectionResolver.NavigateProcess(132370),
                SelectionResolver.NavigateProcess(132377), SelectionResolver.NavigateProcess(132384),
                SelectionResolver.NavigateProcess(132391), SelectionResolver.NavigateProcess(132396),
                SelectionResolver.NavigateProcess(132405), SelectionResolver.NavigateProcess(14892), SelectionResolver.NavigateProcess(132412),
                SelectionResolver.NavigateProcess(132423), SelectionResolver.NavigateProcess(132428),
                SelectionResolver.NavigateProcess(132433), SelectionResolver.NavigateProcess(79674), SelectionResolver.NavigateProcess(132442),
                SelectionResolver.NavigateProcess(132447), SelectionResolver.NavigateProcess(132452),
                SelectionResolver.NavigateProcess(132459), SelectionResolver.NavigateProcess(132464),
                SelectionResolver.NavigateProcess(132471), SelectionResolver.NavigateProcess(132478),
                SelectionResolver.NavigateProcess(132483), SelectionResolver.NavigateProcess(132490),
                SelectionResolver.NavigateProcess(132497), SelectionResolver.NavigateProcess(132502),
                SelectionResolver.NavigateProcess(132509), SelectionResolver.NavigateProcess(85768), SelectionResolver.NavigateProcess(132518),
                SelectionResolver.NavigateProcess(132525), SelectionResolver.NavigateProcess(132534),
                SelectionResolver.NavigateProcess(69670), SelectionResolver.NavigateProcess(132541), SelectionResolver.NavigateProcess(132558),
                SelectionResolver.NavigateProcess(132267), SelectionResolver.NavigateProcess(132272),
                SelectionResolver.NavigateProcess(132254)
            };

        #region Interface Methods

        /// <summary>
        /// Gets or sets the PostScript calculator program.
        /// </summary>
        public byte[] PostScript
        {
            // Returns the stream's raw bytes, whereas ParseProgram reads DecodedStream, so the two
            // can differ when the stream has filters.
            get { return ((PdfCosStream) BuildPage).Stream; }

            // Replaces the stream bytes only; an already parsed token list is kept, so a new
            // program is not read if ParseProgram has already run.
            set
            {
                if (value == null)
                {
                    // Rejects null so the stream never holds a missing program.
                    throw new ArgumentNullException(SelectionResolver.NavigateProcess(132196),
                        SelectionResolver.NavigateProcess(132209));
                }

                ((PdfCosStream) BuildPage).Stream = value;
            }
        }

        /// <summary>
        /// Parses at most once: the null check makes later calls, including the one in every
        /// Calculate, do nothing.
        /// </summary>
        internal void ParseProgram()
        {
            if (program == null)
            {
                program = new List<Token>();

                // Scratch buffer the tokenizer fills with the bytes of each token; its length is
                // passed to the parser and to the number and name conversions.
                byte[] mask = new byte[64];

                // Reads the decoded stream data, so the program is tokenized after any stream
                // filters are applied.
                BookmarkInvoker intStreamParser = new BookmarkInvoker(((PdfCosStream)BuildPage).DecodedStream);

                // Fills the top-level list; a failed parse leaves whatever tokens were read before
                // the failure.
                ParseProcedure(program, intStreamParser, mask);

                // simplify
                if (program.Count == 1)
                {
                    // Unwraps a program whose whole text is one procedure, so the top level holds
                    // the operators directly; the closing marker token stays at the end of the
                    // children and stops Execute there.
                    if (program[0].Type == TokenType.Procedure)
                    {
                        program = program[0].Children;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the function result.
        /// </summary>
        /// <param name="input">The input arguments.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // A new stack per call means no state is shared between evaluations.
            OperandStack pMachine = new OperandStack();

            int j;
            // Input and output counts come from the base class values SplitBookmark and
            // EditAspect; input must have at least numInput entries or indexing throws.
            int numInput = SplitBookmark;
            int numOutput = EditAspect;

            double[] output = new double[numOutput];

            double val;
            double[] domain = Domain;
            double[] range = Range;

            // put numeric inputs on to stack
            for (j = 0; j < numInput; j++)
            {
                // Clamps input j into [domain[2j], domain[2j+1]]; for example a domain pair [0, 1]
                // turns 1.5 into 1 and -0.2 into 0.
                val = input[j] > domain[2 * j + 1] ? domain[2 * j + 1] : (input[j] < domain[2 * j] ? domain[2 * j] : input[j]);
                pMachine.PushNumber(val);
            }

            // run program
            ParseProgram();
            // Parsing must finish before execution, because Execute walks the cached program list.
            Execute(program, pMachine);

            // get numeric outputs from stack
            for (j = numOutput - 1; j >= 0; j--)
            {
                // Pops from the top, so the last output is taken first: with the stack ending as
                // [a, b] and two outputs, output[1] is b and output[0] is a. An empty stack yields
                // 0 rather than throwing.
                val = pMachine.PopNumber();
                // Clamps output j into its Range pair the same way the inputs were clamped to
                // Domain.
                output[j] = val > range[2 * j + 1] ? range[2 * j + 1] : (val < range[2 * j] ? range[2 * j] : val);
            }

            return output;
        }

        /// <summary>
        /// Reads tokens into the given list until the tokenizer fails, reports an end, hits an
        /// unknown name, or meets the end of a procedure. It recurses for each nested procedure. It
        /// returns true only when a procedure end was read; the nested call shares the same parser
        /// and buffer, so reading continues where the child stopped.
        /// </summary>
        private bool ParseProcedure(List<Token> tokens, BookmarkInvoker parser, byte[] buffer)
        {
            bool returnValue = true;

            int intValue = 0;
            PluginStack lexType = PluginStack.parentCancel;

            Token nextToken = null;

            while (returnValue)
            {
                // UpdateOptions writes the token bytes into buffer, returns their length and
                // reports the token kind through lexType; a negative length ends parsing.
                intValue = parser.UpdateOptions(buffer, out lexType);

                if (intValue < 0)
                {
                    returnValue = false;
                    break;
                }

                switch (lexType)
                {
                    // This token kind ends parsing without error handling; the loop exits with
                    // false.
                    case PluginStack.logID:
                        {
                            returnValue = false;
                            break;
                        }
                    // Both of these token kinds are converted from the buffer bytes into a double
                    // and stored as Number tokens.
                    case PluginStack.nodeInitialized:
                    case PluginStack.nextData:
                        {
                            double numberValue = ConditionTable.SplitBookmark(buffer, 0, intValue);
                            nextToken = new Token(TokenType.Number, numberValue);

                            tokens.Add(nextToken);

                            break;
                        }
                    case PluginStack.nodeID:
                        {
                            // A procedure token starts with Value 0 and an empty Children list
                            // created by its constructor.
                            nextToken = new Token(TokenType.Procedure, 0);

                            tokens.Add(nextToken);

                            // Recursion fills the child list up to its closing token; the result
                            // is ignored, so a child that stops early leaves the outer loop still
                            // reading.
                            ParseProcedure(nextToken.Children, parser, buffer);

                            break;
                        }
                    // Closes the current procedure: a marker Operator token is appended and the
                    // method returns at once, handing control back to the caller's loop.
                    case PluginStack.reason:
                        {
                            nextToken = new Token();
                            nextToken.Type = TokenType.Operator;
                            // The marker is the last Operators entry; Execute matches it to no
                            // branch, so it stops execution of that list.
                            nextToken.Value = Array.IndexOf(Operators, SelectionResolver.NavigateProcess(132254));

                            tokens.Add(nextToken);

                            return true;
                        }
                    case PluginStack.childNames:
                        {
                            // Converts the name bytes to a string and looks it up in Operators;
                            // the index becomes the token's Value.
                            string value = ImageInfo.ReduceOutline.FreeAddin(buffer, 0, intValue);
                            int i = Array.IndexOf(Operators, value);
                            // An unknown operator name ends parsing with false; tokens read so far
                            // stay in the list.
                            if (i < 0)
                            {
                                returnValue = false;
                            }
                            else
                            {
                                nextToken = new Token(TokenType.Operator, i);

                                tokens.Add(nextToken);
                            }

                            break;
                        }
                    // Any other token kind stops parsing.
                    default:
                        {
                            returnValue = false;
                            break;
                        }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Walks the token list in order, pushing numbers and applying operators to the stack.
        /// Procedure tokens are skipped; they run only when a following if or ifelse operator picks
        /// them by position. It returns early at any operator name that matches no branch,
        /// including the procedure close marker.
        /// </summary>
        private void Execute(List<Token> tokens, OperandStack stack)
        {
            int intNumI1 = 0;
            int intNumI2 = 0;

            double numReal = 0;
            double numReal2 = 0;

            bool b1 = true;
            bool b2 = true;

            for (int j = 0; j < tokens.Count; j++)
            {
                switch (tokens[j].Type)
                {
                    case TokenType.Number:
                        {
                            stack.PushNumber(tokens[j].Value);
                            break;
                        }
                    case TokenType.Operator:
                        {
                            // Value holds the Operators index recorded by ParseProcedure, cast
                            // back to int.
                            string command = Operators[(int)tokens[j].Value];

                            if (command == SelectionResolver.NavigateProcess(132285))
                            {
                                stack.PushNumber(Math.Abs(stack.PopNumber()));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132292))
                            {
                                // Pops two numbers and pushes their sum; operand order does not
                                // matter here.
                                numReal = stack.PopNumber();
                                numReal2 = stack.PopNumber();
                                stack.PushNumber(numReal + numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132299))
                            {
                                // Only the top entry's tag picks the boolean or integer form, so a
                                // boolean above a number pops the number as a boolean.
                                if (stack.IsBooleanOnTop)
                                {
                                    b1 = stack.PopBoolean();
                                    b2 = stack.PopBoolean();

                                    stack.PushBoolean(b1 && b2);
                                }
                                else
                                {
                                    // Integer forms truncate the doubles toward zero before the
                                    // bitwise operation.
                                    intNumI1 = (int)stack.PopNumber();
                                    intNumI2 = (int)stack.PopNumber();

                                    stack.PushNumber(intNumI1 & intNumI2);
                                }
                            }
                            else if (command == SelectionResolver.NavigateProcess(132306))
                            {
                                // The top is popped first and used as the second atan2 argument,
                                // so the one below is the first argument.
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();

                                // Converts atan2 from radians to degrees; with 1 below 0 on the
                                // stack atan2(1, 0) gives 90.
                                numReal = (Math.Atan2(numReal, numReal2) * 180) / Math.PI;

                                // Maps negative angles into 0 to 360, so -90 becomes 270.
                                if (numReal < 0)
                                {
                                    numReal += 360;
                                }

                                stack.PushNumber(numReal);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132315))
                            {
                                // The top value is the shift count and the one below it is the
                                // value shifted.
                                intNumI2 = (int)(stack.PopNumber());
                                intNumI1 = (int)(stack.PopNumber());


                                // A positive count shifts left; C# masks an int shift count to
                                // five bits, so 1 shifted by 33 yields 2.
                                if (intNumI2 > 0)
                                {
                                    stack.PushNumber(intNumI1 << intNumI2);
                                }
                                else if (intNumI2 < 0)
                                {
                                    // A negative count shifts right as unsigned, filling with
                                    // zeros: 8 with -2 gives 2, and -1 with -1 gives 2147483647.
                                    stack.PushNumber(((uint)intNumI1) >> -intNumI2);
                                }
                                else
                                {
                                    stack.PushNumber(intNumI1);
                                }
                            }
                            else if (command == SelectionResolver.NavigateProcess(132332))
                            {
                                numReal = stack.PopNumber();
                                stack.PushNumber(Math.Ceiling(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132347))
                            {
                                // Pops a count and duplicates that many top entries; see
                                // OperandStack.Copy for the bounds.
                                stack.Copy();
                            }
                            else if (command == SelectionResolver.NavigateProcess(132356))
                            {
                                numReal = stack.PopNumber();
                                // Takes its argument in degrees, so 60 pushes 0.5 up to rounding.
                                stack.PushNumber(Math.Cos((numReal * Math.PI) / 180));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132363))
                            {
                                // Pops and pushes back as a number, so a boolean on top becomes a
                                // numeric 1 or 0.
                                stack.PushNumber(stack.PopNumber());
                            }
                            else if (command == SelectionResolver.NavigateProcess(132370))
                            {
                                stack.PushNumber(stack.PopNumber());
                            }
                            else if (command == SelectionResolver.NavigateProcess(132377))
                            {
                                // Divides the lower value by the top one in floating point; a zero
                                // divisor gives infinity or NaN, never an exception.
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                stack.PushNumber(numReal / numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132384))
                            {
                                // Copies the top entry together with its type tag.
                                stack.Duplicate();
                            }
                            else if (command == SelectionResolver.NavigateProcess(132391))
                            {
                                // Exact double equality; the result is pushed as a boolean tagged
                                // entry.
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                stack.PushBoolean(numReal == numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132396))
                            {
                                // Swaps the top two entries and their tags; it does nothing with
                                // fewer than two.
                                stack.Exchange();
                            }
                            else if (command == SelectionResolver.NavigateProcess(132405))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                // Raises the lower value to the power of the top one: 2 below 3
                                // yields 8.
                                stack.PushNumber(Math.Pow(numReal, numReal2));
                            }
                            else if (command == SelectionResolver.NavigateProcess(14892))
                            {
                                // Pushes a boolean false without consuming anything.
                                stack.PushBoolean(false);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132412))
                            {
                                numReal = stack.PopNumber();
                                stack.PushNumber(Math.Floor(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132423))
                            {
                                // Comparisons test the lower value against the top one: 5 below 3
                                // pushes true here.
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                stack.PushBoolean(numReal >= numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132428))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                stack.PushBoolean(numReal > numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132433))
                            {
                                intNumI2 = (int)(stack.PopNumber());
                                intNumI1 = (int)(stack.PopNumber());

                                // Integer division truncates toward zero, so 7 and 2 give 3 and -7
                                // and 2 give -3; a zero divisor throws DivideByZeroException.
                                stack.PushNumber(intNumI1 / intNumI2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(79674))
                            {
                                // Pops n and copies the entry n places below the top; 0 duplicates
                                // the top.
                                stack.Index();
                            }
                            else if (command == SelectionResolver.NavigateProcess(132442))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                stack.PushBoolean(numReal <= numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132447))
                            {
                                numReal = stack.PopNumber();
                                // Natural logarithm; zero yields negative infinity and negative
                                // values NaN.
                                stack.PushNumber(Math.Log(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132452))
                            {
                                numReal = stack.PopNumber();
                                stack.PushNumber(Math.Log10(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132459))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();
                                stack.PushBoolean(numReal < numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132464))
                            {
                                intNumI2 = (int)(stack.PopNumber());
                                intNumI1 = (int)(stack.PopNumber());

                                // The remainder takes the sign of the dividend: -7 and 3 give -1.
                                stack.PushNumber(intNumI1 % intNumI2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132471))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();

                                stack.PushNumber(numReal * numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132478))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();

                                // Pushes true when the two numbers differ, by exact double
                                // comparison.
                                stack.PushBoolean(!(numReal == numReal2));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132483))
                            {
                                numReal = stack.PopNumber();
                                stack.PushNumber(-(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132490))
                            {
                                // Logical not on a boolean top entry, bitwise complement
                                // otherwise: 0 becomes -1.
                                if (stack.IsBooleanOnTop)
                                {
                                    b1 = stack.PopBoolean();

                                    stack.PushBoolean(!b1);
                                }
                                else
                                {
                                    intNumI1 = (int)stack.PopNumber();

                                    stack.PushNumber(~intNumI1);
                                }
                            }
                            else if (command == SelectionResolver.NavigateProcess(132497))
                            {
                                // Same top-tag rule as the other bitwise forms: logical or for
                                // booleans, bitwise or on truncated integers otherwise.
                                if (stack.IsBooleanOnTop)
                                {
                                    b1 = stack.PopBoolean();
                                    b2 = stack.PopBoolean();

                                    stack.PushBoolean(b1 || b2);
                                }
                                else
                                {
                                    intNumI1 = (int)stack.PopNumber();
                                    intNumI2 = (int)stack.PopNumber();

                                    stack.PushNumber(intNumI1 | intNumI2);
                                }
                            }
                            else if (command == SelectionResolver.NavigateProcess(132502))
                            {
                                // Discards the top entry whatever its type; an empty stack stays
                                // empty.
                                stack.PopNumber();
                            }
                            else if (command == SelectionResolver.NavigateProcess(132509))
                            {
                                // The top value is the shift amount and the one below it is the
                                // number of entries to rotate.
                                intNumI2 = (int)(stack.PopNumber());
                                intNumI1 = (int)(stack.PopNumber());

                                stack.Roll(intNumI1, intNumI2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(85768))
                            {
                                numReal = stack.PopNumber();
                                // Math.Round with no mode rounds halves to even, so 2.5 gives 2
                                // and 3.5 gives 4.
                                stack.PushNumber(Math.Round(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132518))
                            {
                                numReal = stack.PopNumber();
                                // Takes degrees, so 90 pushes 1.
                                stack.PushNumber(Math.Sin((numReal * Math.PI) / 180));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132525))
                            {
                                numReal = stack.PopNumber();
                                stack.PushNumber(Math.Sqrt(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132534))
                            {
                                numReal2 = stack.PopNumber();
                                numReal = stack.PopNumber();

                                stack.PushNumber(numReal - numReal2);
                            }
                            else if (command == SelectionResolver.NavigateProcess(69670))
                            {
                                stack.PushBoolean(true);
                            }
                            else if (command == SelectionResolver.NavigateProcess(132541))
                            {
                                // The int cast truncates toward zero, so -1.7 becomes -1.
                                numReal = stack.PopNumber();
                                stack.PushNumber((int)(numReal));
                            }
                            else if (command == SelectionResolver.NavigateProcess(132558))
                            {
                                // Exclusive or, boolean or bitwise by the same top-tag rule.
                                if (stack.IsBooleanOnTop)
                                {
                                    b1 = stack.PopBoolean();
                                    b2 = stack.PopBoolean();

                                    stack.PushBoolean(b1 ^ b2);
                                }
                                else
                                {
                                    intNumI1 = (int)stack.PopNumber();
                                    intNumI2 = (int)stack.PopNumber();

                                    stack.PushNumber(intNumI1 ^ intNumI2);
                                }
                            }
                            else if (command == SelectionResolver.NavigateProcess(132267)) // if
                            {
                                // The condition is popped first; the procedure is not on the stack
                                // but is the token just before this operator.
                                b1 = stack.PopBoolean();

                                if (b1)
                                {
                                    // Runs the preceding procedure's children on the same stack;
                                    // if that token is not a procedure its Children is null.
                                    Execute(tokens[j - 1].Children, stack);
                                }
                            }
                            else if (command == SelectionResolver.NavigateProcess(132272)) // ifelse
                            {
                                // For this operator the true branch is two tokens back and the
                                // false branch is the token just before.
                                b1 = stack.PopBoolean();

                                if (b1)
                                {
                                    Execute(tokens[j - 2].Children, stack);
                                }
                                else
                                {
                                    Execute(tokens[j - 1].Children, stack);
                                }
                            }
                            else
                            {
                                // Any unmatched name, including the procedure close marker, ends
                                // execution of this list; the caller's loop carries on.
                                return;
                            }

                            break;
                        }
                }
            }
        }

        # region Helper classes

        /// <summary>
        /// A node of the parsed program: numbers keep their value, operators keep an Operators
        /// index in Value, and procedures carry a child list.
        /// </summary>
        private class Token
        {
            private TokenType type;
            private double value;
            /// <summary>
            /// Created only by the two-argument constructor for Procedure tokens; every other token
            /// leaves it null.
            /// </summary>
            private List<Token> children;

            internal Token()
            {
            }

            /// <summary>
            /// The type is set before the child list is created, because only the Procedure type
            /// gets one.
            /// </summary>
            internal Token(TokenType type, double value)
            {
                this.type = type;

                if (type == TokenType.Procedure)
                {
                    this.children = new List<Token>();
                }

                this.value = value;
            }

            internal TokenType Type
            {
                get { return type; }

                set { type = value; }
            }

            internal double Value
            {
                get { return value; }

                set { this.value = value; }
            }

            internal List<Token> Children
            {
                get { return children; }
            }

            /// <summary>
            /// Builds a display string from resolved format strings; Boolean tokens are shown from
            /// Value being nonzero and procedures by their child count.
            /// </summary>
            public override string ToString()
            {
                string returnValue = "";

                switch (type)
                {
                    case TokenType.Operator:
                        {
                            returnValue = Operators[(int)value];
                            break;
                        }
                    case TokenType.Number:
                        {
                            returnValue = string.Format(SelectionResolver.NavigateProcess(656116), value);
                            break;
                        }
                    case TokenType.Boolean:
                        {
                            returnValue = string.Format(SelectionResolver.NavigateProcess(138087), value != 0);
                            break;
                        }
                    case TokenType.Procedure:
                        {
                            returnValue = string.Format(SelectionResolver.NavigateProcess(656133), this.children.Count);
                            break;
                        }
                    default:
                        {
                            returnValue = string.Format(SelectionResolver.NavigateProcess(656166), type, value);
                            break;
                        }
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Token kinds; the parser produces Number, Operator and Procedure.
        /// </summary>
        private enum TokenType
        {
            /// <summary>
            /// Bool.
            /// </summary>
            Boolean = 0,

            /// <summary>
            /// Number.
            /// </summary>
            Number,

            /// <summary>
            /// Operation.
            /// </summary>
            Operator,

            /// <summary>
            /// Procedure.
            /// </summary>
            Procedure
        }

        /// <summary>
        /// A stack held as two parallel lists, one of values and one of type tags, where 1 marks a
        /// number and 0 a boolean; booleans are stored as 1 or 0. Empty-stack reads return defaults
        /// instead of throwing.
        /// </summary>
        private class OperandStack
        {
            private List<double> values;

            private List<byte> types;

            /// <summary>
            /// Mirrors the length of both lists; every push and pop updates all three together.
            /// </summary>
            private int count;

            internal OperandStack()
            {
                values = new List<double>();
                types = new List<byte>();

                this.count = 0;
            }

            internal void PushNumber(double value)
            {
                this.values.Add(value);
                types.Add(1);

                count++;
            }

            internal void PushBoolean(bool value)
            {
                this.values.Add(value ? 1 : 0);
                types.Add(0);

                count++;
            }

            /// <summary>
            /// Returns the top value whatever its tag; on an empty stack it returns 0 and changes
            /// nothing.
            /// </summary>
            internal double PopNumber()
            {
                if (count <= 0)
                {
                    return 0;
                }

                double returnValue = values[count - 1];

                values.RemoveAt(count - 1);
                types.RemoveAt(count - 1);

                count--;

                return returnValue;
            }

            internal void Duplicate()
            {
                if (count <= 0)
                {
                    return;
                }

                values.Add(values[count - 1]);
                types.Add(types[count - 1]);

                count++;
            }

            /// <summary>
            /// Both the value and its tag swap, so the stack keeps each value's type.
            /// </summary>
            internal void Exchange()
            {
                if (count <= 1)
                {
                    return;
                }

                double numberValue = values[count - 1];
                values[count - 1] = values[count - 2];
                values[count - 2] = numberValue;

                byte type = types[count - 1];
                types[count - 1] = types[count - 2];
                types[count - 2] = type;
            }

            internal void Index()
            {
                // The count is popped before the bounds check, so n is measured against the stack
                // that remains.
                int n = (int)PopNumber();

                // An out-of-range n still consumes the count but copies nothing.
                if (n < 0 || n >= count)
                {
                    return;
                }

                // Picks the entry n places below the top: with [a, b, c], n 1 pushes b.
                values.Add(values[count - n - 1]);
                types.Add(types[count - n - 1]);
                count++;
            }

            internal void Copy()
            {
                int n = (int)PopNumber();

                // A count of zero, a negative count or one past the stack size copies nothing.
                if (n <= 0 || n > count)
                {
                    return;
                }

                // Copies in original order: [a, b, c] with n 2 becomes [a, b, c, b, c].
                int start = this.values.Count - n;
                for (int i = 0; i < n; i++)
                {
                    values.Add(values[start + i]);
                    types.Add(types[start + i]);
                    count++;
                }
            }

            /// <summary>
            /// Treats any value above 0 as true, so a number 2 pops as true and -1 as false; empty
            /// gives false.
            /// </summary>
            internal bool PopBoolean()
            {
                if (count <= 0)
                {
                    return false;
                }

                double numberValue = values[count - 1];

                values.RemoveAt(count - 1);
                types.RemoveAt(count - 1);

                count--;

                return numberValue > 0;
            }

            /// <summary>
            /// False on an empty stack, so the bitwise operators then take their integer form.
            /// </summary>
            internal bool IsBooleanOnTop
            {
                get
                {
                    if (count <= 0)
                    {
                        return false;
                    }

                    return types[count - 1] == 0;
                }
            }

            /// <summary>
            /// Rotates the top n entries by j places toward the top, moving tags with values. With
            /// [a, b, c], n 3 and j 1, each pass moves the top down to position count - n, giving
            /// [c, a, b].
            /// </summary>
            internal void Roll(int n, int j)
            {
                if (n <= 0)
                {
                    return;
                }

                // A count larger than the stack is cut to the whole stack.
                if (n > values.Count)
                {
                    n = this.values.Count;
                }

                // Positive j is reduced modulo n, so rotating 3 entries by 4 is the same as by 1.
                if (j >= 0)
                {
                    j %= n;
                }
                else
                {
                    // A negative j becomes the matching positive rotation: n 3 and j -1 gives 2,
                    // turning [a, b, c] into [b, c, a].
                    j = -j % n;
                    if (j != 0)
                    {
                        j = n - j;
                    }
                }

                // Each pass rotates by one place, so the cost is j times n moves.
                for (int i = 0; i < j; i++)
                {
                    double numberValue = values[count - 1];
                    byte type = types[count - 1];

                    for (int k = count - 1; k > count - n; k--)
                    {
                        values[k] = values[k - 1];
                        types[k] = types[k - 1];
                    }

                    // The former top entry lands at the bottom of the rolled window.
                    values[count - n] = numberValue;
                    types[count - n] = type;
                }
            }
        }
        #endregion
        #endregion
    }
}
