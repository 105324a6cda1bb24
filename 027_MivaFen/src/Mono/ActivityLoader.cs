/*
 * Declares two internal interfaces. ActivityLoader exposes six read-only int properties and many
 * int methods taking one to three int arguments. It also has two void methods, two methods mapping
 * a BookmarkService to a BookmarkService, and DeleteLine, which returns a ReferenceAttribute.
 * AddinInfo has a single boolean method over a dictionary, an OTF font and event arguments.
 */
using MivaFen.Core.Cos;
using MivaFen.Content;

namespace MivaFen.Mono {
	internal interface ActivityLoader {
		int DisposeTemplate {
			get;
		}

		int CopyContext {
			get;
		}

		int IncreaseSelection {
			get;
		}

		int AttachTemplate {
			get;
		}

		int ReduceComponent {
			get;
		}

		int OpenNode {
			get;
		}
		int ShowComponent(int first);
		int DisableOutline(int first);
		int UncheckForm(int first);
		int DisconnectSymbol(int first);
		int JoinOutline(int first);
		int RemoveContext(int first);
		int PublishView(int first, int second, int third);
		int ExitToolbar(int first, int second, int third);
		int UpdatePath(int first, int second);
		int UncheckActivator(int first, int second);
		void ShowDirectory(int first, int second);
		void DisableToolbar();
		BookmarkService ViewMemory(BookmarkService source);
		int ExitResource(int first, int second);
		int DisposeAssistant(int first, int second);
		int LoadDisk(int first);
		int ChangeLine(int first);
		/// <summary>
		/// Overloaded: this ViewGroup maps a BookmarkService, while the one below takes no
		/// arguments and returns an int.
		/// </summary>
		BookmarkService ViewGroup(BookmarkService source);
		int ViewGroup();
		ReferenceAttribute DeleteLine(int first, int second);
	}

	internal interface AddinInfo {
		bool HidePackage(EmulatorDictionary dictionary, MivaFen.Graphics.Fonts.Otf.OtfFont font, TeltanexEventArgs args);
	}
}
