/*
 * Turns path operators into a list of GroupType entries with integer codes and serves that list as
 * a NetworkType source. Segments made of several pairs go through a SymbolSite, and each point it
 * produces is appended. ExitOutline positions a read cursor, and each UnregisterActivity call
 * returns the next entry's code and coordinates. Entries are built by the ViewLoader passed to the
 * constructor.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Uwp
{
	internal class ImageEditor : NetworkType
	{
		private SymbolSite optionsList;

		private ViewLoader logEnabled;

		/// <summary>
		/// This field is passed as the ninth BuildReference argument and is set by the constructor
		/// and by ClearOutline.
		/// </summary>
		private double currentValues;

		internal List<GroupType> previousLine;

		/// <summary>
		/// This read cursor into previousLine is set by ExitOutline and advanced by
		/// UnregisterActivity.
		/// </summary>
		private int log;

		internal ImageEditor(double childSession, ViewLoader firstId)
		{
			previousLine = new List<GroupType>();
			currentValues = childSession;
			logEnabled = firstId;
			optionsList = new SymbolSite(0, 0, 0, 0, 0, 0, 0, 0, childSession, null);
		}

		/// <summary>
		/// Copies the entry's two coordinates into the refs and returns its code; the index must
		/// lie within previousLine.
		/// </summary>
		private int SelectAddin(int childSession, ref double firstId, ref double query)
		{
			firstId = previousLine[childSession].firstId;
			query = previousLine[childSession].query;

			return previousLine[childSession].childSession;
		}

		private int ToggleCondition(int childSession)
		{
			return previousLine[childSession].childSession;
		}

		/// <summary>
		/// Empties the list but leaves the read cursor where it was; only ExitOutline repositions
		/// it.
		/// </summary>
		internal void ClearOutline(double childSession)
		{
			previousLine.Clear();
			currentValues = childSession;
		}

		internal override int UnregisterActivity(ref double childSession, ref double firstId)
		{
			// Past the end, this returns 0, the value ViewSerializer.ClearOutline tests for, and
			// leaves the refs unchanged.
			if (log >= previousLine.Count) { return 0; }

			return SelectAddin(log++, ref childSession, ref firstId);
		}

		internal void ClearDatabase(double childSession, double firstId, int query)
		{
			previousLine.Add(logEnabled.CleanOptions(childSession, firstId, query));
		}

		/// <summary>
		/// Appends with code 1; RegisterView below appends with code 2.
		/// </summary>
		internal void ViewComponent(double childSession, double firstId) {
			ClearDatabase(childSession, firstId, ViewSerializer.firstId);
		}

		internal void RegisterView(double childSession, double firstId)
		{
			ClearDatabase(childSession, firstId, ViewSerializer.query);
		}

		internal override void ExitOutline(int childSession)
		{
			log = childSession;
		}

		private void GeneratePackage(SymbolSite childSession, int firstId = 0, bool query = true)
		{
			double x = 0;
			double y = 0;
			int graphicsAction;
			int dummy = 0;

			// BuildStream runs first. Points are then pulled from PrintPackage and appended until
			// the returned code is 0 once bit 128 is dropped.
			childSession.BuildStream();

			while (!ViewSerializer.ClearOutline(graphicsAction = childSession.PrintPackage(ref x, ref y, ref dummy)))
			{
				// When query is true and entries exist, a code-1 point is appended as 2 plus the
				// extra bits. For example, if PrintPackage returns 1 with dummy 0 and three
				// entries are present, code 2 is appended.
				if (ViewSerializer.ClearDatabase(graphicsAction) && query)
				{
					if (previousLine.Count > 0) { graphicsAction = ViewSerializer.query | dummy; }
				}

				ClearDatabase(x, y, graphicsAction | dummy);
			}
		}

		/// <summary>
		/// Appends a (0,0) entry with code 79 (64 | 15) only when the last entry's code is 1 to 14.
		/// Because 79 fails that test, two calls in a row append only one such entry.
		/// </summary>
		internal void JoinReference()
		{
			if (previousLine.Count > 0)
			{
				if (ViewSerializer.SelectAddin(ToggleCondition(previousLine.Count - 1))) { ClearDatabase(0, 0, ViewSerializer.log | ViewSerializer.optionsList); }
			}
		}

		/// <summary>
		/// Walks OperatorsCount operators from OperatorsStart, reading Points from PointsStart.
		/// Each x,y pair is transformed by the matrix before use. x and y track the last end point,
		/// starting at (0,0). For example, operators 0, 1, 5 over points 0,0,10,0 append entries
		/// built with codes 1, 2 and 79.
		/// </summary>
		internal void BatchBuildProject(MivaFen.Rendering.Core.GraphicPath childSession, MivaFen.Graphics.PdfMatrix firstId, bool query, CommandSettings windowEnabled)
		{
			double x = 0;
			double y = 0;
			double activeTimer;
			double activeGenerator;
			double logEnabled;
			double optionsList;
			double currentValues;
			double previousLine;

			int pointIndex = childSession.PointsStart;
			int operatorIndex = childSession.OperatorsStart;

			while (operatorIndex < childSession.OperatorsStart + childSession.OperatorsCount)
			{
				// Operators 0 and 1 read one pair, 2 reads three, 3 and 4 read two, and 5 reads
				// none. Any other value is skipped without consuming points.
				switch (childSession.Operators[operatorIndex])
				{
					case 0:

						x = childSession.Points[pointIndex++];
						y = childSession.Points[pointIndex++];
						firstId.TransformPoint(ref x, ref y);
						ViewComponent(x, y);

						break;
					case 1:

						x = childSession.Points[pointIndex++];
						y = childSession.Points[pointIndex++];
						firstId.TransformPoint(ref x, ref y);
						RegisterView(x, y);

						break;
					case 2:

						activeTimer = childSession.Points[pointIndex++];
						activeGenerator = childSession.Points[pointIndex++];
						logEnabled = childSession.Points[pointIndex++];
						optionsList = childSession.Points[pointIndex++];
						currentValues = childSession.Points[pointIndex++];
						previousLine = childSession.Points[pointIndex++];

						firstId.TransformPoint(ref activeTimer, ref activeGenerator);
						firstId.TransformPoint(ref logEnabled, ref optionsList);
						firstId.TransformPoint(ref currentValues, ref previousLine);

						// this.currentValues is the field, not the local of the same name, which
						// holds the end x coordinate.
						this.optionsList.BuildReference(x, y, activeTimer, activeGenerator, logEnabled, optionsList, currentValues, previousLine, this.currentValues, windowEnabled);

						GeneratePackage(this.optionsList);

						x = currentValues;
						y = previousLine;

						break;
					case 3:

						logEnabled = childSession.Points[pointIndex++];
						optionsList = childSession.Points[pointIndex++];
						currentValues = childSession.Points[pointIndex++];
						previousLine = childSession.Points[pointIndex++];

						firstId.TransformPoint(ref logEnabled, ref optionsList);
						firstId.TransformPoint(ref currentValues, ref previousLine);

						// The current point is passed twice, as the start and as the first pair.
						this.optionsList.BuildReference(x, y, x, y, logEnabled, optionsList, currentValues, previousLine, this.currentValues, windowEnabled);

						GeneratePackage(this.optionsList);

						x = currentValues;
						y = previousLine;

						break;
					case 4:

						activeTimer = childSession.Points[pointIndex++];
						activeGenerator = childSession.Points[pointIndex++];
						currentValues = childSession.Points[pointIndex++];
						previousLine = childSession.Points[pointIndex++];

						firstId.TransformPoint(ref activeTimer, ref activeGenerator);
						firstId.TransformPoint(ref currentValues, ref previousLine);

						// The second pair is passed twice, in the third and fourth positions.
						this.optionsList.BuildReference(x, y, activeTimer, activeGenerator, currentValues, previousLine, currentValues, previousLine, this.currentValues, windowEnabled);
						GeneratePackage(this.optionsList);

						x = currentValues;
						y = previousLine;

						break;
					case 5:

						JoinReference();

						break;
				}

				operatorIndex++;
			}

			// Requests one more code-79 entry, which JoinReference adds only if the last code is 1
			// to 14.
			if (query) { JoinReference(); }
		}

		/// <summary>
		/// Does the same walk as BatchBuildProject, but coordinates are used untransformed, firstId
		/// requests the final JoinReference, and query goes to BuildReference.
		/// </summary>
		internal void SaveDockingPane(MivaFen.Rendering.Core.GraphicPath childSession, bool firstId, CommandSettings query)
		{
			double x = 0;
			double y = 0;
			double activeTimer;
			double activeGenerator;
			double logEnabled;
			double optionsList;
			double currentValues;
			double previousLine;

			int pointIndex = childSession.PointsStart;
			int operatorIndex = childSession.OperatorsStart;

			while (operatorIndex < childSession.OperatorsStart + childSession.OperatorsCount)
			{
				switch (childSession.Operators[operatorIndex])
				{
					case 0:

						x = childSession.Points[pointIndex++];
						y = childSession.Points[pointIndex++];
						ViewComponent(x, y);

						break;
					case 1:

						x = childSession.Points[pointIndex++];
						y = childSession.Points[pointIndex++];
						RegisterView(x, y);

						break;
					case 2:

						activeTimer = childSession.Points[pointIndex++];
						activeGenerator = childSession.Points[pointIndex++];
						logEnabled = childSession.Points[pointIndex++];
						optionsList = childSession.Points[pointIndex++];
						currentValues = childSession.Points[pointIndex++];
						previousLine = childSession.Points[pointIndex++];

						this.optionsList.BuildReference(x, y, activeTimer, activeGenerator, logEnabled, optionsList, currentValues, previousLine, this.currentValues, query);

						GeneratePackage(this.optionsList);

						x = currentValues;
						y = previousLine;

						break;
					case 3:

						logEnabled = childSession.Points[pointIndex++];
						optionsList = childSession.Points[pointIndex++];
						currentValues = childSession.Points[pointIndex++];
						previousLine = childSession.Points[pointIndex++];

						this.optionsList.BuildReference(x, y, x, y, logEnabled, optionsList, currentValues, previousLine, this.currentValues, query);

						GeneratePackage(this.optionsList);

						x = currentValues;
						y = previousLine;

						break;
					case 4:

						activeTimer = childSession.Points[pointIndex++];
						activeGenerator = childSession.Points[pointIndex++];
						currentValues = childSession.Points[pointIndex++];
						previousLine = childSession.Points[pointIndex++];

						this.optionsList.BuildReference(x, y, activeTimer, activeGenerator, currentValues, previousLine, currentValues, previousLine, this.currentValues, query);

						GeneratePackage(this.optionsList);

						x = currentValues;
						y = previousLine;

						break;
					case 5:

						JoinReference();

						break;
				}

				operatorIndex++;
			}

			if (firstId) { JoinReference(); }
		}
	}
}
