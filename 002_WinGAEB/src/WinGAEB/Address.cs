/*
 * Holds one postal and contact address as sixteen string fields and converts it to the GaebXmlData
 * tgAddress type. Every property is a bare get/set over its backing field with no checks, so null,
 * empty and untrimmed values pass through as given. The constructor sets all fields to null, so
 * any property never assigned reads back as null. The explicit cast is the only shown way out to
 * tgAddress. It copies thirteen fields, leaves ILN, CtlgID and CtlgCode behind, and turns a null
 * Address into a null result.
 */
using GaebXmlData;

namespace WinGAEB
{
    public class Address
    {
        /// <summary>
        /// Backing fields, one per public property. The cast below reads them directly, which gives
        /// the same values as the properties because those only get and set.
        /// </summary>
        private string name1Field;

        private string name2Field;

        private string name3Field;

        private string name4Field;

        private string streetField;

        private string pCodeField;

        private string cityField;

        private string countryField;

        /// <summary>
        /// ILN, CtlgID and CtlgCode are stored and exposed here but are not part of the tgAddress
        /// conversion, so values set on them are lost when casting.
        /// </summary>
        private string iLNField;

        private string ctlgIDField;

        private string ctlgCodeField;

        private string contactField;

        private string phoneField;

        private string faxField;

        private string emailField;

        private string vATIDField;

        /// <summary>
        /// Name1 to Name4 are four separate name lines, and this class enforces no ordering or
        /// length rule on them.
        /// </summary>
        public string Name1
        {
            get
            {
                return this.name1Field;
            }
            set
            {
                this.name1Field = value;
            }
        }


        public string Name2
        {
            get
            {
                return this.name2Field;
            }
            set
            {
                this.name2Field = value;
            }
        }


        public string Name3
        {
            get
            {
                return this.name3Field;
            }
            set
            {
                this.name3Field = value;
            }
        }


        public string Name4
        {
            get
            {
                return this.name4Field;
            }
            set
            {
                this.name4Field = value;
            }
        }


        public string Street
        {
            get
            {
                return this.streetField;
            }
            set
            {
                this.streetField = value;
            }
        }


        public string PCode
        {
            get
            {
                return this.pCodeField;
            }
            set
            {
                this.pCodeField = value;
            }
        }

        public string City
        {
            get
            {
                return this.cityField;
            }
            set
            {
                this.cityField = value;
            }
        }


        public string Country
        {
            get
            {
                return this.countryField;
            }
            set
            {
                this.countryField = value;
            }
        }


        public string ILN
        {
            get
            {
                return this.iLNField;
            }
            set
            {
                this.iLNField = value;
            }
        }


        public string CtlgID
        {
            get
            {
                return this.ctlgIDField;
            }
            set
            {
                this.ctlgIDField = value;
            }
        }


        public string CtlgCode
        {
            get
            {
                return this.ctlgCodeField;
            }
            set
            {
                this.ctlgCodeField = value;
            }
        }

        public string Contact
        {
            get
            {
                return this.contactField;
            }
            set
            {
                this.contactField = value;
            }
        }

        public string Phone
        {
            get
            {
                return this.phoneField;
            }
            set
            {
                this.phoneField = value;
            }
        }

        public string Fax
        {
            get
            {
                return this.faxField;
            }
            set
            {
                this.faxField = value;
            }
        }

        public string Email
        {
            get
            {
                return this.emailField;
            }
            set
            {
                this.emailField = value;
            }
        }

        public string VATID
        {
            get
            {
                return this.vATIDField;
            }
            set
            {
                this.vATIDField = value;
            }
        }

        /// <summary>
        /// Sets all sixteen fields to null explicitly. Reference fields would default to null
        /// anyway, so this only makes the starting state visible.
        /// </summary>
        public Address()
        {
            this.name1Field = null;
            this.name2Field = null;
            this.name3Field = null;
            this.name4Field = null;
            this.streetField = null;
            this.pCodeField = null;
            this.cityField = null;
            this.countryField = null;
            this.iLNField = null;
            this.ctlgIDField = null;
            this.ctlgCodeField = null;
            this.contactField = null;
            this.phoneField = null;
            this.faxField = null;
            this.emailField = null;
            this.vATIDField = null;
        }

        /// <summary>
        /// Explicit only, so callers must write (tgAddress)address. Each call builds a new
        /// tgAddress and assigns the string references field by field.
        /// </summary>
        public static explicit operator tgAddress(Address inAddress)
        {
            tgAddress outAddress = null;
            // A null input skips construction, and the method returns the null it started with
            // instead of throwing.
            if (inAddress != null)
            {
                outAddress = new tgAddress();
                outAddress.Name1 = inAddress.name1Field;
                outAddress.Name2 = inAddress.name2Field;
                outAddress.Name3 = inAddress.name3Field;
                outAddress.Name4 = inAddress.name4Field;
                outAddress.Street = inAddress.streetField;
                outAddress.PCode = inAddress.pCodeField;
                outAddress.City = inAddress.cityField;
                outAddress.Country = inAddress.countryField;
                // The assignments do not depend on each other. From here on only the contact
                // fields and VATID are copied.
                outAddress.Contact = inAddress.contactField;
                outAddress.Phone = inAddress.phoneField;
                outAddress.Fax = inAddress.faxField;
                outAddress.Email = inAddress.emailField;
                outAddress.VATID = inAddress.vATIDField;
            }
            return outAddress;
        }
    }
}
