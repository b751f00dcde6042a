/*
 * Implements IDependencyService on top of a Unity container, mapping InstanceType to Unity
 * lifetime managers and resolving types either by generic parameter or by type name.
 */
using JALBEREX.Common;
using System;
using Unity;
using Unity.Lifetime;

namespace JALBEREX.Mobile
{
    public class UnityDependencyService : IDependencyService
    {
        public UnityContainer unityContainer = new UnityContainer();

        /// <summary>
        /// Registro do tipo.
        /// </summary>
        public void Register<T, TImpl>(InstanceType instanceType = InstanceType.PerRequest)
            where T : class
            where TImpl : class, T
        {
            // Singleton uses a hierarchical lifetime, one instance per container, so child
            // containers created elsewhere get their own instance; every other value gives one
            // instance per thread.
            if (instanceType is InstanceType.Singleton)
                unityContainer.RegisterType<T, TImpl>(new HierarchicalLifetimeManager());
            else
                unityContainer.RegisterType<T, TImpl>(new PerThreadLifetimeManager());
        }

        /// <summary>
        /// Registro da instancia
        /// </summary>
        public void Register<T>(T instance)
        {
            // An existing registration for T wins, and any later instance for the same type is
            // ignored.
            if (unityContainer.IsRegistered<T>())
                return;

            unityContainer.RegisterInstance(instance);
        }

        /// <summary>
        /// Retorna a instancia do tipo.
        /// </summary>
        public T Get<T>() where T : class
        {
            return unityContainer.Resolve<T>();
        }

        /// <summary>
        /// Retorna a instancia.
        /// </summary>
        public object Get(string typeName)
        {
            // Type.GetType needs an assembly-qualified name for types outside the calling assembly
            // and the core library.
            Type type = Type.GetType(typeName);

            return unityContainer.Resolve(type);
        }
    }
}
