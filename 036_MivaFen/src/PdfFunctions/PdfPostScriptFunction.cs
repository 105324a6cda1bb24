/*
 * Parses and evaluates a PDF function of type 4, whose stream holds a small stack-based program.
 * ReduceGroup lexes the decoded stream once into a tree of PostScriptItem lists stored in program,
 * where nested bodies become Procedure items holding their own lists; the PostScript setter clears
 * that cache so the next evaluation reparses. Calculate clamps each input to its Domain pair,
 * pushes it onto a fresh OperandStack, runs Execute over the tree, then pops the outputs and
 * clamps them against Range. Operators are stored as positions in propStoreHeader and dispatched
 * by comparing the looked-up name, and OperandStack tags each entry as real or boolean so the
 * logical operators can pick a boolean or a bitwise form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.PdfFunctions
{
    /// <summary>
    /// Function whose result comes from running a program parsed from the stream in
    /// GenerateToolbar. Parsing is lazy and cached: program stays null until ReduceGroup runs, and
    /// every later Calculate reuses it.
    /// </summary>
    public class PdfPostScriptFunction : PdfFunction
    {
        /// <summary>
        /// Parsed form of the stream, or null while it still has to be parsed. After ReduceGroup it
        /// holds the item list of the outermost body, with nested bodies held as Procedure items.
        /// </summary>
        private List<PostScriptItem> program;

        /// <summary>
        /// Operator name table. An Operator item stores the position of its name here as a double,
        /// and Execute and ToString turn that position back into a name before acting on it.
        /// Parsing uses Array.IndexOf, so a name that occurs twice always resolves to its first
        /// position, and a name absent from the table makes parsing fail.
        /// </summary>
        internal static string[] propStoreHeader = new string[]
        {
            ActivatorEditor.ConnectActivity(165230),
            ActivatorEditor.ConnectActivity(165244),
            ActivatorEditor.ConnectActivity(165251),
            ActivatorEditor.ConnectActivity(165356),
            ActivatorEditor.ConnectActivity(165410),
            ActivatorEditor.ConnectActivity(165444),
            ActivatorEditor.ConnectActivity(165365),
            ActivatorEditor.ConnectActivity(165237),
            ActivatorEditor.ConnectActivity(165265),
            ActivatorEditor.ConnectActivity(165272),
            ActivatorEditor.ConnectActivity(165286),
            ActivatorEditor.ConnectActivity(165293),
            ActivatorEditor.ConnectActivity(165459),
            ActivatorEditor.ConnectActivity(165374),
            ActivatorEditor.ConnectActivity(165300),
            ActivatorEditor.ConnectActivity(14823),
            ActivatorEditor.ConnectActivity(165499),
            ActivatorEditor.ConnectActivity(165464),
            ActivatorEditor.ConnectActivity(165469),
            ActivatorEditor.ConnectActivity(165383),
            ActivatorEditor.ConnectActivity(30521),
            ActivatorEditor.ConnectActivity(165474),
            ActivatorEditor.ConnectActivity(165479),
            ActivatorEditor.ConnectActivity(165314),
            ActivatorEditor.ConnectActivity(165484),
            ActivatorEditor.ConnectActivity(165258),
            ActivatorEditor.ConnectActivity(165328),
            ActivatorEditor.ConnectActivity(165489),
            ActivatorEditor.ConnectActivity(165321),
            ActivatorEditor.ConnectActivity(165335),
            ActivatorEditor.ConnectActivity(165494),
            ActivatorEditor.ConnectActivity(165307),
            ActivatorEditor.ConnectActivity(165392),
            ActivatorEditor.ConnectActivity(85437),
            ActivatorEditor.ConnectActivity(165342),
            ActivatorEditor.ConnectActivity(165401),
            ActivatorEditor.ConnectActivity(165349),
            ActivatorEditor.ConnectActivity(75024),
            ActivatorEditor.ConnectActivity(165427),
            ActivatorEditor.ConnectActivity(165279),
            ActivatorEditor.ConnectActivity(165212),
            ActivatorEditor.ConnectActivity(165217),
            ActivatorEditor.ConnectActivity(165199),
        };

        /// <summary>
        /// Kind of a PostScriptItem. For Real the item's Value is the number itself and for
        /// Operator it is a propStoreHeader position. For Procedure, ParseProcedure keeps the body
        /// in the nested list, while ParseProgram stores a position in program. Boolean and Real
        /// share the 0 and 1 codes that OperandStack uses to tag its entries.
        /// </summary>
        private enum OperatorType
        {
            Boolean = 0,
            Real = 1,
            Operator = 2,
            Procedure = 3,
        }

        /// <summary>
        /// Used when a function is read from an existing dictionary; the program is parsed here
        /// rather than at the first Calculate.
        /// </summary>
        internal PdfPostScriptFunction(PdfCosDictionary functionDictionary)
            : base(functionDictionary)
        {
            ReduceGroup();
        }

        /// <summary>
        /// Starts from an empty stream object and marks it as function type 4; the program bytes
        /// are supplied later through PostScript.
        /// </summary>
        public PdfPostScriptFunction()
            : base(new PdfCosStream())
        {
            GenerateToolbar[PdfNames.FunctionType] = new PdfCosNumber(4.0);
        }

        public PdfPostScriptFunction(byte[] postScript)
            : this()
        {
            // Stores the raw program bytes and clears any cached program.
            PostScript = postScript;
            GenerateToolbar[PdfNames.FunctionType] = new PdfCosNumber(4.0);
        }   

        /// <summary>
        /// Program bytes of the stream object. The getter returns Stream, whereas ReduceGroup reads
        /// DecodedStream.
        /// </summary>
        public byte[] PostScript
        {
            get
            {
                return (GenerateToolbar as PdfCosStream).Stream;
            }
            set
            {
                // Null is rejected with ArgumentNullException; an empty array is accepted.
                if (value == null)
                {
                    throw new ArgumentNullException(ActivatorEditor.ConnectActivity(165141), ActivatorEditor.ConnectActivity(165154));
                }
                (GenerateToolbar as PdfCosStream).Stream = value;
                // Dropping the parsed program makes the next ReduceGroup or Calculate reparse the
                // new bytes; without this the old program would keep running.
                program = null;
            }
        }

        /// <summary>
        /// Parses the stream into program if that has not happened yet. Later calls return at once,
        /// so Calculate can call it on every evaluation.
        /// </summary>
        internal void ReduceGroup()
        {
            if (program == null)
            {
                program = new List<PostScriptItem>();

                // One scratch buffer receives the text of every token and is shared by all nested
                // ParseProcedure calls, so each token's bytes are read out before the next token
                // is lexed into it.
                byte[] buffer = new byte[64];
                ClientCollection lexer = new ClientCollection((GenerateToolbar as PdfCosStream).DecodedStream);
                // The result flag is not checked. Items parsed before a failing token stay in
                // program, and end of input is what ends the outer loop.
                ParseProcedure(program, lexer, buffer);

                // When the whole text is one outer body, it parses as a single Procedure item.
                // Unwrapping it lets Execute run the body's items directly, because Execute passes
                // over Procedure items that no conditional operator uses.
                if (program.Count == 1)
                {
                    if (program[0].Type == OperatorType.Procedure)
                    {
                        program = program[0].Procedure;
                    }
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double[] Calculate(double[] input)
        {
            // Makes sure program is built before it is run.
            ReduceGroup();

            // A new stack per call keeps evaluations independent; nothing carries over between
            // calls.
            OperandStack stack = new OperandStack();

            // FindTemplate and SelectSolution give the numbers of inputs and outputs. input must
            // hold at least FindTemplate values, and Domain and Range need two entries per input
            // and per output, or the indexing below throws.
            int inputCount = FindTemplate;
            int outputCount = SelectSolution;

            double[] output = new double[outputCount];

            double[] domain = Domain;
            double[] range = Range;

            for (int i = 0; i < inputCount; i++)
            {
                // Clamps input i into its Domain pair at 2i and 2i+1. With Domain 0 and 1, an
                // input of 1.5 becomes 1 and -0.2 becomes 0. Inputs are pushed in order, so the
                // last input ends up on top.
                double value = (input[i] > domain[(2 * i) + 1]) ? domain[(2 * i) + 1] : ((input[i] < domain[2 * i]) ? domain[2 * i] : input[i]);
                stack.PushReal(value);
            }

            // Execute works on the stack in place; whatever it leaves there becomes the output.
            Execute(program, stack);
            
            // Outputs are popped from last to first, so the top of the stack fills the last output
            // slot. If the program left too few values, PopReal yields 0 for the missing ones, and
            // that 0 is clamped like any other value; extra values lower in the stack are ignored.
            for (int i = outputCount - 1; i >= 0; i--)
            {
                double value = stack.PopReal();
                // Clamps output i into its Range pair the same way; with Range 0 and 1, a result
                // of 1.3 becomes 1.
                output[i] = (value > range[(2 * i) + 1]) ? range[(2 * i) + 1] : ((value < range[2 * i]) ? range[2 * i] : value);
            }

            return output;
        }

        /// <summary>
        /// Reads tokens from lexer and appends items to items until a syncObject token, end of
        /// input or an unusable token. It returns true only when a syncObject token ended the list;
        /// every other exit returns false. A nested body is parsed by a recursive call into the new
        /// Procedure item's own list, so the result is a tree that mirrors the nesting in the text.
        /// </summary>
        private bool ParseProcedure(List<PostScriptItem> items, ClientCollection lexer, byte[] buffer)
        {
            bool success = true;

            int length = 0;
            ConfigStream token = ConfigStream.previousNode;
            PostScriptItem item = null;

            while (success)
            {
                // A negative length ends this list with false.
                length = lexer.ReduceGroup(buffer, out token);
                if (length < 0)
                {
                    success = false;
                    break;
                }

                switch (token)
                {
                    // A userDataCollection token fails the parse.
                    case ConfigStream.userDataCollection:
                        success = false;
                        break;

                    case ConfigStream.lastFont:
                    case ConfigStream.lastPath:
                        // Both number token kinds become Real items;
                        // RegistryCollection.FindTemplate converts the token's bytes to a double.
                        double number = RegistryCollection.FindTemplate(buffer, 0, length);
                        item = new PostScriptItem(OperatorType.Real, number);
                        items.Add(item);
                        break;

                    case ConfigStream.idID:
                        // An idID token opens a nested body. The Procedure item is added first and
                        // then filled by the recursive call, which consumes tokens up to its own
                        // syncObject token. The recursive result is ignored, so this list keeps
                        // parsing after a failed inner body.
                        item = new PostScriptItem(OperatorType.Procedure, 0);
                        items.Add(item);
                        ParseProcedure(item.Procedure, lexer, buffer);
                        break;

                    case ConfigStream.syncObject:
                        // A syncObject token ends this list. An Operator item is appended for it,
                        // and returning true hands control back to the caller that opened the
                        // body.
                        item = new PostScriptItem();
                        item.Type = OperatorType.Operator;
                        item.Value = Array.IndexOf(propStoreHeader, ActivatorEditor.ConnectActivity(165199));
                        items.Add(item);
                        return true;

                    case ConfigStream.versionEnabled:
                        // MemoryEditor.RemoveAssistant.EditDatabase converts the token bytes to a
                        // name, which must match a propStoreHeader entry exactly. An unknown name
                        // fails the parse instead of being stored.
                        string name = MemoryEditor.RemoveAssistant.EditDatabase(buffer, 0, length);
                        int index = Array.IndexOf(propStoreHeader, name);
                        if (index < 0)
                        {
                            success = false;
                        }
                        else
                        {
                            item = new PostScriptItem(OperatorType.Operator, index);
                            items.Add(item);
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
        /// Parser that writes everything into one flat program list instead of a tree, so program
        /// must already be non-null. Each conditional gets four placeholder slots, and the items of
        /// its bodies follow them inline. Once the operator name after the bodies is read, the
        /// slots are filled with the operator's table position, the positions where the bodies
        /// start and the position where the construct ends. Like ParseProcedure, it returns true
        /// only when a syncObject token ends the current body.
        /// </summary>
        private bool ParseProgram(ClientCollection lexer, byte[] buffer)
        {
            bool success = true;

            int length = 0;
            ConfigStream token = ConfigStream.previousNode;
            PostScriptItem item = null;

            // index is the first placeholder slot, and ifIndex and elseIndex are where the first
            // and second bodies start. elseIndex stays -1 when only one body was read, which is
            // how the two operator forms are told apart.
            int index = -1, ifIndex = -1, elseIndex = -1;

            while (success)
            {
                length = lexer.ReduceGroup(buffer, out token);
                if (length < 0)
                {
                    success = false;
                    break;
                }

                switch (token)
                {
                    case ConfigStream.userDataCollection:
                        success = false;
                        break;

                    case ConfigStream.lastFont:
                    case ConfigStream.lastPath:
                        double number = RegistryCollection.FindTemplate(buffer, 0, length);
                        item = new PostScriptItem(OperatorType.Real, number);
                        program.Add(item);
                        break;

                    case ConfigStream.idID:
                        {
                            // The four slots are reserved before the bodies are parsed, so their
                            // positions in program are known and stay fixed while the bodies are
                            // appended after them.
                            index = program.Count;
                            program.Add(new PostScriptItem());
                            program.Add(new PostScriptItem());
                            program.Add(new PostScriptItem());
                            program.Add(new PostScriptItem());

                            ifIndex = program.Count;
                            // The body's items are appended straight after the slots; the
                            // recursive call stops at the body's syncObject token.
                            success = ParseProgram(lexer, buffer);
                            if (!success)
                            {
                                break;
                            }

                            // After the first body, the next token is either a second body or the
                            // operator name.
                            length = lexer.ReduceGroup(buffer, out token);
                            if (length < 0)
                            {
                                success = false;
                                break;
                            }

                            if (token == ConfigStream.idID)
                            {
                                elseIndex = program.Count;
                                success = ParseProgram(lexer, buffer);
                                if (!success)
                                {
                                    break;
                                }

                                length = lexer.ReduceGroup(buffer, out token);
                                if (length < 0)
                                {
                                    success = false;
                                    break;
                                }
                            }

                            if (token == ConfigStream.versionEnabled)
                            {
                                string name = MemoryEditor.RemoveAssistant.EditDatabase(buffer, 0, length);
                                // One-body form. The operator goes at index, the body's start at
                                // index + 2 and the end position at index + 3, while index + 1
                                // keeps its default contents. With index 10 and a body of three
                                // items including its closing item, ifIndex is 14, the body fills
                                // 14 to 16 and index + 3 gets 17. Reading a second body before
                                // this name fails the parse.
                                if (name == ActivatorEditor.ConnectActivity(165212))
                                {
                                    if (elseIndex >= 0)
                                    {
                                        success = false;
                                    }
                                    else
                                    {
                                        program[index].Type = OperatorType.Operator;
                                        program[index].Value = Array.IndexOf(propStoreHeader, ActivatorEditor.ConnectActivity(165212));

                                        program[index + 2].Type = OperatorType.Procedure;
                                        program[index + 2].Value = ifIndex;

                                        program[index + 3].Type = OperatorType.Procedure;
                                        program[index + 3].Value = program.Count;
                                    }
                                }
                                else if (name == ActivatorEditor.ConnectActivity(165217))
                                {
                                    // Two-body form, which needs elseIndex to be set. index + 1
                                    // receives where the second body starts, index + 2 where the
                                    // first starts, and index + 3 the end position.
                                    if (elseIndex < 0)
                                    {
                                        success = false;
                                    }
                                    else
                                    {
                                        program[index].Type = OperatorType.Operator;
                                        program[index].Value = Array.IndexOf(propStoreHeader, ActivatorEditor.ConnectActivity(165217));

                                        program[index + 1].Type = OperatorType.Procedure;
                                        program[index + 1].Value = elseIndex;

                                        program[index + 2].Type = OperatorType.Procedure;
                                        program[index + 2].Value = ifIndex;

                                        program[index + 3].Type = OperatorType.Procedure;
                                        program[index + 3].Value = program.Count;
                                    }
                                }
                                else
                                {
                                    // Any other name after the bodies fails the parse.
                                    success = false;
                                }
                            }
                            else
                            {
                                // A token after the bodies that is neither a second body nor a
                                // name fails the parse.
                                success = false;
                            }
                        }
                        break;

                    case ConfigStream.syncObject:
                        // A syncObject token is appended as an Operator item, and returning true
                        // hands control back to the caller of this body.
                        item = new PostScriptItem();
                        item.Type = OperatorType.Operator;
                        item.Value = Array.IndexOf(propStoreHeader, ActivatorEditor.ConnectActivity(165199));
                        program.Add(item);
                        return true;

                    case ConfigStream.versionEnabled:
                        {
                            // Same lookup as in ParseProcedure; an unknown name fails the parse.
                            string name = MemoryEditor.RemoveAssistant.EditDatabase(buffer, 0, length);
                            int operatorIndex = Array.IndexOf(propStoreHeader, name);
                            if (operatorIndex < 0)
                            {
                                success = false;
                            }
                            else
                            {
                                item = new PostScriptItem(OperatorType.Operator, operatorIndex);
                                program.Add(item);
                            }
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
        /// Runs a list of items against stack in order. Real items push their value and Operator
        /// items are dispatched by name. Procedure and Boolean items are passed over because the
        /// switch has no case for them, so a body runs only when a later conditional operator calls
        /// Execute on its list.
        /// </summary>
        private void Execute(List<PostScriptItem> items, OperandStack stack)
        {
            // Scratch operands shared by all branches. Each branch assigns what it reads before
            // using it, so no value carries over from one operator to the next.
            int integer1 = 0;
            int integer2 = 0;
            double real1 = 0.0;
            double real2 = 0.0;
            bool boolean1 = true, boolean2 = true;

            for (int i = 0; i < items.Count; i++)
            {
                switch (items[i].Type)
                {
                    case OperatorType.Real:
                        stack.PushReal(items[i].Value);
                        break;

                    case OperatorType.Operator:
                        // The item's Value is a table position stored as a double and cast back to
                        // an index.
                        string name = propStoreHeader[(int)items[i].Value];
                        if (name == ActivatorEditor.ConnectActivity(165230))
                        {
                            stack.PushReal(System.Math.Abs(stack.PopReal()));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165244))
                        {
                            // Two-operand branches pop the top first. Where order matters, the top
                            // goes into real2 and the deeper value into real1: with 6 and then 2
                            // pushed, division sees real1 = 6 and real2 = 2.
                            real1 = stack.PopReal();
                            real2 = stack.PopReal();
                            stack.PushReal(real1 + real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165251))
                        {
                            // The top entry's tag picks the boolean form or the bitwise integer
                            // form. Only the top is checked, and the second operand is popped in
                            // the same form whatever its tag, so a real 3 under a boolean reads as
                            // true, and a boolean under a real reads as 1 or 0.
                            if (stack.IsBooleanOnTop)
                            {
                                boolean1 = stack.PopBoolean();
                                boolean2 = stack.PopBoolean();
                                stack.PushBoolean(boolean1 & boolean2);
                            }
                            else
                            {
                                // The int cast truncates toward zero before the bitwise step, so
                                // 6.9 and 3 give 6 & 3 = 2.
                                integer1 = (int)stack.PopReal();
                                integer2 = (int)stack.PopReal();
                                stack.PushReal(integer1 & integer2);
                            }
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165356))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            // Atan2 of the deeper value over the top value, converted to degrees
                            // and moved into 0 to 360. With -1 and then 0 pushed, Atan2(-1, 0) is
                            // -90 degrees, which becomes 270.
                            real1 = System.Math.Atan2(real1, real2) * 180 / System.Math.PI;
                            if (real1 < 0)
                            {
                                real1 += 360;
                            }
                            stack.PushReal(real1);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165410))
                        {
                            integer2 = (int)stack.PopReal();
                            integer1 = (int)stack.PopReal();
                            // A positive count shifts left, and C# masks an int shift count to its
                            // low five bits, so a count of 33 shifts by 1. A negative count shifts
                            // right logically through the uint cast, so -8 shifted by -1 gives
                            // 2147483644 rather than -4.
                            if (integer2 > 0)
                            {
                                stack.PushReal(integer1 << integer2);
                            }
                            else if (integer2 < 0)
                            {
                                stack.PushReal((uint)integer1 >> -integer2);
                            }
                            else
                            {
                                stack.PushReal(integer1);
                            }
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165444))
                        {
                            real1 = stack.PopReal();
                            stack.PushReal(System.Math.Ceiling(real1));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165365))
                        {
                            // Copy reads its own count from the stack.
                            stack.Copy();
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165237))
                        {
                            real1 = stack.PopReal();
                            // Angles are taken in degrees and converted to radians for Math.Cos;
                            // the sine branch does the same.
                            stack.PushReal(System.Math.Cos(real1 * System.Math.PI / 180.0));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165265))
                        {
                            // The int cast truncates toward zero, so -2.7 becomes -2.
                            stack.PushReal((int)stack.PopReal());
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165272))
                        {
                            // Pops and pushes again as a real. The value is unchanged, but its tag
                            // becomes real, so a boolean true becomes the real 1.
                            stack.PushReal(stack.PopReal());
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165286))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            // Real division by zero yields an infinity or NaN, which then reaches
                            // the Range clamp in Calculate.
                            stack.PushReal(real1 / real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165293))
                        {
                            stack.Duplicate();
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165459))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            // Comparison results are pushed as booleans, so the logical operators
                            // and the conditionals below see them as boolean entries.
                            stack.PushBoolean(real1 == real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165374))
                        {
                            stack.Exchange();
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165300))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushReal(System.Math.Pow(real1, real2));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(14823))
                        {
                            stack.PushBoolean(false);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165499))
                        {
                            real1 = stack.PopReal();
                            stack.PushReal(System.Math.Floor(real1));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165464))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushBoolean(real1 >= real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165469))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushBoolean(real1 > real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165383))
                        {
                            integer2 = (int)stack.PopReal();
                            integer1 = (int)stack.PopReal();
                            // Integer division truncates toward zero, so 7 and -2 give -3. A zero
                            // divisor makes C# throw DivideByZeroException, which is not caught
                            // here.
                            stack.PushReal(integer1 / integer2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(30521))
                        {
                            stack.Index();
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165474))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            // Ordered comparisons work on the popped reals, so a boolean operand
                            // compares as 1 or 0.
                            stack.PushBoolean(real1 <= real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165479))
                        {
                            real1 = stack.PopReal();
                            // Math.Log is the natural logarithm and Math.Log10 is base ten. Zero
                            // gives negative infinity and a negative input gives NaN.
                            stack.PushReal(System.Math.Log(real1));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165314))
                        {
                            real1 = stack.PopReal();
                            stack.PushReal(System.Math.Log10(real1));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165484))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushBoolean(real1 < real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165258))
                        {
                            integer2 = (int)stack.PopReal();
                            integer1 = (int)stack.PopReal();
                            // The remainder takes the sign of the dividend, so -7 and 2 give -1. A
                            // zero divisor throws as in the integer division branch.
                            stack.PushReal(integer1 % integer2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165328))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushReal(real1 * real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165489))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushBoolean(real1 != real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165321))
                        {
                            real1 = stack.PopReal();
                            stack.PushReal(-real1);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165335))
                        {
                            if (stack.IsBooleanOnTop)
                            {
                                boolean1 = stack.PopBoolean();
                                stack.PushBoolean(!boolean1);
                            }
                            else
                            {
                                integer1 = (int)stack.PopReal();
                                // Bitwise complement of the truncated integer, so 5 becomes -6.
                                stack.PushReal(~integer1);
                            }
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165494))
                        {
                            if (stack.IsBooleanOnTop)
                            {
                                boolean1 = stack.PopBoolean();
                                boolean2 = stack.PopBoolean();
                                stack.PushBoolean(boolean1 | boolean2);
                            }
                            else
                            {
                                integer1 = (int)stack.PopReal();
                                integer2 = (int)stack.PopReal();
                                stack.PushReal(integer1 | integer2);
                            }
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165307))
                        {
                            // Discards the top entry whatever its tag.
                            stack.PopReal();
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165392))
                        {
                            // The shift is on top with the item count beneath it, and they are
                            // passed to Roll in that order.
                            integer2 = (int)stack.PopReal();
                            integer1 = (int)stack.PopReal();
                            stack.Roll(integer1, integer2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(85437))
                        {
                            real1 = stack.PopReal();
                            // Math.Round without a mode rounds halves to the nearest even value,
                            // so 2.5 gives 2 and 3.5 gives 4.
                            stack.PushReal(System.Math.Round(real1));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165342))
                        {
                            real1 = stack.PopReal();
                            stack.PushReal(System.Math.Sin(real1 * System.Math.PI / 180.0));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165401))
                        {
                            real1 = stack.PopReal();
                            stack.PushReal(System.Math.Sqrt(real1));
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165349))
                        {
                            real2 = stack.PopReal();
                            real1 = stack.PopReal();
                            stack.PushReal(real1 - real2);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(75024))
                        {
                            stack.PushBoolean(true);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165427))
                        {
                            real1 = stack.PopReal();
                            // Truncates toward zero through the int cast, like the branch above
                            // that does the same.
                            stack.PushReal((int)real1);
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165279))
                        {
                            if (stack.IsBooleanOnTop)
                            {
                                boolean1 = stack.PopBoolean();
                                boolean2 = stack.PopBoolean();
                                stack.PushBoolean(boolean1 ^ boolean2);
                            }
                            else
                            {
                                integer1 = (int)stack.PopReal();
                                integer2 = (int)stack.PopReal();
                                stack.PushReal(integer1 ^ integer2);
                            }
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165212))
                        {
                            // The condition is popped first, and the body is taken from the item
                            // just before this operator. If that item has no list, nothing runs,
                            // but the condition is still consumed.
                            boolean1 = stack.PopBoolean();
                            if (boolean1 && i >= 1 && items[i - 1].Procedure != null)
                            {
                                Execute(items[i - 1].Procedure, stack);
                            }
                        }
                        else if (name == ActivatorEditor.ConnectActivity(165217))
                        {
                            // With two bodies, the nearer one at i - 1 runs when the condition is
                            // false and the farther one at i - 2 when it is true. For items [body
                            // A, body B, this operator], true runs A and false runs B.
                            boolean1 = stack.PopBoolean();
                            if (!boolean1)
                            {
                                if (i >= 1 && items[i - 1].Procedure != null)
                                {
                                    Execute(items[i - 1].Procedure, stack);
                                }
                            }
                            else
                            {
                                if (i >= 2 && items[i - 2].Procedure != null)
                                {
                                    Execute(items[i - 2].Procedure, stack);
                                }
                            }
                        }
                        else
                        {
                            // An operator name with no branch ends the run of this list. A caller
                            // that ran it through a conditional then carries on with its own next
                            // item.
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// One parsed element: a number, an operator position, a boolean or a nested body.
        /// Procedure is only created when the two-argument constructor receives
        /// OperatorType.Procedure. Items from the parameterless constructor keep a null list even
        /// if Type is later set to Procedure, which is why Execute checks Procedure for null.
        /// </summary>
        private class PostScriptItem
        {
            private OperatorType type;
            /// <summary>
            /// Holds the number, the table position, the body start or the 0/1 flag, depending on
            /// type.
            /// </summary>
            private double value;
            private List<PostScriptItem> procedure;
            
            internal PostScriptItem()
            {
            }

            internal PostScriptItem(OperatorType type, double value)
            {
                this.type = type;
                if (type == OperatorType.Procedure)
                {
                    procedure = new List<PostScriptItem>();
                }
                this.value = value;
            }

            internal OperatorType Type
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

            internal List<PostScriptItem> Procedure
            {
                get
                {
                    return procedure;
                }
            }

            /// <summary>
            /// Builds display text with formats from ActivatorEditor. Operator items show their
            /// table name, Boolean items treat any nonzero value as true, and Procedure items
            /// report how many items their body holds.
            /// </summary>
            public override string ToString()
            {
                string text = "";
                switch (type)
                {
                    case OperatorType.Operator:
                        text = PdfPostScriptFunction.propStoreHeader[(int)value];
                        break;

                    case OperatorType.Real:
                        text = string.Format(ActivatorEditor.ConnectActivity(676635), value);
                        break;

                    case OperatorType.Boolean:
                        text = string.Format(ActivatorEditor.ConnectActivity(171147), (value == 0 ? false : true));
                        break;

                    case OperatorType.Procedure:
                        text = string.Format(ActivatorEditor.ConnectActivity(676652), procedure.Count);
                        break;

                    default:
                        // Reached only for type values outside the enum's named members.
                        text = string.Format(ActivatorEditor.ConnectActivity(676685), type, value);
                        break;
                }
                return text;
            }
        }

        /// <summary>
        /// Stack of doubles with a parallel list of kind tags, 1 for real and 0 for boolean, the
        /// same codes as OperatorType.Real and OperatorType.Boolean. values and kinds always change
        /// together, so position k describes the same element in both. Underflow never throws: pops
        /// of an empty stack return 0 or false, and the stack operators return without further
        /// change.
        /// </summary>
        private class OperandStack
        {
            private List<double> values;
            private List<byte> kinds;
            /// <summary>
            /// Always equals values.Count and kinds.Count; the top element sits at count - 1.
            /// </summary>
            private int count;

            internal OperandStack()
            {
                values = new List<double>();
                kinds = new List<byte>();
                count = 0;
            }

            internal void PushReal(double value)
            {
                values.Add(value);
                kinds.Add(1);
                ++count;
            }

            internal void PushBoolean(bool value)
            {
                // Booleans are stored as 1 or 0 so they can also be popped as reals.
                values.Add(value == true ? 1 : 0);
                kinds.Add(0);
                ++count;
            }

            internal double PopReal()
            {
                // An empty stack yields 0 instead of throwing, so a program that underflows still
                // produces numbers.
                if (count <= 0)
                {
                    return 0;
                }

                double value = values[count - 1];
                values.RemoveAt(count - 1);
                kinds.RemoveAt(count - 1);

                --count;
                return value;
            }

            /// <summary>
            /// Copies the top value together with its tag; an empty stack is left as it is.
            /// </summary>
            internal void Duplicate()
            {
                if (count <= 0)
                {
                    return;
                }
                values.Add(values[count - 1]);
                kinds.Add(kinds[count - 1]);

                ++count;
            }

            internal void Exchange()
            {
                // Swaps the top two values and their tags; with fewer than two entries nothing
                // changes.
                if (count <= 1)
                {
                    return;
                }

                double topValue = values[count - 1];
                values[count - 1] = values[count - 2];
                values[count - 2] = topValue;

                byte topKind = kinds[count - 1];
                kinds[count - 1] = kinds[count - 2];
                kinds[count - 2] = topKind;
            }

            /// <summary>
            /// Pops n and pushes a copy of the element n places below the new top, so 0 duplicates
            /// the top. With a b c on the stack and c on top, 2 copies a. An n that is negative or
            /// not below the remaining count is consumed, and nothing is pushed.
            /// </summary>
            internal void Index()
            {
                int n = (int)PopReal();
                if (n < 0 || n >= count)
                {
                    return;
                }
                values.Add(values[count - n - 1]);
                kinds.Add(kinds[count - n - 1]);
                ++count;
            }

            /// <summary>
            /// Pops n and pushes copies of the top n elements in their order, so a b c with 2 gives
            /// a b c b c. An n of zero or less, or more than the remaining count, is consumed with
            /// no copy.
            /// </summary>
            internal void Copy()
            {
                int n = (int)PopReal();
                if (n <= 0 || n > count)
                {
                    return;
                }
                // start is fixed before the loop because the lists grow while the elements are
                // copied.
                int start = values.Count - n;

                for (int i = 0; i < n; i++)
                {
                    values.Add(values[start + i]);
                    kinds.Add(kinds[start + i]);
                    ++count;
                }
            }

            internal bool PopBoolean()
            {
                if (count <= 0)
                {
                    return false;
                }

                double value = values[count - 1];
                values.RemoveAt(count - 1);
                kinds.RemoveAt(count - 1);
                --count;

                // Any positive value is true, so a real 0.5 pops as true and a negative real pops
                // as false.
                return (value > 0);
            }

            /// <summary>
            /// False on an empty stack, which sends the logical operators to their integer form;
            /// their operands then pop as 0.
            /// </summary>
            internal bool IsBooleanOnTop
            {
                get
                {
                    if (count <= 0)
                    {
                        return false;
                    }

                    return (kinds[count - 1] == 0);
                }
            }

            /// <summary>
            /// Rotates the top itemCount elements by shift places. The count is capped at the stack
            /// size, and the shift is turned into a right rotation of 0 to itemCount - 1 steps. The
            /// loop applies the rotation one step at a time, and each step moves the top element
            /// down to the bottom of the group.
            /// </summary>
            internal void Roll(int itemCount, int shift)
            {
                if (itemCount <= 0)
                {
                    return;
                }

                if (itemCount > values.Count)
                {
                    itemCount = values.Count;
                }

                if (itemCount == 0)
                {
                    return;
                }

                if (shift >= 0)
                {
                    // Whole multiples of itemCount drop out, so 3 elements with a shift of 4
                    // rotate once.
                    shift = shift % itemCount;
                }
                else
                {
                    // A left rotation becomes the equivalent right rotation. itemCount 3 with
                    // shift -1 gives 1, then 3 - 1 = 2, and two right steps on a b c (c on top)
                    // give b c a, the same as one step to the left.
                    shift = -shift % itemCount;
                    if (shift != 0)
                    {
                        shift = itemCount - shift;
                    }
                }

                for (int i = 0; i < shift; i++)
                {
                    double lastValue = values[count - 1];
                    byte lastKind = kinds[count - 1];
                    
                    // Moves each element of the group up one place, working from the top down,
                    // before the old top is written into the group's lowest position.
                    for (int k = count - 1; k > count - itemCount; k--)
                    {
                        values[k] = values[k - 1];
                        kinds[k] = kinds[k - 1];
                    }

                    values[count - itemCount] = lastValue;
                    kinds[count - itemCount] = lastKind;
                }
            }
        }
    }
}
