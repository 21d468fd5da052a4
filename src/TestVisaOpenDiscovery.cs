using Agilent.TMFramework.AppUtil;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// This concrete class overrides the Visa record discovery methods that call
    /// into Visa libraries.  These methods are replace with dummies that return fake
    /// data. <see cref="AgRecordArray"/>.
    /// </summary>
    public class TestVisaOpenDiscovery : VisaOpenDiscovery
    {
        /// <summary>
        /// Creates a TestVisaOpenDiscovery object using the specified services.
        /// </summary>
        /// <param name="services"></param>
        public TestVisaOpenDiscovery(ApplicationServices services)
            : base(services)
        { 
        }

        /// <summary>
        /// Gets or sets an array of VisaRecords that are used as dummy data for a
        /// discovery using the Ag VISA library.
        /// </summary>
        public static VisaRecord[] AgRecordArray
        {
            // This is static state shared by every instance and every test, so tests should set it
            // before use.
            get { return m_agRecordArray; }
            set { m_agRecordArray = value; }
        }

        /// <summary>
        /// Dummy records returned by MainVisaDiscovery. It starts as an empty array, so discovery
        /// returns no records unless this is set.
        /// </summary>
        public static VisaRecord[] MainRecordArray
        {
            get { return m_mainRecordArray; }
            set { m_mainRecordArray = value; }
        }

        /// <summary>
        /// Gets or sets an integer that represents the VISA Main implementation version.
        /// </summary>
        public static int MainVisaImplVersion
        {
            // The default 0x12345678 is returned until a test assigns another value.
            get { return m_mainVisaImplVersion; }
            set { m_mainVisaImplVersion = value; }
        }

        /// <summary>
        /// Gets or sets an integer that represents the VISA Main manufacturer ID.
        /// </summary>
        public static int MainVisaManfId
        {
            get { return m_mainVisaManfId; }
            set { m_mainVisaManfId = value; }
        }

        /// <summary>
        /// Gets or sets the VISA Main manufacturer name.
        /// </summary>
        public static string MainVisaManfName
        {
            get { return m_mainVisaManfName; }
            set { m_mainVisaManfName = value; }
        }

        /// <summary>
        /// The arrays start empty rather than null, so callers can iterate them without a null
        /// check.
        /// </summary>
        private static VisaRecord[] m_agRecordArray = new VisaRecord[] {};
        private static VisaRecord[] m_mainRecordArray = new VisaRecord[] {};
        private static int m_mainVisaImplVersion = 0x12345678;
        private static int m_mainVisaManfId = 0x1234;
        private static string m_mainVisaManfName = "ACME VISA company";
        /// <summary>
        /// This field is separate from the services passed to the constructor.
        /// </summary>
        private static ApplicationServices m_services = new ApplicationServices();

        /// <summary>
        /// Accepts an IocModel argument, but returns the test record array
        /// that was assigned to <see cref="AgRecordArray"/>. 
        /// Note that the IOCModel argument value is not actually used in this
        /// method.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public override VisaRecord[] AgilentVisaDiscovery(IocModel model) {
            // The array instance is returned as it is, so the caller and this class share it.
            return AgRecordArray;
        }

        /// <summary>
        /// Returns the test record array assigned to <see cref="MainRecordArray"/> along with
        /// the implementation version, manufacturer id and manufacturer name that have been
        /// preset by the client on this class.
        /// </summary>
        /// <param name="visaImplVersion"></param>
        /// <param name="manfId"></param>
        /// <param name="manfName"></param>
        /// <returns></returns>
        public override VisaRecord[] MainVisaDiscovery(out int visaImplVersion, out int manfId, out string manfName) {
            // All three out values come from the static presets, so concurrent tests changing them
            // affect each other.
            visaImplVersion = MainVisaImplVersion;
            manfId = MainVisaManfId;
            manfName = MainVisaManfName;
            return MainRecordArray;
        }
    }
}
