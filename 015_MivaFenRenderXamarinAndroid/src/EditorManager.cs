/*
 * Pulls vertices from a source stream one path at a time, feeds each path into a generator, and
 * then hands out the generator's output vertices before it reads the next path. A three-step state
 * machine drives SplitToolbar. ReadStart fetches the opening command and point. ReadPath collects
 * one path up to the next move, stop or other ending command. Emit drains the generator until it
 * signals stop. OrderPartition must supply the source and generator first, and SplitVector rewinds
 * the source and restarts the machine.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class EditorManager : TreeNodeDesigner
    {
        private enum ReadState : int
        {
            ReadStart,

            ReadPath,

            Emit
        }

        TreeNodeDesigner source;

        DatabaseFactory generator;

        ReadState state;

        /// <summary>
        /// Command that ended the last path read; ReadPath tests it for stop before it starts
        /// another path.
        /// </summary>
        int lastCommand;

        /// <summary>
        /// Point of the move that will open the next path, saved when ReadPath meets it.
        /// </summary>
        double startX;

        double startY;

        internal EditorManager()
        {
        }

        /// <summary>
        /// Must run before SplitVector or SplitToolbar, because both dereference these two fields.
        /// </summary>
        internal void OrderPartition(TreeNodeDesigner source, DatabaseFactory generator)
        {
            this.source = source;

            this.generator = generator;
        }

        internal override void SplitVector(int index)
        {
            this.source.SplitVector(index);

            // Restarting at ReadStart makes the next SplitToolbar call take the rewound source's
            // first command as the path start.
            this.state = EditorManager.ReadState.ReadStart;
        }

        /// <summary>
        /// Returns the next converted command with its point in x and y, or 0 once a stop is met
        /// before a path; x and y also serve as scratch while a path is read.
        /// </summary>
        internal override int SplitToolbar(ref double x, ref double y)
        {
            int ereturn = 0;

            bool eloop = false;

            while(!eloop)
            {
                switch(state)
                {
                    case EditorManager.ReadState.ReadStart:
                        {
                            lastCommand = this.source.SplitToolbar(ref startX, ref startY);

                            state = EditorManager.ReadState.ReadPath;
                        }
                        break;
                    case EditorManager.ReadState.ReadPath:
                        {
                            // A stop left over from the last read ends the stream, and 0 is
                            // returned without emitting anything more.
                            if(SymbolDictionary.IncreaseTreeNode(lastCommand))
                            {
                                return 0;
                            }

                            this.generator.SearchPlugin();

                            // Each path opens at the saved start point with command 1, whatever
                            // command the source gave that point.
                            this.generator.CloneContext(startX, startY, 1);

                            bool pathEnded = false;

                            while(true)
                            {
                                ereturn = this.source.SplitToolbar(ref x, ref y);

                                if(SymbolDictionary.DisableIcon(ereturn))
                                {
                                    lastCommand = ereturn;

                                    // A move belongs to the next path, so it is kept in startX,
                                    // startY and lastCommand rather than passed to the generator.
                                    if(SymbolDictionary.ReduceActivity(ereturn))
                                    {
                                        startX = x;

                                        startY = y;

                                        pathEnded = true;

                                        break;
                                    }

                                    this.generator.CloneContext(x, y, ereturn);
                                }
                                else if(SymbolDictionary.IncreaseTreeNode(ereturn))
                                {
                                    // lastCommand is cleared to 0 so the next ReadPath pass tests
                                    // that value for stop instead of reusing this command.
                                    lastCommand = 0;

                                    pathEnded = true;

                                    break;
                                }
                                else if(SymbolDictionary.DisableComponent(ereturn))
                                {
                                    // A command that passes DisableComponent ends the path with
                                    // pathEnded false, so it is forwarded to the generator below;
                                    // commands matching none of the three tests are skipped.
                                    break;
                                }
                            }

                            if(!pathEnded)
                            {
                                this.generator.CloneContext(x, y, ereturn);
                            }

                            // NavigateContext(0) is called once per collected path, just before
                            // Emit starts draining the generator.
                            this.generator.NavigateContext(0);

                            state = EditorManager.ReadState.Emit;
                        }
                        break;
                    case EditorManager.ReadState.Emit:
                        {
                            ereturn = this.generator.BuildOptions(ref x, ref y);

                            // Stop from the generator means this path is used up, so control
                            // returns to ReadPath for the next one; any other command leaves the
                            // loop and is returned with its point.
                            if(SymbolDictionary.IncreaseTreeNode(ereturn))
                            {
                                state = EditorManager.ReadState.ReadPath;
                            }
                            else
                            {
                                eloop = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            return ereturn;
        }
    }
}
