/*
 * Left-to-right line built one token at a time, with fragments kept in display order. A run of
 * consecutive right-to-left tokens is reversed in place: the first is appended and its index
 * remembered, and each following one is inserted at that index. For example, a (LTR) followed by x
 * and y (RTL) gives [a, y, x].
 */
using System.Text;

namespace MivaFen.Wpf
{
	internal class LeftToRightTextLine : PackageAttribute
	{
		internal LeftToRightTextLine()
		{ 
			
		}

		public override string Text
		{
			get
			{
				StringBuilder builder = new StringBuilder();

				for (int num = 0; num < m_fragments.Count; num++)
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
					// Whether the line has visible content depends only on whether its final
					// fragment is text.
					return m_fragments[m_fragments.Count - 1].FragmentType == PackageType.Text;
				}

				return false;
			}
		}

		internal override PackageAttribute Process()
		{
			// Process yields a fresh, empty line of the same direction.
			return new LeftToRightTextLine();
		}

		internal override void ThrowAlertInstanceAt(TextFileToken token)
		{
			if (token.TextDirection == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
			{
				m_fragments.Add(token);
			}
			else if (m_lastPushedFragment == null || m_lastPushedFragment.TextDirection == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
			{
				m_fragments.Add(token);
				m_reversedFragmentIndex = m_fragments.Count - 1;
			}
			else
			{
				m_fragments.Insert(m_reversedFragmentIndex, token);
			}

			m_lastPushedFragment = token;
		}
	}
}
