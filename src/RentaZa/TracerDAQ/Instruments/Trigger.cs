namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Start or stop trigger of a controller. A new trigger is Immediate, that is, no trigger.
    /// </summary>
    internal class Trigger
    {
        private TriggerType triggerType = TriggerType.Immediate;
        private TriggerSense triggerSense;
        /// <summary>
        /// The connection point AiDaqController routes the external start trigger to.
        /// </summary>
        private int connection = 0;

        public TriggerType TriggerType
        {
            get { return this.triggerType; }
            set { this.triggerType = value; }
        }

        public TriggerSense TriggerSense
        {
            get { return this.triggerSense; }
            set { this.triggerSense = value; }
        }

        public int Connection
        {
            get { return this.connection; }
        }
    }
}
