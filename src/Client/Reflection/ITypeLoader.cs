/*
 * Produces an instance of the requested type from some loaded source.
 */
namespace ZalriLio.SqlSourceControl.Client.Reflection
{
    internal interface ITypeLoader
    {
        T GetInstance<T>();
    }
}
