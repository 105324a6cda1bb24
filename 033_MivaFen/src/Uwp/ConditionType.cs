/*
 * Holds two 16-bit values whose sum is exposed as a derived end value, along with a
 * ReferenceContext and one more 16-bit value. A static comparer orders instances by the first
 * value.
 */
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
	class ConditionType
	{
		ushort activeCategory;
		ushort nextLine;
		ReferenceContext manager;
		ushort idToken;

		internal ConditionType()
		{
		}

		internal ConditionType(ushort activeCategory, ushort nextLine, ReferenceContext manager, ushort idToken)
		{
			this.activeCategory = activeCategory;
			this.nextLine = nextLine;
			this.manager = manager;
			this.idToken = idToken;
		}

		internal ushort SaveIcon
		{
			get
			{
				return this.activeCategory;
			}
			set
			{
				this.activeCategory = value;
			}
		}

		internal ushort DeleteNetwork
		{
			get
			{
				return this.nextLine;
			}
			set
			{
				this.nextLine = value;
			}
		}

		internal ushort NavigateEditor
		{
			get
			{
				// The cast back to ushort wraps past 65535, so 65000 + 1000 yields 464 rather than
				// 66000.
				return (ushort)(this.activeCategory + this.nextLine);
			}
		}

		internal ReferenceContext FreeQueue
		{
			get
			{
				return this.manager;
			}
			set
			{
				this.manager = value;
			}
		}

		internal ushort JoinToolbox
		{
			get
			{
				return this.idToken;
			}
			set
			{
				this.idToken = value;
			}
		}

		internal static int CopyImage(ConditionType activeCategory, ConditionType nextLine)
		{
			// Both operands promote to int before subtracting, so the result cannot overflow and
			// fits a Comparison delegate that sorts ascending by SaveIcon.
			return activeCategory.SaveIcon - nextLine.SaveIcon;
		}
	}
}
