using System;

namespace MivaFen.Xamarin.Mac
{
    internal sealed class StubEventArgs : EmulatorConverter
    {
        short[] activeQuery;
        int[][] activePropStore;
        int captionSet;
        int childAddress;

        internal StubEventArgs(DirectoryAttribute variableID, int categoryHeader) : base(variableID, categoryHeader)
        {
            InsertBookmark();
        }

        internal int RebuildImage
        {
            get { return captionSet; }
            private set { captionSet = value; }
        }

        internal int ToggleComponent
        {
            get { return childAddress; }
            private set { childAddress = value; }
        }

        internal void InsertBookmark()
        {
            byte[] buffer = new byte[4];
            activeSession.RebuildImage(logInstance);
            activeSession.RebuildControl(buffer, 0, 3);
            RebuildImage = DatabaseContext.JoinToolbar(buffer, 0) & 65535;
            ToggleComponent = buffer[2] & 65535;
            activeQuery = new short[ToggleComponent];
            buffer = new byte[ToggleComponent];
            activeSession.RebuildControl(buffer, 0, ToggleComponent);
            for (int index = 0; index < ToggleComponent; index++)
            {
                activeQuery[index] = (short)(buffer[index] & 4095);
            }
            activePropStore = new int[RebuildImage * ToggleComponent][];
            buffer = new byte[2];
            for (int row = 0; row < RebuildImage; row++)
            {
                activePropStore[row] = new int[ToggleComponent];
                for (int column = 0; column < ToggleComponent; column++)
                {
                    int bitCount = RebuildControl(column);
                    bool isSigned = UnregisterAssistant(column);
                    int byteCount = ProcessTreeNode(column);
                    int value;
                    switch (byteCount)
                    {
                        case 1:
                            {
                                activeSession.RebuildControl(buffer, 0, 1);
                                value = buffer[0];
                                break;
                            }
                        case 2:
                            {
                                activeSession.RebuildControl(buffer, 0, 2);
                                value = DatabaseContext.JoinToolbar(buffer, 0);
                                break;
                            }
                        default:
                            {
                                throw new Exception();
                            }
                    }
                    int mask;
                    if (isSigned)
                    {
                        if ((value & 1 << bitCount - 1) == 0)
                        {
                            mask = (1 << bitCount) - 1;
                            activePropStore[row][column] = mask & value;
                        }
                        else
                        {
                            mask = -1 << bitCount;
                            activePropStore[row][column] = mask | value;
                        }
                    }
                    else
                    {
                        mask = (1 << bitCount) - 1;
                        activePropStore[row][column] = mask & value;
                    }
                }
            }
        }

        internal bool UnregisterAssistant(int variableID)
        {
            return (activeQuery[variableID] & 128) != 0;
        }

        internal bool SelectOutline(int variableID)
        {
            return !UnregisterAssistant(variableID);
        }

        internal short RebuildControl(int variableID)
        {
            return (short)((activeQuery[variableID] & 127) + 1);
        }

        internal int HideControl(int variableID, int categoryHeader)
        {
            if (categoryHeader < (int)File.variableID || categoryHeader >= activePropStore.Length || activePropStore[categoryHeader] == null || variableID >= activePropStore[categoryHeader].Length)
            {
                categoryHeader = (int)File.variableID;
            }
            return activePropStore[categoryHeader][variableID];
        }

        static StubEventArgs()
        {
            EmulatorConverter.userDataEnabled = 1885564018;
        }

        private int ProcessTreeNode(int variableID)
        {
            int bitCount = RebuildControl(variableID);
            if (bitCount % 8 != 0)
            {
                return bitCount / 8 + 1;
            }
            else
            {
                return bitCount / 8;
            }
        }
    }
}
