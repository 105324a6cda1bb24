/*
 * Pulls commands from a source Vector, hands each subpath to an OutlineDictionary generator, and
 * returns what the generator produces, one point per RemoveFunction call. ExtractTemplate sets
 * both ends and ListOutline rewinds the source. After that, a state machine alternates between
 * collecting one subpath and draining the generator until the source returns 0.
 */
namespace MivaFen.Render.Mono
{
    internal class VectorInvoker : Vector
    {
        enum Status
        {
            Initial,

            Accumulate,

            Generate
        }


        Vector source;
        OutlineDictionary generator;
        Status status;
        /// <summary>
        /// Last command read from the source during collection, 0 once the source is exhausted;
        /// startX and startY keep the point that will begin the next subpath.
        /// </summary>
        int lastCommand;
        double startX;
        double startY;

        internal VectorInvoker()
        {
        }

        internal void ExtractTemplate(Vector source, OutlineDictionary generator)
        {
            this.source = source;
            this.generator = generator;
        } //end method

        internal override void ListOutline(int pathId)
        {
            this.source.ListOutline(pathId);
            this.status = Status.Initial;
        } //end method

        /// <summary>
        /// Loops through state changes until a generated point is ready; when the generator's
        /// output runs out, it goes back to collecting the next subpath.
        /// </summary>
        internal override int RemoveFunction(ref double x, ref double y)
        {
            int command = 0;
            bool done = false;
            while (done == false)
            {
                switch (this.status)
                {
                    case Status.Initial:
                        lastCommand = this.source.RemoveFunction(ref startX, ref startY);
                        this.status = Status.Accumulate;
                        break;
                    case Status.Accumulate:
                        if (RegistryInfo.ToggleAspect(lastCommand))
                        {
                            return 0;
                        } //end if
                        // Each subpath starts from a cleared generator and the saved start point
                        // sent as command 1.
                        this.generator.ConnectAddin();
                        this.generator.LoadConnection(startX, startY, 1);
                        while (true)
                        {
                            command = this.source.RemoveFunction(ref x, ref y);
                            // A command of 1 begins the next subpath, so its point is saved rather
                            // than sent and collection stops. Values 2–14 go to the generator, 0
                            // ends the source, a command FreeStore accepts is sent and ends the
                            // subpath, and any other command is skipped.
                            if (RegistryInfo.ExtractTemplate(command))
                            {
                                lastCommand = command;
                                if (RegistryInfo.ReduceAssistant(command))
                                {
                                    startX = x;
                                    startY = y;
                                    break;
                                }

                                this.generator.LoadConnection(x, y, command);
                            }
                            else
                            {
                                if (RegistryInfo.ToggleAspect(command))
                                {
                                    lastCommand = 0;
                                    break;
                                }
                                else if (RegistryInfo.FreeStore(command))
                                {
                                    this.generator.LoadConnection(x, y, command);
                                    break;
                                }//end if
                            }//end else
                        } //end while
                        // Finishes the collected subpath before output is requested from it.
                        this.generator.DisableStream(0);
                        this.status = Status.Generate;
                        break;
                    case Status.Generate:
                        command = this.generator.FormatAssembly(ref x, ref y);
                        if (RegistryInfo.ToggleAspect(command))
                        {
                            this.status = Status.Accumulate;
                        }
                        else
                        {
                            done = true;
                        } //end if
                        break;
                    default:
                        break;
                } //end switch
            } //end while
            return command;
        } //end method
    } //Class
}
