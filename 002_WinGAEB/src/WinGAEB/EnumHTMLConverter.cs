/*
 * Turns ElementType values into HTML markup strings through extension methods. HtmlTagName maps a
 * type to a tag name, and the open, close, image and input builders wrap that name in markup.
 * CompleteHtmlTag is the main entry point. In break-only mode it drops the element structure and
 * keeps the content, ending lines with a break where EmulatedByBreak says so; otherwise it wraps
 * the content in open and close tags or writes a self-closing tag. Several builders return null
 * for types they do not handle.
 */
namespace WinGAEB
{

    public static class EnumHTMLConverter
    {
        /// <summary>
        /// Xml/Html Tag Name zu Main-Elementtype
        /// </summary>
        private static string HtmlTagName(this ElementType input)
        {
            // Types without a case, if there are any, get null. twr and twd get an empty string,
            // so their tags come out as bare brackets, such as "</>".
            string output = null;
            switch (input)
            {
                case ElementType.br:
                    output = "br";
                    break;
                case ElementType.btn:
                    output = "Button";
                    break;
                case ElementType.div:
                    output = "div";
                    break;
                case ElementType.Image:
                    output = "img";
                    break;
                case ElementType.li:
                    output = "li";
                    break;
                case ElementType.lnk:
                    output = "a";
                    break;
                case ElementType.ol:
                    output = "ol";
                    break;
                case ElementType.p:
                    output = "p";
                    break;
                case ElementType.pbr:
                    output = "br";
                    break;
                case ElementType.Root:
                    output = "div";
                    break;
                case ElementType.span:
                    output = "span";
                    break;
                case ElementType.table:
                    output = "table";
                    break;
                case ElementType.td:
                    output = "td";
                    break;
                case ElementType.th:
                    output = "th";
                    break;
                case ElementType.tr:
                    output = "tr";
                    break;
                case ElementType.twr:
                case ElementType.twd:
                    output = "";
                    break;
                case ElementType.ul:
                    output = "ul";
                    break;
            }
            return output;
        }

        /// <summary>
        /// In the normal path the style applies only when content is wrapped; a self-closing tag
        /// ignores it.
        /// </summary>
        public static string CompleteHtmlTag(this ElementType input, string style, string content, bool breaksOnly)
        {
            string output = null;
            // Break-only mode keeps line breaks and text but drops every other tag. For example, p
            // with "Text" gives "Text<br />", and div with "Text" gives "Text".
            if (breaksOnly)
            {
                if (input.IsBreakTag())
                {
                    output = "<" + input.HtmlTagName() + " />";
                }
                else
                {
                    switch (input)
                    {
                        case ElementType.Image:
                        case ElementType.lnk:
                            // Image and lnk yield null here, so their markup must come from
                            // another builder such as HtmlImageTag.
                            break;
                        default:
                            if (input.EmulatedByBreak() && !string.IsNullOrEmpty(content))
                            {
                                output = content + "<br />";
                            }
                            else
                            {
                                // Content passes through unchanged and may be null, for example
                                // when it is empty or null and the type does not end a line.
                                output = content;
                            }
                            break;
                    }
                }
                return output;
            }

            // Empty or null content also gives a self-closing tag. For example, p with "" gives
            // "<p />" instead of "<p></p>".
            if (input.IsSingleHtmlTag() || content == null || content.Length == 0)
            {
                output = "<" + input.HtmlTagName() + " />";

            }
            else
            {
                switch (input)
                {
                    case ElementType.Image:
                    case ElementType.lnk:
                        break;
                    default:
                        // For example, p with style "color:red" and content "Hi" gives "<p
                        // style=\"color:red\">Hi</p>".
                        output = input.HtmlOpenTag(style) + content + input.HtmlCloseTag();
                        break;
                }
            }
            return output;

        }

        /// <summary>
        /// Returns null for any type other than Image. The title attribute is added only when it is
        /// non-empty. For example, src "a.png", alt "A" and no title give "&lt;img src=\"a.png\"
        /// alt=\"A\" /&gt;". The values are inserted exactly as given.
        /// </summary>
        public static string HtmlImageTag(this ElementType input, string src, string alt, string title)
        {
            string output = null;
            if (input == ElementType.Image)
            {
                string tTitle = "";
                if (title != null && title.Length > 0) tTitle = "title=\"" + title + "\" ";
                output = "<" + input.HtmlTagName() + " src=\"" + src + "\" alt=\"" + alt + "\" " + tTitle + "/>";
            }
            return output;
        }

        public static string HtmlInputTag(this ElementType input, string name)
        {
            string output = null;
            // Only span produces an input field; every other type returns null. The field is
            // always a text box with size 30 and maxlength 40.
            if (input == ElementType.span)
            {
                string tName = "name=\"" + name + "\" ";
                output = "<input " + tName + "type=\"text\" size=\"30\" maxlength=\"40\" />";
            }
            return output;
        }

        public static string HtmlOpenTag(this ElementType input, string style)
        {
            string output = null;
            // The style must be longer than one character, so a single-character style is dropped
            // and a bare "<tag>" is written.
            if (style != null && style.Length > 1)
            {
                output = "<" + input.HtmlTagName() + " style=\"" + style + "\">";
            }
            else
                output = "<" + input.HtmlTagName() + ">";
            return output;
        }

        public static string HtmlCloseTag(this ElementType input)
        {
            string output = "</" + input.HtmlTagName() + ">";
            return output;
        }


        /// <summary>
        /// Break tags are the only types treated as self-closing.
        /// </summary>
        public static bool IsSingleHtmlTag(this ElementType input)
        {
            bool output = input.IsBreakTag();
            return output;
        }

        public static bool IsBreakTag(this ElementType input)
        {
            bool output = false;
            switch (input)
            {
                case ElementType.br:
                case ElementType.pbr:
                    output = true;
                    break;
            }
            return output;
        }

        /// <summary>
        /// True only for br, li, p, pbr and tr. In break-only mode these end their content with
        /// "&lt;br /&gt;"; every other type, including any without a case, returns false.
        /// </summary>
        public static bool EmulatedByBreak(this ElementType input)
        {
            bool output = false;
            switch (input)
            {
                case ElementType.br:
                    output = true;
                    break;
                case ElementType.Image:
                case ElementType.div:
                case ElementType.btn:
                    output = false;
                    break;
                case ElementType.li:
                    output = true;
                    break;
                case ElementType.ol:
                case ElementType.lnk:
                    output = false;
                    break;
                case ElementType.p:
                    output = true;
                    break;
                case ElementType.pbr:
                    output = true;
                    break;
                case ElementType.Root:
                case ElementType.span:
                case ElementType.table:
                case ElementType.td:
                case ElementType.th:
                    output = false;
                    break;
                case ElementType.tr:
                    output = true;
                    break;
                case ElementType.twr:
                case ElementType.twd:
                    output = false;
                    break;
                case ElementType.ul:
                    output = false;
                    break;
                default:
                    output = false;
                    break;
            }
            return output;
        }
        /// <summary>
        /// The same literal that CompleteHtmlTag appends in break-only mode.
        /// </summary>
        public static string BreakMarkup
        {
            get { return "<br />"; }

        }
    }
}
