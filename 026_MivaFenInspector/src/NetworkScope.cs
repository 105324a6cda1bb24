/*
 * Describes an axis-aligned rectangle by its position x, y and its size width, height. It can test
 * for overlap with another rectangle, test whether it contains a point, and grow in place to cover
 * another rectangle. Edge comparisons are inclusive, equality and hashing use all four values, and
 * ToString formats them with the invariant culture.
 */
using System;
using System.Globalization;

namespace MivaFen.Inspector
{
	public class NetworkScope
	{
		private double x;
		private double y;
		private double width;
		private double height;
		public NetworkScope()
		{
		}
		/// <summary>
		/// Position is stored directly, but size goes through the ToggleDatabase and EditConfig
		/// setters, so a size below their looked-up minimum throws ArgumentOutOfRangeException.
		/// </summary>
		public NetworkScope(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
		{
			x = lineAvailable;
			y = managerInitialized;
			ToggleDatabase = activeMessage;
			EditConfig = lastPropStore;
		}
		public NetworkScope(NetworkScope lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100776));
			}
			// Copies the four fields directly, skipping the size setters' checks.
			x = lineAvailable.x;
			y = lineAvailable.y;
			width = lineAvailable.width;
			height = lineAvailable.height;
		}
		public double ReplaceComponent
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}
		public double AttachDrive
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}
		public double ToggleDatabase
		{
			get
			{
				return width;
			}
			set
			{
				if (value < PaneManagerContextEditor.AttachDrive(1399114))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(100323));
				}
				width = value;
			}
		}
		public double EditConfig
		{
			get
			{
				return height;
			}
			set
			{
				if (value < PaneManagerContextEditor.AttachDrive(1399122))
				{
					throw new ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(100386));
				}
				height = value;
			}
		}
		public bool RemoveProcess(NetworkScope lineAvailable)
		{
			// A null rectangle yields the looked-up default instead of throwing.
			bool result = PaneManagerContextEditor.SaveLine(1399130) != 0;
			if (lineAvailable != null)
			{
				int overlaps;
				// Edge tests use <= and >=, so rectangles that only touch pass: this at x 0 with
				// width 10 and another at x 10 give 10 <= 10 and 10 + w >= 0.
				if (lineAvailable.ReplaceComponent <= ReplaceComponent + ToggleDatabase && lineAvailable.ReplaceComponent + lineAvailable.ToggleDatabase >= ReplaceComponent && lineAvailable.AttachDrive <= AttachDrive + EditConfig)
				{
					overlaps = (!(lineAvailable.AttachDrive + lineAvailable.EditConfig >= AttachDrive) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399134) ? 1 : 0;
				}
				else
				{
					overlaps = PaneManagerContextEditor.SaveLine(1399138);
				}
				result = overlaps != 0;
			}
			return result;
		}
		public void DisposeMethod(NetworkScope lineAvailable)
		{
			// Grows this rectangle to the bounding box of both: this (0, 0, 10, 10) with (5, 5,
			// 10, 10) gives right 15 and bottom 15, so x 0, y 0, width 15, height 15.
			double right = x + width;
			double bottom = y + height;
			x = Math.Min(x, lineAvailable.ReplaceComponent);
			y = Math.Min(y, lineAvailable.AttachDrive);
			right = Math.Max(right, lineAvailable.ReplaceComponent + lineAvailable.ToggleDatabase);
			bottom = Math.Max(bottom, lineAvailable.AttachDrive + lineAvailable.EditConfig);
			width = right - x;
			height = bottom - y;
		}
		public bool ExitAssistant(ActionList lineAvailable)
		{
			if (lineAvailable == null)
			{
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100237));
			}
			return ExitAssistant(lineAvailable.SaveLine, lineAvailable.RebuildAddin);
		}
		public bool ExitAssistant(double lineAvailable, double managerInitialized)
		{
			// A point on an edge passes the x range and lower y tests: with x 0 and width 10, a
			// point whose x is 10 passes 10 <= 10.
			return (!(lineAvailable >= x && lineAvailable <= x + width && managerInitialized >= y) ? PaneManagerContextEditor.SaveLine(1399146) : ((!(managerInitialized <= y + height) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1399142) ? 1 : 0)) != 0;
		}
		public override string ToString()
		{
			CultureInfo culture = CultureInfo.InvariantCulture;
			string format = IconConverterContextEditor.NavigateXmlFile(100653);
			// x, y, width and height are placed at looked-up positions in an array of looked-up
			// length before formatting.
			object[] values = new object[PaneManagerContextEditor.SaveLine(1399150)];
			values[PaneManagerContextEditor.SaveLine(1399154)] = x;
			values[PaneManagerContextEditor.SaveLine(1399158)] = y;
			values[PaneManagerContextEditor.SaveLine(1399162)] = width;
			values[PaneManagerContextEditor.SaveLine(1399166)] = height;
			return string.Format(culture, format, values);
		}
		public override bool Equals(object obj)
		{
			bool result = PaneManagerContextEditor.SaveLine(1399170) != 0;
			NetworkScope other = obj as NetworkScope;
			if (other != null)
			{
				int equal;
				// Doubles are compared exactly, so values that differ only by rounding are
				// unequal; a null or non-NetworkScope argument yields the looked-up default.
				if (x == other.ReplaceComponent && y == other.AttachDrive && width == other.ToggleDatabase)
				{
					equal = height == other.EditConfig ? 1 : 0;
				}
				else
				{
					equal = PaneManagerContextEditor.SaveLine(1399174);
				}
				result = equal != 0;
			}
			return result;
		}
		/// <summary>
		/// Equality compares the four values, and the hash is built from the same four values.
		/// </summary>
		public override int GetHashCode()
		{
			// unchecked lets the multiply-by-31 steps wrap on overflow. All four fields are
			// settable, so an instance changed after being added to a hash-based collection is no
			// longer found under its old hash.
			unchecked
			{
				int hash = x.GetHashCode();
				hash = hash * 31 + y.GetHashCode();
				hash = hash * 31 + width.GetHashCode();
				hash = hash * 31 + height.GetHashCode();
				return hash;
			}
		}
	}
}
