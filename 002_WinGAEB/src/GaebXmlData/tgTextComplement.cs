/*
 * Holds one GAEB text complement (a caption, a body and a tail, plus a label, a kind and an Empty
 * flag) and turns it into display markup, plain strings, fixed-width lines, or reduced and
 * separated copies. Create builds an instance from a GAEB90Node by splitting its children's text
 * at apostrophes: the text before the quote marks becomes the caption, the text between them the
 * body, and the text after them the tail. MarkupElements is the only method that fills the private
 * bidder markup list. So BidderComplementIsFilled, and through it the Empty handling in Separate,
 * can report true only after MarkupElements has run on the same instance. The Bidder kind changes
 * most outputs: its body becomes editable spans, is wrapped in bc tags or apostrophes, and is
 * padded with dots to a line length.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using WinGAEB.Baum;

namespace GaebXmlData {
    
    
    /// <summary>
    /// Serialized by XmlSerializer through the public properties below, so the private bidder
    /// markup list never reaches the XML.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgTextComplement : IXml2Markup {
        
        /// <summary>
        /// Editable markup built by MarkupElements for a bidder complement. Neither constructor
        /// copies it, so a copy starts with null here, and BidderComplementIsFilled returns false
        /// on that copy until MarkupElements runs on it.
        /// </summary>
        private WinGAEB.ValidityGroupOr _bidderComplementMarkup;

        private tgMLText complCaptionField;
        
        /// <summary>
        /// Holds either a tgComplBodyDec or a tgComplBodyInt, matching the two element names on
        /// Item; the copying methods duplicate only those two types and leave the item null for
        /// anything else.
        /// </summary>
        private System.Object itemField;
        
        private tgMLText complBodyField;
        
        private tgMLText complTailField;
        
        private string markLblField;

        private tgTextComplementKind kindField;

        private tgYes emptyField;

        /// <summary>
        /// When false, XmlSerializer leaves the Empty attribute out, following its XxxSpecified
        /// convention.
        /// </summary>
        private bool emptyFieldSpecified;
        
        private string artChrIdentField;
        
        /// <summary>
        /// Builds the display markup in the order caption, body, tail, skipping any part that is
        /// null. Each part contributes its own tgMLText markup, except a bidder body in the
        /// editable case handled below.
        /// </summary>
        public List<WinGAEB.MarkupElement> MarkupElements( WinGAEB.InfoClass parentInfo )
        {
            List<WinGAEB.MarkupElement> result=new List<WinGAEB.MarkupElement>();
            if ( ComplCaption != null )
            {
                result.AddRange( ComplCaption.MarkupElements( parentInfo ) );
            }
            // The editable path applies only to a bidder complement while no editable DA86 file is
            // loading and outside an up/down category. A missing body, or a body without items, is
            // first given one empty span, so the bidder always gets at least one input field.
            if ( Kind == tgTextComplementKind.Bidder && !WinGAEB.WinGAEBGlobals.LoadingEditableDA86 && !parentInfo.PartOfUpDownBoqCtgy )
            {
                if ( ComplBody == null )
                {
                    ComplBody=new tgMLText();
                }
                if ( ComplBody.Items == null )
                {
                    ComplBody.Items=new Object[] { tgspan.NewSpan( "" ) };
                }
                if ( ComplBody != null && ComplBody.Items != null )
                {
                    _bidderComplementMarkup=new WinGAEB.ValidityGroupOr();
                    bool firstLine=true;
                    // aufeinanderfolgende Spans werden zusammengezogen
                    ComplBody.MeltSpans();
                    // The element list, the style list and the setter functions are walked in
                    // step, so the nth span gets the nth style and the nth setter. The styles and
                    // setters must therefore come in the same order and be at least as many as the
                    // elements.
                    List<string> editableElements=ComplBody.EditableElements( parentInfo );
                    List<string> editableElementStyles=ComplBody.EditableElementStyles( parentInfo );
                    var eEStylesEnumerator=editableElementStyles.GetEnumerator();
                    var funcsEnumerator=ComplBody.SetterFunctions().GetEnumerator();
                    foreach ( String editableElement in editableElements )
                    {
                        funcsEnumerator.MoveNext();
                        eEStylesEnumerator.MoveNext();
                        // A br goes before every span except the first, so three editable elements
                        // give span, br, span, br, span.
                        if ( firstLine )
                        {
                            firstLine=false;
                        }
                        else
                        {
                            WinGAEB.MarkupElement newLine=new WinGAEB.MarkupElement( WinGAEB.ElementType.br );
                            _bidderComplementMarkup.Add( newLine );
                        }
                        WinGAEB.BidirectionalMarkupElement be=null;
                        if ( parentInfo.PartOfUpDownBoqCtgy ) 
                        {
                            be=WinGAEB.BidirectionalMarkupElement.TextSpan( editableElement, 
                              funcsEnumerator.Current, WinGAEB.GaebInputFieldType.BidderComplement );
                        }
                        else
                        {
                            be=WinGAEB.EditableMarkupElement.TextSpan( editableElement, 
                              funcsEnumerator.Current, WinGAEB.GaebInputFieldType.BidderComplement );
                        }
                        be.Style=eEStylesEnumerator.Current;
                        _bidderComplementMarkup.Add( be );
                    }
                    // The same list stays in _bidderComplementMarkup, where
                    // BidderComplementIsFilled later looks for filled content.
                    result.AddRange(_bidderComplementMarkup);
                } 
                else 
                {
                    StringHelper.ShowError( "Textergänzung mit leerem Body obwohl einer angelegt wurde!", ErrorLevel.Error, ErrorAudience.Internal );
                }
            } 
            else if ( ComplBody != null )
            {
                // In every other case the body's own markup is used, so a bidder complement read
                // during DA86 loading shows as plain text.
                result.AddRange( ComplBody.MarkupElements( parentInfo ) ); 
            }
            if ( ComplTail != null )
            {
                result.AddRange( ComplTail.MarkupElements( parentInfo ) );
            }
            return result;
        }

        /// <summary>
        /// Returns the caption, body and tail strings in that order, skipping each missing part.
        /// Caption and tail also need Items to be set, while the body is used whenever it exists.
        /// For a bidder, the body strings are enclosed between a bc start tag carrying MarkLbl and
        /// a closing bc tag.
        /// </summary>
        public List<String> Strings( WinGAEB.LoadStatistics.LoadStatistics loadStatistics, String oz )
        {
            List<String> result=new List<String>();
            if ( ComplCaption != null && ComplCaption.Items != null )
            {
                result.AddRange( ComplCaption.Strings() );
            }
            if ( ComplBody != null )
            {
                if ( kindField == tgTextComplementKind.Bidder ) // <bc.. wird nur geschrieben wenn es der Bieter ist
                {
                    // With MarkLbl "3" this adds <bc lbl=3>, with the label unquoted; a null label
                    // gives <bc lbl=>.
                    String bc=String.Format( "<bc lbl={0}>", markLblField );
                    result.Add( bc );
                }
                result.AddRange( ComplBody.Strings() );
                if ( kindField == tgTextComplementKind.Bidder ) 
                {
                    result.Add( "</bc>" );
                }
            }
            if ( ComplTail != null && ComplTail.Items != null )
            {
                result.AddRange( ComplTail.Strings() );
            }
            return result;
        }

        /// <summary>
        /// Fuses the whole complement into a single string, returned as a one-element list.
        /// Caption, body and tail are each fused by StringListFusion, and a space is added between
        /// caption and body and between body and tail where missing. For caption "Fabrikat", bidder
        /// body "ABC" and tail "oder gleichwertig", the parts join to Fabrikat 'ABC' oder
        /// gleichwertig.
        /// </summary>
        public List<String> StringsShortVersion( WinGAEB.LoadStatistics.LoadStatistics loadStatistics, String oz )
        {
            List<string> result=new List<string>();
            string captionString="";
            if ( ComplCaption?.Items!=null )
            {
                captionString=StringHelper.StringListFusion(ComplCaption.Strings());
                if ( !string.IsNullOrEmpty(captionString) && !captionString.EndsWith(" ")) 
                {
                    captionString=captionString+" ";
                }
            }
            // The apostrophes are added whenever a bidder body exists, even if it fuses to
            // nothing, which gives '' between caption and tail.
            string aosterisksIfParent="";
            string bodyString="";
            string tailString="";
            if ( ComplBody!=null )
            {
                if ( Kind==tgTextComplementKind.Bidder ) // Hochkommata nur, wenn es der Bieter ist
                {
                    aosterisksIfParent="'";
                }
                bodyString=  StringHelper.StringListFusion(ComplBody.Strings()) ;
            }
            if ( ComplTail!=null && ComplTail.Items!=null )
            {
                tailString=StringHelper.StringListFusion(ComplTail.Strings()) ;
                if (!string.IsNullOrEmpty(tailString) && !tailString.StartsWith(" "))
                {
                    tailString=" "+tailString;
                }
            }
            result.Add( captionString+aosterisksIfParent+bodyString+aosterisksIfParent+tailString);
            return result;
        }


        /// <summary>
        /// Takes over a copy of the body of x84 when that body fuses to non-empty text, then
        /// reports through HasValidContent whether the new body holds real content. Caption, tail,
        /// label and kind stay unchanged. A null x84, or one whose body is missing or empty, leaves
        /// this instance as it is and returns false.
        /// </summary>
        public Boolean Merge( tgTextComplement x84, WinGAEB.LoadStatistics.LoadStatistics loadStatistics )
        {
            Boolean result=false;
            if ( x84==null ) 
            {
                return result;
            }
            if ( x84.ComplBody!=null && !String.IsNullOrEmpty( StringHelper.StringListFusion( x84.ComplBody.Strings() ) ) )
            {
                ComplBody=new tgMLText( x84.ComplBody );
                result=HasValidContent();
            }
            return result;
        }

        /// <summary>
        /// Fuses the body text and trims apostrophes, spaces, tabs, double quotes and dots from
        /// both ends; only text left over counts as content. So a body made only of quotes and
        /// dots, such as '.........', gives false, while 'A.' leaves A and gives true. ComplBody
        /// must be set before this is called, since Strings is called on it directly.
        /// </summary>
        public Boolean HasValidContent()
        {
            Boolean result=false;
            String rawText=StringHelper.StringListFusion(this.complBodyField.Strings(), true,false);
            string rawText2=rawText.Trim(new Char[] { '\'',' ','\t','\"','.'});
            result=rawText2.Length>0;
            return result;
        }

        /// <summary>
        /// True only for a bidder complement while no editable DA86 file is loading. This is the
        /// same condition under which MarkupElements builds editable spans, which additionally
        /// requires that the parent is not part of an up/down category.
        /// </summary>
        public Boolean WantMerge()
        {
            return Kind==tgTextComplementKind.Bidder && !WinGAEB.WinGAEBGlobals.LoadingEditableDA86;
        }

        /// <summary>
        /// Builds a new complement holding only the item, body, label, kind, Empty state and
        /// ArtChrIdent; caption and tail are not carried over. When the body exists and the bidder
        /// markup holds filled content, EmptySpecified is cleared so the Empty attribute is not
        /// written; otherwise Empty and EmptySpecified are copied unchanged. The filled check
        /// depends on MarkupElements having run on this instance.
        /// </summary>
        public tgTextComplement Separate( Boolean reduced )
        {
            tgTextComplement result=new tgTextComplement();
            if ( itemField!=null )
            {
                if ( itemField is tgComplBodyDec )
                {
                    result.itemField=new tgComplBodyDec( itemField as tgComplBodyDec );
                }
                else if ( itemField is tgComplBodyInt )
                {
                    result.itemField=new tgComplBodyInt( itemField as tgComplBodyInt );
                }
            }
            if ( complBodyField!=null )
            {
                result.complBodyField=new tgMLText( complBodyField );
            }
            if ( markLblField!=null )
            {
                result.markLblField=markLblField;
            }
            result.kindField=kindField;
            if ( complBodyField!=null && BidderComplementIsFilled() )
            {
                result.emptyFieldSpecified=false;
            }
            else
            {
                result.emptyField=emptyField;
                result.emptyFieldSpecified=emptyFieldSpecified;
            }
            if ( artChrIdentField!=null )
            {
                result.artChrIdentField=artChrIdentField;
            }
            return result;
        }

        /// <summary>
        /// Passes a DA90 import line to the body only for a bidder complement that has a body, and
        /// only when the imported text is not null. Returns the body's report of whether the text
        /// changed, and false whenever the line is not passed on.
        /// </summary>
        public bool ImportDA90Line( WinGAEB.Import.SingleBidderComplement importItem )
        {
            bool textChanged = false;
            if ( this.kindField == tgTextComplementKind.Bidder && importItem.Text != null && this.complBodyField != null ) 
            {
                textChanged = this.complBodyField.ImportDA90Line( importItem ) ;
            }
            return textChanged;
        }

        /// <summary>
        /// Scans the markup built by MarkupElements, including the br separators, and stops at the
        /// first element whose content is filled. Before MarkupElements has run, or when it built
        /// nothing, the result is false.
        /// </summary>
        public bool BidderComplementIsFilled()
        {
            bool result = false; 
            if ( _bidderComplementMarkup != null && _bidderComplementMarkup.Count > 0 )
            {
                foreach ( WinGAEB.MarkupElement me in _bidderComplementMarkup )
                {
                    if ( me.ContentIsFilled )
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one bidder text complement from the children of a GAEB90Node, taking lines until
        /// the complement closes, and marks each used child as consumed so later calls skip it.
        /// Returns null when there are no children or no body line was found. Every body line
        /// becomes its own entry in the body, together with a style string.
        /// </summary>
        public static tgTextComplement Create( GAEB90Node src, WinGAEB.LoadStatistics.LoadStatistics loadStatistics ) 
        {
            tgTextComplement result = null;
            if ( src.Children != null && src.Children.Count > 0 )
            {
                string lbl = null ;
                string startString = "";
                List<string> complBodyList = new List<string>();
                List<string> complBodyStyles = new List<string>();
                string endString = "";
                bool tooManyDoubleLines = false;
                foreach ( GAEB90Node node in src.Children )
                {
                    bool complement_found = false;
                    // Children already consumed, for example by an earlier complement in the same
                    // node, are skipped without ending the loop.
                    if ( ! node.Consumed )
                    {
                        // Any unconsumed child whose complement kind is not B ends the search at
                        // once and is not consumed.
                        if ( node.TextComplementKind() != "B" )
                        {
                            complement_found = true;
                        } 
                        else 
                        {
                            String txt = node.Text();
                            String tcn = node.TextComplementNo();
                            if ( txt != null && txt.Length > 0 )
                            {
                                // The number of parts is the number of apostrophes plus one. A
                                // line with none continues the body, one apostrophe opens or
                                // closes the complement, two open and close it on the same line,
                                // and more are reported as an error.
                                String[] parts= txt.Split('\'');
                                switch (  parts.Length ) 
                                {
                                case  1:
                                    // keine Hochkommata
                                    if ( lbl != null ) 
                                    {
                                        // dies ist nicht die erste -> diese und alle folgenden textmerkmale 
                                        //   rücken nach vorne
                                        complBodyList.Add( parts[0] );
                                        // Continuation lines get the full MaxLength of 53, while a
                                        // first body line gets 53 minus the caption length.
                                        complBodyStyles.Add(String.Format("MaxLength:{0};font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";",53));
                                        node.Consumed=true;
                                    } 
                                    else 
                                    {
                                        // vor dem Anfang der Bietertextergänzung: wird hier ignoriert
                                        node.IgnoreBidderTextComplementKind=true;
                                    }
                                    break;
                                case 2 :
                                    if ( lbl != null ) 
                                    {
                                        // erste schon verbraucht -> das muss der Close sein
                                        endString=parts[1];
                                        complBodyList.Add( parts[0] );
                                        complBodyStyles.Add(String.Format("MaxLength:{0};font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";",53));
                                        node.Consumed=true;
                                        // Closing the complement ends the loop after this child.
                                        complement_found=true;
                                    } 
                                    else 
                                    {
                                        // man startet mit der Überschrift, daher gehört hier
                                        // der erste Teil zum Anfangstring
                                        lbl=tcn;
                                        startString= parts[0];
                                        complBodyList.Add( parts[1] );
                                        // An opening line such as Typ 'AB splits into "Typ " and
                                        // "AB", so the label comes from this line, the caption has
                                        // 4 characters, and the body line gets MaxLength:49.
                                        complBodyStyles.Add(String.Format("MaxLength:{0};font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";",
                                            53-startString.Length));
                                        node.Consumed=true;
                                    }
                                    break;
                                // Two apostrophes hold the whole complement on one line. This sets
                                // label, caption and tail even when an earlier line had opened
                                // one, while body lines gathered before are kept.
                                case 3 :
                                    lbl=tcn;
                                    // 3 parts: 1) Anfangstring 2) body 3) Endstring
                                    startString=parts[0];
                                    complBodyList.Add( parts[1] );
                                    // For the line Fabrikat: 'ABC' the parts are "Fabrikat: ",
                                    // "ABC" and an empty tail, so the body line gets MaxLength
                                    // 53-10=43.
                                    complBodyStyles.Add(String.Format("MaxLength:{0};font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";",
                                        53-startString.Length));
                                    endString= parts[2];
                                    complement_found=true;
                                    node.Consumed=true;
                                    break;
                                // Lines with three or more apostrophes are neither consumed nor
                                // used to end the loop. Only the first such line in one call
                                // raises warning W2192, which goes to the award messages of
                                // loadStatistics.
                                default:
                                    if (!tooManyDoubleLines)
                                    {
                                        tooManyDoubleLines = true;
                                        string warningMessage=String.Format("Die Bietertextergänzung '{0}' enthält zu viele Hochkommata", tcn) ;
                                        WinGAEB.LoadStatistics.tMessageSource source=null;
                                        // When the traversed data has at least 80 characters, the
                                        // six characters from index 74 become the line reference
                                        // of the message; shorter or empty data gives a message
                                        // without a source.
                                        string pseudoPath = src.TraversedData();
                                        if ( ! String.IsNullOrEmpty(pseudoPath) && pseudoPath.Length >= 80 )
                                        { 
                                            string oz=pseudoPath.Substring(74,6);
                                            source = new  WinGAEB.LoadStatistics.tMessageSource();
                                            source.LineNo =oz;
                                        }
                                        WinGAEB.LoadStatistics.tMessage msg = new WinGAEB.LoadStatistics.tMessage("W2192", "GAEB_DA_XML.Convert",
                                            "GaebXmlData.tgTextComplement", "Create()", "Warning", "Bietertextergänzung fehlerhaft",
                                            warningMessage , source);
                                        loadStatistics.MessagesAward.AddWarning(msg);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    if ( complement_found ) 
                    {
                        break;
                    }
                }
                // Caption and tail are always created with the fixed-length font style, even when
                // empty, so a complement built here has all three parts set.
                if ( complBodyList.Count > 0 )
                {
                    result=new tgTextComplement();
                    result.MarkLbl=lbl;
                    result.ComplCaption=new tgMLText( startString,  "font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";" );
                    result.ComplBody=new tgMLText( complBodyList,complBodyStyles ) ;
                    result.ComplTail=new tgMLText( endString,  "font-family:" + WinGAEB.MarkupElement.FIXED_LENGTH_FONT + ";" );
                }
            }
            return result;
        }

        /// <summary>
        /// Gathers reference number (field MarkLbl) and content (one line per non-empty body string) 
        /// </summary>
        /// <param name="loadStatistics">not used</param>
        /// <param name="oz"></param>
        /// <returns>TextComplementLine(MarkLbl,content) for each body line; empty list if there is none</returns>
        public List<TextComplementLine> BidderComplements( WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string oz )
        {
            // Only a bidder complement with a body yields lines; for any other kind the list stays
            // empty.
            List<TextComplementLine> result=new List<TextComplementLine>();
            if ( kindField == tgTextComplementKind.Bidder && ComplBody != null )
            {
                String label= MarkLbl;
                string startText=null;
                List<String> complBodyStrings=new List<String>();
                string endText=null;
                if ( ComplCaption!=null && ComplCaption.Items!=null )
                {
                    startText=StringHelper.StringListFusion(ComplCaption.Strings());
                }
                if ( ComplBody != null )
                {
                    List<String> temp=ComplBody.Strings();
                    if ( temp != null && temp.Count > 0 ) 
                    {
                        foreach ( string str in temp )
                        {
                            // Empty strings and bare <br> entries are dropped, so line breaks
                            // inside the body do not produce lines of their own.
                            if ( str != null && str.Length > 0 && str != "<br>") 
                            {
                                complBodyStrings.Add( str );
                            }
                        }
                    }
                }
                if ( ComplTail!=null && ComplTail.Items!=null )
                {
                    endText=StringHelper.StringListFusion(ComplTail.Strings());
                }

                if ( complBodyStrings.Count > 0 ) 
                {
                    int index=1;
                    bool first=true;
                    foreach ( string complBodyString in complBodyStrings ) 
                    {
                        // The caption and an apostrophe go before the first line, and an
                        // apostrophe and the tail go after the last. A single body line gets both,
                        // so caption "Typ ", body "AB" and an empty tail give Typ 'AB; a missing
                        // caption or tail adds only the apostrophe.
                        bool first_last=( complBodyStrings.Count == index );
                        string combinedLine=complBodyString;
                        if ( first ) 
                        {
                            combinedLine=startText+"'"+complBodyString;
                            first=false;
                        }
                        if ( first_last ) 
                        {
                            combinedLine=combinedLine+"'"+endText;
                        }
                        ++index;
                        TextComplementLine item=new TextComplementLine(label,combinedLine) ;
                        result.Add( item );
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Lays the complement out as fixed-width lines, one TextComplementLine per body line, each
        /// labelled with MarkLbl. Caption, body and tail are each wrapped to lineLength by
        /// StringListConversion. A missing or empty caption or tail becomes one empty line, and a
        /// missing or empty body becomes the placeholder '............'. Only the first caption
        /// line and the first tail line are ever used.
        /// </summary>
        public List<TextComplementLine> TextComplements( WinGAEB.LoadStatistics.LoadStatistics loadStatistics, string oz, int lineLength, Boolean withContent=false )
        {
            List<TextComplementLine> result=new List<TextComplementLine>();
            string label=MarkLbl;
            List<String> startText=new List<String>();
            List<String> complBodyStrings=new List<String>();
            List<String> endText=new List<String>();
            if ( ComplCaption?.Items!=null )
            {
                startText=StringHelper.StringListConversion(ComplCaption.Strings(),  lineLength, loadStatistics);
                if ( startText.Count == 0 ) 
                {
                    startText.Add("");
                }
            }
            else
            {
                startText.Add("");
            }
            if ( ComplBody != null )
            {
                complBodyStrings=StringHelper.StringListConversion( ComplBody.Strings(), lineLength, loadStatistics);
                if ( complBodyStrings.Count == 0 ) 
                {
                    complBodyStrings.Add( "'............'");
                }
            }
            else
            {
                complBodyStrings.Add( "'............'");
            }
            if ( ComplTail?.Items!=null )
            {
                endText=StringHelper.StringListConversion(ComplTail.Strings(),lineLength, loadStatistics);
                if ( endText.Count == 0 ) 
                {
                    endText.Add("");
                }
            }
            else
            {
                endText.Add("");
            }

            if ( complBodyStrings.Count > 0 ) 
            {
                int index=1;
                bool first=true;
                foreach ( string complBodyItem in complBodyStrings )
                {
                    bool first_last=( complBodyStrings.Count == index ) ;
                    string combinedLine="";
                    // A bidder line is fitted to exactly lineLength. The first line loses room for
                    // the caption plus an apostrophe, the last loses room for the tail plus an
                    // apostrophe, and the rest is the field. With lineLength 20, caption "Typ" and
                    // an empty tail on a single line, freeSpace is 20-4-1=15, giving Typ' plus 15
                    // characters plus ', 20 characters in all.
                    if ( Kind == tgTextComplementKind.Bidder )
                    {
                        int freeSpace=lineLength;
                        if ( first )
                        {
                            freeSpace-=startText.First().Length+1;
                        }
                        if ( first_last ) 
                        {
                            freeSpace-=endText.First().Length+1;
                        }
                        String fillString;
                        // With withContent, the body text is padded with dots and cut to
                        // freeSpace, so longer text is truncated; without it, the body text is not
                        // shown and the field is all dots. A negative freeSpace gives an empty
                        // field in both cases.
                        if (withContent) 
                        {
                            fillString="";
                            for ( int i=0; i<freeSpace; ++i )
                            {
                                fillString+=".";
                            }
                            combinedLine=complBodyItem+fillString;
                            combinedLine=combinedLine.Substring(0,Math.Max(freeSpace,0));
                        } 
                        else 
                        {
                            for ( int i=0; i<freeSpace; ++i )
                            {
                                combinedLine+=".";
                            }
                        }

                        if ( first ) 
                        {
                            combinedLine=startText.First()+"'"+combinedLine;
                            first=false;
                        }
                        if ( first_last ) 
                        {
                            combinedLine=combinedLine+"'"+endText.First();
                        }
                    }
                    else
                    {
                        // completes sind, wenn nicht isBidder, offen! ('loser' Wert)
                        combinedLine=complBodyItem;
                        // A non-bidder line gets apostrophes only if it contains none already, so
                        // a body line that carries its own quote marks is not quoted twice.
                        bool mergeCompleteChars=(! complBodyItem.Contains( '\'' ));
                        if ( first ) 
                        {
                            combinedLine=startText.First()+(mergeCompleteChars?"'":"")+combinedLine;
                            first=false;
                        }
                        if ( first_last ) 
                        {
                            combinedLine=combinedLine+(mergeCompleteChars?"'":"")+endText.First();
                        }
                    }            
                    ++index;
                    TextComplementLine item=new TextComplementLine(label,combinedLine) ;
                    result.Add( item );
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a copy in which caption, body and tail are replaced by their reduced forms from
        /// tgMLText.GetReducedXML. Item, label, kind, Empty state and ArtChrIdent are copied as
        /// they are, and the bidder markup is not carried over.
        /// </summary>
        public tgTextComplement GetReducedXML(WinGAEB.LoadStatistics.LoadStatistics loadStatistics, String oz)
        {
            tgTextComplement result = new tgTextComplement();
            if (complCaptionField != null)
            {
                result.complCaptionField = this.complCaptionField.GetReducedXML(loadStatistics, oz, false);
            }
            if (itemField != null)
            {
                if (itemField is tgComplBodyDec)
                {
                    result.itemField = new tgComplBodyDec(itemField as tgComplBodyDec);
                }
                else if (itemField is tgComplBodyInt)
                {
                    result.itemField = new tgComplBodyInt(itemField as tgComplBodyInt);
                }
            }
            if (complBodyField != null)
            {
                result.complBodyField = ComplBody.GetReducedXML(loadStatistics, oz, false);
            }
            if (complTailField != null)
            {
                result.complTailField = ComplTail.GetReducedXML(loadStatistics, oz, false);
            }
            result.markLblField = markLblField;
            result.kindField = kindField;
            result.emptyField = emptyField;
            result.emptyFieldSpecified = emptyFieldSpecified;
            result.artChrIdentField = artChrIdentField;

            return result;
        }

        /// <summary>
        /// Compares MarkLbl with sID by ordinal string equality, without looking at the kind; two
        /// null values also count as a match.
        /// </summary>
        public bool HasBidderComplement( String sID )
        { 
            bool result = false;
            if ( MarkLbl == sID )
            {
                result = true;
            }
            return result ;
        }

        public tgMLText ComplCaption {
            get {
                return this.complCaptionField;
            }
            set {
                this.complCaptionField = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer writes the item as a ComplBodyDec or a ComplBodyInt element depending on
        /// its runtime type, and reads either element back into this property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ComplBodyDec", typeof(tgComplBodyDec))]
        [System.Xml.Serialization.XmlElementAttribute("ComplBodyInt", typeof(tgComplBodyInt))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        public tgMLText ComplBody {
            get {
                return this.complBodyField;
            }
            set {
                this.complBodyField = value;
            }
        }
        
        public tgMLText ComplTail {
            get {
                return this.complTailField;
            }
            set {
                this.complTailField = value;
            }
        }
        
        /// <summary>
        /// Written as an XML integer attribute but kept as a string. BidderComplements and
        /// TextComplements pass it unchanged as the line label, and Strings writes it into the bc
        /// tag.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string MarkLbl {
            get {
                return this.markLblField;
            }
            set {
                this.markLblField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public tgTextComplementKind Kind {
            get {
                return this.kindField;
            }
            set {
                this.kindField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public tgYes Empty {
            get {
                return this.emptyField;
            }
            set {
                this.emptyField = value;
            }
        }
        
        /// <summary>
        /// Not serialized itself; it decides whether Empty is written, and Separate clears it on
        /// the copy when the bidder markup is filled.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EmptySpecified {
            get {
                return this.emptyFieldSpecified;
            }
            set {
                this.emptyFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string ArtChrIdent {
            get {
                return this.artChrIdentField;
            }
            set {
                this.artChrIdentField = value;
            }
        }
        /// <summary>
        /// A new complement is of the Bidder kind with Empty set to Yes but not specified, so Empty
        /// is not written until EmptySpecified is set; all parts and labels start null.
        /// </summary>
        public tgTextComplement() {
            this.complCaptionField=null;
            this.itemField=null;
            this.complBodyField=null;
            this.complTailField=null;
            this.markLblField=null;
            this.kindField=tgTextComplementKind.Bidder;
            this.emptyField=tgYes.Yes;
            this.emptyFieldSpecified=false;
            this.artChrIdentField=null;
        }

        /// <summary>
        /// Copies caption, body and tail through the tgMLText copy constructor and the item through
        /// its own type's copy constructor, and takes label, kind, Empty state and ArtChrIdent as
        /// they are; the bidder markup is not copied. A null src leaves the defaults of the
        /// parameterless constructor.
        /// </summary>
        public tgTextComplement (tgTextComplement src) : this()
        {
            if ( src!=null )
            {

                if ( src.complCaptionField!=null )
                {
                    this.complCaptionField=new tgMLText( src.complCaptionField );
                }
                if ( src.itemField!=null )
                {
                    if ( src.itemField is tgComplBodyDec )
                    {
                        this.itemField= new tgComplBodyDec( src.itemField as tgComplBodyDec );
                    }
                    else if ( src.itemField is tgComplBodyInt )
                    {
                        this.itemField= new tgComplBodyInt( src.itemField as tgComplBodyInt );
                    }
                }
                if ( src.complBodyField!=null )
                {
                    this.complBodyField=new tgMLText( src.complBodyField);
                }
                if ( src.complTailField!=null )
                {
                    this.complTailField=new tgMLText( src.complTailField );
                }
                this.markLblField=src.markLblField;
                this.kindField=src.kindField;
                this.emptyField=src.emptyField;
                this.emptyFieldSpecified=src.emptyFieldSpecified;
                this.artChrIdentField=src.artChrIdentField;
            }
        }
    }
}
