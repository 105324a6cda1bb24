namespace MivaFen.Render.Xamarin.Android
{
	internal class AssemblyInfo
	{
		internal double handlerID;

		internal double wrapperHandle;

		internal double previousReason;

		internal double fontHeader;

		internal double pathCount;
	}
}
