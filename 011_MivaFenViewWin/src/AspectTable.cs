/*
 * Holds a ViewSettings value given at construction and read through OrderStub, plus a free Object
 * slot that HideBuilder reads and writes.
 */
using System;

namespace MivaFen.View.Win
{
    internal class AspectTable
    {
        protected ViewSettings generator;
        protected Object parentCaption;

        internal AspectTable(ViewSettings changeType)
        {
            this.generator = changeType;
        }

        internal ViewSettings OrderStub
        {
            get { return generator; }
        }

        internal Object HideBuilder
        {
            get { return parentCaption; }
            set { this.parentCaption = value; }
        }
    }
}
