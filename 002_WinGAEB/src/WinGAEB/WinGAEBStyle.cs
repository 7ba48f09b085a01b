/*
 * Turns semicolon-separated key:value style strings into WPF Style setters, using a registry of
 * known style names that the constructor builds once. Each registry entry ties a style name to a
 * WPF dependency property, an optional default, a table of named values and flags for the element
 * kinds it belongs to. ApplyWinGAEBStyle splits a string into pairs and asks StyleIsKnown and the
 * registry whether each key is handled. It converts the value through the entry's table, or by
 * parsing units, hex or rgb colours and plain numbers, then adds a Setter to the caller's Style;
 * margin and border sides are merged into one Thickness setter. CreateDefaultStyle seeds a Style
 * with every non-null default, and the static helpers read single keys or whole margin and border
 * thicknesses from a raw string without touching a Style.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using WinGAEB.Tools;

namespace WinGAEB
{
    /// <summary>
    /// A shared instance is reached through Instance; the public constructor still allows separate
    /// instances, each of which builds its own registry.
    /// </summary>
    public class WinGAEBStyle
    {
        /// <summary>
        /// Upper bound applied to each single margin side in ApplyWinGAEBStyle, where the parsed
        /// number is used as is; for example margin-left:250pt becomes 100. MarginThickness does
        /// not apply this bound.
        /// </summary>
        public const double MaxMargin = 100;

        /// <summary>
        /// Holds the shared instance in a nested class, so it is created on first access to
        /// Instance rather than whenever WinGAEBStyle itself is first touched.
        /// </summary>
        private static class Nested
        {
            /// <summary>
            /// An explicit static constructor makes the runtime initialise the instance field
            /// lazily, on the first use of Nested.
            /// </summary>
            static Nested() { }
            internal static readonly WinGAEBStyle instance = new WinGAEBStyle();
        }

        public static WinGAEBStyle Instance
        {
            get
            {
                // Returns the same object on every call; the CLR runs type initialisation once, so
                // concurrent first calls still see a single instance.
                return Nested.instance;
            }
        }

        /// <summary>
        /// Maps style name to entry, with case-sensitive keys. ApplyWinGAEBStyle lowercases keys
        /// before lookup, so only all-lowercase names match from there. Dictionary.Add in the
        /// constructor throws on a repeated name, so every StyleName must be unique.
        /// </summary>
        private Dictionary<string, GAEBWPFStyleInfo> _styleInfos = new Dictionary<string, GAEBWPFStyleInfo>();

        /// <summary>
        /// Fills the registry. WPFStyleDefault, when not null, is what CreateDefaultStyle sets.
        /// AddStyleValue pairs a text value with the WPF object that GetWPFValue hands back, and
        /// StyleType is a flag set naming the element kinds the entry applies to. Entries without
        /// usable named values rely on the numeric parsing in ApplyWinGAEBStyle.
        /// </summary>
        public WinGAEBStyle()
        {
            GAEBWPFStyleInfo styleInfo = new GAEBWPFStyleInfo();
            styleInfo.StyleName = "font-style";
            styleInfo.WPFStyleDefault = FontStyles.Normal;
            styleInfo.WPFDependencyProperty = TextElement.FontStyleProperty;
            styleInfo.AddStyleValue("italic", FontStyles.Italic);
            styleInfo.AddStyleValue("Normal", FontStyles.Normal);
            styleInfo.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo.StyleName, styleInfo);

            // Named sizes map to fixed doubles; for example large gives 15.0, and medium matches
            // the 10.0 default. Values such as 12pt go through the unit parsing in
            // ApplyWinGAEBStyle whenever GetWPFValue yields null for them.
            GAEBWPFStyleInfo styleInfo2 = new GAEBWPFStyleInfo();
            styleInfo2.StyleName = "font-size";
            styleInfo2.WPFStyleDefault = 10.0;
            styleInfo2.WPFDependencyProperty = TextElement.FontSizeProperty;
            styleInfo2.AddStyleValue("xx-small", 3.0);
            styleInfo2.AddStyleValue("x-small", 4.5);
            styleInfo2.AddStyleValue("small", 6.5);
            styleInfo2.AddStyleValue("medium", 10.0);
            styleInfo2.AddStyleValue("larger", 13.0);
            styleInfo2.AddStyleValue("large", 15.0);
            styleInfo2.AddStyleValue("x-large", 22.0);
            styleInfo2.AddStyleValue("xx-large", 34.0);
            styleInfo2.AddStyleValue("smaller", 8.0);
            styleInfo2.AddStyleValue("nn", null);
            styleInfo2.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo2.StyleName, styleInfo2);

            // This entry has no dependency property and no default, so CreateDefaultStyle skips
            // it.
            GAEBWPFStyleInfo styleInfo2b = new GAEBWPFStyleInfo();
            styleInfo2b.StyleName = "textWidth";
            styleInfo2b.WPFStyleDefault = null;
            styleInfo2b.WPFDependencyProperty = null;
            styleInfo2b.AddStyleValue("nn", null);
            styleInfo2b.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo2b.StyleName, styleInfo2b);

            GAEBWPFStyleInfo styleInfo3 = new GAEBWPFStyleInfo();
            styleInfo3.StyleName = "font-weight";
            styleInfo3.WPFStyleDefault = FontWeights.Normal;
            styleInfo3.WPFDependencyProperty = TextElement.FontWeightProperty;
            styleInfo3.AddStyleValue("bold", FontWeights.Bold);
            styleInfo3.AddStyleValue("normal", FontWeights.Normal);
            styleInfo3.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo3.StyleName, styleInfo3);

            // The default is an empty TextDecorationCollection, so the default style shows no
            // decoration; none maps to an empty collection as well.
            GAEBWPFStyleInfo styleInfo5 = new GAEBWPFStyleInfo();
            styleInfo5.StyleName = "text-decoration";
            styleInfo5.WPFStyleDefault = new TextDecorationCollection();
            styleInfo5.WPFDependencyProperty = TextBlock.TextDecorationsProperty;
            styleInfo5.AddStyleValue("line-through", TextDecorations.Strikethrough);
            styleInfo5.AddStyleValue("overline", TextDecorations.OverLine);
            styleInfo5.AddStyleValue("underline", TextDecorations.Underline);
            styleInfo5.AddStyleValue("none", new TextDecorationCollection());
            styleInfo5.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo5.StyleName, styleInfo5);

            // Sixteen named colours map to the shared brushes in Brushes. Hex (#rrggbb) and
            // rgb(r,g,b) values are instead turned into new SolidColorBrush objects in
            // ApplyWinGAEBStyle.
            GAEBWPFStyleInfo styleInfo8 = new GAEBWPFStyleInfo();
            styleInfo8.StyleName = "color";
            styleInfo8.WPFStyleDefault = Brushes.Black;
            styleInfo8.WPFDependencyProperty = TextBlock.ForegroundProperty;
            styleInfo8.AddStyleValue("aqua", Brushes.Aqua);
            styleInfo8.AddStyleValue("black", Brushes.Black);
            styleInfo8.AddStyleValue("blue", Brushes.Blue);
            styleInfo8.AddStyleValue("fuchsia", Brushes.Fuchsia);
            styleInfo8.AddStyleValue("gray", Brushes.Gray);
            styleInfo8.AddStyleValue("green", Brushes.Green);
            styleInfo8.AddStyleValue("lime", Brushes.Lime);
            styleInfo8.AddStyleValue("maroon", Brushes.Maroon);
            styleInfo8.AddStyleValue("navy", Brushes.Navy);
            styleInfo8.AddStyleValue("olive", Brushes.Olive);
            styleInfo8.AddStyleValue("purple", Brushes.Purple);
            styleInfo8.AddStyleValue("red", Brushes.Red);
            styleInfo8.AddStyleValue("silver", Brushes.Silver);
            styleInfo8.AddStyleValue("teal", Brushes.Teal);
            styleInfo8.AddStyleValue("white", Brushes.White);
            styleInfo8.AddStyleValue("yellow", Brushes.Yellow);
            styleInfo8.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo8.StyleName, styleInfo8);

            // Uses the same colour table as color, but for TextBlock.BackgroundProperty, with a
            // transparent default.
            GAEBWPFStyleInfo styleInfo8b = new GAEBWPFStyleInfo();
            styleInfo8b.StyleName = "background";
            styleInfo8b.WPFStyleDefault = Brushes.Transparent;
            styleInfo8b.WPFDependencyProperty = TextBlock.BackgroundProperty;
            styleInfo8b.AddStyleValue("aqua", Brushes.Aqua);
            styleInfo8b.AddStyleValue("black", Brushes.Black);
            styleInfo8b.AddStyleValue("blue", Brushes.Blue);
            styleInfo8b.AddStyleValue("fuchsia", Brushes.Fuchsia);
            styleInfo8b.AddStyleValue("gray", Brushes.Gray);
            styleInfo8b.AddStyleValue("green", Brushes.Green);
            styleInfo8b.AddStyleValue("lime", Brushes.Lime);
            styleInfo8b.AddStyleValue("maroon", Brushes.Maroon);
            styleInfo8b.AddStyleValue("navy", Brushes.Navy);
            styleInfo8b.AddStyleValue("olive", Brushes.Olive);
            styleInfo8b.AddStyleValue("purple", Brushes.Purple);
            styleInfo8b.AddStyleValue("red", Brushes.Red);
            styleInfo8b.AddStyleValue("silver", Brushes.Silver);
            styleInfo8b.AddStyleValue("teal", Brushes.Teal);
            styleInfo8b.AddStyleValue("white", Brushes.White);
            styleInfo8b.AddStyleValue("yellow", Brushes.Yellow);
            styleInfo8b.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo8b.StyleName, styleInfo8b);

            // middle maps to BaselineAlignment.Center, which is also the default; sub and super
            // map to Subscript and Superscript.
            GAEBWPFStyleInfo styleInfo7 = new GAEBWPFStyleInfo();
            styleInfo7.StyleName = "vertical-align";
            styleInfo7.WPFStyleDefault = BaselineAlignment.Center;
            styleInfo7.WPFDependencyProperty = Inline.BaselineAlignmentProperty;
            styleInfo7.AddStyleValue("top", BaselineAlignment.Top);
            styleInfo7.AddStyleValue("middle", BaselineAlignment.Center);
            styleInfo7.AddStyleValue("bottom", BaselineAlignment.Bottom);
            styleInfo7.AddStyleValue("sub", BaselineAlignment.Subscript);
            styleInfo7.AddStyleValue("super", BaselineAlignment.Superscript);
            styleInfo7.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo7.StyleName, styleInfo7);

            // Applies to Div only and has no default, so nothing is set unless a style string
            // names it.
            GAEBWPFStyleInfo styleInfo15 = new GAEBWPFStyleInfo();
            styleInfo15.StyleName = "horizontalalignment";
            styleInfo15.WPFStyleDefault = null;
            styleInfo15.WPFDependencyProperty = FrameworkElement.HorizontalAlignmentProperty;
            styleInfo15.AddStyleValue("left", HorizontalAlignment.Left);
            styleInfo15.AddStyleValue("center", HorizontalAlignment.Center);
            styleInfo15.AddStyleValue("right", HorizontalAlignment.Right);
            styleInfo15.AddStyleValue("stretch", HorizontalAlignment.Stretch);
            styleInfo15.StyleType = StyleType.Div;
            _styleInfos.Add(styleInfo15.StyleName, styleInfo15);

            // Targets the same property as horizontalalignment, but for TextBlock. justify maps to
            // Stretch because HorizontalAlignment has only Left, Center, Right and Stretch.
            GAEBWPFStyleInfo styleInfo15b = new GAEBWPFStyleInfo();
            styleInfo15b.StyleName = "text-align";
            styleInfo15b.WPFStyleDefault = null;
            styleInfo15b.WPFDependencyProperty = FrameworkElement.HorizontalAlignmentProperty;
            styleInfo15b.AddStyleValue("left", HorizontalAlignment.Left);
            styleInfo15b.AddStyleValue("center", HorizontalAlignment.Center);
            styleInfo15b.AddStyleValue("right", HorizontalAlignment.Right);
            styleInfo15b.AddStyleValue("justify", HorizontalAlignment.Stretch);
            styleInfo15b.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo15b.StyleName, styleInfo15b);

            // This entry has no value table; its Arial default is set by CreateDefaultStyle.
            GAEBWPFStyleInfo styleInfo16 = new GAEBWPFStyleInfo();
            styleInfo16.StyleName = "font-family";
            styleInfo16.WPFStyleDefault = new FontFamily("Arial");
            styleInfo16.WPFDependencyProperty = TextBlock.FontFamilyProperty;
            styleInfo16.StyleType = StyleType.TextBlock;
            _styleInfos.Add(styleInfo16.StyleName, styleInfo16);

            // The width, minwidth and maxwidth entries map * to Double.NaN, which WPF reads as
            // automatic size. In ApplyWinGAEBStyle only width parses pt values as numbers;
            // minwidth:12pt becomes 0.0.
            GAEBWPFStyleInfo styleInfoWidth = new GAEBWPFStyleInfo();
            styleInfoWidth.StyleName = "width";
            styleInfoWidth.WPFStyleDefault = null;
            styleInfoWidth.WPFDependencyProperty = FrameworkElement.WidthProperty;
            styleInfoWidth.AddStyleValue("nn", null);
            styleInfoWidth.AddStyleValue("*", Double.NaN);
            styleInfoWidth.StyleType = StyleType.Table | StyleType.TableHeader | StyleType.TableCell | StyleType.Image;
            _styleInfos.Add(styleInfoWidth.StyleName, styleInfoWidth);

            GAEBWPFStyleInfo styleInfoMinWidth = new GAEBWPFStyleInfo();
            styleInfoMinWidth.StyleName = "minwidth";
            styleInfoMinWidth.WPFStyleDefault = null;
            styleInfoMinWidth.WPFDependencyProperty = FrameworkElement.MinWidthProperty;
            styleInfoMinWidth.AddStyleValue("nn", null);
            styleInfoMinWidth.AddStyleValue("*", Double.NaN);
            styleInfoMinWidth.StyleType = StyleType.Table | StyleType.TableHeader | StyleType.TableCell | StyleType.Image;
            _styleInfos.Add(styleInfoMinWidth.StyleName, styleInfoMinWidth);

            GAEBWPFStyleInfo styleInfoMaxWidth = new GAEBWPFStyleInfo();
            styleInfoMaxWidth.StyleName = "maxwidth";
            styleInfoMaxWidth.WPFStyleDefault = null;
            styleInfoMaxWidth.WPFDependencyProperty = FrameworkElement.MaxWidthProperty;
            styleInfoMaxWidth.AddStyleValue("nn", null);
            styleInfoMaxWidth.AddStyleValue("*", Double.NaN);
            styleInfoMaxWidth.StyleType = StyleType.Table | StyleType.TableHeader | StyleType.TableCell | StyleType.Image;
            _styleInfos.Add(styleInfoMaxWidth.StyleName, styleInfoMaxWidth);

            // The four margin sides share FrameworkElement.MarginProperty, and ApplyWinGAEBStyle
            // merges them into one Thickness. Only margin-top has a default, a zero Thickness, so
            // CreateDefaultStyle adds a single margin setter.
            GAEBWPFStyleInfo styleInfo17 = new GAEBWPFStyleInfo();
            styleInfo17.StyleName = "margin-top";
            styleInfo17.WPFStyleDefault = new Thickness(0);
            styleInfo17.WPFDependencyProperty = FrameworkElement.MarginProperty;
            styleInfo17.AddStyleValue("nnUU", null);
            styleInfo17.StyleType = StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo17.StyleName, styleInfo17);

            GAEBWPFStyleInfo styleInfo17b = new GAEBWPFStyleInfo();
            styleInfo17b.StyleName = "margin-right";
            styleInfo17b.WPFStyleDefault = null;
            styleInfo17b.WPFDependencyProperty = FrameworkElement.MarginProperty;
            styleInfo17b.AddStyleValue("nnUU", null);
            styleInfo17b.StyleType = StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo17b.StyleName, styleInfo17b);

            GAEBWPFStyleInfo styleInfo17c = new GAEBWPFStyleInfo();
            styleInfo17c.StyleName = "margin-left";
            styleInfo17c.WPFStyleDefault = null;
            styleInfo17c.WPFDependencyProperty = FrameworkElement.MarginProperty;
            styleInfo17c.AddStyleValue("nnUU", null);
            styleInfo17c.StyleType = StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo17c.StyleName, styleInfo17c);

            GAEBWPFStyleInfo styleInfo17d = new GAEBWPFStyleInfo();
            styleInfo17d.StyleName = "margin-bottom";
            styleInfo17d.WPFStyleDefault = null;
            styleInfo17d.WPFDependencyProperty = FrameworkElement.MarginProperty;
            styleInfo17d.AddStyleValue("nnUU", null);
            styleInfo17d.StyleType = StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo17d.StyleName, styleInfo17d);

            // The four border sides share TableCell.BorderThicknessProperty and have no defaults.
            // Their numbers come from the px, px solid or bare-number parsing in
            // ApplyWinGAEBStyle.
            GAEBWPFStyleInfo styleInfo18 = new GAEBWPFStyleInfo();
            styleInfo18.StyleName = "border-top";
            styleInfo18.WPFStyleDefault = null;
            styleInfo18.WPFDependencyProperty = TableCell.BorderThicknessProperty;
            styleInfo18.AddStyleValue("nn", null);
            styleInfo18.StyleType = StyleType.Table | StyleType.TabelRow | StyleType.TableCell | StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo18.StyleName, styleInfo18);

            GAEBWPFStyleInfo styleInfo18b = new GAEBWPFStyleInfo();
            styleInfo18b.StyleName = "border-left";
            styleInfo18b.WPFStyleDefault = null;
            styleInfo18b.WPFDependencyProperty = TableCell.BorderThicknessProperty;
            styleInfo18b.AddStyleValue("nn", null);
            styleInfo18b.StyleType = StyleType.Table | StyleType.TabelRow | StyleType.TableCell | StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo18b.StyleName, styleInfo18b);

            GAEBWPFStyleInfo styleInfo18c = new GAEBWPFStyleInfo();
            styleInfo18c.StyleName = "border-right";
            styleInfo18c.WPFStyleDefault = null;
            styleInfo18c.WPFDependencyProperty = TableCell.BorderThicknessProperty;
            styleInfo18c.AddStyleValue("nn", null);
            styleInfo18c.StyleType = StyleType.Table | StyleType.TabelRow | StyleType.TableCell | StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo18c.StyleName, styleInfo18c);

            GAEBWPFStyleInfo styleInfo18d = new GAEBWPFStyleInfo();
            styleInfo18d.StyleName = "border-bottom";
            styleInfo18d.WPFStyleDefault = null;
            styleInfo18d.WPFDependencyProperty = TableCell.BorderThicknessProperty;
            styleInfo18d.AddStyleValue("nn", null);
            styleInfo18d.StyleType = StyleType.Table | StyleType.TabelRow | StyleType.TableCell | StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo18d.StyleName, styleInfo18d);

            // none maps to null and every other style maps to a black brush, so the line pattern
            // itself is not kept. This entry shares Block.BorderBrushProperty with border-color,
            // and both have non-null defaults, so CreateDefaultStyle adds a setter for that
            // property from each of them.
            GAEBWPFStyleInfo styleInfo18e = new GAEBWPFStyleInfo();
            styleInfo18e.StyleName = "border-style";
            styleInfo18e.WPFStyleDefault = Brushes.Transparent;
            styleInfo18e.WPFDependencyProperty = Block.BorderBrushProperty;
            styleInfo18e.AddStyleValue("none", null);
            styleInfo18e.AddStyleValue("dotted", Brushes.Black);
            styleInfo18e.AddStyleValue("dashed", Brushes.Black);
            styleInfo18e.AddStyleValue("solid", Brushes.Black);
            styleInfo18e.AddStyleValue("double", Brushes.Black);
            styleInfo18e.StyleType = StyleType.Table | StyleType.TabelRow | StyleType.TableCell | StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo18e.StyleName, styleInfo18e);

            GAEBWPFStyleInfo styleInfo18f = new GAEBWPFStyleInfo();
            styleInfo18f.StyleName = "border-color";
            styleInfo18f.WPFStyleDefault = Brushes.Black;
            styleInfo18f.WPFDependencyProperty = Block.BorderBrushProperty;
            styleInfo18f.AddStyleValue("aqua", Brushes.Aqua);
            styleInfo18f.AddStyleValue("black", Brushes.Black);
            styleInfo18f.AddStyleValue("blue", Brushes.Blue);
            styleInfo18f.AddStyleValue("fuchsia", Brushes.Fuchsia);
            styleInfo18f.AddStyleValue("gray", Brushes.Gray);
            styleInfo18f.AddStyleValue("green", Brushes.Green);
            styleInfo18f.AddStyleValue("lime", Brushes.Lime);
            styleInfo18f.AddStyleValue("maroon", Brushes.Maroon);
            styleInfo18f.AddStyleValue("navy", Brushes.Navy);
            styleInfo18f.AddStyleValue("olive", Brushes.Olive);
            styleInfo18f.AddStyleValue("purple", Brushes.Purple);
            styleInfo18f.AddStyleValue("red", Brushes.Red);
            styleInfo18f.AddStyleValue("silver", Brushes.Silver);
            styleInfo18f.AddStyleValue("teal", Brushes.Teal);
            styleInfo18f.AddStyleValue("white", Brushes.White);
            styleInfo18f.AddStyleValue("yellow", Brushes.Yellow);
            styleInfo18f.StyleType = StyleType.Table | StyleType.TabelRow | StyleType.TableCell | StyleType.Paragraph | StyleType.Div;
            _styleInfos.Add(styleInfo18f.StyleName, styleInfo18f);

            // lower-alpha and upper-alpha map to TextMarkerStyle.LowerLatin and UpperLatin; this
            // entry applies only to Ol and Ul.
            GAEBWPFStyleInfo styleInfo19 = new GAEBWPFStyleInfo();
            styleInfo19.StyleName = "list-style";
            styleInfo19.WPFStyleDefault = TextMarkerStyle.Disc;
            styleInfo19.WPFDependencyProperty = List.MarkerStyleProperty;
            styleInfo19.AddStyleValue("disc", TextMarkerStyle.Disc);
            styleInfo19.AddStyleValue("circle", TextMarkerStyle.Circle);
            styleInfo19.AddStyleValue("square", TextMarkerStyle.Square);

            styleInfo19.AddStyleValue("decimal", TextMarkerStyle.Decimal);
            styleInfo19.AddStyleValue("lower-roman", TextMarkerStyle.LowerRoman);
            styleInfo19.AddStyleValue("upper-roman", TextMarkerStyle.UpperRoman);
            styleInfo19.AddStyleValue("lower-alpha", TextMarkerStyle.LowerLatin);
            styleInfo19.AddStyleValue("upper-alpha", TextMarkerStyle.UpperLatin);
            styleInfo19.StyleType = StyleType.Ol | StyleType.Ul;
            _styleInfos.Add(styleInfo19.StyleName, styleInfo19);

            // Maps to TextAlignment values on TableCell.TextAlignmentProperty for table, header,
            // row and cell kinds, with no default.
            GAEBWPFStyleInfo styleInfo20 = new GAEBWPFStyleInfo();
            styleInfo20.StyleName = "align";
            styleInfo20.WPFStyleDefault = null;
            styleInfo20.WPFDependencyProperty = TableCell.TextAlignmentProperty;
            styleInfo20.AddStyleValue("left", TextAlignment.Left);
            styleInfo20.AddStyleValue("right", TextAlignment.Right);
            styleInfo20.AddStyleValue("center", TextAlignment.Center);
            styleInfo20.AddStyleValue("justify", TextAlignment.Justify);
            styleInfo20.StyleType = StyleType.Table | StyleType.TableHeader | StyleType.TabelRow | StyleType.TableCell;
            _styleInfos.Add(styleInfo20.StyleName, styleInfo20);

            // line-height and text-indent have no defaults and apply only to Paragraph; their
            // numbers come from parsing in ApplyWinGAEBStyle.
            GAEBWPFStyleInfo styleInfo21 = new GAEBWPFStyleInfo();
            styleInfo21.StyleName = "line-height";
            styleInfo21.WPFStyleDefault = null;
            styleInfo21.WPFDependencyProperty = Block.LineHeightProperty;
            styleInfo21.AddStyleValue("nn", null);
            styleInfo21.StyleType = StyleType.Paragraph;
            _styleInfos.Add(styleInfo21.StyleName, styleInfo21);

            GAEBWPFStyleInfo styleInfo22 = new GAEBWPFStyleInfo();
            styleInfo22.StyleName = "text-indent";
            styleInfo22.WPFStyleDefault = null;
            styleInfo22.WPFDependencyProperty = Paragraph.TextIndentProperty;
            styleInfo22.AddStyleValue("nn", null);
            styleInfo22.StyleType = StyleType.Paragraph;
            _styleInfos.Add(styleInfo22.StyleName, styleInfo22);

        }

        /// <summary>
        /// Returns the entry for an exact, case-sensitive name, or null when there is none, because
        /// TryGetValue leaves the out value at null on a miss. A null name throws
        /// ArgumentNullException from the dictionary.
        /// </summary>
        public GAEBWPFStyleInfo GetStyleInfo(string styleName)
        {
            GAEBWPFStyleInfo gAEBWPFStyleInfo = null;
            _styleInfos.TryGetValue(styleName, out gAEBWPFStyleInfo);
            return gAEBWPFStyleInfo;
        }

        /// <summary>
        /// Scans the style's own Setters in order and returns the first one whose Property is the
        /// same DependencyProperty object, or null if none matches. Setters reached through BasedOn
        /// are not searched. ApplyWinGAEBStyle uses this to read the current margin or border
        /// Thickness before it replaces one side.
        /// </summary>
        public Setter GetSetterOfStyle(Style style, DependencyProperty dp)
        {
            foreach (Setter setter in style.Setters)
            {
                if (setter.Property == dp)
                    return setter;
            }
            return null;
        }


        /// <summary>
        /// Returns true for the listed keys without consulting the registry; any other key is known
        /// only if the registry has it. sValue plays no part in the result.
        /// </summary>
        public bool StyleIsKnown(string sKey, string sValue)
        {
            GAEBWPFStyleInfo gAEBWPFStyleInfo = null;
            bool result = false;

            // Any key that starts with margin passes here, such as margin or margin-foo, though
            // only the four side names are registered. ApplyWinGAEBStyle then logs such keys as
            // unknown and skips them.
            if (
                sKey == "font-family"
                || sKey == "width"
                || sKey == "minwidth"
                || sKey == "maxwidth"
                || sKey.StartsWith("margin")
                || sKey == "border-top"
                || sKey == "border-left"
                || sKey == "border-right"
                || sKey == "border-bottom"
                || sKey == "line-height"
                || sKey == "text-indent"
                )
            {
                return true;
            }
            if (_styleInfos.TryGetValue(sKey, out gAEBWPFStyleInfo))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Adds one setter per registry entry that has a non-null default, for that entry's
        /// property; entries with a null default add nothing. Nothing is removed first, so a second
        /// call on the same Style adds every setter again.
        /// </summary>
        public void CreateDefaultStyle(ref Style defaultStyle)
        {
            foreach(GAEBWPFStyleInfo styleInfo in _styleInfos.Values)
            {
                if (styleInfo.WPFStyleDefault != null)
                {
                    defaultStyle.Setters.Add(new Setter()
                    {
                        Property = styleInfo.WPFDependencyProperty,
                        Value = styleInfo.WPFStyleDefault
                    });
                }
            }
        }

        /// <summary>
        /// Looks up one key, case-insensitively, in a semicolon-separated string; both key and
        /// value come back lowercased. For example, Color:Red;font-size:12pt with key color yields
        /// (color, red) and returns true. Parts are not trimmed, so a space before a key stops it
        /// matching, and a part with more than one colon is skipped. On false, keyValuePair keeps
        /// whatever it held before.
        /// </summary>
        public static bool GetKeyValuePairFromStyleString(string styleString, string key, ref KeyValuePair<string, string> keyValuePair)
        {
            bool result = false;

            if (styleString != null)
            {
                string[] styleAttributes = styleString.Split(';');
                foreach (string attributeString in styleAttributes)
                {
                    // Empty parts come from doubled or trailing semicolons and are skipped.
                    if (attributeString == "")
                        continue;

                    string[] atributePair = attributeString.Split(':');
                    if (atributePair.Length == 2)
                    {
                        string tmpKey = atributePair[0].ToLower();
                        string tmpValue = atributePair[1].ToLower();
                        if (tmpKey == key.ToLower())
                        {
                            keyValuePair = new KeyValuePair<string, string>(tmpKey, tmpValue);
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Runs the same scan as GetKeyValuePairFromStyleString, but case-sensitively and without
        /// lowercasing, so the value comes back as written. The Contains check skips the split when
        /// the key text occurs nowhere in the string. A hit inside some other key still goes
        /// through the full scan, which compares whole keys.
        /// </summary>
        public static bool GetKeyValuePairFromStyleStringEx(string styleString, string key, ref KeyValuePair<string, string> keyValuePair)
        {
            bool result = false;

            if (styleString != null
                && styleString.Contains(key))
            {
                string[] styleAttributes = styleString.Split(';');
                foreach (string attributeString in styleAttributes)
                {
                    if (attributeString == "")
                        continue;

                    string[] atributePair = attributeString.Split(':');
                    if (atributePair.Length == 2)
                    {
                        string tmpKey = atributePair[0];
                        string tmpValue = atributePair[1];
                        if (tmpKey == key)
                        {
                            keyValuePair = new KeyValuePair<string, string>(tmpKey, tmpValue);
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// styleString is a string from the FormattedText class, not web css.
        /// </summary>
        public void ApplyWinGAEBStyle(string styleString, ref Style controlStyle, object uiElement)
        {
            // Null strings and strings of at most three characters are ignored; every registered
            // key is longer than that.
            if (styleString != null && styleString.Length > 3)
            {
                try
                {
                    string[] styleStrings = styleString.Split(';');

                    foreach (string styleStr in styleStrings)
                    {
                        if (String.IsNullOrEmpty(styleStr))
                            continue;

                        // A value that contains a colon splits into more than two parts. It ends
                        // up in the warning below, which logs only the key part.
                        string[] keyValue = styleStr.Split(':');

                        if (keyValue.Length != 2)
                        {
                            WinGAEBGlobals.FileLog.Log(LogLevel.Warning, "ApplyStyle", "Style pair is incomplete: " + keyValue[0]);
                            continue;
                        }

                        // Both sides are lowercased, so matches against the registry and the value
                        // tables depend on lowercase spelling. Hex digits still parse, because
                        // NumberStyles.HexNumber accepts either case.
                        string key = keyValue[0].ToLower();
                        string value = keyValue[1].ToLower();

                        try
                        {
                            if (StyleIsKnown(key, value))
                            {
                                GAEBWPFStyleInfo gAEBWPFStyleInfo = null;
                                // A key that StyleIsKnown accepted only by its prefix, such as
                                // margin without a side, has no entry, so it is logged and
                                // skipped.
                                if (!_styleInfos.TryGetValue(key, out gAEBWPFStyleInfo))
                                {
                                    WinGAEBGlobals.FileLogLV.Log(LogLevel.Warning, "ApplyStyle", "Unknown style element: " + key);
                                    continue;
                                }

                                // GetWPFValue translates named values through the entry's table. A
                                // null result sends the raw text into the parsing chain below.
                                object objValue = gAEBWPFStyleInfo.GetWPFValue(value);
                                if (objValue == null)
                                {
                                    // Numbers are read with the invariant culture, so a decimal
                                    // point is expected and a comma is not. For example,
                                    // font-size:12pt gives 12.0 and margin-top:5pt gives 5.0.
                                    if (value.EndsWith("pt")) // FontSize, Width, Margin, Textindent
                                    {
                                        if (gAEBWPFStyleInfo.WPFDependencyProperty == TextElement.FontSizeProperty
                                            || gAEBWPFStyleInfo.WPFDependencyProperty == FrameworkElement.WidthProperty
                                            || gAEBWPFStyleInfo.WPFDependencyProperty == FrameworkElement.MarginProperty
                                            || gAEBWPFStyleInfo.WPFDependencyProperty == Paragraph.TextIndentProperty)
                                        {
                                            objValue = double.Parse(value.Replace("pt", ""), CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            // A pt value on any other property, such as minwidth
                                            // or line-height, yields 0.0 instead of the number.
                                            objValue = 0.0;
                                        }
                                    }
                                    else if (value.EndsWith("px"))
                                    {
                                        // px values parse for every property; for example
                                        // width:120px gives 120.0 and border-top:1px gives 1.0.
                                        objValue = double.Parse(value.Replace("px", ""), CultureInfo.InvariantCulture);
                                    }
                                    else if (value.EndsWith("px solid")) // Border=Thickes
                                    {
                                        // Values such as 1px solid end in solid rather than px, so
                                        // they skip the branch above and land here; only the width
                                        // number is kept.
                                        objValue = double.Parse(value.Replace("px solid", ""), CultureInfo.InvariantCulture);
                                    }
                                    else if (value.StartsWith("rgb"))   // Colors as rgb(n,n,n)
                                    {
                                        // Each group accepts 0 to 255, and spaces are not allowed;
                                        // for example rgb(255,128,0) gives R=255, G=128, B=0 with
                                        // full opacity. If the text does not match, the groups are
                                        // empty, Int32.Parse throws, and the inner catch logs the
                                        // pair.
                                        Regex rgbRegex = new Regex(@"^rgb\(([01]?\d\d?|2[0-4]\d|25[0-5])\,([01]?\d\d?|2[0-4]\d|25[0-5])\,([01]?\d\d?|2[0-4]\d|25[0-5])\)$");
                                        Match rgbMatch = rgbRegex.Match(value);
                                        SolidColorBrush brush = new SolidColorBrush()
                                        {
                                            Color = new Color()
                                            {
                                                R = (byte)Int32.Parse(rgbMatch.Groups[1].Value),
                                                G = (byte)Int32.Parse(rgbMatch.Groups[2].Value),
                                                B = (byte)Int32.Parse(rgbMatch.Groups[3].Value),
                                                A = 255
                                            }
                                        };
                                        objValue = brush; ;
                                    }
                                    else if (value.StartsWith("#"))   // Colors as #2f2f2f
                                    {
                                        // Reads two hex digits each at offsets 1, 3 and 5, so at
                                        // least seven characters are needed; for example #2f2f2f
                                        // gives R=G=B=47. A shorter form such as #fff throws
                                        // inside Substring and is logged. Characters after the
                                        // seventh are ignored, and alpha is always 255.
                                        SolidColorBrush brush = new SolidColorBrush()
                                        {
                                            Color = new Color()
                                            {
                                                R = Byte.Parse(value.Substring(1, 2), NumberStyles.HexNumber),
                                                G = Byte.Parse(value.Substring(3, 2), NumberStyles.HexNumber),
                                                B = Byte.Parse(value.Substring(5, 2), NumberStyles.HexNumber),
                                                A = 255
                                            }
                                        };
                                        objValue = brush; ;
                                    }
                                    else if (key == "border-top" || key == "border-left" || key == "border-right" || key == "border-bottom")   // Border width
                                    {
                                        // A bare width such as border-top:2 parses here. On
                                        // failure objValue stays null, so no setter is added and
                                        // nothing is logged.
                                        double wppBorder = 0.0;
                                        if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out wppBorder))
                                            objValue = wppBorder;
                                    }
                                    else if (key == "line-height")
                                    {
                                        // A bare number such as 1.5 is kept as is. An unparsable
                                        // value leaves objValue null, and the pair is skipped
                                        // without a log entry.
                                        double wppLineHeight = 0.0;
                                        if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out wppLineHeight))
                                            objValue = wppLineHeight;
                                    }
                                    else
                                    {
                                        // Any other value must be a plain invariant-culture
                                        // number; otherwise double.Parse throws and the inner
                                        // catch logs the pair.
                                        objValue = double.Parse(value, CultureInfo.InvariantCulture);
                                    }
                                }

                                // Null here means no value was resolved, so the pair adds no
                                // setter.
                                if (objValue != null)
                                {
                                    if (gAEBWPFStyleInfo.WPFDependencyProperty == FrameworkElement.MarginProperty
                                        )
                                    {
                                        // Margin sides are merged. The current Thickness is copied
                                        // from an existing margin setter, one side is replaced,
                                        // and the old setter is swapped for a new one. So
                                        // margin-top:5pt;margin-left:10pt ends as one setter with
                                        // Top 5 and Left 10. Thickness is a struct, so editing the
                                        // copy does not change the old setter.
                                        Thickness margin = new Thickness(0.0);
                                        Setter setter = GetSetterOfStyle(controlStyle, FrameworkElement.MarginProperty);
                                        if (setter != null)
                                            margin = (Thickness)setter.Value;

                                        // Only the upper bound is applied; negative margins pass
                                        // through unchanged.
                                        double wppValue = ((double)objValue < MaxMargin) ? (double)objValue : MaxMargin;
                                        if (key == "margin-top")
                                            margin.Top = wppValue;
                                        else if (key == "margin-left")
                                            margin.Left = wppValue;
                                        else if (key == "margin-right")
                                            margin.Right = wppValue;
                                        else if (key == "margin-bottom")
                                            margin.Bottom = wppValue;

                                        objValue = margin;
                                        // Removing the old setter before the Add below keeps a
                                        // single margin setter; when there was none, setter is
                                        // null and there is nothing to remove.
                                        controlStyle.Setters.Remove(setter);
                                    }
                                    else if (gAEBWPFStyleInfo.WPFDependencyProperty == Block.BorderThicknessProperty)
                                    {
                                        // Border sides are merged the same way, into one Thickness
                                        // under Block.BorderThicknessProperty, with no upper
                                        // bound.
                                        Thickness borderThickness = new Thickness(0.0);
                                        Setter setter = GetSetterOfStyle(controlStyle, Block.BorderThicknessProperty);
                                        if (setter != null)
                                            borderThickness = (Thickness)setter.Value;

                                        if (key == "border-top")
                                            borderThickness.Top = (double)objValue;
                                        else if (key == "border-left")
                                            borderThickness.Left = (double)objValue;
                                        else if (key == "border-right")
                                            borderThickness.Right = (double)objValue;
                                        else if (key == "border-bottom")
                                            borderThickness.Bottom = (double)objValue;

                                        objValue = borderThickness;
                                        controlStyle.Setters.Remove(setter);
                                    }

                                    // The final setter targets the entry's property with the
                                    // resolved or merged value; for example font-size:12pt yields
                                    // a FontSize setter of 12.0.
                                    Setter s = new Setter(gAEBWPFStyleInfo.WPFDependencyProperty, objValue);
                                    controlStyle.Setters.Add(s);
                                }
                            }
                        }
                        catch (Exception exT)
                        {
                            // A failure on one pair is logged with its key and value, and the loop
                            // goes on to the next pair.
                            WinGAEBGlobals.FileLog.Log(LogLevel.Warning, "ApplyStyle", String.Format("Cannot apply style: {0} ({1})", key, value));
                            WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "ApplyStyle trace", exT);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors outside the per-pair try are logged against the whole style string.
                    WinGAEBGlobals.FileLog.Log(LogLevel.Warning, "ApplyStyle", String.Format("Cannot apply style: {0}", styleString));
                    WinGAEBGlobals.FileLog.LogException(LogLevel.Warning, "ApplyStyle trace", ex);
                }
            }
        }

        /// <summary>
        /// Builds a Thickness from the four border keys of a raw string, found case-insensitively
        /// through GetKeyValuePairFromStyleString. Each value goes to Double.Parse in the current
        /// culture, with no unit stripping. So border-top:2 sets Top to 2, while border-left:1px
        /// fails, the error is swallowed, and Left stays 0. Missing keys also leave their side at
        /// 0.
        /// </summary>
        public static Thickness BorderThickness(string style)
        {
            Thickness result = new Thickness(0.0);

            KeyValuePair<string, string> borderWidth = new KeyValuePair<string, string>("", "");
            // The same pair variable is reused for every side, but it is read only after a
            // successful lookup, so a value from one side never carries over to another.
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "border-top", ref borderWidth))
            {
                try { result.Top = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "border-left", ref borderWidth))
            {
                try { result.Left = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "border-bottom", ref borderWidth))
            {
                try { result.Bottom = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "border-right", ref borderWidth))
            {
                try { result.Right = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }

            return result;
        }

        /// <summary>
        /// Works like BorderThickness, but for the margin keys. Values with units such as 5pt fail
        /// to parse and leave that side at 0, and MaxMargin is not applied here.
        /// </summary>
        public static Thickness MarginThickness(string style)
        {
            Thickness result = new Thickness(0.0);

            KeyValuePair<string, string> borderWidth = new KeyValuePair<string, string>("", "");
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "margin-top", ref borderWidth))
            {
                try { result.Top = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "margin-left", ref borderWidth))
            {
                try { result.Left = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "margin-bottom", ref borderWidth))
            {
                try { result.Bottom = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }
            if (WinGAEBStyle.GetKeyValuePairFromStyleString(style, "margin-right", ref borderWidth))
            {
                try { result.Right = Double.Parse(borderWidth.Value); }
                catch (Exception) { }
            }

            return result;
        }
    }
}
