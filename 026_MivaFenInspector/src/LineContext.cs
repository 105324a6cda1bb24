/*
 * Evaluates a small stack program whose bytes live in an ImageCollection reached through
 * FormatPackage. ClientContext.DetachControl splits those bytes into tokens, ParseProcedure turns
 * them into a tree of Instruction nodes, and Execute runs that tree against an OperandStack.
 * SplitBookmark is the entry point: it clamps each input against bounds from UncheckEmulator,
 * pushes the inputs, makes sure the program is parsed, runs it, then pops and clamps the outputs
 * against IncreaseDatabase. The static name table userDataDisposed is shared by both halves. The
 * parser turns operator names into table indices, and the executor turns indices back into names
 * to pick a branch. The parsed list is built on the first BuildFile call and reused after that.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// FormatPackage, CleanEditor, ReduceAspect, UncheckEmulator and IncreaseDatabase are read from
    /// the Directory base class, which also receives the container passed to each constructor.
    /// </summary>
    public class LineContext : Directory
    {
        /// <summary>
        /// Stays null until BuildFile first runs, and BuildFile uses that null as its only "not
        /// parsed yet" signal. After that it holds the top-level program, or the child list of the
        /// single wrapping instruction that BuildFile unwraps.
        /// </summary>
        private List<Instruction> instructions;
        /// <summary>
        /// Operator name table. An operator instruction stores its position here as its Value. The
        /// parser looks names up with Array.IndexOf, which returns the first match or -1 when a
        /// name is absent. Execute reads the name back and compares strings, so every name here
        /// needs a matching branch in Execute, or running it ends the current level.
        /// </summary>
        internal static string[] userDataDisposed;

        /// <summary>
        /// Parses the program right away, unlike the public constructors, which leave parsing to
        /// the first SplitBookmark call.
        /// </summary>
        internal LineContext(QueueType firstContainer)
            : base(firstContainer)
        {
            BuildFile();
        }

        /// <summary>
        /// Creates a fresh ImageCollection as the container. It then stores a ConnectionLayout
        /// under the SolutionEventArgs.firstNode key of FormatPackage, built from a fixed number.
        /// </summary>
        public LineContext()
            : base(new ImageCollection())
        {
            FormatPackage[SolutionEventArgs.firstNode] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1632119));
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the ImageCollection exists before the
        /// InsertBookmark setter casts FormatPackage to it. A null array throws
        /// ArgumentNullException from that setter before the entry below is touched.
        /// </summary>
        public LineContext(byte[] firstContainer)
            : this()
        {
            InsertBookmark = firstContainer;
            // Overwrites the firstNode entry the chained constructor just set, using a different
            // fixed number.
            FormatPackage[SolutionEventArgs.firstNode] = new ConnectionLayout(PaneScopeAspectDesigner.ReduceAspect(1632127));
        }

        /// <summary>
        /// Runs once for the type, before first use. It fills the operator table with names from
        /// BuildDomain at positions and a length from HideSolution. Execute compares against the
        /// same BuildDomain calls, so a name changed here must be changed in the matching Execute
        /// branch too, or that operator will stop the program instead of running.
        /// </summary>
        static LineContext()
        {
            string[] operators = new string[PaneScopeAspectDesigner.HideSolution(1632135)];
            operators[PaneScopeAspectDesigner.HideSolution(1632139)] = ImageOptionsAspectDesigner.BuildDomain(181103);
            operators[PaneScopeAspectDesigner.HideSolution(1632143)] = ImageOptionsAspectDesigner.BuildDomain(181110);
            operators[PaneScopeAspectDesigner.HideSolution(1632147)] = ImageOptionsAspectDesigner.BuildDomain(181117);
            operators[PaneScopeAspectDesigner.HideSolution(1632151)] = ImageOptionsAspectDesigner.BuildDomain(181124);
            operators[PaneScopeAspectDesigner.HideSolution(1632155)] = ImageOptionsAspectDesigner.BuildDomain(181133);
            operators[PaneScopeAspectDesigner.HideSolution(1632159)] = ImageOptionsAspectDesigner.BuildDomain(181150);
            operators[PaneScopeAspectDesigner.HideSolution(1632163)] = ImageOptionsAspectDesigner.BuildDomain(181165);
            operators[PaneScopeAspectDesigner.HideSolution(1632167)] = ImageOptionsAspectDesigner.BuildDomain(181174);
            operators[PaneScopeAspectDesigner.HideSolution(1632171)] = ImageOptionsAspectDesigner.BuildDomain(181181);
            operators[PaneScopeAspectDesigner.HideSolution(1632175)] = ImageOptionsAspectDesigner.BuildDomain(181188);
            operators[PaneScopeAspectDesigner.HideSolution(1632179)] = ImageOptionsAspectDesigner.BuildDomain(181195);
            operators[PaneScopeAspectDesigner.HideSolution(1632183)] = ImageOptionsAspectDesigner.BuildDomain(48554);
            operators[PaneScopeAspectDesigner.HideSolution(1632187)] = ImageOptionsAspectDesigner.BuildDomain(181202);
            operators[PaneScopeAspectDesigner.HideSolution(1632191)] = ImageOptionsAspectDesigner.BuildDomain(181207);
            operators[PaneScopeAspectDesigner.HideSolution(1632195)] = ImageOptionsAspectDesigner.BuildDomain(181216);
            operators[PaneScopeAspectDesigner.HideSolution(1632199)] = ImageOptionsAspectDesigner.BuildDomain(21389);
            operators[PaneScopeAspectDesigner.HideSolution(1632203)] = ImageOptionsAspectDesigner.BuildDomain(181223);
            operators[PaneScopeAspectDesigner.HideSolution(1632207)] = ImageOptionsAspectDesigner.BuildDomain(181234);
            operators[PaneScopeAspectDesigner.HideSolution(1632211)] = ImageOptionsAspectDesigner.BuildDomain(181239);
            operators[PaneScopeAspectDesigner.HideSolution(1632215)] = ImageOptionsAspectDesigner.BuildDomain(181244);
            operators[PaneScopeAspectDesigner.HideSolution(1632219)] = ImageOptionsAspectDesigner.BuildDomain(181253);
            operators[PaneScopeAspectDesigner.HideSolution(1632223)] = ImageOptionsAspectDesigner.BuildDomain(181264);
            operators[PaneScopeAspectDesigner.HideSolution(1632227)] = ImageOptionsAspectDesigner.BuildDomain(181269);
            operators[PaneScopeAspectDesigner.HideSolution(1632231)] = ImageOptionsAspectDesigner.BuildDomain(181274);
            operators[PaneScopeAspectDesigner.HideSolution(1632235)] = ImageOptionsAspectDesigner.BuildDomain(181281);
            operators[PaneScopeAspectDesigner.HideSolution(1632239)] = ImageOptionsAspectDesigner.BuildDomain(181286);
            operators[PaneScopeAspectDesigner.HideSolution(1632243)] = ImageOptionsAspectDesigner.BuildDomain(181293);
            operators[PaneScopeAspectDesigner.HideSolution(1632247)] = ImageOptionsAspectDesigner.BuildDomain(181300);
            operators[PaneScopeAspectDesigner.HideSolution(1632251)] = ImageOptionsAspectDesigner.BuildDomain(181305);
            operators[PaneScopeAspectDesigner.HideSolution(1632255)] = ImageOptionsAspectDesigner.BuildDomain(181312);
            operators[PaneScopeAspectDesigner.HideSolution(1632259)] = ImageOptionsAspectDesigner.BuildDomain(181319);
            operators[PaneScopeAspectDesigner.HideSolution(1632263)] = ImageOptionsAspectDesigner.BuildDomain(181324);
            operators[PaneScopeAspectDesigner.HideSolution(1632267)] = ImageOptionsAspectDesigner.BuildDomain(181331);
            operators[PaneScopeAspectDesigner.HideSolution(1632271)] = ImageOptionsAspectDesigner.BuildDomain(33962);
            operators[PaneScopeAspectDesigner.HideSolution(1632275)] = ImageOptionsAspectDesigner.BuildDomain(181340);
            operators[PaneScopeAspectDesigner.HideSolution(1632279)] = ImageOptionsAspectDesigner.BuildDomain(181347);
            operators[PaneScopeAspectDesigner.HideSolution(1632283)] = ImageOptionsAspectDesigner.BuildDomain(181356);
            operators[PaneScopeAspectDesigner.HideSolution(1632287)] = ImageOptionsAspectDesigner.BuildDomain(32757);
            operators[PaneScopeAspectDesigner.HideSolution(1632291)] = ImageOptionsAspectDesigner.BuildDomain(181363);
            operators[PaneScopeAspectDesigner.HideSolution(1632295)] = ImageOptionsAspectDesigner.BuildDomain(181380);
            // This entry and the next two are also used by name outside this table. ParseProcedure
            // and Execute use the first two for the one-branch and two-branch conditionals. The
            // last one is the marker the parser appends at each block's end, and Execute returns
            // when it reaches it.
            operators[PaneScopeAspectDesigner.HideSolution(1632299)] = ImageOptionsAspectDesigner.BuildDomain(181085);
            operators[PaneScopeAspectDesigner.HideSolution(1632303)] = ImageOptionsAspectDesigner.BuildDomain(181090);
            operators[PaneScopeAspectDesigner.HideSolution(1632307)] = ImageOptionsAspectDesigner.BuildDomain(181072);
            // The static field is assigned only after every slot is filled, so readers never see a
            // partly built table.
            userDataDisposed = operators;
        }

        /// <summary>
        /// Exposes the byte array stored as IncreaseTemplate on the ImageCollection held in
        /// FormatPackage. Note that BuildFile reads the program from SearchMemory, a different
        /// property of that collection.
        /// </summary>
        public byte[] InsertBookmark
        {
            get
            {
                return (FormatPackage as ImageCollection).IncreaseTemplate;
            }

            set
            {
                // Null is rejected so the collection never holds a null byte array through this
                // setter.
                if (value == null)
                {
                    throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(181014), ImageOptionsAspectDesigner.BuildDomain(181027));
                }

                (FormatPackage as ImageCollection).IncreaseTemplate = value;
            }
        }

        /// <summary>
        /// Parses the program at most once. Because of the null check, the call at the start of
        /// every SplitBookmark costs nothing after the first. A single buffer of fixed size is
        /// allocated per parse and reused for every token that DetachControl reads.
        /// </summary>
        internal void BuildFile()
        {
            if (instructions == null)
            {
                instructions = new List<Instruction>();

                byte[] buffer = new byte[PaneScopeAspectDesigner.HideSolution(1631303)];

                // The reader walks the SearchMemory bytes of the container. The recursive
                // ParseProcedure overload fills the new list with nested Instruction nodes.
                ClientContext reader = new ClientContext((FormatPackage as ImageCollection).SearchMemory);
                bool isValid = ParseProcedure(instructions, reader, buffer);

                // If the instruction count equals the checked value, the kind of the first
                // instruction decides the condition. Otherwise the condition is a fixed constant.
                if (instructions.Count == PaneScopeAspectDesigner.HideSolution(1631307)
                    ? (int)instructions[PaneScopeAspectDesigner.HideSolution(1631311)].Kind == PaneScopeAspectDesigner.HideSolution(1631315)
                    : PaneScopeAspectDesigner.HideSolution(1631319) != 0)
                {
                    // Replaces the list with the first instruction's child list. That unwraps the
                    // outer node, so Execute runs its contents directly at the top level.
                    instructions = instructions[PaneScopeAspectDesigner.HideSolution(1631323)].Items;
                }
            }
        }

        /// <summary>
        /// Hidden from editor completion. Runs the program once per call: clamp inputs, push,
        /// execute, pop and clamp outputs. The result array length comes from ReduceAspect, not
        /// from the input.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override double[] SplitBookmark(double[] firstContainer)
        {
            OperandStack stack = new OperandStack();

            // The number of inputs read comes from CleanEditor, not from firstContainer.Length.
            // The caller must pass at least that many values, or indexing throws.
            int length = CleanEditor;
            int resultLn = ReduceAspect;

            // Holds one slot per output, filled from the back by the pop loop below.
            double[] result = new double[resultLn];

            // domain bounds each input and range bounds each output. Each value has an upper bound
            // and a lower bound, read at indices derived from its position i.
            double[] domain = UncheckEmulator;
            double[] range = IncreaseDatabase;

            double d;
            for (int i = PaneScopeAspectDesigner.HideSolution(1631327); i < length; i += PaneScopeAspectDesigner.HideSolution(1631355))
            {
                // Clamps each input to its domain bounds. A value above the upper bound becomes
                // that bound, a value below the lower bound becomes that bound, anything else
                // passes through. With bounds 0 and 1: 1.5 becomes 1, -0.2 becomes 0, 0.4 stays
                // 0.4. NaN fails both comparisons, so it passes through unchanged.
                d = firstContainer[i] > domain[PaneScopeAspectDesigner.HideSolution(1631331) * i + PaneScopeAspectDesigner.HideSolution(1631335)] ? domain[PaneScopeAspectDesigner.HideSolution(1631347) * i + PaneScopeAspectDesigner.HideSolution(1631351)] :
                    firstContainer[i] < domain[PaneScopeAspectDesigner.HideSolution(1631339) * i] ? domain[PaneScopeAspectDesigner.HideSolution(1631343) * i] : firstContainer[i];

                // Inputs are pushed in order, so the first input sits deepest and the last sits on
                // top when the program starts.
                stack.Push(d);
            }

            // Makes sure the program is parsed. This is a no-op after the first call.
            BuildFile();
            // The program works on the same stack in place, so whatever it leaves on top becomes
            // the outputs.
            Execute(instructions, stack);

            // Counts down from the last output slot because the program pushes its last output
            // last. If the program left too few values, Pop returns its fixed fallback for the
            // earliest slots instead of throwing.
            for (int i = resultLn - PaneScopeAspectDesigner.HideSolution(1631359); (i < PaneScopeAspectDesigner.HideSolution(1631391) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1631395); i -= PaneScopeAspectDesigner.HideSolution(1631387))
            {
                d = stack.Pop();
                // Clamps each output to its range bounds in the same way as the inputs: over the
                // upper bound takes that bound, under the lower bound takes that bound, and NaN
                // passes through.
                result[i] = d > range[PaneScopeAspectDesigner.HideSolution(1631363) * i + PaneScopeAspectDesigner.HideSolution(1631367)] ? range[PaneScopeAspectDesigner.HideSolution(1631379) * i + PaneScopeAspectDesigner.HideSolution(1631383)] :
                    d < range[PaneScopeAspectDesigner.HideSolution(1631371) * i] ? range[PaneScopeAspectDesigner.HideSolution(1631375) * i] : d;
            }

            return result;
        }

        /// <summary>
        /// Recursive descent parser. It reads tokens until the reader runs dry, a bad token
        /// appears, or a closing token ends this block, and appends one Instruction per token to
        /// target. An opening token creates a child node and recurses into its Items, so nesting in
        /// the bytes becomes nesting in the tree. The return value reports whether parsing stopped
        /// on a valid closing token.
        /// </summary>
        private bool ParseProcedure(List<Instruction> target, ClientContext reader, byte[] buffer)
        {
            bool isValid = PaneScopeAspectDesigner.HideSolution(1631399) != 0;

            int length = PaneScopeAspectDesigner.HideSolution(1631403);
            VectorFactory kind = (VectorFactory)PaneScopeAspectDesigner.HideSolution(1631407);

            Instruction instruction = null;

            while (isValid)
            {
                // DetachControl copies the next token's bytes into buffer and reports its kind. A
                // length below the threshold means no token was read, which ends this level.
                length = reader.DetachControl(buffer, out kind);

                if (length < PaneScopeAspectDesigner.HideSolution(1631411))
                {
                    isValid = PaneScopeAspectDesigner.HideSolution(1631415) != 0;
                    break;
                }

                int token = (int)kind;
                // Splits token kinds at a threshold: value and name tokens sit at or below it,
                // bracket tokens above it.
                bool isLow = token <= PaneScopeAspectDesigner.HideSolution(1631419);

                // The unsigned casts make any negative kind compare as a huge value, so negative
                // kinds never take the number branch.
                if (isLow && (uint)token <= (uint)PaneScopeAspectDesigner.HideSolution(1631423))
                {
                    // Converts the token's bytes in buffer to a double, which becomes the Value of
                    // a number instruction.
                    double value = TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1631447), length);
                    instruction = new Instruction((InstructionKind)PaneScopeAspectDesigner.HideSolution(1631451), value);
                    target.Add(instruction);
                }
                else if (isLow && token == PaneScopeAspectDesigner.HideSolution(1631427))
                {
                    // Decodes the name bytes to a string and looks it up in the operator table.
                    // Only names in the table are accepted.
                    string name = VectorResolver.Allocate.PrintNetwork(buffer, PaneScopeAspectDesigner.HideSolution(1631475), length);
                    int index = Array.IndexOf(userDataDisposed, name);
                    // An unknown name gives index -1. isValid is set to a fixed flag and no
                    // instruction is appended for it.
                    if (index < PaneScopeAspectDesigner.HideSolution(1631479))
                    {
                        isValid = PaneScopeAspectDesigner.HideSolution(1631483) != 0;
                    }
                    else
                    {
                        instruction = new Instruction((InstructionKind)PaneScopeAspectDesigner.HideSolution(1631487), index);
                        target.Add(instruction);
                    }
                }
                else if (!isLow && token == PaneScopeAspectDesigner.HideSolution(1631431))
                {
                    // This bracket kind appends nothing and only sets isValid, which decides
                    // whether the loop goes on.
                    isValid = PaneScopeAspectDesigner.HideSolution(1631443) != 0;
                }
                else if (!isLow && token == PaneScopeAspectDesigner.HideSolution(1631435))
                {
                    // The node is added to target before its body is parsed into its Items, so it
                    // keeps its place ahead of the siblings that follow it. Its kind must be the
                    // one the Instruction constructor allocates Items for, otherwise the recursive
                    // call gets a null list.
                    instruction = new Instruction((InstructionKind)PaneScopeAspectDesigner.HideSolution(1631455), PaneScopeAspectDesigner.ReduceAspect(1631459));
                    target.Add(instruction);
                    ParseProcedure(instruction.Items, reader, buffer);
                }
                else if (!isLow && token == PaneScopeAspectDesigner.HideSolution(1631439))
                {
                    // A closing token appends the end marker as an operator instruction, so
                    // Execute stops at the end of this block. It then returns to the caller that
                    // opened the block.
                    instruction = new Instruction();
                    instruction.Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631467);
                    instruction.Value = Array.IndexOf(userDataDisposed, ImageOptionsAspectDesigner.BuildDomain(181072));
                    target.Add(instruction);
                    return PaneScopeAspectDesigner.HideSolution(1631471) != 0;
                }
                else
                {
                    // Any other token kind sets isValid to a fixed flag without appending
                    // anything.
                    isValid = PaneScopeAspectDesigner.HideSolution(1631491) != 0;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Second parser, which writes into the instructions field as one flat list instead of a
        /// tree. Each conditional reserves four placeholder slots up front. Once both branches are
        /// read and the operator name that follows them is known, those slots are patched with the
        /// operator index, the branch start indices and the end index.
        /// </summary>
        private bool ParseProcedure(ClientContext reader, byte[] buffer)
        {
            bool isValid = PaneScopeAspectDesigner.HideSolution(1631495) != 0;

            int length = PaneScopeAspectDesigner.HideSolution(1631499);
            VectorFactory kind = (VectorFactory)PaneScopeAspectDesigner.HideSolution(1631503);

            Instruction instruction = null;

            // These hold list positions: where the conditional's placeholder slots begin, where
            // the first branch starts, and where the second branch starts. elseIndex stays at its
            // initial value unless a second branch is seen.
            int ifIndex = PaneScopeAspectDesigner.HideSolution(1631507);
            int ifEndIndex = PaneScopeAspectDesigner.HideSolution(1631511);

            int elseIndex = PaneScopeAspectDesigner.HideSolution(1631515);

            while (isValid)
            {
                length = reader.DetachControl(buffer, out kind);

                if (length < PaneScopeAspectDesigner.HideSolution(1631519))
                {
                    isValid = PaneScopeAspectDesigner.HideSolution(1631523) != 0;
                    break;
                }

                int token = (int)kind;
                bool isLow = token <= PaneScopeAspectDesigner.HideSolution(1631527);

                if (isLow && (uint)token <= (uint)PaneScopeAspectDesigner.HideSolution(1631531))
                {
                    double value = TemplateTable.Join(buffer, PaneScopeAspectDesigner.HideSolution(1631555), length);
                    instruction = new Instruction((InstructionKind)PaneScopeAspectDesigner.HideSolution(1631559), value);
                    instructions.Add(instruction);
                }
                else if (isLow && token == PaneScopeAspectDesigner.HideSolution(1631535))
                {
                    string name = VectorResolver.Allocate.PrintNetwork(buffer, PaneScopeAspectDesigner.HideSolution(1631703), length);

                    int index = Array.IndexOf(userDataDisposed, name);

                    if (index < PaneScopeAspectDesigner.HideSolution(1631707))
                    {
                        isValid = PaneScopeAspectDesigner.HideSolution(1631711) != 0;
                    }
                    else
                    {
                        instruction = new Instruction((InstructionKind)PaneScopeAspectDesigner.HideSolution(1631715), index);
                        instructions.Add(instruction);
                    }
                }
                else if (!isLow && token == PaneScopeAspectDesigner.HideSolution(1631539))
                {
                    isValid = PaneScopeAspectDesigner.HideSolution(1631551) != 0;
                }
                else if (!isLow && token == PaneScopeAspectDesigner.HideSolution(1631543))
                {
                    // Worked example: if the list holds 10 entries here, ifIndex is 10 and the
                    // four placeholders take 10 to 13. ifEndIndex becomes 14, where the first
                    // branch's instructions begin.
                    ifIndex = instructions.Count;
                    instructions.Add(new Instruction());
                    instructions.Add(new Instruction());
                    instructions.Add(new Instruction());
                    instructions.Add(new Instruction());

                    ifEndIndex = instructions.Count;

                    // The nested call appends the first branch's body, plus the end marker it adds
                    // on the closing token, directly after the placeholders.
                    isValid = ParseProcedure(reader, buffer);
                    if ((isValid ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1631563))
                    {
                        continue;
                    }

                    // After the first branch, the next token is either another branch (checked
                    // below) or the operator name that decides how the placeholders are patched.
                    length = reader.DetachControl(buffer, out kind);
                    if (length < PaneScopeAspectDesigner.HideSolution(1631567))
                    {
                        isValid = PaneScopeAspectDesigner.HideSolution(1631571) != 0;
                        continue;
                    }

                    if ((int)kind == PaneScopeAspectDesigner.HideSolution(1631575))
                    {
                        // A second branch starts where the list ends now. In the example, a first
                        // body of two values plus its end marker fills 14 to 16, so elseIndex is
                        // 17.
                        elseIndex = instructions.Count;

                        isValid = ParseProcedure(reader, buffer);
                        if ((isValid ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1631579))
                        {
                            continue;
                        }

                        length = reader.DetachControl(buffer, out kind);

                        if (length < PaneScopeAspectDesigner.HideSolution(1631583))
                        {
                            isValid = PaneScopeAspectDesigner.HideSolution(1631587) != 0;
                            continue;
                        }
                    }

                    // Only a name token can close a conditional. Any other kind ends the parse
                    // through the else below.
                    if ((int)kind == PaneScopeAspectDesigner.HideSolution(1631591))
                    {
                        string r = VectorResolver.Allocate.PrintNetwork(buffer, PaneScopeAspectDesigner.HideSolution(1631595), length);

                        // One-branch form: the patched slots record the operator's table index,
                        // where the body starts and where the list ends. The elseIndex test first
                        // decides whether this form is accepted.
                        if (r == ImageOptionsAspectDesigner.BuildDomain(181085))
                        {
                            if ((elseIndex < PaneScopeAspectDesigner.HideSolution(1631599) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1631603))
                            {
                                isValid = PaneScopeAspectDesigner.HideSolution(1631607) != 0;
                                continue;
                            }
                            instructions[ifIndex].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631611);
                            instructions[ifIndex].Value = Array.IndexOf(userDataDisposed, ImageOptionsAspectDesigner.BuildDomain(181085));
                            instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631615)].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631619);
                            instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631623)].Value = ifEndIndex;
                            instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631627)].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631631);
                            instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631635)].Value = instructions.Count;
                        }
                        else
                        {
                            // Two-branch form: requires elseIndex to have been set. The slots
                            // record the operator index, both branch starts and the end index, so
                            // the layout holds everything needed to jump between the branches.
                            if (r == ImageOptionsAspectDesigner.BuildDomain(181090))
                            {
                                if (elseIndex < PaneScopeAspectDesigner.HideSolution(1631639))
                                {
                                    isValid = PaneScopeAspectDesigner.HideSolution(1631643) != 0;
                                    continue;
                                }
                                instructions[ifIndex].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631647);
                                instructions[ifIndex].Value = Array.IndexOf(userDataDisposed, ImageOptionsAspectDesigner.BuildDomain(181090));
                                instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631651)].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631655);
                                instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631659)].Value = elseIndex;
                                instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631663)].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631667);
                                instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631671)].Value = ifEndIndex;
                                instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631675)].Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631679);
                                instructions[ifIndex + PaneScopeAspectDesigner.HideSolution(1631683)].Value = instructions.Count;
                            }
                            else
                            {
                                // A name other than the two conditional operators after a branch
                                // sets isValid to a fixed flag without patching the placeholders.
                                isValid = PaneScopeAspectDesigner.HideSolution(1631687) != 0;
                            }
                        }
                    }
                    else
                    {
                        isValid = PaneScopeAspectDesigner.HideSolution(1631691) != 0;
                    }
                }
                else if (!isLow && token == PaneScopeAspectDesigner.HideSolution(1631547))
                {
                    // Appends the end marker when the closing token arrives, then returns to the
                    // caller that opened this level.
                    instruction = new Instruction();
                    instruction.Kind = (InstructionKind)PaneScopeAspectDesigner.HideSolution(1631695);
                    instruction.Value = Array.IndexOf(userDataDisposed, ImageOptionsAspectDesigner.BuildDomain(181072));
                    instructions.Add(instruction);
                    return PaneScopeAspectDesigner.HideSolution(1631699) != 0;
                }
                else
                {
                    isValid = PaneScopeAspectDesigner.HideSolution(1631719) != 0;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Walks program once from front to back. Number instructions push their Value. Operator
        /// instructions look up their name and dispatch by string comparison. Other kinds,
        /// including child nodes, are skipped where they stand. A child node runs only when a later
        /// conditional operator reaches back to it by a fixed offset from ip. Returning ends only
        /// the current level, so the end marker of a nested block resumes the caller's loop.
        /// </summary>
        private void Execute(List<Instruction> program, OperandStack stack)
        {
            int i = PaneScopeAspectDesigner.HideSolution(1631723);
            int tmp = PaneScopeAspectDesigner.HideSolution(1631727);

            // Scratch registers reused by every operator branch. For binary operators the top of
            // the stack is popped first, so operand2 is normally the top and operand1 the value
            // below it.
            double operand1 = PaneScopeAspectDesigner.ReduceAspect(1631731);
            double operand2 = PaneScopeAspectDesigner.ReduceAspect(1631739);

            bool operand1Bool = PaneScopeAspectDesigner.HideSolution(1631747) != 0;
            bool operand2Bool = PaneScopeAspectDesigner.HideSolution(1631751) != 0;

            for (int ip = PaneScopeAspectDesigner.HideSolution(1631755); ip < program.Count; ip += PaneScopeAspectDesigner.HideSolution(1632115))
            {
                int instructionType = (int)program[ip].Kind;

                // The numeric value of InstructionKind decides this test, so it must match the
                // enum values that ParseProcedure casts into instructions.
                if (instructionType == PaneScopeAspectDesigner.HideSolution(1631759))
                {
                    stack.Push(program[ip].Value);
                }
                else if (instructionType == PaneScopeAspectDesigner.HideSolution(1631763))
                {
                    // Value holds the table index stored by the parser. It is cast back to int to
                    // recover the operator name.
                    string op = userDataDisposed[(int)program[ip].Value];

                    if (op == ImageOptionsAspectDesigner.BuildDomain(181103))
                    {
                        // Replaces the top with its absolute value.
                        stack.Push(Math.Abs(stack.Pop()));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181110))
                    {
                        // Adds the top two values. The pop order does not matter for addition.
                        operand1 = stack.Pop();
                        operand2 = stack.Pop();
                        stack.Push(operand1 + operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181117))
                    {
                        // The tag of the top entry picks logical or bitwise AND. The second
                        // operand is popped the same way whatever its own tag. For the bitwise
                        // case, casting a double to int truncates toward zero, and values outside
                        // the int range give an unspecified int.
                        if (stack.IsBooleanOnTop)
                        {
                            operand1Bool = stack.PopBoolean();
                            operand2Bool = stack.PopBoolean();
                            stack.PushBoolean(operand1Bool && operand2Bool);
                        }
                        else
                        {
                            i = (int)stack.Pop();
                            tmp = (int)stack.Pop();
                            stack.Push(i & tmp);
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181124))
                    {
                        // Pops the top into operand2 and the next into operand1, then calls
                        // Math.Atan2(operand1, operand2), which returns radians between -π and π.
                        // The result is scaled by the ratio of two constants, and a constant is
                        // added when it falls under a threshold.
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        operand1 = Math.Atan2(operand1, operand2) * PaneScopeAspectDesigner.ReduceAspect(1631999) / PaneScopeAspectDesigner.ReduceAspect(1632007);
                        if (operand1 < PaneScopeAspectDesigner.ReduceAspect(1632015))
                        {
                            operand1 += PaneScopeAspectDesigner.ReduceAspect(1632023);
                        }
                        stack.Push(operand1);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181133))
                    {
                        // The top is the shift count and the value below it is shifted. Depending
                        // on how the count compares with two thresholds, the value is shifted
                        // left, shifted right as unsigned so the sign bit is not copied in, or
                        // pushed back unchanged. The count is masked before shifting.
                        tmp = (int)stack.Pop();
                        i = (int)stack.Pop();
                        if (tmp > PaneScopeAspectDesigner.HideSolution(1632031))
                        {
                            stack.Push(i << (tmp & PaneScopeAspectDesigner.HideSolution(1632035)));
                        }
                        else
                        {
                            if (tmp < PaneScopeAspectDesigner.HideSolution(1632039))
                            {
                                stack.Push((uint)i >> (tmp & PaneScopeAspectDesigner.HideSolution(1632043)));
                            }
                            else
                            {
                                stack.Push(i);
                            }
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181150))
                    {
                        operand1 = stack.Pop();
                        // Rounds the top up toward positive infinity: 1.2 becomes 2 and -1.2
                        // becomes -1.
                        stack.Push(Math.Ceiling(operand1));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181165))
                    {
                        // Pops a count n and appends copies of the top n entries. See
                        // OperandStack.Copy.
                        stack.Copy();
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181174))
                    {
                        operand1 = stack.Pop();
                        // Math.Cos works in radians, so the operand is first scaled by the ratio
                        // of two constants.
                        stack.Push(Math.Cos(operand1 * PaneScopeAspectDesigner.ReduceAspect(1632047) / PaneScopeAspectDesigner.ReduceAspect(1632055)));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181181))
                    {
                        // Pop then Push leaves the value in place but replaces its tag with the
                        // one Push always records. On an empty stack the fallback value of Pop
                        // gets pushed.
                        stack.Push(stack.Pop());
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181188))
                    {
                        stack.Push(stack.Pop());
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181195))
                    {
                        // Divides the lower value by the top. Floating division by zero gives
                        // infinity or NaN instead of throwing.
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        stack.Push(operand1 / operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(48554))
                    {
                        // Duplicates the top entry together with its tag. Does nothing when the
                        // stack is too small.
                        stack.Duplicate();
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181202))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Pushes a boolean for exact equality. NaN never equals anything,
                        // including itself.
                        stack.PushBoolean(operand1 == operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181207))
                    {
                        // Swaps the top two entries together with their tags.
                        stack.Exchange();
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181216))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Raises the lower value to the power of the top.
                        stack.Push(Math.Pow(operand1, operand2));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(21389))
                    {
                        // Pushes a fixed boolean constant.
                        stack.PushBoolean(PaneScopeAspectDesigner.HideSolution(1632063) != 0);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181223))
                    {
                        operand1 = stack.Pop();
                        // Rounds the top down toward negative infinity: -1.2 becomes -2.
                        stack.Push(Math.Floor(operand1));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181234))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Tests whether operand1 is not at least operand2 and compares that result
                        // to a constant before pushing the boolean. A NaN operand makes the inner
                        // test true.
                        stack.PushBoolean((!(operand1 >= operand2) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1632067));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181239))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Pushes whether the lower value is greater than the top.
                        stack.PushBoolean(operand1 > operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181244))
                    {
                        tmp = (int)stack.Pop();
                        i = (int)stack.Pop();
                        // Integer division truncates toward zero, so -7 / 2 gives -3. A zero
                        // divisor throws DivideByZeroException, unlike the floating division
                        // above.
                        stack.Push(i / tmp);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181253))
                    {
                        // Pops an index and pushes a copy of the entry that far below the top. See
                        // OperandStack.Index.
                        stack.Index();
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181264))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Same pattern as above but built on operand1 <= operand2, with the
                        // negated result compared to a constant.
                        stack.PushBoolean((!(operand1 <= operand2) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1632071));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181269))
                    {
                        operand1 = stack.Pop();
                        // Natural logarithm: zero gives negative infinity and a negative operand
                        // gives NaN.
                        stack.Push(Math.Log(operand1));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181274))
                    {
                        operand1 = stack.Pop();
                        // Base-10 logarithm, with the same zero and negative cases as Math.Log.
                        stack.Push(Math.Log10(operand1));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181281))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Pushes whether the lower value is less than the top.
                        stack.PushBoolean(operand1 < operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181286))
                    {
                        tmp = (int)stack.Pop();
                        i = (int)stack.Pop();
                        // The sign of the integer remainder follows the dividend: -7 % 3 gives -1.
                        // A zero divisor throws.
                        stack.Push(i % tmp);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181293))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Multiplies the top two values.
                        stack.Push(operand1 * operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181300))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Compares the equality result to a constant before pushing, which yields
                        // a boolean derived from exact equality.
                        stack.PushBoolean((operand1 == operand2 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1632075));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181305))
                    {
                        operand1 = stack.Pop();
                        // Negates the top value.
                        stack.Push(-operand1);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181312))
                    {
                        // The tag of the top picks the form. A boolean is compared to a constant
                        // and pushed back as a boolean. A number becomes its bitwise complement,
                        // so ~5 gives -6.
                        if (stack.IsBooleanOnTop)
                        {
                            operand1Bool = stack.PopBoolean();
                            stack.PushBoolean((operand1Bool ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1632079));
                        }
                        else
                        {
                            i = (int)stack.Pop();
                            stack.Push(~i);
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181319))
                    {
                        if (stack.IsBooleanOnTop)
                        {
                            operand1Bool = stack.PopBoolean();
                            operand2Bool = stack.PopBoolean();
                            // Logical OR for a boolean on top, bitwise OR otherwise. Only the
                            // top's tag is checked.
                            stack.PushBoolean(operand1Bool || operand2Bool);
                        }
                        else
                        {
                            i = (int)stack.Pop();
                            tmp = (int)stack.Pop();
                            stack.Push(i | tmp);
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181324))
                    {
                        // Discards the top. On an empty stack this does nothing, because Pop
                        // returns its fallback.
                        stack.Pop();
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181331))
                    {
                        // The top is the shift amount and the entry below it is the number of
                        // entries to rotate. Both are popped before the rotation.
                        tmp = (int)stack.Pop();
                        i = (int)stack.Pop();
                        stack.Roll(i, tmp);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(33962))
                    {
                        operand1 = stack.Pop();
                        // Math.Round defaults to banker's rounding: 2.5 becomes 2 and 3.5 becomes
                        // 4.
                        stack.Push(Math.Round(operand1));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181340))
                    {
                        operand1 = stack.Pop();
                        // Same conversion to radians as the cosine branch, through the ratio of
                        // two constants.
                        stack.Push(Math.Sin(operand1 * PaneScopeAspectDesigner.ReduceAspect(1632083) / PaneScopeAspectDesigner.ReduceAspect(1632091)));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181347))
                    {
                        operand1 = stack.Pop();
                        // Square root. A negative operand gives NaN.
                        stack.Push(Math.Sqrt(operand1));
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181356))
                    {
                        operand2 = stack.Pop();
                        operand1 = stack.Pop();
                        // Subtracts the top from the value below it: with 5 then 2 pushed, the
                        // result is 3.
                        stack.Push(operand1 - operand2);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(32757))
                    {
                        // Pushes the other fixed boolean constant.
                        stack.PushBoolean(PaneScopeAspectDesigner.HideSolution(1632099) != 0);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181363))
                    {
                        operand1 = stack.Pop();
                        // The int cast truncates toward zero, so -2.7 becomes -2, and the result
                        // is pushed back as a number.
                        stack.Push((int)operand1);
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181380))
                    {
                        // Logical XOR for a boolean on top, bitwise XOR otherwise.
                        if (stack.IsBooleanOnTop)
                        {
                            operand1Bool = stack.PopBoolean();
                            operand2Bool = stack.PopBoolean();
                            stack.PushBoolean(operand1Bool ^ operand2Bool);
                        }
                        else
                        {
                            i = (int)stack.Pop();
                            tmp = (int)stack.Pop();
                            stack.Push(i ^ tmp);
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181085))
                    {
                        // One-branch conditional. Pops a condition and, when it is true, runs the
                        // Items of the instruction a fixed distance before this one, which is the
                        // node the parser created for the body. That node must have a non-null
                        // Items list. The body shares the same stack, and its own end marker
                        // returns only from the nested call.
                        operand1Bool = stack.PopBoolean();
                        if (operand1Bool)
                        {
                            Execute(program[ip - PaneScopeAspectDesigner.HideSolution(1632103)].Items, stack);
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181090))
                    {
                        // Two-branch conditional. The two bodies sit at two fixed distances before
                        // this instruction, and exactly one of them runs on the shared stack
                        // depending on the popped condition.
                        operand1Bool = stack.PopBoolean();
                        if (operand1Bool)
                        {
                            Execute(program[ip - PaneScopeAspectDesigner.HideSolution(1632107)].Items, stack);
                        }
                        else
                        {
                            Execute(program[ip - PaneScopeAspectDesigner.HideSolution(1632111)].Items, stack);
                        }
                    }
                    else if (op == ImageOptionsAspectDesigner.BuildDomain(181072))
                    {
                        // The end marker stops this level, which ends the current block or the
                        // whole program at the top.
                        return;
                    }
                    else
                    {
                        // An unrecognised name also stops this level silently instead of throwing.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// One program node. It holds a kind, a numeric value (a number, an operator table index or
        /// a position), and a child list. Only the two-argument constructor can create the child
        /// list, and only for one kind. The parameterless constructor leaves kind at the enum
        /// default Boolean, value at 0 and items null until a caller sets the fields.
        /// </summary>
        class Instruction
        {
            private InstructionKind kind;
            private double value;
            private List<Instruction> items;

            internal Instruction()
            {
            }

            internal Instruction(InstructionKind kind, double value)
            {
                this.kind = kind;
                // The child list is allocated only for this kind, so any code that reads Items
                // must deal with instructions of this kind.
                if ((int)kind == PaneScopeAspectDesigner.HideSolution(2976561))
                {
                    items = new List<Instruction>();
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

            /// <summary>
            /// Read-only. The list can only come from the constructor, although callers can add to
            /// the returned list, as the parser does.
            /// </summary>
            internal List<Instruction> Items
            {
                get
                {
                    return items;
                }
            }

            /// <summary>
            /// Builds readable text for debugging, chosen by kind. An operator shows its table
            /// name, a number and a boolean are formatted from value, and a block shows its child
            /// count, which reads items.
            /// </summary>
            public override string ToString()
            {
                string str = "";
                switch (kind)
                {
                    case InstructionKind.Operator:
                        str = userDataDisposed[(int)value];
                        break;
                    case InstructionKind.Number:
                        str = String.Format(ImageOptionsAspectDesigner.BuildDomain(795238), value);
                        break;
                    case InstructionKind.Boolean:
                        // A boolean is stored as a number, so its display compares value with a
                        // constant and formats the resulting bool.
                        str = String.Format(ImageOptionsAspectDesigner.BuildDomain(21116), (value == PaneScopeAspectDesigner.ReduceAspect(2976549) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976557));
                        break;
                    case InstructionKind.Block:
                        str = String.Format(ImageOptionsAspectDesigner.BuildDomain(795255), items.Count);
                        break;
                    default:
                        str = String.Format(ImageOptionsAspectDesigner.BuildDomain(795288), kind, value);
                        break;
                }
                return str;
            }
        }

        /// <summary>
        /// Stack of doubles where each entry also carries a one-byte type tag, kept in two parallel
        /// lists. Every push appends to both lists and raises count, and every pop removes from
        /// both and lowers it, so values, types and count always agree. Booleans are stored as
        /// numbers and told apart only by their tag.
        /// </summary>
        class OperandStack
        {
            private List<double> values;
            private List<byte> types;
            private int count;

            internal OperandStack()
            {
                values = new List<double>();
                types = new List<byte>();
                // count is initialised from a fixed value, and every later change to it is paired
                // with a change to both lists.
                count = PaneScopeAspectDesigner.HideSolution(2976809);
            }

            internal void Push(double value)
            {
                values.Add(value);
                types.Add((byte)PaneScopeAspectDesigner.HideSolution(2976565));
                count += PaneScopeAspectDesigner.HideSolution(2976569);
            }

            internal void PushBoolean(bool value)
            {
                // true and false are stored as two numeric constants and tagged differently from
                // numbers. PopBoolean turns them back into bool by comparing the stored value with
                // a threshold.
                values.Add(value ? PaneScopeAspectDesigner.HideSolution(2976577) : PaneScopeAspectDesigner.HideSolution(2976573));
                types.Add((byte)PaneScopeAspectDesigner.HideSolution(2976581));
                count += PaneScopeAspectDesigner.HideSolution(2976585);
            }

            /// <summary>
            /// Removes and returns the top value whatever its tag, so popping a boolean yields its
            /// numeric encoding. When the count test fails it returns a fixed fallback instead of
            /// throwing, which lets programs that underflow keep running.
            /// </summary>
            internal double Pop()
            {
                if ((count > PaneScopeAspectDesigner.HideSolution(2976589) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976593))
                {
                    return PaneScopeAspectDesigner.ReduceAspect(2976597);
                }

                double d = values[count - PaneScopeAspectDesigner.HideSolution(2976605)];
                values.RemoveAt(count - PaneScopeAspectDesigner.HideSolution(2976609));
                types.RemoveAt(count - PaneScopeAspectDesigner.HideSolution(2976613));
                count -= PaneScopeAspectDesigner.HideSolution(2976617);
                return d;
            }

            /// <summary>
            /// Copies the top value and its tag. The count test turns the call into a no-op on a
            /// stack that is too small.
            /// </summary>
            internal void Duplicate()
            {
                if ((count > PaneScopeAspectDesigner.HideSolution(2976621) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976625))
                {
                    return;
                }

                values.Add(values[count - PaneScopeAspectDesigner.HideSolution(2976629)]);
                types.Add(types[count - PaneScopeAspectDesigner.HideSolution(2976633)]);
                count += PaneScopeAspectDesigner.HideSolution(2976637);
            }

            /// <summary>
            /// Swaps two entries at fixed distances from the top, moving values and tags together
            /// so each tag stays with its value.
            /// </summary>
            internal void Exchange()
            {
                if ((count > PaneScopeAspectDesigner.HideSolution(2976641) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976645))
                {
                    return;
                }

                double op1 = values[count - PaneScopeAspectDesigner.HideSolution(2976649)];
                double op2 = values[count - PaneScopeAspectDesigner.HideSolution(2976653)];

                values[count - PaneScopeAspectDesigner.HideSolution(2976657)] = op2;
                values[count - PaneScopeAspectDesigner.HideSolution(2976661)] = op1;

                byte t1 = types[count - PaneScopeAspectDesigner.HideSolution(2976665)];
                byte t2 = types[count - PaneScopeAspectDesigner.HideSolution(2976669)];

                types[count - PaneScopeAspectDesigner.HideSolution(2976673)] = t2;
                types[count - PaneScopeAspectDesigner.HideSolution(2976677)] = t1;
            }

            /// <summary>
            /// Pops an index, which lowers count, then checks it against the new count. An index
            /// that is negative or not below that count pushes nothing, and the popped index is
            /// still gone. Otherwise the chosen entry is copied onto the top with its tag.
            /// </summary>
            internal void Index()
            {
                int i = (int)Pop();
                if (i < 0 || i >= count)
                {
                    return;
                }

                values.Add(values[count - i - PaneScopeAspectDesigner.HideSolution(2976681)]);
                types.Add(types[count - i - PaneScopeAspectDesigner.HideSolution(2976685)]);
                count += PaneScopeAspectDesigner.HideSolution(2976689);
            }

            /// <summary>
            /// Pops n. A value of n equal to count is accepted, so the whole remaining stack can be
            /// copied. The source start values.Count - n is computed once before appending, so the
            /// new entries do not move the block being read and the copies keep their original
            /// order.
            /// </summary>
            internal void Copy()
            {
                int i = (int)Pop();
                if (i < 0 || i > count)
                {
                    return;
                }

                int length = values.Count - i;
                for (int ip = PaneScopeAspectDesigner.HideSolution(2976693); ip < i; ip += PaneScopeAspectDesigner.HideSolution(2976701))
                {
                    values.Add(values[length + ip]);
                    types.Add(types[length + ip]);
                    count += PaneScopeAspectDesigner.HideSolution(2976697);
                }
            }

            /// <summary>
            /// Any stored value above the threshold counts as true, so a plain number can be
            /// consumed as a condition. The count test returns a fixed flag instead of throwing.
            /// </summary>
            internal bool PopBoolean()
            {
                if ((count > PaneScopeAspectDesigner.HideSolution(2976705) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976709))
                {
                    return PaneScopeAspectDesigner.HideSolution(2976713) != 0;
                }

                double d = values[count - PaneScopeAspectDesigner.HideSolution(2976717)];
                values.RemoveAt(count - PaneScopeAspectDesigner.HideSolution(2976721));
                types.RemoveAt(count - PaneScopeAspectDesigner.HideSolution(2976725));
                count -= PaneScopeAspectDesigner.HideSolution(2976729);
                return d > PaneScopeAspectDesigner.ReduceAspect(2976733);
            }

            /// <summary>
            /// Checks only the top entry's tag. On a stack too small for the count test it returns
            /// a fixed flag, which sends AND, OR, NOT and XOR to either the logical or the bitwise
            /// path.
            /// </summary>
            internal bool IsBooleanOnTop
            {
                get
                {
                    if ((count > PaneScopeAspectDesigner.HideSolution(2976741) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976745))
                    {
                        return PaneScopeAspectDesigner.HideSolution(2976749) != 0;
                    }

                    return types[count - PaneScopeAspectDesigner.HideSolution(2976753)] == PaneScopeAspectDesigner.HideSolution(2976757);
                }
            }

            /// <summary>
            /// Rotates the top n entries by j positions. n is capped at the stack size, and values
            /// and tags move together.
            /// </summary>
            internal void Roll(int n, int j)
            {
                if (n == PaneScopeAspectDesigner.HideSolution(2976761))
                {
                    return;
                }

                // values.Count equals count by the stack invariant, so this caps n at the current
                // depth.
                if (n > values.Count)
                {
                    n = values.Count;
                }

                if (n <= 0)
                {
                    return;
                }

                // The shift is reduced modulo n so extra full turns are skipped: with n = 3, j = 7
                // becomes 1.
                if ((j < PaneScopeAspectDesigner.HideSolution(2976765) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(2976769))
                {
                    j %= n;
                }
                else
                {
                    // For the other sign the magnitude is reduced modulo n. When that remainder
                    // passes the unsigned test it becomes n minus itself, turning a rotation one
                    // way into the equal number of passes the other way. With n = 3 and j = -4 the
                    // remainder is 1, and it becomes 2 if replaced.
                    j = -j % n;
                    if ((uint)j > (uint)PaneScopeAspectDesigner.HideSolution(2976773))
                    {
                        j = n - j;
                    }
                }

                // Each pass lifts one entry near the top, shifts the entries of the window up one
                // slot, and drops the lifted entry at count - n, the bottom of the window. j
                // passes give the full rotation, at a cost proportional to n times j.
                for (int i = PaneScopeAspectDesigner.HideSolution(2976777); i < j; i += PaneScopeAspectDesigner.HideSolution(2976805))
                {
                    double op = values[count - PaneScopeAspectDesigner.HideSolution(2976781)];
                    byte b = types[count - PaneScopeAspectDesigner.HideSolution(2976785)];

                    for (int ip = count - PaneScopeAspectDesigner.HideSolution(2976789); ip > count - n; ip -= PaneScopeAspectDesigner.HideSolution(2976801))
                    {
                        values[ip] = values[ip - PaneScopeAspectDesigner.HideSolution(2976793)];
                        types[ip] = types[ip - PaneScopeAspectDesigner.HideSolution(2976797)];
                    }

                    values[count - n] = op;
                    types[count - n] = b;
                }
            }
        }

        /// <summary>
        /// The numeric values matter. ParseProcedure and Execute cast fixed numbers to and from
        /// this enum, so renumbering a member changes which instructions the parser creates and
        /// which kinds the executor acts on. ToString depends only on the names.
        /// </summary>
        enum InstructionKind
        {
            Boolean = 0,
            Number = 1,
            Operator = 2,
            Block = 3,
        }
    }
}
