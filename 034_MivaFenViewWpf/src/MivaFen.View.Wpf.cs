/*
 * Change notices that record which pages a document change affects, each holding a change type,
 * the affected pages and a page index; PageRedrawChange fixes the type to PageRedraw for one page.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;
using System.Collections;
using 
	MivaFen.Annotations;
namespace 
	MivaFen.View.Wpf
{
internal class PageChange: DocumentChange
{
protected int pageIndex;
protected PdfVisualPage[]affectedPages;
internal PageChange(DocumentChangeType changeType,PdfVisualPage
 page,int index):base(changeType)
{
affectedPages=new PdfVisualPage[]{page};pageIndex=index;}
internal PageChange(DocumentChangeType changeType,PdfVisualPage[]pages,
int index):base(changeType){affectedPages=pages;
pageIndex=index;}
/// <summary>
/// Enumerates pages twice, once to count and once to fill the array, so the sequence must yield the
/// same pages both times.
/// </summary>
internal PageChange(DocumentChangeType changeType,IEnumerable<
PdfVisualPage>pages,int index):base(changeType)
{
int count=0;foreach(PdfVisualPage page in(pages))count++;affectedPages=
new PdfVisualPage[count];count=0;foreach(PdfVisualPage page in pages)
affectedPages[count++]=page;pageIndex=index;}
internal int PageIndex{get{return pageIndex;}}internal PdfVisualPage[]
 Pages{get{return affectedPages;}}}
internal class PageRedrawChange: PageChange
{
/// <summary>
/// Change notice for one page, always of the PageRedraw kind.
/// </summary>
internal PageRedrawChange(PdfVisualPage page,int index):
base(DocumentChangeType.PageRedraw,page,index){}
}
}
