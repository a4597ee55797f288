/*
 * Two plain data holders: PropertyExtensions, whose scalingParams starts null, and ScalingParams,
 * which defaults to disabled, multiplier 1 and offset 0.
 */
namespace TracerDAQ.Applications
{
    public class PropertyExtensions
    {
        public ScalingParams scalingParams = null;
    }

    public class ScalingParams
    {
        public bool enabled;
        public float multiplier;
        public float offset;

        public ScalingParams()
        {
            enabled = false;
            multiplier = 1;
            offset = 0;
        }
    }
}
