/*
 * Holds display data for a loaded LV and builds the German captions used in printouts. The data
 * covers the project and LV names, the file name, AGName, ANName, Other and the handler. Setting
 * LVFileName also derives DocumentName. DAType reads the handler's MyGAEB to caption the format
 * and exchange phase. SetUIViewState turns element-type flags and an editable-markup type into a
 * print view state and filter, which PrintViewStateString and UIViewStateFilterString then render
 * as caption suffixes.
 */
using System;
using System.Xaml;
namespace WinGAEB.DataObjects
{
    /// <summary>
    /// Class for holding the inforamation about the LV
    /// </summary>
    public class LVInformation
    {
        #region Private Fields
        private string _projectName = "";
        private string _lvName = "";
        private string _lvFileName = "";
        private string _documentName = "";
        private string _agName = "";
        private string _anName = "";
        private string _other = "";
        /// <summary>
        /// Starts as All and is overwritten by every SetUIViewState call.
        /// </summary>
        private PrintViewState _uiViewState = PrintViewState.All;// this is only for printouts
        /// <summary>
        /// It is not initialised here, so it holds the enum's default value until SetUIViewState
        /// assigns BidderDataIndex or OpenPositions.
        /// </summary>
        private UIViewStateFilter _uiViewStateFilter;
        private GAEB_XML_Handler _handler = null;
        #endregion
        #region Public Properties
        /// <summary>
        /// An empty name reads back as "Unbekannt". A null value is returned as null, because only
        /// "" is replaced.
        /// </summary>
        public string ProjectName { get
            {
                return (_projectName != "") ? _projectName : "Unbekannt";
            }
            set
            {
                _projectName = value;
            }
        }
        /// <summary>
        /// This has no setter and changes only through the LVFileName setter.
        /// </summary>
        public string DocumentName { get { return _documentName; } }

        public string LVFileName
        {
            get
            {
                return _lvFileName;
            }
            set
            {
                _lvFileName = value;
                // The path is split on backslashes and the last segment kept. For example,
                // "C:\proj\lv.x83" gives "lv.x83", and a name without a backslash is kept whole.
                // Setting null makes Split throw.
                string[] parts = LVFileName.Split(new char[] { '\\' });
                _documentName = parts[parts.Length - 1];
            }
        }
        public String LVName
        {
            get
            {
                return (_lvName != "") ? _lvName : "Unbekannt";
            }
            set
            {
                _lvName = value;
            }
        }
        public String AGName
        {
            get { return _agName; }
            set { _agName = value; }
        }
        public String ANName
        {
            get
            {
                return _anName;
            }
            set { _anName = value; }
        }

        public String Other
        {
            get
            {
                return _other;
            }
            set { _other = value; }
        }

        public GAEB_XML_Handler Handler
        {
            get {
                return _handler;
            }
            set
            {
                _handler = value;
            }
        }

        public bool HasUIViewStateFilter
        {
            get {
                // True for every filter value except NotSet.
                return (_uiViewStateFilter != UIViewStateFilter.NotSet) ? true : false;
            }
        }

        public string UIViewStateFilterString
        {
            get
            {
                string sReturn = "";
                // Only the two filters set by SetUIViewState produce text, and every other value
                // yields "". The leading space lets the result be appended straight to a title.
                switch (_uiViewStateFilter)
                {
                    case UIViewStateFilter.OpenPositions:
                        sReturn = " offene Einträge";
                        break;
                    case UIViewStateFilter.BidderDataIndex:
                        sReturn = " Bieterangabenverzeichnis";
                        break;
                    default:
                        break;
                }
                return sReturn;
            }
        }

        public string PrintViewStateString
        {
            get
            {
                string sReturn = "";
                // Unknown and any other unlisted state give "", so the title gets no suffix.
                switch (_uiViewState)
                {
                    case PrintViewState.All:
                        sReturn = " - Gesamt";
                        break;
                    case PrintViewState.Structure:
                        sReturn = " - Gliederung";
                        break;
                    case PrintViewState.PositionList:
                        sReturn = " - Positionsliste";
                        break;
                    case PrintViewState.Compilation:
                        sReturn = " - Zusammenstellung";
                        break;
                    default:
                        break;
                }
                return sReturn;
            }
        }

        /// <summary>
        /// The letter and format name default to X and GAEB XML. When MyGAEB is not of type GAEBXML
        /// they switch to D and GAEB 90. For example, a GAEB 90 DA83 file gives "D83 GAEB 90 -
        /// Angebotsaufforderung". The result is "" when there is no handler, no MyGAEB, or when
        /// none of the DA checks match.
        /// </summary>
        public string DAType
        {
            get
            {
                string sReturn = "";
                string sDAPart = "X";
                string sFormatPart = "GAEB XML";
                if (_handler != null && _handler.MyGAEB != null)
                {
                    if (_handler.MyGAEB.GaebFormatType == InfoClass.GAEBType.GAEBXML)
                    {
                        sDAPart = "X";
                        sFormatPart = "GAEB XML";
                    }
                    else
                    {
                        sDAPart = "D";
                        sFormatPart = "GAEB 90";
                    }
                    if (_handler.MyGAEB.IsDA81() == true)
                    {
                        sReturn = sDAPart + "81 " + sFormatPart + " - Leistungsbeschreibung";
                    }
                    else if (_handler.MyGAEB.IsDA82() == true)
                    {
                        sReturn = sDAPart + "82 "+ sFormatPart + " - Kostenansatz";
                    }
                    else if (_handler.MyGAEB.IsDA83() == true)
                    {
                        sReturn = sDAPart + "83 " + sFormatPart + " - Angebotsaufforderung";
                    }
                    else if (_handler.MyGAEB.IsDA84() == true)
                    {
                        sReturn = sDAPart + "84 " + sFormatPart + " - Angebot";
                    }
                    else if (_handler.MyGAEB.IsDA85() == true)
                    {
                        sReturn = sDAPart + "85 " + sFormatPart + " - Nebenangebot";
                    }
                    else if (_handler.MyGAEB.IsDA86() == true)
                    {
                        // A DA86 file is captioned as Abrechnung when it contains the bill marker
                        // or when WinGAEBGlobals.LoadingEditableDA86 is set; otherwise it is
                        // captioned as Auftrag.
                        if (_handler.MyGAEB.ContainsX86BillMarker() || WinGAEBGlobals.LoadingEditableDA86)
                        {
                            sReturn = sDAPart + "86 " + sFormatPart + " - Abrechnung";
                        }
                        else
                        {
                            sReturn = sDAPart + "86 " + sFormatPart + " - Auftrag";
                        }
                    }
                }
                return sReturn;
            }
        }

        #endregion

        /// <summary>
        /// The filter changes only for BidderDataIndex or OpenEntries; any other markup type keeps
        /// the filter set by an earlier call. The view state is reset to Unknown and then set by
        /// the first element-flag check that matches. For example, Structure | TopStructure |
        /// Position without HeaderInfo gives Structure, TopStructure alone gives Compilation,
        /// Position alone gives PositionList, and none of these flags leaves Unknown.
        /// </summary>
        public void SetUIViewState(DataElementType dataElementType, ContainsEditableMarkupElementType containsEditableMarkupElementType)
        {
            _uiViewState = PrintViewState.Unknown;
            if (containsEditableMarkupElementType == ContainsEditableMarkupElementType.BidderDataIndex)
            {
                _uiViewState = PrintViewState.Unknown;
                _uiViewStateFilter = UIViewStateFilter.BidderDataIndex;
            }
            else if (containsEditableMarkupElementType == ContainsEditableMarkupElementType.OpenEntries)
            {
                _uiViewState = PrintViewState.Unknown;
                _uiViewStateFilter = UIViewStateFilter.OpenPositions;
            }
            // All five flags must be present; any subset falls through to the narrower checks
            // below.
            if ((dataElementType & (DataElementType.Position | DataElementType.Structure | DataElementType.TopStructure | DataElementType.HeaderInfo | DataElementType.StructureRemark)) == (DataElementType.Position | DataElementType.Structure | DataElementType.TopStructure | DataElementType.HeaderInfo | DataElementType.StructureRemark))
            {
                // Containing all types -> Complete
                _uiViewState = PrintViewState.All;
                return;
            }
            else if ((dataElementType & (DataElementType.Structure | DataElementType.TopStructure)) == (DataElementType.Structure | DataElementType.TopStructure))
            {
                _uiViewState = PrintViewState.Structure;
                return;
            }
            else if ((dataElementType & DataElementType.TopStructure) == DataElementType.TopStructure)
            {
                _uiViewState = PrintViewState.Compilation;
                return;
            }
            else if ((dataElementType & DataElementType.Position) == DataElementType.Position)
            {
                _uiViewState = PrintViewState.PositionList;
                return;
            }
        }
    }
}
