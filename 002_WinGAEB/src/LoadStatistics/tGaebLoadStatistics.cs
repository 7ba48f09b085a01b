using System.Xml.Serialization;

namespace WinGAEB.LoadStatistics
{
    [XmlType("StatisticCounter")]
    public class tStatisticCounter
    {
        public CounterTypeEnum CounterType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Count { get; set; }

        public tStatisticCounter()
        {
            this.CounterType = CounterTypeEnum.Undefined;
            this.Name = null;
            this.Description = null;
            this.Count = 0;
        }

        public tStatisticCounter(CounterTypeEnum counterType, int count)
        {
            this.CounterType = counterType;
            this.Name = tGaebStatistics.GetCounterName(counterType);
            this.Description = tGaebStatistics.GetCounterDescription(counterType);
            this.Count = count;
        }

        public tStatisticCounter(tStatisticCounter src)
            : this()
        {
            if (src != null)
            {
                this.CounterType = src.CounterType;
                this.Name = src.Name;
                this.Description = src.Description;
                this.Count = src.Count;
            }
        }
    }
}
