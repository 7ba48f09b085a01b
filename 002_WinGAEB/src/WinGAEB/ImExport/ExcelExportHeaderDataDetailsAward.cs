/*
 * Holds an award's header metadata (currency, project, owner address, bill-of-quantities info and
 * two counts) in settable properties and turns it into a fixed sequence of delimited text lines
 * for an Excel export. A caller fills the properties in any order, then calls HeaderLines with the
 * column separator. Each line pairs a constant path and element name with the current property
 * value and starts with the marker KD. Nothing is validated or cached, so each call reflects the
 * property values at that moment.
 */
using System;
using System.Collections.Generic;

namespace WinGAEB.ImExport
{
    public class ExcelExportHeaderDataDetailsAward
    {
        /// <summary>
        /// Path constants give the parent location of each value. Several share the same text and
        /// are told apart only by the matching name constant below, so a path and a name are always
        /// used as a pair.
        /// </summary>
        private const string AwardInfoCurPath = "/GAEB/Award/AwardInfo";
        private const string AwardDpPath = "/GAEB/Award";
        private const string PrjInfoNamePrjPath = "/GAEB/PrjInfo";
        private const string PrjInfoLblPrjPath = "/GAEB/PrjInfo";
        private const string OWNAddressName1Path = "/GAEB/Award/OWN/Address";
        private const string OWNAddressStreetPath = "/GAEB/Award/OWN/Address";
        private const string OWNAddressPcodePath = "/GAEB/Award/OWN/Address";
        private const string OWNAddressCityPath = "/GAEB/Award/OWN/Address";
        private const string OWNAwardNoPath = "/GAEB/Award/OWN";
        private const string BoQInfoNamePath = "/GAEB/Award/BoQ/BoQInfo";
        private const string BoQInfoLblBoQPath = "/GAEB/Award/BoQ/BoQInfo";
        private const string BoQInfoBoQBkdnPath = "/GAEB/Award/BoQ/BoQInfo";
        private const string BoQInfoDatePath = "/GAEB/Award/BoQ/BoQInfo";
        private const string NoUPCompsPath = "/GAEB/Award/BoQ/BoQInfo";
        private const string ElementsTotalPath = "/GAEB/wingaeb:";
        private const string PositionsTotalPath = "/GAEB/wingaeb:";

        /// <summary>
        /// Element names written in the second column, each matched to the path constant with the
        /// same prefix.
        /// </summary>
        private const string AwardInfoCurName = "Cur";
        private const string AwardDpName = "DP";
        private const string PrjInfoNamePrjName = "NamePrj";
        private const string PrjInfoLblPrjName = "LblPrj";
        private const string OWNAddressName1Name = "Name1";
        private const string OWNAddressStreetName = "Street";
        private const string OWNAddressPcodeName = "PCode";
        private const string OWNAddressCityName = "City";
        private const string OWNAwardNoName = "AwardNo";
        private const string BoQInfoNameName = "Name";
        private const string BoQInfoLblBoQName = "LblBoQ";
        private const string BoQInfoBoQBkdnName = "BoQBkdn";
        private const string BoQInfoDateName = "Date";
        private const string NoUPCompsName = "NoUPComps";
        private const string ElementsTotalName = "ElementsTotal";
        private const string PositionsTotalName = "PositionsTotal";
        /// <summary>
        /// String values are written as they stand. A null property gives an empty third column,
        /// because String.Format renders null arguments as empty text.
        /// </summary>
        public string AwardInfoCur { get; set; }
        public string AwardDp { get; set; }
        public string PrjInfoNamePrj { get; set; }
        public string PrjInfoLblPrj { get; set; }
        public string OWNAddressName1 { get; set; }
        public string OWNAddressStreet { get; set; }
        public string OWNAddressPcode { get; set; }
        public string OWNAddressCity { get; set; }
        public string OWNAwardNo { get; set; }
        public string BoQInfoName { get; set; }
        public string BoQInfoLblBoQ { get; set; }
        public string BoQInfoBoQBkdn { get; set; }
        public string BoQInfoDate { get; set; }
        public string NoUPComps { get; set; }
        /// <summary>
        /// The two counts default to 0, so an unset total is written as 0 rather than left empty.
        /// </summary>
        public int ElementsTotal { get; set; }
        public int PositionsTotal { get; set; }

        public ExcelExportHeaderDataDetailsAward()
        {
        }

        /// <summary>
        /// Builds a new list on each call: sixteen lines in the fixed order below, one per
        /// property. Anything that reads the rows by position depends on that order.
        /// </summary>
        public List<string> HeaderLines(char separator)
        {
            var result = new List<string>();
            // Replacing the tabs with the separator keeps one template for any delimiter. With ';'
            // the template becomes KD;{0};{1};{2}, so the currency line reads
            // KD;/GAEB/Award/AwardInfo;Cur;EUR when AwardInfoCur is EUR. A separator of '{' or '}'
            // would make the template an invalid composite format, and String.Format would throw.
            var format = "KD\t{0}\t{1}\t{2}".Replace('\t', separator);
            var awardInfoCurLine = String.Format(format,
                                    AwardInfoCurPath,
                                    AwardInfoCurName,
                                    AwardInfoCur);
            result.Add(awardInfoCurLine);

            // Each block below repeats the same pattern: the path, then the name, then the value,
            // formatted into one row and appended in sequence.
            var awardDpLine = String.Format(format,
                                            AwardDpPath,
                                            AwardDpName,
                                            AwardDp);
            result.Add(awardDpLine);

            var prjInfoNamePrjLine = String.Format(format,
                                        PrjInfoNamePrjPath,
                                        PrjInfoNamePrjName,
                                        PrjInfoNamePrj);
            result.Add(prjInfoNamePrjLine);

            var prjInfoLblPrjLine = String.Format(format,
                                            PrjInfoLblPrjPath,
                                            PrjInfoLblPrjName,
                                            PrjInfoLblPrj);
            result.Add(prjInfoLblPrjLine);

            // The four owner address lines share one path and differ only in the name column:
            // Name1, Street, PCode, City.
            var oWNAddressName1Line = String.Format(format,
                                            OWNAddressName1Path,
                                            OWNAddressName1Name,
                                            OWNAddressName1);
            result.Add(oWNAddressName1Line);

            var oWNAddressStreetLine = String.Format(format,
                                OWNAddressStreetPath,
                                OWNAddressStreetName,
                                OWNAddressStreet);
            result.Add(oWNAddressStreetLine);

            var oWNAddressPcodeLine = String.Format(format,
                                OWNAddressPcodePath,
                                OWNAddressPcodeName,
                                OWNAddressPcode);
            result.Add(oWNAddressPcodeLine);

            var oWNAddressCityLine = String.Format(format,
                                OWNAddressCityPath,
                                OWNAddressCityName,
                                OWNAddressCity);
            result.Add(oWNAddressCityLine);

            // The award number sits directly under the owner path rather than under its address.
            var oWNAwardNoLine = String.Format(format,
                                OWNAwardNoPath,
                                OWNAwardNoName,
                                OWNAwardNo);
            result.Add(oWNAwardNoLine);

            // The BoQ info lines, including NoUPComps, all use the BoQInfo path, so only the name
            // column distinguishes them.
            var boQInfoNameLine = String.Format(format,
                                BoQInfoNamePath,
                                BoQInfoNameName,
                                BoQInfoName);
            result.Add(boQInfoNameLine);

            var boQInfoLblBoQLine = String.Format(format,
                                BoQInfoLblBoQPath,
                                BoQInfoLblBoQName,
                                BoQInfoLblBoQ);
            result.Add(boQInfoLblBoQLine);

            var boQInfoBoQBkdnLine = String.Format(format,
                                BoQInfoBoQBkdnPath,
                                BoQInfoBoQBkdnName,
                                BoQInfoBoQBkdn);
            result.Add(boQInfoBoQBkdnLine);

            var boQInfoDateLine = String.Format(format,
                                BoQInfoDatePath,
                                BoQInfoDateName,
                                BoQInfoDate);
            result.Add(boQInfoDateLine);

            var noUPCompsLine = String.Format(format,
                                NoUPCompsPath,
                                NoUPCompsName,
                                NoUPComps);
            result.Add(noUPCompsLine);

            // The two totals are the only non-string values and are formatted as plain integers,
            // for example 120 becomes 120.
            var elementsTotalLine = String.Format(format,
                                    ElementsTotalPath,
                                    ElementsTotalName,
                                    ElementsTotal);
            result.Add(elementsTotalLine);

            // The path argument is ElementsTotalPath, whose text equals PositionsTotalPath, so
            // this line's path column matches the elements total line.
            var positionsTotalLine = String.Format(format,
                                ElementsTotalPath,
                                PositionsTotalName,
                                PositionsTotal);
            result.Add(positionsTotalLine);
            // The list is not stored anywhere in this class, so the caller is free to change it.
            return result;
        }
    }
}
