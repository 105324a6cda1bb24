/*
 * Acts as a pull-based path stage: each DeletePlugin call returns one command that generator
 * produced from one subpath of source. In the Generate state it reads a subpath's commands from
 * source and hands them to generator. It then switches to Emit and returns generator's output
 * until that reports the stop command, after which it goes back for the next subpath. UpdateDialog
 * must wire source and generator before ChangeAction rewinds the source and restarts the cycle.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class SolutionToken : ConnectionLayout
    {
        // States
        private enum State
        {
            ReadStart = 0,
            Generate = 1,
            Emit = 2
        }

        private ConnectionLayout source;
        private ConditionService generator;
        private State state;
        /// <summary>
        /// Last command read from source. A move that ended the previous subpath is kept here, with
        /// its point in startX/startY, so the next subpath starts from it.
        /// </summary>
        private int lastCommand;
        private double startX;
        private double startY;

        internal SolutionToken()
        {
        }

        internal void UpdateDialog(ConnectionLayout source, ConditionService generator)
        {
            this.source = source;
            this.generator = generator;
        }

        internal override void ChangeAction(int pathId)
        {
            source.ChangeAction(pathId);
            state = State.ReadStart;
        }

        internal override int DeletePlugin(ref double x, ref double y)
        {
            int command = 0;
            bool done = false;

            while (!done)
            {
                switch (state)
                {
                    // Reads the first command and its point from source; nothing is passed on
                    // until Generate.
                    case State.ReadStart:
                        lastCommand = source.DeletePlugin(ref startX, ref startY);
                        state = State.Generate;
                        break;
                    case State.Generate:
                        if (DialogInfo.ChangeContext(lastCommand))
                        {
                            return 0;
                        }
                        // The generator is given the saved start point before the loop reads the
                        // remaining commands.
                        generator.ViewDomain();
                        generator.ExtractMethod(startX, startY, 1);
                        while (true)
                        {
                            command = source.DeletePlugin(ref x, ref y);
                            if (DialogInfo.QuoteDrive(command))
                            {
                                lastCommand = command;
                                // A move ends the current subpath without being sent on and
                                // becomes the start of the next one.
                                if (DialogInfo.OpenConfig(command))
                                {
                                    startX = x;
                                    startY = y;
                                    break;
                                }
                                else
                                {
                                    generator.ExtractMethod(x, y, command);
                                }
                            }
                            else if (DialogInfo.ChangeContext(command))
                            {
                                lastCommand = 0;
                                break;
                            }
                            else if (DialogInfo.RebuildProject(command))
                            {
                                generator.ExtractMethod(x, y, command);
                                break;
                            }
                        }
                        // The generator is rewound so that Emit reads its output from the
                        // beginning.
                        generator.UnregisterDeployment(0);
                        state = State.Emit;
                        break;
                    case State.Emit:
                        command = generator.GenerateBookmark(ref x, ref y);
                        // When the generator is exhausted, Generate runs again on the next subpath
                        // within the same call.
                        if (DialogInfo.ChangeContext(command))
                        {
                            state = State.Generate;
                        }
                        else
                        {
                            done = true;
                        }
                        break;
                }
            }

            return command;
        }
    }
}
