/*
 * Holds a bidder complement entry with an id, a text and a dummy flag, offers comparisons by id
 * and text, and provides a list type that looks entries up by id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Documents;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Printing;
namespace WinGAEB.Import
{
    public class SingleBidderComplement
    {
        /// <summary>
        /// Carriage return (0x0D), exposed through MultilineSeparator.
        /// </summary>
        private const char _multilineSeparator = (char)0x000D;

        private string _id;
        private string _text;
        private Boolean _dummy;
        
        public string ID { get { return _id; } set { _id = value; } }
        public string Text { get { return _text; } set { _text = value; } }
        public Boolean Dummy { get { return _dummy; } set { _dummy = value; } }

        public static Char MultilineSeparator { get { return _multilineSeparator; } }
        
        public SingleBidderComplement()
        {
            _id = "";
            _text = "";
            _dummy = false;
        }

        public SingleBidderComplement(SingleBidderComplement src)
        {
            _id = src._id;
            _text = src._text;
            _dummy = src._dummy;
        }

        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise id and text must match
        /// ordinally, and Dummy is ignored.
        /// </summary>
        public static Boolean op_Equality(SingleBidderComplement op1, SingleBidderComplement op2)
        {
            return (((object)op1 == null) && ((object)op2 == null)) || (((object)op1 != null) && ((object)op2 != null) && (op1._id == op2._id && op1._text == op2._text));
        }
 
        /// <summary>
        /// Like op_Equality, but compares only the id.
        /// </summary>
        public static Boolean SameId(SingleBidderComplement op1, SingleBidderComplement op2)
        {
            return (((object)op1 == null) && ((object)op2 == null)) || (((object)op1 != null) && ((object)op2 != null) && (op1._id == op2._id));
        }
    }

    public class BidderComplement : List<SingleBidderComplement>
    {
        /// <summary>
        /// Returns the first entry whose ID equals id, or null when none does or the list is empty.
        /// </summary>
        public SingleBidderComplement FindById(string id)
        {
            SingleBidderComplement myReturnValue = null;
            myReturnValue = Find(delegate (SingleBidderComplement sbc) { return id == sbc.ID; });

            return myReturnValue;
        }
    }
}
