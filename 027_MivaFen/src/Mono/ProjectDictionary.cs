/*
 * Contract made of twelve read-only int properties and operations over ints, ConnectionDesigner
 * and MenuItemInvoker values.
 */
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Graphics.Parser;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Images;

namespace MivaFen.Mono
{
	internal interface ProjectDictionary
	{
		/// <summary>
		/// All twelve properties are get-only, so the contract gives callers no way to set them.
		/// </summary>
		int ProcessIcon { get; }
		int FindTextFile { get; }

        int ConnectClient { get; }

        int ShowBookmark { get; }

        int LoadMemory { get; }

        int ChangeNode { get; }

        int FindBookmark { get; }

        int SplitMenu { get; }

        int IncreaseSolution { get; }

        int FindDisk { get; }

        int CheckWindow { get; }

        int BuildLine { get; }

        int ToggleVector(int rootPath);

		int ToggleSolution(int rootPath);

		int SaveAspect(int rootPath, int captionCollection);

		int ChangeResource(int rootPath, int captionCollection);

		int ChangeCommand(int rootPath);

		int CloseRegistry(int rootPath);

		int NavigateDisk(int rootPath);

		/// <summary>
		/// UncheckStub and ExtractServer are the only members that return nothing.
		/// </summary>
		void UncheckStub(int rootPath, int captionCollection);

		void ExtractServer();

		ConnectionDesigner EnableMethod(ConnectionDesigner rootPath);

		int ViewPath(int rootPath);

		int SplitPlugin(int rootPath);

		/// <summary>
		/// Overloaded by parameter list: this form maps a ConnectionDesigner to a
		/// ConnectionDesigner, and the next takes no arguments and returns an int.
		/// </summary>
		ConnectionDesigner HideSolution(ConnectionDesigner rootPath);

		int HideSolution();

		int JoinView(int rootPath);

		/// <summary>
		/// AddAddin and ReduceTemplate share one signature: each takes a MenuItemInvoker and an int
		/// and returns a MenuItemInvoker.
		/// </summary>
		MenuItemInvoker AddAddin(MenuItemInvoker rootPath, int captionCollection);

		MenuItemInvoker ReduceTemplate(MenuItemInvoker rootPath, int captionCollection);
	}
}
