/*
 * Declares a source that returns a delay as a float from GetDelay.
 */
namespace ZENDERIA.NetworkSimulate
{
    public interface IDelayGenerator
    {
        float GetDelay();
    }
}
