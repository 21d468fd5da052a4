namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Adds the PXI chassis and modules the PXI resource manager knows to a model. The start
    /// registers the implementation in ApplicationServices.Container.
    /// </summary>
    public interface IDiscoverPxiResources
    {
        /// <summary>
        /// Adds the resources as the resource manager has them configured.
        /// </summary>
        void GetPersistedResources(IocModel model);

        /// <summary>
        /// Adds the resources the resource manager finds present, marked verified.
        /// </summary>
        void VerifyResources(IocModel model);
    }
}
