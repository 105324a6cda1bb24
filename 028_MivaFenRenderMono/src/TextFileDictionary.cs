/*
 * Sits between a vertex source and a DirectoryLoader: it pulls commands from the source, feeds one
 * run of them into the generator, then returns the generator's output until the generator signals
 * an end and the next run is gathered. ListView must supply both objects before use, and
 * GenerateComponent rewinds the source to a path and restarts the cycle. The state field and the
 * saved start vertex carry progress between calls of SplitConnection.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class TextFileDictionary : TreeNodeResolver
    {
        private enum State
        {
            Initial = 0, Accumulate = 1, Generate = 2
        }
        
        private TreeNodeResolver source;
        private DirectoryLoader generator;
        private State state;
        /// <summary>
        /// Command that began the current run; when it satisfies SortServer, SplitConnection
        /// returns 0.
        /// </summary>
        private int lastCommand;
        /// <summary>
        /// Vertex read ahead that becomes the first point of the next run.
        /// </summary>
        private double startX;
        private double startY;

        internal TextFileDictionary()
        {

        }
        internal void ListView( TreeNodeResolver source, DirectoryLoader generator)
        { 
            this.source = source; 
            this.generator = generator; 
        }
        internal override void GenerateComponent( int pathId)
        { 
            this.source.GenerateComponent( pathId);
            this.state = State.Initial;
        }
        internal override int SplitConnection(ref double x, ref double y)
        {
            int code = 0;
            bool done = false;
            while (!done)
            {
                switch (state)
                {
                    case State.Initial:
                        // The first vertex is only read ahead here; it enters the generator when
                        // accumulation starts.
                        lastCommand = this.source.SplitConnection(ref startX, ref startY);
                        state = State.Accumulate;
                        break;
                    case State.Accumulate:
                        if (SymbolEventArgs.SortServer(lastCommand)) return 0;
                        generator.HideCondition();
                        // Each run begins with the read-ahead vertex under command 1.
                        generator.SavePath(startX, startY, 1);
                        while (true)
                        {
                            code = this.source.SplitConnection(ref x, ref y);
                            if (SymbolEventArgs.PublishFunction(code))
                            {
                                lastCommand = code;
                                // A vertex passing ResolveStore ends the run and is kept as the
                                // next run's start instead of being saved now.
                                if (SymbolEventArgs.ResolveStore(code))
                                {
                                    startX = x;
                                    startY = y;
                                    break;
                                }
                                generator.SavePath(x, y, code);
                            }
                            else
                            {
                                // Codes passing neither SortServer nor ExitSolution here are read
                                // past without being saved.
                                if (SymbolEventArgs.SortServer(code))
                                {
                                    lastCommand = 0;
                                    break;
                                }

                                if (SymbolEventArgs.ExitSolution(code))
                                {
                                    generator.SavePath( x,  y, code);
                                    break;
                                }
                            }
                        }
                        generator.DisconnectDockingPane(0);
                        state = State.Generate;
                        break;
                    case State.Generate:
                        code = generator.NavigateServer(ref x, ref y);
                        // When the generator signals an end, loop back to gather the next run
                        // instead of returning.
                        if (SymbolEventArgs.SortServer(code)) state = State.Accumulate;
                        else done = true;
                        break;
                }
            }
            return code;
        }
    }
}
