/*
 * Stores a mutable pair of doubles: x is exposed as SaveClient and y as ShowSymbol. The
 * parameterless constructor leaves both at 0, and the other constructor sets them directly.
 */
namespace SeldaZo
{
	using System.Windows;
    using MivaFen.Content;
	using MivaFen.Graphics;
	using MivaFen.Rendering.RenderingSurfaces;

	internal class FormEditor
    {
        private double x;
        private double y;

        internal FormEditor()
        {

        }

        internal FormEditor(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        internal double SaveClient
        {
            get
            {
                return this.x;
            }
            set
            {
                this.x = value;
            }
        }

        internal double ShowSymbol
        {
            get
            {
                return this.y;
            }
            set
            {
                this.y = value;
            }
        }
    }
}
