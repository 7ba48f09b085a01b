namespace GaebXmlData
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using WinGAEB;
    using System.Windows.Controls;
    using System.IO;
    using System.Xml;
    using GaebXmlData;

    /// <summary>
    /// <para xml:lang="en">Represents a or mixed text.</para>
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgspan : IXml2Markup
    {
        /// <summary>
        /// Value of the "style" attribute; null means the attribute is absent, and MarkupElements
        /// then passes "" as the element style.
        /// </summary>
        private string styleField;

        /// <summary>
        /// Text content of the span element, read and written by the XmlText-mapped Value property.
        /// </summary>
        private string valueField;

        /// <remarks/>
        public tgspan()
        {
            this.styleField = null;
            this.valueField = null;
        }

        /// <summary>
        /// Copies both strings from the source; the null checks only keep the nulls already set by
        /// this(), so the result matches the source either way.
        /// </summary>
        public tgspan(tgspan src)
            : this()
        {
            if (src.styleField != null)
            {
                this.styleField = src.styleField;
            }
            if (src.valueField != null)
            {
                this.valueField = src.valueField;
            }
        }

        /// <summary>
        /// Both factories set only the given values; without a style argument the style stays null.
        /// </summary>
        public static tgspan NewSpan(string init)
        {
            return new tgspan { Value = init };
        }

        public static tgspan NewSpan(string init, string style)
        {
            return new tgspan { Value = init, style = style};
        }

        /// <summary>
        /// <para xml:lang="en">Reads the 'WinGAEB' Library's Markup class creates markup from the
        ///  text and returns markup collection as a List</para>
        /// </summary>
        /// <param name="parentInfo">Caller's InfoClass Object passed to call as a reference. InfoClass 
        /// contains, along with other global GAEB general values, UI related, modular & processing 
        /// informations for the targeted tabular files (Leistungsverzeichnisse/LVs).  
        /// <seealso cref="WinGAEB.InfoClass"/></param>
        /// <returns>List&lt;MarkupElement&gt;</returns>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            // Always holds at least one element, because every branch below adds a span or a link.
            List<MarkupElement> retVal = new List<MarkupElement>();
            // A null or empty Value skips link parsing and falls to the final else, which emits a
            // single blank span.
            if (Value != null && Value.Length > 0)
            {
                if (Value.Contains("file://"))
                {
                    // s is the start of the current link prefix; lastIdx is how far Value has been
                    // consumed into markup so far.
                    int s = Value.IndexOf("file://", 0);
                    int lastIdx = 0;
                    int len = 0;
                    while (s != -1)
                    {
                        MarkupElement tmp;
                        // Text between the end of the previous link and this prefix becomes a
                        // plain span; nothing is added when the link starts exactly where the last
                        // one ended.
                        if (s > lastIdx)
                        {
                            tmp = new MarkupElement(ElementType.span);
                            tmp.Content = Value.Substring(lastIdx, s - lastIdx);
                            len = tmp.Content.Length;
                            lastIdx += len;
                            tmp.Style = style != null ? style : "";

                            retVal.Add(tmp);
                        }

                        // A link ends at the first space or tab after its prefix; other
                        // characters, including line breaks, stay part of the link.
                        int e = Value.IndexOfAny(new char[] { ' ', '\t' }, s);
                        Boolean eof = (e == -1);
                        // With no delimiter the link runs to the end of Value; e is set to the
                        // last index and the "+1" below makes sure the last character is included.
                        if (eof)
                        {
                            e = Value.Length - 1;
                        }
                        string link = Value.Substring(s + "file://".Length, e - (s + "file://".Length) + (eof ? 1 : 0));
                        // The delimiter character is kept so it can be emitted as its own span
                        // after the link, preserving the spacing.
                        string whiteSpace = eof ? "" : Value.Substring(e, 1);
                        // Moves past the prefix, the link and one delimiter; in the example len =
                        // 7+5+1 = 13, so lastIdx goes from 4 to 17 and the trailing "x" is handled
                        // afterwards.
                        len = "file://".Length + link.Length + (eof ? 0 : 1);
                        lastIdx += len;

                        string path = link;
                        // The link is joined to the directory of the loaded file with a backslash,
                        // unless File is empty or starts with "string"; in those cases the link
                        // text itself is used as the path.
                        if (!string.IsNullOrEmpty(parentInfo.File) && !parentInfo.File.StartsWith("string"))
                        {
                            FileInfo info = new FileInfo(parentInfo.File);
                            string dir = info.DirectoryName;
                            path = dir + @"\" + link;
                        }

                        // The warning is raised only when the resolved path does not exist and
                        // OfferLoaded is 0. It goes to three places: the award messages, the
                        // general load warnings and the file log.
                        if (!File.Exists(path) && parentInfo.OfferLoaded == 0)
                        {
                            string logString = string.Format("Die Datei \"{0}\", auf die ein Link verweist, konnte nicht gefunden werden.", link);
                            var src = new WinGAEB.LoadStatistics.tMessageSource(parentInfo.OZ, parentInfo.ID);
                            var msg = new WinGAEB.LoadStatistics.tMessage("W2174", "GAEB DA_XML.Convert", "GaebXmlData.tgspan", "MarkupElements()", "warning", "Broken link", logString, src);
                            parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                            parentInfo.LoadStats.AddWarning(logString);
                            WinGAEBGlobals.FileLog.Log(WinGAEB.Tools.LogLevel.Warning, "tgspan::MarkupElements()", logString);
                        }

                        // Shows the link text but navigates to the resolved path through the
                        // FileLink_RequestNavigate handler.
                        MarkupElement hyperLink = new NavigationMarkupElement(link, path, NavigationMarkupElement.FileLink_RequestNavigate);
                        retVal.Add(hyperLink);

                        // Added even at the end of the string, where it then holds an empty
                        // string.
                        MarkupElement tmp2 = new MarkupElement(ElementType.span);
                        tmp2.Content = whiteSpace;
                        tmp2.Style = style != null ? style : "";
                        retVal.Add(tmp2);

                        // The next search starts after the consumed delimiter, so a link is never
                        // found twice.
                        s = Value.IndexOf("file://", lastIdx);
                    }
                    // Any text after the last link becomes a final plain span.
                    if (lastIdx < Value.Length)
                    {
                        MarkupElement tmp = new MarkupElement(ElementType.span);
                        tmp.Content = Value.Substring(lastIdx);
                        tmp.Style = style != null ? style : "";
                        retVal.Add(tmp);
                    }
                }
                else if (Value.Contains("http://"))
                {
                    int s = Value.IndexOf("http://", 0);
                    int lastIdx = 0;
                    int len = 0;
                    while (s != -1)
                    {
                        MarkupElement tmp;
                        if (s > lastIdx)
                        {
                            tmp = new MarkupElement(ElementType.span);
                            tmp.Content = Value.Substring(lastIdx, s - lastIdx);
                            len = tmp.Content.Length;
                            lastIdx += len;
                            tmp.Style = style != null ? style : "";

                            retVal.Add(tmp);
                        }

                        int e = Value.IndexOfAny(new char[] { ' ', '\t' }, s);
                        Boolean eof = (e == -1);
                        if (eof)
                        {
                            e = Value.Length - 1;
                        }
                        string link = Value.Substring(s + "http://".Length, e - (s + "http://".Length) + (eof ? 1 : 0));
                        string whiteSpace = eof ? "" : Value.Substring(e, 1);
                        len = "http://".Length + link.Length + (eof ? 0 : 1);
                        lastIdx += len;

                        MarkupElement hyperLink = new NavigationMarkupElement(link, link, NavigationMarkupElement.HyperLink_RequestNavigate);
                        retVal.Add(hyperLink);

                        MarkupElement tmp2 = new MarkupElement(ElementType.span);
                        tmp2.Content = whiteSpace;
                        tmp2.Style = style != null ? style : "";
                        retVal.Add(tmp2);

                        s = Value.IndexOf("http://", lastIdx);
                    }
                    if (lastIdx < Value.Length)
                    {
                        MarkupElement tmp = new MarkupElement(ElementType.span);
                        tmp.Content = Value.Substring(lastIdx);
                        tmp.Style = style != null ? style : "";
                        retVal.Add(tmp);
                    }
                }
                else
                {
                    // Without any link prefix the whole Value becomes one span, added before the
                    // character check so the markup is returned even when the check fails.
                    MarkupElement tmp = new MarkupElement(ElementType.span);
                    tmp.Content = Value;
                    tmp.Style = style != null ? style : "";
                    retVal.Add(tmp);
                    // VerifyXmlChars throws when Value holds characters that are invalid in XML;
                    // the exception is caught and turned into warning W2201 in the award messages
                    // and the load warnings.
                    try
                    {
                        System.Xml.XmlConvert.VerifyXmlChars(Value);
                    }
                    catch (Exception)
                    {
                        string hint = string.Format("Der Text enthält Zeichen, die nicht XML konform sind.");
                        var source = new WinGAEB.LoadStatistics.tMessageSource(parentInfo.OZ, parentInfo.ID);
                        WinGAEB.LoadStatistics.tMessage msg = new WinGAEB.LoadStatistics.tMessage("W2201", "GAEB DA_XML.Convert", "GaebXmlData.tgspan", "MarkupElements()", "warning", "Broken link", hint, source);
                        parentInfo.LoadStats.MessagesAward.AddWarning(msg);
                        parentInfo.LoadStats.AddWarning(hint);
                    }
                }
            }
            else
            {
                // Null and empty Value both give exactly one span with a single blank as content.
                MarkupElement tmp = new MarkupElement(ElementType.span);
                tmp.Content = " ";    // Blank enforced because of the Handling in function MarkupStack2Markup()
                tmp.Style = style != null ? style : "";
                retVal.Add(tmp);
            }
            return retVal;
        }

        /// <summary>
        /// <para xml:lang="en">Creates the editable form of the element, most probably returns itself.
        /// Declared by the Interface <seealso cref="WinGAEB.IXml2Markup"/> extended by class 
        /// <seealso cref="GaebXmlData.tgspan"/>.</para>
        /// </summary>
        /// <returns>String as element Value</returns>
        public string EditableElement()
        {
            // Side effect: replaces a null Value with "", so Value is not null after this call.
            if (Value == null)
            {
                Value = "";
            }
            return Value;
        }

        /// <summary>
        /// <para xml:lang="en">Hands over a setter function of a Markup or propertyType class.
        /// Declared by the Interface <seealso cref="WinGAEB.IXml2Markup"/> extended by class 
        /// <seealso cref="GaebXmlData.tgspan"/>.</para>
        /// </summary>
        /// <returns>Delegate FunctionToCallOnEdit</returns>
        public MarkupElement.FunctionToCallOnEditType SetterFunction()
        {
            // The delegate is bound to this instance, so an edit made in the markup view writes
            // straight into this span's Value.
            return new MarkupElement.FunctionToCallOnEditType(this.SetValue);
        }

        /// <summary>
        /// <para xml:lang="en">Sets the element value.
        /// The call backs of this function create a setter function returned by SetterFunction} declared
        ///  by the Interface <seealso cref="WinGAEB.IXml2Markup"/> extended by class 
        /// <seealso cref="GaebXmlData.tgspan"/>.</para>
        /// </summary>
        /// <param name="value">String to be set as value of the element</param>
        public void SetValue(string value)
        {
            // Stores the value as given, including null or an empty string.
            Value = value;
        }

        /// <summary>
        /// <para xml:lang="en">Creates a string from Value and returns it.</para>
        /// </summary>
        /// <returns>String</returns>
        public string String()
        {
            // Null and empty values are returned unchanged; otherwise each tab becomes four
            // spaces, e.g. "a\tb" gives "a    b".
            string resultString = Value;
            if (string.IsNullOrEmpty(resultString) == false)
            {
                resultString = this.Value.Replace("\t", "    ");
            }
            return resultString;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute(DataType="normalizedString")]
        public string Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

    } // tgspan

    /// <summary>
    /// <para xml:lang="en">Represents a ordered list with its items.</para>
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgol: IXml2Markup
    {
        /// <summary>
        /// Mixed child array; the XmlElement attributes on Items map "ul", "ol" and "li" elements
        /// to tgul, tgol and tgli in document order.
        /// </summary>
        private object[] itemsField;

        /// <summary>
        /// Value of the "style" attribute; null is passed on as "" in markup.
        /// </summary>
        private string styleField;

        /// <remarks/>
        public tgol()
        {
            this.itemsField = null;
            this.styleField = null;
        }

        /// <summary>
        /// Deep copy: each item is copied with the copy constructor for its own type. The new array
        /// has the source's length, and items of any other type are not copied, so their slots stay
        /// null at the end of the array.
        /// </summary>
        public tgol(tgol src)
        {
            if (src.itemsField != null)
            {
                this.itemsField = new object[src.itemsField.Length];
                if (src.itemsField.Length > 0)
                {
                    int cnt = 0;
                    foreach (object obj in src.itemsField)
                    {
                        if (obj is tgli)
                        {
                            this.itemsField[cnt++] = new tgli((tgli)obj);
                        }
                        else if (obj is tgol)
                        {
                            this.itemsField[cnt++] = new tgol((tgol)obj);
                        }
                        else if (obj is tgul)
                        {
                            this.itemsField[cnt++] = new tgul((tgul)obj);
                        }
                    }
                }
            }
            // Strings are immutable, so sharing the source's style reference is enough.
            if (src.styleField != null)
            {
                this.styleField = src.styleField;
            }
        }

        /// <summary>
        /// <para xml:lang="en">Reads the 'WinGAEB' Library's Markup class creates markup from the
        /// collection of list items and returns it.</para>
        /// </summary>
        /// <param name="parentInfo">Caller's InfoClass Object passed to call as a reference. InfoClass 
        /// contains, along with other global GAEB general values, UI related, modular & processing 
        /// informations for the targeted tabular files (Leistungsverzeichnisse/LVs).  
        /// <seealso cref="WinGAEB.InfoClass"/></param>
        /// <returns>List&lt;MarkupElement&gt;</returns>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            // A null Items gives an empty list with no list element at all; otherwise the result
            // holds exactly one ol element.
            List<MarkupElement> retVal = new List<MarkupElement>();
            if (Items != null)
            {
                // Content stays null because the ol element is only a container; the items' markup
                // goes into its Children.
                MarkupElement tmp = new MarkupElement(ElementType.ol);
                tmp.Content = null;
                tmp.Style = style != null ? style : "";
                retVal.Add(tmp);
                // Nested lists are added as direct children of this ol, next to the markup of the
                // li items, keeping their order.
                foreach (object item in Items)
                {
                    string errString;
                    if (item is tgli)
                    {
                        tmp.Children.AddRange(((tgli)item).MarkupElements(parentInfo));
                    }
                    else if (item is tgol)
                    {
                        tmp.Children.AddRange(((tgol)item).MarkupElements(parentInfo));
                    }
                    else if (item is tgul)
                    {
                        tmp.Children.AddRange(((tgul)item).MarkupElements(parentInfo));
                    }
                    else
                    {
                        // An item of unknown type is dropped from the markup; a load warning and
                        // an error log entry are written for it.
                        errString = "MarkupElements(): unbekanntes Objekt in \"tgol.Items\"";
                        parentInfo.LoadStats.AddWarning(errString);
                        WinGAEBGlobals.FileLog.Log(WinGAEB.Tools.LogLevel.Error, "tgol::MarkupElements()", errString);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// <para xml:lang="en">Gets string representation of the list values.</para>
        /// </summary>
        /// <returns>Collection of Strings</returns>
        public List<string> Strings()
        {
            // Flattens the strings of all items, nested lists included, in document order.
            List<string> retVal = new List<string>();
            if (Items != null)
            {
                foreach (object item in Items)
                {
                    if (item is tgli)
                    {
                        retVal.AddRange(((tgli)item).Strings());
                    }
                    else if (item is tgol)
                    {
                        retVal.AddRange(((tgol)item).Strings());
                    }
                    else if (item is tgul)
                    {
                        retVal.AddRange(((tgul)item).Strings());
                    }
                    else
                    {
                        // Items of unknown type are reported as an internal error and contribute
                        // no strings.
                        StringHelper.ShowError("Strings(): unbekanntes objekt in \"tgol.Items\"", ErrorLevel.Error, ErrorAudience.Internal);
                    }
                }
            }
            else
            {
                // Calling this on a list without items reports an internal error and returns an
                // empty list.
                StringHelper.ShowError("\"Strings()\" auf leerem Markup Text aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
            }
            return retVal;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ul", typeof(tgul))]
        [System.Xml.Serialization.XmlElementAttribute("ol", typeof(tgol))]
        [System.Xml.Serialization.XmlElementAttribute("li", typeof(tgli))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }
    }

    /// <summary>
    /// <para xml:lang="en">Represents a unordered list with its items.</para>
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute()]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class tgul: IXml2Markup
    {
        /// <summary>
        /// Same item mapping as tgol: tgli, tgol and tgul objects in document order.
        /// </summary>
        private object[] itemsField;

        /// <summary>
        /// Value of the "style" attribute; null is passed on as "" in markup.
        /// </summary>
        private string styleField;

        /// <remarks/>
        public tgul()
        {
            this.itemsField = null;
            this.styleField = null;
        }
        /// <summary>
        /// Deep copy by item type, like tgol's copy constructor; items of other types leave null
        /// slots at the end of the new array.
        /// </summary>
        public tgul(tgul src)
        {
            if (src.itemsField != null)
            {
                this.itemsField = new object[src.itemsField.Length];
                if (src.itemsField.Length > 0)
                {
                    int cnt = 0;
                    foreach (object obj in src.itemsField)
                    {
                        if (obj is tgli)
                        {
                            this.itemsField[cnt++] = new tgli((tgli)obj);
                        }
                        else if (obj is tgol)
                        {
                            this.itemsField[cnt++] = new tgol((tgol)obj);
                        }
                        else if (obj is tgul)
                        {
                            this.itemsField[cnt++] = new tgul((tgul)obj);
                        }
                    }
                }
            }
            if (src.styleField != null)
            {
                this.styleField = src.styleField;
            }
        }

        /// <summary>
        /// <para xml:lang="en">Reads the 'WinGAEB' Library's Markup class creates markup from the
        /// collection of list items and returns it.</para>
        /// </summary>
        /// <param name="parentInfo">Caller's InfoClass Object passed to call as a reference. InfoClass 
        /// contains, along with other global GAEB general values, UI related, modular & processing 
        /// informations for the targeted tabular files (Leistungsverzeichnisse/LVs).  
        /// <seealso cref="WinGAEB.InfoClass"/></param>
        /// <returns>List&lt;MarkupElement&gt;</returns>
        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            // Works like tgol.MarkupElements but builds a ul element; items of unknown type are
            // skipped without any warning or log entry.
            List<MarkupElement> retVal = new List<MarkupElement>();
            if (Items != null)
            {
                // Single container element whose Children collect the items' markup; its Content
                // stays null.
                MarkupElement tmp = new MarkupElement(ElementType.ul);
                tmp.Content = null;
                tmp.Style = style != null ? style : "";
                retVal.Add(tmp);
                foreach (object item in Items)
                {
                    if (item is tgli)
                    {
                        tmp.Children.AddRange(((tgli)item).MarkupElements(parentInfo));
                    }
                    else if (item is tgol)
                    {
                        tmp.Children.AddRange(((tgol)item).MarkupElements(parentInfo));
                    }
                    else if (item is tgul)
                    {
                        tmp.Children.AddRange(((tgul)item).MarkupElements(parentInfo));
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// <para xml:lang="en">Gets string representation of the list values.</para>
        /// </summary>
        /// <returns>Collection of Strings</returns>
        public List<string> Strings()
        {
            // Flattens the strings of all items, nested lists included, in document order.
            List<string> retVal = new List<string>();
            // Items is not checked here: when it is null, the foreach throws a
            // NullReferenceException; items of unknown type are skipped without a report.
            foreach (object item in Items)
            {
                if (item is tgli)
                {
                    retVal.AddRange(((tgli)item).Strings());
                }
                else if (item is tgol)
                {
                    retVal.AddRange(((tgol)item).Strings());
                }
                else if (item is tgul)
                {
                    retVal.AddRange(((tgul)item).Strings());
                }
            }
            return retVal;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ul", typeof(tgul))]
        [System.Xml.Serialization.XmlElementAttribute("li", typeof(tgli))]
        [System.Xml.Serialization.XmlElementAttribute("ol", typeof(tgol))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="normalizedString")]
        public string style
        {
            get
            {
                return this.styleField;
            }
            set
            {
                this.styleField = value;
            }
        }
    }
}
