/*
 * Contract made of six read-only int properties and int-based operations; FunctionManager extends
 * it.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Parser;

namespace MivaFen.Mono
{
	internal interface Disk
	{
		int QuoteMemory { get; }

        int BatchBuildFile { get; }

        int DisableIcon { get; }

        int ListOptions { get; }

        int RegisterDrive { get; }

        int SplitBuilder { get; }

        int UncheckView(int rootPath);

		int ProcessActivity(int rootPath);
		int RegisterPath(int rootPath);

		int FormatDrive(int rootPath);

		int OpenDevice(int rootPath);

		int ClearIcon(int rootPath);

		/// <summary>
		/// ToggleTextFile and TestRegistry each take three ints and return an int.
		/// </summary>
		int ToggleTextFile(int rootPath, int captionCollection, int addressHeader);

		int TestRegistry(int rootPath, int captionCollection, int addressHeader);

		int EnableImage(int rootPath, int captionCollection);

		int DisconnectMenu(int rootPath, int captionCollection);

		/// <summary>
		/// ConnectPane and EnableMenuItem are the only members that return nothing.
		/// </summary>
		void ConnectPane(int rootPath, int captionCollection);

		void EnableMenuItem();

		/// <summary>
		/// ReplaceToolbar and the first UpdateDisk overload each take a ConnectionDesigner and
		/// return a ConnectionDesigner.
		/// </summary>
		ConnectionDesigner ReplaceToolbar(ConnectionDesigner rootPath);

		int CopySelection(int rootPath, int captionCollection);

		int HideStore(int rootPath, int captionCollection);

		int OrderOptions(int rootPath);

		int EnableDisk(int rootPath);

		ConnectionDesigner UpdateDisk(ConnectionDesigner rootPath);

		/// <summary>
		/// Overloads UpdateDisk by parameter list: this form takes no arguments and returns an int.
		/// </summary>
		int UpdateDisk();

		GroupAttribute SelectAssembly(int rootPath, int captionCollection);
	}
}
