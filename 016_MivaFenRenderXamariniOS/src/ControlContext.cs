namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Pixel source that pulls one line from requestContext, passes it through recordReply, then
    /// hands out the sink's output before it reads the next line.
    /// </summary>
    internal class ControlContext : ConnectionAttribute
    {
        private ConnectionAttribute requestContext;  // the source channel
		private RegistryTable recordReply;            // the sink channel

		private enum MemorySite
		{
			requestContext,        // extract from the source
			recordReply,      // filter the extracted line into the sink
			nodeSet     // extract from the sink
		};

		/// <summary>
		/// Starts at requestContext, the enum's first value; UpdateConfig sets it back there.
		/// </summary>
		private MemorySite nodeSet;         // current pseudo-state

		// the last pixel from the source
		private int reasonPosition;

		// the position in the source which will be read next
		private double idHeader,
			  managerCollection;


		internal ControlContext()
        {
        }


        /// <summary>
        /// Both channels must be set here before UpdateConfig or DeleteMenu, which dereference
        /// them.
        /// </summary>
        internal void BatchBuildSymbol(ConnectionAttribute source, RegistryTable pixelSink)
        {
            requestContext = source;
            recordReply = pixelSink;
        }


        #region AbstractPixelSource members

        internal override void UpdateConfig(int preferedWidth)
        {
            requestContext.UpdateConfig(preferedWidth);
            nodeSet = MemorySite.requestContext;
        }

        internal override int DeleteMenu(ref double srcX, ref double srcY)
        {
            int pixel = 0;
            bool bContinue = false;

            while (!bContinue)
            {
                switch (nodeSet)
                {
                    case MemorySite.requestContext:
                        // Reads one pixel at the saved position, so the filter state always finds
                        // a pending pixel in reasonPosition.
                        reasonPosition = requestContext.DeleteMenu(ref idHeader, ref managerCollection);
                        nodeSet = MemorySite.recordReply;

                        break;

                    case MemorySite.recordReply:
                        if (NetworkDictionary.BatchBuildBitmap(reasonPosition))
                            return 0;  // exit with no more data

                        // The sink is reset and seeded with the line's start position and command
                        // 1 before the remaining pixels of the line are added.
                        recordReply.CloseVector();
                        recordReply.AllocateAssembly(idHeader, managerCollection, 1);
                        
                        for (; ; )
                        {
                            // extract a pixel
                            pixel = requestContext.DeleteMenu(ref srcX, ref srcY);

                            if (NetworkDictionary.ExitDatabase(pixel))        // after extracting
                            {

                                // The terminating pixel is kept so that the next filter pass tests
                                // it again instead of reading past it.
                                reasonPosition = pixel;                             // let the next processing read the EOL

                                if (NetworkDictionary.AllocatePath(pixel))      // if one EOL was extracted
                                {
                                    // This position seeds the sink for the next line.
                                    idHeader = srcX;                  // remember the position
                                    managerCollection = srcY;               // remember the position

                                    break;                          // stop filtering this line
                                }

                                recordReply.AllocateAssembly(srcX, srcY, pixel);
                            }
                            else if (NetworkDictionary.BatchBuildBitmap(pixel))   // if nothing to send
                            {
                                reasonPosition = 0;

                                break;
                            }
                            else if (NetworkDictionary.ReplaceTreeNode(pixel))
                            {
                                recordReply.AllocateAssembly(srcX, srcY, pixel);

                                break;                              // with EOF
                            }
                        }

                        // Called once per line, after the last pixel was added and before the sink
                        // is read.
                        recordReply.SaveTreeNode(0);

                        nodeSet = MemorySite.nodeSet;
                        break;

                    case MemorySite.nodeSet:
                        // A pixel passing BatchBuildBitmap means the sink has nothing more for
                        // this line, so the next line is filtered; any other pixel is returned to
                        // the caller.
                        pixel = recordReply.TestSelection(ref srcX, ref srcY);

                        if (NetworkDictionary.BatchBuildBitmap(pixel))
                            nodeSet = MemorySite.recordReply;
                        else
                            bContinue = true;

                        break;
                }
            }

            return pixel;
        }

        #endregion
    }
}
