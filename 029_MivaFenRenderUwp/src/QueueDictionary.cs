/*
 * Sits between a source command stream and a generator. FormatBitmap pulls commands from the
 * source, feeds each run of vertices to the generator, then returns the generator's output one
 * vertex per call. A three-state machine keeps its place between calls, and lastCommand, startX
 * and startY carry the command and point that begin the next run. EditOptions must supply both
 * objects before ProcessCondition or FormatBitmap is called; ProcessCondition rewinds the source
 * to a path and restarts the machine.
 */
namespace MivaFen.Render.Uwp
{
    class QueueDictionary : ActivityDictionary
    {
        enum State
        {
            Initial = 0,
            Accumulate = 1,
            Generate = 2

        };

        ActivityDictionary source;
        ContextResolver generator;
        State status;
        /// <summary>
        /// Command that opened the pending run, or 0 after a run ended on a RegisterOutline
        /// command; tested at the top of Accumulate.
        /// </summary>
        int lastCommand;
        /// <summary>
        /// Start point of the next run, written by the first read in Initial or by a command that
        /// passes IncreaseXmlFile.
        /// </summary>
        double startX;
        double startY;


        internal QueueDictionary() { }

        internal void EditOptions(ActivityDictionary source, ContextResolver generator)
        {
            this.source = source;
            this.generator = generator;
        }

        internal override void ProcessCondition(int pathId)
        {
            this.source.ProcessCondition(pathId);
            this.status = State.Initial;
        }

        internal override int FormatBitmap(ref double x, ref double y)
        {
            int command = 0;
            bool done = false;

            while (!done)
            {
                switch (status)
                {
                    case State.Initial:
                        // Only the first read after a rewind lands here; the point goes into
                        // startX and startY, not into the caller's x and y.
                        this.lastCommand = this.source.FormatBitmap(ref startX, ref startY);
                        status = State.Accumulate;
                        break;
                    case State.Accumulate:
                        // A pending command that passes RegisterOutline returns 0 and leaves the
                        // state in Accumulate, so later calls return 0 as well.
                        if (FunctionLoader.RegisterOutline(this.lastCommand))
                            return 0;

                        // The generator is reset and seeded with the stored start point under
                        // command 1 before the rest of the run is added.
                        this.generator.EnableAspect();
                        this.generator.PublishPlugin(this.startX, this.startY, 1);

                        bool addLast = false;

                        while (true)
                        {
                            command = this.source.FormatBitmap(ref x, ref y);

                            // Commands that pass none of the three tests are read and dropped, and
                            // the loop keeps reading.
                            if (FunctionLoader.EditOptions(command))
                            {
                                this.lastCommand = command;

                                // This command starts the next run, so it is not published here;
                                // its point and code are kept for the next Accumulate pass.
                                if (FunctionLoader.IncreaseXmlFile(command))
                                {
                                    this.startX = x;
                                    this.startY = y;
                                    break;
                                }

                                this.generator.PublishPlugin(x, y, command);
                            }
                            else if (FunctionLoader.RegisterOutline(command))
                            {
                                this.lastCommand = 0; break;
                            }
                            else if (FunctionLoader.ResolveControl(command))
                            {
                                // A ResolveControl command closes the run and is itself published
                                // after the loop, with its point.
                                addLast = true;
                                break;
                            }
                        }

                        if (addLast)
                            this.generator.PublishPlugin(x, y, command);
                        this.generator.LoadActivity(0);
                        status = State.Generate;

                        break;
                    case State.Generate:
                        command = this.generator.ViewBuilder(ref x, ref y);

                        // When the generator returns a RegisterOutline command, control goes back
                        // to Accumulate within the same call to build the next run; any other
                        // command is returned with its x and y.
                        if (FunctionLoader.RegisterOutline((command)))
                        {
                            status = State.Accumulate;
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
