/*
 * Creates a summary, swaps its discovery provider for a TestVisaOpenDiscovery built on fresh
 * ApplicationServices, then runs DiscoverAndSummarize on the given model and returns it.
 */
namespace Agilent.TMFramework.Connectivity
{
    public class TestVisaSummary : VisaSummary
    {
        public static TestVisaSummary CreateInstance(IocModel iocm)
        {
	        var summary = new TestVisaSummary();
            var appServices = new ApplicationServices();
            summary.m_visaOpenDiscoveryProvider = new TestVisaOpenDiscovery(appServices);

            summary.DiscoverAndSummarize(iocm);

			return summary;
        }
    }
}
