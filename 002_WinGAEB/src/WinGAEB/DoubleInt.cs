using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;

namespace WinGAEB
{
  /// <summary>
  /// Pair of ints added and subtracted member by member, and ordered by the sum of both members.
  /// </summary>
  public class DoubleInt
  {
    public int Left { get; set; }
    public int Right { get; set; }

    /// <summary>
    /// Default c'tor.
    /// </summary>
    public DoubleInt()
    {
      this.Left = 0;
      this.Right = 0;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="init">Quelle des Kopierens</param>
    public DoubleInt(DoubleInt init)
    {
      // A null init throws NullReferenceException.
      this.Left = init.Left;
      this.Right = init.Right;
    }

    /// <summary>
    /// Anlegen eines Doppeltypes mit Vorgabe beider Ausprägungen
    /// </summary>
    /// <param name="left"> </param>
    /// <param name="right"> </param>
    public DoubleInt(int left, int right)
    {
      this.Left = left;
      this.Right = right;
    }

    /// <summary>
    /// Additon of DoubleInt types
    /// </summary>
    /// <param name="op1">Left hand side</param>
    /// <param name="op2">Right hand side</param>
    /// <returns>Intermediate copy of result</returns>
    public static DoubleInt operator +(DoubleInt op1, DoubleInt op2)
    {
      // Always returns a new object and leaves op1 unchanged. op1 must not be null; a null op2
      // counts as (0,0). Example: (1,2) + (3,4) = (4,6).
      DoubleInt result = new DoubleInt(op1);

      if (op2 != null)
      {
        result.Left += op2.Left;
        result.Right += op2.Right;
      }
      return result;
    }
    /// <summary>
    /// Addition in place on left hand side
    /// </summary>
    /// <param name="op1">Left hand side</param>
    /// <param name="op2">Right hand side</param>
    /// <returns>Reference to left hand side</returns>
    public static DoubleInt op_AdditionAssignment(DoubleInt op1, DoubleInt op2)
    {
      // Changes op1 itself and returns that same reference. A null op2 leaves op1 as it is, and a
      // null op1 throws.
      if (op2 != null)
      {
        op1.Left += op2.Left;
        op1.Right += op2.Right;
      }
      return op1;
    }

    /// <summary>
    /// Subraktion of DoubleInt types
    /// </summary>
    /// <param name="op1">Left hand side</param>
    /// <param name="op2">Right hand side</param>
    /// <returns>Intermediate copy of result</returns>
    public static DoubleInt operator -(DoubleInt op1, DoubleInt op2)
    {
      // Unlike +, a null op2 throws here as well. Example: (5,7) - (2,3) = (3,4).
      DoubleInt result = new DoubleInt(op1.Left - op2.Left, op1.Right - op2.Right);

      return result;
    }

    /// <summary>
    /// Subraktion in place on left hand side
    /// </summary>
    /// <param name="op1">Left hand side</param>
    /// <param name="op2">Right hand side</param>
    /// <returns>Reference to left hand side</returns>
    public static DoubleInt op_SubtractionAssignment(DoubleInt op1, DoubleInt op2)
    {
      // Changes op1 in place; neither operand may be null.
      op1.Left -= op2.Left;
      op1.Right -= op2.Right;
      return op1;
    }

    public static DoubleInt op_Assign(DoubleInt op1, DoubleInt op2)
    {
      // Copies op2's values into op1 instead of making op1 refer to op2, so the two objects stay
      // separate.
      op1.Left = op2.Left;
      op1.Right = op2.Right;
      return op1;
    }

    public static bool op_Equality(DoubleInt op1, DoubleInt op2)
    {
      // True when both are null, or when both are non-null with equal Left and Right. Never
      // throws, even on null operands.
      return (((object)op1 == null && (object)op2 == null) || ((((object)op1) != null) && ((object)op2 != null) &&
        op1.Left == op2.Left && op1.Right == op2.Right));
    }//

    /// <summary>
    /// kleiner Vergleich auch mit Nullwerten
    /// </summary>
    /// <param name="op1"></param>
    /// <param name="op2"></param>
    public static bool operator <(DoubleInt op1, DoubleInt op2)
    {
      // Only the sums are compared. So (3,1) < (0,5) holds because 4 < 5, while (2,2) and (1,3)
      // are neither < nor > each other. A null operand throws, and in an unchecked context the int
      // sums wrap on overflow.
      return op1.Left + op1.Right < op2.Left + op2.Right;
    }//

    /// <summary>
    /// Größer Vergleich auch mit Nullwerten
    /// </summary>
    /// <param name="op1"></param>
    /// <param name="op2"></param>
    public static bool operator >(DoubleInt op1, DoubleInt op2)
    {
      // Same sum rule as <, with the same behaviour on null operands and overflow.
      return op1.Left + op1.Right > op2.Left + op2.Right;
    }//
  }//public class DoubleInt 
}
