/*
 * Defines the vocabulary for style values: keyword strings, element kinds and value units as bit
 * masks, and the IStyleValue contract for parsing and holding one style property value.
 */
using System;

using System.Windows;
using System.Windows.Controls;

namespace WinGAEB.Styles
{
    public enum StyleString
    {
    Italic,
    Normal,
    Bold,
    LineThrough,
    Overline,
    Underline,
    None,
    Top,
    Middle,
    Bottom,
    Sub,
    Super,
    Left,
    Center,
    Right,
    Justify,
    Disc,
    Circle,
    Square,
    Decimal,
    LowerRoman,
    UpperRoman,
    LowerAlpha,
    UpperAlpha,
    Inside,
    Outside,
    Dotted,
    Dashed,
    Solid,
    Double,
    }

    /// <summary>
    /// The uint base type makes room for All = 0xffffffff, which has every bit set and so matches
    /// any element kind under &amp;. No member uses bit 0x1.
    /// </summary>
    [Flags]
    public enum ElementType : uint
    {
        All = 0xffffffff,
        Table = 0x2,
        TableCell = 0x4,
        TableHeader = 0x8,
        TableRow = 0x10,
        Paragraph = 0x20,
        Div = 0x40,
        UList = 0x80,
        OList = 0x100,
        Image = 0x200,
    };

    /// <summary>
    /// The units are single bits, so ValueTypes in IStyleValue can list several accepted units at
    /// once, for example Point | Percent.
    /// </summary>
    [Flags]
    public enum ValueType : uint
    {
        String = 0x001,
        Point = 0x002,
        Centimeter = 0x004,
        Millimeter = 0x008,
        Inch = 0x010,
        Pica = 0x020,
        Pixel = 0x040,
        Percent = 0x080,
        HTMLColor = 0x100,
        RGBColor = 0x200,
        FontSize = 0x400
    };

    /// <summary>
    /// SetValue reports through its bool whether the string was accepted. Value returns the stored
    /// result as object, so callers must cast it.
    /// </summary>
    public interface IStyleValue
    {
        String StyleProperty { set; get; }
        ValueType ValueTypes { set; get; }

        bool SetValue(string value);
        object Value { get; }
    }

    /// <summary>
    /// This uses the same bit layout as WinGAEB.StyleType, including the TabelRow spelling, but it
    /// is a separate type.
    /// </summary>
    [Flags]
    public enum StyleElementType
    {
        NotDefined = 0x000,
        TextBlock = 0x0001,
        Table = 0x0002,
        TableHeader = 0x0004,
        TabelRow = 0x0008,
        TableCell = 0x0010,
        Paragraph = 0x0020,
        Div = 0x0040,
        Ol = 0x0080,
        Ul = 0x0100,
        Image = 0x0200
    }
}
