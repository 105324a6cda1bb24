/*
 * Evaluates a PDF type 4 (PostScript calculator) function. The program stream is parsed into a
 * tree of Instruction objects, which is cached in instructions. For each Calculate call, that tree
 * runs on a typed OperandStack. Compile parses lazily through the recursive ParseBlock, so each
 * braced procedure becomes a Block instruction that holds its own list, ending with a return
 * operator. Calculate clamps the inputs to Domain, pushes them, runs Execute, then pops the
 * outputs in reverse and clamps each one to Range. Setting PostScript clears the cache, so the
 * next Calculate recompiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Uwp;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Specifies PDF type 4 function dictionary.
    /// </summary>
    public class PdfPostScriptFunction : PdfFunction
    {
        /// <summary>
        /// Parsed program tree, or null when it has not been compiled yet. Compile fills it, the
        /// PostScript setter resets it, and Execute walks it.
        /// </summary>
        private List<Instruction> instructions;

        /// <summary>
        /// Wraps an existing function dictionary and parses its program at once, so the first
        /// Calculate finds the tree already built.
        /// </summary>
        internal PdfPostScriptFunction(PdfCosDictionary functionDictionary)
            : base(functionDictionary)
        {
            Compile();
        }
        /// <summary>
        /// Initializes new instance of PDF type 4 function dictionary.
        /// </summary>
        public PdfPostScriptFunction()
            : base(new PdfCosStream())
        {
            // The new stream is tagged as function type 4. Its program stays empty until
            // PostScript is assigned.
            RegisterView[PdfNames.FunctionType] = new PdfCosNumber(4);
        }
        /// <summary>
        /// Initializes new instance of PDF type 4 function dictionary with specified PostScript calculator program.
        /// </summary>
        public PdfPostScriptFunction(byte[] postScript)
            : this()
        {
            // Assigning through the property means a null program throws ArgumentNullException and
            // the compiled cache is cleared.
            PostScript = postScript;
            RegisterView[PdfNames.FunctionType] = new PdfCosNumber(4);
        }

        /// <summary>
        /// An Operator instruction stores its position in this array as its Value. Execute and
        /// ToString map that position back to the name, and ParseBlock looks names up by exact,
        /// case-sensitive match. A word not listed here stops parsing. "if", "ifelse" and "return"
        /// are included so they can be stored as ordinary operators.
        /// </summary>
        internal static string[] operatorNames = {"abs", "add", "and", "atan", "bitshift", "ceiling", "copy", 
        "cos", "cvi", "cvr", "div", "dup", "eq", "exch", "exp", "false", "floor", "ge", "gt", "idiv",
        "index", "le", "ln", "log", "lt", "mod", "mul", "ne", "neg", "not", "or", "pop", "roll", "round", "sin", "sqrt", "sub", "true", "truncate", "xor", "if", "ifelse", "return"};

        /// <summary>
        /// Gets or sets PostScript calculator program.
        /// </summary>
        public byte[] PostScript
        {
            get
            {
                // Returns the bytes as the stream holds them. Compile parses DecodedStream
                // instead.
                return (RegisterView as PdfCosStream).Stream;
            }
            set
            {
                // Rejects null before touching the stream, so the stored program and the cache
                // stay unchanged on failure.
                if (value == null)
                {
                    throw new ArgumentNullException("Stream", "Stream cannot be null.");
                }

                (RegisterView as PdfCosStream).Stream = value;
                // Dropping the compiled tree makes the next Compile reparse the new bytes. Without
                // this, Calculate would keep running the previous program.
                instructions = null;
            }
        }

        internal void Compile()
        {
            // Does nothing once compiled, so calling Compile on every Calculate costs only a null
            // check.
            if (instructions == null)
            {
                instructions = new List<Instruction>();
                // One token buffer is shared by every recursive ParseBlock call. Each
                // RemoveProject call overwrites it with the next token and returns that token's
                // length.
                byte[] tokenBuffer = new byte[64];

                FormContext reader = new FormContext((RegisterView as PdfCosStream).DecodedStream);
                // Parsing stops at the first token it cannot handle. Any instructions added before
                // that point stay in the list and will be executed.
                bool parsed = ParseBlock(instructions, reader, tokenBuffer);

                // A program written as one outer "{ ... }" parses into a single top-level Block.
                // Execute passes over Block instructions, so without this unwrapping nothing would
                // run. Example: "{ 2 mul }" parses to [Block[2, mul, return]] and becomes [2, mul,
                // return].
                if (instructions.Count == 1)
                {
                    if (instructions[0].Kind == InstructionKind.Block)
                    {
                        instructions = instructions[0].Block;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the color values for the specified input parameters.
        /// </summary>
        /// <param name="input">An array of double values containing input parameters.</param>
        /// <returns>An array of double values containing calculated color values.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            OperandStack stack = new OperandStack();
            double currentValue;
            int i;

            // These two counts fix how many values are read from input and how many are written to
            // output. input must hold at least inputCount values, or the indexing throws.
            int inputCount = ExtractResource;
            int colorCount = HideRegistry;

            double[] output = new double[colorCount];
            double[] domain = Domain;
            double[] range = Range;

            //Input values
            for (i = 0; i < inputCount; i++)
            {
                // Clamps each input to its Domain pair [min, max] at positions 2i and 2i+1. With
                // domain [0, 1], an input of 1.3 becomes 1 and -0.2 becomes 0.
                currentValue = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];
                // Inputs are pushed in order, so input[0] ends up deepest and the last input sits
                // on top when the program starts.
                stack.Push(currentValue);
            }

            //Execute calculator
            Compile();
            // Runs on the same stack that holds the inputs. The program leaves its results on top.
            Execute(instructions, stack);

            //Output values
            for (i = colorCount - 1; i >= 0; i--)
            {
                // Outputs are popped top first, so the top value fills the last output. A stack
                // ending in 0.2 0.5 0.9 with colorCount 3 gives [0.2, 0.5, 0.9]. Extra values
                // below are ignored. If too few remain, Pop yields 0, which is then clamped.
                currentValue = stack.Pop();
                // Same clamping as for the inputs, using the Range pairs. With range [0, 1], a
                // result of 1.7 is written as 1.
                output[i] = currentValue > range[2 * i + 1] ? range[2 * i + 1] : currentValue < range[2 * i] ? range[2 * i] : currentValue;
            }

            return output;
        }

        /// <summary>
        /// Reads tokens and appends instructions to target, recursing once per nested procedure so
        /// the tree mirrors the braces. Returns true only when a block-closing token ends this
        /// level. It returns false when tokens run out, on the end marker, on an unknown operator
        /// or on an unexpected token type.
        /// </summary>
        private bool ParseBlock(List<Instruction> target, FormContext reader, byte[] buffer)
        {
            bool continueParsing = true;
            int tokenLength = 0;
            PaneScope tokenType = PaneScope.childContainer;

            Instruction instruction = null;

            while (continueParsing)
            {
                // RemoveProject copies the next token into buffer and reports its type. A negative
                // length means no tokens are left.
                tokenLength = reader.RemoveProject(buffer, out tokenType);
                if (tokenLength < 0)
                {
                    continueParsing = false;
                    break;
                }

                switch (tokenType)
                {
                    case PaneScope.wrapperToken:
                        //End of function
                        continueParsing = false;
                        break;
                    // Both token types are read by WindowTree.RegisterView from the token bytes,
                    // so integer and real literals both become a double Number instruction.
                    case PaneScope.versionID:
                    case PaneScope.lastData:
                        //Real number
                        double number = WindowTree.RegisterView(buffer, 0, tokenLength);
                        instruction = new Instruction(InstructionKind.Number, number);
                        target.Add(instruction);
                        break;
                    case PaneScope.linePosition:
                        //Block
                        instruction = new Instruction(InstructionKind.Block, 0);
                        target.Add(instruction);
                        bool blockParsed = ParseBlock(instruction.Block, reader, buffer);
                        break;
                    case PaneScope.childPropStore:
                        //Return
                        instruction = new Instruction();
                        // Each level closed this way ends with an explicit return operator, so
                        // Execute leaves the block there. Returning true hands control back to the
                        // enclosing level.
                        instruction.Kind = InstructionKind.Operator;
                        instruction.Value = Array.IndexOf(operatorNames, "return");
                        target.Add(instruction);
                        return true;
                    case PaneScope.childUri:
                        // The token bytes are turned into a string by
                        // StreamTree.CloneProcess.RebuildAssembly and looked up in operatorNames.
                        // "if" and "ifelse" also arrive here and are stored as plain operators
                        // placed after their blocks.
                        string operatorName = StreamTree.CloneProcess.RebuildAssembly(buffer, 0, tokenLength);
                        int operatorIndex = Array.IndexOf(operatorNames, operatorName);

                        // An unknown word ends parsing. Instructions already added are kept.
                        if (operatorIndex < 0)
                        {
                            continueParsing = false;
                        }
                        else
                        {
                            instruction = new Instruction(InstructionKind.Operator, operatorIndex);
                            target.Add(instruction);
                        }
                        break;
                    // Any other token type also ends parsing at this level.
                    default: continueParsing = false; break;
                }
            }
            return continueParsing;
        }

        private bool ParseBlock(FormContext reader, byte[] buffer)
        {
            bool continueParsing = true;
            int tokenLength = 0;
            PaneScope tokenType = PaneScope.childContainer;

            Instruction instruction = null;

            int headerIndex = -1;
            int firstBlockIndex = -1;
            int secondBlockIndex = -1;

            while (continueParsing)
            {
                tokenLength = reader.RemoveProject(buffer, out tokenType);
                if (tokenLength < 0)
                {
                    continueParsing = false;
                    break;
                }

                switch (tokenType)
                {
                    case PaneScope.wrapperToken:
                        //End of function
                        continueParsing = false;
                        break;
                    case PaneScope.versionID:
                    case PaneScope.lastData:
                        //Real number
                        double number = WindowTree.RegisterView(buffer, 0, tokenLength);
                        instruction = new Instruction(InstructionKind.Number, number);
                        this.instructions.Add(instruction);
                        break;
                    case PaneScope.linePosition:
                        //Block
                        headerIndex = this.instructions.Count;

                        this.instructions.Add(new Instruction());
                        this.instructions.Add(new Instruction());
                        this.instructions.Add(new Instruction());
                        this.instructions.Add(new Instruction());

                        firstBlockIndex = this.instructions.Count;
                        continueParsing = ParseBlock(reader, buffer);
                        if (continueParsing)
                        {
                            tokenLength = reader.RemoveProject(buffer, out tokenType);
                            if (tokenLength < 0)
                            {
                                continueParsing = false;
                            }
                            else
                            {
                                if (tokenType == PaneScope.linePosition)
                                {
                                    secondBlockIndex = this.instructions.Count;
                                    continueParsing = ParseBlock(reader, buffer);
                                    if (continueParsing == false)
                                    {
                                        break;
                                    }
                                    tokenLength = reader.RemoveProject(buffer, out tokenType);
                                    if (tokenLength < 0)
                                    {
                                        continueParsing = false;
                                        break;
                                    }
                                }
                                if (tokenType == PaneScope.childUri)
                                {
                                    string conditionalName = StreamTree.CloneProcess.RebuildAssembly(buffer, 0, tokenLength);
                                    if (conditionalName == "if")
                                    {
                                        if (secondBlockIndex >= 0)
                                        {
                                            continueParsing = false;
                                        }
                                        else
                                        {
                                            this.instructions[headerIndex].Kind = InstructionKind.Operator;
                                            this.instructions[headerIndex].Value = Array.IndexOf(operatorNames, "if");

                                            this.instructions[headerIndex + 2].Kind = InstructionKind.Block;
                                            this.instructions[headerIndex + 2].Value = firstBlockIndex;
                                            this.instructions[headerIndex + 3].Kind = InstructionKind.Block;
                                            this.instructions[headerIndex + 3].Value = this.instructions.Count;
                                        }
                                    }
                                    else if (conditionalName == "ifelse")
                                    {
                                        if (secondBlockIndex < 0)
                                        {
                                            continueParsing = false;
                                        }
                                        else
                                        {
                                            this.instructions[headerIndex].Kind = InstructionKind.Operator;
                                            this.instructions[headerIndex].Value = Array.IndexOf(operatorNames, "ifelse");

                                            this.instructions[headerIndex + 1].Kind = InstructionKind.Block;
                                            this.instructions[headerIndex + 1].Value = secondBlockIndex;
                                            this.instructions[headerIndex + 2].Kind = InstructionKind.Block;
                                            this.instructions[headerIndex + 2].Value = firstBlockIndex;
                                            this.instructions[headerIndex + 3].Kind = InstructionKind.Block;
                                            this.instructions[headerIndex + 3].Value = this.instructions.Count;
                                        }
                                    }
                                    else
                                    {
                                        continueParsing = false;
                                    }
                                }
                                else
                                {
                                    continueParsing = false;
                                }
                            }
                        }
                        break;
                    case PaneScope.childPropStore:
                        //Return
                        instruction = new Instruction();
                        instruction.Kind = InstructionKind.Operator;
                        instruction.Value = Array.IndexOf(operatorNames, "return");
                        this.instructions.Add(instruction);
                        return true;
                    case PaneScope.childUri:
                        string operatorName = StreamTree.CloneProcess.RebuildAssembly(buffer, 0, tokenLength);
                        int operatorIndex = Array.IndexOf(operatorNames, operatorName);
                        if (operatorIndex < 0)
                        {
                            continueParsing = false;
                        }
                        else
                        {
                            instruction = new Instruction(InstructionKind.Operator, operatorIndex);
                            this.instructions.Add(instruction);
                        }
                        break;
                    default: continueParsing = false; break;
                }
            }
            return continueParsing;
        }

        /// <summary>
        /// Runs program in order on the shared stack. Numbers are pushed and operators are
        /// dispatched by name. Block instructions are passed over and are reached only when a later
        /// if or ifelse looks back at them. Branches run through a recursive call, so a return
        /// inside a branch ends only that call.
        /// </summary>
        private void Execute(List<Instruction> program, OperandStack stack)
        {
            int i = 0, j = 0;
            double x = 0, y = 0;
            bool flag1, flag2;

            for (int index = 0; index < program.Count; index++)
            {
                switch (program[index].Kind)
                {
                    case InstructionKind.Number:
                        stack.Push(program[index].Value);
                        break;
                    case InstructionKind.Operator:
                        // Value holds the index into operatorNames as a double and is cast back to
                        // int for the lookup.
                        string operatorName = operatorNames[(int)program[index].Value];
                        switch (operatorName)
                        {
                            case "abs":
                                x = stack.Pop();
                                stack.Push(Math.Abs(x));
                                break;
                            case "add":
                                // Addition is order-free, so the pop order does not matter here.
                                x = stack.Pop();
                                y = stack.Pop();
                                stack.Push(x + y);
                                break;
                            case "and":
                                // Only the top element's tag picks the mode. If it is boolean,
                                // both operands are read with PopBoolean, where any positive value
                                // counts as true. Otherwise both are truncated to int and combined
                                // bitwise, so 12 10 and gives 8.
                                if (stack.IsBooleanOnTop == true)
                                {
                                    flag1 = stack.PopBoolean();
                                    flag2 = stack.PopBoolean();
                                    stack.PushBoolean(flag1 && flag2);
                                }
                                else
                                {
                                    i = (int)stack.Pop();
                                    j = (int)stack.Pop();
                                    stack.Push(i & j);
                                }
                                break;
                            case "atan":
                                // The denominator is popped first and the numerator second. The
                                // result is in degrees, shifted into [0, 360). For numerator -1
                                // and denominator 0, Atan2 gives -90, which becomes 270.
                                y = stack.Pop();
                                x = stack.Pop();
                                x = (Math.Atan2(x, y) * 180 / Math.PI);
                                if (x < 0)
                                {
                                    x += 360;
                                }
                                stack.Push(x);
                                break;
                            case "bitshift":
                                // The shift count is on top. A positive count shifts left. A
                                // negative count shifts right as unsigned, so the sign bit is not
                                // copied: -8 -1 bitshift gives 2147483644.
                                j = (int)stack.Pop();
                                i = (int)stack.Pop();
                                if (j > 0)
                                {
                                    stack.Push((i << j));
                                }
                                else if (j < 0)
                                {
                                    stack.Push((uint)i >> -j);
                                }
                                else
                                {
                                    stack.Push(i);
                                }
                                break;
                            case "ceiling":
                                x = stack.Pop();
                                stack.Push(Math.Ceiling(x));
                                break;
                            case "copy":
                                // Copy pops its own count argument from the stack.
                                stack.Copy();
                                break;
                            case "cos":
                                x = stack.Pop();
                                // Sine and cosine take degrees here: 180 cos gives -1 and 90 sin
                                // gives 1.
                                stack.Push(Math.Cos(x * Math.PI / 180));
                                break;
                            case "cvi":
                                // Pushes back the same double, so the value itself is unchanged.
                                // Push tags it as a number, which turns a boolean into 1 or 0.
                                stack.Push(stack.Pop());
                                break;
                            case "cvr":
                                stack.Push(stack.Pop());
                                break;
                            case "div":
                                // The divisor is on top. Floating division means 1 0 div yields
                                // infinity rather than throwing.
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.Push(x / y);
                                break;
                            case "dup":
                                stack.Duplicate();
                                break;
                            case "eq":
                                y = stack.Pop();
                                x = stack.Pop();
                                // Comparisons push a 1 or 0 tagged as boolean. That tag is what
                                // the logical operators check, and the value is what if and ifelse
                                // test.
                                stack.PushBoolean(x == y);
                                break;
                            case "exch":
                                stack.Exchange();
                                break;
                            case "exp":
                                y = stack.Pop();
                                x = stack.Pop();
                                // Math.Pow with the exponent on top, so 2 3 exp gives 8.
                                stack.Push(Math.Pow(x, y));
                                break;
                            case "false":
                                stack.PushBoolean(false);
                                break;
                            case "floor":
                                x = stack.Pop();
                                stack.Push(Math.Floor(x));
                                break;
                            case "ge":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.PushBoolean(x >= y);
                                break;
                            case "gt":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.PushBoolean(x > y);
                                break;
                            case "idiv":
                                // Both operands are truncated to int and the quotient truncates
                                // toward zero: 7 2 idiv gives 3 and -7 2 idiv gives -3. A divisor
                                // of 0 throws DivideByZeroException.
                                j = (int)stack.Pop();
                                i = (int)stack.Pop();
                                stack.Push(i / j);
                                break;
                            case "index":
                                stack.Index();
                                break;
                            case "le":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.PushBoolean(x <= y);
                                break;
                            case "ln":
                                x = stack.Pop();
                                stack.Push(Math.Log(x));
                                break;
                            case "log":
                                x = stack.Pop();
                                stack.Push(Math.Log10(x));
                                break;
                            case "lt":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.PushBoolean(x < y);
                                break;
                            case "mod":
                                j = (int)stack.Pop();
                                i = (int)stack.Pop();
                                // The C# remainder keeps the sign of the dividend, so -7 3 mod
                                // gives -1. A divisor of 0 throws DivideByZeroException.
                                stack.Push(i % j);
                                break;
                            case "mul":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.Push(x * y);
                                break;
                            case "ne":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.PushBoolean(x != y);
                                break;
                            case "neg":
                                x = stack.Pop();
                                stack.Push(-x);
                                break;
                            case "not":
                                // A boolean is flipped. A number gets the bitwise complement of
                                // its int part, so 5 not gives -6.
                                if (stack.IsBooleanOnTop == true)
                                {
                                    flag1 = stack.PopBoolean();
                                    stack.PushBoolean(!flag1);
                                }
                                else
                                {
                                    i = (int)stack.Pop();
                                    stack.Push(~i);
                                }
                                break;
                            case "or":
                                if (stack.IsBooleanOnTop == true)
                                {
                                    flag1 = stack.PopBoolean();
                                    flag2 = stack.PopBoolean();
                                    stack.PushBoolean(flag1 || flag2);
                                }
                                else
                                {
                                    i = (int)stack.Pop();
                                    j = (int)stack.Pop();
                                    stack.Push(i | j);
                                }
                                break;
                            case "pop":
                                stack.Pop();
                                break;
                            case "roll":
                                // The shift amount is on top and the element count below it. "a b
                                // c 3 1 roll" leaves c a b.
                                j = (int)stack.Pop();
                                i = (int)stack.Pop();
                                stack.Roll(i, j);
                                break;
                            case "round":
                                x = stack.Pop();
                                // Math.Round with no mode rounds halves to the even neighbour, so
                                // 2.5 gives 2 and 3.5 gives 4.
                                stack.Push(Math.Round(x));
                                break;
                            case "sin":
                                x = stack.Pop();
                                stack.Push(Math.Sin(x * Math.PI / 180));
                                break;
                            case "sqrt":
                                x = stack.Pop();
                                // A negative argument yields NaN.
                                stack.Push(Math.Sqrt(x));
                                break;
                            case "sub":
                                y = stack.Pop();
                                x = stack.Pop();
                                stack.Push(x - y);
                                break;
                            case "true":
                                stack.PushBoolean(true);
                                break;
                            case "truncate":
                                x = stack.Pop();
                                // Casting to int drops the fraction toward zero, so -2.7 gives -2.
                                stack.Push((int)x);
                                break;
                            case "xor":
                                if (stack.IsBooleanOnTop == true)
                                {
                                    flag1 = stack.PopBoolean();
                                    flag2 = stack.PopBoolean();
                                    stack.PushBoolean(flag1 ^ flag2);
                                }
                                else
                                {
                                    i = (int)stack.Pop();
                                    j = (int)stack.Pop();
                                    stack.Push(i ^ j);
                                }
                                break;
                            case "if":
                                // The Block before this operator pushed nothing, so the condition
                                // is the value pushed before that Block. On an empty stack
                                // PopBoolean gives false and the block is skipped.
                                flag1 = stack.PopBoolean();
                                if (flag1)
                                {
                                    //execute
                                    Execute(program[index - 1].Block, stack);
                                }
                                break;
                            case "ifelse":
                                // Of the two preceding Blocks, the farther one (index - 2) is the
                                // true branch and the nearer one (index - 1) is the false branch.
                                flag1 = stack.PopBoolean();
                                if (flag1 == true)
                                {
                                    Execute(program[index - 2].Block, stack);
                                }
                                else
                                {
                                    Execute(program[index - 1].Block, stack);
                                }
                                break;
                            case "return":
                                // Ends this Execute call. Inside a branch, control returns to the
                                // caller's loop just after its if or ifelse.
                                return;
                            default:
                                return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Tag that tells Execute and ToString how to read an Instruction's Value. ParseBlock
        /// produces Number, Operator and Block.
        /// </summary>
        enum InstructionKind
        {
            Boolean,
            Number,
            Operator,
            Block
        }

        /// <summary>
        /// Node of the program tree. Value is the literal for a Number and the operatorNames index
        /// for an Operator. Block holds the nested list for a Block.
        /// </summary>
        class Instruction
        {
            InstructionKind kind;
            double value;
            List<Instruction> block;

            /// <summary>
            /// Leaves Block null. The caller sets Kind and Value afterwards, as ParseBlock does for
            /// the return operator.
            /// </summary>
            internal Instruction() { }

            internal Instruction(InstructionKind kind, double value)
            {
                this.kind = kind;
                // The nested list exists only for Block kind, so Block returns null for every
                // other kind.
                if (kind == InstructionKind.Block)
                {
                    this.block = new List<Instruction>();
                }
                this.value = value;
            }

            internal InstructionKind Kind
            {
                get { return this.kind; }
                set { this.kind = value; }
            }

            internal double Value
            {
                get { return this.value; }
                set { this.value = value; }
            }

            internal List<Instruction> Block
            {
                get { return this.block; }
            }

            /// <summary>
            /// Short text for inspecting a compiled tree: the operator name, "n push" for a number,
            /// the boolean, or the count of a block's instructions.
            /// </summary>
            public override string ToString()
            {
                string text = "";
                switch (kind)
                {
                    case InstructionKind.Operator:
                        text = operatorNames[(int)value];
                        break;
                    case InstructionKind.Number:
                        text = String.Format("{0} push", value);
                        break;
                    case InstructionKind.Boolean:
                        // Any nonzero value prints as True.
                        text = String.Format("{0}", value == 0 ? false : true);
                        break;
                    case InstructionKind.Block:
                        text = String.Format("Block: {0} calls", block.Count); 
                        break;
                    default:
                        text = String.Format("{0}:{1}", kind, value);
                        break;
                }
                return text;
            }
        }

        /// <summary>
        /// Operand stack of doubles with a parallel list of type tags, so booleans and numbers
        /// share one slot. count mirrors the list length, and every method updates values, types
        /// and count together. Empty-stack operations never throw: Pop gives 0, PopBoolean gives
        /// false, and the rest do nothing.
        /// </summary>
        class OperandStack
        {
            List<double> values;
            /// <summary>
            /// Tag for the value at the same index.
            /// </summary>
            List<byte> types; //0-bool, 1-double
            int count;

            internal OperandStack()
            {
                values = new List<double>();
                types = new List<byte>();
                this.count = 0;
            }

            internal void Push(double value)
            {
                this.values.Add(value);
                types.Add(1);
                count++;
            }

            internal void PushBoolean(bool value)
            {
                // true is stored as 1 and false as 0, so arithmetic on a boolean sees those
                // numbers.
                this.values.Add(value == true ? 1 : 0);
                types.Add(0);
                count++;
            }

            internal double Pop()
            {
                // An empty stack yields 0 instead of throwing, so a program that underflows keeps
                // running on zeros.
                if (count <= 0)
                    return 0;
                double value = this.values[count - 1];
                this.values.RemoveAt(count - 1);
                types.RemoveAt(count - 1);
                count--;
                return value;
            }

            internal void Duplicate()
            {
                if (count <= 0)
                    return;
                // Copies the top together with its tag, so a duplicated boolean stays boolean.
                values.Add(values[count - 1]);
                types.Add(types[count - 1]);
                count++;
            }

            internal void Exchange()
            {
                // Needs two elements. With fewer, the stack is left as is.
                if (count <= 1)
                    return;
                double top = this.values[count - 1];
                double b = this.values[count - 2];
                this.values[count - 1] = b;
                this.values[count - 2] = top;

                byte topType = types[count - 1];
                byte belowType = types[count - 2];
                types[count - 1] = belowType;
                types[count - 2] = topType;
            }

            internal void Index()
            {
                // The depth is popped first and then counted from the new top, with 0 meaning the
                // top. With a b c below, 2 index pushes a.
                int depth = (int)Pop();
                // A depth out of range still consumes the argument but pushes nothing.
                if (depth < 0 || depth >= count)
                    return;
                this.values.Add(this.values[count - depth - 1]);
                types.Add(types[count - depth - 1]);
                count++;
            }

            internal void Copy()
            {
                // The count is popped first. With a b c, 2 copy leaves a b c b c.
                int copyCount = (int)Pop();
                // A zero, negative or too-large count consumes the argument and copies nothing.
                if (copyCount <= 0 || copyCount > count)
                    return;

                // start is fixed before the loop, so the copies come from the original elements
                // and not from ones appended during the loop.
                int start = values.Count - copyCount;
                for (int k = 0; k < copyCount; k++)
                {
                    double value = this.values[start + k];
                    byte type = types[start + k];
                    this.values.Add(this.values[start + k]);
                    types.Add(types[start + k]);
                    this.count++;
                }
            }

            internal bool PopBoolean()
            {
                if (count <= 0)
                    return false;
                double value = this.values[count - 1];
                this.values.RemoveAt(count - 1);
                types.RemoveAt(count - 1);
                count--;
                // Any positive value counts as true, so a number on top can also serve as a
                // condition. Zero and negatives are false.
                return value > 0;
            }

            internal bool IsBooleanOnTop
            {
                get
                {
                    if (count <= 0)
                        return false;
                    // Only the top element's tag is checked. The operators that use this assume
                    // the element below has the same kind.
                    return types[count - 1] == 0;
                }
            }

            /// <summary>
            /// Rotates the top n elements by shift positions toward the top, following PostScript
            /// roll.
            /// </summary>
            internal void Roll(int n, int shift)
            {
                // n is capped at the stack size, and a count of zero or less leaves the stack
                // unchanged.
                if (n > this.values.Count)
                    n = this.values.Count;
                if (n <= 0)
                    return;

                // Normalises shift into [0, n). A negative shift becomes its upward equivalent, so
                // with n 3 a shift of -1 becomes 2 and a shift of 4 becomes 1.
                if (shift >= 0)
                    shift = shift % n;
                else
                {
                    shift = (-shift) % n;
                    if (shift != 0)
                        shift = n - shift;
                }

                // Each pass moves the top element to the bottom of the window and moves the rest
                // up one place, with tags kept alongside. With a b c, n 3 and shift 1, the result
                // is c a b. The work is n times shift.
                for (int k = 0; k < shift; k++)
                {
                    double topValue = this.values[this.count - 1];
                    byte topType = this.types[this.count - 1];

                    for (int position = this.count - 1; position > this.count - n; position--)
                    {
                        this.values[position] = this.values[position - 1];
                        this.types[position] = this.types[position - 1];
                    }
                    this.values[this.count - n] = topValue;
                    this.types[this.count - n] = topType;
                }
            }
        }
    }
}
