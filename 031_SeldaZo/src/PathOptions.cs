/*
 * Shared compile-time constants with no instance state; the class offers only a default
 * constructor.
 */
using System;

namespace SeldaZo
{
    internal class PathOptions
    {
        #region Public Constructors
        public PathOptions()
            : base()
        {
        }
        #endregion

        #region Internal Fields
        /// <summary>
        /// Negative of userDataInitialized, 2^20.
        /// </summary>
        internal const int userDataAvailable = -1048576;
        internal const int userDataInitialized = 1048576;
        /// <summary>
        /// Equals double machine epsilon, 2^-52.
        /// </summary>
        internal const double valuesAvailable = 2.2204460492503131E-16;
        /// <summary>
        /// Square root of 2.
        /// </summary>
        internal const double colorHandle = 1.4142135623730951;
        internal const int timerDisposed = 32;
        internal const float activePath = (float)Math.PI;
        internal const int rootHandler = 17;
        internal const int urlMap = 15;
        internal const int firstVersion = 256;
        internal const int syncObjectID = 8;
        internal const int wrapperSet = 256;
        internal const int variableInstance = 255;
        internal const int queryInstance = 12;
        internal const int namesCache = 4096;
        /// <summary>
        /// 4096 minus one, so all low 12 bits are set.
        /// </summary>
        internal const int optionsCount = 4095;
        #endregion
    }
}
