/*
 * Runs a pass over a NodeDesigner's SelectPath and lets each matching OptionsLayout element adjust
 * the FormScope through ContextInfo. CheckNode starts the pass only when the first element has
 * LoadDatabase 0. OrderMenuItem then visits each element in turn. At the first matching element
 * with ViewContext set, it resets the form's navigator records. It dispatches each matching
 * element by its LoadDatabase value. cancelID tracks the index of the element being visited.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal partial class DriveSettings
	{
		private ToolboxInfo activeOptions;
		private OtfFont parentFilter;
		private FormScope messageCount;
		private int cancelID;

		public DriveSettings( ToolboxInfo updateOptions, OtfFont addOptions, FormScope createOptions )
		{
			this.activeOptions = updateOptions;
			this.parentFilter = addOptions;
			this.messageCount = createOptions;
			this.cancelID = 0;
		}

		internal void CheckNode( NodeDesigner updateOptions )
		{
			if(updateOptions.SelectPath.Length > 0)
			{
				if(updateOptions.SelectPath[0].LoadDatabase == 0)
					this.OrderMenuItem( updateOptions );
			}
		}


		private bool OrderMenuItem( NodeDesigner updateOptions )
		{
			this.messageCount.CheckActivator( 0, -1 );

			var animate = false;
			var found = false;
			this.cancelID = 0;
			for(var i = 0; i < updateOptions.SelectPath.Length; i++)
			{
				var parent = updateOptions.SelectPath[i];
				var desiredParent = ConfigResolver.RebuildSolution( this.messageCount.CloseDialog.parentFilter );
				if(parent.InsertConfig == desiredParent)
				{
					// When the element's CheckActivity differs from whether the form's converter
					// is AssemblyConverter.messageCount or versionPosition, the element's work is
					// bracketed by two UpdateBookmark calls.
					var needUpdateNow = parent.CheckActivity != ( this.messageCount.CloseDialog.parentFilter == AssemblyConverter.messageCount || this.messageCount.CloseDialog.parentFilter == AssemblyConverter.versionPosition );

					if(!found)
					{
						if(parent.ViewContext)
						{
							found = true;

							var navigators = this.messageCount.OpenPane;
							var navigatorCount = this.messageCount.ReplaceBitmap;
							for(var i2 = 0; i2 < navigatorCount; i2++)
							{
								navigators[i2].PrintXmlFile = 2;
								navigators[i2].InsertXmlFile = ( this.messageCount.CloseDialog.parentFilter == AssemblyConverter.parentFilter || this.messageCount.CloseDialog.parentFilter == AssemblyConverter.cancelID ) ? ( short ) (-1) : (short) 1;
							}
						}
					}


					if(needUpdateNow)
						this.messageCount.UpdateBookmark();

					// Results are ORed, so the pass returns true if any element's handler returned
					// true.
					animate |= this.OrderMenuItem( parent );

					if(needUpdateNow)
						this.messageCount.UpdateBookmark();
				}
				this.cancelID++;
			}
			return animate;
		}

		private bool OrderMenuItem( OptionsLayout updateOptions )
		{
			switch(updateOptions.LoadDatabase)
			{
				case 0:
					return this.BuildAspect( updateOptions );
				case 2:
					return this.CheckVector( updateOptions );
			}
			return false;
		}

		private bool BuildAspect( OptionsLayout updateOptions )
		{
			// Nothing is applied when the toolbox flag is off or the element has CheckActivity
			// set. Otherwise ContextInfo runs with the toolbox's CloseDialog as its mask, with
			// scaling through the font enabled.
			if(!this.activeOptions.DisconnectClient)
				return false;

			if(updateOptions.CheckActivity)
				return false;

			var helper = new ContextInfo( updateOptions, updateOptions.ViewContext );
			helper.UpdateSelection( parentFilter, messageCount, this.activeOptions.CloseDialog, true );
			return true;
		}
	}
}
