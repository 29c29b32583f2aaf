/*
 * A record pairing a trigger type and its JSON with a result type and its JSON.
 */
namespace TriggerSystem.TriggerData
{
    public class TriggerResultData
    {
        public TriggerType ResultTriggerType;
        public string TriggerJson;
        public ResultType ResultType;
        public string ResultJson;
    }
}
