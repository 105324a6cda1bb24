namespace MivaFen.View.Win;

/// <summary>
/// Manifest resource names: a common prefix and the loading animation.
/// </summary>
internal class PackageType
{
	internal const string nextWrapper = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.";

	internal const string lockList = "MivaFen.View.MivaFen.Viewers2.WinForms.Resources.loading.gif";
}
