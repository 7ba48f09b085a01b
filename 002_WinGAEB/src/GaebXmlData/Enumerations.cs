/*
 * Bit flags, combinable with OR, recording which details an imported line supplied; None is zero.
 */
using System;
using System.ComponentModel;

namespace GaebXmlData
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Flags]
    public enum ImportedDetail
    {
        None = 0,
        Quantity = 1, 
        PriceEmpty = 2,
        PriceNull = 4,
        PriceNotNull = 8,
        PricePart = 16,
        Discount = 32
    }
}
