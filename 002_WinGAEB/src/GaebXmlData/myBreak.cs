/*
 * Wraps a single string so it converts to and from String implicitly; converting back reads the
 * wrapped field, so the instance itself must not be null.
 */
using System;

namespace GaebXmlData {
    public class myBreak {
        string _member = null;

        public myBreak() {
            this._member = null;
        }

        public myBreak(myBreak init) {
            this._member = init._member;
        }

        public static implicit operator myBreak(String value) {
            myBreak mbrk = new myBreak();
            mbrk._member = value;

            return mbrk;
        }

        public static implicit operator String(myBreak value) {
            return value._member;
        }
    }
}
