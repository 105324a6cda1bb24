/*
 * Computes 2D geometry and writes drawing commands to a Stream. Pure helpers rotate points about a
 * centre (QuoteAction), build six-number matrices, test points against a PdfStandardRectangle, and
 * clip a polygon to an axis-aligned box in four half-plane passes. The writers emit numbers
 * through SolutionOptions.SortAddin and fixed text from FunctionContext.SearchEditor, in the order
 * each method lays down. The shape writers lay out outline points in an unrotated box and rotate
 * each about the box origin. They then emit the points through CopyForm for a starting point,
 * SelectSolution for single points and ToggleActivator for groups of three points, sometimes
 * ending with ChangeVector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Every member is static and the class has no fields, so nothing carries over between calls;
	/// all output goes to the caller's stream in call order.
	/// </summary>
	internal class AssistantDictionary
	{
		/// <summary>
		/// Rotates the point (pathHeader, firstWindow) about the centre (logPosition,
		/// managerInitialized) by lockMap degrees. It converts to polar form with the y difference
		/// taken as centre minus point, so angles grow toward smaller y. Example: rotating (1, 0)
		/// about (0, 0) by 90 gives atan2(0, 1) = 0, then 90, then x = cos 90 = 0 and y = 0 - sin
		/// 90 = -1. The distance is kept, so the centre maps to itself, and an angle of 0 returns
		/// the point up to rounding.
		/// </summary>
		internal static void QuoteAction(double logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, out double generatorDisposed, out double nextPath)
		{
			generatorDisposed = pathHeader;
			nextPath = firstWindow;

			double pageFactory = Math.Sqrt((pathHeader - logPosition) * (pathHeader - logPosition) + (firstWindow - managerInitialized) * (firstWindow - managerInitialized));
			// Angle of the point in degrees, measured with y flipped (centre y minus point y),
			// then offset by the requested rotation.
			double workbenchCache = Math.Atan2(managerInitialized - firstWindow, pathHeader - logPosition) * 180 / Math.PI;
			workbenchCache += lockMap;

			// Back to Cartesian; subtracting the sine undoes the flip used in the atan2 above.
			generatorDisposed = logPosition + pageFactory * Math.Cos(workbenchCache * Math.PI / 180);
			nextPath = managerInitialized - pageFactory * Math.Sin(workbenchCache * Math.PI / 180);
		}

		/// <summary>
		/// Wraps the array in a PdfMatrix and returns the value that matrix's SelectControl
		/// computes.
		/// </summary>
		internal static double SearchEditor(double[] logPosition)
		{
			var error = new PdfMatrix(logPosition);
			return error.SelectControl();
		}

		/// <summary>
		/// Returns six numbers, read as a PDF-style [a b c d e f] matrix where x' = a x + c y + e
		/// and y' = b x + d y + f, for a rotation of exactly 0, 90, 180 or 270. Any other value,
		/// including -90 or 360, returns null. The non-zero cases read indexes up to 3, so
		/// logPosition needs four entries; 0 reads only the first two.
		/// </summary>
		internal static double[] SortAddin(double[] logPosition, int managerInitialized)
		{
			double[] indicatorFile = null;

			switch (managerInitialized)
			{
			case 0:
				// Example: logPosition = {10, 20, 110, 220} gives {1, 0, 0, 1, -10, -20}, a pure
				// shift that moves (10, 20) to the origin.
				indicatorFile = new[] { 1, 0, 0, 1, -logPosition[0], -logPosition[1] };
				break;

			case 90:
				// Same input gives {0, 1, -1, 0, 220, -10}, which maps (x, y) to (220 - y, x -
				// 10), so the corner (10, 220) lands on (0, 0).
				indicatorFile = new[] { 0, 1, -1, 0, logPosition[3], -logPosition[0] };
				break;

			case 180:
				// Same input maps (x, y) to (110 - x, 220 - y), so the corner (110, 220) lands on
				// the origin.
				indicatorFile = new[] { -1, 0, 0, -1, logPosition[2], logPosition[3] };
				break;

			case 270:
				// Same input maps (x, y) to (y - 20, 110 - x), so the corner (110, 20) lands on
				// the origin.
				indicatorFile = new[] { 0, -1, 1, 0, -logPosition[1], logPosition[2] };
				break;
			}

			return indicatorFile;
		}

		/// <summary>
		/// True only when every point passes IsPointInRectangle; an empty array returns true. After
		/// the first failing point, &amp;&amp; skips the remaining IsPointInRectangle calls, though
		/// the loop still runs to the end.
		/// </summary>
		internal static bool CopyAddin(PdfStandardRectangle logPosition, PdfPoint[] managerInitialized)
		{
			var feedbackWindow = true;

			for (int i = 0; i < managerInitialized.Length; i++)
			{
				feedbackWindow = feedbackWindow && logPosition.IsPointInRectangle(managerInitialized[i]);
			}

			return feedbackWindow;
		}

		/// <summary>
		/// True when the rectangle's own ProcessSelection returns a non-empty array for these
		/// points; only the length of that array is tested.
		/// </summary>
		internal static bool ProcessSelection(PdfStandardRectangle logPosition, PdfPoint[] managerInitialized)
		{
			return logPosition.ProcessSelection(managerInitialized).Length != 0;
		}

		/// <summary>
		/// Clips the closed polygon managerInitialized to the box with low corner logPosition[0]
		/// and high corner logPosition[1], Sutherland–Hodgman style. Four passes each keep the part
		/// on one side of a single line: y &lt;= top, x &lt;= right, y &gt;= bottom, then x &gt;=
		/// left. Each pass reads the previous pass's output, so an empty result stays empty. The
		/// input array is copied into a new list and left as it was.
		/// </summary>
		internal static PdfPoint[] ShowCondition(PdfPoint[] logPosition, PdfPoint[] managerInitialized)
		{
			var indicatorFile = ProcessAssistant(logPosition[1].Y, new List<PdfPoint>(managerInitialized));
			indicatorFile = PublishComponent(logPosition[1].X, indicatorFile);
			indicatorFile = BatchBuildPage(logPosition[0].Y, indicatorFile);
			indicatorFile = SelectControl(logPosition[0].X, indicatorFile);
			return indicatorFile.ToArray();
		}

		/// <summary>
		/// One clipping pass that keeps points with Y &lt;= logPosition. Each edge runs from point
		/// i to point i + 1, and the last point wraps back to the first. A vertex inside is kept,
		/// and an edge that strictly crosses the line adds its crossing point after it. Points
		/// exactly on the line are kept but never add a crossing. Example: the square (0,0), (4,0),
		/// (4,4), (0,4) with limit 2 gives (0,0), (4,0), (4,2), (0,2).
		/// </summary>
		private static List<PdfPoint> ProcessAssistant(double logPosition, List<PdfPoint> managerInitialized)
		{
			List<PdfPoint> strictMap = new List<PdfPoint>();

			for (int i = 0; i < managerInitialized.Count; i++)
			{
				PdfPoint animationMemory = managerInitialized[i];
				PdfPoint mechanismElement = i == managerInitialized.Count - 1 ? managerInitialized[0] : managerInitialized[i + 1];

				if (animationMemory.Y <= logPosition)
				{
					strictMap.Add(animationMemory);
				}

				if ((animationMemory.Y < logPosition && mechanismElement.Y > logPosition) ||
					(animationMemory.Y > logPosition && mechanismElement.Y < logPosition))
				{
					// Equal X means a vertical edge, so the crossing is (X, limit) directly; the
					// slope formula in DeployOutline would divide by zero here.
					if (animationMemory.X == mechanismElement.X)
					{
						strictMap.Add(new PdfPoint(animationMemory.X, logPosition));
					}
					else
					{
						PdfPoint handlerParse = DeployOutline(logPosition, animationMemory, mechanismElement);
						strictMap.Add(handlerParse);
					}
				}
			}

			return strictMap;
		}

		/// <summary>
		/// Same pass against the vertical line x = logPosition, keeping points with X &lt;= it. A
		/// horizontal edge (equal Y) crosses at (limit, Y) without the slope formula; any other
		/// crossing edge is evaluated at that x by PrintDisk.
		/// </summary>
		private static List<PdfPoint> PublishComponent(double logPosition, List<PdfPoint> managerInitialized)
		{
			List<PdfPoint> strictMap = new List<PdfPoint>();

			for (int i = 0; i < managerInitialized.Count; i++)
			{
				PdfPoint animationMemory = managerInitialized[i];
				PdfPoint mechanismElement = i == managerInitialized.Count - 1 ? managerInitialized[0] : managerInitialized[i + 1];

				if (animationMemory.X <= logPosition)
				{
					strictMap.Add(animationMemory);
				}

				if ((animationMemory.X < logPosition && mechanismElement.X > logPosition) ||
					(animationMemory.X > logPosition && mechanismElement.X < logPosition))
				{
					if (animationMemory.Y == mechanismElement.Y)
					{
						strictMap.Add(new PdfPoint(logPosition, animationMemory.Y));
					}
					else
					{
						PdfPoint handlerParse = PrintDisk(logPosition, animationMemory, mechanismElement);
						strictMap.Add(handlerParse);
					}
				}
			}

			return strictMap;
		}

		/// <summary>
		/// Mirror of ProcessAssistant that keeps points with Y &gt;= logPosition; crossings are
		/// found the same way.
		/// </summary>
		private static List<PdfPoint> BatchBuildPage(double logPosition, List<PdfPoint> managerInitialized)
		{
			List<PdfPoint> strictMap = new List<PdfPoint>();

			for (int i = 0; i < managerInitialized.Count; i++)
			{
				PdfPoint animationMemory = managerInitialized[i];
				PdfPoint mechanismElement = i == managerInitialized.Count - 1 ? managerInitialized[0] : managerInitialized[i + 1];

				if (animationMemory.Y >= logPosition)
				{
					strictMap.Add(animationMemory);
				}

				if ((animationMemory.Y > logPosition && mechanismElement.Y < logPosition) ||
					(animationMemory.Y < logPosition && mechanismElement.Y > logPosition))
				{
					if (animationMemory.X == mechanismElement.X)
					{
						strictMap.Add(new PdfPoint(animationMemory.X, logPosition));
					}
					else
					{
						PdfPoint handlerParse = DeployOutline(logPosition, animationMemory, mechanismElement);
						strictMap.Add(handlerParse);
					}
				}
			}

			return strictMap;
		}

		/// <summary>
		/// Mirror of PublishComponent that keeps points with X &gt;= logPosition; it is the last of
		/// the four passes in ShowCondition.
		/// </summary>
		private static List<PdfPoint> SelectControl(double logPosition, List<PdfPoint> managerInitialized)
		{
			List<PdfPoint> strictMap = new List<PdfPoint>();

			for (int i = 0; i < managerInitialized.Count; i++)
			{
				PdfPoint animationMemory = managerInitialized[i];
				PdfPoint mechanismElement = i == managerInitialized.Count - 1 ? managerInitialized[0] : managerInitialized[i + 1];

				if (animationMemory.X >= logPosition)
				{
					strictMap.Add(animationMemory);
				}

				if ((animationMemory.X < logPosition && mechanismElement.X > logPosition) ||
					(animationMemory.X > logPosition && mechanismElement.X < logPosition))
				{
					if (animationMemory.Y == mechanismElement.Y)
					{
						strictMap.Add(new PdfPoint(logPosition, animationMemory.Y));
					}
					else
					{
						PdfPoint handlerParse = PrintDisk(logPosition, animationMemory, mechanismElement);
						strictMap.Add(handlerParse);
					}
				}
			}

			return strictMap;
		}

		/// <summary>
		/// Finds where the line through the two points meets x = logPosition, using y = m x + b.
		/// Callers reach it only for an edge that strictly crosses that x, so the X values differ
		/// and the slope is finite. Example: (0,0) to (2,4) gives m = 2 and b = 0, and x = 1 yields
		/// (1, 2).
		/// </summary>
		private static PdfPoint PrintDisk(double logPosition, PdfPoint managerInitialized, PdfPoint pathHeader)
		{
			double heroControl, saveHandler;
			TestAssembly(managerInitialized, pathHeader, out heroControl, out saveHandler);

			PdfPoint navigateDictionary = new PdfPoint();
			navigateDictionary.X = logPosition;
			navigateDictionary.Y = heroControl * logPosition + saveHandler;

			return navigateDictionary;
		}

		/// <summary>
		/// Finds where the line through the two points meets y = logPosition by solving y = m x + b
		/// for x. Callers reach it only for non-vertical edges that strictly cross that y, so both
		/// the X and the Y values differ and m is finite and non-zero. Example: (0,0) to (2,4) at y
		/// = 2 gives x = 1.
		/// </summary>
		private static PdfPoint DeployOutline(double logPosition, PdfPoint managerInitialized, PdfPoint pathHeader)
		{
			double heroControl, saveHandler;
			TestAssembly(managerInitialized, pathHeader, out heroControl, out saveHandler);

			PdfPoint navigateDictionary = new PdfPoint();
			navigateDictionary.X = (logPosition - saveHandler) / heroControl;
			navigateDictionary.Y = logPosition;

			return navigateDictionary;
		}

		/// <summary>
		/// Slope m and intercept b of the line through the two points, with b written as (y1 x2 -
		/// y2 x1) / (x2 - x1), which equals y1 - m x1. Equal X values divide by zero, and as
		/// doubles this gives infinities or NaN instead of an exception. Example: (1, 3) and (3, 7)
		/// give m = 2 and b = (9 - 7) / 2 = 1.
		/// </summary>
		private static void TestAssembly(PdfPoint logPosition, PdfPoint managerInitialized, out double pathHeader, out double firstWindow)
		{
			pathHeader = (managerInitialized.Y - logPosition.Y) / (managerInitialized.X - logPosition.X);
			firstWindow = (logPosition.Y * managerInitialized.X - managerInitialized.Y * logPosition.X) / (managerInitialized.X - logPosition.X);
		}

		/// <summary>
		/// Approximates an elliptical arc in the box at (logPosition, managerInitialized) of size
		/// pathHeader × firstWindow as cubic Bézier segments. The arc starts at lockMap degrees and
		/// sweeps generatorDisposed degrees. The result holds eight numbers per segment: the start
		/// point, two control points and the end point. Angles follow QuoteAction's flipped-y
		/// convention, because y is the centre minus the radius times the sine.
		/// </summary>
		internal static double[] RegisterMemory(double logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed)
		{
			double alertSettings;
			int sessionRecord;

			// A sweep of up to 90 degrees either way is one segment; larger sweeps split into the
			// fewest equal parts no wider than 90. Example: 200 gives ceil(200 / 90) = 3 segments
			// of about 66.67 degrees, and -270 gives 3 segments of -90.
			if (Math.Abs(generatorDisposed) <= 90)
			{
				alertSettings = generatorDisposed;
				sessionRecord = 1;
			}
			else
			{
				sessionRecord = (int)Math.Ceiling(Math.Abs(generatorDisposed) / 90);
				alertSettings = generatorDisposed / sessionRecord;
			}

			double[] graduationSet = new double[sessionRecord * 8];
			double layerGroup = pathHeader / 2;
			double massageDisk = firstWindow / 2;
			// Half of one segment's angle, in radians (degrees × π / 360).
			double metadataCache = (double)(alertSettings * Math.PI / 360);
			// Control distance as a fraction of the radius: 4/3 × (1 − cos a) / sin a, where a is
			// the half angle, which equals 4/3 × tan(a / 2). For a 90 degree segment a is 45
			// degrees and the factor is about 0.5523. Abs makes it positive for either sweep
			// direction, and the branch below restores the direction. A zero sweep makes this 0/0,
			// so the control coordinates come out NaN.
			double notificationAlert = (double)Math.Abs(1.3333333333333333 * (1 - Math.Cos(metadataCache)) / Math.Sin(metadataCache));

			for (int i = 0; i < sessionRecord; i++)
			{
				double overrideSettings = logPosition + pathHeader / 2;
				double resultsProcessor = managerInitialized + firstWindow / 2;

				// Start and end angles of segment i in radians; segment i + 1 starts at segment
				// i's end angle, so neighbouring segments share an endpoint.
				double positionReference = (double)((lockMap + i * alertSettings) * Math.PI / 180);
				double profileDisk = (double)((lockMap + (i + 1) * alertSettings) * Math.PI / 180);
				double readerActivator = (double)Math.Cos(positionReference);
				double readerOption = (double)Math.Cos(profileDisk);
				double refreshGroup = (double)Math.Sin(positionReference);
				double removeControl = (double)Math.Sin(profileDisk);

				// For a positive sweep, the first control is the start point plus factor times the
				// tangent (−sin, −cos) scaled by the radii, and the second is the end point minus
				// the tangent at the end angle. The else branch flips both signs so the controls
				// still point along the direction of travel.
				if (alertSettings > 0)
				{
					graduationSet[8 * i] = overrideSettings + layerGroup * readerActivator;
					graduationSet[8 * i + 1] = resultsProcessor - massageDisk * refreshGroup;

					graduationSet[8 * i + 2] = overrideSettings + layerGroup * (readerActivator - notificationAlert * refreshGroup);
					graduationSet[8 * i + 3] = resultsProcessor - massageDisk * (refreshGroup + notificationAlert * readerActivator);

					graduationSet[8 * i + 4] = overrideSettings + layerGroup * (readerOption + notificationAlert * removeControl);
					graduationSet[8 * i + 5] = resultsProcessor - massageDisk * (removeControl - notificationAlert * readerOption);

					graduationSet[8 * i + 6] = overrideSettings + layerGroup * readerOption;
					graduationSet[8 * i + 7] = resultsProcessor - massageDisk * removeControl;
				}
				else
				{
					graduationSet[8 * i] = overrideSettings + layerGroup * readerActivator;
					graduationSet[8 * i + 1] = resultsProcessor - massageDisk * refreshGroup;

					graduationSet[8 * i + 2] = overrideSettings + layerGroup * (readerActivator + notificationAlert * refreshGroup);
					graduationSet[8 * i + 3] = resultsProcessor - massageDisk * (refreshGroup - notificationAlert * readerActivator);

					graduationSet[8 * i + 4] = overrideSettings + layerGroup * (readerOption - notificationAlert * removeControl);
					graduationSet[8 * i + 5] = resultsProcessor - massageDisk * (removeControl + notificationAlert * readerOption);

					graduationSet[8 * i + 6] = overrideSettings + layerGroup * readerOption;
					graduationSet[8 * i + 7] = resultsProcessor - massageDisk * removeControl;
				}
			}

			return graduationSet;
		}

		/// <summary>
		/// Acts only for a rotation of exactly 0, 90, 180, 270 or -90; any other value writes
		/// nothing. The number pair is (managerInitialized, lockMap) for 0, (managerInitialized,
		/// pathHeader) for 90, (firstWindow, pathHeader) for 180 and (firstWindow, lockMap) for 270
		/// and -90. The 90 and 270 cases each add an extra text of their own, and 180 leaves out
		/// the closing text that the other cases write.
		/// </summary>
		internal static void ListCondition(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			int generatorDisposed)
		{
			if (generatorDisposed == 0)
			{
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24326));
				SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, lockMap });

				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24350));
			}
			if (generatorDisposed == 90)
			{
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24326));
				SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader });

				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24383));
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24350));
			}
			if (generatorDisposed == 180)
			{
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24326));
				SolutionOptions.SortAddin(logPosition, new double[] { firstWindow, pathHeader });

				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24416));
			}
			if (generatorDisposed == 270 || generatorDisposed == -90)
			{
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24326));
				SolutionOptions.SortAddin(logPosition, new double[] { firstWindow, lockMap });

				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24449));
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24350));
			}
		}

		/// <summary>
		/// One number followed by the text for key 24482; UpdateWindow, CleanWindow, FindDeployment
		/// and DeletePane follow the same one-number-then-text pattern with their own keys.
		/// </summary>
		internal static void ClearDisk(Stream logPosition, double managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24482));
		}

		internal static void UpdateWindow(Stream logPosition, double managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24487));
		}

		/// <summary>
		/// Integer form of the one-number pattern; the int widens to double in the array before it
		/// is written, as in CleanContext.
		/// </summary>
		internal static void UncheckGroup(Stream logPosition, int managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24492));
		}

		internal static void CleanContext(Stream logPosition, int managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24497));
		}

		/// <summary>
		/// With a null array this writes only the text for 24502 and returns. Otherwise it writes
		/// text 24517, the whole array, text 24520, the single number and then text 24525; an empty
		/// array still takes this second path.
		/// </summary>
		internal static void OrderContext(Stream logPosition, double[] managerInitialized, double pathHeader)
		{
			if (managerInitialized == null)
			{
				SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24502));
				return;
			}

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24517));
			SolutionOptions.SortAddin(logPosition, managerInitialized);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24520));
			SolutionOptions.SortAddin(logPosition, new double[] { pathHeader });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24525));
		}

		/// <summary>
		/// Six numbers followed by text 24343, the same text ListCondition writes after its pair
		/// and OpenEmulator writes after each matrix.
		/// </summary>
		internal static void CleanBuilder(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));
		}

		/// <summary>
		/// Passes the caller's string to SolutionOptions.SearchEditor, then writes the text for
		/// 24530; PrintDrive, ViewXmlFile and AttachBitmap follow the same pattern with their own
		/// keys.
		/// </summary>
		internal static void BuildResource(Stream logPosition, string managerInitialized)
		{
			SolutionOptions.SearchEditor(logPosition, managerInitialized);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24530));
		}

		/// <summary>
		/// Text 24539 alone, the same text OpenEmulator writes before its matrices; the other
		/// parameterless writers below likewise write one fixed text each.
		/// </summary>
		internal static void FindPage(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24539));
		}

		internal static void UncheckEditor(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24321));
		}

		internal static void ReduceNode(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24544));
		}

		internal static void ReduceMenuItem(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24553));
		}

		internal static void PrintDrive(Stream logPosition, string managerInitialized)
		{
			SolutionOptions.SearchEditor(logPosition, managerInitialized);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24564));
		}

		internal static void ViewXmlFile(Stream logPosition, string managerInitialized)
		{
			SolutionOptions.SearchEditor(logPosition, managerInitialized);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24573));
		}

		/// <summary>
		/// Writes the numbers through the SolutionOptions.SortAddin overload that also takes the
		/// two ints, then the colour space's UncheckEditor string joined with text 24582.
		/// DetachOutline differs only in using the colour space's ReduceNode string.
		/// </summary>
		internal static void ViewAspect(Stream logPosition, PdfColorSpace managerInitialized, double[] pathHeader, int firstWindow, int lockMap)
		{
			SolutionOptions.SortAddin(logPosition, pathHeader, firstWindow, lockMap);

			SolutionOptions.SearchEditor(logPosition, managerInitialized.UncheckEditor + FunctionContext.SearchEditor(24582));
		}

		/// <summary>
		/// Both leading parts are optional: the numbers are written only when firstWindow is
		/// non-null, and the name plus text 18305 only when pathHeader is non-null. The closing
		/// text 24585 is written on every call. DisablePackage is the same with closing text 24594.
		/// </summary>
		internal static void FindSymbol(Stream logPosition, PdfColorSpace managerInitialized, string pathHeader, double[] firstWindow, int lockMap, int generatorDisposed)
		{
			if (firstWindow != null)
			{
				SolutionOptions.SortAddin(logPosition, firstWindow, lockMap, generatorDisposed);
			}
			if (pathHeader != null)
			{
				SolutionOptions.SearchEditor(logPosition, pathHeader + FunctionContext.SearchEditor(18305));
			}

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24585));
		}

		internal static void DetachOutline(Stream logPosition, PdfColorSpace managerInitialized, double[] pathHeader, int firstWindow, int lockMap)
		{
			SolutionOptions.SortAddin(logPosition, pathHeader, firstWindow, lockMap);

			SolutionOptions.SearchEditor(logPosition, managerInitialized.ReduceNode + FunctionContext.SearchEditor(24582));
		}

		internal static void DisablePackage(Stream logPosition, PdfColorSpace managerInitialized, string pathHeader, double[] firstWindow, int lockMap, int generatorDisposed)
		{
			if (firstWindow != null)
			{
				SolutionOptions.SortAddin(logPosition, firstWindow, lockMap, generatorDisposed);
			}
			if (pathHeader != null)
			{
				SolutionOptions.SearchEditor(logPosition, pathHeader + FunctionContext.SearchEditor(18305));
			}

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24594));
		}

		internal static void ResolveSelection(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24603));
		}

		internal static void UncheckMethod(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24608));
		}

		internal static void ToggleToolbar(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24613));
		}

		internal static void RebuildTeltanex(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24620));
		}

		internal static void HideAddin(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24625));
		}

		internal static void CheckPath(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24632));
		}

		internal static void AttachBitmap(Stream logPosition, string managerInitialized)
		{
			SolutionOptions.SearchEditor(logPosition, managerInitialized);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24637));
		}

		/// <summary>
		/// Fixed text written after the last point by ExitFunction, SavePlugin, DeployBuilder and
		/// some EnableTextFile modes.
		/// </summary>
		internal static void ChangeVector(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24646));
		}

		/// <summary>
		/// One x, y pair followed by text 24651. The shape writers below use it for their first
		/// point, except EnableTextFile mode 3 with its flag set and QuoteCommand with its flag
		/// set.
		/// </summary>
		internal static void CopyForm(Stream logPosition, double managerInitialized, double pathHeader)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24651));
		}

		/// <summary>
		/// One x, y pair followed by text 24656; the shape writers use it for each single-point
		/// step after the first point.
		/// </summary>
		internal static void SelectSolution(Stream logPosition, double managerInitialized, double pathHeader)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24656));
		}

		/// <summary>
		/// Three x, y pairs (six numbers) followed by text 24661; the arc and corner writers pass
		/// the two control points first and the segment end point last.
		/// </summary>
		internal static void ToggleActivator(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader, firstWindow, lockMap, generatorDisposed, nextPath });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24661));
		}

		internal static void NavigateReference(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader, firstWindow, lockMap });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24666));
		}

		/// <summary>
		/// Two x, y pairs followed by text 24671; IncreaseToolbar passes a box corner first and the
		/// following edge point second.
		/// </summary>
		internal static void RebuildOptions(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader, firstWindow, lockMap });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24671));
		}

		/// <summary>
		/// A two-point sequence: CopyForm at (managerInitialized, pathHeader), then SelectSolution
		/// to (firstWindow, lockMap), with nothing written after.
		/// </summary>
		internal static void ProcessRegistry(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap)
		{
			CopyForm(logPosition, managerInitialized, pathHeader);
			SelectSolution(logPosition, firstWindow, lockMap);
		}

		/// <summary>
		/// Outlines the box at (managerInitialized, pathHeader) with width firstWindow and height
		/// lockMap, rotated by generatorDisposed degrees about that first corner. The first corner
		/// is the rotation centre, so it is written unrotated. The other three corners go through
		/// QuoteAction and are written in order, followed by ChangeVector. Example: box (0, 0), 10
		/// × 5, angle 0 writes (0,0), (10,0), (10,5), (0,5) up to rounding; with angle 90 the
		/// corner (10, 0) moves to (0, -10).
		/// </summary>
		internal static void ExitFunction(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed)
		{
			double x1, y1;
			QuoteAction(managerInitialized, pathHeader, managerInitialized + firstWindow, pathHeader, generatorDisposed, out x1, out y1);

			double x2, y2;
			QuoteAction(managerInitialized, pathHeader, managerInitialized + firstWindow, pathHeader + lockMap, generatorDisposed, out x2, out y2);

			double x3, y3;
			QuoteAction(managerInitialized, pathHeader, managerInitialized, pathHeader + lockMap, generatorDisposed, out x3, out y3);

			CopyForm(logPosition, managerInitialized, pathHeader);
			SelectSolution(logPosition, x1, y1);
			SelectSolution(logPosition, x2, y2);
			SelectSolution(logPosition, x3, y3);
			ChangeVector(logPosition);
		}

		/// <summary>
		/// Outlines the box at x = managerInitialized, y = pathHeader, with width firstWindow and
		/// height lockMap, rotated by addressInstance about (x, y). Each corner is handled by a
		/// RebuildOptions call. The edge points beside it are set in by half of generatorDisposed
		/// along the horizontal edges and half of nextPath along the vertical edges.
		/// </summary>
		internal static void IncreaseToolbar(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath, double addressInstance)
		{
			double x0 = managerInitialized, y0 = pathHeader;
			double x1 = managerInitialized + firstWindow, y1 = pathHeader;
			double x2 = managerInitialized + firstWindow, y2 = pathHeader + lockMap;
			double x3 = managerInitialized, y3 = pathHeader + lockMap;
			// Example: box (0,0), 100 × 50, with generatorDisposed 20 and nextPath 10 gives the
			// edge points (10,0), (90,0), (100,5), (100,45), (90,50), (10,50), (0,45) and (0,5).
			double x01 = x0 + generatorDisposed / 2, y01 = y0;
			double x02 = x1 - generatorDisposed / 2, y02 = y1;
			double x12 = x1, y12 = y1 + nextPath / 2;
			double x13 = x2, y13 = y2 - nextPath / 2;
			double x23 = x2 - generatorDisposed / 2, y23 = y2;
			double x03 = x0 + generatorDisposed / 2, y03 = y3;
			double x30 = x0, y30 = y3 - nextPath / 2;
			double x00 = x0, y00 = y0 + nextPath / 2;

			// Each point is rotated about (x, y); corner (x0, y0) is that centre, so it is never
			// rotated and is used as is in the final RebuildOptions.
			QuoteAction(managerInitialized, pathHeader, x1, y1, addressInstance, out x1, out y1);
			QuoteAction(managerInitialized, pathHeader, x2, y2, addressInstance, out x2, out y2);
			QuoteAction(managerInitialized, pathHeader, x3, y3, addressInstance, out x3, out y3);
			QuoteAction(managerInitialized, pathHeader, x01, y01, addressInstance, out x01, out y01);
			QuoteAction(managerInitialized, pathHeader, x02, y02, addressInstance, out x02, out y02);
			QuoteAction(managerInitialized, pathHeader, x12, y12, addressInstance, out x12, out y12);
			QuoteAction(managerInitialized, pathHeader, x13, y13, addressInstance, out x13, out y13);
			QuoteAction(managerInitialized, pathHeader, x23, y23, addressInstance, out x23, out y23);
			QuoteAction(managerInitialized, pathHeader, x03, y03, addressInstance, out x03, out y03);
			QuoteAction(managerInitialized, pathHeader, x30, y30, addressInstance, out x30, out y30);
			QuoteAction(managerInitialized, pathHeader, x00, y00, addressInstance, out x00, out y00);

			// Walks the outline once. It starts just past corner 0, and for each corner it steps
			// to the point before it, then calls RebuildOptions with the corner and the point
			// after it. It ends back on the start point (x01, y01).
			CopyForm(logPosition, x01, y01);
			SelectSolution(logPosition, x02, y02);
			RebuildOptions(logPosition, x1, y1, x12, y12);
			SelectSolution(logPosition, x13, y13);
			RebuildOptions(logPosition, x2, y2, x23, y23);
			SelectSolution(logPosition, x03, y03);
			RebuildOptions(logPosition, x3, y3, x30, y30);
			SelectSolution(logPosition, x00, y00);
			RebuildOptions(logPosition, x0, y0, x01, y01);
		}

		/// <summary>
		/// Outlines the box at x = managerInitialized, y = pathHeader, with width firstWindow and
		/// height lockMap. Each corner is written as one ToggleActivator call whose end points lie
		/// generatorDisposed / 2 and nextPath / 2 from the corner. Its controls sit 0.55 of those
		/// distances out from the end points toward the corner. All seventeen points are rotated by
		/// addressInstance about (x, y). The last end point (x80, y80) equals the start (x0, y0).
		/// </summary>
		internal static void DisposeResource(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath, double addressInstance)
		{
			const double OvercastTimeout = 0.55;
			double alarmAlert = generatorDisposed / 2;
			double layerGroup = nextPath / 2;

			double x0 = managerInitialized + alarmAlert, y0 = pathHeader;
			double x1 = managerInitialized + firstWindow - alarmAlert, y1 = pathHeader;
			// Example: box (0,0), 100 × 50, with generatorDisposed 20 and nextPath 10 gives
			// alarmAlert 10 and layerGroup 5. The first corner then runs from (90,0), with
			// controls (95.5,0) and (100,2.25), to (100,5).
			double x01 = x1 + OvercastTimeout * alarmAlert, y01 = pathHeader;
			double x2 = managerInitialized + firstWindow, y2 = pathHeader + layerGroup - OvercastTimeout * layerGroup;
			double x3 = managerInitialized + firstWindow, y3 = pathHeader + layerGroup;
			double x23 = managerInitialized + firstWindow, y23 = pathHeader + lockMap - layerGroup;
			double x34 = managerInitialized + firstWindow, y34 = y23 + OvercastTimeout * layerGroup;
			double x4 = managerInitialized + firstWindow - alarmAlert + OvercastTimeout * alarmAlert, y4 = pathHeader + lockMap;
			double x5 = managerInitialized + firstWindow - alarmAlert, y5 = pathHeader + lockMap;
			double x6 = managerInitialized + alarmAlert, y6 = pathHeader + lockMap;
			double x56 = x6 - OvercastTimeout * alarmAlert, y56 = pathHeader + lockMap;
			double x7 = managerInitialized, y7 = pathHeader + lockMap - layerGroup + OvercastTimeout * layerGroup;
			double x67 = managerInitialized, y67 = pathHeader + lockMap - layerGroup;
			double x9 = managerInitialized, y9 = pathHeader + layerGroup;
			double x89 = managerInitialized, y89 = pathHeader + layerGroup - OvercastTimeout * layerGroup;
			double x08 = managerInitialized + alarmAlert - OvercastTimeout * alarmAlert, y08 = pathHeader;
			double x80 = managerInitialized + alarmAlert, y80 = pathHeader;

			QuoteAction(managerInitialized, pathHeader, x0, y0, addressInstance, out x0, out y0);
			QuoteAction(managerInitialized, pathHeader, x1, y1, addressInstance, out x1, out y1);
			QuoteAction(managerInitialized, pathHeader, x01, y01, addressInstance, out x01, out y01);
			QuoteAction(managerInitialized, pathHeader, x2, y2, addressInstance, out x2, out y2);
			QuoteAction(managerInitialized, pathHeader, x3, y3, addressInstance, out x3, out y3);
			QuoteAction(managerInitialized, pathHeader, x23, y23, addressInstance, out x23, out y23);
			QuoteAction(managerInitialized, pathHeader, x34, y34, addressInstance, out x34, out y34);
			QuoteAction(managerInitialized, pathHeader, x4, y4, addressInstance, out x4, out y4);
			QuoteAction(managerInitialized, pathHeader, x5, y5, addressInstance, out x5, out y5);
			QuoteAction(managerInitialized, pathHeader, x6, y6, addressInstance, out x6, out y6);
			QuoteAction(managerInitialized, pathHeader, x56, y56, addressInstance, out x56, out y56);
			QuoteAction(managerInitialized, pathHeader, x7, y7, addressInstance, out x7, out y7);
			QuoteAction(managerInitialized, pathHeader, x67, y67, addressInstance, out x67, out y67);
			QuoteAction(managerInitialized, pathHeader, x9, y9, addressInstance, out x9, out y9);
			QuoteAction(managerInitialized, pathHeader, x89, y89, addressInstance, out x89, out y89);
			QuoteAction(managerInitialized, pathHeader, x08, y08, addressInstance, out x08, out y08);
			QuoteAction(managerInitialized, pathHeader, x80, y80, addressInstance, out x80, out y80);

			// The order is start, edge, corner, then three more edge-corner pairs. The names do
			// not follow the order: (x67, y67) is the end of the third corner and (x7, y7) one of
			// its controls.
			CopyForm(logPosition, x0, y0);
			SelectSolution(logPosition, x1, y1);
			ToggleActivator(logPosition, x01, y01, x2, y2, x3, y3);

			SelectSolution(logPosition, x23, y23);
			ToggleActivator(logPosition, x34, y34, x4, y4, x5, y5);

			SelectSolution(logPosition, x6, y6);
			ToggleActivator(logPosition, x56, y56, x7, y7, x67, y67);

			SelectSolution(logPosition, x9, y9);
			ToggleActivator(logPosition, x89, y89, x08, y08, x80, y80);
		}

		/// <summary>
		/// Writes a flat array of x, y pairs: the first pair through CopyForm, each later pair
		/// through SelectSolution, then ChangeVector. The array needs an even length of at least
		/// two; an odd length makes the last step read past the end and throw
		/// IndexOutOfRangeException.
		/// </summary>
		internal static void SavePlugin(Stream logPosition, double[] managerInitialized)
		{
			CopyForm(logPosition, managerInitialized[0], managerInitialized[1]);

			for (int i = 2; i < managerInitialized.Length; i += 2)
			{
				SelectSolution(logPosition, managerInitialized[i], managerInitialized[i + 1]);
			}

			ChangeVector(logPosition);
		}

		/// <summary>
		/// Runs SavePlugin on each inner array in turn, so each one gets its own CopyForm start and
		/// ChangeVector end.
		/// </summary>
		internal static void ListStream(Stream logPosition, double[][] managerInitialized)
		{
			for (int i = 0; i < managerInitialized.Length; i++)
			{
				SavePlugin(logPosition, managerInitialized[i]);
			}
		}

		/// <summary>
		/// Four-segment outline through the midpoints of the edges of the box at x =
		/// managerInitialized, y = pathHeader, with width firstWindow and height lockMap, rotated
		/// by generatorDisposed about (x, y). It starts at the midpoint of the edge at x + width
		/// and passes the edges at y + height, x and y before returning. Controls sit 0.55 of a
		/// half-side from each midpoint. Example: a 100 × 50 box at (0,0) starts at (100, 25), with
		/// first controls (100, 38.75) and (77.5, 50) and first end (50, 50).
		/// </summary>
		internal static void ToggleDevice(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap, double generatorDisposed)
		{
			const double OvercastTimeout = 0.55;
			double layerGroup = firstWindow / 2;
			double massageDisk = lockMap / 2;

			double x0 = managerInitialized + firstWindow, y0 = pathHeader + massageDisk;
			double x1 = managerInitialized + firstWindow, y1 = pathHeader + massageDisk + OvercastTimeout * massageDisk;
			double x12 = managerInitialized + layerGroup + OvercastTimeout * layerGroup, y12 = pathHeader + lockMap;
			double x2 = managerInitialized + layerGroup, y2 = pathHeader + lockMap;
			double x23 = managerInitialized + layerGroup - OvercastTimeout * layerGroup, y23 = pathHeader + lockMap;
			double x3 = managerInitialized, y3 = pathHeader + massageDisk + OvercastTimeout * massageDisk;
			double x4 = managerInitialized, y4 = pathHeader + massageDisk;
			double x45 = managerInitialized, y45 = pathHeader + massageDisk - OvercastTimeout * massageDisk;
			double x56 = managerInitialized + layerGroup - OvercastTimeout * layerGroup, y56 = pathHeader;
			double x6 = managerInitialized + layerGroup, y6 = pathHeader;
			double x67 = managerInitialized + layerGroup + OvercastTimeout * layerGroup, y67 = pathHeader;
			double x7 = managerInitialized + firstWindow, y7 = pathHeader + massageDisk - OvercastTimeout * massageDisk;
			double x8 = managerInitialized + firstWindow, y8 = pathHeader + massageDisk;

			QuoteAction(managerInitialized, pathHeader, x0, y0, generatorDisposed, out x0, out y0);
			QuoteAction(managerInitialized, pathHeader, x1, y1, generatorDisposed, out x1, out y1);
			QuoteAction(managerInitialized, pathHeader, x12, y12, generatorDisposed, out x12, out y12);
			QuoteAction(managerInitialized, pathHeader, x2, y2, generatorDisposed, out x2, out y2);
			QuoteAction(managerInitialized, pathHeader, x23, y23, generatorDisposed, out x23, out y23);
			QuoteAction(managerInitialized, pathHeader, x3, y3, generatorDisposed, out x3, out y3);
			QuoteAction(managerInitialized, pathHeader, x4, y4, generatorDisposed, out x4, out y4);
			QuoteAction(managerInitialized, pathHeader, x45, y45, generatorDisposed, out x45, out y45);
			QuoteAction(managerInitialized, pathHeader, x56, y56, generatorDisposed, out x56, out y56);
			QuoteAction(managerInitialized, pathHeader, x6, y6, generatorDisposed, out x6, out y6);
			QuoteAction(managerInitialized, pathHeader, x67, y67, generatorDisposed, out x67, out y67);
			QuoteAction(managerInitialized, pathHeader, x7, y7, generatorDisposed, out x7, out y7);
			QuoteAction(managerInitialized, pathHeader, x8, y8, generatorDisposed, out x8, out y8);

			CopyForm(logPosition, x0, y0);
			ToggleActivator(logPosition, x1, y1, x12, y12, x2, y2);
			ToggleActivator(logPosition, x23, y23, x3, y3, x4, y4);
			ToggleActivator(logPosition, x45, y45, x56, y56, x6, y6);
			ToggleActivator(logPosition, x67, y67, x7, y7, x8, y8);
		}

		/// <summary>
		/// Writes an arc inside the box at x = managerInitialized, y = pathHeader, with width
		/// firstWindow and height lockMap. The arc starts at generatorDisposed degrees and sweeps
		/// nextPath degrees, and every point is rotated by addressInstance about (x, y). Segments
		/// are built as in RegisterMemory, with one ToggleActivator call each, after the opening
		/// chosen by filterMap.
		/// </summary>
		internal static void EnableTextFile(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath, double addressInstance, int filterMap, bool nextReason)
		{
			double alertSettings;
			int sessionRecord;

			// Same split as RegisterMemory: no segment wider than 90 degrees.
			if (Math.Abs(nextPath) <= 90)
			{
				alertSettings = nextPath;
				sessionRecord = 1;
			}
			else
			{
				sessionRecord = (int)Math.Ceiling(Math.Abs(nextPath) / 90);
				alertSettings = nextPath / sessionRecord;
			}

			double layerGroup = firstWindow / 2;
			double massageDisk = lockMap / 2;
			double metadataCache = (double)(alertSettings * Math.PI / 360);
			double notificationAlert = (double)Math.Abs(1.3333333333333333 * (1 - Math.Cos(metadataCache)) / Math.Sin(metadataCache));
			bool originBounds = true;
			double[] graduationSet = null;

			for (int i = 0; i < sessionRecord; i++)
			{
				double overrideSettings = managerInitialized + firstWindow / 2;
				double resultsProcessor = pathHeader + lockMap / 2;

				double servicePrinter = (double)((generatorDisposed + i * alertSettings) * Math.PI / 180);
				double panelMemory = (double)((generatorDisposed + (i + 1) * alertSettings) * Math.PI / 180);
				double readerActivator = (double)Math.Cos(servicePrinter);
				double readerOption = (double)Math.Cos(panelMemory);
				double refreshGroup = (double)Math.Sin(servicePrinter);
				double removeControl = (double)Math.Sin(panelMemory);

				if (alertSettings > 0)
				{
					graduationSet = new[]
					{
						overrideSettings + layerGroup * readerActivator, resultsProcessor - massageDisk * refreshGroup, //0
						overrideSettings + layerGroup * (readerActivator - notificationAlert * refreshGroup), resultsProcessor - massageDisk * (refreshGroup + notificationAlert * readerActivator), //1
						overrideSettings + layerGroup * (readerOption + notificationAlert * removeControl), resultsProcessor - massageDisk * (removeControl - notificationAlert * readerOption),//2
						overrideSettings + layerGroup * readerOption, resultsProcessor - massageDisk * removeControl //3
					};
				}
				else
				{
					graduationSet = new[]
					{
						overrideSettings + layerGroup * readerActivator, resultsProcessor - massageDisk * refreshGroup, //0
						overrideSettings + layerGroup * (readerActivator + notificationAlert * refreshGroup), resultsProcessor - massageDisk * (refreshGroup - notificationAlert * readerActivator), //1
						overrideSettings + layerGroup * (readerOption - notificationAlert * removeControl), resultsProcessor - massageDisk * (removeControl + notificationAlert * readerOption),//2
						overrideSettings + layerGroup * readerOption, resultsProcessor - massageDisk * removeControl //3
					};
				}

				// The box centre is rotated too, but it is written only in mode 1. A segment's
				// start point is written only for the first segment; later segments begin where
				// the previous one ended.
				QuoteAction(managerInitialized, pathHeader, overrideSettings, resultsProcessor, addressInstance, out overrideSettings, out resultsProcessor);
				QuoteAction(managerInitialized, pathHeader, graduationSet[0], graduationSet[1], addressInstance, out graduationSet[0], out graduationSet[1]);
				QuoteAction(managerInitialized, pathHeader, graduationSet[2], graduationSet[3], addressInstance, out graduationSet[2], out graduationSet[3]);
				QuoteAction(managerInitialized, pathHeader, graduationSet[4], graduationSet[5], addressInstance, out graduationSet[4], out graduationSet[5]);
				QuoteAction(managerInitialized, pathHeader, graduationSet[6], graduationSet[7], addressInstance, out graduationSet[6], out graduationSet[7]);

				// Modes 0, 2 and 3 open with CopyForm at the arc start, but mode 3 with nextReason
				// true uses SelectSolution instead. Mode 1 opens with CopyForm at the box centre,
				// then SelectSolution to the arc start. Any other filterMap writes no opening,
				// only the segment calls.
				if (originBounds)
				{
					switch (filterMap)
					{
					case 0:
					case 2:
					case 3:
						// & on two bools evaluates both sides but gives the same result as &&
						// here.
						if (filterMap == 3 & nextReason)
						{
							SelectSolution(logPosition, graduationSet[0], graduationSet[1]);
						}
						else
						{
							CopyForm(logPosition, graduationSet[0], graduationSet[1]);
						}
						break;

					case 1:
						CopyForm(logPosition, overrideSettings, resultsProcessor);
						SelectSolution(logPosition, graduationSet[0], graduationSet[1]);
						break;
					}
					originBounds = false;
				}

				ToggleActivator(logPosition, graduationSet[2], graduationSet[3], graduationSet[4], graduationSet[5], graduationSet[6], graduationSet[7]);
			}

			// ChangeVector follows only in modes 1 and 2, and in mode 3 when nextReason is true.
			if (filterMap == 1 || filterMap == 2 || (filterMap == 3 & nextReason))
			{
				ChangeVector(logPosition);
			}
		}

		/// <summary>
		/// Writes the same rotated arc as EnableTextFile, but from its end back to its start.
		/// Points are collected as y, x pairs, so a single Reverse both reverses the segment order
		/// and restores each pair to x, y. Example with one segment: [y0, x0, yc1, xc1, yc2, xc2,
		/// y3, x3] becomes [x3, y3, xc2, yc2, xc1, yc1, x0, y0], i.e. the end point, the controls
		/// in swapped order, then the start point.
		/// </summary>
		internal static void QuoteCommand(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath, double addressInstance, bool filterMap)
		{
			double alertSettings;
			int sessionRecord;

			if (Math.Abs(nextPath) <= 90)
			{
				alertSettings = nextPath;
				sessionRecord = 1;
			}
			else
			{
				sessionRecord = (int)Math.Ceiling(Math.Abs(nextPath) / 90);
				alertSettings = nextPath / sessionRecord;
			}

			double layerGroup = firstWindow / 2;
			double massageDisk = lockMap / 2;
			double metadataCache = (double)(alertSettings * Math.PI / 360);
			double notificationAlert = (double)Math.Abs(1.3333333333333333 * (1 - Math.Cos(metadataCache)) / Math.Sin(metadataCache));

			List<double> navigatePoints = new List<double>();

			bool originBounds = true;
			double[] graduationSet = null;

			for (int i = 0; i < sessionRecord; i++)
			{
				double overrideSettings = managerInitialized + firstWindow / 2;
				double resultsProcessor = pathHeader + lockMap / 2;

				double servicePrinter = (double)((generatorDisposed + i * alertSettings) * Math.PI / 180);
				double panelMemory = (double)((generatorDisposed + (i + 1) * alertSettings) * Math.PI / 180);
				double readerActivator = (double)Math.Cos(servicePrinter);
				double readerOption = (double)Math.Cos(panelMemory);
				double refreshGroup = (double)Math.Sin(servicePrinter);
				double removeControl = (double)Math.Sin(panelMemory);

				if (alertSettings > 0)
				{
					graduationSet = new[]
					{
						overrideSettings + layerGroup * readerActivator, resultsProcessor - massageDisk * refreshGroup,
						overrideSettings + layerGroup * (readerActivator - notificationAlert * refreshGroup), resultsProcessor - massageDisk * (refreshGroup + notificationAlert * readerActivator),
						overrideSettings + layerGroup * (readerOption + notificationAlert * removeControl), resultsProcessor - massageDisk * (removeControl - notificationAlert * readerOption),
						overrideSettings + layerGroup * readerOption, resultsProcessor - massageDisk * removeControl
					};
				}
				else
				{
					graduationSet = new[]
					{
						overrideSettings + layerGroup * readerActivator, resultsProcessor - massageDisk * refreshGroup,
						overrideSettings + layerGroup * (readerActivator + notificationAlert * refreshGroup), resultsProcessor - massageDisk * (refreshGroup - notificationAlert * readerActivator),
						overrideSettings + layerGroup * (readerOption - notificationAlert * removeControl), resultsProcessor - massageDisk * (removeControl + notificationAlert * readerOption),
						overrideSettings + layerGroup * readerOption, resultsProcessor - massageDisk * removeControl
					};
				}

				QuoteAction(managerInitialized, pathHeader, overrideSettings, resultsProcessor, addressInstance, out overrideSettings, out resultsProcessor);
				QuoteAction(managerInitialized, pathHeader, graduationSet[0], graduationSet[1], addressInstance, out graduationSet[0], out graduationSet[1]);
				QuoteAction(managerInitialized, pathHeader, graduationSet[2], graduationSet[3], addressInstance, out graduationSet[2], out graduationSet[3]);
				QuoteAction(managerInitialized, pathHeader, graduationSet[4], graduationSet[5], addressInstance, out graduationSet[4], out graduationSet[5]);
				QuoteAction(managerInitialized, pathHeader, graduationSet[6], graduationSet[7], addressInstance, out graduationSet[6], out graduationSet[7]);

				if (originBounds)
				{
					navigatePoints.Add(graduationSet[1]);
					navigatePoints.Add(graduationSet[0]);

					originBounds = false;
				}

				navigatePoints.Add(graduationSet[3]);
				navigatePoints.Add(graduationSet[2]);

				navigatePoints.Add(graduationSet[5]);
				navigatePoints.Add(graduationSet[4]);

				navigatePoints.Add(graduationSet[7]);
				navigatePoints.Add(graduationSet[6]);
			}

			// With filterMap true, the arc's end point is dropped before the reverse and no
			// CopyForm is written, so the first write is a ToggleActivator call. Either way, 6 ×
			// segment-count numbers remain for the loop, in whole groups of six.
			if (filterMap)
			{
				navigatePoints.RemoveRange(navigatePoints.Count - 2, 2);
			}

			navigatePoints.Reverse();

			int i2 = 0;

			if (!filterMap)
			{
				// C# evaluates arguments left to right, so this reads index 0 and then 1, leaving
				// i2 at 2.
				CopyForm(logPosition, navigatePoints[i2++], navigatePoints[i2++]);
			}

			while (i2 < navigatePoints.Count)
			{
				ToggleActivator(logPosition, navigatePoints[i2], navigatePoints[i2 + 1], navigatePoints[i2 + 2], navigatePoints[i2 + 3], navigatePoints[i2 + 4], navigatePoints[i2 + 5]);
				i2 += 6;
			}
		}

		/// <summary>
		/// A single segment: CopyForm at the first pair, then one ToggleActivator call with the
		/// remaining three pairs, and no ChangeVector.
		/// </summary>
		internal static void SplitSelection(Stream logPosition, double managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath, double addressInstance, double filterMap)
		{
			CopyForm(logPosition, managerInitialized, pathHeader);
			ToggleActivator(logPosition, firstWindow, lockMap, generatorDisposed, nextPath, addressInstance, filterMap);
		}

		/// <summary>
		/// Flat-array form of a segment chain: one starting pair, groups of six for
		/// ToggleActivator, then ChangeVector. The length must be 2 + 6k; any other length of two
		/// or more makes the last group read past the end and throw.
		/// </summary>
		internal static void DeployBuilder(Stream logPosition, double[] managerInitialized)
		{
			const int AdjustableArgumentList = 6;

			CopyForm(logPosition, managerInitialized[0], managerInitialized[1]);

			for (int i = 2; i < managerInitialized.Length; i += AdjustableArgumentList)
			{
				ToggleActivator(logPosition, managerInitialized[i], managerInitialized[i + 1], managerInitialized[i + 2],
					managerInitialized[i + 3], managerInitialized[i + 4], managerInitialized[i + 5]);
			}

			ChangeVector(logPosition);
		}

		/// <summary>
		/// Writes the string managerInitialized at (pathHeader, firstWindow), rotated by nextPath
		/// degrees. The output is a fixed opening text, optional gray colour-space calls, a
		/// rotation-and-shift matrix, a scaling matrix, then the string joined with text 24676. The
		/// angle is negated first, so the matrix uses sin and cos of -nextPath. The QuoteAction
		/// calls pass -nextPath, which is the original angle again.
		/// </summary>
		internal static void OpenEmulator(Stream logPosition, string managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath, double addressInstance, double filterMap, int nextReason, int nextHandler, bool keywordsList)
		{
			nextPath = -nextPath;
			double readerOption = Math.Sin(Math.PI * nextPath / 180);
			double readerActivator = Math.Cos(Math.PI * nextPath / 180);

			// Default placement: (x, y) moved by generatorDisposed along the image of the y axis
			// under the matrix written below.
			double x4 = pathHeader - generatorDisposed * readerOption;
			double y4 = firstWindow + generatorDisposed * readerActivator;

			// Values of -1 in nextReason and nextHandler replace that placement. With both at -1,
			// the point (x + lockMap, y) is rotated about (x, y). With only nextReason at -1, (x,
			// y) itself is used. With only nextHandler at -1, (x + lockMap, y + generatorDisposed)
			// is rotated. Otherwise the default stays.
			if (nextReason == -1)
			{
				if (nextHandler == -1)
				{
					QuoteAction(pathHeader, firstWindow, pathHeader + lockMap, firstWindow, -nextPath, out x4, out y4);
				}
				else
				{
					x4 = pathHeader;
					y4 = firstWindow;
				}
			}
			else if (nextHandler == -1)
			{
				QuoteAction(pathHeader, firstWindow, pathHeader + lockMap, firstWindow + generatorDisposed, -nextPath, out x4, out y4);
			}

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24539));

			// Writes the text for 14906 through ViewXmlFile and again through PrintDrive, each
			// followed by the gray colour space with a single component of 0 and the ints 0 and 1.
			if (keywordsList)
			{
				ViewXmlFile(logPosition, FunctionContext.SearchEditor(14906));
				DetachOutline(logPosition, PdfGrayColorSpace.Instance, new double[1], 0, 1);

				PrintDrive(logPosition, FunctionContext.SearchEditor(14906));
				ViewAspect(logPosition, PdfGrayColorSpace.Instance, new double[1], 0, 1);
			}

			// Matrix [cos, sin, -sin, cos] of the negated angle, shifted to (x4, y4).
			SolutionOptions.SortAddin(logPosition, new double[] { readerActivator, readerOption, -readerOption, readerActivator, x4, y4 });
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));

			// Scales x by addressInstance × nextHandler and y by -filterMap × nextReason, with no
			// shift. Example: nextHandler 1 and nextReason 1 with sizes 12 and 10 give [12, 0, 0,
			// -10, 0, 0]; nextReason -1 makes the y factor +10.
			SolutionOptions.SortAddin(logPosition, new double[] { addressInstance * nextHandler, 0, 0, -filterMap * nextReason, 0, 0 });
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24343));

			SolutionOptions.SearchEditor(logPosition, managerInitialized + FunctionContext.SearchEditor(24676));
		}

		/// <summary>
		/// Fixed order: UpdateStub, FormatDrive with the name and its number, the raw bytes through
		/// ConnectMemory, then RebuildTextFile. Arguments shift position: lockMap becomes
		/// UpdateStub's integer, and generatorDisposed and nextPath its two single numbers.
		/// addressInstance and filterMap become the matrix shift, and nextReason the angle.
		/// </summary>
		internal static void AllocateBuilder(Stream logPosition, byte[] managerInitialized, string pathHeader, double firstWindow, int lockMap,
			double generatorDisposed, double nextPath, double addressInstance, double filterMap, double nextReason)
		{
			UpdateStub(logPosition, lockMap, generatorDisposed, nextPath, addressInstance, filterMap, nextReason);
			FormatDrive(logPosition, pathHeader, firstWindow);
			ConnectMemory(logPosition, managerInitialized);
			RebuildTextFile(logPosition);
		}

		/// <summary>
		/// Writes text 24689, then a matrix from the negated angle nextPath shifted to (lockMap,
		/// generatorDisposed), then text 24696. Next come the integer joined with text 24703, and
		/// one number each through FindDeployment and DeletePane. The matrix [cos, sin, sin, -cos]
		/// has determinant -1, so unlike OpenEmulator's it mirrors as well as rotates. Example:
		/// angle 0 gives [1, 0, 0, -1, e, f], which flips y.
		/// </summary>
		internal static void UpdateStub(Stream logPosition, int managerInitialized, double pathHeader, double firstWindow, double lockMap,
			double generatorDisposed, double nextPath)
		{
			nextPath = -nextPath;
			double readerOption = Math.Sin(Math.PI * nextPath / 180);
			double readerActivator = Math.Cos(Math.PI * nextPath / 180);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24689));
			SolutionOptions.SortAddin(logPosition, new double[] { readerActivator, readerOption, readerOption, -readerActivator,
				lockMap, generatorDisposed });
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24696));

			SolutionOptions.SearchEditor(logPosition, managerInitialized + FunctionContext.SearchEditor(24703));

			FindDeployment(logPosition, pathHeader);
			DeletePane(logPosition, firstWindow);
		}

		/// <summary>
		/// Writes the integer through SolutionOptions.CopyAddin as a one-element long array, then
		/// text 24712.
		/// </summary>
		internal static void RebuildMenu(Stream logPosition, int managerInitialized)
		{
			SolutionOptions.CopyAddin(logPosition, new long[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24712));
		}

		/// <summary>
		/// Writes the whole array through the counted overload.
		/// </summary>
		internal static void ConnectMemory(Stream logPosition, byte[] managerInitialized)
		{
			ConnectMemory(logPosition, managerInitialized, managerInitialized.Length);
		}

		/// <summary>
		/// Writes a '[' byte, the first pathHeader bytes of the array as they are, then text 24719.
		/// A count larger than the array makes Stream.Write throw ArgumentException.
		/// </summary>
		internal static void ConnectMemory(Stream logPosition, byte[] managerInitialized, int pathHeader)
		{
			logPosition.WriteByte((byte)'[');
			logPosition.Write(managerInitialized, 0, pathHeader);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24719));
		}

		internal static void CleanWindow(Stream logPosition, double managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24730));
		}

		internal static void ExitComponent(Stream logPosition, double managerInitialized, double pathHeader)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized, pathHeader });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24737));
		}

		/// <summary>
		/// Writes the name joined with text 18305, the same text appended after names in
		/// FindSymbol, DisablePackage and GenerateCommand, then one number and text 24744.
		/// </summary>
		internal static void FormatDrive(Stream logPosition, string managerInitialized, double pathHeader)
		{
			SolutionOptions.SearchEditor(logPosition, managerInitialized + FunctionContext.SearchEditor(18305));
			SolutionOptions.SortAddin(logPosition, new double[] { pathHeader });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24744));
		}

		internal static void RebuildTextFile(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24751));
		}

		internal static void FindDeployment(Stream logPosition, double managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24758));
		}

		internal static void DeletePane(Stream logPosition, double managerInitialized)
		{
			SolutionOptions.SortAddin(logPosition, new double[] { managerInitialized });

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24765));
		}

		/// <summary>
		/// Converts the string through SelectionLayout.ShowCondition and writes the result joined
		/// with text 24772. The flag passed says whether the string starts with the text for key
		/// 202; String.StartsWith(string) compares using the current culture.
		/// </summary>
		internal static void GenerateCommand(Stream logPosition, string managerInitialized)
		{
			string indicatorFile = SelectionLayout.ShowCondition(managerInitialized, managerInitialized.StartsWith(FunctionContext.SearchEditor(202)));
			SolutionOptions.SearchEditor(logPosition, indicatorFile + FunctionContext.SearchEditor(24772));
		}

		/// <summary>
		/// Same conversion followed by text 18305; the stream, wrapped in a new SymbolInfo, then
		/// goes to the dictionary's NavigateReference, and text 24783 comes last. Writing this
		/// order keeps the dictionary's output between the converted name and the closing text.
		/// </summary>
		internal static void GenerateCommand(Stream logPosition, string managerInitialized, PdfCosDictionary pathHeader)
		{
			string indicatorFile = SelectionLayout.ShowCondition(managerInitialized, managerInitialized.StartsWith(FunctionContext.SearchEditor(202)));
			SolutionOptions.SearchEditor(logPosition, indicatorFile + FunctionContext.SearchEditor(18305));

			SymbolInfo symbolInfo = new SymbolInfo(0, logPosition, new DatabaseCollection(), false);

			pathHeader.NavigateReference(symbolInfo, 0L);

			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24783));
		}

		/// <summary>
		/// Builds one string from text 24794, the caller's string and text 24783, the same closing
		/// text as GenerateCommand's dictionary overload, and writes it in a single call.
		/// </summary>
		internal static void UnregisterXmlFile(Stream logPosition, string managerInitialized)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24794) + managerInitialized + FunctionContext.SearchEditor(24783));
		}

		internal static void ClonePane(Stream logPosition)
		{
			SolutionOptions.SearchEditor(logPosition, FunctionContext.SearchEditor(24803));
		}
	}
}
