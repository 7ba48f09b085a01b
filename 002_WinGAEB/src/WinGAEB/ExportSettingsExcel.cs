/*
 * Pairs the export detail flags with an offer-relevant-data flag, which starts as false.
 */
namespace WinGAEB
{
    public class ExportOrder
    {
        public ExportType DetailsToExport { get; set; }
        public bool OfferRelevantData { get; set; }

        public ExportOrder(ExportType detailsToExport)
        {
            DetailsToExport  = detailsToExport;
            OfferRelevantData = false;
        }
    }
    
}
