using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// ConditionTable entry
    /// </summary>
    internal class ServerContext : ConditionTable
    {
        /// <summary>
        /// Constructor that takes initial data and keyword information.
        /// </summary>
        /// <param name="logCount">Initial log count.</param>
        /// <param name="activeCaption">Initial active caption count.</param>
        /// <param name="keywordsInitialized">Keyword initialization flag.</param>
        internal ServerContext(int logCount, int activeCaption, byte keywordsInitialized) :
                                        base(logCount, activeCaption, keywordsInitialized)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the current context should be replaced.
        /// </summary>
        /// <value>True if the context should be replaced; otherwise false.</value>
        internal virtual bool ReplaceContext
        {
            get 
    		{
    			// A non-zero currentData decides alone, so the handle list is not read.
    			if (this.currentData != 0)
    			{
    				return true;
    			}

    			// Without a handle list, only currentData can make this true.
    			if (this.uriHandle != null)
    			{
                    // Only the first optionsAvailable entries are examined. Scanning from the top
                    // down does not change the result, since one set entry is enough.
                    for (int hostIdx = this.optionsAvailable - 1; hostIdx >= 0; hostIdx--)
    				{
    					// A null entry and a zero entry both count as unset.
    					if (this.uriHandle [hostIdx] != null && this.uriHandle [hostIdx] != 0)
    					{
    						return true;
    					}
    				}
    			}

    			return false;
    		}
        }
    }
}
