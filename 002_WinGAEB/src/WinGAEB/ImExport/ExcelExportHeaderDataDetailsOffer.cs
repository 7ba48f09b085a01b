/*
 * Turns offer header values into delimited text lines for an export. Each line holds the marker
 * KD, a GAEB XML path, an element label and the value, joined by a separator the caller chooses.
 * Callers set the public properties first, then call HeaderLines, which returns eight lines in a
 * fixed order.
 */
using System.Collections.Generic;

namespace WinGAEB.ImExport {
    public class ExcelExportHeaderDataDetailsOffer {
        // GAEB XML paths
        private const string AwardInfoCurPath = "/GAEB/Award/AwardInfo";
        private const string AwardDpPath = "/GAEB/Award";
        private const string CTRAddressName1Path = "/GAEB/Award/CTR/Address";
        /// <summary>
        /// The street, postcode and city lines reuse the address path, so only the label column
        /// tells these four address lines apart.
        /// </summary>
        private const string CTRAddressStreetPath = CTRAddressName1Path;
        private const string CTRAddressPcodePath = CTRAddressName1Path;
        private const string CTRAddressCityPath = CTRAddressName1Path;
        private const string OWNAwardNoPath = "/GAEB/Award/OWN";
        
        private const string PositionsTotalPath = "/GAEB/wingaeb:";

        // GAEB XML labels
        private const string AwardInfoCurName = "Cur";
        private const string AwardDpName = "DP";
        private const string CTRAddressName1Name = "Name1";
        private const string CTRAddressStreetName = "Street";
        private const string CTRAddressPcodeName = "PCode";
        private const string CTRAddressCityName = "City";
        private const string OWNAwardNoName = "AwardNo";

        private const string PositionsTotalName = "PositionsTotal";

        // properties
        public string AwardInfoCur { get; set; }
        public string AwardDp { get; set; }
        public string CTRAddressName1 { get; set; }
        public string CTRAddressStreet { get; set; }
        public string CTRAddressPcode { get; set; }
        public string CTRAddressCity { get; set; }

        public string OWNAwardNo { get; set; }


        /// <summary>
        /// Unlike the other values this is an int, so it is written in its default string form, and
        /// as 0 when it is never set.
        /// </summary>
        public int PositionsTotal { get; set; }


        public ExcelExportHeaderDataDetailsOffer() {
        }

        /// <summary>
        /// Builds one line per header field from a shared template. A property left null gives an
        /// empty value column, because string.Format writes null arguments as empty text.
        /// </summary>
        public List<string> HeaderLines(char separator) {
            List<string> headerLines = new List<string>();
            // The template is written with tabs and then switched to the separator. For example,
            // ';' gives "KD;{0};{1};{2}", so a Cur value of EUR yields
            // "KD;/GAEB/Award/AwardInfo;Cur;EUR".
            string format = "KD\t{0}\t{1}\t{2}".Replace('\t', separator);

            // award info ...
            string headerLine = string.Format(format,
                AwardInfoCurPath, AwardInfoCurName, AwardInfoCur);
            headerLines.Add(headerLine);

            headerLine = string.Format(format,
                AwardDpPath, AwardDpName, AwardDp);
            headerLines.Add(headerLine);

            // create CTR (recipient) line ...
            headerLine = string.Format(format,
                CTRAddressName1Path, CTRAddressName1Name, CTRAddressName1);
            headerLines.Add(headerLine);
            headerLine = string.Format(format,
                CTRAddressStreetPath, CTRAddressStreetName, CTRAddressStreet);
            headerLines.Add(headerLine);
            headerLine = string.Format(format,
                CTRAddressPcodePath, CTRAddressPcodeName, CTRAddressPcode);
            headerLines.Add(headerLine);
            headerLine = string.Format(format,
                CTRAddressCityPath, CTRAddressCityName, CTRAddressCity);
            headerLines.Add(headerLine);

            // only offer ...
            headerLine = string.Format(format,
                OWNAwardNoPath, OWNAwardNoName, OWNAwardNo);
            headerLines.Add(headerLine);

            headerLine = string.Format(format,
                PositionsTotalPath, PositionsTotalName, PositionsTotal);
            headerLines.Add(headerLine);


            // The list order is the header order: award info first, the positions total last.
            return (headerLines);
        }
    }
}
