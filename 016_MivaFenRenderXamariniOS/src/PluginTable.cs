/*
 * Static tests on an int status. The low nibble holds a code (0 complete, 1 to 4 errors, 0x0F a
 * separate value), and bits 0x10, 0x20 and 0x40 are flags. Every method clears bit 0x80 before
 * testing.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PluginTable
    {
        internal const int CompleteFlag = 0x00;
        internal const int ConstrainErrorFlag = 0x01;
        internal const int OverflowErrorFlag = 0x02;
        internal const int RenderErrorFlag = 0x03;
        internal const int PostProcessErrorFlag = 0x04;

        internal const int ErrorFlagMask = 0x0F;
        internal const int ErrorMask = 0x0F;
        internal const int NoFlags = 0x00;

        internal const int ResizeRequiredFlag = 0x10;
        internal const int MaximumSizeChangedFlag = 0x20;
        internal const int MinimumSizeChangedFlag = 0x40;

        internal const int FlagMask = 0x80;
        internal const int ChangeFlagMask = 0xF0;

        public PluginTable()
        {
        }

        /// <summary>
        /// Range tests use the whole value, so any flag bit from 0x10 to 0x40 makes ExitPartition
        /// and PrintRegistry false; 0x11 fails while 0x01 passes.
        /// </summary>
        internal static bool ExitPartition(int _status)
        {
            _status &= ~FlagMask;
            return _status >= ConstrainErrorFlag && _status < ErrorMask;
        }

        internal static bool PrintRegistry(int _status)
        {
            _status &= ~FlagMask;
            return _status >= OverflowErrorFlag && _status < ErrorMask;
        }

        /// <summary>
        /// Exact-equality tests also fail when a flag bit is set: 0x10 is not Complete.
        /// </summary>
        internal static bool UpdateBookmark(int _status)
        {
            _status &= ~FlagMask;
            return _status == CompleteFlag;
        }

        internal static bool CheckDrive(int _status)
        {
            _status &= ~FlagMask;
            return _status == ConstrainErrorFlag;
        }

        internal static bool SelectContext(int _status)
        {
            _status &= ~FlagMask;
            return _status == OverflowErrorFlag;
        }

        internal static bool RemoveDatabase(int _status)
        {
            _status &= ~FlagMask;
            return _status == RenderErrorFlag || _status == PostProcessErrorFlag;
        }

        internal static bool FindPackage(int _status)
        {
            _status &= ~FlagMask;
            return _status == RenderErrorFlag;
        }

        internal static bool HideServer(int _status)
        {
            _status &= ~FlagMask;
            return _status == PostProcessErrorFlag;
        }

        /// <summary>
        /// Tests only the low nibble, so 0x1F and 0x4F count as well as 0x0F.
        /// </summary>
        internal static bool FreeBookmark(int _status)
        {
            _status &= ~FlagMask;
            return (_status & ErrorMask) == ErrorMask;
        }

        internal static bool LoadStub(int _status)
        {
            _status &= ~FlagMask;
            // Once 0x10 and 0x20 are ignored, the rest must be exactly 0x4F: 0x5F passes and 0x0F
            // does not.
            return (_status & ~(ResizeRequiredFlag | MaximumSizeChangedFlag)) == (ErrorMask | MinimumSizeChangedFlag);
        }

        internal static bool CleanContext(int _status)
        {
            _status &= ~FlagMask;
            // True for Complete, for code 1 with no flag set, or for a low nibble of 0x0F.
            return UpdateBookmark(_status) || CheckDrive(_status) || FreeBookmark(_status);
        }

        internal static bool DeleteOutline(int _status)
        {
            _status &= ~FlagMask;
            return (_status & MaximumSizeChangedFlag) != 0;
        }

        internal static bool DisableNetwork(int _status)
        {
            _status &= ~FlagMask;
            return (_status & ResizeRequiredFlag) != 0;
        }

        internal static bool BuildContext(int _status)
        {
            _status &= ~FlagMask;
            return (_status & (ResizeRequiredFlag | MaximumSizeChangedFlag)) != 0;
        }

        internal static bool BatchBuildIcon(int _status)
        {
            _status &= ~FlagMask;
            return (_status & MinimumSizeChangedFlag) != 0;
        }

        /// <summary>
        /// Returns either 0x40 or 0.
        /// </summary>
        internal static int BuildDevice(int _status)
        {
            _status &= ~FlagMask;
            return _status & MinimumSizeChangedFlag;
        }

        /// <summary>
        /// Strips 0x10, 0x20 and 0x80, keeping the code and 0x40.
        /// </summary>
        internal static int ConnectActivity(int _status)
        {
            _status &= ~FlagMask;
            return _status & ~(ResizeRequiredFlag | MaximumSizeChangedFlag);
        }

        /// <summary>
        /// Keeps only bits 0x10 and 0x20.
        /// </summary>
        internal static int DisposeTemplate(int _status)
        {
            _status &= ~FlagMask;
            return _status & (ResizeRequiredFlag | MaximumSizeChangedFlag);
        }

        internal static int PublishActivity(int status1, int status2)
        {
            status1 &= ~FlagMask;
            // status2 is merged unmasked, so its own 0x10, 0x20 or 0x80 bits survive: (0x31, 0x20)
            // gives 0x21.
            return ConnectActivity(status1) | status2;
        }
    }
}
