/*
 * Registers the local repository, business and service implementations for InspecaoRecebimento and
 * AvaliacaoPremioDesossa in DependencyContainer, each as InstanceType.Singleton, one interface per
 * implementation.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Data;
using JALBEREX.Services;

namespace JALBEREX.Mobile
{
    public static class DependencyLocalRepository
    {
        /// <summary>
        /// Must run before any DependencyContainer.Get of these six interfaces; unlike
        /// Dependency.RegisterDependencies it checks nothing already registered and registers all
        /// six unconditionally.
        /// </summary>
        public static void Register()
        {
            DependencyContainer.Register<IInspecaoRecebimentoLocalRepository, InspecaoRecebimentoLocalRepository>(InstanceType.Singleton);

            DependencyContainer.Register<IAvaliacaoPremioDesossaLocalRepository, AvaliacaoPremioDesossaLocalRepository>(InstanceType.Singleton);

            DependencyContainer.Register<IInspecaoRecebimentoLocalBusiness, InspecaoRecebimentoLocalBusiness>(InstanceType.Singleton);

            DependencyContainer.Register<IAvaliacaoPremioDesossaLocalBusiness, AvaliacaoPremioDesossaLocalBusiness>(InstanceType.Singleton);

            DependencyContainer.Register<IInspecaoRecebimentoLocalService, InspecaoRecebimentoLocalService>(InstanceType.Singleton);

            DependencyContainer.Register<IAvaliacaoPremioDesossaLocalService, AvaliacaoPremioDesossaLocalService>(InstanceType.Singleton);
        }
    }
}
