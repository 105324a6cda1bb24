namespace MivaFen.View.Forms
{
    #region Using directives

    using System;
    using MivaFen.View.Win;

    #endregion

    /// <summary>
    /// Represents the visual widget of an inherited radio button field.
    /// </summary>
    public class PdfVisualRadioButtonWidget : PdfVisualCheckWidget
    {
        #region Constructors

        /// <summary>
        /// Initializes new instance of the radio button widget.
        /// </summary>
        /// <param name="fieldWidget">
        /// An object of type PdfRadioButtonWidget that represents the widget annotation which belongs to a radio button field.
        /// </param>
        public PdfVisualRadioButtonWidget(MivaFen.Forms.PdfRadioButtonWidget fieldWidget)
            : base(fieldWidget)
        {

        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the wrapped PdfRadioButtonWidget object.
        /// </summary>
        public MivaFen.Forms.PdfRadioButtonWidget RadioButtonWidget
        {
            get
            {
                // The 'as' cast yields null, rather than throwing, when the wrapped annotation is
                // not a PdfRadioButtonWidget.
                return annotation as MivaFen.Forms.PdfRadioButtonWidget;
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating if widget associated with the radio button form field is checked.
        /// </summary>
        public override bool Checked
        {
            get
            {
                return CheckWidget.Checked;
            }
            // The setter only acts while this widget is unchecked. Setting the property on an
            // already checked widget changes nothing, in either direction.
            set
            {
                // This assumes the owning field is a PdfRadioButtonField; any other field type
                // leaves this null.
                Pdf.Forms.PdfRadioButtonField field = CheckWidget.Field as Pdf.Forms.PdfRadioButtonField;

                if (!CheckWidget.Checked)
                {
                    if (value)
                    {
                        // The previously selected widget is read before this widget is checked, so
                        // it still names the old selection. It stays null when the field had no
                        // selection, which SelectedIndex reports as -1.
                        Pdf.Annotations.PdfAnnotation uncheckWidget = null;

                        if (field.SelectedIndex != -1)
                        {
                            uncheckWidget = field.Widgets[field.SelectedIndex];
                        }

                        // The new state is written before either widget is notified, so both
                        // notifications see the final selection.
                        CheckWidget.Checked = true;
                        DisconnectPartition(PartitionDesigner.lockEnabled, null);

                        if (uncheckWidget != null)
                        {
                            // The widget that lost the selection is notified separately, so its
                            // appearance is refreshed as well as this one's.
                            DisconnectPartition(uncheckWidget, PartitionDesigner.lockEnabled, null);
                        }
                    }
                    else
                    {
                        CheckWidget.Checked = false;
                        DisconnectPartition(PartitionDesigner.lockEnabled, null);
                    }
                }
            }
        }

		#endregion
	}
}

namespace MivaFen.View.Forms
{
	#region Using directives

	using System;
	using MivaFen;
	using MivaFen.Forms;
	using MivaFen.DigitalSignatures;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents the visual form field of an inherited signature field.
	/// </summary>
	public class PdfVisualSignatureField : PdfVisualField
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the signature form field.
		/// </summary>
		/// <param name="field">
		/// An object of type PdfSignatureFiled that represents the signature form field.
		/// </param>
		public PdfVisualSignatureField(MivaFen.Forms.PdfSignatureField field)
			: base(field)
		{

		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets the wrapped signature field.
		/// </summary>
		public MivaFen.Forms.PdfSignatureField SignatureField
		{
			get
			{
				// This is a direct cast, so it throws InvalidCastException if the wrapped field is
				// not a PdfSignatureField.
				return (MivaFen.Forms.PdfSignatureField)field;
			}
		}

		/// <summary>
		/// Gets or sets the signature.
		/// </summary>
		public MivaFen.DigitalSignatures.PdfBaseDigitalSignature Signature
		{
			get
			{
				return SignatureField.Signature;
			}
			set
			{
				SignatureField.Signature = value;
				// Changing the signature is followed by a designer notification. Setting
				// LockFieldAction below sends none.
				OrderDockingPane(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets the lock field action value of the signature form field.
		/// </summary>
		public MivaFen.Forms.PdfSignatureLockFieldAction LockFieldAction
		{
			get
			{
				return SignatureField.LockFieldAction;
			}
			set
			{
				SignatureField.LockFieldAction = value;
			}
		}

		#endregion
	}
}

namespace MivaFen.View.Forms
{
	#region Using directives

	using System;
	using MivaFen;
	using MivaFen.Forms;

	#endregion

	/// <summary>
	/// Represents the visual widget of an inherited signature field.
	/// </summary>
	public class PdfVisualSignatureWidget : PdfVisualFieldWidget
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the signature widget.
		/// </summary>
		/// <param name="fieldWidget">
		/// An object of type PdfSignatureWidget that represents the widget annotation which belongs to a signature field.
		/// </param>
		public PdfVisualSignatureWidget(MivaFen.Forms.PdfSignatureWidget fieldWidget)
			: base(fieldWidget)
		{

		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets the wrapped signature widget object.
		/// </summary>
		public MivaFen.Forms.PdfSignatureWidget SignatureWidget
		{
			get
			{
				// The 'as' cast yields null when the annotation is not a PdfSignatureWidget.
				return annotation as MivaFen.Forms.PdfSignatureWidget;
			}
		}

		#endregion
	}
}
namespace MivaFen.View.Forms
{
	#region Using directives

	using System;
	using MivaFen;
	using MivaFen.Forms;
	using MivaFen.Graphics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents the visual form field of an inherited text box field.
	/// </summary>
	public class PdfVisualTextBoxField : PdfVisualField
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the text box form field.
		/// </summary>
		/// <param name="field">
		/// An object of type PdfTextBoxFiled that represents the text box form field.
		/// </param>
		public PdfVisualTextBoxField(MivaFen.Forms.PdfTextBoxField field)
			: base(field)
		{

		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets the wrapped text box form field object.
		/// </summary>
		public MivaFen.Forms.PdfTextBoxField TextBoxField
		{
			get
			{
				// This is a direct cast, so it throws InvalidCastException if the wrapped field is
				// not a PdfTextBoxField.
				return (MivaFen.Forms.PdfTextBoxField)field;
			}
		}

		/// <summary>
		/// Gets or sets associated text with the text box form field.
		/// </summary>
		public string Text
		{
			get
			{
				return TextBoxField.Text;
			}
			set
			{
				TextBoxField.Text = value;
				// The text is stored on the field before the designer is notified.
				OrderDockingPane(PartitionDesigner.pathSet, null);
			}
		}

        #endregion
    }
}

namespace MivaFen.View.Forms
{
	#region Using directives

	using System;
	using MivaFen;
	using MivaFen.Forms;
    using MivaFen.Graphics;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents the visual widget of an inherited text box field.
	/// </summary>
	public class PdfVisualTextBoxWidget : PdfVisualFieldWidget
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the text box widget.
		/// </summary>
		/// <param name="fieldWidget">
		/// An object of type PdfTextBoxWidget that represents the widget annotation which belongs to a text box field.
		/// </param>
		public PdfVisualTextBoxWidget(MivaFen.Forms.PdfTextBoxWidget fieldWidget)
			: base(fieldWidget)
		{
            
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets the wrapped text box widget.
		/// </summary>
		public MivaFen.Forms.PdfTextBoxWidget TextBoxWidget
		{
			get
			{
				// The 'as' cast yields null when the annotation is not a PdfTextBoxWidget.
				return annotation as MivaFen.Forms.PdfTextBoxWidget;
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the text box widget.
		/// </summary>
		public MivaFen.Graphics.PdfStringHorizontalAlign Align
		{
			get
			{
				return TextBoxWidget.Align;
			}
			set
			{
				TextBoxWidget.Align = value;
				// The alignment is written to the widget before the designer is notified.
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		#endregion
	}
}
namespace MivaFen.View.Forms
{
	#region Using directives

	using System;
    using System.Collections.Generic;
	using MivaFen.View;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Provides support for form designing operations.
	/// </summary>
	public class PdfVisualFormDesigner
	{
		#region Fields

		/// <summary>
		/// Every layout operation in this class is forwarded to this control.
		/// </summary>
		private ActivatorSettings designControl;

		#endregion

		#region Contructors

		internal PdfVisualFormDesigner(ActivatorSettings designControl)
		{
			this.designControl = designControl;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Aligns selected widgets so that the left edges are on the left edge of the last selected widget.
		/// </summary>
		public void AlignLeft()
		{
			// When nothing is selected, ListCondition is null and the call does nothing. This null
			// check guards every overload that takes its reference from the last selected widget.
			if (designControl.ListCondition != null)
			{
				AlignLeft(designControl.ListCondition.GenerateBuilder.VisualRectangle.Left);
			}
		}

		/// <summary>
		/// Aligns selected widgets so that the left edges are on the specified position. This method uses the specified position.
		/// </summary>
		/// <param name="left">
		/// Specifies the left position.
		/// </param>
		public void AlignLeft(double left)
		{
			designControl.GenerateMenuItem(left);
		}

		/// <summary>
		/// Aligns selected widgets so that the horizontal centers are on their center line. This method uses the center line of the last selected widget.
		/// </summary>
		public void AlignCenter()
		{
			if (designControl.ListCondition != null)
			{
				// The center is left + width / 2. For example, left 100 and width 50 give 125.
				AlignCenter(designControl.ListCondition.GenerateBuilder.VisualRectangle.Left + (designControl.ListCondition.GenerateBuilder.VisualRectangle.Width / 2));
			}
		}

		/// <summary>
		/// Aligns selected widgets so that the horizontal centers are on their center line. This method uses specified center line.
		/// </summary>
		/// <param name="center">
		/// Specifies the center line.
		/// </param>
		public void AlignCenter(double center)
		{
			designControl.NavigateClient(center);
		}

		/// <summary>
		/// Aligns selected widgets so that the right edges are on the right-most widget edge. This method uses the right-most edge of the last selected widget.
		/// </summary>
		public void AlignRight()
		{
			if (designControl.ListCondition != null)
			{
				// The right edge is left + width. For example, left 100 and width 50 give 150.
				AlignRight(designControl.ListCondition.GenerateBuilder.VisualRectangle.Left + designControl.ListCondition.GenerateBuilder.VisualRectangle.Width);
			}
		}

		/// <summary>
		/// Aligns selected widgets so that the right edges are on the right-most widget edge. This method uses the right-most edge of the specified position.
		/// </summary>
		/// <param name="right">
		/// Specifies the right position.
		/// </param>
		public void AlignRight(double right)
		{
			designControl.HideMethod(right);
		}

		/// <summary>
		/// Aligns selected widgets so that the top edges are on the top-most widget edge. This method uses the top-most edge of the last selected widget.
		/// </summary>
		public void AlignTop()
		{
			if (designControl.ListCondition != null)
			{
				AlignTop(designControl.ListCondition.GenerateBuilder.VisualRectangle.Top);
			}
		}

		/// <summary>
		/// Aligns selected widgets so that the top edges are on the top-most widget edge. This method uses the top-most edge of the specified position.
		/// </summary>
		/// <param name="top">
		/// Specifies the top position.
		/// </param>
		public void AlignTop(double top)
		{
			designControl.SaveNetwork(top);
		}

		/// <summary>
		/// Aligns selected widgets so that the vertical middle are on the middle line. This method uses the middle line of the last selected widget.
		/// </summary>
		public void AlignMiddle()
		{
			if (designControl.ListCondition != null)
			{
				// The middle is top + height / 2. For example, top 40 and height 20 give 50.
				AlignMiddle(designControl.ListCondition.GenerateBuilder.VisualRectangle.Top + (designControl.ListCondition.GenerateBuilder.VisualRectangle.Height / 2));
			}
		}

		/// <summary>
		/// Aligns selected widgets so that the vertical middle are on the middle line. This method uses the specified middle line.
		/// </summary>
		/// <param name="middle">
		/// Specifies the middle line.
		/// </param>
		public void AlignMiddle(double middle)
		{
			designControl.CheckOutline(middle);
		}

		/// <summary>
		/// Aligns selected widgets so that the bottom edges are on the bottom-most widget edge. This method uses the bottom-most edge of the last selected widget.
		/// </summary>
		public void AlignBottom()
		{
			if (designControl.ListCondition != null)
			{
				// The bottom edge is top + height. For example, top 40 and height 20 give 60.
				AlignBottom(designControl.ListCondition.GenerateBuilder.VisualRectangle.Top + designControl.ListCondition.GenerateBuilder.VisualRectangle.Height);
			}
		}

		/// <summary>
		/// Aligns selected widgets so that the bottom edges are on the bottom-most widget edge. This method uses the bottom-most edge of the specified position.
		/// </summary>
		/// <param name="bottom">
		/// Specifies the bottom position.
		/// </param>
		public void AlignBottom(double bottom)
		{
			designControl.ChangePackage(bottom);
		}

		/// <summary>
		/// Centers the selected widgets horizontally in the page. The vertical positions of the widgets does not change.
		/// </summary>
		public void CenterHorizontally()
		{
			designControl.GenerateDockingPane();
		}

		/// <summary>
		/// Centers the selected widgets vertically in the page. The horizontal positions of the widgets does not change.
		/// </summary>
		public void CenterVertically()
		{
			designControl.ChangeDrive();
		}

		/// <summary>
		/// Centers the selected widgets horizontally and vertically in the page.
		/// </summary>
		public void CenterHorizontallyAndVertically()
		{
			designControl.PrintBuilder();
		}

		/// <summary>
		/// Specifies that the horizontal gap between the widgets is fixed. This methods uses the bound rectangle of the selected widgets and calculates the fixed gap.
		/// </summary>
		public void SpaceEquallyOnHorizontal()
		{
			designControl.SplitXmlFile();
		}

		/// <summary>
		/// Specifies that the vertical gap between the widgets is fixed. This methods uses the bound rectangle of the selected widgets and calculates the fixed gap.
		/// </summary>
		public void SpaceEquallyOnVertical()
		{
			designControl.CheckToolbox();
		}

		/// <summary>
		/// Resizes the selected widgets to the same height as the last selected widget.
		/// </summary>
		public void MatchHeight()
		{
			if (designControl.ListCondition != null)
			{
				MatchHeight(designControl.ListCondition.GenerateBuilder.VisualRectangle.Height);
			}
		}

		/// <summary>
		/// Resizes the selected widgets to the same height.
		/// </summary>
		/// <param name="height">
		/// Specifies the height of each selected widgets.
		/// </param>
		public void MatchHeight(double height)
		{
			designControl.ExitEditor(height);
		}

		/// <summary>
		/// Resizes the selected widgets to the same width as the last selected widget.
		/// </summary>
		public void MatchWidth()
		{
			if (designControl.ListCondition != null)
			{
				MatchWidth(designControl.ListCondition.GenerateBuilder.VisualRectangle.Width);
			}
		}

		/// <summary>
		/// Resizes the selected widgets to the same width.
		/// </summary>
		/// <param name="width">
		/// Specifies the width of each selected widgets.
		/// </param>
		public void MatchWidth(double width)
		{
			designControl.FreeConfig(width);
		}

		/// <summary>
		/// Resizes the selected widgets to the same width and height as the last selected widget.
		/// </summary>
		public void MatchWidthAndHeight()
		{
			if (designControl.ListCondition != null)
			{
				// Both sizes come from the same reference rectangle, so the resize is applied in
				// one call.
				MatchWidthAndHeight(designControl.ListCondition.GenerateBuilder.VisualRectangle.Width, designControl.ListCondition.GenerateBuilder.VisualRectangle.Height);
			}
		}

		/// <summary>
		/// Resizes the selected widgets to the same width and height.
		/// </summary>
		/// <param name="width">
		/// Specifies the width of each selected widgets.
		/// </param>
		/// <param name="height">
		/// Specifies the height of each selected widgets.
		/// </param>
		public void MatchWidthAndHeight(double width, double height)
		{
			designControl.HideAction(width, height);
		}

		#endregion
	}
}
namespace MivaFen.View.Content
{
	#region Using directives

	using System;
	using System.Collections.Generic;
    using MivaFen.Content;
    using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Provides content location functionality for PdfDocumentView class.
	/// </summary>
	public class PdfVisualContentLocator
	{
        #region Fields

        /// <summary>
        /// This is the view whose pages are searched and on which the highlighting is shown.
        /// </summary>
        private PdfDocumentView documentView;
        /// <summary>
        /// This list is replaced, not cleared, on each search. A collection returned by an earlier
        /// search therefore keeps its own results.
        /// </summary>
        private List<PdfVisualTextSearchResult> textSearchResults;
        /// <summary>
        /// Next and Previous navigation works only when the last search asked for incremental
        /// highlighting.
        /// </summary>
        private bool incrementalHighlight;
        /// <summary>
        /// A value of -1 means no current result. Otherwise it indexes textSearchResults.
        /// </summary>
        private int textSearchResultIndex;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of the PdfVisualContentLocator class for the specified document view.
        /// </summary>
        /// <param name="documentView">
        /// The document view whose content is searched.
        /// </param>
        public PdfVisualContentLocator(PdfDocumentView documentView)
        {
            this.documentView = documentView;
            this.textSearchResultIndex = -1;
            this.textSearchResults = new List<PdfVisualTextSearchResult>();
        }

        #endregion

        #region Public Members

        /// <summary>
		/// Performs visual text search on various pages of PdfDocumentView.
		/// </summary>
		/// <param name="text">
		/// Text to search.
		/// </param>
		/// <returns>
		/// Text searc results.
		/// </returns>
		public PdfVisualTextSearchResultCollection SearchText(string text)
		{
			// By default the search covers only the current page, is accent-sensitive, and
			// highlights all results at once.
			return SearchText(text, PdfVisualSearchRange.CurrentPage, PdfVisualTextSearchOptions.AccentSensitiveSearch, false);
		}

		/// <summary>
		/// Performs visual text search on various pages of PdfDocumentView.
		/// </summary>
		/// <param name="text">
		/// Text to search.
		/// </param>
		/// <param name="searchRange">
		/// The range of pages within PdfDocumentView that should be searched.
		/// </param>
		/// <param name="searchOptions">
		/// The option of the text search.
		/// </param>
		/// <param name="incrementalHighlight">
		/// Specifies that search results should be highlighted incrementally.
		/// </param>
		/// <returns>
		/// Text searc results.
		/// </returns>
		public PdfVisualTextSearchResultCollection SearchText(string text, PdfVisualSearchRange searchRange, PdfVisualTextSearchOptions searchOptions, bool incrementalHighlight)
		{
            // The indices computed below refer to positions in this list.
            List<DeviceDesigner> visualPages = this.documentView.Pages;

            this.incrementalHighlight = incrementalHighlight;
            int[] pageIndices = null;

            switch (searchRange)
            {
                case PdfVisualSearchRange.CurrentPage:
                    pageIndices = new int[1];
                    // PageNumber is used directly as an index into the page list.
                    pageIndices[0] = this.documentView.PageNumber;
                    break;
                case PdfVisualSearchRange.VisiblePages:
                    HashSet<DeviceDesigner> visiblePages = this.documentView.VisiblePages;
                    pageIndices = new int[visiblePages.Count];

                    int index = 0;
                    foreach (DeviceDesigner visiblePage in visiblePages)
                    {
                        // IndexOf returns -1 for a visible page that is not in Pages.
                        pageIndices[index++] = visualPages.IndexOf(visiblePage);
                    }
                    // A HashSet has no defined order, so the indices are sorted to return results
                    // in page order.
                    Array.Sort<int>(pageIndices);

                    break;
                case PdfVisualSearchRange.AllPages:
                    pageIndices = new int[visualPages.Count];

                    for (int i = 0; i < pageIndices.Length; i++)
                    {
                        pageIndices[i] = i;
                    }

                    break;
            }

            // The view enum is converted through its integer value. This holds only while the two
            // enums keep matching numeric values.
            MivaFen.Content.PdfTextSearchOptions opts = (MivaFen.Content.PdfTextSearchOptions)(int)searchOptions;
            // One extraction context is shared by all pages searched in this call.
            MivaFen.Content.PdfContentExtractionContext ctx = new MivaFen.Content.PdfContentExtractionContext();

            this.textSearchResults = new List<PdfVisualTextSearchResult>();
            for (int i = 0; i < pageIndices.Length; i++)
            {
                // If searchRange is not one of the three handled values, pageIndices stays null
                // and this line throws.
                MivaFen.Content.PdfTextSearchResultCollection results = new PdfContentExtractor(visualPages[pageIndices[i]].UpdatePane.Page).SearchText(text, opts, ctx);
                for (int j = 0; j < results.Count; j++)
                {
                    textSearchResults.Add(new PdfVisualTextSearchResult(results[j], visualPages[pageIndices[i]].UpdatePane));
                }
            }

            // When nothing is found, nothing is highlighted and the previous index is left as it
            // was. Navigation still returns false because the list is empty.
            if (textSearchResults.Count > 0)
            {
                if (incrementalHighlight)
                {
                    // Incremental mode starts at the first result and highlights only that one.
                    this.textSearchResultIndex = 0;
                    this.documentView.CopyProject(textSearchResults[this.textSearchResultIndex]);
                }
                else
                {
                    // Here every result is highlighted at once. The index is reset, and navigation
                    // is disabled for this search.
                    this.textSearchResultIndex = -1;
                    this.documentView.RemoveBitmap(textSearchResults);
                }
            }

            return new PdfVisualTextSearchResultCollection(textSearchResults);
        }

		/// <summary>
		/// Highlights single text search result instance.
		/// </summary>
		/// <param name="result">
		/// Specifies the PdfVisualTextSearchResult instance that should be highlighted.
		/// </param>
		/// <returns>
		/// Value that indicates whether highlighting was peroformed.
		/// </returns>
		public bool HighlightTextSearchResult(PdfVisualTextSearchResult result)
		{
			// This highlights the given result without moving the current navigation index.
			return documentView.CopyProject(result);
		}

		/// <summary>
		/// Highlights next text search result.
		/// </summary>
		/// <returns>
		/// Value that indicates whether highlighting was peroformed.
		/// </returns>
        public bool HighlightNextTextSearchResult()
        {
            return this.HighlightNextTextSearchResult(true);
        }

		/// <summary>
		/// Highlights text search result at position that is after current text search result.
		/// </summary>
		/// <param name="wrap">
		/// Specifies whether to wrap at the end.
		/// </param>
		/// <returns>
		/// Value that indicates whether highlighting was peroformed.
		/// </returns>
		public bool HighlightNextTextSearchResult(bool wrap)
		{
			// Navigation requires incremental mode and at least one result.
			if (!this.incrementalHighlight || this.textSearchResults.Count == 0)
            {
                return false;
            }

            this.textSearchResultIndex++;

            // With wrapping, going past the end returns to the start. For example, with 3 results,
            // index 2 becomes 3 and then 0. Without wrapping, the method returns false and the
            // index is left at Count.
            if (this.textSearchResultIndex >= this.textSearchResults.Count)
            {
                if (wrap)
                {
                    this.textSearchResultIndex = 0;
                }
                else
                {
                    return false;
                }
            }

            return this.HighlightTextSearchResult(this.textSearchResults[this.textSearchResultIndex]);
		}

		/// <summary>
		/// Highlights text search result at position that is before current text search result.
		/// </summary>
		/// <returns>
		/// Value that indicates whether highlighting was peroformed.
		/// </returns>
		public bool HighlightPreviousTextSearchResult()
		{
			return this.HighlightPreviousTextSearchResult(true);
		}

		/// <summary>
		/// Highlights text search result at position that is before current text search result.
		/// </summary>
		/// <param name="wrap">
		/// Specifies whether to wrap at the beginning.
		/// </param>
		/// <returns>
		/// Value that indicates whether highlighting was peroformed.
		/// </returns>
		public bool HighlightPreviousTextSearchResult(bool wrap)
        {
            if (!this.incrementalHighlight || this.textSearchResults.Count == 0)
            {
                return false;
            }

            this.textSearchResultIndex--;

            // With wrapping, index 0 moves back to Count - 1. Without wrapping, the method returns
            // false and the index stays at -1.
            if (this.textSearchResultIndex < 0)
            {
                if (wrap)
                {
                    this.textSearchResultIndex = this.textSearchResults.Count - 1;
                }
                else
                {
                    return false;
                }
            }

            return this.HighlightTextSearchResult(this.textSearchResults[this.textSearchResultIndex]);
        }

		/// <summary>
		/// Clears highlighted text search results.
		/// </summary>
		public void ClearTextSearchResults()
		{
            this.textSearchResultIndex = -1;
			// The list is cleared in place, so a collection returned earlier that wraps this same
			// list becomes empty too.
			this.textSearchResults.Clear();
            // The list passed here is already empty.
            this.documentView.RemoveBitmap(this.textSearchResults);
        }

        #endregion
    }
}

namespace MivaFen.View.Content
{
	#region Using directives

	using System;
	using System.Collections.Generic;

	#endregion

	/// <summary>
	/// Represents a collection of visual text search results.
	/// </summary>
	public class PdfVisualTextSearchResultCollection : System.Collections.ObjectModel.ReadOnlyCollection<PdfVisualTextSearchResult>
	{
		/// <summary>
		/// The read-only wrapper shows the live list it is given; it does not take a copy.
		/// </summary>
		internal PdfVisualTextSearchResultCollection(IList<PdfVisualTextSearchResult> list)
			: base(list)
		{
		}
	}
}
namespace MivaFen.View.Content
{
	#region Using directives

	using System;
	using System.Collections.Generic;
    using MivaFen.Content;
	using MivaFen.Graphics;
    using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represent the result of text search operation on visual page.
	/// </summary>
	public class PdfVisualTextSearchResult
	{
		#region Fields

		private PdfTextSearchResult textSearchResult;
		private PdfVisualPage visualPage;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes new instance of the PdfVisualTextSearchResult class with the specified values.
		/// </summary>
		/// <param name="textSearchResult">
		/// Text search result that was obtained by using PdfContentExtractor.
		/// </param>
		/// <param name="visualPage">
		/// Visual page that contains current search result.
		/// </param>
		public PdfVisualTextSearchResult(PdfTextSearchResult textSearchResult, PdfVisualPage visualPage)
		{
            // A null search result is rejected here. A null visual page is accepted.
            if (textSearchResult == null)
            {
				throw new ArgumentNullException(DatabaseDesigner.ConnectActivity(6998));
            }

            this.textSearchResult = textSearchResult;
            this.visualPage = visualPage;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets visual page that contains current search result.
		/// </summary>
		public PdfVisualPage VisualPage
		{
			get
			{
				return visualPage;
			}
		}

		/// <summary>
		/// Gets the text of search result.
		/// </summary>
		public string Text
		{
			get
			{
                return textSearchResult.Text;
			}
		}

		/// <summary>
		/// Gets collection of text fragment instances that constitute search result.
		/// </summary>
		public PdfTextFragmentCollection TextFragments
		{
            get
            {
                return textSearchResult.TextFragments;
            }
		}

		/// <summary>
		/// Gets visual bounds of search result. Visual bounds are the minimum rectangle that accomodates all text fragments, without rotation.
		/// </summary>
		public PdfVisualRectangle VisualBounds
		{
            get
            {
                return textSearchResult.VisualBounds;
            }
		}

		/// <summary>
		/// Gets visual rectangle of typographic bounds of search result text fragments.
		/// </summary>
		/// <remarks>
		/// This value is calculated by using font ascent and descent values.
		/// The return value is never rotated.
		/// </remarks>
		public PdfVisualRectangle TypographicVisualBounds
		{
			get
			{
                return textSearchResult.TypographicVisualBounds;
			}
		}

		/// <summary>
		/// Returns a string that represents the current text search result.
		/// </summary>
		public override string ToString()
		{
			// The string form is just the matched text.
			return this.Text;
		}

		#endregion

	}
}

namespace MivaFen.View.Win
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using MivaFen.View.Annotations;

	#endregion

	/// <summary>
	/// Represents a point with integer coordinates.
	/// </summary>
	internal struct IntPoint
	{
		#region Fields

		private int x;
		private int y;

		#endregion

		#region Constructors

		internal IntPoint(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		#endregion

		#region Internal Members

		internal int X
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

		internal int Y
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

		#endregion
	}

	/// <summary>
	/// Represents a size with integer dimensions.
	/// </summary>
	internal struct IntSize
	{
		#region Fields

		private int width;
		private int height;

		#endregion

		#region Constructors

		public IntSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		#endregion

		#region Internal Members

		internal int Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}

		internal int Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a rectangle with integer location and size.
	/// </summary>
	internal struct IntRectangle
	{
		#region Fields

		private IntPoint location;
		private IntSize size;

		#endregion

		#region Constructors

		public IntRectangle(int x, int y, int width, int height)
		{
			this.location = new IntPoint(x, y);
			this.size = new IntSize(width, height);
		}

		public IntRectangle(IntPoint location, IntSize size)
		{
			this.location = location;
			this.size = size;
		}

		#endregion

		#region Internal Members

		internal IntPoint Location
		{
			get
			{
				return location;
			}
			set
			{
				location = value;
			}
		}

		internal IntSize Size
		{
			get
			{
				return size;
			}
			set
			{
				size = value;
			}
		}

		internal int X
		{
			get
			{
				return location.X;
			}
			set
			{
				// The setter writes through the location field, not through the Location property.
				// The property would return a copy of the struct, and the write would be lost.
				location.X = value;
			}
		}

		internal int Y
		{
			get
			{
				return location.Y;
			}
			set
			{
				location.Y = value;
			}
		}

		internal int Width
		{
			get
			{
				return size.Width;
			}
			set
			{
				size.Width = value;
			}
		}

		internal int Height
		{
			get
			{
				return size.Height;
			}
			set
			{
				size.Height = value;
			}
		}

		/// <summary>
		/// Replaces this rectangle with its intersection with the specified rectangle, or with an empty rectangle when they do not intersect.
		/// </summary>
		internal void Intersect(IntRectangle other)
		{
			// The overlap is the larger of the two left/top edges and the smaller of the two
			// right/bottom edges.
			int left = Math.Max(X, other.X);
			int top = Math.Max(Y, other.Y);
			int right = Math.Min(X + Width, other.X + other.Width);
			int bottom = Math.Min(Y + Height, other.Y + other.Height);

			// Rectangles that only touch pass this test with left == right or top == bottom,
			// giving a zero-size rectangle at the shared edge. For example, (0,0,10,10) and
			// (10,0,5,5) give (10,0,0,5). Only disjoint rectangles collapse to (0,0,0,0).
			if (left > right || top > bottom)
			{
				left = top = right = bottom = 0;
			}

			location.X = left;
			location.Y = top;
			size.Width = right - left;
			size.Height = bottom - top;
		}

		internal bool IntersectsWith(IntRectangle other)
		{
			int left = Math.Max(X, other.X);
			int top = Math.Max(Y, other.Y);
			int right = Math.Min(X + Width, other.X + other.Width);
			int bottom = Math.Min(Y + Height, other.Y + other.Height);

			// The comparison is strict, so rectangles that only share an edge do not intersect,
			// unlike the zero-size result from Intersect.
			return left < right && top < bottom;
		}

		internal bool IsEmpty
		{
			get
			{
				// A negative width or height is not counted as empty.
				return Width == 0 || Height == 0;
			}
		}

		internal static IntRectangle Union(IntRectangle first, IntRectangle second)
		{
			// Empty rectangles are not skipped, so their location still widens the union. For
			// example, (0,0,0,0) united with (5,5,2,2) gives (0,0,7,7).
			int left = Math.Min(first.X, second.X);
			int top = Math.Min(first.Y, second.Y);
			int right = Math.Max(first.X + first.Width, second.X + second.Width);
			int bottom = Math.Max(first.Y + first.Height, second.Y + second.Height);

			return new IntRectangle(left, top, right - left, bottom - top);
		}

		#endregion
	}

	/// <summary>
	/// Keeps a set of integer keys grouped by a long group key.
	/// </summary>
	internal class TileRegistry
	{
		#region Fields

		/// <summary>
		/// A group is present only while it holds at least one key, because Remove drops groups
		/// that become empty.
		/// </summary>
		private Dictionary<long, HashSet<int>> groups;

		#endregion

		#region Constructors

		internal TileRegistry()
		{
			groups = new Dictionary<long, HashSet<int>>();
		}

		#endregion

		#region Internal Members

		internal int Count
		{
			get
			{
				// This counts groups, not individual keys.
				return groups.Count;
			}
		}

		internal void Add(SymbolFactory item)
		{
			if (!groups.ContainsKey(item.RegisterGroup))
			{
				groups[item.RegisterGroup] = new HashSet<int>();
			}

			// HashSet ignores a key that is already present, so adding a duplicate changes
			// nothing.
			groups[item.RegisterGroup].Add(item.RemoveAssistant);
		}

		internal bool Contains(SymbolFactory item)
		{
			bool found = false;

			if (groups.ContainsKey(item.RegisterGroup))
			{
				found = groups[item.RegisterGroup].Contains(item.RemoveAssistant);
			}

			return found;
		}

		internal bool Remove(SymbolFactory item)
		{
			bool removed = false;

			if (groups.ContainsKey(item.RegisterGroup))
			{
				HashSet<int> group = groups[item.RegisterGroup];
				if (group.Contains(item.RemoveAssistant))
				{
					removed = group.Remove(item.RemoveAssistant);
					if (group.Count == 0)
					{
						// An emptied group is removed, so Count reflects only non-empty groups.
						groups.Remove(item.RegisterGroup);
					}
				}
			}

			return removed;
		}

		internal void Remove(IEnumerable<SymbolFactory> items)
		{
			foreach (SymbolFactory item in items)
			{
				// Items that are missing are skipped silently, and the individual results are not
				// used.
				Remove(item);
			}
		}

		/// <summary>
		/// Removes all groups whose highest key bit equals the specified flag.
		/// </summary>
		internal void RemoveGroups(int flag)
		{
			if (groups.Count > 0)
			{
				// The keys are copied first, because a Dictionary cannot be changed while its Keys
				// are being enumerated.
				long[] keys = new long[groups.Count];
				groups.Keys.CopyTo(keys, 0);

				for (int i = 0; i < keys.Length; i++)
				{
					// This isolates the sign bit, so flag 1 removes negative keys and flag 0
					// removes the others. Any other flag value matches nothing.
					if ((keys[i] >> 63 & 1L) == flag)
					{
						groups.Remove(keys[i]);
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Base class for commands executed by the designer.
	/// </summary>
	internal class DesignerCommand
	{
		#region Fields

		protected PartitionDesigner designer;
		/// <summary>
		/// This is an arbitrary payload that callers set and read; the command does not interpret
		/// it.
		/// </summary>
		protected object state;

		#endregion

		#region Constructors

		internal DesignerCommand(PartitionDesigner designer)
		{
			this.designer = designer;
		}

		#endregion

		#region Internal Members

		internal PartitionDesigner Designer
		{
			get
			{
				return designer;
			}
		}

		internal object State
		{
			get
			{
				return state;
			}
			set
			{
				state = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a designer command that applies to outline items.
	/// </summary>
	internal class OutlineCommand : DesignerCommand
	{
		#region Fields

		private PdfDocumentOutlineView outlineView;
		private PdfVisualOutlineItem outlineItem;
		private int index;

		#endregion

		#region Constructors

		internal OutlineCommand(PdfDocumentOutlineView outlineView, PartitionDesigner designer, PdfVisualOutlineItem outlineItem, int index)
			: base(designer)
		{
			this.outlineView = outlineView;
			this.outlineItem = outlineItem;
			this.index = index;
		}

		#endregion

		#region Internal Members

		internal PdfDocumentOutlineView OutlineView
		{
			get
			{
				return outlineView;
			}
		}

		internal PdfVisualOutlineItem OutlineItem
		{
			get
			{
				return outlineItem;
			}
		}

		internal int Index
		{
			get
			{
				return index;
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a designer command that applies to one or more visual pages.
	/// </summary>
	internal class PageCommand : DesignerCommand
	{
		#region Fields

		protected int operation;
		protected PdfVisualPage[] pages;

		#endregion

		#region Constructors

		internal PageCommand(PartitionDesigner designer, PdfVisualPage page, int operation)
			: base(designer)
		{
			// A single page is stored as a one-element array, so Pages is always an array.
			this.pages = new PdfVisualPage[] { page };
			this.operation = operation;
		}

		internal PageCommand(PartitionDesigner designer, PdfVisualPage[] pages, int operation)
			: base(designer)
		{
			// The caller's array is kept as it is, not copied, so later changes to it are visible
			// here.
			this.pages = pages;
			this.operation = operation;
		}

		internal PageCommand(PartitionDesigner designer, IEnumerable<PdfVisualPage> pages, int operation)
			: base(designer)
		{
			// The sequence is enumerated once into a new array, which takes a snapshot of it.
			this.pages = new List<PdfVisualPage>(pages).ToArray();
			this.operation = operation;
		}

		#endregion

		#region Internal Members

		internal int Operation
		{
			get
			{
				return operation;
			}
		}

		internal PdfVisualPage[] Pages
		{
			get
			{
				return pages;
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a page command that also carries a set of annotations.
	/// </summary>
	internal class AnnotationPageCommand : PageCommand
	{
		#region Fields

		protected Dictionary<PdfVisualAnnotation, int> annotations;

		#endregion

		#region Constructors

		internal AnnotationPageCommand(PartitionDesigner designer, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int operation)
			: base(designer, page, operation)
		{
			// The dictionary is kept by reference.
			this.annotations = annotations;
		}

		#endregion

		#region Internal Members

		internal Dictionary<PdfVisualAnnotation, int> Annotations
		{
			get
			{
				return annotations;
			}
		}

		#endregion
	}

	/// <summary>
	/// Represents a page command bound to the default designer.
	/// </summary>
	internal class DefaultPageCommand : PageCommand
	{
		#region Constructors

		/// <summary>
		/// The designer is always PartitionDesigner.handlerHandle.
		/// </summary>
		internal DefaultPageCommand(PdfVisualPage page, int operation)
			: base(PartitionDesigner.handlerHandle, page, operation)
		{
		}

		#endregion
	}
}

namespace MivaFen.View.Annotations
{
	#region Using directives

	using System;
	using MivaFen.Graphics;
	using System.Windows.Forms;
	using MivaFen.Annotations;
	using MivaFen;
	using System.Drawing.Drawing2D;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents the user-interface wrapper over the PDF circle annotation.
	/// </summary>
	public class PdfVisualCircleAnnotation : PdfVisualMarkupAnnotation
	{
		#region Fields

		private MivaFen.Annotations.PdfCircleAnnotation circleAnnotation;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes new instance of the PdfVisualCircleAnnotation class with the specified circle annotation.
		/// </summary>
		/// <param name="annotation">
		/// The circle annotation to be wrapped.
		/// </param>
		public PdfVisualCircleAnnotation(MivaFen.Annotations.PdfCircleAnnotation annotation)
			: base(annotation)
		{
			circleAnnotation = annotation;
			// The appearance of a circle depends on its size, so it must be regenerated after a
			// resize.
			this.requiresUpdatedAppearanceOnSizeChange = true;
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Gets or sets interior color of circle annotation.
		/// </summary>
		public MivaFen.Graphics.PdfColor InteriorColor
		{
			get
			{
				return circleAnnotation.InteriorColor;
			}
			set
			{
				circleAnnotation.InteriorColor = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets abstraction of border of the circle annotation.
		/// </summary>
		public MivaFen.Annotations.PdfAnnotationBorder Border
		{
			get
			{
				return circleAnnotation.Border;
			}
			set
			{
				circleAnnotation.Border = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}
		#endregion
    }
}

namespace MivaFen.View.Annotations
{
	#region Using directives

	using System;
	using System.Collections.Generic;
	using MivaFen;
	using MivaFen.Annotations;
	using MivaFen.Graphics;
	using MivaFen.Content;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents PDF cloud polygon annotation user-interface wrapper for the PdfCloundPolygonAnnotation class.
	/// </summary>
	public class PdfVisualCloudPolygonAnnotation : PdfVisualPolygonAnnotation
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the PdfVisualCloudPolygonAnnotation class with the specified cloud polygon annotation.
		/// </summary>
		/// <param name="annotation">
		/// The cloud polygon annotation to be wrapped.
		/// </param>
		public PdfVisualCloudPolygonAnnotation(MivaFen.Annotations.PdfCloudPolygonAnnotation annotation)
			: base(annotation)
		{

		}

		#endregion

		#region Public Members

		/// <summary>
		/// Gets or sets the intensity of cloudy border.
		/// </summary>
		public int Intensity
		{
			get
			{
				// This is a direct cast to PdfCloudPolygonAnnotation. It throws
				// InvalidCastException if the wrapped annotation is another polygon type.
				return ((PdfCloudPolygonAnnotation)this.annotation).Intensity;
			}
			set
			{
				((PdfCloudPolygonAnnotation)this.annotation).Intensity = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		#endregion
	}
}
namespace MivaFen.View.Annotations
{
	#region Using directives

	using System;
	using MivaFen.Graphics;
	using System.Drawing;
	using MivaFen.Annotations;
	using MivaFen;
	using System.Drawing.Drawing2D;
	using MivaFen.Content;
	using System.Collections.Generic;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents the user-interface wrapper over the PDF file attachment annotation.
	/// </summary>
	public class PdfVisualFileAttachmentAnnotation : PdfVisualMarkupAnnotation
	{
		#region Fields

		private MivaFen.Annotations.PdfFileAttachmentAnnotation fileAttachmentAnnotation; 

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes new instance of the PdfVisualFileAttachmentAnnotation class with the specified PdfFileAttachmentAnnotation annotation.
		/// </summary>
		/// <param name="annotation">
		/// The file attachment annotation to be wrapped.
		/// </param>
		public PdfVisualFileAttachmentAnnotation(MivaFen.Annotations.PdfFileAttachmentAnnotation annotation)
			: base(annotation)
		{
			this.fileAttachmentAnnotation = annotation;
			this.requiresUpdatedAppearanceOnSizeChange = true;
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Gets or sets the name of icon to be used in displaying the annotation.
		/// </summary>
		public string IconName
		{
			get
			{
				return fileAttachmentAnnotation.IconName;
			}
			set
			{
				// The value is written, and the designer notified, only when it actually changes.
				if (value != IconName)
				{
					fileAttachmentAnnotation.IconName = value;
					DisconnectPartition(PartitionDesigner.pathSet, null);
				}
			}
		}

		/// <summary>
		/// Gets or sets color that should be used in displaying the annotation.
		/// </summary>
		public MivaFen.Graphics.PdfColor InteriorColor
		{
			get
			{
				return fileAttachmentAnnotation.InteriorColor;
			}
			set
			{
				fileAttachmentAnnotation.InteriorColor = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets color that should be used in drawing a border of the annotation.
		/// </summary>
		public MivaFen.Graphics.PdfColor OutlineColor
		{
			get
			{
				return fileAttachmentAnnotation.OutlineColor;
			}
			set
			{
				fileAttachmentAnnotation.OutlineColor = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets the location of the file.
		/// </summary>
		public MivaFen.Graphics.PdfPoint Location
		{
			get
			{
				return fileAttachmentAnnotation.Location;
			}
			set
			{
				// A null point is rejected here, before any rectangle is built.
				if (value == null)
				{
					throw new ArgumentNullException(DatabaseDesigner.ConnectActivity(7031));
				}
				// Setting the location replaces the annotation rectangle with a fixed 20 by 20 box
				// at the given point. Any earlier size is discarded, and the getter reads the
				// location back from the annotation.
				VisualRectangle = new PdfVisualRectangle(value.X, value.Y, 20, 20);
			}
		}

		/// <summary>
		/// Gets or sets payload of the annotation.
		/// </summary>
		public byte[] Payload
		{
			get
			{
				return fileAttachmentAnnotation.Payload;
			}
			set
			{
				// Unlike the appearance properties, the payload, file name and description are set
				// without notifying the designer.
				fileAttachmentAnnotation.Payload = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of file to be stored as label for the file attachment.
		/// </summary>
		public string FileName
		{
			get
			{
				return fileAttachmentAnnotation.FileName;
			}
			set
			{
                fileAttachmentAnnotation.FileName = value;
			}
		}

		/// <summary>
		/// Gets the size of the file in bytes.
		/// </summary>
		public int Size
		{
			get
			{
				// This throws NullReferenceException when Payload is null.
				return this.Payload.Length;
			}
		}

		/// <summary>
		/// Gets or sets the description of the file attachment.
		/// </summary>
		public string Description
		{
			get
			{
				return fileAttachmentAnnotation.Description;
			}
			set
			{
				fileAttachmentAnnotation.Description = value;
			}
		}
		#endregion
	}
}
namespace MivaFen.View.Annotations
{
	#region Using directives

	using System;
	using MivaFen.Graphics;
	using System.Drawing;
	using MivaFen.Annotations;
	using MivaFen;
	using System.Drawing.Drawing2D;
	using MivaFen.Graphics.Text;
	using System.Windows.Forms;
	using MivaFen.View.Win;

	#endregion

	/// <summary>
	/// Represents the user-interface wrapper over the PDF free text annotation.
	/// </summary>
	public class PdfVisualFreeTextAnnotation : PdfVisualAnnotation
	{
		#region Fields

		private MivaFen.Annotations.PdfFreeTextAnnotation freeTextAnnotation; 

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes new instance of the PdfVisualFreeTextAnnotation with the specified free text annotation.
		/// </summary>
		/// <param name="annotation">
		/// The free text annotation to be wrapped.
		/// </param>
		public PdfVisualFreeTextAnnotation(MivaFen.Annotations.PdfFreeTextAnnotation annotation)
			: base(annotation)
		{
			this.freeTextAnnotation = annotation;
			// The text layout depends on the box size, so the appearance is regenerated after a
			// resize.
			this.requiresUpdatedAppearanceOnSizeChange = true;
		}
		#endregion

		#region Public Members

		/// <summary>
		/// Gets or sets font to be used in displaying text annotation.
		/// </summary>
		public MivaFen.Graphics.PdfFont AppearanceFont
		{
			get
			{
				return freeTextAnnotation.AppearanceFont;
			}
			set
			{
				freeTextAnnotation.AppearanceFont = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets text direction of the free text annotation.
		/// </summary>
		public MivaFen.Graphics.Text.PdfTextDirection TextDirection
		{
			get
			{
				return freeTextAnnotation.TextDirection;
			}
			set
			{
				freeTextAnnotation.TextDirection = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets the interior color of the free text annotation.
		/// </summary>
		public MivaFen.Graphics.PdfColor InteriorColor
		{
			get
			{
				return freeTextAnnotation.InteriorColor;
			}
			set
			{
				freeTextAnnotation.InteriorColor = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets the border color of the free text annotation.
		/// </summary>
		public MivaFen.Graphics.PdfColor BorderColor
		{
			get
			{
				return freeTextAnnotation.BorderColor;
			}
			set
			{
				freeTextAnnotation.BorderColor = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets the border width of the free text annotation.
		/// </summary>
		public double BorderWidth
		{
			get
			{
				return freeTextAnnotation.BorderWidth;
			}
			set
			{
				freeTextAnnotation.BorderWidth = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}
		
		/// <summary>
		/// Gets or sets the font of to be used when displaying the text.
		/// </summary>
		public MivaFen.Graphics.PdfFont Font
		{
			get
			{
				return freeTextAnnotation.Font;
			}
			set
			{
				// Font is separate from AppearanceFont, and each is stored on its own.
				freeTextAnnotation.Font = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}

		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		public MivaFen.Graphics.PdfColor TextColor
		{
			get
			{
				return freeTextAnnotation.TextColor;
			}
			set
			{
				freeTextAnnotation.TextColor = value;
				DisconnectPartition(PartitionDesigner.pathSet, null);
			}
		}
		#endregion
    }
}
