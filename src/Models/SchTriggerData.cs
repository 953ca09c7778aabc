/*
 * Carries what GetTriggerData reads from one trigger: id, start text, daily schedule text, weekday
 * flags.
 */
namespace QuickPresent.Models
{
    class SchTriggerData
    {
        public string TriggerID { get; set; }
        public string TriggerDateTime { get; set; }
        public string TriggerType { get; set; }
        public int[] Days { get; set; } = new int[7];
    }
}
