// Stand-in for the host's script runtime (Rhino.Runtime.Code): one build of a script.
using System;

namespace Rhino.Runtime.Code.Execution
{
  public partial class BuildContext : BuildOptions
  {
    public BuildContext(BuildKind kind) : base(kind) { }

    /// <summary>An assembly version major.minor.days.seconds, days since 2000-01-01 and seconds/2 of the day (UTC).</summary>
    public static Version GetVersionFromTimeStamp(int major, int minor)
    {
      var now = DateTime.UtcNow;
      var days = (int)(now.Date - new DateTime(2000, 1, 1)).TotalDays;
      return new Version(major, minor, days, (int)now.TimeOfDay.TotalSeconds / 2);
    }
  }
}
