/*
 * Integer rectangle held as a FunctionLoader position and a ProjectSet size. AddDatabase and
 * ChangeGroup expose the left and top edges, and CloneXmlFile and HideActivity expose the width
 * and height. It offers in-place intersection, an overlap test, a zero-size check and a static
 * bounding union.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Windows;

    internal struct WindowList
    {
        FunctionLoader _location;
        ProjectSet _size;

        #region SynchronizationContext Instances

        public WindowList(int left, int top, int width, int height)
        {
            _location = new FunctionLoader(left, top);
            _size = new ProjectSet(width, height);
        }

        public WindowList(FunctionLoader location, ProjectSet size)
        {
            _location = location;
            _size = size;
        }

        #endregion

        #region Accessors

        internal FunctionLoader SearchTextFile
        {
            get { return _location; }
            set { _location = value; }
        }

        internal ProjectSet ExtractIcon
        {
            get { return _size; }
            set { _size = value; }
        }

        internal int AddDatabase
        {
            get { return _location.X; }
            set { _location.X = value; }
        }

        internal int ChangeGroup
        {
            get { return _location.Y; }
            set { _location.Y = value; }
        }

        internal int CloneXmlFile
        {
            get { return _size.Width; }
            set { _size.Width = value; }
        }

        internal int HideActivity
        {
            get { return _size.Height; }
            set { _size.Height = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Intersects this rectangle with rect in place. For example, (0,0,10,10) with (5,5,10,10)
        /// gives left 5, top 5, right 10, bottom 10, so (5,5,5,5). Disjoint rectangles collapse to
        /// (0,0,0,0). Rectangles that only share an edge keep a zero-width or zero-height strip on
        /// that edge, because the test uses &gt; and not &gt;=.
        /// </summary>
        internal void BatchBuildForm(WindowList rect)
        {
            int left = Math.Max(AddDatabase, rect.AddDatabase);
            int top = Math.Max(ChangeGroup, rect.ChangeGroup);
            int right = Math.Min(AddDatabase + CloneXmlFile, rect.AddDatabase + rect.CloneXmlFile);
            int bottom = Math.Min(ChangeGroup + HideActivity, rect.ChangeGroup + rect.HideActivity);

            if (left > right || top > bottom)
            {
                top = right = bottom = left = 0;
            }

            _location.X = left;
            _location.Y = top;

            _size.Width = right - left;
            _size.Height = bottom - top;
        }

        /// <summary>
        /// Uses strict comparisons, so rectangles that only touch edges report no overlap.
        /// </summary>
        internal bool Build(WindowList rect)
        {
            int left = Math.Max(AddDatabase, rect.AddDatabase);
            int top = Math.Max(ChangeGroup, rect.ChangeGroup);
            int right = Math.Min(AddDatabase + CloneXmlFile, rect.AddDatabase + rect.CloneXmlFile);
            int bottom = Math.Min(ChangeGroup + HideActivity, rect.ChangeGroup + rect.HideActivity);

            return left < right && top < bottom;
        }

        /// <summary>
        /// True when width or height is exactly zero; negative sizes are not treated as empty.
        /// </summary>
        internal bool ExitView
        {
            get { return CloneXmlFile == 0 || HideActivity == 0; }
        }

        /// <summary>
        /// Returns the bounding box of both rectangles. For example, (0,0,2,2) and (5,5,1,1) give
        /// (0,0,6,6). Zero-size inputs still count, so (0,0,0,0) pulls the result toward the
        /// origin.
        /// </summary>
        internal static WindowList SelectGroup(WindowList rect1, WindowList rect2)
        {
            int left = Math.Min(rect1.AddDatabase, rect2.AddDatabase);
            int top = Math.Min(rect1.ChangeGroup, rect2.ChangeGroup);
            int right = Math.Max(rect1.AddDatabase + rect1.CloneXmlFile, rect2.AddDatabase + rect2.CloneXmlFile);
            int bottom = Math.Max(rect1.ChangeGroup + rect1.HideActivity, rect2.ChangeGroup + rect2.HideActivity);

            return new WindowList(left, top, right - left, bottom - top);
        }

        #endregion
    }
}
