/*
 * Wraps one string and font as a laid-out line by building a TextFileList fragment from them.
 * Text, width and output all come from that fragment, and the width is measured after trailing
 * whitespace is trimmed. NavigateGroup is true when the text ends with either of two fixed
 * strings.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class DeviceCollection : PdfTextLine
	{
		private TextFileList textFragment;

		internal DeviceCollection(string text, PdfFont font, PdfVisualRectangle bounds) : base(bounds)
		{
			textFragment = new TextFileList(text, font);
		}

		public override string	Text	{ get
		{
			return textFragment.ClearMenu;
		}}

		internal override double CheckVector	{ get
		{
			return textFragment.AddStub.UnregisterAddin(textFragment.ClearMenu.TrimEnd());
		}}

		internal override bool NavigateGroup	{ get
		{
			if (!Text.EndsWith(TreeNodeService.ClearVector(75000)))
			{
				return Text.EndsWith(TreeNodeService.ClearVector(25235));
			}
			return true;
		}}

		internal override void FindPane(System.IO.Stream stream, byte[] prefix, byte[] suffix, double width)
		{
			bool			flag = textFragment.InsertXmlFile(stream, prefix, suffix, width);
		}
	}
}
