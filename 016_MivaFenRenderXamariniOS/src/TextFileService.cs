/*
 * Holds five internal fields, including two ushort arrays that stay null until assigned.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileService
	{
		internal short nodeInitialized;
		internal int nextData;
		internal int childId;
		internal ushort[] sessionLength;
		internal ushort[] containerSet;
	}
}
