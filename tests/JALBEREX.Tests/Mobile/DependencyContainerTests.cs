/*
 * Swaps the global dependency service for a fresh Unity one and restores the original in finally.
 * Before anything is registered, Get returns null; a singleton is the same on any thread but not
 * in a child container; a transient is the same within one thread but new on another;
 * JALBEREXEnvironment resolves without being registered here.
 */
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Mobile;
using Unity;
using Xunit;

namespace JALBEREX.Tests.Mobile
{
    public class DependencyContainerTests
    {
        class Servico : ICrypto
        {
            public string Encrypt(string data) => data;
            public string Decrypt(string data) => data;
        }

        [Fact]
        public async Task Container_lifetimes_follow_the_instance_type()
        {
            var original = DependencyContainer.DependencyService;
            var unity = new UnityDependencyService();
            DependencyContainer.DependencyService = unity;
            try
            {
                Assert.Null(DependencyContainer.Get<ICrypto>());

                DependencyContainer.Register<ICrypto, Servico>(InstanceType.Singleton);
                var unico = DependencyContainer.Get<ICrypto>();
                Assert.Same(unico, await Task.Run(() => DependencyContainer.Get<ICrypto>()));
                using (var child = ((IUnityContainer)unity.unityContainer).CreateChildContainer())
                {
                    Assert.NotSame(unico, child.Resolve<ICrypto>());
                }

                DependencyContainer.Register<IDialogService, DialogService>(InstanceType.Transient);
                var dialogo = DependencyContainer.Get<IDialogService>();
                // Two calls on this thread give the same dialog service, while a pool thread gets
                // a different one.
                Assert.Same(dialogo, DependencyContainer.Get<IDialogService>());
                Assert.NotSame(dialogo, await Task.Run(() => DependencyContainer.Get<IDialogService>()));

                Assert.NotNull(DependencyContainer.Get<JALBEREXEnvironment>());
            }
            finally
            {
                DependencyContainer.DependencyService = original;
            }
        }
    }
}
