using System;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.TMFramework.Connectivity
{
    //-------------------------------------------------------
    //---------------------------------------------------
    //---------------------------------------------------
    /// <summary>
    /// Represents a USB interface.	
    /// </summary>
    /// <remarks>
    /// <para>
    /// A <b>IocInterfaceUsb</b> is an <see cref="IocInterface"/> that aggregates a
    ///	collection of <see cref="IocInstrumentUsb"/>s.
    ///	</para>
    ///	<para>
    ///	It has a Popup on Plug event state that indicates what to do when a USB device is connected (such as a popup window).
    ///	</para>
    ///	</remarks>
    public class IocInterfaceUsb : IocInterface
    {
        //----------------------------------------------------
        #region FIELDS
        //----------------------------------------------------
        private const int DeviceCapacityUsb = 1024;

        private UsbPopupOnPlugEventType m_popupOnPlugEvent;
        #endregion

        //----------------------------------------------------
        #region ENUMS
        //----------------------------------------------------

        public static String UsbPopupOnPlugEventTypeToString(UsbPopupOnPlugEventType type)
        {
            // Each enum value needs a case here; any value without one throws.
            switch (type)
            {
                case UsbPopupOnPlugEventType.AlwaysPopup:
                    return "Always Popup";
                case UsbPopupOnPlugEventType.NeverPopup:
                    return "Never Popup";
                case UsbPopupOnPlugEventType.PopupForNewDevices:
                    return "Popup for New Devices Only";
                default:
                    throw new ArgumentException("Unknown value for enum", "type");
            }
        }

        /// <summary>
        /// The matching is exact and case-sensitive, and it must stay in step with the strings in
        /// UsbPopupOnPlugEventTypeToString so values round-trip. A null string matches no case and
        /// throws ArgumentException.
        /// </summary>
        public static UsbPopupOnPlugEventType StringToUsbPopupOnPlugEventType(String typeStr)
        {
            switch (typeStr)
            {
                case "Always Popup":
                    return UsbPopupOnPlugEventType.AlwaysPopup;
                case "Never Popup":
                    return UsbPopupOnPlugEventType.NeverPopup;
                case "Popup for New Devices Only":
                    return UsbPopupOnPlugEventType.PopupForNewDevices;
                default:
                    throw new ArgumentException("Unknown value for enum", "type");
            }
        }
        #endregion

        //----------------------------------------------------
        #region INITIALIZING VALUES 
        //----------------------------------------------------
        // The following initializing values are used by the constructor of this class and when
        // merging elements.


        private UsbPopupOnPlugEventType s_popupOnPlugEvent_InitialValue = UsbPopupOnPlugEventType.AlwaysPopup;
        /// <summary>
        /// This holds the last manufacturer name read by KernelMfgName. It is not merged, and
        /// CopyData does not copy it.
        /// </summary>
        private String m_kernelMfgName = String.Empty;

        #endregion

        //----------------------------------------------------
        #region CONSTRUCTION
        //----------------------------------------------------

        /// <summary>
        /// Creates an empty IocInterfaceUsb.
        /// </summary>
        public IocInterfaceUsb()
        {
            // These defaults describe any new USB interface. ComputerStandardInterface set here is
            // overridden by its getter according to the interface id.
            VisaInterfaceType = VisaInterfaceType.USB;
            // The constant 1024 is the upper bound handed to the base as this interface's device
            // capacity.
            DeviceCapacity = DeviceCapacityUsb;
            DeviceDiscoveryEnabled = true;
            ComputerStandardInterface = true;
            MainBoardNumber = 0;

            // initializing values 
            m_popupOnPlugEvent = s_popupOnPlugEvent_InitialValue;
        }
        #endregion



        //----------------------------------------------------
        #region PROPERTIES
        //----------------------------------------------------

        //------------------------------
        /// <summary>
        /// Indicates what to do when a USB device is connected.
        /// </summary>
        public UsbPopupOnPlugEventType PopupOnPlugEvent
        {
            get { return m_popupOnPlugEvent; }
            set { m_popupOnPlugEvent = value; }
        }

        //------------------------------
        /// <summary>
        /// The manufacturer name reported by the device kernel. It is read through the
        /// remote I/O client when that client is open; otherwise the last read value is returned.
        /// </summary>
        public String KernelMfgName
        {
            get
            {
                // Every read of this property contacts the remote client when it is open. The
                // result is cached in m_kernelMfgName, so with no client, a failed open or a
                // failed call, the last read value is returned, or an empty string if none was
                // ever read.
                if (IORemoteClient.RemoteClientOpen())
                {
                    int sessionId = IORemoteClient.RemoteClient.SiclOpen(SiclInterfaceId);

                    // A session id of 0 is treated as a failed open. Nothing is read and nothing
                    // is closed in that case.
                    if (sessionId != 0)
                    {
                        // create an array of 256 characters
                        byte[] kernelNameBuffer = new byte[256];

                        // and call an instrument-control function to
                        // get its 256 characters into our variable.
                        int error = IORemoteClient.RemoteClient.SiclIcmd(sessionId, 524302, ref kernelNameBuffer);

                        // On any nonzero error the cached name is left as it was.
                        if (error == 0)
                        {
                            // The reply is a zero-terminated ASCII buffer of 256 bytes. Only the
                            // part before the first zero byte is kept, then trimmed; for example
                            // 'A','B',' ',0,… becomes "AB".
                            char[] terminator = new char[1];
                            terminator[0] = '\0';
                            m_kernelMfgName = System.Text.Encoding.ASCII.GetString(kernelNameBuffer);

                            // This needs a zero byte somewhere within the 256 bytes, because
                            // Substring takes this index as a length.
                            int intIndexOfEOC = m_kernelMfgName.IndexOfAny(terminator, 0);
                            m_kernelMfgName = m_kernelMfgName.Substring(0, intIndexOfEOC);
                            m_kernelMfgName = m_kernelMfgName.Trim();

                        }

                        // The session is closed whether or not the command succeeded, so each
                        // property read opens and closes exactly one session.
                        IORemoteClient.RemoteClient.SiclClose(sessionId);
                    }
                }

                return m_kernelMfgName;
            }
        }
        #endregion

        //----------------------------------------------------
        #region IocElement OVERRIDES
        //----------------------------------------------------

        //------------------------------
        /// <summary>
        /// Returns false to indicate that manually added devices are NOT allowed to
        /// be aggregated into this IocInterfaceUsb.
        /// </summary>
        public override bool ManuallyAddingDevicesAllowed
        {
            get { return false; }
        }

        //------------------------------
        /// <summary>
        /// Indicates that this USB interface is a computer's standard interface.
        /// </summary>
        public override bool ComputerStandardInterface
        {
            get
            {
                // This is recomputed on every read from the interface id. Only "USB0" counts as
                // the standard interface, so a value given to the setter or in the constructor is
                // overwritten on the next get.
                if (VisaInterfaceId == "USB0")
                {
                    base.ComputerStandardInterface = true;
                }
                else
                {
                    base.ComputerStandardInterface = false;
                }

                return base.ComputerStandardInterface;
            }

            set
            {
                base.ComputerStandardInterface = value;
            }
        }
        #endregion

        //----------------------------------------------------
        #region IocElement OVERRIDES - COMPARISON FUNCTIONS
        //----------------------------------------------------

        //------------------------------
        /// <summary>
        /// Compares the properties of this element against the properties of the passed in element.
        /// </summary>
        /// <param name="element">The element to compare with.</param>
        /// <returns>True if the elements are identical, false if not</returns>
        public override bool IsIdentical(IocElement element)
        {
            bool BaseElementsAreSame = base.IsIdentical(element);
            bool ThisElementsAreSame = false;

            // If the element is not an IocInterfaceUsb, the result is false even when the base
            // properties match.
            if (element is IocInterfaceUsb)
            {
                IocInterfaceUsb otherUsb = (IocInterfaceUsb)element;

                // The cached field is compared rather than the KernelMfgName property, so
                // comparing never triggers a remote read. A name read on only one side makes the
                // elements differ.
                if (
                    (m_popupOnPlugEvent == otherUsb.m_popupOnPlugEvent) &&
                    (m_kernelMfgName == otherUsb.m_kernelMfgName)
                    )
                {
                    ThisElementsAreSame = true;
                }
            }

            return (BaseElementsAreSame && ThisElementsAreSame);
        }

        //------------------------------
        ///<inheritdoc />
        public override bool IsEquivalent(IocElement element)
        {
            // Equivalence ignores the popup setting and the kernel name; only base properties
            // count.
            return base.IsEquivalent(element);
        }
        #endregion

        //----------------------------------------------------
        #region IocElement OVERRIDES - COPY & MERGE FUNCTIONS
        //----------------------------------------------------

        //------------------------------
        /// <summary>
        /// Creates other interfaces similar to this interface by copying their properties.
        /// </summary>
        /// <returns>A copy of this interface</returns>
        public override IocElement MakeCopy()
        {
            // A fresh instance supplies the constructor defaults, and CopyData then overwrites the
            // base data and the popup setting.
            IocInterfaceUsb LocalCopyOfElement = new IocInterfaceUsb();
            CopyData(LocalCopyOfElement);
            return LocalCopyOfElement;
        }

        //------------------------------------
        /// <summary>
        /// Merges the passed in element into this IocInterfaceUsb. A property of this element
        /// that still holds its initial value takes the value of the passed in element.
        /// </summary>
        /// <param name="element">The element to merge with this one</param>
        public override void MergeElement(IocElement element)
        {
            base.MergeElement(element);

            if (element is IocInterfaceUsb)
            {
                IocInterfaceUsb otherUsb = (IocInterfaceUsb)element;

                // An element explicitly set to AlwaysPopup cannot be told apart from an untouched
                // one, so it also takes the other element's value.
                if (m_popupOnPlugEvent == s_popupOnPlugEvent_InitialValue)
                {
                    m_popupOnPlugEvent = otherUsb.m_popupOnPlugEvent;
                }
            }
        }
        #endregion

        //----------------------------------------------------
        #region IocElement OVERRIDES - FACTORY FUNCTIONS 
        //----------------------------------------------------

        //------------------------------
        ///<inheritdoc />
        public override IocInstrument NewInstrument()
        {
            // InitializeNewDevice is given a USB instrument, so the cast back to IocInstrument
            // holds for what this method creates.
            return (IocInstrument)InitializeNewDevice(new IocInstrumentUsb());
        }
        #endregion

        //----------------------------------------------------
        #region IocElement OVERRIDES - DATA ACCESS FUNCTIONS 
        //----------------------------------------------------

        //------------------------------
        ///<inheritdoc />
        public override IocElementPropertiesView CreateDefaultPropertiesView(IocModel model, ApplicationServices services)
        {
            IocInterfacePropertiesView NewPropertiesView = new IocInterfaceUsbPropertiesView(this, model, services);
            // The view is returned hidden; the caller decides when to show it.
            NewPropertiesView.Hide();
            return NewPropertiesView;
        }

        //------------------------------
        ///<inheritdoc />
        public override IocElementPropertiesDialog CreateDefaultPropertiesDialog(IocModel model, ApplicationServices services)
        {

            IocInterfacePropertiesDialog NewPropertiesDialog = new IocInterfaceUsbPropertiesDialog(this, model, services);
            NewPropertiesDialog.Hide();
            // The dialog is refreshed while still hidden, before the caller shows it.
            NewPropertiesDialog.UpdatePropertiesDialog();
            return NewPropertiesDialog;
        }

        //------------------------------
        ///<inheritdoc />
        public override Icon GetIcon(IocElementDisplayState State)
        {
            Icon LocalIcon = null;

            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Disabled");
                    break;


                case IocElementDisplayState.New:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_New");
                    break;

                case IocElementDisplayState.Verified:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Verified");
                    break;

                case IocElementDisplayState.Unknown:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Unknown");
                    break;

                case IocElementDisplayState.Failed:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Failed");
                    break;

                case IocElementDisplayState.Warning:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Warning");
                    break;

                // Any state without its own case, including Default, falls back to the default
                // icon. The resource names must exist in the local resources.
                default: // IocElementDisplayState.Default:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Default");
                    break;

            }

            return LocalIcon;
        }

        //------------------------------
        ///<inheritdoc />
        public override Icon GetIconWithSharedDecoration(IocElementDisplayState State)
        {
            Icon LocalIcon = null;

            switch (State)
            {
                case IocElementDisplayState.Disabled:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Disabled_Shared");
                    break;


                case IocElementDisplayState.New:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_New_Shared");
                    break;

                case IocElementDisplayState.Verified:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Verified_Shared");
                    break;

                case IocElementDisplayState.Unknown:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Unknown_Shared");
                    break;

                case IocElementDisplayState.Failed:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Failed_Shared");
                    break;

                case IocElementDisplayState.Warning:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Warning_Shared");
                    break;

                default: // IocElementDisplayState.Default:
                    LocalIcon = (Icon)GetLocalResource("Icon_Interface_Usb_Default_Shared");
                    break;

            }

            return LocalIcon;
        }

        //------------------------------
        ///<inheritdoc />
        public override string DumpString()
        {
            // The kernel name is not part of the dump, so producing it makes no remote call.
            return
                base.DumpString() +
                "\n" + "IocInterfaceUsb" +
                "\n" + "   popupOnPlugEvent = " + PopupOnPlugEvent;
        }
        #endregion

        //----------------------------------------------------
        #region IocElement IMPLEMENTATION FUNCTIONS 
        //----------------------------------------------------

        //------------------------------
        /// <summary>
        /// Copies the properties of this element into the passed in elements. This is a 'deep' copy
        /// operation (items that are contained also are copied)
        /// </summary>
        /// <param name="element">The element to copy the current element into.</param>
        protected void CopyData(IocInterfaceUsb element)
        {
            base.CopyData(element);

            // Only the popup setting is copied here. The kernel name of the copy starts empty and
            // is filled on its first read through an open client, so a copy may not be IsIdentical
            // to its source.
            element.m_popupOnPlugEvent = m_popupOnPlugEvent;
        }


        #endregion




    }// end class

}// end namespace
