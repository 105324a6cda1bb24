/*
 * Reads three values at childId + 8, + 12 and + 16, and UpdateAssistant writes them back in that
 * order, each serialized by AssemblySettings.TestPackage. The static helpers convert between
 * doubles and fixed-point longs with 16 fractional bits.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
	internal class SolutionQueue : ViewSet
	{
        #region Properties
      
		internal long addressInstance;
		internal long timerCollection;
		internal long wrapperCache;

        #endregion
        
		#region Constructors

        protected internal SolutionQueue(int nodeInitialized, byte[] nextData, int childId, int sessionLength)
			: base(nodeInitialized, nextData, childId, sessionLength) 
		{
            addressInstance = AssemblySettings.PublishLine(nextData, childId + 8);
            timerCollection = AssemblySettings.PublishLine(nextData, childId + 12);
            wrapperCache = AssemblySettings.PublishLine(nextData, childId + 16);
		}

		#endregion

        #region Methods
		
		internal static long AddDirectory(double nodeInitialized)
        {
            // Rounds half up: 1.5 gives 98304, and -0.5 gives -32768 because Floor goes toward
            // negative infinity.
            long rev = (long)System.Math.Floor(nodeInitialized * 65536d + 0.5);
            return rev;
        }

		internal static double FindContext(long nodeInitialized)
        {
            // Exact inverse for values AddDirectory produced; for example, 98304 gives 1.5.
            double rev = nodeInitialized / 65536d;
            return rev;
        }

		/// <summary>
		/// Writes at the current position without seeking, so the caller must position the stream
		/// first.
		/// </summary>
		internal virtual void UpdateAssistant(Stream nodeInitialized)
		{
            byte[] cache;
            cache = AssemblySettings.TestPackage(addressInstance);
            nodeInitialized.Write(cache, 0, cache.Length);
            cache = AssemblySettings.TestPackage(timerCollection);
            nodeInitialized.Write(cache, 0, cache.Length);
            cache = AssemblySettings.TestPackage(wrapperCache);
            nodeInitialized.Write(cache, 0, cache.Length);
        }

        #endregion
    }

}
