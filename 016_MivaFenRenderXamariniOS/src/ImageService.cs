/*
 * Keeps a growable array of doubles used as a stack that can also be drained from the bottom, with
 * live values running from a bottom index up to a top index. The count, peek, pop,
 * take-from-bottom, indexer and roll all work from these two indexes. Both indexes reset whenever
 * the count reaches zero, so slots freed at the bottom are reused only after the buffer empties.
 */
using System;
 
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ImageService
    {
        private bool keywordsAvailable;
        /// <summary>
        /// Backing array; live values sit from handlerCollection up to namesCount inclusive.
        /// </summary>
        private double[] lastUserData;
        /// <summary>
        /// Top index, -1 when empty.
        /// </summary>
        private int namesCount;
        private int handlerCollection;
        
        internal ImageService() : this(128){
        }
        
        internal ImageService(int keywordsAvailable) : this(keywordsAvailable,false){
         }
        
        internal ImageService(int keywordsAvailable,bool lastUserData){
            this.lastUserData=new double[keywordsAvailable];
            namesCount=-1;
            handlerCollection=0;
            this.keywordsAvailable=lastUserData;
        }
        
        internal int CloneClient {
            get {
                // Number of live values; top 4 and bottom 2 give 3, and the reset state of -1 and
                // 0 gives 0.
                return namesCount-handlerCollection+1;
            }
        }
        
        internal void SortVector(double keywordsAvailable) {
            // Grows by 128 slots before the write when the top would pass the end; slots below the
            // bottom index are not reclaimed.
            if(namesCount+1>=lastUserData.Length) {
                double[] a=new double[lastUserData.Length+128];
                Array.Copy(lastUserData,a,lastUserData.Length);
                lastUserData=a;
            }
            namesCount++;
            lastUserData[namesCount]=keywordsAvailable;
        }
        
        internal double AddIcon() {
            // Returns 0 rather than throwing when empty.
            if(CloneClient==0) {
                return 0;
            }
            return lastUserData[namesCount];
        }
        
        internal double InsertMenu() {
            if(CloneClient==0) {
                return 0;
            }
            double a=lastUserData[namesCount];
            namesCount--;
            if(CloneClient==0) {
                DisableTemplate();
            }
            return a;
        }
                
        internal double ToggleToolbox() {
            if(CloneClient==0) {
                return 0;
            }
            double a=lastUserData[handlerCollection];
            handlerCollection++;
            // Taking the last value resets both indexes so the next push starts at slot 0.
            if(CloneClient==0) {
                DisableTemplate();
            }
            return a;
        }
        
        internal void DisableTemplate() {
            namesCount=-1;
            handlerCollection=0;
        }
        
        [System.Runtime.CompilerServices.IndexerName("FreeDomain")]
        internal double this[int keywordsAvailable] {
            get {
                // The index counts from the bottom and is checked only against the array length,
                // not the count.
                return lastUserData[keywordsAvailable+handlerCollection];
            }
        }
        
        internal void CleanTemplate(int keywordsAvailable,int lastUserData) {
            // Rolls the top n values by j places, with n the first argument and j the second; n
            // must not exceed the count. Nothing changes when n or j is zero or j is a multiple of
            // n.
            if(keywordsAvailable==0 || lastUserData==0 || lastUserData % keywordsAvailable==0) {
                return;
            }
            // The C# remainder keeps the sign of j, so j ends up in the range -n to n, exclusive.
            lastUserData=lastUserData % keywordsAvailable;
            double[] a=new double[keywordsAvailable];
            // Both branches send window position c to (c+j) mod n: [a,b,c] with j=1 becomes
            // [c,a,b], and with j=-1 becomes [b,c,a].
            if(lastUserData>0) {
                int b=lastUserData;
                for(int c=0;c<keywordsAvailable;c++) {
                    a[b]=this.lastUserData[namesCount-keywordsAvailable+1+c];
                    b++;
                    if(b>=a.Length) {
                        b=0;
                    }
                }
            } else {
                int d=a.Length+lastUserData-1;
                for(int e=keywordsAvailable-1;e>=0;e--) {
                    a[d]=this.lastUserData[namesCount-(keywordsAvailable-1-e)];
                    d--;
                    if(d<0) {
                        d=a.Length-1;
                    }
                }
            }
            // Writes the rolled window back over the same top n slots.
            Array.Copy(a,0,this.lastUserData,namesCount-a.Length+1,a.Length);
        }
    }
}
