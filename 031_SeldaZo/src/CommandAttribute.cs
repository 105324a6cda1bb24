/*
 * Holds two long values and a long array for internal callers, with plain get and set properties
 * that store and return each value without checks or conversion.
 */
using System.Runtime.Versioning;
using System.Security.Permissions;

namespace SeldaZo
{
    internal class CommandAttribute
    {
        private long userDataAvailable;
        private long userDataInitialized;
        private long[] valuesAvailable;

		/// <summary>
		/// Leaves both longs at zero and the array null until a setter runs.
		/// </summary>
		public CommandAttribute()
        {
        }

        internal long UserDataAvailable
        {
            get
            {
                return this.userDataAvailable;
            }
            set
            {
                this.userDataAvailable = value;
            }
        }

        internal long UserDataInitialized
        {
            get
            {
                return this.userDataInitialized;
            }
            set
            {
                this.userDataInitialized = value;
            }
        }

        /// <summary>
        /// Returns and stores the array reference itself, so all holders of it share one array.
        /// </summary>
        internal long[] ValuesAvailable
        {
            get
            {
                return this.valuesAvailable;
            }
            set
            {
                this.valuesAvailable = value;
            }
        }
    }
}
