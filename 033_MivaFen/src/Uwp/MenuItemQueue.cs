/*
 * Converts three colour-difference components back to RGB, or passes a single component through.
 * FormatServer fetches every component from categoryCollection on each call, converts all of them,
 * and returns the one asked for by index. Request tag 3 uses the integer holders and tag 4 the
 * double ones. The constructor sets the static weights and accepts only one or three components,
 * as counted by queryEnabled.
 */
namespace MivaFen.Uwp
{
    using System;

    /// <summary>
    /// Inverse component transform that converts YCbCr components back to RGB components.
    /// </summary>
    class MenuItemQueue : OptionsSerializer
    {
        /// <summary>
        /// Zero once any instance is built: the Cb weight of the first output and the Cr weight of
        /// the third.
        /// </summary>
        internal static double dataToken;
        internal static double categoryDisposed;

        protected internal MenuItemQueue(RegistryManager memberManager, ResourceTree fileList) : base(memberManager, fileList) {DisposePackage();}

        /// <summary>
        /// Weights per output: first = Y + 1.402 Cr, second = Y − 0.34413 Cb − 0.71414 Cr, third =
        /// Y + 1.772 Cb. With Y 100, Cb 0 and Cr 10, the outputs are 114.02, 92.86 and 100.
        /// </summary>
        internal static double lineCollection = 1d;
        internal static double categoryList = 1.4019999504089355;
        internal static double nameAvailable = 1d;
        internal static double lastCategory = -0.3441300094127655;
        internal static double queryHeader = -0.714139997959137;
        internal static double nextUserData = 1d;
        internal static double firstData = 1.7719999551773071;

        internal static RegistryManager ReplaceRegistry(RegistryManager memberManager, ResourceTree fileList) {
            return new MenuItemQueue(memberManager, fileList);
        }

        internal override ResourceLayout FormatServer(ResourceLayout memberManager, int fileList) {
            // BatchBuildDrive picks the data kind: 3 for int holders, 4 for double holders; any
            // other value skips conversion.
            var tagList = memberManager.BatchBuildDrive; 
            for (var i = 0; i < queryEnabled; i++)
            {
                // Every component is refreshed and refetched on each call, not only fileList,
                // because the transform needs all three inputs.
                OptionsSerializer.TogglePane(activeReason[i], memberManager);
                OptionsSerializer.TogglePane(keywordsCache[i], memberManager);	
                OptionsSerializer.TogglePane(propStoreInstance[i], memberManager);
                OptionsSerializer.TogglePane(filterEnabled[i], memberManager);
                propStoreInstance[i] = (DirectoryStack) categoryCollection.QuoteDialog(propStoreInstance[i], i);
                // Double inputs are fetched only for tag 4; int inputs are fetched every time.
                if (tagList == 4) filterEnabled[i] = (DomainFactory) categoryCollection.QuoteDialog(filterEnabled[i], i);
            } 
                                             
            if (tagList == 3)
            { 
                if (queryEnabled == 1)
                {
                    activeReason[fileList] = propStoreInstance[fileList]; 
                }
                else
                {
                    activeReason = ReduceOutline(propStoreInstance);
                } 
                // The request takes userDataAvailable from the fetched input and its sample array
                // from the converted output of component fileList.
                memberManager.userDataAvailable = propStoreInstance[fileList].userDataAvailable;
                memberManager.UnregisterStub = activeReason[fileList].UnregisterStub;	
            } 

                                                    
            if (tagList == 4)
            { 
                if (queryEnabled == 1)
                {
                    keywordsCache[fileList] = filterEnabled[fileList];
                }
                else
                {
                    keywordsCache = ReduceOutline(filterEnabled);
                } 
                memberManager.userDataAvailable = filterEnabled[fileList].userDataAvailable;
                memberManager.UnregisterStub = keywordsCache[fileList].UnregisterStub;	
            }
            // Converted arrays start at index 0, so the offset is reset and childContainer is set
            // from pathInstance.
            memberManager.firstOptions = 0;
            memberManager.childContainer = memberManager.pathInstance;
            return memberManager; 
        }
        internal override ResourceLayout QuoteDialog(ResourceLayout memberManager, int fileList) {return FormatServer(memberManager, fileList);}

        /// <summary>
        /// Needs exactly three components. The sample count is currentData × pathInstance of the
        /// first component and is applied to all three. Each input is read from its own
        /// firstOptions offset, and results go to new holders, leaving the inputs untouched.
        /// </summary>
        static DomainFactory[] ReduceOutline(DomainFactory[] memberManager) {
            if (memberManager.Length != 3) { throw new ArgumentException("bad input array Size");}  

            int depth;
            var lKeyspace = memberManager[0].currentData*memberManager[0].pathInstance;

            var normalized = new DomainFactory[3];
            var throwIfNull = new double[3][];
            var quoteText = new double[3][];
            for (depth = 0; depth < 3; depth++)
            {
                quoteText[depth] = memberManager[depth].ReduceComponent;
                normalized[depth] = new DomainFactory(); 
                OptionsSerializer.TogglePane(normalized[depth], memberManager[depth]);
                normalized[depth].firstOptions = memberManager[depth].firstOptions;
                throwIfNull[depth] = new double[lKeyspace];
                normalized[depth].UnregisterStub = throwIfNull[depth];
            }

            for (var i = 0;  i < lKeyspace; i++)
            {
                throwIfNull[0][i] = lineCollection*quoteText[0][memberManager[0].firstOptions + i] + dataToken*quoteText[1][memberManager[1].firstOptions + i] + categoryList*quoteText[2][memberManager[2].firstOptions + i];
                throwIfNull[1][i] = nameAvailable*quoteText[0][memberManager[0].firstOptions + i] + lastCategory*quoteText[1][memberManager[1].firstOptions + i] + queryHeader*quoteText[2][memberManager[2].firstOptions + i];
                throwIfNull[2][i] = nextUserData*quoteText[0][memberManager[0].firstOptions + i] + firstData*quoteText[1][memberManager[1].firstOptions + i] + categoryDisposed*quoteText[2][memberManager[2].firstOptions + i];
            }
            return normalized;
        }
        /// <summary>
        /// Integer version: each weighted sum is cast to int, truncating toward zero, so 92.86
        /// becomes 92 and −3.7 becomes −3.
        /// </summary>
        static DirectoryStack[] ReduceOutline(DirectoryStack[] memberManager) {
            if (memberManager.Length != 3) { throw new ArgumentException("bad input array Size");}  

            int depth;
            var lKeyspace = memberManager[0].currentData*memberManager[0].pathInstance;

            var normalized = new DirectoryStack[3];
            var throwIfNull = new int[3][];
            var quoteText = new int[3][];
            for (depth = 0; depth < 3; depth++)
            {
                quoteText[depth] = memberManager[depth].SortImage;
                normalized[depth] = new DirectoryStack(); 
                OptionsSerializer.TogglePane(normalized[depth], memberManager[depth]);
                normalized[depth].firstOptions = memberManager[depth].firstOptions;
                throwIfNull[depth] = new int[lKeyspace];
                normalized[depth].UnregisterStub = throwIfNull[depth];
            }

            for (var i = 0; i < lKeyspace; i++)
            {
                throwIfNull[0][i] = (int)(lineCollection*quoteText[0][memberManager[0].firstOptions + i] + dataToken*quoteText[1][memberManager[1].firstOptions + i] + categoryList*quoteText[2][memberManager[2].firstOptions + i]);
                throwIfNull[1][i] = (int)(nameAvailable*quoteText[0][memberManager[0].firstOptions + i] + lastCategory*quoteText[1][memberManager[1].firstOptions + i] + queryHeader*quoteText[2][memberManager[2].firstOptions + i]);
                throwIfNull[2][i] = (int)(nextUserData*quoteText[0][memberManager[0].firstOptions + i] + firstData*quoteText[1][memberManager[1].firstOptions + i] + categoryDisposed*quoteText[2][memberManager[2].firstOptions + i]);
            }
            return normalized;
        }
        /// <summary>
        /// Resets the two zero weights, which are static and shared by all instances, and accepts
        /// only one or three components.
        /// </summary>
        void DisposePackage() {
            dataToken = 0; 
            categoryDisposed = 0;                                           
            if (queryEnabled==1)       {   
            }
            else if (queryEnabled==3) { 
            }
            else
                throw new Exception();
        }
    }
}
