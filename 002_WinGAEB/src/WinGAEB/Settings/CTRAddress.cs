/*
 * Holds the bidder address as plain settable strings. The copy constructor copies every field, so
 * LicenseString copies get their own address object instead of sharing one.
 */
namespace WinGAEB.Settings
{
    /// <summary>
    /// Adresse des Bieters (Auftragnehmer), die in Angebote übernommen wird.
    /// </summary>
    public class CTRAddress
    {
        public CTRAddress()
        {
        }

        /// <summary>
        /// src must not be null; the strings are shared, which is harmless because strings are
        /// immutable.
        /// </summary>
        public CTRAddress(CTRAddress src)
        {
            Name1 = src.Name1;
            Name2 = src.Name2;
            Street = src.Street;
            PCode = src.PCode;
            City = src.City;
            Contact = src.Contact;
            Phone = src.Phone;
            Fax = src.Fax;
            Email = src.Email;
        }

        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Street { get; set; }
        public string PCode { get; set; }
        public string City { get; set; }
        public string Contact { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
    }
}
