/*
 * Plain holder for two 64-bit values and an array of them, with no validation and no logic beyond
 * get and set.
 */
using System;
using System.Xml.Serialization;

namespace SeldaZo
{
	internal class PaneOptions
	{
		private System.Int64 extractIcon;


		private System.Int64 addDatabase;
		private System.Int64[] changeGroup;

		/* ================= */
		/* Constructors      */
		/* ================= */


		public PaneOptions()
		{
		}







		/* ================= */
		/* Properties        */
		/* ================= */

		internal System.Int64 ExtractIcon
		{
			get
			{
				return this.extractIcon;
			}
			set
			{
				this.extractIcon = value;
			}
		}








        internal System.Int64 AddDatabase
        {
            get
            {
                return this.addDatabase;
            }
            set
            {
                this.addDatabase = value;
            }
        }

        /// <summary>
        /// The getter and setter share the array reference itself, so callers modify the stored
        /// array directly.
        /// </summary>
        internal System.Int64[] ChangeGroup
        {
            get
            {
                return this.changeGroup;
            }
            set
            {
                this.changeGroup = value;
            }
        }
    }
}
