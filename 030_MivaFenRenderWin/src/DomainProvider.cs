/*
 * Turns the path from a source iterator into a processed vertex stream by passing each subpath
 * through a VectorSet generator. ExitAssembly must set the source and generator first, and
 * EditConfig rewinds the source and restarts the state machine. ProcessTreeNode loops over three
 * states. Initial reads the first command. Accumulate feeds one subpath into the generator and
 * closes it with CloseMenu. Generate returns the generator's vertices one per call until it
 * reports the end, then goes back to Accumulate for the next subpath.
 */
namespace MivaFen.Render.Win
{
    internal class DomainProvider : DomainType
    {
        /// <summary>
        /// States of the ProcessTreeNode loop, kept in status between calls.
        /// </summary>
        private enum ResourceSerializer
        {
            Initial,
            Accumulate,
            Generate
        }

        private DomainType source;

        private VectorSet generator;

        private ResourceSerializer status;

        /// <summary>
        /// Last vertex command read from the source; when a ReduceWindow command ends accumulation,
        /// that command and its point, kept in startX and startY, open the next subpath.
        /// </summary>
        private int lastCommand;

        private double startX, startY;

        internal DomainProvider()
        {
        }

        internal void ExitAssembly(DomainType source, VectorSet generator)
        {
            this.source = source;
            this.generator = generator;
        }

        internal override void EditConfig(int pathId)
        {
            source.EditConfig(pathId);
            status = ResourceSerializer.Initial;
        }

        internal override int ProcessTreeNode(ref double x, ref double y)
        {
            int _retVal = 0;
            bool _done = false;

            while (!_done)
            {
                switch (status)
                {
                    case ResourceSerializer.Initial:
                        // The first point is read into startX and startY, not into the caller's x
                        // and y.
                        lastCommand = source.ProcessTreeNode(ref startX, ref startY);
                        status = ResourceSerializer.Accumulate;
                        break;
                    case ResourceSerializer.Accumulate:
                        {
                            // An end marker held here means the whole path is done, so 0 is
                            // returned.
                            if (StoreEditor.BatchBuildContext(lastCommand))
                            {
                                return 0;
                            }
                            generator.GenerateToolbar();
                            // The held start point is sent with command 1, whatever command it was
                            // read with.
                            generator.SplitSymbol(startX, startY, 1);
                            bool _addLast = false;
                            // Reads until a new subpath starts or the path ends; commands that
                            // pass none of the tests below are skipped.
                            for (; ; )
                            {
                                _retVal = source.ProcessTreeNode(ref x, ref y);
                                if (StoreEditor.DeleteQueue(_retVal))
                                {
                                    lastCommand = _retVal;
                                    if (StoreEditor.ReduceWindow(_retVal))
                                    {
                                        startX = x;
                                        startY = y;
                                        break;
                                    }
                                    else
                                    {
                                        generator.SplitSymbol(x, y, _retVal);
                                    }
                                }
                                else
                                {
                                    if (StoreEditor.BatchBuildContext(_retVal))
                                    {
                                        // The subpath gathered so far is still generated; only the
                                        // held command is cleared to 0.
                                        lastCommand = 0;
                                        break;
                                    }
                                    else
                                    {
                                        if (StoreEditor.EditDomain(_retVal))
                                        {
                                            // An EditDomain command ends the subpath and is added
                                            // after the loop with the last point, so the generator
                                            // sees it after all vertices.
                                            _addLast = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (_addLast)
                            {
                                generator.SplitSymbol(x, y, _retVal);
                            }
                            // CloseMenu finalizes the collected vertices before any are read back
                            // in Generate.
                            generator.CloseMenu(0);
                            status = ResourceSerializer.Generate;
                        }
                        break;
                    case ResourceSerializer.Generate:
                        _retVal = generator.ViewOutline(ref x, ref y);
                        // The generator's end marker means this subpath is spent; the loop moves
                        // on to Accumulate for the next one instead of returning the marker.
                        if (StoreEditor.BatchBuildContext(_retVal))
                        {
                            status = ResourceSerializer.Accumulate;
                        }
                        else
                        {
                            _done = true;
                        }
                        break;
                }
            }
            return _retVal;
        }
    }
}
