/*
 * Declares an Update step that receives the elapsed time as deltaTime.
 */
namespace ZENDERIA.VirtualInput
{
    public interface IInputAnalyser
    {
        void Update(float deltaTime);
    }
}
