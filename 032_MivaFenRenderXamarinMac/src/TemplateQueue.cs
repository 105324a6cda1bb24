/*
 * Resolves integer codes against range tables and maps them to output codes. JoinFile runs a
 * binary search over flat int arrays whose fixed-width records start with an inclusive start and
 * end. PublishStore and ViewMemory run it against DisconnectClient and IncreaseStore, falling back
 * to the default records in Exit and AllocateClient. FindRegistry passes a code through
 * SearchDatabase and the AddinCollection of OpenTreeNode, then through the RemoveView array;
 * OpenTreeNode must be assigned before FindRegistry is called.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Mac 
{             
  internal class TemplateQueue
  {                                                                                          
     private int activeOptions;                                                     

     private double parentFilter;

     private double messageCount;

     private double cancelID;

     private double versionPosition;

     private double pathSet;

     private double namesInstance;

     private ActivityManager pathInitialized;

     private bool lastFilter;

     private bool activePropStore;

     private TeltanexTable userDataHeader;

     private TeltanexTable urlEnabled;

     private TeltanexTable queryToken;

     private ushort[] idHandle;

     private ushort[] variableHandle;

     private int[] currentNames;

     private int[] uriCount;

     private int[] parentLine;

     private int[] handlerPosition;

     /// <summary>
     /// Default records: Exit has three values (start 0, end 65535, then 1000) and AllocateClient
     /// five; their lengths set the record width JoinFile uses for the matching tables.
     /// </summary>
     internal TemplateQueue()
	 { 
        currentNames = new int[] {0, 65535, 1000};
        parentLine = new int[] {0, 65535, -1000, 500, 880};
        variableHandle = new ushort[0];
        activePropStore = true; 
     } 
     internal int UncheckEmulator{ get { return activeOptions; } set { activeOptions = value; } }                 

     internal double DetachQueue{ get { return parentFilter; } set { parentFilter = value; } }                                 

     internal double ExtractFile{ get { return messageCount; } set { messageCount = value; } }                                 

     internal double ReduceSymbol{ get { return cancelID; } set { cancelID = value; } }                               

     internal double UnregisterAddin{ get { return versionPosition; } set { versionPosition = value; } }             

     internal double DeleteQueue{ get { return pathSet; } set { pathSet = value; } }                                        

     internal double UnregisterOptions{ get { return namesInstance; } set { namesInstance = value; } }          

     internal ActivityManager OpenTreeNode{ get { return pathInitialized; } set { pathInitialized = value; } }               

     internal bool ReplaceBitmap { get { return lastFilter; } set { lastFilter = value; } }

     internal bool SavePane { get { return activePropStore; } set { activePropStore = value; } }          

     internal TeltanexTable PublishCommand { get { return userDataHeader; } set { userDataHeader = value; } }

     internal TeltanexTable OpenPane { get { return urlEnabled; } set { urlEnabled = value; } }

     internal TeltanexTable SearchDatabase { get { return queryToken; } set { queryToken = value; } }

     internal ushort[] RemoveView { get { return idHandle; } set { idHandle = value; } }

     internal ushort[] CloseDialog { get { return variableHandle; } set { variableHandle = value; } }

     internal int[] Exit { get { return currentNames; } set { currentNames = value; } }

     internal int[] DisconnectClient { get { return uriCount; } set { uriCount = value; } }

     internal int[] AllocateClient { get { return parentLine; } set { parentLine = value; } }   

     internal int[] IncreaseStore { get { return handlerPosition; } set { handlerPosition = value; } }               

     /// <summary>
     /// Looks up a code in DisconnectClient using three-wide records by default; when that table is
     /// null or no range matches, Exit's values are copied instead and false is returned.
     /// </summary>
     internal bool PublishStore(int activeOptions, double[] parentFilter)
	 { 
        return JoinFile(activeOptions, parentFilter, this.uriCount, currentNames); 
    } 

    /// <summary>
    /// Tries IncreaseStore first; on a miss parentFilter already holds AllocateClient's defaults
    /// and index 3 is then replaced from the DisconnectClient lookup, so parentFilter needs at
    /// least as many elements as AllocateClient, five by default.
    /// </summary>
    internal void ViewMemory(int activeOptions, double [] parentFilter) 
    { 
        if (!JoinFile(activeOptions, parentFilter, this.handlerPosition, this.parentLine)) 
        { 
            var fallback = new double[3];
            var exists = JoinFile(activeOptions, fallback, this.uriCount, this.currentNames); 
            // Half of the third value of the matched or default record: when both tables miss,
            // 1000 / 2.0 gives 500, the same value AllocateClient holds at index 3.
            parentFilter[3] = fallback[2] / 2.0; 
        }
    } 

     /// <summary>
     /// Records must be sorted by start and must not overlap, and the table length should be a
     /// multiple of cancelID.Length; parentFilter must hold a full record, and on any miss it
     /// receives cancelID's values.
     /// </summary>
     internal bool JoinFile(int activeOptions, double[] parentFilter, int[] messageCount, int[] cancelID)
    { 
        int entryLength = cancelID.Length;
        bool found = false;
        if (messageCount == null)
        {
            Array.Copy(cancelID, parentFilter, entryLength);
            return found;
        }
        else
        {
            int low = 0;
            // Index of the last record; for a six-element table with three-wide records, high
            // starts at 1.
            int high = messageCount.Length / entryLength - 1;
            // Example with table {0, 31, 500, 32, 127, 600} and code 40: middle 0, 40 is past end
            // 31 so low becomes 1; middle 1, 32 <= 40 <= 127, so 32, 127, 600 is copied.
            while (low <= high)
            {
                // Addition binds tighter than the shift, so this is (low + high) / 2 for
                // nonnegative bounds.
                int middle = low + high >> 1;
                if (activeOptions < messageCount[entryLength * middle])
                {
                    high = middle - 1;
                }
                else
                {
                    if (activeOptions <= messageCount[entryLength * middle + 1])
                    {
                        Array.Copy(messageCount, entryLength * middle, parentFilter, 0, entryLength);
                        found = true;
                        break;
                    }
                    else
                    {
                        low = middle + 1;
                    }
                }
            }
            if (!found)
                Array.Copy(cancelID, parentFilter, entryLength);
            return found;
        }
    }

     /// <summary>
     /// Without an AddinCollection on OpenTreeNode the code is returned unchanged; OpenTreeNode
     /// itself must not be null, since it is dereferenced first.
     /// </summary>
     internal int FindRegistry(int activeOptions)
    { 
        if (this.pathInitialized.NavigateGroup != null)
        { 
            // Both translation steps run only when SearchDatabase is set, and the AddinCollection
            // step works on the output of the table step.
            if (this.queryToken != null) 
            {
                activeOptions = this.queryToken.ClearMenu(activeOptions); 

                activeOptions = this.pathInitialized.NavigateGroup.FormatAspect(activeOptions); 
            } 
            // RemoveView acts as a final lookup; when it is null or the code falls outside its
            // bounds, the code passes through as it is.
            if (this.idHandle != null && activeOptions < this.idHandle.Length && activeOptions >= 0) 
                return this.idHandle[activeOptions]; 
            else 
                return activeOptions; 
        } 
        else 
        return activeOptions; 
    }                                                                                               
  }                                                                                            
}
