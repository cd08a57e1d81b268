/*
 * Plain holder for one AGP record, filled by JSON deserialization in AGPAdapter; every property is
 * a string, so numbers arrive as text and nothing is parsed or checked here.
 */
namespace CydaTec
{
    class AGPItem
    {
        /// <summary>
        /// Used by AGPAdapter as the tab title.
        /// </summary>
        public string product { get; set; }
        public string period { get; set; }
        public string targetText { get; set; }
        public string targetValue { get; set; }
        public string resultText { get; set; }
        public string resultValue { get; set; }
        public string hitRateText { get; set; }
        public string hitRateValue { get; set; }
        public string nextRebateText { get; set; }
        public string nextRebateValue { get; set; }
        public string potentialRebateText { get; set; }
        public string potentialRebateValue { get; set; }
        public string rebateEarnedText { get; set; }
        public string rebateEarnedValue { get; set; }
    }
}
