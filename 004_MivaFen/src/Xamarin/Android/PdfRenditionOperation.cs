/*
 * Five rendition operations, implicitly numbered 0 (Play) through 4 (PlayOrResume).
 */
namespace MivaFen.Xamarin.Android {
	internal enum PdfRenditionOperation {
		Play,
		Stop,
		Pause,
		Resume,
		PlayOrResume
	}
}
