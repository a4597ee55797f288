namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// Contains pre-defined increment values.  This class <b>CANNOT</b> be exposed
    /// on the API.  It is simply accessed by form-level methods to set
    /// PropertyGrid editor increment values.
    /// </summary>
    internal class PropertyIncrementValues
    {
        /// <summary>
        /// The protected constructor blocks direct instantiation; only the static arrays are meant
        /// to be used.
        /// </summary>
        protected PropertyIncrementValues() { }

        /// <summary>
        /// Each array holds three step values for one editor. The arrays are shared and writable,
        /// so changing an element affects every form that reads it.
        /// </summary>
        internal static int[] DestinationLane = new int[] { 1, 1, 4 };
        internal static int[] UserLane = new int[] { 1, 1, 4 };
        internal static int[] Generic = new int[] { 1, 1, 1 };
        internal static int[] Timebase = new int[] { 1, 1, 3 };
        internal static int[] Channel = new int[] { 1, 1, 4 };
        internal static float[] Contrast = new float[] { .01f, .01f, .1f };
        internal static float[] SelectionTime = new float[] { 0.5f, 1f, 2f };
        internal static int[] ChannelRange = new int[] { 1, 1, 4 };
    }
}
