namespace JALBEREX.Common
{
    /// <summary>
    /// Service locator over the IDependencyService the host assigns (UnityDependencyService).
    /// </summary>
    public static class DependencyContainer
    {
        public static IDependencyService DependencyService { get; set; }

        public static void Register<T, TImpl>(InstanceType instanceType = InstanceType.NewInstance) where T : class where TImpl : class, T
        {
            DependencyService.Register<T, TImpl>(instanceType);
        }

        /// <summary>
        /// A type that cannot be resolved (not registered) gives null.
        /// </summary>
        public static T Get<T>() where T : class
        {
            try
            {
                return DependencyService?.Get<T>();
            }
            catch (global::System.Exception)
            {
                return null;
            }
        }
    }
}
