/*
 * Linearly rescales x from one range onto another; results are not clamped.
 */
namespace IOGame
{
    public static class Mapper
    {
        public static double Map(double x, double inMin, double inMax, double outMin, double outMax)
            => (x - inMin) * (outMax - outMin) /  (inMax - inMin) +  outMin;

        
    }
}
