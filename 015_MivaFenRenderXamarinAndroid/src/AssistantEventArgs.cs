/*
 * Runs each contour from a MenuFactory source through a BitmapDesigner and hands back the vertices
 * the designer produces. SplitPage must supply both objects first. ToggleDrive rewinds the source
 * and restarts the state machine, and each RemoveDrive call then returns one output vertex. _rc,
 * _prevX and _prevY carry a vertex read ahead from the source, and that vertex starts the next
 * contour.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class AssistantEventArgs : MenuFactory
	{
		#region Fields

		private MenuFactory _source;
		private BitmapDesigner _fillContext;
		private STATE _state;

		private int _rc;
		private double _prevX;
		private double _prevY;

		#endregion

		internal AssistantEventArgs()
		{
		} 

		internal void SplitPage(MenuFactory source, BitmapDesigner fillContext)
		{
			_source = source;
			_fillContext = fillContext;		
		}

		internal override void ToggleDrive(int index)
		{
			_source.ToggleDrive(index);
			_state = STATE.START;
		}

		internal override int RemoveDrive(ref double x, ref double y)
		{
			int seg_type = 0;
			bool done = false;
			
			while (!done)
			{
				switch (_state)
				{
					case STATE.START:
						// START reads the first vertex ahead into the saved fields and keeps its
						// code in _rc.
						_rc = _source.RemoveDrive(ref _prevX, ref _prevY);
						_state = STATE.BEGIN_CONTOUR;
						break;
					
					case STATE.BEGIN_CONTOUR:
						if (DriveEditor.FormatDeployment(_rc))
							return 0;

						_fillContext.ReduceSolution();
						_fillContext.Resolve(_prevX, _prevY, 1);
						while (true)
						{
							seg_type = _source.RemoveDrive(ref x, ref y);

							if (DriveEditor.SplitPage(seg_type))
							{
								_rc = seg_type;
								// A code that passes QuoteForm begins the next contour, so it is
								// saved for the next pass instead of being added to this one.
								if (DriveEditor.QuoteForm(seg_type))
								{
									_prevX = x;
									_prevY = y;
									break;
								}
								_fillContext.Resolve(x, y, seg_type);
							}
							else if (DriveEditor.FormatDeployment(seg_type))
							{
								_rc = 0;
								break;
							}
							else if (DriveEditor.RebuildNetwork(seg_type))
							{
								_fillContext.Resolve(x, y, seg_type);
								break;
							}
						}
						_fillContext.ExitPane(0);
						_state = STATE.CLOSE;

						break;
					
					case STATE.CLOSE:
						// When the designer's output reaches a FormatDeployment code, the machine
						// goes back to BEGIN_CONTOUR for the next contour; any other code is
						// returned to the caller.
						seg_type = _fillContext.BatchBuildSelection(ref x, ref y);
						if (DriveEditor.FormatDeployment(seg_type))
							_state = STATE.BEGIN_CONTOUR;
						else
							done = true;
						break;
				}	
			}
			
			return seg_type;
		}
		
		enum STATE
		{
			START,
			BEGIN_CONTOUR,
			CLOSE
		}      
	}
}
