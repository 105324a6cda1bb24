/*
 * Stores a shape as two arrays: doubles in sessionEnabled, used from offset dataHeader for
 * categorySet elements, and type bytes in categoryEnabled, used from offset childAddress for
 * logHeader entries. The constructors wrap, slice or deep-copy these arrays, and DetachStore
 * appends another instance's ranges. ResolveImage and SaveDevice scan the coordinates for
 * extremes. ToString walks the types through the static currentName and rootUri tables, which are
 * indexed by type byte, so every stored type must be below their lengths.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FormOptions
	{
		internal const int lockMap = 8;
		/// <summary>
		/// Filled by the static constructor; ToString writes one character from it after each
		/// type's values.
		/// </summary>
		internal static char[] rootUri = new char[PaneManagerContextEditor.SaveLine(44931)];
		/// <summary>
		/// Per-type counts filled by the static constructor; ToString uses them to decide how many
		/// coordinates each type consumes.
		/// </summary>
		internal static int[] currentName = new int[PaneManagerContextEditor.SaveLine(44948)];
		protected byte[] categoryEnabled;
		protected int childAddress;
		protected int logHeader;
		protected double[] sessionEnabled;
		protected int dataHeader;
		protected int categorySet;
		/// <summary>
		/// Runs before the type is first used, so both tables are filled before any ToString call.
		/// </summary>
		static FormOptions()
		{
			PaneManagerContextEditor.ToggleDatabase(rootUri, 44935);
			PaneManagerContextEditor.ToggleDatabase(currentName, 44952);
		}
		/// <summary>
		/// Leaves both arrays null, so DetachStore and SaveDevice, which read their lengths, throw
		/// on such an instance until the arrays are supplied.
		/// </summary>
		internal FormOptions()
		{
			sessionEnabled = null;
			categorySet = PaneManagerContextEditor.SaveLine(44871);
			dataHeader = PaneManagerContextEditor.SaveLine(44875);
			categoryEnabled = null;
			logHeader = PaneManagerContextEditor.SaveLine(44879);
			childAddress = PaneManagerContextEditor.SaveLine(44883);
		}
		/// <summary>
		/// Slices the inputs into fresh arrays: activeMessage doubles from element
		/// managerInitialized and messageCollection bytes from childVariable; dataHeader and
		/// childAddress are not assigned and keep the int default of zero.
		/// </summary>
		internal FormOptions(double[] lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, int messageCollection)
		{
			sessionEnabled = new double[activeMessage];
			categorySet = activeMessage;
			// Buffer.BlockCopy takes byte offsets and byte counts, so the double positions are
			// scaled by a looked-up factor while the byte copy below passes its values unscaled.
			Buffer.BlockCopy(lineAvailable, managerInitialized * PaneManagerContextEditor.SaveLine(44887), sessionEnabled, PaneManagerContextEditor.SaveLine(44891), activeMessage * PaneManagerContextEditor.SaveLine(44895));
			categoryEnabled = new byte[messageCollection];
			logHeader = messageCollection;
			Buffer.BlockCopy(lastPropStore, childVariable, categoryEnabled, PaneManagerContextEditor.SaveLine(44899), messageCollection);
		}
		/// <summary>
		/// Keeps the caller's arrays instead of copying them, so later writes through either
		/// reference are seen by both; the counts become the full array lengths.
		/// </summary>
		internal FormOptions(double[] lineAvailable, byte[] managerInitialized)
		{
			sessionEnabled = lineAvailable;
			categorySet = lineAvailable.Length;
			dataHeader = PaneManagerContextEditor.SaveLine(44903);
			categoryEnabled = managerInitialized;
			logHeader = managerInitialized.Length;
			childAddress = PaneManagerContextEditor.SaveLine(44907);
		}
		/// <summary>
		/// Copies the other instance's whole arrays, not just its counted ranges, because the
		/// lengths come from ChangeDomain.Length and ViewVector.Length; dataHeader and childAddress
		/// stay at zero.
		/// </summary>
		internal FormOptions(FormOptions lineAvailable)
		{
			sessionEnabled = new double[lineAvailable.ChangeDomain.Length];
			categorySet = sessionEnabled.Length;
			Buffer.BlockCopy(lineAvailable.sessionEnabled, PaneManagerContextEditor.SaveLine(44911), sessionEnabled, PaneManagerContextEditor.SaveLine(44915), lineAvailable.ChangeDomain.Length * PaneManagerContextEditor.SaveLine(44919));
			categoryEnabled = new byte[lineAvailable.ViewVector.Length];
			logHeader = categoryEnabled.Length;
			Buffer.BlockCopy(lineAvailable.categoryEnabled, PaneManagerContextEditor.SaveLine(44923), categoryEnabled, PaneManagerContextEditor.SaveLine(44927), lineAvailable.ViewVector.Length);
		}
		/// <summary>
		/// Returns the internal array itself, as ChangeDomain does, so a caller writing into it
		/// changes this shape.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] ViewVector
		{
			get { return categoryEnabled; }
		}
		public int LoadReference
		{
			get { return childAddress; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int QuoteComponent
		{
			get { return logHeader; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] ChangeDomain
		{
			get { return sessionEnabled; }
		}
		public int CleanComponent
		{
			get { return dataHeader; }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ClearResource
		{
			get { return categorySet; }
		}
		/// <summary>
		/// All four ref arguments are overwritten with lookup seeds first, so their incoming values
		/// are ignored. Each loop step folds the element at index into the first and third results
		/// as running minimum and maximum, and the element a looked-up offset further on into the
		/// second and fourth; that offset must stay inside the array on the last step.
		/// </summary>
		internal void ResolveImage(ref double lineAvailable, ref double managerInitialized, ref double activeMessage, ref double lastPropStore)
		{
			lineAvailable = PaneManagerContextEditor.AttachDrive(44421);
			managerInitialized = PaneManagerContextEditor.AttachDrive(44429);
			activeMessage = PaneManagerContextEditor.AttachDrive(44437);
			lastPropStore = PaneManagerContextEditor.AttachDrive(44445);
			// With categorySet zero the loop does not run and the seeds come back unchanged.
			for (int index = dataHeader; index < dataHeader + categorySet; index += (PaneManagerContextEditor.SaveLine(44469)))
			{
				if (sessionEnabled[index] < lineAvailable)
				{
					lineAvailable = sessionEnabled[index];
				}
				if (sessionEnabled[index] > activeMessage)
				{
					activeMessage = sessionEnabled[index];
				}
				if (sessionEnabled[index + (PaneManagerContextEditor.SaveLine(44453))] < managerInitialized)
				{
					managerInitialized = sessionEnabled[index + (PaneManagerContextEditor.SaveLine(44457))];
				}
				if (sessionEnabled[index + (PaneManagerContextEditor.SaveLine(44461))] > lastPropStore)
				{
					lastPropStore = sessionEnabled[index + (PaneManagerContextEditor.SaveLine(44465))];
				}
			}
		}
		/// <summary>
		/// Appends another shape's counted range after all of this instance's current elements,
		/// replacing both arrays with new larger ones. For example, six local doubles plus another
		/// shape with ClearResource 4 give a ten-element array whose last four values come from the
		/// other shape, read from its CleanComponent offset; the type bytes are taken from its
		/// LoadReference offset for QuoteComponent entries.
		/// </summary>
		internal virtual void DetachStore(FormOptions lineAvailable)
		{
			double[] points = new double[sessionEnabled.Length + lineAvailable.ClearResource];
			Buffer.BlockCopy(sessionEnabled, PaneManagerContextEditor.SaveLine(44473), points, PaneManagerContextEditor.SaveLine(44477), sessionEnabled.Length * PaneManagerContextEditor.SaveLine(44481));
			Buffer.BlockCopy(lineAvailable.ChangeDomain, lineAvailable.CleanComponent * PaneManagerContextEditor.SaveLine(44485), points, sessionEnabled.Length * PaneManagerContextEditor.SaveLine(44489), lineAvailable.ClearResource * PaneManagerContextEditor.SaveLine(44493));
			sessionEnabled = points;
			byte[] types = new byte[categoryEnabled.Length + lineAvailable.ViewVector.Length];
			Buffer.BlockCopy(categoryEnabled, PaneManagerContextEditor.SaveLine(44497), types, PaneManagerContextEditor.SaveLine(44501), categoryEnabled.Length);
			Buffer.BlockCopy(lineAvailable.ViewVector, lineAvailable.LoadReference, types, categoryEnabled.Length, lineAvailable.QuoteComponent);
			categoryEnabled = types;
		}
		internal virtual void PublishReference()
		{
		}
		internal void SelectIcon(ActionEventArgs lineAvailable)
		{
			SelectIcon(lineAvailable, PaneManagerContextEditor.SaveLine(44505));
		}
		/// <summary>
		/// Moves the range start forward by managerInitialized and shortens the count by the same
		/// amount; with dataHeader 0, categorySet 10 and a skip of 2, DisableAssistant gets start 2
		/// and count 8.
		/// </summary>
		internal void SelectIcon(ActionEventArgs lineAvailable, int managerInitialized)
		{
			lineAvailable.DisableAssistant(sessionEnabled, dataHeader + managerInitialized, categorySet - managerInitialized);
		}
		/// <summary>
		/// Returns the four coordinate extremes when the type sequence and points pass every check,
		/// otherwise null. The extremes are seeded from the first coordinate pair, then the loop
		/// reads one pair per type byte from childAddress plus a looked-up start. It stops when
		/// sides reaches a looked-up count or the types run out, and running out returns null.
		/// Whether the shape counts as closed depends on the type at the stop position and on the
		/// types after it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] SaveDevice()
		{
			double minX = PaneManagerContextEditor.AttachDrive(44509);
			double minY = PaneManagerContextEditor.AttachDrive(44517);
			double maxX = PaneManagerContextEditor.AttachDrive(44525);
			double maxY = PaneManagerContextEditor.AttachDrive(44533);
			// The length test comes first, so an empty type array never reaches the
			// categoryEnabled[childAddress] read.
			if ((categoryEnabled.Length == 0 ? PaneManagerContextEditor.SaveLine(44545) : categoryEnabled[childAddress] > PaneManagerContextEditor.SaveLine(44541) ? 1 : 0) != 0)
			{
				return null;
			}
			int pointIndex = dataHeader;
			double lastX = sessionEnabled[pointIndex];
			pointIndex += PaneManagerContextEditor.SaveLine(44549);
			double lastY = sessionEnabled[pointIndex];
			pointIndex += PaneManagerContextEditor.SaveLine(44553);
			if (lastX < minX)
			{
				minX = lastX;
			}
			if (lastY < minY)
			{
				minY = lastY;
			}
			if (lastX > maxX)
			{
				maxX = lastX;
			}
			if (lastY > maxY)
			{
				maxY = lastY;
			}
			// The first pair is kept for the closing comparisons below.
			double firstX = lastX;
			double firstY = lastY;
			double nextX = PaneManagerContextEditor.AttachDrive(44557);
			double nextY = PaneManagerContextEditor.AttachDrive(44565);
			int sides = PaneManagerContextEditor.SaveLine(44573);
			int start = childAddress + PaneManagerContextEditor.SaveLine(44577);
			int typeIndex = start;
			while (typeIndex < childAddress + logHeader)
			{
				// A type byte failing this looked-up comparison ends the method before that step's
				// coordinates are read.
				if ((categoryEnabled[typeIndex] == PaneManagerContextEditor.SaveLine(44581) ? 1 : 0) == PaneManagerContextEditor.SaveLine(44585))
				{
					return null;
				}
				nextX = sessionEnabled[pointIndex];
				nextY = sessionEnabled[pointIndex + PaneManagerContextEditor.SaveLine(44589)];
				if (nextX < minX)
				{
					minX = nextX;
				}
				if (nextY < minY)
				{
					minY = nextY;
				}
				if (nextX > maxX)
				{
					maxX = nextX;
				}
				if (nextY > maxY)
				{
					maxY = nextY;
				}
				// When both coordinates differ this yields zero and the method returns null; a
				// step that keeps y and changes x passes; the remaining cases depend on looked-up
				// results.
				if ((!(lastX != nextX || lastY == nextY) ? PaneManagerContextEditor.SaveLine(44597) : lastX == nextX ? PaneManagerContextEditor.SaveLine(44593) : lastY == nextY ? 1 : 0) != 0)
				{
					lastX = nextX;
					lastY = nextY;
					sides += PaneManagerContextEditor.SaveLine(44601);
				}
				else
				{
					return null;
				}
				pointIndex += PaneManagerContextEditor.SaveLine(44605);
				typeIndex += PaneManagerContextEditor.SaveLine(44609);
				if (sides == PaneManagerContextEditor.SaveLine(44613))
				{
					break;
				}
			}
			// typeIndex at the end means the loop ran out of types instead of breaking, so there
			// is no closing entry to inspect.
			if ((sides == PaneManagerContextEditor.SaveLine(44617) ? 1 : 0) == PaneManagerContextEditor.SaveLine(44621) || typeIndex == childAddress + logHeader)
			{
				return null;
			}
			bool closed = PaneManagerContextEditor.SaveLine(44625) != 0;
			// One closing type needs the last point to line up with the first under the same
			// one-coordinate rule; the other compares the next stored pair with the first point
			// directly.
			if (categoryEnabled[typeIndex] == PaneManagerContextEditor.SaveLine(44629))
			{
				if ((!(lastX != firstX || lastY == firstY) ? PaneManagerContextEditor.SaveLine(44637) : lastX == firstX ? PaneManagerContextEditor.SaveLine(44633) : lastY == firstY ? 1 : 0) != 0)
				{
					bool atEnd = typeIndex + PaneManagerContextEditor.SaveLine(44641) == childAddress + logHeader;
					bool nextTypeOk = PaneManagerContextEditor.SaveLine(44645) != 0;
					bool nextMoveOk = PaneManagerContextEditor.SaveLine(44649) != 0;
					bool tailOk = PaneManagerContextEditor.SaveLine(44653) != 0;
					if ((atEnd ? 1 : 0) == PaneManagerContextEditor.SaveLine(44657))
					{
						nextTypeOk = (categoryEnabled[typeIndex + PaneManagerContextEditor.SaveLine(44661)] != PaneManagerContextEditor.SaveLine(44665) ? PaneManagerContextEditor.SaveLine(44673) : typeIndex + PaneManagerContextEditor.SaveLine(44669) == childAddress + logHeader ? 1 : 0) != 0;
						nextMoveOk = (categoryEnabled[typeIndex + PaneManagerContextEditor.SaveLine(44677)] != 0 ? PaneManagerContextEditor.SaveLine(44685) : typeIndex + PaneManagerContextEditor.SaveLine(44681) == childAddress + logHeader ? 1 : 0) != 0;
						if (typeIndex + PaneManagerContextEditor.SaveLine(44689) < childAddress + logHeader)
						{
							tailOk = (!(categoryEnabled[typeIndex + PaneManagerContextEditor.SaveLine(44693)] == 0 && categoryEnabled[typeIndex + PaneManagerContextEditor.SaveLine(44697)] == PaneManagerContextEditor.SaveLine(44701)) ? PaneManagerContextEditor.SaveLine(44709) : typeIndex + PaneManagerContextEditor.SaveLine(44705) == childAddress + logHeader ? 1 : 0) != 0;
						}
					}
					// Any one of the four conditions is enough; the three follow-up checks only
					// read later type bytes when atEnd fails its comparison.
					closed = atEnd || nextTypeOk || nextMoveOk || tailOk;
				}
			}
			else
			{
				if (categoryEnabled[typeIndex] == PaneManagerContextEditor.SaveLine(44713))
				{
					if ((sessionEnabled[pointIndex] != firstX ? PaneManagerContextEditor.SaveLine(44721) : sessionEnabled[pointIndex + PaneManagerContextEditor.SaveLine(44717)] == firstY ? 1 : 0) != 0)
					{
						if ((typeIndex + PaneManagerContextEditor.SaveLine(44725) == childAddress + logHeader ? PaneManagerContextEditor.SaveLine(44745) : categoryEnabled[typeIndex + PaneManagerContextEditor.SaveLine(44729)] != PaneManagerContextEditor.SaveLine(44733) ? PaneManagerContextEditor.SaveLine(44741) : typeIndex + PaneManagerContextEditor.SaveLine(44737) == childAddress + logHeader ? 1 : 0) != 0)
						{
							closed = PaneManagerContextEditor.SaveLine(44749) != 0;
						}
					}
				}
			}
			if (!closed)
			{
				return null;
			}
			double[] bounds = new double[PaneManagerContextEditor.SaveLine(44753)];
			bounds[PaneManagerContextEditor.SaveLine(44757)] = minX;
			bounds[PaneManagerContextEditor.SaveLine(44761)] = minY;
			bounds[PaneManagerContextEditor.SaveLine(44765)] = maxX;
			bounds[PaneManagerContextEditor.SaveLine(44769)] = maxY;
			return bounds;
		}
		/// <summary>
		/// Builds a new shape from eight selected input elements and a type array filled from
		/// lookup entries; the wrapping constructor is used, so the fresh arrays belong to the
		/// result alone.
		/// </summary>
		internal static FormOptions ExtractStub(double[] lineAvailable)
		{
			double[] points = new double[PaneManagerContextEditor.SaveLine(44773)];
			points[PaneManagerContextEditor.SaveLine(44777)] = lineAvailable[PaneManagerContextEditor.SaveLine(44781)];
			points[PaneManagerContextEditor.SaveLine(44785)] = lineAvailable[PaneManagerContextEditor.SaveLine(44789)];
			points[PaneManagerContextEditor.SaveLine(44793)] = lineAvailable[PaneManagerContextEditor.SaveLine(44797)];
			points[PaneManagerContextEditor.SaveLine(44801)] = lineAvailable[PaneManagerContextEditor.SaveLine(44805)];
			points[PaneManagerContextEditor.SaveLine(44809)] = lineAvailable[PaneManagerContextEditor.SaveLine(44813)];
			points[PaneManagerContextEditor.SaveLine(44817)] = lineAvailable[PaneManagerContextEditor.SaveLine(44821)];
			points[PaneManagerContextEditor.SaveLine(44825)] = lineAvailable[PaneManagerContextEditor.SaveLine(44829)];
			points[PaneManagerContextEditor.SaveLine(44833)] = lineAvailable[PaneManagerContextEditor.SaveLine(44837)];
			byte[] types = new byte[PaneManagerContextEditor.SaveLine(44841)];
			PaneManagerContextEditor.ToggleDatabase(types, 44845);
			return new FormOptions(points, types);
		}
		/// <summary>
		/// For each type byte, formats coordinate values from pointIndex onward while count stays
		/// above a looked-up floor, then appends that type's rootUri character.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			int pointIndex = dataHeader, count = PaneManagerContextEditor.SaveLine(44851);
			for (int typeIndex = childAddress; typeIndex < childAddress + logHeader; typeIndex += (PaneManagerContextEditor.SaveLine(44867)))
			{
				count = currentName[categoryEnabled[typeIndex]];
				while (count > (PaneManagerContextEditor.SaveLine(44863)))
				{
					builder.AppendFormat(IconConverterContextEditor.NavigateXmlFile(34561), sessionEnabled[pointIndex]);
					pointIndex += PaneManagerContextEditor.SaveLine(44855);
					count -= (PaneManagerContextEditor.SaveLine(44859));
				}
				builder.AppendFormat(IconConverterContextEditor.NavigateXmlFile(34588), rootUri[categoryEnabled[typeIndex]]);
			}
			return builder.ToString();
		}
	}
}
