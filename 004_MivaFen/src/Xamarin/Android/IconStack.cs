/*
 * Models a piece of text paired with a PdfFont, a text direction and an ActivatorCollection tag.
 * EditNetwork picks the concrete subclass from the font's InsertProcess flag and passes the
 * direction only to SolutionQueue. The constructor stores the text and font and defaults the
 * direction to LeftToRight. The tag stays unset until a subclass or caller assigns it through
 * DeleteEditor. The virtual trim, measure, layout, write and split members do nothing here and
 * return 0.0, null or false, so subclasses such as ProcessQueue supply the behaviour.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
	internal class IconStack  
	{
		public override string ToString()
		{
			return AddAspect;
		}

		/// <summary>
		/// Throws when the font is null, before ListServer reads it; the text itself is not
		/// checked.
		/// </summary>
		internal static IconStack EditNetwork(string rootSyncObject, PdfFont childReason, MivaFen.Graphics.Text.PdfTextDirection uriLength)
		{
			if (childReason == null) throw new ArgumentNullException(TemplateToken.ListMethod(81316));

			if (ListServer(rootSyncObject, childReason))
			{
				return new SolutionQueue(rootSyncObject, childReason, uriLength);
			}
			else
			{
				return new ProcessQueue(rootSyncObject, childReason);
			}
		}

		/// <summary>
		/// Decides only from the font; the text argument is never consulted.
		/// </summary>
		internal static bool ListServer(string rootSyncObject, PdfFont childReason)
		{
			return childReason.InsertProcess;
		}

		internal ActivatorCollection DeleteEditor
		{
			get
			{
				return timerList;
			}
			set
			{
				timerList = value;
			}
		}

		/// <summary>
		/// True when the tag is either of the two values that ProcessQueue.Replace assigns to
		/// single-space and newline pieces.
		/// </summary>
		internal bool CloseEditor
		{
			get { return timerList == ActivatorCollection.rootSyncObject || timerList == ActivatorCollection.childReason; }
		}

		internal MivaFen.Graphics.Text.PdfTextDirection ClearMenuItem
		{
			get
			{
				return colorToken;
			}
			set
			{
				colorToken = value;
			}
		}

        internal string AddAspect
        {
            get { return categoryID; }
        }

        internal PdfFont ShowMenu
        {
            get { return logDisposed; }
        }

		protected IconStack(string rootSyncObject, PdfFont childReason)
		{
			categoryID = rootSyncObject;
			logDisposed = childReason;
			colorToken = MivaFen.Graphics.Text.PdfTextDirection.LeftToRight;
		}

		protected ActivatorCollection timerList;
		protected MivaFen.Graphics.Text.PdfTextDirection colorToken;
		protected string categoryID;
		protected PdfFont logDisposed;

		internal virtual void CloneDockingPane(char[] rootSyncObject)
		{
		}

		internal virtual void AttachControl(char[] rootSyncObject)
		{
		}

		internal virtual double ShowControl(bool rootSyncObject)
		{
			return 0.0;
		}

		internal virtual PdfTextLineCollection FormatAssembly(PdfStringLayoutOptions rootSyncObject)
		{
			return null;
		}

        internal virtual bool ReduceTreeNode(Stream rootSyncObject, byte[] childReason, byte[] uriLength, double timerList)
		{
			return false;
		}

		internal virtual List<IconStack> Replace()
		{
			return null;
		}
	}
}
