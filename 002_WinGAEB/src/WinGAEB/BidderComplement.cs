/*
 * Turns a tgTextComplement from GaebXmlData into a flat record of ID, header, content and footer
 * strings. That record can then be cast to a SingleBidderComplement that keeps only the ID and
 * content. Both conversions map null input to null.
 */
using System.Windows;
using GaebXmlData;
using WinGAEB.Import;

namespace WinGAEB
{
  /// <summary>
  /// Stellt einen Textblock zusammen, der einen Preiseintrag kommentieren soll
  /// </summary>
  public class BidderComplement
  {
    public string ID;
    public string Header;
    public string Content;
    public string Footer;

    public BidderComplement()
    {
      this.ID = null;
      this.Header = null;
      this.Content = null;
      this.Footer = null;
    }

    public static implicit operator BidderComplement(tgTextComplement src)
    {
      BidderComplement newBidderComplement = null;
      if (src != null)
      {
        newBidderComplement = new BidderComplement();
        newBidderComplement.ID = src.MarkLbl;
        // Caption and tail need a non-null Items list before their strings are fused. The body is
        // only checked for null itself. Header and Footer stay null when their Items are missing.
        if (src.ComplCaption != null && src.ComplCaption.Items != null)
        {
          newBidderComplement.Header = StringHelper.StringListFusion(src.ComplCaption.Strings());
        }

        if (src.ComplBody != null)
        {
          newBidderComplement.Content = StringHelper.StringListFusion(src.ComplBody.Strings());
        }

        if (src.ComplTail != null && src.ComplTail.Items != null)
        {
          newBidderComplement.Footer = StringHelper.StringListFusion(src.ComplTail.Strings());
        }
      }//if (src != null)
      return newBidderComplement;
    }

    /// <summary>
    /// Header and Footer are dropped here, and Text is assigned only when Content is non-null.
    /// </summary>
    public static explicit operator SingleBidderComplement(BidderComplement src)
    {
      SingleBidderComplement newComplement = null;
      if (src != null)
      {
        newComplement = new SingleBidderComplement();
        newComplement.ID = src.ID;
        if (src.Content != null)
          newComplement.Text = src.Content;
      }

      return newComplement;
    }
  }//class BidderComplement
}
