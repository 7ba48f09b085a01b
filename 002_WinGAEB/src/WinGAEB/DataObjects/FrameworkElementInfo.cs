/*
 * Bundles a FrameworkElement with its position, height, and the DocumentPage and page number it
 * lies on, as plain settable properties.
 */
using System.Windows.Documents;
using System.Windows;

namespace WinGAEB.DataObjects
{
  public class FrameworkElementInfo
  {
    Point _position = new Point();
    /// <summary>
    /// Reads -1 until a page number is assigned. Page stays null the same way.
    /// </summary>
    int _pageNumber = -1;
    DocumentPage _page;
    double _height;
    FrameworkElement _element;

    public Point Position { get { return this._position; } set { _position = value; } }
    public int PageNumber { get { return this._pageNumber; } set { _pageNumber = value; } }
    public DocumentPage Page { get { return _page; } set { _page = value; } }
    public double Height { get { return _height; } set { _height = value; } }
    public FrameworkElement FrameworkElement { get { return _element; } set { _element = value; } }
  }
}
