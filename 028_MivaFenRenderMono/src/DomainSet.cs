/*
 * Integer stepping helper that spreads a difference over a number of steps without floating point.
 * It keeps a quotient, a remainder, a running error term and a current value. CopyClient advances
 * the value by one step and ExtractAssembly moves it the other way.
 */
namespace MivaFen.Render.Mono
{
    internal class DomainSet
    {
        #region 成员变量

        private int idHeader;
        private int windowCount;
        private int sessionCache;
        private int rootGenerator;
        private int valuesList;

        #endregion

        #region 构造函数

        internal DomainSet() { }

        /// <summary>
        /// From 0 to 10 in 4 steps: quotient 2, remainder 2, error 2 - 4 = -2, value 0; CopyClient
        /// calls then give 2, 5, 7, 10. A remainder of 0 or less is raised by borrowing one from
        /// the quotient: 0 to 8 in 4 steps gives quotient 1, remainder 4. A step count of 0 or less
        /// divides by 1.
        /// </summary>
        internal DomainSet(int idHeader, int windowCount, int sessionCache)
        {
            this.idHeader = sessionCache > 0 ? sessionCache : 1;

            this.windowCount = (windowCount - idHeader) / this.idHeader;
            this.sessionCache = (windowCount - idHeader) % this.idHeader;

            this.rootGenerator = this.sessionCache;
            this.valuesList = idHeader;

            if (this.rootGenerator <= 0)
            {
                this.rootGenerator += sessionCache;
                this.sessionCache += sessionCache;
                this.windowCount--;
            }

            this.rootGenerator -= sessionCache;
        }

        /// <summary>
        /// Splits one value by a count with value 0 and no final subtraction from the error: 10
        /// over 4 gives quotient 2, remainder 2, error 2.
        /// </summary>
        internal DomainSet(int idHeader, int windowCount)
        {
            this.idHeader = windowCount > 0 ? windowCount : 1;

            this.windowCount = idHeader / this.idHeader;
            this.sessionCache = idHeader % this.idHeader;

            this.rootGenerator = this.sessionCache;
            this.valuesList = 0;

            if (this.rootGenerator <= 0)
            {
                this.rootGenerator += windowCount;
                this.sessionCache += windowCount;
                this.windowCount--;
            }
        }

        internal int QuoteClient
        {
            get { return this.windowCount; }
        }

        internal int ConnectConnection
        {
            get { return this.sessionCache; }
        }

        internal int HideStream
        {
            get { return this.rootGenerator; }
        }

        internal int PublishOptions
        {
            get { return this.valuesList; }
        }

        #endregion

        /// <summary>
        /// Mutates and returns the same instance: adds the remainder to the error and the quotient
        /// to the value, and when the error turns positive takes one full step off the error and
        /// adds 1 to the value.
        /// </summary>
        public static DomainSet CopyClient(DomainSet idHeader)
        {
            idHeader.rootGenerator += idHeader.sessionCache;
            idHeader.valuesList += idHeader.windowCount;

            if (idHeader.rootGenerator > 0)
            {
                idHeader.rootGenerator -= idHeader.idHeader;
                idHeader.valuesList++;
            }

            return idHeader;
        }

        /// <summary>
        /// Mutates and returns the same instance in the other direction: from the two-argument
        /// example (error 2, value 0), CopyClient gives error 0, value 3, and this call brings it
        /// back to error 2, value 0.
        /// </summary>
        public static DomainSet ExtractAssembly(DomainSet idHeader)
        {
            if (idHeader.rootGenerator <= idHeader.sessionCache)
            {
                idHeader.rootGenerator += idHeader.idHeader;
                idHeader.valuesList--;
            }

            idHeader.rootGenerator -= idHeader.sessionCache;
            idHeader.valuesList -= idHeader.windowCount;

            return idHeader;
        }

        internal void CloneVector()
        {
            this.rootGenerator -= this.idHeader;
        }

        internal void DeployForm()
        {
            this.rootGenerator += this.idHeader;
        }
    }
}
