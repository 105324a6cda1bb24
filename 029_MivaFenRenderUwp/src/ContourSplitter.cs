/*
 * Splits the vertex stream of an attached source into contours and passes each contour through a
 * generator before returning it. Vertex reads source vertices into the generator until the next
 * move-to, an end-poly or a stop, then returns the generator's output, and repeats. The start
 * point of the next contour is carried in startX/startY between passes. Attach must come before
 * Rewind, and Rewind before Vertex.
 */
using MivaFen.Rendering.Core;
using In = MivaFen.Rendering.Core;


namespace MivaFen.Render.Uwp
{
    class ContourSplitter : VertexSource
    {
        enum Status
        {
            Initial,
            Accumulate,
            Generate
        }

        VertexSource source;
        VertexGenerator generator;
        /// <summary>
        /// Initial reads one vertex as the first start point; Accumulate fills the generator;
        /// Generate returns its output.
        /// </summary>
        Status status;
        /// <summary>
        /// Last command read from the source; the Accumulate pass returns 0 once IsStop accepts it.
        /// </summary>
        int lastCommand;
        double startX;
        double startY;

        internal ContourSplitter()
        {
        }

        internal void Attach(VertexSource source, VertexGenerator generator)
        {
            this.source = source;
            this.generator = generator;
        }

        internal override void Rewind(int pathId)
        {
            source.Rewind(pathId);

            // Makes the next Vertex call read the first start point again.
            status = Status.Initial;
        }

        internal override int Vertex(ref double x, ref double y)
        {
            int command = 0;
            bool done = false;

            while (!done)
            {
                switch (status)
                {
                    case Status.Initial:
                        {
                            lastCommand = source.Vertex(ref startX, ref startY);

                            status = Status.Accumulate;
                        }
                        break;
                    case Status.Accumulate:
                        {
                            if (PathCommands.IsStop(lastCommand))
                                return 0;

                            // Each contour starts from an emptied generator, so the previous
                            // contour's vertices are discarded.
                            generator.RemoveAll();

                            //start segment
                            generator.AddVertex(startX, startY, 1);

                            while (true)
                            {
                                command = source.Vertex(ref x, ref y);

                                if (PathCommands.IsVertex(command))
                                {
                                    lastCommand = command;

                                    // A move-to ends this contour; it is not added here but saved
                                    // as the start of the next one.
                                    if (PathCommands.IsMoveTo(command))
                                    {
                                        startX = x;
                                        startY = y;

                                        break;
                                    }

                                    generator.AddVertex(x, y, command);
                                }
                                else if (PathCommands.IsStop(command))
                                {
                                    // Stores 0 so that the next Accumulate pass checks it with
                                    // IsStop before building another contour.
                                    lastCommand = 0;

                                    break;
                                }
                                else if (PathCommands.IsEndPoly(command))
                                {
                                    generator.AddVertex(x, y, command);

                                    break;
                                }
                            }

                            generator.Rewind(0);

                            status = Status.Generate;
                        }
                        break;
                    case Status.Generate:
                        {
                            command = generator.GetVertex(ref x, ref y);

                            // An exhausted generator sends control back to Accumulate for the next
                            // contour; any other command is returned to the caller.
                            if (PathCommands.IsStop(command))
                                status = Status.Accumulate;
                            else
                                done = true;
                        }
                        break;

                }
            }

            return command;
        }
    }
}
