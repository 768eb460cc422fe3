/*
 * Applies an easing curve to a value; Cubic returns 3v² − 2v³, so 0 gives 0, 0.5 gives 0.5 and 1
 * gives 1.
 */
namespace Dalradex.WindowsMobile.Titanium.Curves
{
    public class Cubic : ICurve
    {
        public float GetValue(float value)
        {
            return (3 * (value * value) - (2 * (value * value * value)));
        }
    }

    public interface ICurve
    {
        float GetValue(float value);
    }
}
