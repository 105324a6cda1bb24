/*
 * Turns path points into coverage values. Points are scaled by 256 to integers, may be clipped
 * against a box, and are passed as subpaths to the SelectionScope in outputList. UpdateOutline
 * then walks that list row by row and hands alpha values to a DirectoryInfo target. Callers set
 * the fill mode and clip box first, feed points through PrintEditor or the ChangeGroup, TestPage
 * and DetachServer helpers, call SelectDeployment once, and then call UpdateOutline until it
 * returns false.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;


namespace MivaFen.Render.Xamarin.Android
{
	internal class VectorType
	{
		const int MOVETO = 0;

		const int LINETO = 1;

		const int CLOSEPATH = 2;
		enum ViewManager
		{
			SUBPIXEL_LG_POS_X_0 = 256,
			SUBPIXEL_Y_BIAS = 255,
			SUBPIXEL_DENOM_Y = 512,
			SUBPIXEL_MASK_X = 511
		}

		/// <summary>
		/// OPENED means no segment has been sent since the last move, for example because the move
		/// point lay outside the clip box. BUILDING means a subpath is receiving segments. CLOSED
		/// means its closing line has been sent.
		/// </summary>
		enum DeviceList
		{
			OPENED = 0,
			BUILDING = 1,
			CLOSED = 2
		}

		PdfFillMode fillMode;
		/// <summary>
		/// startX and startY hold the first point sent to outputList for the current subpath;
		/// UnregisterPane closes back to it.
		/// </summary>
		int startX;
		int startY;
		int firstX;
		BoundingBox clipBox;
		int firstY;
		/// <summary>
		/// prevX, prevY and prevOutcode hold the last unclipped point so the next segment can be
		/// clipped from it; firstX and firstY hold the last move point.
		/// </summary>
		int prevX;
		int prevY;
		int prevOutcode;
		DeviceList state;
		bool clipEnabled;
		int currentScanline;
		internal SelectionScope outputList;

		internal VectorType(MemoryContext uiContext)
		{
			this.fillMode = PdfFillMode.NonZero;
			this.startX = 0;
			this.startY = 0;
			this.state = DeviceList.OPENED;
			clipEnabled = false;
			outputList = new SelectionScope(uiContext);
		}
		internal void PrintDevice(PdfFillMode etype)
		{
			this.fillMode = etype;
		}
		void ResetPath()
		{
			outputList.PrintEditor();
			state = DeviceList.OPENED;
		}
		/// <summary>
		/// The box uses the same 256-per-unit scale as the points, and it affects only points added
		/// after this call.
		/// </summary>
		internal void IncreasePlugin(double a,
			double b,
			double c,
			double d)
		{
			this.clipBox = new BoundingBox(
					(int)(a * 256.0),
					(int)(b * 256.0),
					(int)(c * 256.0),
					(int)(d * 256.0)
				);
			this.clipEnabled = true;
		}
		/// <summary>
		/// The three ComponentContext tests are tried in order: close the subpath, move, line. A
		/// command that matches none of them is ignored.
		/// </summary>
		internal void PrintEditor(double x, double y, int cmd)
		{
			if(ComponentContext.SearchMethod(cmd))
			{
				SearchMethod();
				return;
			}
			if(ComponentContext.PrintDevice(cmd))
			{
				BuildSolution((int)(x * 256.0),
					 (int)(y * 256.0));
				return;
			}
			if(ComponentContext.SortPane(cmd))
			{
				OrderClient((int)(x * 256.0),
					 (int)(y * 256.0));
			}
		}
		/// <summary>
		/// With clipping on, this resets outputList when its CheckDisk flag is set and closes any
		/// subpath in progress. The subpath is opened only if the point is inside the box;
		/// otherwise it stays OPENED until a clipped segment enters the box.
		/// </summary>
		internal void BuildSolution(
			int my_x1,
			int my_y1)
		{
			if(this.clipEnabled)
			{
				if(outputList.CheckDisk)
					ResetPath();

				if(this.state == DeviceList.BUILDING)
					SearchMethod();

				this.prevX = this.firstX = my_x1;
				this.prevY = this.firstY = my_y1;
				this.state = DeviceList.OPENED;
				this.prevOutcode = DeleteCommand(my_x1, my_y1, clipBox);
				if(this.prevOutcode == 0)
					StartSubpath(my_x1, my_y1);
			}
			else
			{
				StartSubpath(my_x1, my_y1);
			}
		}


		internal void OrderClient(
			int my_x2,
			int my_y1)
		{
			if(this.clipEnabled)
			{
				NavigateActivator(my_x2, my_y1);
				return;
			}
			AddLine(my_x2, my_y1);
		}

		/// <summary>
		/// With clipping on, the segment back to the move point is clipped first, so its visible
		/// part is sent before the final closing line.
		/// </summary>
		internal void SearchMethod()
		{
			if(this.state != DeviceList.BUILDING)
			{
				return;
			}
			if(this.clipEnabled)
			{
				NavigateActivator(this.firstX, this.firstY);
			}
			UnregisterPane();
		}

		/// <summary>
		/// Callers pass values scaled by 512 (cover &lt;&lt; 9, minus area for a partial entry), so
		/// shifting by 9 brings them back to coverage units. Even-odd folds the value into a 512
		/// period: 384 becomes 128 and 512 becomes 0. When inside is set, the result becomes either
		/// 0 or 255. Full non-zero cover of 256 is clamped to 255.
		/// </summary>
		internal int ResolveDockingPane(int winding, bool inside)
		{
			int sgn = winding >> 9;
			if(sgn < 0)
			{
				/* winding is negative, invert sgn */
				sgn = -sgn;
			}

			if(this.fillMode == PdfFillMode.EvenOdd)
			{
				sgn &= (int) ViewManager.SUBPIXEL_MASK_X;
				/* make sgn symmetric about 256 */
				if(sgn > (int) ViewManager.SUBPIXEL_LG_POS_X_0)
				{
					sgn = (int) ViewManager.SUBPIXEL_DENOM_Y - sgn;
				}
			}

			if(inside)
			{
				/* map values above 127 to 255, all others to 0 */
				sgn = (sgn > 127) ?
					(int) ViewManager.SUBPIXEL_Y_BIAS :
					0;
			}

			/* sgn is positive, but may be greater than 255.  If so, then clamp */
			if(sgn > (int) ViewManager.SUBPIXEL_Y_BIAS)
			{
				sgn = (int) ViewManager.SUBPIXEL_Y_BIAS;
			}

			return sgn;
		}

		internal void FindWindow()
		{
			this.outputList.SearchMethod();
		}

		/// <summary>
		/// This must run before UpdateOutline, because it sets the row UpdateOutline starts from.
		/// It returns false when outputList.AddAssembly is null.
		/// </summary>
		internal bool SelectDeployment()
		{
			this.SearchMethod();
			this.outputList.SearchMethod();
			if(this.outputList.AddAssembly == null)
			{
				return false;
			}

			this.currentScanline = this.outputList.versionCount;
			return true;
		}

		/// <summary>
		/// Processes rows from currentScanline through outputList.idPosition, and merges
		/// consecutive entries that share a position. When OrderWindow returns nonzero after a row,
		/// it calls AddAssembly for that row, moves to the next row and returns true so the caller
		/// can resume. It returns false once all rows are done.
		/// </summary>
		internal bool UpdateOutline(DirectoryInfo userDevice, bool inside)
		{
			bool more = true;

			while(more)
			{
				if(this.currentScanline > this.outputList.idPosition)
				{
					more = false;
				}
				else
				{
					userDevice.CopyActivity(this.currentScanline);
					ActionService list = this.outputList.FindWindow((uint) this.currentScanline);
					// cover is never reset within a row, so every later span carries the coverage
					// of all earlier entries.
					int cover = 0;
					while(list != null)
					{
						int scanlineY = list.uriList;
						int area = list.dataEnabled;
						cover += list.nameInitialized;
						while((list = list.urlPosition) != null)
						{
							if(list.uriList != scanlineY)
							{
								break;
							}
							area += list.dataEnabled;
							cover += list.nameInitialized;
						}

						int alpha;
						if(area != 0)
						{
							alpha = ResolveDockingPane((cover << 9) - area, inside);
							if(alpha != 0)
							{
								userDevice.CheckDisk(scanlineY, alpha);
							}

							scanlineY++;
						}

						// Between entries the coverage is constant, so a single SortPane call
						// fills the gap. For example, a partial entry at 10 followed by the next
						// entry at 15 fills positions 11 to 14, a run of 4.
						if((list != null) && (list.uriList > scanlineY))
						{
							alpha = ResolveDockingPane(cover << 9, inside);
							if(alpha != 0)
							{
								userDevice.SortPane(scanlineY, list.uriList - scanlineY, alpha);
							}
						}
					}

					/* Advance to new scanline */
					if(userDevice.OrderWindow() != 0)
					{
						break;
					}
					this.currentScanline++;
				}
			}

			if(more)
			{
				userDevice.AddAssembly(this.currentScanline);
				this.currentScanline++;
			}

			return more;
		}

		/// <summary>
		/// The command that satisfies ComponentContext.CopyActivity ends the loop and is not passed
		/// on.
		/// </summary>
		internal void ChangeGroup(NodeSettings p, int fct = 0)
		{
			double x = 0, y = 0;
			p.ViewPartition(fct);
			int type;
			while(!ComponentContext.CopyActivity(type = p.RegisterOptions(ref x,ref y)))
			{
				this.PrintEditor(x, y, type);
			}
		}

		internal void ChangeGroup(RegistryFactory p, int fct = 0)
		{
			double x = 0, y = 0;
			p.ViewPartition(fct);
			int type;
			while(!ComponentContext.CopyActivity(type = p.RegisterOptions(ref x,ref y)))
			{
				this.PrintEditor(x, y, type);
			}
		}

		/// <summary>
		/// Each point is transformed before PrintEditor scales and clips it, so the clip box
		/// applies in transformed space.
		/// </summary>
		internal void TestPage(NodeSettings p, PdfMatrix m, int fct = 0)
		{
			double x = 0, y = 0;
			p.ViewPartition(fct);
			int type;
			while(!ComponentContext.CopyActivity(type = p.RegisterOptions(ref x,ref y)))
			{
				m.TransformPoint(ref x,ref y);
				PrintEditor(x, y, type);
			}
		}

		void StartSubpath(
				int x1,
				int y1)
		{
			if(this.state == DeviceList.BUILDING)
			{
				UnregisterPane();
			}
			this.outputList.BuildSolution(x1, y1);
			this.startX = x1;
			this.startY = y1;
			this.state = DeviceList.BUILDING;
		}

		/// <summary>
		/// In CLOSED the line is still sent and the state returns to BUILDING; while OPENED the
		/// point is dropped.
		/// </summary>
		void AddLine(
				int x2,
				int y2)
		{
			if(this.state != DeviceList.OPENED)
			{
				this.outputList.OrderClient(x2, y2);
				this.state = DeviceList.BUILDING;
			}
		}

		internal void UnregisterPane()
		{
			if(this.state == DeviceList.BUILDING)
			{
				this.outputList.OrderClient(
					this.startX,
					this.startY);
				this.state = DeviceList.CLOSED;
			}
		}

		/// <summary>
		/// Equal outcodes mean both ends are inside, so the point is sent as is, or both are
		/// outside on the same side, so nothing is sent. Otherwise ReplaceDialog supplies the
		/// points, and the first of them opens a subpath if none is open.
		/// </summary>
		internal void NavigateActivator(
			int x2,
			int y2)
		{
			int f = DeleteCommand(x2, y2, clipBox);
			if(this.prevOutcode == f)
			{
				if(f == 0)
				{
					if(this.state == DeviceList.OPENED)
					{
						StartSubpath(x2, y2);
					}
					else
					{
						AddLine(x2, y2);
					}
				}
			}
			else
			{
				int[] sx = new int[4];
				int[] sy = new int[4];
				int np = ReplaceDialog(
										this.prevX,
										this.prevY,
										x2,
										y2,
										clipBox,
										sx,
										sy);
				int i = 0;
				while(np-- > 0)
				{
					if(this.state == DeviceList.OPENED)
					{
						StartSubpath(sx[i], sy[i]);
					}
					else
					{
						AddLine(sx[i], sy[i]);
					}
					i++;
				}

			}
			this.prevOutcode = f;
			this.prevX = x2;
			this.prevY = y2;
		}

		/// <summary>
		/// Bits: 1 past X2, 2 past Y2, 4 before X1, 8 before Y1, and 0 means inside. For the box
		/// (0,0,100,100), the point (150,-10) gives 9.
		/// </summary>
		internal int DeleteCommand(int x, int y, BoundingBox c)
		{
			int code = 0;
			if(x > c.X2)
			{
				code |= 1;
			}

			if(y > c.Y2)
			{
				code |= 2;
			}

			if(x < c.X1)
			{
				code |= 4;
			}

			if(y < c.Y1)
			{
				code |= 8;
			}

			return code;
		}


		/// <summary>
		/// tx and ty give where the segment reaches its nearer x and y edges. It writes the entry
		/// corner, the entry point and the exit or end point, or a single corner instead, so at
		/// most three points fill the four slots. For the box (0,0,100,100), the segment from
		/// (-50,50) to (50,50) yields (0,50) and (50,50).
		/// </summary>
		internal int ReplaceDialog(
			int my_x1,
			int my_y1,
			int my_x2,
			int my_y2,
			BoundingBox window,
			int[] sx,
			int[] sy)
		{
			int n = 0;

			float dx = my_x2 - my_x1;
			float dy = my_y2 - my_y1;
			int np = 0;

			// A zero delta becomes ±1e-30 so the division below gives a huge parameter instead of
			// dividing by zero.
			if(dx == 0)
			{
				dx = (my_x1 > window.X1) ? -1e-30f : 1e-30f;
			}

			float ix1, ix2;
			if(dx > 0)
			{
				/* Heading right */
				ix1 = window.X1;
				ix2 = window.X2;
			}
			else
			{
				/* Heading left */
				ix1 = window.X2;
				ix2 = window.X1;
			}

			float tx = (ix1 - my_x1) / dx;

			if(dy == 0)
			{
				dy = (my_y1 > window.Y1) ? -1e-30f : 1e-30f;
			}

			float iy1, iy2;
			if(dy > 0)
			{
				/* Heading down */
				iy1 = window.Y1;
				iy2 = window.Y2;
			}
			else
			{
				/* Heading up */
				iy1 = window.Y2;
				iy2 = window.Y1;
			}

			float ty = (iy1 - my_y1) / dy;

			float tentry, texit;
			if(tx < ty)
			{
				tentry = tx;
				texit = ty;
			}
			else
			{
				tentry = ty;
				texit = tx;
			}

			if(tentry <= 1.0)
			{
				/* Then this line crosses the window boundary */

				/* Add the entry corner of the window */
				if(0.0f < tentry)
				{
					sx[n] = (int) ix1;
					sy[n] = (int) iy1;
					n++;
					np++; /* n1 */
				}

				/* Check for line out of range */
				if(texit <= 1.0)
				{
					/* Compute other intersection parameter */
					float o1 = (ix2 - my_x1) / dx;
					float o2 = (iy2 - my_y1) / dy;
					float tout = (o1 < o2) ? o1 : o2;

					if(!((texit <= 0.0) && (tout <= 0.0)))
					{
						if(texit <= tout)
						{
							if(texit > 0)
							{
								/* Compute point of intersection on entry window boundary */
								if(tx > ty)
								{
									/* Entering at left or right, interpolate Y */
									sx[n] = (int) ix1;
									sy[n] = (int) (my_y1 + dy * tx);
								}
								else
								{
									/* Entering at top or bottom, interpolate X */
									sx[n] = (int) (my_x1 + dx * ty);
									sy[n] = (int) iy1;
								}
								n++;
								np++; /* n2 */
							}

							if(tout < 1.0)
							{
								/* Line leaves the box, compute the exit point */
								if(o1 < o2)
								{
									/* Leaving at right or left side, interpolate Y */
									sx[n] = (int) ix2;
									sy[n] = (int) (my_y1 + dy * o1);
								}
								else
								{
									/* Leaving from bottom or top, interpolate X */
									sx[n] = (int) (my_x1 + dx * o2);
									sy[n] = (int) iy2;
								}
							}
							else
							{
								/* Line ends inside the box, keep its end point */
								sx[n] = my_x2;
								sy[n] = my_y2;
							}
							n++;
							np++; /* n3 */
						}
						else
						{
							/* Line passes outside a corner, use that corner */
							if(tx > ty)
							{
								sx[n] = (int) ix1;
								sy[n] = (int) iy2;
							}
							else
							{
								sx[n] = (int) ix2;
								sy[n] = (int) iy1;
							}
							n++;
							np++; /* n4 */
						}
					}
				}
			}

			return np;
		}
		internal void DetachServer(RegistryFactory wrap, StrokeContext linest, PdfMatrix transform, double sizing = 1.0, bool devPS=false, bool needOverprint = false)
		{
			var scale = Menu.CheckMenu(transform);

			var lw = linest.LineWidth;
			// A width thinner than 0.3 after Menu.CheckMenu scaling becomes one scaled unit: width
			// 0.1 at scale 2 gives 0.2, so lw becomes 0.5.
			if(lw * scale < 0.3)
				lw = 1.0 / scale;

			if(lw >= 1.0 && needOverprint)
				lw *= 0.7;

			if(linest.DashPattern == null || linest.DashPattern.Length == 0)
			{
				// no dash
				var attrbs = new ConfigEditor();
				attrbs.TestStream = linest.LineJoin;
				attrbs.OpenDialog = linest.LineCap;
				attrbs.DetachServer = (float)linest.MiterLimit;
				attrbs.ReplaceDialog = (float)lw;
				var attrbp = new NodeSettings(wrap,attrbs,new SymbolStack());
				this.TestPage(attrbp,transform,0);
			}
			else
			{
				// setup dashed stroke points
				var ap = new TreeNodeAttribute();
				double[] dash_p = linest.DashPattern;
				// An odd pattern is repeated so entries pair up as dash and gap: [2,1,4] becomes
				// [2,1,4,2,1,4], read as (2,1), (4,2), (1,4).
				if(dash_p.Length % 2 == 1)
				{
					// Duplicate the dash array
					var dashdup = new double[dash_p.Length * 2];
					System.Array.Copy(dash_p, 0, dashdup, 0, dash_p.Length);
					System.Array.Copy(dash_p, 0, dashdup, dash_p.Length, dash_p.Length);
					dash_p = dashdup;
				}
				for(int idash = 0; idash < dash_p.Length; idash += 2)
				{
					var len = dash_p[idash];
					if(len <= 1e-6f) // Special case: PDF_1.7_reference_-_Chapter_10.4_-_Line_Dash_Pattern.pdf has len == 1e-06
						len = 0.1f;
					var gap = dash_p[idash + 1];
					if(gap < 0.0f)
						gap = 0.0f;
					ap.CloseControl(len * sizing, gap * sizing);
				}
				ap.UnregisterPane(linest.DashPhase * sizing);

				var attrbs = new ConfigEditor();
				attrbs.TestStream = linest.LineJoin;
				attrbs.OpenDialog = linest.LineCap;
				attrbs.DetachServer = (float)linest.MiterLimit;
				attrbs.ReplaceDialog = (float)lw;
				var dashed = new NodeSettings(wrap,ap,new SymbolStack());

				var combine = new NodeSettings(dashed, attrbs,new SymbolStack());
				this.TestPage(combine,transform,0);
			}
		}
	}
}
