/*
 * Names the load-statistics counters, grouped by positions, prices, quantities, bidder entries,
 * messages and file reduction, and numbered from Undefined = 0 upward.
 */
using System.Windows.Forms;

using WinGAEB.DataObjects;

namespace WinGAEB.LoadStatistics
{
    public enum CounterTypeEnum
    {
        Undefined               = 0,
   
        PositionsInFile,
        PositionsTotal,

        PositionPricesNotNull,
        PositionPricesNull,
        PositionPricesEmpty,

        PositionsQTBDTotal,
        PositionsQTBDNotNull,
        PositionsQTBDNull,
        PositionsQTBDEmpty,

        PositionsWithoutQty,
        PositionsWithoutUnit,

        PositionsBidderComplementTotal,
        PositionsBidderComplementNotNull,
        PositionsBidderComplementEmpty,

        PositionsBidderCommentNotNull,

        PositionsQtyDetermTotal,
        PositionsQtyDetermComment,

        InfoMessages,
        Warnings,
        Errors,

        ReducePositionsTotal,
        ReducePositionsGraficRemoved,
        ReducePositionsTableRemoved,

        /// <summary>
        /// This must stay last. Its value, 24, equals the number of members before it, including
        /// Undefined, so it works as the size of a counter array. New counters must be inserted
        /// above it.
        /// </summary>
        CounterTypeEnumMemberCount
    };
}
