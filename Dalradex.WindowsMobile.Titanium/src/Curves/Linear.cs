namespace Dalradex.WindowsMobile.Titanium.Curves
{
    /// <summary>
    /// Models an output equal to input curve.
    /// </summary>
    public class Linear : ICurve
    {
        /// <summary>
        /// Returns its input unchanged.
        /// </summary>
        public float GetValue(float value)
        {
            return value;   // x = y
        }
    }
}
