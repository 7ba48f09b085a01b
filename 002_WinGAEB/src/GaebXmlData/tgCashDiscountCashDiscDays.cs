/*
 * Serves as the CashDiscDays element of a cash discount. It adds no members and hands copying to
 * the base copy constructor.
 */
using System.Xml.Serialization;
using System.ComponentModel;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class tgCashDiscountCashDiscDays : tgCashDiscDays
    {
        public tgCashDiscountCashDiscDays()
        {
        }
        
        public tgCashDiscountCashDiscDays(tgCashDiscountCashDiscDays src):base(src)
        {
        }
    }
}
