/*
 * Spreads a descriptor's pairwise values over the MemorySettings entries of a form context.
 * GenerateIcon resets the context and builds a QueueSettings whose EnableContext walks entries
 * matching the uriMap mask; for each entry x the buffer supplies a partner y, and ViewQueue on
 * their DeletePath values gives a value. The timerID field chooses between writing that value to y
 * and splitting it between x and y. XmlFileHelper.ReplaceFile on the deployment setting chooses
 * which fields receive it.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class NetworkStack
    {
        private DriveScope handlerHeader;
        private bool timerID;

        internal NetworkStack(DriveScope handlerHeader, bool timerID)
        {
            this.handlerHeader = handlerHeader;
            this.timerID = timerID;
        }

        internal void GenerateIcon(OtfFont handlerHeader, FormContext timerID, int uriMap, bool reasonHeader)
        {
            timerID.ViewProcess(0, -1);
            // AddBookmark stores the mask and rebuilds both activity contexts; RebuildOptions(8)
            // then sets the option value and rebuilds them again.
            QueueSettings settings = new QueueSettings(1, handlerHeader, timerID, null);
            settings.AddBookmark(uriMap, true);
            settings.RebuildOptions(8);
            ActivityContext buffer = settings.EnableContext;
            bool g = XmlFileHelper.ReplaceFile(timerID.DisconnectNetwork.timerID);
            int num = timerID.ReduceDisk;
            AspectTable[] arrayTables = timerID.ToggleSelection;
            MemorySettings[] arraySessions = timerID.SelectFunction;
            int generatorMenu = 0;
            // The index moves by one when entry x lacks every mask bit or no partner is found;
            // otherwise it jumps to the partner y, skipping the entries between.
            while (generatorMenu < num)
            {
                if ((arrayTables[generatorMenu].OpenToolbar & uriMap) == 0)
                {
                    generatorMenu++;
                }
                else
                {
                    buffer.ShowDockingPane(generatorMenu);
                    int[] setIndex = new int[1];
                    if (!buffer.OpenToolbar(setIndex))
                    {
                        generatorMenu++;
                    }
                    else
                    {
                        int x = generatorMenu;
                        int y = buffer.CheckBuilder;
                        short value = this.handlerHeader.ViewQueue(arrayTables[x].DeletePath, arrayTables[y].DeletePath);
                        // A zero value leaves the sessions untouched and skips BuildActivator.
                        if (value != 0)
                        {
                            if (g)
                            {
                                if (reasonHeader)
                                {
                                    value = (short)handlerHeader.UncheckPane(value);
                                }
                                if (this.timerID)
                                {
                                    arraySessions[y].ShowDockingPane = value;
                                    timerID.firstPath |= 8;
                                }
                                else
                                {
                                    // The halves favour y: value 7 gives 3 to x and 4 to y; -7
                                    // shifts arithmetically to -4, so x gets -4 and y gets -3.
                                    int num3 = value >> 1;
                                    int num4 = value - num3;
                                    arraySessions[x].CloseConnection += num3;
                                    arraySessions[y].CloseConnection += num4;
                                    arraySessions[y].ReplaceFile += num4;
                                }
                            }
                            else
                            {
                                if (reasonHeader)
                                {
                                    value = (short)handlerHeader.DeleteDialog(value);
                                }
                                if (this.timerID)
                                {
                                    arraySessions[y].ReplaceFile = value;
                                    timerID.firstPath |= 8;
                                }
                                else
                                {
                                    int num5 = value >> 1;
                                    int num6 = value - num5;
                                    arraySessions[x].SelectAssistant += num5;
                                    arraySessions[y].SelectAssistant += num6;
                                    arraySessions[y].ShowDockingPane += num6;
                                }
                            }
                            // BuildActivator receives x and one past the partner y.
                            timerID.BuildActivator(x, y + 1);
                        }
                        generatorMenu = buffer.CheckBuilder;
                    }
                }
            }
        }
    }
}
