/*
 * Holds a quantity determination: a total quantity with its Specified flag and a list of item
 * lines. BuildQtyLine creates one with a single line for a given quantity. AddQtyLine appends such
 * a line to an existing instance and advances the static GAEB90 export line and sheet counters
 * along the way. Empty reports whether the instance carries a non-zero quantity or any non-empty
 * line.
 */
using GaebXmlX31Data;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WinGAEB;

namespace GaebXmlData {
    [System.SerializableAttribute()]
    public class tgQDeterm : object {
        private decimal qtyField;

        private bool qtyFieldSpecified;

        private tgQDetermItem[] qDetermItemField;

        public decimal Qty {
            get { return this.qtyField; }
            set { this.qtyField = value; }
        }

        [XmlIgnore()]
        public bool QtySpecified {
            get { return this.qtyFieldSpecified; }
            set { this.qtyFieldSpecified = value; }
        }

        [XmlElement()]
        public tgQDetermItem[] QDetermItem {
            get { return this.qDetermItemField; }
            set { this.qDetermItemField = value; }
        }

        public tgQDeterm() {
            this.qtyField = 0;
            this.qtyFieldSpecified = false;
            this.qDetermItemField = null;
        }
        /// <summary>
        /// Fills n items whose constructor flag alternates, true at even indexes; e.g. n = 3 gives
        /// true, false, true. Qty stays unspecified.
        /// </summary>
        public tgQDeterm(int n) {
            this.qtyField = 0;
            this.qtyFieldSpecified = false;
            List<tgQDetermItem> itemList = new List<tgQDetermItem>();
            for (int i = 0; i < n; i++) {
                itemList.Add(new tgQDetermItem(i%2==0));
            }
            this.qDetermItemField = itemList.ToArray();
        }

        public static tgQDeterm BuildQtyLine(Decimal qty)
        {
            return new tgQDeterm() { Qty = qty, QtySpecified = true,
                QDetermItem = new tgQDetermItem[] { new tgQDetermItem(qty) } };
        }

        public void AddQtyLine(Decimal qty)
        {
            // The new quantity replaces Qty rather than adding to it.
            this.Qty = qty;
            this.QtySpecified = true;
            List<tgQDetermItem> newList = new List<tgQDetermItem>();
            // A null item list is treated as empty.
            foreach (tgQDetermItem qitem in this.QDetermItem ?? new tgQDetermItem[0]) {

                // The line counter is checked before each existing item is counted. At its maximum
                // it is reset and the sheet counter advances, so every call changes these static
                // counters.
                if (GAEB90ExportLineDA11._zeileCounter.IsMax) {
                    GAEB90ExportLineDA11._zeileCounter.Reset();
                    GAEB90ExportLineDA11._blattnummerCounter++;
                }

                newList.Add(qitem);

                GAEB90ExportLineDA11._zeileCounter++;
            }
            // The new line is always appended after all existing ones.
            newList.Add(new tgQDetermItem(qty));
            this.QDetermItem = newList.ToArray();
        }

        public Boolean Empty()
        {
            Boolean empty = true;
            // A zero quantity counts as empty even when it is specified; then the items decide,
            // and null items are ignored.
            if (this.QtySpecified && this.Qty != 0)
                empty = false;
            else {
                if (this.QDetermItem != null &&
                    this.QDetermItem.Length > 0) {
                    foreach (tgQDetermItem qd in this.QDetermItem) {
                        if (qd != null && !qd.IsEmpty()) {
                            empty = false;
                            break;
                        }
                    }
                }
            }
            return empty;
        }
    }
}
