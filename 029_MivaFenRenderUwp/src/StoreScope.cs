#nullable disable
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Integer stepper that moves a value by a rational step with no division per step, carrying
    /// the remainder in an error term.
    /// </summary>
    internal class StoreScope
    {
        private int lockInstance;

        private int firstCancel;

        private int childSession;

        private int versionList;

        private int parentColor;

        internal StoreScope()
        {
        }

        internal StoreScope(int lockInstance, int firstCancel, int childSession)
        {
            // A divisor of zero or less becomes 1, so the divisions below cannot throw.
            this.lockInstance = ((childSession <= 0) ? 1 : (childSession));
            this.firstCancel = (firstCancel - lockInstance) / this.lockInstance;
            this.childSession = (firstCancel - lockInstance) % this.lockInstance;
            versionList = this.childSession;
            parentColor = lockInstance;
            // C# division truncates toward zero. This step moves the remainder into 1..divisor and
            // floors the quotient: -7 / 3 gives -2 rem -1, which becomes -3 rem 2.
            if (versionList <= 0)
            {
                versionList += childSession;
                this.childSession += childSession;
                this.firstCancel--;
            }

            // The error starts one divisor below the remainder, so it crosses 0 on the right
            // steps. From 0 to 10 in 3 steps: quotient 3, remainder 1, error -2; AddProcess then
            // yields 3, 6, 10.
            versionList -= childSession;
        }

        internal StoreScope(int lockInstance, int firstCancel)
        {
            this.lockInstance = ((firstCancel <= 0) ? 1 : (firstCancel));
            this.firstCancel = lockInstance / this.lockInstance;
            childSession = lockInstance % this.lockInstance;
            versionList = childSession;
            parentColor = 0;
            if (versionList <= 0)
            {
                versionList += firstCancel;
                childSession += firstCancel;
                this.firstCancel--;
            }
        }

        internal int CloneCommand => firstCancel;

        internal int JoinDomain => childSession;

        internal int PrintDeployment => versionList;

        internal int ExtractDrive => parentColor;

        /// <summary>
        /// One forward step. When the error passes 0 it wraps by the divisor and the value gains
        /// one extra unit.
        /// </summary>
        public static StoreScope AddProcess(StoreScope lockInstance)
        {
            lockInstance.versionList += lockInstance.childSession;
            lockInstance.parentColor += lockInstance.firstCancel;
            if (lockInstance.versionList > 0)
            {
                lockInstance.versionList -= lockInstance.lockInstance;
                lockInstance.parentColor++;
            }

            return lockInstance;
        }

        /// <summary>
        /// Exact inverse of AddProcess.
        /// </summary>
        public static StoreScope RemoveImage(StoreScope lockInstance)
        {
            if (lockInstance.versionList <= lockInstance.childSession - lockInstance.lockInstance)
            {
                lockInstance.versionList += lockInstance.lockInstance;
                lockInstance.parentColor--;
            }

            lockInstance.versionList -= lockInstance.childSession;
            lockInstance.parentColor -= lockInstance.firstCancel;
            return lockInstance;
        }

        internal void QuoteBookmark()
        {
            // Shifts the error by one divisor without touching the value; HideControl undoes it.
            versionList -= lockInstance;
        }

        internal void HideControl()
        {
            versionList += lockInstance;
        }
    }
}
