/*
 * Acts as a vertex source that passes runs of input vertices through a StubProvider and yields the
 * vertices that provider generates. States.FlattenBezier reads the first vertex once. In
 * FlattenCurve, the held vertex and following vertices go to the provider until a command ends the
 * run. GeneratePairs then returns the provider's vertices one per call, going back to FlattenCurve
 * when the provider signals that it has no more. JoinActivity must supply both collaborators, and
 * TestEmulator must run before ClearEditor so the state starts over.
 */
namespace MivaFen.Render.Win
{
    #region WindowInfo

    internal class WindowInfo : ResourceFactory
    {
        #region Enums

        private enum States
        {
            FlattenBezier,
            FlattenCurve,
            GeneratePairs
        }

        #endregion
        #region Fields

        private ResourceFactory enumerator;
        private StubProvider vertexWriter;
        private States state;
        private int pathAttributes;
        private double vertexCommand;
        private double vertexData;

        #endregion
        #region Construstors

        internal WindowInfo()
        {
        }

        #endregion

        #region Methods


        internal void JoinActivity(ResourceFactory conv, StubProvider curveApprox)
        {
            enumerator = conv;
            vertexWriter = curveApprox;
        }

        internal override void TestEmulator(int path_id)
        {
            enumerator.TestEmulator(path_id);
            state = States.FlattenBezier;
        }
        
        internal override int ClearEditor(ref double x, ref double y)
        {
            int cmd = 0;
            bool done = false;

            // The loop runs until one vertex is ready to return, so one call may read many input
            // vertices while it moves between states.
            while (!done)
            {
                switch (state)
                {
                    case States.FlattenBezier:
                        pathAttributes = enumerator.ClearEditor(ref vertexCommand, ref vertexData);
                        state = States.FlattenCurve;
                        break;

                    case States.FlattenCurve:
                        if (NetworkHelper.OrderView(pathAttributes))
                        {
                            return 0;
                        }
                        vertexWriter.InsertControl();
                        // The held vertex starts each run and is always passed with command 1,
                        // whatever command it was read with.
                        vertexWriter.SearchXmlFile(vertexCommand, vertexData, 1);

                        while (true)
                        {
                            cmd = enumerator.ClearEditor(ref x, ref y);
                            if (NetworkHelper.BuildTextFile(cmd))
                            {
                                pathAttributes = cmd;
                                // A command that passes QuoteNode is not sent; its vertex is held
                                // in vertexCommand and vertexData to start the next run.
                                if (NetworkHelper.QuoteNode(cmd))
                                {
                                    vertexCommand = x;
                                    vertexData = y;
                                    break;
                                }
                                vertexWriter.SearchXmlFile(x, y, cmd);
                                continue;
                            }

                            // Commands passing none of the three checks are dropped, and the loop
                            // reads the next input vertex.
                            if (NetworkHelper.OrderView(cmd))
                            {
                                pathAttributes = 0;
                                break;
                            }
                            if (NetworkHelper.DisconnectOutline(cmd))
                            {
                                vertexWriter.SearchXmlFile(x, y, cmd);
                                break;
                            }
                        }

                        vertexWriter.ListServer(0);
                        state = States.GeneratePairs;
                        break;

                    case States.GeneratePairs:
                        // The provider's command is returned to the caller unchanged, along with
                        // the x and y it wrote.
                        cmd = vertexWriter.RebuildFile(ref x, ref y);
                        if (NetworkHelper.OrderView(cmd))
                        {
                            state = States.FlattenCurve;
                        }
                        else
                        {
                            done = true;
                        }
                        break;
                }
            }
            return cmd;
        }

        #endregion
    }

    #endregion
}
