/*
 * Declares a lookup that returns an array of T values for a given name.
 */
namespace ZENDERIA.VirtualInput
{
    public interface INamedDataOutputer<T>
    {
        T[] GetDatas(string name);
    }
}
