
/*
 * Runs a state machine that reads points from one PackageContext and feeds them, run by run, to an
 * OutlineDictionary, then returns the points that dictionary emits. GisInitializeOutline must set
 * both collaborators before ViewPartition picks the source item and resets the state. Each
 * DeleteMemory call runs until the dictionary yields a code that DockingPaneSet.OpenFunction
 * rejects, and returns that code.
 */
namespace MivaFen.Render.Uwp
{
	internal class DomainContext
  : PackageContext
	{
		private enum ProjectManager { Gis_Outline_Initialize_Path, Gis_Polyline_Initialize_Path, Gis_Segments_Initialize_Path };

		private PackageContext _globalActiveOutline;
		private OutlineDictionary _globalActivePolyline;
		private ProjectManager _status;
		private int _retState;
		private double _gisPointX;
		private double _gisPointY;

		internal DomainContext()
		{
		}

		internal void GisInitializeOutline(PackageContext idataOutline, OutlineDictionary idataPolyline)
		{
			this._globalActiveOutline = idataOutline;
			this._globalActivePolyline = idataPolyline;
		}

		internal override void ViewPartition(int curve_id_outline)
		{
			this._globalActiveOutline.ViewPartition(curve_id_outline);
			this._status = ProjectManager.Gis_Outline_Initialize_Path;
		}

		internal override int DeleteMemory(ref double sourceWidth,
													   ref double sourceHeight)
		{
			int g_sqn = 0;
			bool retry = false;

			while (!retry)
			{
				switch (_status)
				{
					case ProjectManager.Gis_Outline_Initialize_Path:
						// Only the first point is read here; it becomes the start of the first run
						// in the polyline state.
						this._retState = this._globalActiveOutline.DeleteMemory(ref this._gisPointX, ref this._gisPointY);
						this._status = ProjectManager.Gis_Polyline_Initialize_Path;

						break;
					case ProjectManager.Gis_Polyline_Initialize_Path:

						// _retState holds the code that ended the previous run, so this stops the
						// whole walk once the source is done.
						if (DockingPaneSet.OpenFunction(this._retState))
						{
							return 0;
						}

						this._globalActivePolyline.SelectSelection();
						_globalActivePolyline.EditDatabase(_gisPointX, _gisPointY, 1);

						// Points are pulled until one of three exits: a code passing both
						// DeleteFile and SelectIcon, whose point is kept as the start of the next
						// run; a code passing OpenFunction; or one passing ShowPackage, which is
						// added before stopping. Other codes are skipped.
						for (;;)
						{
							g_sqn = this._globalActiveOutline.DeleteMemory(ref sourceWidth,
																			ref sourceHeight);

							if (DockingPaneSet.DeleteFile(g_sqn))
							{
								_retState = g_sqn;
								if (DockingPaneSet.SelectIcon(g_sqn))
								{
									_gisPointX = sourceWidth;
									_gisPointY = sourceHeight;
									break;
								}

								_globalActivePolyline.EditDatabase(sourceWidth,
																	  sourceHeight,
																	  g_sqn);

							}
							else
							{
								if (DockingPaneSet.OpenFunction(g_sqn))
								{
									_retState = 0;
									break;
								}

								if (DockingPaneSet.ShowPackage(g_sqn))
								{
									_globalActivePolyline.EditDatabase(sourceWidth,
																		  sourceHeight,
																		  g_sqn);
									break;
								}
							}
						}

						_globalActivePolyline.CleanSymbol(0);
						this._status = ProjectManager.Gis_Segments_Initialize_Path;

						break;

					case ProjectManager.Gis_Segments_Initialize_Path:

						g_sqn = _globalActivePolyline.AddResource(ref sourceWidth, ref sourceHeight);

						// When the run's output is used up, control returns to the polyline state
						// to collect the next run within the same call.
						if (DockingPaneSet.OpenFunction(g_sqn))
						{
							this._status = ProjectManager.Gis_Polyline_Initialize_Path;
						}
						else
						{
							retry = true;
						}

						break;
				}
			}

			return g_sqn;
		}
	}
}
