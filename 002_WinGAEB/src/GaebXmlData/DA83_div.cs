/*
 * Models a div element that holds spans and line breaks, the breaks stored as plain strings, plus
 * an optional style. MarkupElements renders it as one div markup element with the spans and breaks
 * as children. EditableElements, EditableElementStyles and SetterFunctions work only with the
 * first span. Strings flattens the content into text with "<br>" markers, which tgFText.Strings
 * uses.
 */
using WinGAEB;
using WinGAEB.Tools;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GaebXmlData
{
    [System.Xml.Serialization.XmlTypeAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
    public class tgdiv : IXml2Markup
    {

        private object[] itemsField;

        private string styleField;

        public tgdiv()
        {
            this.itemsField = null;
            this.styleField = null;
        }

        /// <summary>
        /// Spans are deep-copied and strings reused. Any other object is left out without advancing
        /// j, so later entries move up and the array ends in null slots.
        /// </summary>
        public tgdiv(tgdiv src)
        {
            if (src.itemsField != null)
            {
                itemsField = new object[src.itemsField.Length];
                if (src.itemsField.Length > 0)
                {
                    int j = 0;
                    foreach (object obj in src.itemsField)
                    {
                        if (obj is tgspan)
                            itemsField[j++] = new tgspan((tgspan)obj);
                        else if (obj is string)
                            itemsField[j++] = (string)obj;
                    }
                }
            }
            // A null source style leaves styleField null.
            if (src.styleField != null)
                styleField = src.styleField;
        }

        public List<MarkupElement> MarkupElements(InfoClass parentInfo)
        {
            List<MarkupElement> retList = new List<MarkupElement>();
            // Always returns a list with exactly this one div. A null style becomes an empty style
            // string.
            MarkupElement div = new MarkupElement(ElementType.div);
            div.Content = null;
            div.Style = this.style ?? "";
            retList.Add(div);
            if (this.Items != null)
            {
                // Items of any other type, and null slots, are ignored.
                foreach (object obj in this.Items)
                {
                    if (obj is tgspan)
                        div.Children.AddRange(((tgspan)obj).MarkupElements(parentInfo));
                    else if (obj is string)
                    {
                        MarkupElement me = new MarkupElement(ElementType.br);
                        div.Children.Add(me);
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// Returns at most one entry, from the first span only, and an empty list when no span
        /// exists. Null Items reports an internal error and also returns an empty list.
        /// </summary>
        public List<string> EditableElements(InfoClass parentInfo)
        {
            List<string> retList = new List<string>();
            if (this.Items != null)
            {
                foreach (object obj in this.Items)
                {
                    if (obj is tgspan)
                    {
                        retList.Add(((tgspan)obj).EditableElement());
                        break;
                    }
                }
            }
            else
                StringHelper.ShowError("EditableElements auf leerem div aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
            return retList;
        }

        /// <summary>
        /// Same rule as EditableElements: only the first span's style, which may itself be null.
        /// </summary>
        public List<string> EditableElementStyles(InfoClass parentInfo)
        {
            List<string> retList = new List<string>();
            if (this.Items != null)
            {
                foreach (object obj in this.Items)
                {
                    if (obj is tgspan)
                    {
                        retList.Add(((tgspan)obj).style);
                        break;
                    }
                }
            }
            else
                StringHelper.ShowError("EditableElementStyles auf leerem div aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
            return retList;
        }

        /// <summary>
        /// Only the first span's setter function is returned, so editing a div touches one span.
        /// </summary>
        public List<MarkupElement.FunctionToCallOnEditType> SetterFunctions()
        {
            List<MarkupElement.FunctionToCallOnEditType> retList = new List<MarkupElement.FunctionToCallOnEditType>();
            if (this.Items != null)
            {
                foreach (object obj in this.Items)
                {
                    if (obj is tgspan)
                    {
                        retList.Add(((tgspan)obj).SetterFunction());
                        break;
                    }
                }
            }
            else
                StringHelper.ShowError("SetterFunctions auf leerem div aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
            return retList;
        }

        /// <summary>
        /// Spans whose String() is null add nothing. Each br item adds "&lt;br&gt;". Null Items
        /// reports an internal error and returns an empty list.
        /// </summary>
        public List<string> Strings()
        {
            List<string> retList = new List<string>();
            if (this.Items != null)
            {
                foreach (object obj in this.Items)
                {
                    if (obj is tgspan)
                    {
                        string s = ((tgspan)obj).String();
                        if (s != null)
                            retList.Add(s);
                    }
                    else if (obj is string)
                        retList.Add("<br>");
                }
            }
            else
                StringHelper.ShowError("Strings() auf leerem div aufgerufen", ErrorLevel.Error, ErrorAudience.Internal);
            return retList;
        }

        [System.Xml.Serialization.XmlElementAttribute("span", typeof(tgspan))]
        [System.Xml.Serialization.XmlElementAttribute("br", typeof(string), DataType = "normalizedString")]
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

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "normalizedString")]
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
