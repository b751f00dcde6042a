/*
 * Service-locator contract: types are mapped with Register, by default as NewInstance, and
 * resolved by generic type or by type-name string.
 */
namespace JALBEREX.Common
{
    public interface IDependencyService
    {
        object Get(string typeName);
        void Register<T, TImpl>(InstanceType instanceType = InstanceType.NewInstance) where T : class where TImpl : class, T;
        T Get<T>() where T : class;
    }
}
