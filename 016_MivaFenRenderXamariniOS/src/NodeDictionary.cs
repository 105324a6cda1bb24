/*
 * Wraps an inner EditorProvider and replays its points into an ImageSite as a three-state machine.
 * It reads a first point, streams points to the site until a segment ends, then asks the site for
 * its result. SelectDomain must wire both parts before CloneNetwork resets the state or SortDomain
 * runs. The fields resultStatus, buffer1Left and buffer2Left carry the last inner status and the
 * next segment's starting point between rounds and between calls.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class NodeDictionary : EditorProvider
    {
        private EditorProvider eventProvider;
        private ImageSite imageSite;

        private NodeDictionary.PartitionLayout partitionLayout;
        private int resultStatus;
        private double buffer1Left;
        private double buffer2Left;

        internal NodeDictionary()
        {
        }

        internal void SelectDomain(EditorProvider eventProvider, ImageSite imageSite)
        {
            this.eventProvider = eventProvider;
            this.imageSite = imageSite;
        }

        internal override void CloneNetwork(int X)
        {
            this.eventProvider.CloneNetwork(X);
            // Resets to Initialize so the next SortDomain reads a fresh first point.
            this.partitionLayout = PartitionLayout.Initialize;
        }

        internal override int SortDomain(ref double X, ref double Y)
        {
            // This local shadows the field of the same name; the field is what keeps the status
            // between calls.
            int resultStatus = 0;
            bool end = false;

            while (!end)
            {
                switch (this.partitionLayout)
                {
                    // ************
                    // initialize
                    // ************
                    case PartitionLayout.Initialize:
                        this.resultStatus = eventProvider.SortDomain(ref buffer1Left, ref buffer2Left);
                        this.partitionLayout = PartitionLayout.WriteFirstBuffer;
                        break;

                    // *******************************
                    // write first buffer to device
                    // *******************************
                    case PartitionLayout.WriteFirstBuffer:
                        // A stored status of Complete means nothing is left, so 0 is returned at
                        // once.
                        if (PluginTable.UpdateBookmark(this.resultStatus))
                        {
                            return 0;
                        }

                        this.imageSite.BuildDevice();
                        this.imageSite.ConnectActivity(buffer1Left, buffer2Left, 1);

                        bool drawingFinished = false;
                        while (true)
                        {
                            resultStatus = this.eventProvider.SortDomain(ref X, ref Y);

                            // Statuses 1 to 14 (bit 0x80 ignored, no higher flag set) are points
                            // for the site. Status 1 ends the segment, and its point is kept as
                            // the next start instead of being sent.
                            if (PluginTable.ExitPartition(resultStatus))
                            {
                                this.resultStatus = resultStatus;

                                // finished drawing to device
                                if (PluginTable.CheckDrive(resultStatus))
                                {
                                    buffer1Left = X;
                                    buffer2Left = Y;
                                    drawingFinished = true;
                                    break;
                                }

                                this.imageSite.ConnectActivity(X, Y, resultStatus);
                                continue;
                            }
                            else if (PluginTable.UpdateBookmark(resultStatus))
                            {
                                this.resultStatus = 0;
                                drawingFinished = true;
                                break;
                            }
                            else if (PluginTable.FreeBookmark(resultStatus))
                            {
                                // A low nibble of 0x0F breaks without finishing, so the point read
                                // with it is sent below; any other status is read and dropped.
                                break;
                            }
                        }

                        if (!drawingFinished)
                        {
                            this.imageSite.ConnectActivity(X, Y, resultStatus);
                        }

                        this.imageSite.DisposeTemplate(0);
                        this.partitionLayout = PartitionLayout.LoadSecondBuffer;

                        break;

                    // ************************
                    // load second buffer
                    // ************************
                    case PartitionLayout.LoadSecondBuffer:

                        resultStatus = this.imageSite.PublishActivity(ref X, ref Y);
                        // Complete from the site starts another round at WriteFirstBuffer; any
                        // other status ends the loop and is returned.
                        if (PluginTable.UpdateBookmark(resultStatus))
                        {
                            this.partitionLayout = PartitionLayout.WriteFirstBuffer;
                        }
                        else
                        {
                            end = true;
                        }
                        break;
                }
            }

            return resultStatus;
        }

        private enum PartitionLayout
        {
            Initialize,
            WriteFirstBuffer,
            LoadSecondBuffer
        }
    }
}
