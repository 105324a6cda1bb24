/*
 * A mutable rectangle of integer position and size that can be created blank, cloned from another
 * rectangle, or overwritten field by field from one.
 */
namespace MivaFen.Win
{
	internal class DialogAttribute
	{
		private int _x;
		private int _y;
		private int _width;
		private int _height;
		public DialogAttribute()
		{
			// Do nothing.
		}

		public DialogAttribute(DialogAttribute target)
		{
			this._x = target._x;
			this._y = target._y;
			this._width = target._width;
			this._height = target._height;
		}

		public int X
		{
			get { return this._x; }
			set { this._x = value; }
		}

		public int Y
		{
			get { return this._y; }
			set { this._y = value; }
		}

		public int Width
		{
			get { return this._width; }
			set { this._width = value; }
		}

		public int Height
		{
			get { return this._height; }
			set { this._height = value; }
		}

		/// <summary>
		/// Unlike the copy constructor, this updates an existing instance in place, so references
		/// to it see the new values.
		/// </summary>
		public void CopyFrom(DialogAttribute target)
		{
			this._x = target._x;
			this._y = target._y;
			this._width = target._width;
			this._height = target._height;
		}
	}
}
