/*
 * Adapts a WindowSet to the MethodLoader base: members forward to the wrapped set, and glyph
 * requests go through a new ProcessInfo. Register must run first, since it creates the set that
 * other members read.
 */
using Icon = MivaFen.Rendering.Core.Fonts.GlyphDefinition;
using Context = MivaFen.Rendering.Core.ExtensibleGraphicPath;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono	
{
	internal class BookmarkStack : MethodLoader
	{
		/// <summary>
		/// Created by Register; null until then.
		/// </summary>
		private WindowSet nextUrl;

		internal override OtfEncodingRecordTable[] RemoveStub
		{
			get 
			{
				return nextUrl.RemoveStub;
			}
		}

		internal override string[] QuoteBuilder
		{
			get 
			{
				return nextUrl.QuoteBuilder;
			}
			set 
			{
				nextUrl.QuoteBuilder = value;
			}
		}
		internal void Register(string activeUserData)
		{
			nextUrl = new WindowSet();

			// One particular name is swapped for another before loading; any other value is loaded
			// as given.
			if(activeUserData == AssistantSet.EditComponent(42998))
			{
				nextUrl.Register(AssistantSet.EditComponent(43029));
			}
			else
			{
				nextUrl.Register(activeUserData);
			}

			// Gives the set a fresh 256-slot array, matching the codes below 256 that ProcessInfo
			// accepts.
			nextUrl.QuoteBuilder = new string[256];

			// Copies two values from the loaded set into inherited fields.
			userDataInitialized = nextUrl.OrderControl;
			managerInstance = nextUrl.DisconnectSolution;
		}

		internal ContextTree BatchBuildSolution()
		{
			return null;
		}

		internal ToolbarResolver UpdatePane
		{
			get
			{
				return ToolbarResolver.generatorHandle;
			}
		}

		internal override int ListActivator(string activeUserData)
		{
			return nextUrl.ListActivator(activeUserData);
		}

		internal override int RebuildActivator(int activeUserData)
		{
			return nextUrl.RebuildActivator(activeUserData);
		}

		/// <summary>
		/// The double argument is not used; only the code and path reach ProcessInfo.
		/// </summary>
		protected override Icon SplitStub(int activeUserData, double generatorHandle, Context filterList)
		{
			ProcessInfo processInfo = new ProcessInfo(nextUrl);
			return processInfo.EditComponent(activeUserData, filterList);
		}
	}
}
