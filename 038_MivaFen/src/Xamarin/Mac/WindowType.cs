/*
 * Mutable record pairing an IconAttribute with three strings. The constructor sets all four, and
 * each has a get/set property, so any of them can be replaced later.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class WindowType
	{
		private IconAttribute item;
		private string firstText;
		private string secondText;
		private string thirdText;
		internal WindowType(IconAttribute item, string firstText, string secondText, string thirdText)
		{
			this.item = item;
			this.firstText = firstText;
			this.secondText = secondText;
			this.thirdText = thirdText;
		}
		internal IconAttribute ToggleServer { get => item; set => item = value; }
		internal string QuoteDisk { get => firstText; set => firstText = value; }
		internal string ShowDisk { get => secondText; set => secondText = value; }
		internal string DeleteView { get => thirdText; set => thirdText = value; }
	}
}
