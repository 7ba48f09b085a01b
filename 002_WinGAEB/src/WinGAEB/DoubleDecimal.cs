/*
 * Carries a net amount split into a low-VAT part and a high-VAT part, where the VAT-level
 * constructor files zero-rated amounts under the high part. An Initialized flag records whether a
 * value was ever given. The value constructors set it, arithmetic ORs it, and equality compares
 * it. The + and - operators and the discount methods return new instances. op_AdditionAssignment,
 * op_SubtractionAssignment and op_Assign change their first argument in place and return it. All
 * discount results are rounded to two decimals, away from zero.
 */
using System;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;

namespace WinGAEB
{
  /// <summary>
  /// Stellt einen Typ dar, der interne Summen abbilden kann
  /// </summary>
  public class DoubleDecimal :IEquatable<DoubleDecimal>
  {
    /// <summary>
    /// Number of decimal places used by every Math.Round call below.
    /// </summary>
    private const int _sumPrecision = 2;

    public decimal LowVatNet { get; set; }
    public decimal HighVatNet { get; set; }

    /// <summary>
    /// Total of both parts. For example, low 100 and high 300 give 400.
    /// </summary>
    public decimal NetSum { get { return this.HighVatNet + this.LowVatNet; } }

    /// <summary>
    /// Starts false only in the default constructor. The other constructors set it or copy it.
    /// </summary>
    private bool Initialized { get; set; }

    /// <summary>
    /// Default c'tor.
    /// </summary>
    public DoubleDecimal()
    {
      this.LowVatNet = 0;
      this.HighVatNet = 0;
      this.Initialized = false;
    }

    /// <summary>
    /// Anlegen eines Doppeltypes mit Vorgabe eines Nettowertes
    /// </summary>
    /// <param name="net"></param>
    /// <param name="vat"></param>
    public DoubleDecimal(decimal net, DataPos.VatLevel vat)
    {
      // Zero and Standard both go to HighVatNet, and Low goes to LowVatNet. For example, (100,
      // Low) gives low 100 and high 0. None and undefined values throw instead of being filed.
      switch (vat)
      {
        case DataPos.VatLevel.None:
          throw new ArgumentOutOfRangeException("vat", "Mehrwertsteuer nicht definiert");

        case DataPos.VatLevel.Zero:
        case DataPos.VatLevel.Standard:
          this.HighVatNet = net;
          break;

        case DataPos.VatLevel.Low:
          this.LowVatNet = net;
          break;

        default:
          throw new ArgumentOutOfRangeException("vat", "Mehrwertsteuerlevel unbekannt");

      }
      this.Initialized = true;
    }


    /// <summary>
    /// Casts by underlying value to DataPos.VatLevel and reuses the constructor above, so that
    /// switch decides where the amount goes.
    /// </summary>
    public DoubleDecimal(decimal net, VatLevel vat) : this(net, (DataPos.VatLevel)vat) { }

    /// <summary>
    /// Anlegen eines Doppeltypes mit Vorgabe beider Ausprägungen
    /// </summary>
    /// <param name="initLow"> </param>
    /// <param name="initHigh"> </param>
    public DoubleDecimal(decimal initLow, decimal initHigh)
    {
      this.LowVatNet = initLow;
      this.HighVatNet = initHigh;
      this.Initialized = true;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="init">Quelle des Kopierens</param>
    public DoubleDecimal(DoubleDecimal init)
    {
      // init must not be null. All three values are copied, including Initialized.
      this.LowVatNet = init.LowVatNet;
      this.HighVatNet = init.HighVatNet;
      this.Initialized = init.Initialized;
    }


    /// <summary>
    /// Erzeuge eine String Darstellung dieser Klasse.
    /// </summary>
    /// <returns>String Repräsentation dieser Klasse.</returns>
    public override string ToString()
    {
      // Shows three decimals for diagnostics, even though sums are rounded to two.
      return string.Format("low = {0:F3}, high = {1:F3}, initialized = {2}", this.LowVatNet, this.HighVatNet, this.Initialized);
    }


    public bool Equals(DoubleDecimal other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return Equals(other.LowVatNet, this.LowVatNet) && Equals(other.HighVatNet, this.HighVatNet) && Equals(other.Initialized, this.Initialized);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact type check, so an instance of a derived type never equals a DoubleDecimal.
      if (obj.GetType() != typeof(DoubleDecimal)) return false;
      return Equals((DoubleDecimal)obj);
    }

    public override int GetHashCode()
    {
      // Initialized is left out of the hash. Equal objects still get equal hashes, because Equals
      // also requires matching amounts.
      var result = (7 * LowVatNet + 11 * HighVatNet);
      return result.GetHashCode();
    }

    public static DoubleDecimal operator +(DoubleDecimal op1, DoubleDecimal op2)
    {
      // Works on a copy of op1, so neither operand changes. For example, (low 5, high 10) + (low
      // 1, high 2) gives (6, 12), and the result is initialized if either operand is.
      DoubleDecimal result = new DoubleDecimal(op1);

      result.HighVatNet += op2.HighVatNet;
      result.LowVatNet += op2.LowVatNet;
      result.Initialized |= op2.Initialized;
      return result;
    }

    public static DoubleDecimal op_AdditionAssignment(DoubleDecimal op1, DoubleDecimal op2)
    {
      op1.HighVatNet += op2.HighVatNet;
      op1.LowVatNet += op2.LowVatNet;
      op1.Initialized |= op2.Initialized;

      return op1;
    }

    public static DoubleDecimal operator -(DoubleDecimal op1, DoubleDecimal op2)
    {
      DoubleDecimal result = new DoubleDecimal(op1);
      result.HighVatNet -= op2.HighVatNet;
      result.LowVatNet -= op2.LowVatNet;
      // Initialized is ORed here too; subtraction does not clear it.
      result.Initialized |= op2.Initialized;

      return result;
    }

    public static DoubleDecimal op_SubtractionAssignment(DoubleDecimal op1, DoubleDecimal op2)
    {
      op1.HighVatNet -= op2.HighVatNet;
      op1.LowVatNet -= op2.LowVatNet;
      op1.Initialized |= op2.Initialized;

      return op1;
    }

    public static DoubleDecimal op_Assign(DoubleDecimal op1, DoubleDecimal op2)
    {
      op1.HighVatNet = op2.HighVatNet;
      op1.LowVatNet = op2.LowVatNet;
      op1.Initialized = op2.Initialized;
      return op1;
    }

    /// <summary>
    /// Two nulls count as equal. Otherwise all three values must match.
    /// </summary>
    public static bool op_Equality(DoubleDecimal op1, DoubleDecimal op2)
    {
      return (((object)op1 == null && (object)op2 == null) || ((((object)op1) != null) && ((object)op2 != null) &&
      op1.HighVatNet == op2.HighVatNet && op1.LowVatNet == op2.LowVatNet && op1.Initialized == op2.Initialized));      
    }//

    /// <summary>
    /// kleiner Vergleich auch mit Nullwerten
    /// </summary>
    /// <param name="op1"></param>
    /// <param name="op2"></param>
    public static bool operator <(DoubleDecimal op1, DoubleDecimal op2)
    {
      // Compares only the total net. So (low 10, high 0) and (low 0, high 10) are neither smaller
      // nor greater than each other.
      return op1.HighVatNet + op1.LowVatNet < op2.HighVatNet + op2.LowVatNet;
    }//

    /// <summary>
    /// Größer Vergleich auch mit Nullwerten
    /// </summary>
    /// <param name="op1"></param>
    /// <param name="op2"></param>
    public static bool operator >(DoubleDecimal op1, DoubleDecimal op2)
    {
      return op1.HighVatNet + op1.LowVatNet > op2.HighVatNet + op2.LowVatNet;
    }//

    /// <summary>
    /// Subtrahiere Rabatt.
    /// </summary>
    /// <param name="absoluteDiscount">Rabatt der subtrahiert werden soll.</param>
    /// <returns>Result der Subtraktion.</returns>
    public DoubleDecimal SubstractAbsoluteDiscount(decimal absoluteDiscount)
    {
      DoubleDecimal finalSum = new DoubleDecimal(this);
      bool zeroNoRabatt = (absoluteDiscount == 0);
      var positionSum = (this.HighVatNet + this.LowVatNet);

      if (zeroNoRabatt)
        return finalSum;

      // When only one part is nonzero, the whole discount comes off that part.
      if (this.LowVatNet == 0 && this.HighVatNet != 0)
      {
        finalSum.HighVatNet -= absoluteDiscount;
      }
      else if (this.LowVatNet != 0 && this.HighVatNet == 0)
      {
        finalSum.LowVatNet -= absoluteDiscount;
      }
      else if (this.LowVatNet != 0 && this.HighVatNet != 0)
      {
        // When the parts have opposite signs, the whole discount comes off whichever part is
        // positive.
        if (this.HighVatNet != 0 && this.LowVatNet < 0 && this.HighVatNet > 0)
        {
          finalSum.HighVatNet -= absoluteDiscount;
        }
        else if (this.HighVatNet < 0 && this.LowVatNet > 0 && this.HighVatNet != 0)
        {
          finalSum.LowVatNet -= absoluteDiscount;
        }
        else
        {
          // Both parts have the same sign here, so positionSum cannot be zero. The high share is
          // rounded and the low part takes the remainder, so the two always add up to the discount
          // exactly. For example, high 200, low 100 and discount 10 give 200/300 = 0.666..., a
          // high discount of 6.67 and a low discount of 3.33.
          decimal precentHigh = this.HighVatNet / positionSum;
          decimal newHighDiscount = Math.Round(absoluteDiscount * precentHigh, _sumPrecision, MidpointRounding.AwayFromZero);
          decimal newLowDiscount = (absoluteDiscount - newHighDiscount);
          finalSum.LowVatNet -= newLowDiscount;
          finalSum.HighVatNet -= newHighDiscount;
        }
      }
      else
      {
        // Both parts are zero, so the discount is taken from the high part, and a positive
        // discount leaves the high net negative.
        finalSum.HighVatNet -= absoluteDiscount;
      }
      return finalSum;
    }//public DoubleDecimal SubstractRabatt(decimal discount)

    /// <summary>
    /// Reduktion durch prozentualen Nachlaß berechenen
    /// </summary>
    /// <param name="relativeDiscount">Prozentuales Reduktion</param>
    /// <returns>New Double Decimal</returns>
    public DoubleDecimal SubstractRelativeDiscount(double relativeDiscount)
    {
      // Converting a NaN, infinite or out-of-range double to decimal throws OverflowException.
      decimal discount = (decimal)relativeDiscount;
      DoubleDecimal finalSum = new DoubleDecimal(this);
      // Each part is scaled by (100 - discount)/100 and rounded on its own. For example, high 0.25
      // at 50 percent gives 0.125, which rounds to 0.13.
      decimal intermediate = this.HighVatNet * (100m - discount) / 100m;
      finalSum.HighVatNet = Math.Round(intermediate, _sumPrecision, MidpointRounding.AwayFromZero);

      intermediate = this.LowVatNet * (100m - discount) / 100m;
      finalSum.LowVatNet = Math.Round(intermediate, _sumPrecision, MidpointRounding.AwayFromZero);

      return finalSum;
    }//public DoubleDecimal SubstractRabatt(decimal discount)

    /// <summary>
    /// Berechne ein prozentuales Zu oder Abschlag auf einen berechneeten Wert.
    /// </summary>
    /// <param name="relativeDiscount">Zu oder Abschlag in Prozent</param>
    /// <returns>The result of calculation</returns>
    public DoubleDecimal RelativeDiscount(decimal relativeDiscount)
    {
      DoubleDecimal result = new DoubleDecimal(this);
      // Returns the percentage amount itself rather than the reduced value. For example, high
      // 33.33 at 10 gives 3.333, which rounds to 3.33. A negative percentage yields a negative
      // amount.
      decimal intermediate = this.HighVatNet * relativeDiscount / 100m;
      result.HighVatNet = Math.Round(intermediate, _sumPrecision, MidpointRounding.AwayFromZero);

      intermediate = this.LowVatNet * relativeDiscount / 100m;
      result.LowVatNet = Math.Round(intermediate, _sumPrecision, MidpointRounding.AwayFromZero);

      return result;
    }//public DoubleDecimal RelativeDiscount(decimal relativeDiscount)
  }//public class DoubleDecimal
}
