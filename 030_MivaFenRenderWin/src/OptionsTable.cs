namespace MivaFen.Render.Win
{
    /// <summary>
    /// Integer stepper that spreads a difference over a number of steps without division per step.
    /// </summary>
    internal class OptionsTable
    {
        private int activeManager;
        private int dataPosition;
        private int nextFilter;
        private int managerToken;
        private int parentVersion;

        internal OptionsTable()
        {
        }
        /// <summary>
        /// For steps from a to b in n steps, the quotient is (b - a) / n and the remainder is kept
        /// in 1..n. With 0, 10, 4, successive ++ give 2, 5, 7, 10.
        /// </summary>
        internal OptionsTable(int activeManager, int dataPosition, int nextFilter)
        {
            this.activeManager = nextFilter > 0 ? nextFilter : 1;
            this.dataPosition = (dataPosition - activeManager) / this.activeManager;
            this.nextFilter = (dataPosition - activeManager) % this.activeManager;
            this.managerToken = this.nextFilter;
            this.parentVersion = activeManager;

            // This adjustment gives floor division with a positive remainder. With -10 over 4 the
            // quotient becomes -3 and the remainder 2. An exact remainder of 0 becomes n with the
            // quotient one lower.
            if (this.managerToken <= 0)
            {
                this.managerToken += nextFilter;
                this.nextFilter += nextFilter;
                this.dataPosition--;
            }
            // The error starts at remainder - n, so a carry happens once it rises above 0.
            this.managerToken -= nextFilter;
        }
        /// <summary>
        /// Splits a over n steps starting from 0. The error starts at the remainder, without
        /// subtracting n.
        /// </summary>
        internal OptionsTable(int activeManager, int dataPosition)
        {
            this.activeManager = dataPosition > 0 ? dataPosition : 1;
            this.dataPosition = activeManager / this.activeManager;
            this.nextFilter = activeManager % this.activeManager;
            this.managerToken = this.nextFilter;
            this.parentVersion = 0;

            if (this.managerToken <= 0)
            {
                this.managerToken += dataPosition;
                this.nextFilter += dataPosition;
                this.dataPosition--;
            }
        }

        internal int AttachOutline
        {
            get
            {
                return this.dataPosition;
            }
        }
        internal int BuildPage
        {
            get
            {
                return this.nextFilter;
            }
        }
        internal int SplitContext
        {
            get
            {
                return this.managerToken;
            }
        }
        internal int ShowReference
        {
            get
            {
                return this.parentVersion;
            }
        }

        /// <summary>
        /// Adds the quotient each step, plus 1 whenever the accumulated remainder goes above 0.
        /// </summary>
        public static OptionsTable operator ++(OptionsTable activeManager)
        {
            activeManager.managerToken += activeManager.nextFilter;
            activeManager.parentVersion += activeManager.dataPosition;
            if (activeManager.managerToken > 0)
            {
                activeManager.managerToken -= activeManager.activeManager;
                activeManager.parentVersion++;
            }
            return activeManager;
        }
        /// <summary>
        /// Exact inverse of ++: the carry is undone first, then the quotient is subtracted.
        /// </summary>
        public static OptionsTable operator --(OptionsTable activeManager)
        {
            if (activeManager.managerToken <= activeManager.nextFilter - activeManager.activeManager)
            {
                activeManager.managerToken += activeManager.activeManager;
                activeManager.parentVersion--;
            }

            activeManager.managerToken -= activeManager.nextFilter;
            activeManager.parentVersion -= activeManager.dataPosition;

            return activeManager;
        }

        /// <summary>
        /// Shifts the error by one whole denominator without changing the current value.
        /// </summary>
        internal void DisconnectToolbox()
        {
            managerToken -= activeManager;
        }

        internal void AddBuilder()
        {
            managerToken += activeManager;
        }
    }
}
