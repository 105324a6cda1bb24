/*
 * Holds five integer constants numbered 0 to 4 and no other state.
 */
namespace MivaFen.Win
{
	class TemplateConverter
	{
		 public const int tag = 0;
		 public const int namesMap = 1;
		 public const int timerCache = 2;
		 public const int displayCount = 3;
		 public const int textToken = 4;

		 public TemplateConverter()
		 {
		 }
	}
}
