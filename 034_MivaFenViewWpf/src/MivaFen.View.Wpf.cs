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
/// <summary>
/// Change notice that carries the affected pages and an index; a single page is stored as a
/// one-element array.
/// </summary>
internal class ConfigService: ReferenceList
{
protected int outputInstance;
protected PdfVisualPage[]variableInstance;
internal ConfigService(AssemblySet changeType,PdfVisualPage
 page,int index):base(changeType)
{
variableInstance=new PdfVisualPage[]{page};outputInstance=index;}
internal ConfigService(AssemblySet changeType,PdfVisualPage[]pages,
int index):base(changeType){variableInstance=pages;
outputInstance=index;}
internal ConfigService(AssemblySet changeType,IEnumerable<
PdfVisualPage>pages,int index):base(changeType)
{
// The sequence is enumerated twice, once to count and once to copy, so it must yield the same
// pages in the same order both times.
int count=0;foreach(PdfVisualPage page in(pages))count++;variableInstance=
new PdfVisualPage[count];count=0;foreach(PdfVisualPage page in pages)
variableInstance[count++]=page;outputInstance=index;}
internal int DeletePath{get{return outputInstance;}}internal PdfVisualPage[]
 OpenDevice{get{return variableInstance;}}}
internal class ViewProvider: ConfigService
{
/// <summary>
/// Change notice for one page, always of the messageToken kind.
/// </summary>
internal ViewProvider(PdfVisualPage page,int index):
base(AssemblySet.messageToken,page,index){}
}
}
