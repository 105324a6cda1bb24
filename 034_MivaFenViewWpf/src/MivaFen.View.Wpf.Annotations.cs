/*
 * Wraps PDF annotations in view-side objects that forward property reads and writes to the
 * underlying annotation and report each change to the owning document. Reports go out as an
 * AnnotationChange through ProcessDocumentChange. Create picks the wrapper class from the
 * annotation type. PdfVisualAnnotationCollection keeps a page's wrappers aligned index for index
 * with page.Page.Annotations and announces additions and removals. Notices are dropped while
 * BeginUpdate is open, before initialization, or while a wrapper has no page. The reply helpers
 * search the same page's wrappers for markup whose InReplyTo is the current annotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Collections.ObjectModel;
using System.Reflection;
using MivaFen.Actions;
using MivaFen.View;
using MivaFen.View.Wpf;
using MivaFen.View.Forms;
namespace 
	MivaFen.View.Annotations
{
/// <summary>
/// Redaction wrapper: every setter writes straight to the underlying redaction annotation and
/// raises AnnotationsChanged without comparing against the old value, so assigning an unchanged
/// value still sends a notice.
/// </summary>
public class PdfVisualRedactionAnnotation: PdfVisualMarkupAnnotation
{
PdfRedactionAnnotation redaction=null;
public PdfVisualRedactionAnnotation(PdfRedactionAnnotation annotation)
:base(annotation)
{
redaction=annotation as PdfRedactionAnnotation;
// Flags this annotation as needing a regenerated appearance when resized; callers read it through
// RequiresUpdatedAppearanceOnSizeChange.
requiresUpdatedAppearanceOnSizeChange=true;
}
#region Public Properties

public PdfRgbColor OverlayInteriorColor
{
get{return redaction.OverlayInteriorColor;}
set{redaction.OverlayInteriorColor=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}

public PdfColor BorderColor
{
get{return redaction.BorderColor;}
set{redaction.BorderColor=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}

public Double BorderWidth
{
get{return redaction.BorderWidth;}
set{redaction.BorderWidth=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}
public PdfFormXObject OverlayAppearance
{
get{return redaction.OverlayAppearance;}
set{redaction.OverlayAppearance=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}
#endregion
}
/// <summary>Defines the base class for all visual annotations.</summary>
public class PdfVisualAnnotation
{
/// <summary>
/// While true, RaiseChange returns without notifying; BeginUpdate sets it and EndUpdate clears it.
/// </summary>
protected bool isUpdating;
protected bool isInitialized;
protected bool isAddedByViewer;

protected PdfAnnotation annotation;
internal bool IsInitialized{get{return isInitialized;}set{isInitialized=value
;}}
internal bool IsAddedByViewer{get{return isAddedByViewer;}set{isAddedByViewer=value
;}}
#region Public Properties
/// <summary>
/// Stays null until the wrapper is inserted into a PdfVisualAnnotationCollection, and RaiseChange
/// is silent while it is null.
/// </summary>
protected PdfVisualPage visualPage;
public PdfAnnotation Annotation{get{return annotation;}}
public PdfVisualPage VisualPage{get{return visualPage;}internal set{visualPage=
value;}}
/// <summary>
/// Assigned on insertion from Document.GetNextId, or 0 when the page has no document.
/// </summary>
private int sequenceNumber;
internal int SequenceNumber{get{return sequenceNumber;}set{sequenceNumber=value;}}
private bool marked;
internal bool Marked{get{return marked;}set{marked=value;}}
protected bool requiresUpdatedAppearanceOnSizeChange=false;
internal bool RequiresUpdatedAppearanceOnSizeChange{get{return requiresUpdatedAppearanceOnSizeChange;
}}
protected bool supportsProportionalResize=false;
internal bool SupportsProportionalResize{get{return supportsProportionalResize;}}
/// <summary>
/// DateTime.MinValue counts as an unset modified date, so the creation date is returned in its
/// place.
/// </summary>
internal DateTime ModifiedOrCreationDate{get
{var date=ModifiedDate;if(date==DateTime.MinValue)date=CreationDate;
return date;}}
public PdfAnnotationType Type{get{return annotation.Type;}}

/// <summary>
/// These three setters raise only when the value actually differs, and they pass the property name
/// as the notice data.
/// </summary>
public string Contents{get{return annotation.Contents;}set{if(value
!=Contents){annotation.Contents=value;RaiseChange(
DocumentChangeType.AnnotationPropertyChanged,"Contents");}}}
public DateTime CreationDate{get{return annotation.CreationDate;}set{if(value
!=CreationDate){annotation.CreationDate=value;RaiseChange(
DocumentChangeType.AnnotationPropertyChanged,"CreationDate");}}}
public DateTime ModifiedDate{get{return annotation.ModifiedDate;}set{if(value
!=ModifiedDate){annotation.ModifiedDate=value;RaiseChange(
DocumentChangeType.AnnotationPropertyChanged,"ModifiedDate");}}}
/// <summary>
/// A null rectangle is rejected and one equal to the current rectangle is ignored; otherwise
/// SetVisualRectangle gets RectangleChanged and turns it into a move or resize notice.
/// </summary>
public virtual PdfVisualRectangle VisualRectangle{get{return annotation.
VisualRectangle;}set{if(value==null){throw new System.ArgumentNullException
("value");}if(!annotation.VisualRectangle.Equals(value)){
SetVisualRectangle(annotation.VisualRectangle,value,DocumentChangeType.RectangleChanged);}}}
public PdfAnnotationAppearance NormalAppearance{get
{return annotation.NormalAppearance;}set{annotation.NormalAppearance=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}}
private object tag;
public object Tag{get{return tag;}set{tag=value;}}
#endregion
/// <summary>
/// isInitialized starts true, so a wrapper notifies as soon as it is attached to a page; subclass
/// constructors set the size-change flags after this runs.
/// </summary>
protected PdfVisualAnnotation(PdfAnnotation annotation)
{
	this.annotation = annotation;
	
	isUpdating                   = false;
	isInitialized                = true;
	marked                       = false;
	requiresUpdatedAppearanceOnSizeChange = false;
	supportsProportionalResize            = false;	
}
/// <summary>
/// This is a single flag, not a counter: with nested BeginUpdate/EndUpdate pairs, the first
/// EndUpdate clears it and sends the notice while the outer block is still open.
/// </summary>
public void BeginUpdate()
{
isUpdating=true;
}

/// <summary>
/// Raises a single AnnotationsChanged notice only if BeginUpdate was called, so unmatched EndUpdate calls
/// stay silent.
/// </summary>
public virtual void EndUpdate()
{
if(isUpdating)
{
	isUpdating = false;
	
	RaiseChange(DocumentChangeType.AnnotationsChanged,null);
}
}
internal void SetVisualRectangle(PdfVisualRectangle oldRectangle,
PdfVisualRectangle newRectangle,
DocumentChangeType changeType)
{
// The size test reads annotation.VisualRectangle before it is overwritten; comparing after the
// assignment would always report a move. Example: a 100×50 rectangle moved from (0,0) to (10,10)
// keeps 100×50 and gives AnnotationsMoved, while a change to 120×50 gives AnnotationsResized.
DocumentChangeType processingType=DocumentChangeType.AnnotationsMoved;
// A move that keeps width and height is reported as AnnotationsMoved and a resize as AnnotationsResized; any other
// change type passes through unchanged.
if(changeType==DocumentChangeType.RectangleChanged)
if(annotation.VisualRectangle.Width==newRectangle.Width&&annotation.VisualRectangle.
Height==newRectangle.Height)processingType=DocumentChangeType.AnnotationsMoved;else
processingType = DocumentChangeType.AnnotationsResized;
else processingType=changeType;annotation.VisualRectangle=newRectangle;
// The notice data maps this wrapper to its previous rectangle, so listeners can see where it came
// from.
RaiseChange(processingType,new Dictionary<PdfVisualAnnotation,PdfVisualRectangle>(){{this
,oldRectangle}});}
internal void RaiseChange(DocumentChangeType changeType,object data)
{
RaiseChange(annotation,changeType,data);}
internal void RaiseChange(PdfAnnotation target,
DocumentChangeType changeType,object data)
{
// Changes made while updating, uninitialized or detached are never reported later, apart from the
// single AnnotationsChanged sent by EndUpdate.
if(isUpdating||!isInitialized||visualPage==null){return;}
// The change is identified by target's index in the page's annotation list and the page's index in
// the document; IndexOf gives -1 when target is not on the page.
var annotIndex=visualPage.Page.Annotations.IndexOf(target);
var annotDictionary=new
 Dictionary<PdfVisualAnnotation,int>(){{this,annotIndex}};
var pageDictionary=new AnnotationChange(changeType,annotDictionary,visualPage,visualPage
.Document.Pages.IndexOf(visualPage)){Data=data};
visualPage.Document.ProcessDocumentChange(pageDictionary,null);
}
internal virtual void ApplyMove(PdfVisualRectangle
 oldRectangle,PdfVisualRectangle newRectangle){}
/// <summary>
/// Finds the first closing delimiter, then the nearest opening one before it, and replaces the span
/// including both with the property value, repeating on the text after the closing delimiter.
/// Example: with an opening delimiter at 4 and a closing one at 10, the expression is
/// text.Substring(5,5), the output gains text[0..4) plus the value, and text becomes
/// text.Substring(11). When no closing delimiter remains, or none has an opening one before it, the
/// rest is appended unchanged.
/// </summary>
internal string ReplacePropertyExpressions(string text)
{
string result="";
while(true)
{
int start,end;
FindPropertyExpression(text,0,out start,out end);
if(start==-1||end==-1)break;
string propertyExpression=text.Substring(start+1,end-start-1);
string propertyValue=GetPropertyValue(propertyExpression);
result=result+text.Substring(0,start)+propertyValue;
text=text.Substring(end+1);
}
result+=text;
return result;
}
/// <summary>
/// Searches for the end first, then looks backward from it with LastIndexOf for the start; start
/// stays -1 when either delimiter is missing.
/// </summary>
private void FindPropertyExpression(string text,int startIndex,out int start,out int end)
{
start=-1;
end=text.IndexOf(DockingPaneScope.BatchBuildMethod(10213),startIndex);
if(end!=-1)
{start=text.LastIndexOf(DockingPaneScope.BatchBuildMethod(10216),end);}
}
/// <summary>
/// Text after the first separator is a format string used only for DateTime values. The part before
/// it, trimmed, is looked up as a public instance property on the annotation's runtime type.
/// Unknown names and null values give an empty string, and an empty format prints a date as
/// ToString() does.
/// </summary>
internal string GetPropertyValue(string expression)
{
string result="";
string format="";
int separatorIndex=expression.IndexOf(DockingPaneScope.BatchBuildMethod(10219));
if(separatorIndex!=-1)
{
format=expression.Substring(separatorIndex+1);
expression=expression.Substring(0,separatorIndex);
}
PropertyInfo property=annotation.GetType().GetProperty(expression.Trim(),
BindingFlags.Instance|BindingFlags.Public);
if(property!=null)
{
object value=property.GetValue(annotation,null);
if(value!=null)
{
if(value is DateTime)result=((DateTime)value).ToString(format);
else result=value.ToString();
}
}
return result;
}
/// <summary>
/// Collects markup wrappers on this page whose InReplyTo is this one; text annotations count only
/// when RebuildOptions is empty, which leaves those with options to FindReply.
/// </summary>
internal List<PdfVisualMarkupAnnotation> GetReplies()
{
var replies=new List<PdfVisualMarkupAnnotation>();
if(visualPage!=null)
{
foreach(var visualAnnotation in visualPage.VisualAnnotations)
{
var markupAnnotation=visualAnnotation as PdfVisualMarkupAnnotation;
if(markupAnnotation!=null&&markupAnnotation.InReplyTo==this)
{
var textAnnotation=markupAnnotation as PdfVisualTextAnnotation;
if(textAnnotation!=null)
{if(textAnnotation.RebuildOptions==""){replies.Add(markupAnnotation);}}
else{replies.Add(markupAnnotation);}
}
}
}
return replies;
}
/// <summary>
/// Follows SortConnection from this to the end of its chain. Then, if ListActivator finds a reply,
/// it follows SortConnection from that reply onward, and current ends on the last annotation
/// reached. The ListActivator reply itself is never returned, only its successors, and null comes
/// back when neither walk gets past this.
/// </summary>
internal PdfVisualTextAnnotation DetachDeployment()
{
PdfVisualAnnotation current=this;
PdfVisualTextAnnotation next=SortConnection();
while(next!=null){current=next;next=current.SortConnection();}
PdfVisualTextAnnotation other=ListActivator();
if(other!=null)
{
next=other.SortConnection();
while(next!=null){current=next;next=current.SortConnection();}
}
if(current==this)return null;
return current as PdfVisualTextAnnotation;
}
internal PdfVisualTextAnnotation SortConnection()
{
return FindReply(DockingPaneScope.BatchBuildMethod(10222));
}
internal PdfVisualTextAnnotation ListActivator()
{
return FindReply(DockingPaneScope.BatchBuildMethod(10235));
}
/// <summary>
/// Returns the first text reply to this on the page whose RebuildOptions equals options exactly, or
/// null when there is no page or no match.
/// </summary>
private PdfVisualTextAnnotation FindReply(string options)
{
if(visualPage!=null)
{
foreach(var visualAnnotation in visualPage.VisualAnnotations)
{
var markupAnnotation=visualAnnotation as PdfVisualMarkupAnnotation;
if(markupAnnotation!=null&&markupAnnotation.InReplyTo==this)
{
var textAnnotation=markupAnnotation as PdfVisualTextAnnotation;
if(textAnnotation!=null&&textAnnotation.RebuildOptions==options)
{return textAnnotation;}
}
}
}
return null;
}
/// <summary>
/// Starts from a default value and replaces it with the State text of the DetachDeployment result,
/// mapping one particular State value back to the default.
/// </summary>
internal string CopyEmulator()
{
string state=DockingPaneScope.BatchBuildMethod(9816);
PdfVisualTextAnnotation stateAnnotation=DetachDeployment();
if(stateAnnotation!=null)
{
state=stateAnnotation.State.ToString();
if(state==DockingPaneScope.BatchBuildMethod(10248))
{state=DockingPaneScope.BatchBuildMethod(9816);}
}
return state;
}
/// <summary>
/// Chooses the wrapper subclass from annotation.Type; any type not listed gets a plain
/// PdfVisualAnnotation.
/// </summary>
internal static PdfVisualAnnotation Create(PdfAnnotation annotation)
{
PdfVisualAnnotation visualAnnotation=null;
switch(annotation.Type)
{
case PdfAnnotationType.Text:
visualAnnotation=new PdfVisualTextAnnotation(annotation as PdfTextAnnotation);
break;
case PdfAnnotationType.FileAttachment:
visualAnnotation=new PdfVisualFileAttachmentAnnotation(annotation as PdfFileAttachmentAnnotation);
break;
case PdfAnnotationType.Circle:
visualAnnotation=new PdfVisualCircleAnnotation(annotation as PdfCircleAnnotation);
break;
case PdfAnnotationType.Square:
visualAnnotation=new PdfVisualSquareAnnotation(annotation as PdfSquareAnnotation);
break;
case PdfAnnotationType.CloudSquare:
visualAnnotation=new PdfVisualCloudSquareAnnotation(annotation as PdfCloudSquareAnnotation);
break;
case PdfAnnotationType.Link:
visualAnnotation=new PdfVisualLinkAnnotation(annotation as PdfLinkAnnotation);
break;
case PdfAnnotationType.RubberStamp:
visualAnnotation=new PdfVisualRubberStampAnnotation(annotation as PdfRubberStampAnnotation);
break;
case PdfAnnotationType.Line:
visualAnnotation=new PdfVisualLineAnnotation(annotation as PdfLineAnnotation);
break;
case PdfAnnotationType.Ink:
visualAnnotation=new PdfVisualInkAnnotation(annotation as PdfInkAnnotation);
break;
case PdfAnnotationType.Polyline:
visualAnnotation=new PdfVisualPolylineAnnotation(annotation as PdfPolylineAnnotation);
break;
case PdfAnnotationType.Polygon:
visualAnnotation=new PdfVisualPolygonAnnotation(annotation as PdfPolygonAnnotation);
break;
case PdfAnnotationType.CloudPolygon:
visualAnnotation=new PdfVisualCloudPolygonAnnotation(annotation as PdfCloudPolygonAnnotation);
break;
case PdfAnnotationType.TextMarkup:
visualAnnotation=new PdfVisualTextMarkupAnnotation(annotation as PdfTextMarkupAnnotation);
break;
case PdfAnnotationType.FreeText:
visualAnnotation=new PdfVisualFreeTextAnnotation(annotation as PdfFreeTextAnnotation);
break;
case PdfAnnotationType.Redaction:
visualAnnotation=new PdfVisualRedactionAnnotation(annotation as PdfRedactionAnnotation);
break;
default:
visualAnnotation=new PdfVisualAnnotation(annotation);
break;
}
return visualAnnotation;
}
}
/// <summary>Defines a collection of <see cref="PdfVisualAnnotation"/> objects associated 
/// with a single <see cref="PdfVisualPage"/>.</summary>
public class PdfVisualAnnotationCollection: Collection<PdfVisualAnnotation>
{
/// <summary>
/// The page whose Page.Annotations list is kept aligned index for index with this collection.
/// </summary>
readonly PdfVisualPage page;
/// <summary>
/// Only InsertItem checks this flag; removals and clears always notify.
/// </summary>
private bool suppressNotifications;
internal PdfVisualAnnotationCollection(PdfVisualPage
 page){this.page=page;}
internal bool SuppressNotifications{get{return suppressNotifications;}set{suppressNotifications=value;}}
/// <summary>Inserts a new annotation to this collection.</summary>
/// <param name="index">Index at which annotation should be inserted.</param>
/// <param name="item">Annotation to insert.</param>
protected override void InsertItem(int index,PdfVisualAnnotation item)
{
if(item==null)throw new ArgumentNullException("item");
// The underlying annotation is added to the page at the same index only when its Page is null;
// otherwise only the wrapper is added.
base.InsertItem(index,item);
item.VisualPage=page;item.SequenceNumber
=page.Document==null?0:page.Document.
GetNextId();
// insert to the page annotation list.
if(item.Annotation.Page==null){page.Page.Annotations.Insert
(index,item.Annotation);}
if(!suppressNotifications)
{
if(page.Document!=null)
{
var dictionary=new Dictionary<PdfVisualAnnotation,int>{{item,index}};
page.Document.ProcessDocumentChange(new
 AnnotationChange(DocumentChangeType.AnnotationsAdded,dictionary,page,page.
Document.Pages.IndexOf(page)),null);
}
}
}
/// <summary>Removes annotation from this collection.</summary>
protected override void RemoveItem(int index)
{
// Captured before removal so the notice can name the removed wrapper; the page list is cut at the
// same index, relying on both lists staying aligned.
var annotation=Items[index];
// remove from the item collection.
base.RemoveItem(index);
// remove the annotation from the page.
page.Page.Annotations.RemoveAt(index);if(page.
Document!=null)
{
var dictionary=new
 Dictionary<PdfVisualAnnotation,int>{{annotation,index}};
page.Document.ProcessDocumentChange(new
 AnnotationChange(DocumentChangeType.AnnotationsRemoved,dictionary,page,
page.Document.Pages.IndexOf(page)),null);
}
}

/// <summary>
/// A replacement is a remove followed by an insert, so listeners get AnnotationsRemoved and then
/// AnnotationsAdded unless notifications are suppressed.
/// </summary>
protected override void SetItem(int index,PdfVisualAnnotation item)
{
RemoveItem(index);InsertItem(index,item);
}
/// <summary>Clears all items in this collection.</summary>
protected override void ClearItems()
{
// The removal notice carries null data instead of a per-annotation map.
base.ClearItems();
page.Page.Annotations.Clear();if(page.
Document!=null)
{
page.Document.ProcessDocumentChange(new
 AnnotationChange(DocumentChangeType.AnnotationsRemoved,null,page,
page.Document.Pages.IndexOf(page)),null);
}
}
/// <summary>
/// Empties only the wrapper list and leaves the page's annotation list and listeners untouched.
/// </summary>
internal void ClearVisualItems()
{base.ClearItems();}

/// <summary>
/// For each markup wrapper whose underlying annotation has InReplyTo set, finds the first wrapper
/// here around that target and sets the wrapper-level InReplyTo; when no wrapper matches, the link
/// is left unchanged.
/// </summary>
internal void LinkReplies()
{
foreach(var annotation in this)
{
var markupAnnotation=annotation as PdfVisualMarkupAnnotation;
if(markupAnnotation!=null)
{
// ReplyMatcher holds the current markup, so its IsReplyTarget method can serve as the
// FirstOrDefault predicate.
var replyMatcher=new ReplyMatcher();
replyMatcher.markup=markupAnnotation.Annotation as PdfMarkupAnnotation;
if(replyMatcher.markup.InReplyTo!=null)
{
var replyToAnnotation=this.FirstOrDefault(replyMatcher.IsReplyTarget)
as PdfVisualMarkupAnnotation;
if(replyToAnnotation!=null)
{markupAnnotation.InReplyTo=replyToAnnotation;}
}
}
}
}
/// <summary>Removes the specified annotations.</summary>
/// <param name="annotations">Annotations to remove.</param>
public void Remove(IEnumerable<PdfVisualAnnotation> annotations)
{
// Dictionary.Add throws on a duplicate annotation in the input, before anything has been removed.
var annotationDictionary=new Dictionary<PdfVisualAnnotation,int>();
foreach(PdfVisualAnnotation annotation in annotations)
{annotationDictionary.Add(annotation,IndexOf(annotation));}
var indices=new int[annotationDictionary.Count];
// The sorted indices are removed from highest to lowest, so each removal leaves the lower indices
// valid; for indices 2 and 5, 5 goes first. base.RemoveItem sends no per-item notice, so a single
// AnnotationsRemoved maps every annotation to its original index.
annotationDictionary.Values.CopyTo(indices,0);Array.Sort(indices);for(int i=
indices.Length-1;i>=0;i--)
{
base.RemoveItem(indices[i]);
// remove the annotation from the page.
page.Page.Annotations.RemoveAt(indices[i]);}

if(page.Document!=null)
{
page.Document.ProcessDocumentChange(new
 AnnotationChange(DocumentChangeType.AnnotationsRemoved,annotationDictionary,page,
page.Document.Pages.IndexOf(page)),null);
}
}
#region internal and private methods.
/// <summary>
/// Swaps the first wrapper whose underlying annotation is the widget's for the widget through
/// SetItem, which raises removed and added notices, and returns whether such a wrapper was found.
/// </summary>
internal bool ReplaceWithWidget(PdfVisualFieldWidget widget)
{
bool isFieldFound=false;
for(int i=0;i<Count;i++)
{
if(this[i].Annotation==widget.Annotation)
{
// replace annotation in visual collection.
this.SetItem(i,widget);widget.VisualPage=this
.page;isFieldFound=true;
break;
}
}
return isFieldFound;
}
#endregion
sealed class ReplyMatcher
{public PdfMarkupAnnotation markup;
internal bool IsReplyTarget(PdfVisualAnnotation candidate){return
candidate.Annotation==this.markup.InReplyTo;}}
}
#region Annotations Markup
/// <summary>Defines a circle/ellipse annotation which is markup annotation.</summary>
public class PdfVisualCircleAnnotation: PdfVisualMarkupAnnotation
{
PdfCircleAnnotation circle=null;
public PdfVisualCircleAnnotation(PdfCircleAnnotation
 annotation):base(annotation)
{
circle=annotation as PdfCircleAnnotation;
	requiresUpdatedAppearanceOnSizeChange = true;
}
#region Public Properties
/// <summary>Gets or sets the interior color of this PdfCircleAnnotation.</summary>
public PdfColor InteriorColor
{
get{return circle.InteriorColor;}
set{circle.InteriorColor=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}

/// <summary>Gets or sets the border style of this PdfCircleAnnotation.</summary>
public PdfAnnotationBorder Border
{
get{return circle.Border;}
set{circle.Border=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}
#endregion
}
/// <summary>Defines a cloud polygon annotation which is markup annotation.</summary>
public class PdfVisualCloudPolygonAnnotation: PdfVisualPolygonAnnotation
{
public PdfVisualCloudPolygonAnnotation(PdfCloudPolygonAnnotation
 annotation):base(annotation){}
#region properties
public int Intensity
{
get{return ((PdfCloudPolygonAnnotation)annotation).Intensity;}
set{((PdfCloudPolygonAnnotation)annotation).Intensity=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}
#endregion
}
public class PdfVisualCloudSquareAnnotation:
 PdfVisualSquareAnnotation
{
PdfCloudSquareAnnotation cloudSquare;
public PdfVisualCloudSquareAnnotation(PdfCloudSquareAnnotation
 annotation):base(annotation)
{
cloudSquare=annotation;
requiresUpdatedAppearanceOnSizeChange = true;
}
#region properties
public int Intensity
{
get{return cloudSquare.Intensity;}
set{cloudSquare.Intensity=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}
#endregion
}
/// <summary>Defines a file attachment annotation which is markup annotation.</summary>
public class PdfVisualFileAttachmentAnnotation: PdfVisualMarkupAnnotation
{
PdfFileAttachmentAnnotation fileAttachment=null;
public PdfVisualFileAttachmentAnnotation(PdfFileAttachmentAnnotation
 annotation):base(annotation)
{
fileAttachment=annotation as PdfFileAttachmentAnnotation;
requiresUpdatedAppearanceOnSizeChange = true;
}
/// <summary>
/// IconName raises only when the name changes, while the color setters raise on every assignment.
/// </summary>
public string IconName
{
get{return fileAttachment.IconName;}
set
{
	if(value != this.IconName)
	{
		fileAttachment.IconName = value;
		RaiseChange(DocumentChangeType.AnnotationsChanged,null);
	}
}
}

public PdfColor InteriorColor
{
get{return fileAttachment.InteriorColor;}
set{fileAttachment.InteriorColor=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}

public PdfColor OutlineColor
{
get{return fileAttachment.OutlineColor;}
set{fileAttachment.OutlineColor=value;
RaiseChange(DocumentChangeType.AnnotationsChanged,null);}
}

public PdfPoint Location
{
get{return fileAttachment.Location;}
set{if(value==null)
{throw new System.ArgumentNullException("value");}
// Moving through VisualRectangle to a 20×20 rectangle at the point raises a move or resize notice
// rather than AnnotationsChanged.
VisualRectangle=new PdfVisualRectangle(value.X,value.Y,20,20);
}
}

/// <summary>
/// Payload, FileName and Description write through without raising any change notice.
/// </summary>
public byte[] Payload
{
get{return fileAttachment.Payload;}
set{fileAttachment.Payload=value;}
}

public string FileName
{
get{return fileAttachment.FileName;}
set{fileAttachment.FileName=value;}
}

public int Size{get{return Payload.Length;}}

public string Description
{
get{return fileAttachment.Description;}
set{fileAttachment.Description=value;}
}
}
#endregion
}
