/*
 * Reads a binary font file into the same AssistantEventArgs shape the text parser produces.
 * SplitClient wraps the stream, reads a fixed header record, then seeks to three offsets taken
 * from that header: a metrics record, a 256-byte name area, and a table of per-code values
 * covering the header's first-to-last code range. Each later reader seeks first, but the header
 * read must come first and starts at the stream's current position. When the name area is empty,
 * the name comes from the string given to the constructor.
 */
using System;
using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.iOS
{
	class TextFileToken
	{
		/// <summary>
		/// Name or path string, used only as a fallback name when the file's own name is empty.
		/// </summary>
		protected string sessionCount;
		
		internal TextFileToken(string sessionCount)
		{
			this.sessionCount = sessionCount;
		}
		
		internal AssistantEventArgs SplitClient(Stream sessionCount)
		{
		    var activePath = new OutlineTable(sessionCount);
		    var parentQuery = UncheckTemplate(activePath);
		    var optionsCollection = AttachServer(activePath, (long)parentQuery.windowToken);
		    var parentFilter = EnableToolbar(activePath, (long)parentQuery.syncObjectMap);
		    if (parentFilter == "")
		    {
		        // Keeps the part after the last occurrence of one marker and before the last
		        // occurrence of another. A missing first marker starts at 0, and a missing second
		        // ends at the string's end.
		        var logToken = this.sessionCount.LastIndexOf(PaneToken.SplitClient(70212));
		        logToken = logToken == -1 ? 0 : logToken + 1;
		        var urlSet = this.sessionCount.LastIndexOf(PaneToken.SplitClient(24617));
		        urlSet = urlSet == -1 ? this.sessionCount.Length : urlSet;
		        parentFilter = this.sessionCount.Substring(logToken, urlSet - logToken);
		    }
			
		    var lastNames = DisposeDialog(activePath, (long)parentQuery.optionsList, parentQuery.outputList, parentQuery.addressPosition);
		    // The flag is set when bit 0 of urlInstance is set or activeQuery equals idPosition,
		    // and the same test picks the box's left edge: −20 when set, −100 otherwise. The rest
		    // of the box pads the metrics; e.g. parentFilter 200, idPosition 1000 and urlSet 700
		    // give −205, 1010 and 705. BuildSymbol is logToken divided by 10.
		    var wrapper = new AssistantEventArgs
		    {
		        ShowBitmap = parentFilter,
		        RebuildSelection = (parentQuery.urlInstance & 0x1) == 0x1 || parentQuery.activeQuery
		                           == parentQuery.idPosition,
		        UpdateAction = parentQuery.urlSet,
		        CopyToolbox = optionsCollection.filterInitialized,
		        EditDockingPane = optionsCollection.parentFilter,
		        ExtractDockingPane = new double[]
                {
                    ((parentQuery.urlInstance & 0x1) == 0x1 || parentQuery.activeQuery == parentQuery.idPosition) ? -20 : -100,
                    -(optionsCollection.parentFilter + 5),
                    parentQuery.idPosition + 10,
                    parentQuery.urlSet + 5
                },
		        BuildSymbol = (optionsCollection.logToken / 10f),
		        DisconnectDialog = 80d,
		        CheckFunction = optionsCollection.parentQuery,
		        HideClient = parentQuery.outputList,
		        CleanConfig = parentQuery.addressPosition
		    };
			
		    var nextPropStore = 0d;
		    // Slot k takes lastNames[k − first]. For example, first 32 and last 126 fill 95 slots,
		    // with code 65 at index 33. JoinDirectory stays 0 if 32 is outside the range.
		    for (int colorToken = parentQuery.outputList; colorToken <= parentQuery.addressPosition; colorToken++)
		    {
		        wrapper.CleanAssistant[colorToken] = lastNames[colorToken - parentQuery.outputList];
		        if (colorToken == 32)
		        {
		            nextPropStore = lastNames[colorToken - parentQuery.outputList];
		        }
		    }
			
		    wrapper.JoinDirectory = nextPropStore;
		    return wrapper;
		}
		
		/// <summary>
		/// Fields are read in declaration order from the current stream position, and each call
		/// advances the stream, so reordering or dropping one misaligns every field after it.
		/// </summary>
		private ClientSettings UncheckTemplate(PartitionList sessionCount)
		{
		    return new ClientSettings
		    {
		        sessionCount = sessionCount.AttachServer(),
		        activePath = sessionCount.DisposeDialog(),
		        filterInitialized = sessionCount.FindClient(60),
		        parentQuery = sessionCount.AttachServer(),
		        optionsCollection = sessionCount.AttachServer(),
		        parentFilter = sessionCount.AttachServer(),
		        logToken = sessionCount.AttachServer(),
		        urlSet = sessionCount.AttachServer(),
		        lastNames = sessionCount.AttachServer(),
		        wrapper = sessionCount.AttachServer(),
		        nextPropStore = (byte)sessionCount.BatchBuildAction(),
		        colorToken = (byte)sessionCount.BatchBuildAction(),
		        previousGenerator = (byte)sessionCount.BatchBuildAction(),
		        propStoreHandle = sessionCount.AttachServer(),
		        childLine = (byte)sessionCount.BatchBuildAction(),
		        managerList = sessionCount.AttachServer(),
		        parentManager = sessionCount.AttachServer(),
		        urlInstance = (byte)sessionCount.BatchBuildAction(),
		        activeQuery = sessionCount.AttachServer(),
		        idPosition = sessionCount.AttachServer(),
		        outputList = (byte)sessionCount.BatchBuildAction(),
		        addressPosition = (byte)sessionCount.BatchBuildAction(),
		        cancelPosition = (byte)sessionCount.BatchBuildAction(),
		        currentCancel = (byte)sessionCount.BatchBuildAction(),
		        idCount = sessionCount.AttachServer(),
		        nameList = sessionCount.DisposeDialog(),
		        captionPosition = sessionCount.DisposeDialog(),
		        reasonToken = sessionCount.DisposeDialog(),
		        propStoreLength = sessionCount.DisposeDialog(),
		        cancelLength = sessionCount.AttachServer(),
		        windowToken = sessionCount.DisposeDialog(),
		        optionsList = sessionCount.DisposeDialog(),
		        nextTimer = sessionCount.DisposeDialog(),
		        activeHandler = sessionCount.DisposeDialog(),
		        wrapperPosition = sessionCount.DisposeDialog(),
		        syncObjectMap = sessionCount.DisposeDialog()
		    };
		}
		
		/// <summary>
		/// Seeks to the absolute offset from the header's windowToken, then reads thirteen fields
		/// in fixed order.
		/// </summary>
		private PackageLoader AttachServer(PartitionList sessionCount, long activePath)
		{
		    sessionCount.LoadDialog.Seek(activePath, SeekOrigin.Begin);
		    return new PackageLoader
		    {
		        sessionCount = sessionCount.AttachServer(),
		        activePath = sessionCount.FindClient(12),
		        filterInitialized = sessionCount.AttachServer(),
		        parentQuery = sessionCount.AttachServer(),
		        optionsCollection = sessionCount.AttachServer(),
		        parentFilter = sessionCount.AttachServer(),
		        logToken = sessionCount.UncheckTemplate(),
		        urlSet = sessionCount.UncheckTemplate(),
		        lastNames = sessionCount.UncheckTemplate(),
		        wrapper = sessionCount.UncheckTemplate(),
		        nextPropStore = sessionCount.UncheckTemplate(),
		        colorToken = sessionCount.UncheckTemplate(),
		        previousGenerator = sessionCount.UncheckTemplate()
		    };
		}
		
		/// <summary>
		/// Reads 256 bytes at the given offset and decodes up to the first zero byte, or all 256 if
		/// there is none. A zero first byte yields the empty string that triggers the fallback
		/// name.
		/// </summary>
		private string EnableToolbar(PartitionList sessionCount, long activePath)
		{
		    sessionCount.LoadDialog.Seek(activePath, SeekOrigin.Begin);
		    var parentQuery = sessionCount.FindClient(256);
		    var optionsCollection = 0;
		    for (; optionsCollection < 256; optionsCollection++)
		    {
		        if (parentQuery[optionsCollection] == 0)
		        {
		            break;
		        }
		    }
			
		    return DialogLoader.RebuildSelection.SplitLine(parentQuery, 0, optionsCollection);
		}
		
		private int[] DisposeDialog(PartitionList sessionCount, long activePath, byte filterInitialized, byte parentQuery)
		{
		    // Holds one value per code from first to last inclusive, e.g. 32..126 gives 95
		    // entries. A last code below the first makes the size negative, and allocation throws.
		    var optionsCollection = new int[parentQuery - filterInitialized + 1];
		    sessionCount.LoadDialog.Seek(activePath, SeekOrigin.Begin);
		    for (var parentFilter = 0; parentFilter < optionsCollection.Length; parentFilter++)
		    {
		        optionsCollection[parentFilter] = sessionCount.AttachServer();
		    }
			
		    return optionsCollection;
		}
	}
}
