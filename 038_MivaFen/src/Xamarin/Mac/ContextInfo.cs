/*
 * Walks the entries of a FormScope and applies pairwise values returned by an OptionsLayout to
 * their position records. A SelectionEditor over the same font and form supplies a MenuInfo that
 * finds the partner entry for each matching entry. The flag set at construction chooses between
 * two modes: writing the whole value onto the second entry, or splitting it between both entries.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ContextInfo
	{
		private OptionsLayout activeOptions;
		private bool parentFilter;

		internal ContextInfo( OptionsLayout updateOptions, bool addOptions )
		{
			this.activeOptions = updateOptions;
			this.parentFilter = addOptions;
		}

		internal void UpdateSelection( OtfFont updateOptions, FormScope addOptions, int createOptions, bool deleteOptions )
		{
			addOptions.CheckActivator( 0, -1 );

			// DisconnectClient stores the mask and clears the editor's counters, and FindRegistry
			// sets currentNames to 8. Both calls rebind the MenuInfo helpers, so skipper reflects
			// these settings.
			var editor = new SelectionEditor( 1, updateOptions, addOptions, null );
			editor.DisconnectClient( createOptions, true );
			editor.FindRegistry( 8 );
			var skipper = editor.UnregisterAddin;

			var horizontal = ConfigResolver.RebuildSolution( addOptions.CloseDialog.parentFilter );
			var count = addOptions.ReplaceBitmap;
			var infos = addOptions.OpenTreeNode;
			var positions = addOptions.OpenPane;

			var index = 0;
			while(index < count)
			{
				if(( infos[index].CheckDomain & createOptions ) == 0)
				{
					index++;
					continue;
				}

				skipper.DisableComponent( index );
				var skipped = new int[1];
				if(!skipper.CheckDomain( skipped ))
				{
					index++;
					continue;
				}

				var first = index;
				var second = skipper.CheckVector;

				// A zero result leaves both entries and the connection untouched.
				var kern = this.activeOptions.RebuildPlugin( infos[first].ClearBookmark, infos[second].ClearBookmark );
				if(kern != 0)
				{
					if(horizontal)
					{
						if(deleteOptions)
							kern = ( short ) updateOptions.GenerateRegistry( kern );

						if(this.parentFilter)
						{
							positions[second].DisableComponent = kern;
							addOptions.uriCount |= 8;
						}
						else
						{
							// Splits the value with an arithmetic shift. Kern 5 gives half 2 and
							// rest 3; kern -5 gives half -3 and rest -2. The two parts always add
							// back to kern.
							var half = kern >> 1;
							var rest = kern - half;
							positions[first].NavigateGroup += half;
							positions[second].NavigateGroup += rest;
							positions[second].RebuildSolution += rest;
						}
					}
					else
					{
						if(deleteOptions)
							kern = ( short ) updateOptions.UnregisterDevice( kern );

						if(this.parentFilter)
						{
							positions[second].RebuildSolution = kern;
							addOptions.uriCount |= 8;
						}
						else
						{
							var half = kern >> 1;
							var rest = kern - half;
							positions[first].FindPane += half;
							positions[second].FindPane += rest;
							positions[second].DisableComponent += rest;
						}
					}

					addOptions.ConnectDialog( first, second + 1 );
				}

				// The loop continues from the partner found by skipper rather than from index + 1.
				index = skipper.CheckVector;
			}
		}
	}
}
