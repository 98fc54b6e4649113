/*
 * Declares a source that returns a time value as an unsigned integer.
 */
namespace ZENDERIA.NetworkSimulate
{
    public interface ITimeGeter
    {
        uint GetTime();
    }
}
