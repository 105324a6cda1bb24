/*
 * Holds nine integer constants numbered 0 through 8; the class has no state and no other members.
 */
namespace MivaFen.Wpf {
	class EditorInvoker {
		public const int valuesEnabled = 0;
		public const int optionsCollection = 1;
		public const int currentMessage = 2;
		public const int currentLog = 3;
		public const int firstId = 4;
		public const int parentFilter = 5;
		public const int colorHandle = 6;
		public const int fontInitialized = 7;
		public const int activeCategory = 8;
	}
}
