/*
 * Plain data holder pairing the NoUPComps count with a list of LblUPComps string labels.
 */
using System.Collections.Generic;

namespace WinGAEB
{
    public class ExcelExportHeaderData
    {
        public int NoUPComps { get; set; }
        public List<string> LblUPComps { get; set; }
    }
}
