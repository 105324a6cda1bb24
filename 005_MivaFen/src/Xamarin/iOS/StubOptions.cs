/*
 * Builds a StreamService configured from a text setting read through a DriveSettings object. The
 * setting is split into tokens and read in order. Tokens starting with 'c' or 't' select sets of
 * indices, and a following positive number is applied to those selections. If AttachIcon then
 * reports null, a check of the lineHandle grid decides between a fallback value and a cleanup of
 * row 0 or column 0.
 */
using System;
using NSObject = Foundation.NSObject;
using UIKit;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal sealed class StubOptions : StreamService
    {
        internal StubOptions(int nodeInitialized, int nextData, byte childId)
            : base(nodeInitialized, nextData, childId)
        {
        }

        /// <summary>
        /// Throws ArgumentException when the setting is missing, when a number token does not
        /// parse, or when a number is zero or negative.
        /// </summary>
        internal StubOptions(int nodeInitialized, int nextData, byte childId, DriveSettings sessionLength)
            : base(nodeInitialized, nextData, childId)
        {
            string v = sessionLength.ResolveServer(SelectionResolver.NavigateProcess(510833));
            if (v == null)
            {
                throw new ArgumentException(SelectionResolver.NavigateProcess(510856));
            }
            CommandDictionary.MemoryFactory x = new CommandDictionary.MemoryFactory(v);
            string b;
            byte m = 0;
            bool[] y = null;
            bool[] z = null;
            // Reads one token per pass until DisableDrive reports no more, and lower-cases each
            // token before use.
            while (x.DisableDrive())
            {
                b = x.UpdateOptions().ToLower();
                int a;
                // The mode byte m records which selections are pending: 0 for none, 1 for 'c'
                // only, 2 for 't' only and 3 for both.
                switch (b[0])
                {
                    case 'c':
                        z = StreamService.SortCondition(b, childNames);
                        // A 'c' token after a 't' token makes the mode 3; in any other case the
                        // mode becomes 1. For example, "t…" then "c…" moves m from 0 to 2 to 3.
                        m = m == 2 ? (byte)3 : (byte)1;
                        break;
                    case 't':
                        y = StreamService.SortCondition(b, logID);
                        // The 't' case mirrors the 'c' case: after a 'c' token the mode becomes 3,
                        // otherwise 2.
                        m = m == 1 ? (byte)3 : (byte)2;
                        break;
                    default:
                        try
                        {
                            a = int.Parse(b);
                        }
                        catch (Exception e)
                        {
                            throw new ArgumentException(SelectionResolver.NavigateProcess(510921) + b);
                        }
                        // Zero and negative numbers are rejected, so only values of 1 or more
                        // reach the calls below.
                        if (a <= 0)
                        {
                            throw new ArgumentException(SelectionResolver.NavigateProcess(511002) + a.ToString());
                        }
                        // With no pending selection, the number applies to the whole object.
                        // Otherwise it applies to each flagged index of y, each flagged index of
                        // z, or each pair that is flagged in both.
                        if (m == 0)
                        {
                            this.DisposeServer(a);
                        }
                        else if (m == 2)
                        {
                            if (y != null)
                            {
                                for (int l = y.Length - 1; l >= 0; l--)
                                {
                                    if (y[l])
                                    {
                                        this.HideTextFile(l, a);
                                    }
                                }
                            }
                        }
                        else if (m == 1)
                        {
                            if (z != null)
                            {
                                for (int k = z.Length - 1; k >= 0; k--)
                                {
                                    if (z[k])
                                    {
                                        this.SortContext(k, a);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (y != null)
                            {
                                for (int j = y.Length - 1; j >= 0; j--)
                                {
                                    for (int i = z.Length - 1; i >= 0; i--)
                                    {
                                        if (y[j] && z[i])
                                        {
                                            this.ReduceOutline(j, i, a);
                                        }
                                    }
                                }
                            }
                        }
                        // Clears the selections after every number, so a 'c' or 't' token affects
                        // only the next number. For example, "c…", "4", "7" uses 4 for the 'c'
                        // indices and 7 for the whole object.
                        m = 0;
                        y = null;
                        z = null;
                        break;
                }
            }
            // The grid check runs only when AttachIcon returns null.
            if (this.AttachIcon() == null)
            {
                int g = 0;
                int o;
                int n;
                // Counts the zero cells over all nodeInitialized × nextData entries of lineHandle.
                // Any zero cell triggers the fallback below.
                for (o = this.nodeInitialized - 1; o >= 0; o--)
                {
                    for (n = this.nextData - 1; n >= 0; n--)
                    {
                        if (this.lineHandle[o][n] == 0)
                        {
                            g++;
                        }
                    }
                }
                if (g != 0)
                {
                    // The fallback value is read again through the NavigateProcess of
                    // sessionLength and parsed with int.Parse, so a non-numeric value throws here.
                    this.DisposeServer(int.Parse(sessionLength.NavigateProcess.ResolveServer(SelectionResolver.NavigateProcess(510833))));
                    return;
                }
                this.DisposeServer(this.EditActivity(0, 0));
                // The value in the corner cell picks the cleanup. A value of 2 clears the 2s in
                // row 0 and currentCancel[0]. A value of 1 clears the 1s in column 0 and
                // parentSession[0]. A value of 3 zeroes only the corner and one userDataInstance
                // entry. Any other value leaves the grid unchanged.
                switch (this.lineHandle[0][0])
                {
                    case 2:
                        for (int h = this.nextData - 1; h >= 0; h--)
                        {
                            if (this.lineHandle[0][h] == 2)
                            {
                                this.lineHandle[0][h] = 0;
                            }
                        }
                        this.currentCancel[0] = null;
                        break;
                    case 1:
                        for (int q = this.nodeInitialized - 1; q >= 0; q--)
                        {
                            if (this.lineHandle[q][0] == 1)
                            {
                                this.lineHandle[q][0] = 0;
                            }
                        }
                        this.parentSession[0] = null;
                        break;
                    case 3:
                        this.lineHandle[0][0] = 0;
                        this.userDataInstance[SelectionResolver.NavigateProcess(511075)] = null;
                        break;
                }
            }
        }
    }
}
