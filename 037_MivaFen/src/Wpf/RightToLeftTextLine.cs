/*
 * Right-to-left line that stores its fragments back to front. Index 0 is the line's logical end,
 * and Text reads the list from its last entry down. Tokens are inserted at the front, except that
 * a run of left-to-right tokens is placed using m_reversedFragmentIndex. The visible-index and
 * width properties skip transparent fragments from both ends of this reversed list.
 */
using System.Text;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	internal class RightToLeftTextLine : PackageAttribute
	{
		internal RightToLeftTextLine()
		{
		}

		public override string Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();

				for (int num = m_fragments.Count - 1; num >= 0; num--)
				{
					builder.Append(m_fragments[num].OptionObject);
				}

				return builder.ToString();
			}
		}

		internal override bool HasVisibleContent
		{
			get
			{
				if (m_fragments.Count > 0)
				{
					// Index 0 holds the logical last fragment.
					return m_fragments[0].FragmentType == PackageType.Text;
				}

				return false;
			}
		}

		internal override int LastVisibleFragmentIndex
		{
			get
			{
				int lastVisibleFragmentIndex = 0;

				// Counts transparent fragments from index 0; the result is Count when every
				// fragment is transparent.
				while (lastVisibleFragmentIndex < m_fragments.Count && m_fragments[lastVisibleFragmentIndex].IsTransparent)
				{
					lastVisibleFragmentIndex++;
				}

				return lastVisibleFragmentIndex;
			}
		}

		internal override int FirstVisibleFragmentIndex
		{
			get
			{
				int firstVisibleFragmentIndex = m_fragments.Count - 1;

				// The result is -1 when the list is empty or every fragment is transparent.
				while (firstVisibleFragmentIndex >= 0 && m_fragments[firstVisibleFragmentIndex].IsTransparent)
				{
					firstVisibleFragmentIndex--;
				}

				return firstVisibleFragmentIndex;
			}
		}

        internal override double TrimmedLineWidth
        {
            get
            {
                double trimmedLineWidth = 0x0;

                // Sums the fragments between the two visible ends, inclusive. With no visible
                // fragment First is -1, so the loop does not run and the width is 0. For example,
                // [transparent, 5, 3, transparent] sums indices 2 down to 1, giving 8.
                for (int f = this.FirstVisibleFragmentIndex; f >= this.LastVisibleFragmentIndex; f--)
                {
                    trimmedLineWidth += m_fragments[f].FragmentWidth;
                }

                return trimmedLineWidth;
            }
        }

        internal override PackageAttribute Process()
        {
            return new RightToLeftTextLine();
        }

		internal override void ThrowAlertInstanceAt(TextFileToken token)
		{
			if (token.TextDirection == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
			{
				m_fragments.Insert(0, token);
			}
			else if (m_lastPushedFragment == null || m_lastPushedFragment.TextDirection == MivaFen.Graphics.Text.PdfTextDirection.RightToLeft)
			{
				// Trace: starting from [r], LTR token a gives [a, r] with index 1; LTR token b
				// then gives [a, b, r] with index 2; Text reads r, b, a.
				m_fragments.Insert(0, token);
				m_reversedFragmentIndex = 1;
			}
			else
			{
				m_fragments.Insert(m_reversedFragmentIndex, token);
				m_reversedFragmentIndex++;
			}

			m_lastPushedFragment = token;
		}
	}
}
