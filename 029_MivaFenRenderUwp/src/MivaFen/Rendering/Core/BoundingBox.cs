namespace MivaFen.Rendering.Core
{
	/// <summary>
	/// Represents an integer bounding box.
	/// </summary>
#if !PORT
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
#endif
	public class BoundingBox
	{
		/// <summary>
		/// The X1 coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int X1;

		/// <summary>
		/// The Y1 coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Y1;

		/// <summary>
		/// The X2 coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int X2;

		/// <summary>
		/// The Y2 coordinate.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public int Y2;

	    /// <summary>
	    /// Default constructor of Bounding Box.
	    /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public BoundingBox() {}

	    /// <summary>
	    /// Constructor for Bounding Box.
	    /// </summary>
	    /// <param name="x1">Left coordinate.</param>
	    /// <param name="y1">Top coordinate.</param>
	    /// <param name="x2">Right coordinate.</param>
	    /// <param name="y2">Bottom coordinate.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public BoundingBox(int x1, int y1, int x2, int y2) 
        { 
            X1 = x1; X2 = x2; Y1 = y1; Y2 = y2;
        }

	    /// <summary>
	    /// Constructor for Bounding Box.
	    /// </summary>
	    /// <param name="src">Bounding Box</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public BoundingBox(BoundingBox src) 
        { 
            X1 = src.X1; Y1 = src.Y1; X2 = src.X2; Y2 = src.Y2;
        }

	    /// <summary>
	    /// Constructor for Bounding Box.
	    /// </summary>
	    /// <param name="x1">Left coordinate.</param>
	    /// <param name="y1">Top coordinate.</param>
	    /// <param name="x2">Right coordinate.</param>
	    /// <param name="y2">Bottom coordinate.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	    public BoundingBox(double x1, double y1, double x2, double y2) 
	    { 
            NormalizeAndAdjust(x1, y1, x2, y2, out X1, out Y1, out X2, out Y2);
        }

        /// <summary>
        /// Gets width of a bounding box.
        /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Width
        {
            get { return X2 - X1; }
        }

        /// <summary>
        /// Gets height of a bounding box.
        /// </summary>
	    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int Height
        {
            get { return Y2 - Y1; }
        }

        /// <summary>
        /// Normalizes and Ajust.
        /// </summary>
        /// <param name="inX1">In X1.</param>
        /// <param name="inY1">In Y1.</param>
        /// <param name="inX2">In X2.</param>
        /// <param name="inY2">In Y2.</param>
        /// <param name="outX1">Out X1.</param>
        /// <param name="outY1">Out Y1.</param>
        /// <param name="outX2">Out X2.</param>
        /// <param name="outY2">Out Y2.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void NormalizeAndAdjust(double inX1, double inY1, double inX2, double inY2, out int outX1, out int outY1, out int outX2, out int outY2)
        {
			if (inX1 > inX2)
			{
				double tmp = inX2;
				inX2 = inX1;
				inX1 = tmp;
			}

			if (inY1 > inY2)
			{
				double tmp = inY2;
				inY2 = inY1;
				inY1 = tmp;
			}

            outX1 = (int)System.Math.Floor(inX1 + 0.001);
            outY1 = (int)System.Math.Floor(inY1 + 0.001);
            outX2 = (int)System.Math.Ceiling(inX2 - 0.001);
            outY2 = (int)System.Math.Ceiling(inY2 - 0.001);
        }

        /// <summary>
        /// Normalize a bounding box.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Normalize()
        {
			if (X1 > X2)
			{
				int tmp = X2;
				X2 = X1;
				X1 = tmp;
			}
			if (Y1 > Y2)
			{
				int tmp = Y2;
				Y2 = Y1;
				Y1 = tmp;
			}
		}

        /// <summary>
        /// Expand a bounding box.
        /// </summary>
        /// <param name="x1">Left coordinate.</param>
        /// <param name="y1">Top coordinate.</param>
        /// <param name="x2">Right coordinate.</param>
        /// <param name="y2">Bottom coordinate.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void Expand(int x1, int y1, int x2, int y2)
        {
            X1 = System.Math.Min(X1, x1);
            Y1 = System.Math.Min(Y1, y1);
            X2 = System.Math.Max(X2, x2);
            Y2 = System.Math.Max(Y2, y2);
        }

        /// <summary>
        /// Determines if two bounding boxes cross.
        /// </summary>
        /// <param name="x1">Left coordinate.</param>
        /// <param name="y1">Top coordinate.</param>
        /// <param name="x2">Right coordinate.</param>
        /// <param name="y2">Bottom coordinate.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool IntersectsWith(int x1, int y1, int x2, int y2)
        {
			int x_left = System.Math.Max(X1, x1);
			int y_top = System.Math.Max(Y1, y1);

			int x_right = System.Math.Min(X2, x2);
			int y_bottom = System.Math.Min(Y2, y2);

			return (x_right > x_left && y_bottom > y_top);
		}

        /// <summary>
        /// Split a bounding box.
        /// </summary>
        /// <param name="count">Count.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public BoundingBox[] Split(int count)
        {
			BoundingBox[] r = null;

			switch (count)
			{
				case 2:
					r = new BoundingBox[2];
					Split2(this, r, 0);
					break;

				case 4:
					r = new BoundingBox[4];
					Split2(this, r, 2);
					Split2(r[2], r, 0);
					Split2(r[3], r, 2);
					break;
			}
            return r;
        }

        private static void Split2(BoundingBox src, BoundingBox[] b, int ofs)
        {
            int dx = src.Width;

            b[ofs] = new BoundingBox(src.X1, src.Y1, src.X1 + dx / 2, src.Y2);
            b[ofs + 1] = new BoundingBox(b[ofs].X2, src.Y1, b[ofs].X2 + (dx - b[ofs].Width), src.Y2);
        }

        /// <summary>
        /// Converts to array double.
        /// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] ToArray() 
        {
            return new double[] {X1, Y1, X2, Y2};
        }

        /// <summary>
        /// Bounding box.
        /// </summary>
        /// <param name="a">Bounding Box.</param>
        /// <param name="b">Bounding Box.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static BoundingBox Intersect(BoundingBox a, BoundingBox b)
        {
            if (a.X1 > a.X2)
            {
                return b;
            }
            else if (b.X1 > b.X2)
            {
                return a;
            }
            else
            {
                BoundingBox r = new BoundingBox(0, 0, 0, 0);

                if ((a.X1 != a.X2) && (b.X1 != b.X2))
                {
                    r.X1 = (a.X1 < b.X1) ? b.X1 : a.X1;
                    r.Y1 = (a.Y1 < b.Y1) ? b.Y1 : a.Y1;
                    r.X2 = (a.X2 > b.X2) ? b.X2 : a.X2;
                    r.Y2 = (a.Y2 > b.Y2) ? b.Y2 : a.Y2;

                    if (r.X2 < r.X1 || r.Y2 < r.Y1)
                    {
                        r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
                    }
                }

                return r;
            }
        }

        /// <summary>
        /// Bounding box.
        /// </summary>
        /// <param name="a">Bounding Box.</param>
        /// <param name="b">Bounding Box.</param>
        /// <param name="r">Bounding Box.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void Intersect(BoundingBox a, BoundingBox b, ref BoundingBox r)
        {
            if (a.X1 > a.X2)
            {
                r = b;
            }
            else if (b.X1 > b.X2)
            {
                r = a;
            }
            else
            {
                if ((a.X1 == a.X2) || (b.X1 == b.X2))
                {
                    r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
                    return;
                }

                r.X1 = (a.X1 < b.X1) ? b.X1 : a.X1;
                r.Y1 = (a.Y1 < b.Y1) ? b.Y1 : a.Y1;
                r.X2 = (a.X2 > b.X2) ? b.X2 : a.X2;
                r.Y2 = (a.Y2 > b.Y2) ? b.Y2 : a.Y2;

                if (r.X2 < r.X1 || r.Y2 < r.Y1)
                {
                    r.X1 = r.Y1 = r.X2 = r.Y2 = 0;
                }
            }
        }

        /// <summary>
        /// Union bounding boxes.
        /// </summary>
        /// <param name="a">Bounding Box.</param>
        /// <param name="b">Bounding Box.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static BoundingBox Union(BoundingBox a, BoundingBox b)
        {
            BoundingBox r = new BoundingBox(0, 0, 0, 0);

            if (a.X1 > a.X2)
            {
                return a;
            }
            else if (b.X1 > b.X2)
            {
                return b;
            }
            else
            {
                if (a.X1 == a.X2)
                {
                    return b;
                }
                else if (b.X1 == b.X2)
                {
                    return a;
                }

                r.X1 = (a.X1 < b.X1) ? a.X1 : b.X1;
                r.Y1 = (a.Y1 < b.Y1) ? a.Y1 : b.Y1;
                r.X2 = (a.X2 > b.X2) ? a.X2 : b.X2;
                r.Y2 = (a.Y2 > b.Y2) ? a.Y2 : b.Y2;
            }

            return r;
        }

        /// <summary>
        /// Determines if two bounding boxes are equal.
        /// </summary>
        /// <param name="a">Bounding Box.</param>
        /// <param name="b">Bounding Box.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static bool AreEqual(BoundingBox a, BoundingBox b)
        {
            return (a.X1 == b.X1 && a.Y1 == b.Y1 && a.X2 == b.X2 && a.Y2 == b.Y2);
	    }

        /// <summary>
        /// Returns a string representation of this instance.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0} {1} {2} {3}]", this.X1, this.Y1, this.X2, this.Y2);
        }
    }
}
