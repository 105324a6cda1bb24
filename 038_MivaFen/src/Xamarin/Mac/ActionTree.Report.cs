/*
 * Holds the state every ActionTree shares: a string, a PdfFont and a text direction. The
 * constructor sets all three, with the direction starting at LeftToRight, and only the direction
 * can change afterwards, through TestLine.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
namespace MivaFen.Xamarin.Mac
{
	internal partial class ActionTree
	{
		protected PdfTextDirection activeContainer;

		protected string versionToken;

		protected PdfFont activeWrapper;

		/// <summary>
		/// The string argument is stored in versionToken and read back by RebuildDatabase; the font
		/// is stored in activeWrapper and read back by CloneRegistry.
		/// </summary>
		protected ActionTree(string activeContainer, PdfFont versionToken)
		{
			this.versionToken = activeContainer;
			this.activeWrapper = versionToken;
			this.activeContainer = PdfTextDirection.LeftToRight;
		}

		internal PdfTextDirection TestLine
		{
			get
			{
				return this.activeContainer;
			}
			set
			{
				this.activeContainer = value;
			}
		}

		internal string RebuildDatabase
		{
			get
			{
				return this.versionToken;
			}
		}

		internal PdfFont CloneRegistry
		{
			get
			{
				return this.activeWrapper;
			}
		}
	}
}
