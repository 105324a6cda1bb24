/*
 * Evaluates a PDF type 4 (PostScript calculator) function. The decoded stream is split into tokens
 * by PdfLexer, ParseBlock turns the tokens into a tree of Instruction objects, and Execute runs
 * that tree against an OperandStack. Calculate clamps each input to its Domain pair and pushes the
 * inputs in order. It then builds the program lazily through ParseProgram, runs it, pops the
 * outputs back to front and clamps each one to its Range pair. The parsed tree is cached in the
 * program field and cleared whenever PostScript is assigned, so the next Calculate parses the new
 * text. Braced procedures become Block instructions whose children end with a return, and if and
 * ifelse look back at the Block entries just before them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using MivaFen.NetCore;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Function based on a PostScript calculator (PostScript type 4 function).
    /// </summary>
    public class PdfPostScriptFunction : PdfFunction
    {
        #region Private Members
        #region Fields

        /// <summary>
        /// Cached parse tree of the calculator; null means it is not parsed yet. ParseProgram fills
        /// it and unwraps a lone outer Block, and the PostScript setter resets it to null.
        /// </summary>
        private List<Instruction> program;

        /// <summary>
        /// The parser stores a name's position in this table as an operator instruction's Value,
        /// and Execute maps it back to the name and switches on the string, so every entry must
        /// match a case in Execute. A keyword not listed here stops parsing. The parser appends
        /// return at each closing brace; it does not come from the source text.
        /// </summary>
        internal static string[] operators = new string[] { "abs", "add", "and", "atan", "bitshift", "ceiling",
            "copy", "cos", "cvi", "cvr", "div", "dup", "eq", "exch", "exp", "false", "floor",
            "ge", "gt", "idiv", "index", "le", "ln", "log", "lt", "mod", "mul", "ne", "neg", "not",
            "or", "pop", "roll", "round", "sin", "sqrt", "sub", "true", "truncate", "xor", /*flows*/ "if", "ifelse", "return"};
        #endregion
        #region Methods

        /// <summary>
        /// Reads tokens into block until a closing brace, the end of the stream, a negative length
        /// or an unrecognized token. Returns true only when a closing brace ended the block, so the
        /// outermost call returns false on reaching the end of the stream. Nested procedures
        /// recurse into the new Block's Children and share the lexer and buffer, so reading resumes
        /// right after the inner closing brace.
        /// </summary>
        private bool ParseBlock(List<Instruction> block, PdfLexer parser, byte[] buffer)
        {
            bool ok = true;
            int length = 0;
            PdfTokenType tokenType = PdfTokenType.Null;

            Instruction instruction = null;

            while (ok)
            {
                // ReadToken fills buffer with the token's bytes and returns their length; a
                // negative length ends parsing as a failure.
                length = parser.ReadToken(buffer, out tokenType);
                if (length < 0)
                {
                    ok = false;
                    break;
                }

                switch (tokenType)
                {
                    case PdfTokenType.EndOfStream:
                        {
                            ok = false;
                            break;
                        }
                    case PdfTokenType.Integer:
                    case PdfTokenType.Real:
                        {
                            // Integers and reals are both stored as doubles, so the stack never
                            // carries a separate integer type.
                            double number = PdfStreamLiteralValue.ParseNumber(buffer, 0, length);

                            instruction = new Instruction(InstructionType.Number, number);
                            block.Add(instruction);
                            break;
                        }
                    case PdfTokenType.ProcedureStart:
                        {
                            // The Block is added before its body is parsed so it keeps its place
                            // in source order. Execute passes over Block entries and reaches them
                            // only through a following if or ifelse.
                            instruction = new Instruction(InstructionType.Block, 0);
                            block.Add(instruction);
                            // The outer loop goes on with the token after the inner closing brace
                            // once this call returns.
                            var blockParsed = ParseBlock(instruction.Children, parser, buffer);
                            break;
                        }
                    case PdfTokenType.ProcedureEnd:
                        {
                            instruction = new Instruction();
                            instruction.Type = InstructionType.Operator;
                            // Each procedure ends with an explicit return. Execute on a Children
                            // list stops there, and control goes back to the caller's loop just
                            // after its if or ifelse.
                            instruction.Value = Array.IndexOf(PdfPostScriptFunction.operators, "return");
                            block.Add(instruction);
                            return true;
                        }
                    case PdfTokenType.Keyword:
                        {
                            // Keywords are decoded with WinAnsiEncoding and matched by exact,
                            // case-sensitive name. For example, mul maps to its table position,
                            // while Mul ends the parse.
                            string name = WinAnsiEncoding.Instance.GetString(buffer, 0, length);
                            int index = Array.IndexOf(PdfPostScriptFunction.operators, name);
                            if (index < 0)
                            {
                                ok = false;
                            }
                            else
                            {
                                instruction = new Instruction(InstructionType.Operator, index);
                                block.Add(instruction);
                            }
                            break;
                        }
                    default:
                        {
                            ok = false;
                            break;
                        }
                }
            }
            return ok;
        }

        private bool ParseFlat(PdfLexer parser, byte[] buffer)
        {
            bool ok = true;
            int length = 0;
            PdfTokenType tokenType = PdfTokenType.Null;
            Instruction instruction = null;

            int blockStart = -1;
            int firstBlockStart = -1;
            int secondBlockStart = -1;

            while (ok)
            {
                length = parser.ReadToken(buffer, out tokenType);
                if (length < 0)
                {
                    ok = false;
                    break;
                }

                switch (tokenType)
                {
                    case PdfTokenType.EndOfStream:
                        {
                            ok = false;
                            break;
                        }
                    case PdfTokenType.Integer:
                    case PdfTokenType.Real:
                        {
                            double number = PdfStreamLiteralValue.ParseNumber(buffer, 0, length);

                            instruction = new Instruction(InstructionType.Number, number);
                            this.program.Add(instruction);
                            break;
                        }
                    case PdfTokenType.ProcedureStart:
                        {
                            blockStart = this.program.Count;
                            this.program.Add(new Instruction());
                            this.program.Add(new Instruction());
                            this.program.Add(new Instruction());
                            this.program.Add(new Instruction());

                            firstBlockStart = this.program.Count;

                            ok = ParseFlat(parser, buffer);
                            if (ok)
                            {
                                length = parser.ReadToken(buffer, out tokenType);

                                if (length < 0)
                                {
                                    ok = false;
                                    break;
                                }

                                if (tokenType == PdfTokenType.ProcedureStart)
                                {
                                    secondBlockStart = this.program.Count;
                                    ok = ParseFlat(parser, buffer);
                                    if (!ok)
                                        break;
                                    length = parser.ReadToken(buffer, out tokenType);
                                    if (length < 0)
                                    {
                                        ok = false;
                                        break;
                                    }
                                }

                                if (tokenType == PdfTokenType.Keyword)
                                {
                                    string name = WinAnsiEncoding.Instance.GetString(buffer, 0, length);
                                    if (name == "if")
                                    {
                                        if (secondBlockStart >= 0)
                                        {
                                            ok = false;
                                            break;
                                        }

                                        //update if-block jump instruction
                                        this.program[blockStart].Type = InstructionType.Operator;
                                        this.program[blockStart].Value = Array.IndexOf<string>(operators, "if");

                                        this.program[blockStart + 2].Type = InstructionType.Block;
                                        this.program[blockStart + 2].Value = firstBlockStart;

                                        this.program[blockStart + 3].Type = InstructionType.Block;
                                        this.program[blockStart + 3].Value = this.program.Count;
                                    }
                                    else if (name == "ifelse") //ifelse
                                    {
                                        if (secondBlockStart < 0)
                                        {
                                            ok = false;
                                            break;
                                        }

                                        //update if-block jump instruction
                                        this.program[blockStart].Type = InstructionType.Operator;
                                        this.program[blockStart].Value = Array.IndexOf<string>(operators, "ifelse");

                                        this.program[blockStart + 1].Type = InstructionType.Block;
                                        this.program[blockStart + 1].Value = secondBlockStart;

                                        this.program[blockStart + 2].Type = InstructionType.Block;
                                        this.program[blockStart + 2].Value = firstBlockStart;

                                        this.program[blockStart + 3].Type = InstructionType.Block;
                                        this.program[blockStart + 3].Value = this.program.Count;
                                    }
                                    else
                                    {
                                        ok = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    ok = false;
                                    break;
                                }
                            }
                            break;
                        }
                    case PdfTokenType.ProcedureEnd:
                        {
                            instruction = new Instruction();
                            instruction.Type = InstructionType.Operator;
                            instruction.Value = Array.IndexOf<string>(operators, "return");
                            this.program.Add(instruction);
                            return true;
                        }
                    case PdfTokenType.Keyword:
                        {
                            string name = WinAnsiEncoding.Instance.GetString(buffer, 0, length);
                            int index = Array.IndexOf<string>(operators, name);
                            if (index < 0)
                            {
                                ok = false;
                            }
                            else
                            {
                                instruction = new Instruction(InstructionType.Operator, index);
                                this.program.Add(instruction);
                            }
                            break;
                        }
                    default:
                        {
                            ok = false;
                            break;
                        }
                }
            }
            return ok;
        }

        /// <summary>
        /// Runs one instruction list in order against the shared stack. Numbers are pushed,
        /// operators act on the stack, and Block entries are passed over. The if and ifelse
        /// operators recurse into the Children of the Block entries just before them. The loop ends
        /// at the end of the list or at a return, which leaves only the current list. Operators
        /// given too few operands read 0 or false instead of throwing.
        /// </summary>
        private void Execute(List<Instruction> block, OperandStack stack)
        {
            // Scratch values shared by the operator cases; each case assigns what it reads before
            // using it.
            int int1 = 0;
            int int2 = 0;
            double number = 0d, number2 = 0d;
            bool bool1 = true, bool2 = true;
            for (int i = 0; i < block.Count; i++)
            {
                switch (block[i].Type)
                {
                    case InstructionType.Number:
                        {
                            stack.PushNumber(block[i].Value);
                            break;
                        }
                    case InstructionType.Operator:
                        {
                            // Value holds the operator's table position as a double, cast back to
                            // an index here.
                            switch (operators[(int)block[i].Value])
                            {
                                case "abs":
                                    stack.PushNumber(Math.Abs(stack.PopNumber()));
                                    break;
                                case "add":
                                    // Binary operators pop the right operand first, so 10 4 sub
                                    // leaves 6.
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushNumber(number + number2);
                                    break;
                                case "and":
                                    // The and, or, xor and not operators choose logical or bitwise
                                    // work from the type tag of the top entry only. Numbers are
                                    // truncated to int first, so 12 10 and gives 8 and true false
                                    // and gives false.
                                    if (stack.IsTopBoolean)
                                    {
                                        bool1 = stack.PopBoolean();
                                        bool2 = stack.PopBoolean();
                                        stack.PushBoolean(bool1 && bool2);
                                    }
                                    else
                                    {
                                        int1 = (int)stack.PopNumber();
                                        int2 = (int)stack.PopNumber();
                                        stack.PushNumber(int1 & int2);
                                    }
                                    break;
                                case "atan":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    // Atan2 takes the numerator then the denominator. The result
                                    // is turned into degrees and moved into [0, 360): -1 0 atan
                                    // gives -90, which is stored as 270.
                                    number = (Math.Atan2(number, number2) * 180d) / Math.PI;
                                    if (number < 0)
                                        number += 360d;
                                    stack.PushNumber(number);
                                    break;
                                case "bitshift":
                                    // The shift count is on top. A positive count shifts left, so
                                    // 1 3 bitshift gives 8. A negative count shifts the uint bit
                                    // pattern right, so 8 -2 bitshift gives 2, and a negative
                                    // value shifted right becomes a large positive number.
                                    int2 = (int)stack.PopNumber();
                                    int1 = (int)stack.PopNumber();
                                    if (int2 > 0)
                                        stack.PushNumber(int1 << int2);
                                    else if (int2 < 0)
                                        stack.PushNumber((uint)int1 >> -int2);
                                    else
                                        stack.PushNumber(int1);
                                    break;
                                case "ceiling":
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Ceiling(number));
                                    break;
                                case "copy":
                                    stack.Copy();
                                    break;
                                case "cos":
                                    number = stack.PopNumber();
                                    // sin and cos take degrees and convert them to radians here,
                                    // so 90 sin gives 1.
                                    stack.PushNumber(Math.Cos((number * Math.PI) / 180d));
                                    break;
                                case "cvi":
                                    // The int cast truncates toward zero, so -2.7 cvi gives -2;
                                    // truncate below does the same.
                                    stack.PushNumber((int)stack.PopNumber());
                                    break;
                                case "cvr":
                                    // Pushing the popped value back retags it as a number, so a
                                    // boolean on top becomes 1 or 0.
                                    stack.PushNumber(stack.PopNumber());
                                    break;
                                case "div":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    // Plain double division: a zero divisor gives infinity or NaN
                                    // instead of an error.
                                    stack.PushNumber(number / number2);
                                    break;
                                case "dup":
                                    stack.Duplicate();
                                    break;
                                case "eq":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    // Comparisons work on the stored values only, so a boolean
                                    // compares as 1 or 0 and true 1 eq gives true.
                                    stack.PushBoolean(number == number2);
                                    break;
                                case "exch":
                                    stack.Exchange();
                                    break;
                                case "exp":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Pow(number, number2));
                                    break;
                                case "false":
                                    stack.PushBoolean(false);
                                    break;
                                case "floor":
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Floor(number));
                                    break;
                                case "ge":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushBoolean(number >= number2);
                                    break;
                                case "gt":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushBoolean(number > number2);
                                    break;
                                case "idiv":
                                    // idiv and mod truncate both operands to int and use the C#
                                    // integer operators. The quotient rounds toward zero and the
                                    // remainder takes the dividend's sign: -7 2 idiv gives -3 and
                                    // -7 2 mod gives -1. An integer divisor of zero throws
                                    // DivideByZeroException.
                                    int2 = (int)stack.PopNumber();
                                    int1 = (int)stack.PopNumber();
                                    stack.PushNumber(int1 / int2);
                                    break;
                                case "index":
                                    stack.Index();
                                    break;
                                case "le":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushBoolean(number <= number2);
                                    break;
                                case "ln":
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Log(number));
                                    break;
                                case "log":
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Log10(number));
                                    break;
                                case "lt":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushBoolean(number < number2);
                                    break;
                                case "mod":
                                    int2 = (int)stack.PopNumber();
                                    int1 = (int)stack.PopNumber();
                                    stack.PushNumber(int1 % int2);
                                    break;
                                case "mul":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushNumber(number * number2);
                                    break;
                                case "ne":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushBoolean(number != number2);
                                    break;
                                case "neg":
                                    number = stack.PopNumber();
                                    stack.PushNumber(-number);
                                    break;
                                case "not":
                                    if (stack.IsTopBoolean)
                                    {
                                        bool1 = stack.PopBoolean();
                                        stack.PushBoolean(!bool1);
                                    }
                                    else
                                    {
                                        int1 = (int)stack.PopNumber();
                                        stack.PushNumber(~int1);
                                    }
                                    break;
                                case "or":
                                    if (stack.IsTopBoolean)
                                    {
                                        bool1 = stack.PopBoolean();
                                        bool2 = stack.PopBoolean();
                                        stack.PushBoolean(bool1 || bool2);
                                    }
                                    else
                                    {
                                        int1 = (int)stack.PopNumber();
                                        int2 = (int)stack.PopNumber();
                                        stack.PushNumber(int1 | int2);
                                    }
                                    break;
                                case "pop":
                                    // Removes the top entry whatever its type.
                                    stack.PopNumber();
                                    break;
                                case "roll":
                                    // roll pops the shift amount first, then the count of entries
                                    // to rotate.
                                    int2 = (int)stack.PopNumber();
                                    int1 = (int)stack.PopNumber();
                                    stack.Roll(int1, int2);
                                    break;
                                case "round":
                                    number = stack.PopNumber();
                                    // Math.Round without a mode rounds halves to even, so 2.5
                                    // round gives 2 and 3.5 round gives 4.
                                    stack.PushNumber(Math.Round(number));
                                    break;
                                case "sin":
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Sin((number * Math.PI) / 180d));
                                    break;
                                case "sqrt":
                                    number = stack.PopNumber();
                                    stack.PushNumber(Math.Sqrt(number));
                                    break;
                                case "sub":
                                    number2 = stack.PopNumber();
                                    number = stack.PopNumber();
                                    stack.PushNumber(number - number2);
                                    break;
                                case "true":
                                    stack.PushBoolean(true);
                                    break;
                                case "truncate":
                                    number = stack.PopNumber();
                                    stack.PushNumber((int)number);
                                    break;
                                case "xor":
                                    if (stack.IsTopBoolean)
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
                                    break;
                                case "if":
                                    {
                                        // The source order is condition, procedure, if. The Block
                                        // entry was passed over, so the condition is on top here.
                                        // PopBoolean treats any positive number as true.
                                        bool1 = stack.PopBoolean();
                                        if (!bool1)
                                            break;
                                        Execute(block[i - 1].Children, stack);
                                    }
                                    break;
                                case "ifelse":
                                    {
                                        // The source order is {true} {false} ifelse, so the true
                                        // procedure is two entries back and the false procedure
                                        // one entry back.
                                        bool1 = stack.PopBoolean();
                                        if (bool1)
                                            Execute(block[i - 2].Children, stack);
                                        else
                                            Execute(block[i - 1].Children, stack);
                                    }
                                    break;
                                case "return":
                                    // Leaves only this list. A nested call returns into the
                                    // enclosing Execute, which continues after its if or ifelse.
                                    return;
                            }
                            break;
                        }
                }
            }
        }
        #endregion
        #region Types

        /// <summary>
        /// Kind of each Instruction. true and false are parsed as operators, not as Boolean
        /// entries.
        /// </summary>
        private enum InstructionType : int
        {
            Boolean = 0,
            Number = 1,
            Operator = 2,
            Block = 3
        }
        /// <summary>
        /// One parsed step: a number, an operator table position or a Block. Value is a double for
        /// every kind. Children is created only by the two-argument constructor with the Block
        /// type. The parameterless constructor leaves the type as Boolean, the value 0 and Children
        /// null until they are set.
        /// </summary>
        private class Instruction
        {
            private InstructionType type;
            private double value;
            private List<Instruction> children;

            internal Instruction()
            {
            }
            internal Instruction(InstructionType type, double value)
            {
                this.type = type;
                if (type == InstructionType.Block)
                    children = new List<Instruction>();
                this.value = value;
            }

            internal InstructionType Type
            {
                get { return type; }
                set { type = value; }
            }
            internal double Value
            {
                get { return value; }
                set { this.value = value; }
            }
            internal List<Instruction> Children
            {
                get { return children; }
            }

            /// <summary>
            /// Gives short text such as add, 3 push, or Block: 4 calls; the block count includes
            /// the closing return.
            /// </summary>
            public virtual string Describe()
            {
                string text = "";

                switch (type)
                {
                    case InstructionType.Operator:
                        text = PdfPostScriptFunction.operators[(int)this.value];
                        break;
                    case InstructionType.Number:
                        text = string.Format("{0} push", this.value);
                        break;
                    case InstructionType.Boolean:
                        text = string.Format("{0}", this.value != 0);
                        break;
                    case InstructionType.Block:
                        text = string.Format("Block: {0} calls", this.children.Count);
                        break;
                    default:
                        text = string.Format("{0}:{1}", type, this.value);
                        break;
                }

                return text;
            }
        }
        /// <summary>
        /// Keeps the stack as two parallel lists, a value and a type tag per entry (1 for number, 0
        /// for boolean), and count always equals their length. Booleans are stored as 1 or 0 so
        /// numeric operators can read them. Pops on an empty stack return 0 or false instead of
        /// throwing, and several operations do nothing when their arguments are out of range.
        /// </summary>
        private class OperandStack
        {
            private List<double> values;
            private List<byte> types;
            private int count;

            internal OperandStack()
            {
                values = new List<double>();
                types = new List<byte>();
                count = 0;
            }

            internal void PushNumber(double value)
            {
                this.values.Add(value);
                types.Add((byte)(1));
                count++;
            }
            internal void PushBoolean(bool value)
            {
                this.values.Add(value ? 1 : 0);
                types.Add((byte)(0));
                count++;
            }

            /// <summary>
            /// Pops the top entry whether it is a boolean or a number; an empty stack gives 0.
            /// </summary>
            internal double PopNumber()
            {
                if (count <= 0)
                    return 0;
                var value = values[count - 1];
                values.RemoveAt(count - 1);
                types.RemoveAt(count - 1);
                count--;
                return value;
            }

            internal void Duplicate()
            {
                if (count <= 0)
                    return;
                values.Add(values[count - 1]);
                types.Add(types[count - 1]);
                count++;
            }
            /// <summary>
            /// Swaps the top two values together with their tags; with fewer than two entries
            /// nothing changes.
            /// </summary>
            internal void Exchange()
            {
                if (count <= 1)
                    return;

                var number = values[count - 1];
                var number2 = values[count - 2];

                values[count - 1] = number2;
                values[count - 2] = number;

                var type1 = types[count - 1];
                var type2 = types[count - 2];

                types[count - 1] = type2;
                types[count - 2] = type1;
            }
            /// <summary>
            /// Pops n, then copies the entry n places below the new top. With a b c 1 index, count
            /// is 3 and values[1], which is b, is pushed. An n outside 0 to count-1 pushes nothing,
            /// though n has already been popped.
            /// </summary>
            internal void Index()
            {
                var index = (int)PopNumber();
                if (index < 0 || index >= count)
                    return;
                values.Add(values[count - index - 1]);
                types.Add(types[count - index - 1]);
                count++;
            }
            /// <summary>
            /// Pops n and pushes copies of the top n entries in order, so a b 2 copy gives a b a b.
            /// An n that is zero, negative or deeper than the stack pushes nothing.
            /// </summary>
            internal void Copy()
            {
                var num = (int)PopNumber();
                if (num <= 0 || num > count)
                    return;
                // start is fixed before the loop, so entries appended during copying are never
                // read again.
                var start = values.Count - num;
                for (int i = 0; i < num; i++)
                {
                    values.Add(values[start + i]);
                    types.Add(types[start + i]);
                    count++;
                }
            }

            internal bool PopBoolean()
            {
                if (count <= 0)
                    return false;
                var number = values[count - 1];
                values.RemoveAt(count - 1);
                types.RemoveAt(count - 1);
                count--;
                // Any positive value counts as true, so a number 2 reads as true and 0 or a
                // negative number as false.
                return number > 0;
            }

            /// <summary>
            /// True only for a boolean-tagged top entry. An empty stack gives false, so and, or,
            /// xor and not then take the integer path.
            /// </summary>
            internal bool IsTopBoolean
            {
                get
                {
                    if (count <= 0)
                        return false;
                    return types[count - 1] == 0;
                }
            }

            /// <summary>
            /// Rotates the top n entries upward by shift places, one place per pass. n is limited
            /// to the stack depth and shift is reduced into [0, n). A negative shift becomes n
            /// minus its size, so with n of 3 a shift of -1 becomes 2.
            /// </summary>
            internal void Roll(int n, int shift)
            {
                if (n <= 0)
                    return;

                if (n > values.Count)
                    n = values.Count;

                if (n == 0)
                    return;

                if (shift >= 0)
                    shift = shift % n;
                else
                {
                    shift = -shift;
                    shift = shift % n;
                    if (shift != 0)
                        shift = n - shift;
                }

                // Each pass moves the top entry to the bottom of the window and slides the rest up
                // one place, so a b c 3 1 roll gives c a b.
                for (int i = 0; i < shift; i++)
                {
                    var number = this.values[count - 1];
                    var type = this.types[count - 1];

                    for (int j = count - 1; j > count - n; j--)
                    {
                        this.values[j] = this.values[j - 1];
                        this.types[j] = this.types[j - 1];
                    }

                    this.values[count - n] = number;
                    this.types[count - n] = type;
                }
            }
        }

        #endregion
        #endregion
        #region Constructors

        /// <summary>
        /// Wraps an existing function dictionary and parses its program at once.
        /// </summary>
        internal PdfPostScriptFunction(PdfCosDictionary dictionary)
            :
            base(dictionary)
        {
            ParseProgram();
        }

        /// <summary>
        /// Initializes a new instance of the PdfPostScriptFunction class.
        /// </summary>
        public PdfPostScriptFunction() : base(new PdfCosStream())
        {
            // Marks the new empty stream as FunctionType 4; program stays null until something
            // parses it.
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(4);
        }

        /// <summary>
        /// Initializes a new instance of the PdfPostScriptFunction class.
        /// </summary>
        /// <param name="postScript">PostScript of calculator function.</param>
        public PdfPostScriptFunction(byte[] postScript) : this()
        {
            // Goes through the setter, which rejects null and clears any cached program.
            this.PostScript = postScript;
            CosDictionary[PdfNames.FunctionType] = new PdfCosNumber(4);
        }

        #endregion
        #region Public Methods and Properties

        /// <summary>
        /// Gets or sets PostScript of calculator function.
        /// </summary>
        public byte[] PostScript
        {
            // Returns the stream's Stream bytes, while ParseProgram reads the DecodedStream.
            get { return (CosDictionary as PdfCosStream).Stream; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Stream", "Stream cannot be null.");

                (CosDictionary as PdfCosStream).Stream = value;
                // Clearing the cached tree makes the next ParseProgram or Calculate parse the new
                // text.
                this.program = null;
            }
        }

        /// <summary>
        /// Parses only when no program is cached. The calculator text is normally one braced
        /// procedure, which ParseBlock returns as a single Block. Its Children become the program,
        /// so Execute runs the body directly instead of passing over the Block. The instructions
        /// read so far are kept whatever ParseBlock returns.
        /// </summary>
        internal void ParseProgram()
        {
            if (this.program == null)
            {
                this.program = new List<Instruction>();

                // Token buffer shared by every nested ParseBlock call.
                byte[] buffer = new byte[64];
                PdfLexer parser = new PdfLexer((CosDictionary as PdfCosStream).DecodedStream);
                var result = ParseBlock(program, parser, buffer);
                // Example: { 2 mul } parses to one Block whose children are 2, mul and return, and
                // those three become the program.
                if (this.program.Count == 1)
                {
                    if (this.program[0].Type == InstructionType.Block)
                    {
                        this.program = this.program[0].Children;
                    }
                }
            }
        }

        /// <summary>
        /// Evaluates the function for one input tuple. Each call gets a fresh stack, so only the
        /// cached program is shared between calls. input must hold at least InputCount values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            var stack = new OperandStack();

            var inputCortege = InputCount;
            var outputCortege = OutputCount;

            double[] outputs = new double[outputCortege];

            var domain = Domain;
            var range = Range;

            for (int i = 0; i < inputCortege; i++)
            {
                // Clamps input i to the domain pair at 2i and 2i+1, so with domain [0 1], 1.5
                // becomes 1 and -0.2 becomes 0. Inputs are pushed in order, so the last input ends
                // on top.
                var x = input[i] > domain[2 * i + 1] ? domain[2 * i + 1] : input[i] < domain[2 * i] ? domain[2 * i] : input[i];
                stack.PushNumber(x);
            }

            // Parses lazily, so a PostScript assigned after construction is picked up here.
            ParseProgram();
            Execute(program, stack);

            // The top of the stack holds the last output, so popping fills outputs from the end. A
            // missing result pops as 0 before clamping.
            for (int i = outputCortege - 1; i >= 0; i--)
            {
                var x = stack.PopNumber();
                // Clamps output i to the range pair at 2i and 2i+1, so with range [0 1] a result
                // of 1.2 becomes 1.
                outputs[i] = x > range[2 * i + 1] ? range[2 * i + 1] : x < range[2 * i] ? range[2 * i] : x;
            }

            return outputs;
        }
        #endregion
    }
}
