/*
 * Pins the addressing and keying rules of the configuration model. VisaInfo and IPAddressEX are
 * checked on their own, with parsing, normalisation, equality and ordering on sample strings. The
 * remaining tests build small IocModels, most through GpibModel, then rename interfaces, change
 * addresses, copy and merge devices, and check that each device's key and its aliases follow. The
 * last test points IOCONFIG_PXI_TOPOLOGY at a temporary copy of the stub topology and clears it in
 * finally, since the variable is process-wide.
 */
using System;
using System.IO;
using Agilent.TMFramework.Connectivity;
using Xunit;

/// <summary>
/// Rules of the configuration model: VISA address parsing, LAN addresses, and how devices are
/// keyed, re-keyed, copied and merged inside an IocModel.
/// </summary>
[Collection("IoConfigStore")]
public class ModelTests
{
	/// <summary>
	/// Builds interface GPIB0 (SICL gpib0), an instrument at primary address 5 and an alias named
	/// dmm, adding each to the model parent first; the out parameters hand the three back for the
	/// tests to change.
	/// </summary>
	private static IocModel GpibModel(out IocInterface gpib, out IocInstrumentGpib dmm, out IocVisaAlias alias)
	{
		IocModel model = new IocModel();
		gpib = new IocInterfaceGpib();
		gpib.VisaInterfaceId = "GPIB0";
		gpib.SiclInterfaceId = "gpib0";
		model.AddElement(gpib);
		dmm = (IocInstrumentGpib)gpib.NewInstrument();
		dmm.PrimaryAddress = 5;
		model.AddElement(dmm);
		alias = dmm.NewVisaAlias();
		alias.VisaAlias = "dmm";
		model.AddElement(alias);
		return model;
	}

	// An instrument added to a serial port gets the port's address.
	[Fact]
	public void SerialInterface_GivesANewInstrumentThePortAddress()
	{
		IocInterfaceAsrl asrl = new IocInterfaceAsrl();
		asrl.VisaInterfaceId = "ASRL2";
		asrl.SiclInterfaceId = "COM2";
		// The instrument takes its key from the port's VISA id, ASRL2::INSTR, and its SICL address
		// from the port's SICL id plus 488.
		IocInstrument instrument = asrl.NewInstrument();
		Assert.Equal("ASRL2::INSTR", instrument.HashKey);
		Assert.Equal("COM2,488", instrument.SiclAddress);
	}

	[Fact]
	public void VisaInfo_SplitsTypeBoardParametersAndClass()
	{
		// Lower-case input is upper-cased and ::INSTR appended; the prefix is the address without
		// the resource class.
		VisaInfo vxi = new VisaInfo("gpib-vxi1::24");
		Assert.Equal(VisaInterfaceType.GPIBVXI, vxi.InterfaceType);
		Assert.Equal(1, vxi.BoardNumber);
		Assert.Equal(VisaResourceClass.INSTR, vxi.ResourceClass);
		Assert.Equal("GPIB-VXI1::24::INSTR", vxi.VisaAddress);
		Assert.Equal("GPIB-VXI1::24", vxi.VisaAddressPrefix);

		// With no board number TCPIP becomes TCPIP0, the bracketed IPv6 address stays one
		// parameter despite its colons, and the hex port 0x13A1 reads as 4096 + 768 + 160 + 1 =
		// 5025.
		VisaInfo socket = new VisaInfo("TCPIP::[fe80::1]::0x13A1::socket");
		Assert.Equal("TCPIP0", socket.VisaInterfaceId);
		Assert.Equal(VisaResourceClass.SOCKET, socket.ResourceClass);
		Assert.Equal("[fe80::1]", socket.GetStringParam(0, ""));
		Assert.Equal(5025, socket.GetNumericParam(1, -1));

		// A bare GPIB board is an interface, while a bare serial port is an instrument.
		Assert.Equal(VisaResourceClass.INTFC, new VisaInfo("GPIB0").ResourceClass);
		Assert.Equal(VisaResourceClass.INSTR, new VisaInfo("ASRL1").ResourceClass);
		// A TCPIP address without a device name yields inst0 as its second parameter.
		Assert.Equal("inst0", new VisaInfo("TCPIP0::host").GetStringParam(1, ""));
		// COM1 is not a VISA interface type and an empty parameter breaks parsing; both set
		// ParseError rather than throwing.
		Assert.True(new VisaInfo("COM1::INSTR").ParseError);
		Assert.True(new VisaInfo("GPIB0::::INSTR").ParseError);
	}

	[Fact]
	public void IPAddressEX_EqualsByValue()
	{
		IPAddressEX a = IPAddressEX.ParseIpAddress("10.0.0.5");
		// The copy compares equal and has the same hash code.
		IPAddressEX copy = new IPAddressEX(a);
		Assert.True(a == copy);
		Assert.Equal(a.GetHashCode(), copy.GetHashCode());

		// The dashed, upper-case MAC reads back colon-separated in lower case, and it alone makes
		// the two addresses differ.
		copy.MacAddress = IPAddressEX.GetMacAddressArray("00-30-D3-01-02-03");
		Assert.Equal("00:30:d3:01:02:03", copy.MacAddressString);
		Assert.True(a != copy);
		Assert.False(a.Equals(null));
	}

	[Fact]
	public void IPAddressEX_ParsesOnlyFullAddressesAndValidNames()
	{
		// A lone number is not a full address and a name with a space is not a host name; blank
		// text parses to null.
		Assert.Null(IPAddressEX.ParseIpAddress("5"));
		Assert.Null(IPAddressEX.ParseHostname("bad name"));
		Assert.Null(IPAddressEX.ParseIPAddressOrHostname(" "));
		// An address literal given as a host name parses as an address, not a name, and Hostname
		// echoes it.
		IPAddressEX literal = IPAddressEX.ParseHostname("192.168.1.20");
		Assert.True(literal.IsValidIpAddress);
		Assert.False(literal.IsValidHostname);
		Assert.Equal("192.168.1.20", literal.Hostname);
		Assert.False(IPAddressEX.ParseIpAddress("0.0.0.0").IsValidIpAddress);
		Assert.Throws<ArgumentOutOfRangeException>(() => literal.Hostname = "no/slashes");
		// Addresses order numerically: .9 before .10, the reverse of string order.
		Assert.True(IPAddressEX.ParseIpAddress("10.0.0.9").CompareTo(IPAddressEX.ParseIpAddress("10.0.0.10")) < 0);
		Assert.True(IPAddressEX.AddressTypeEnum.IPv6 > IPAddressEX.AddressTypeEnum.IpAddress);
		Assert.Equal(IPAddressEX.AddressTypeEnum.IpAddress, IPAddressEX.AddressTypeEnum.IPv4);
	}

	[Fact]
	public void Device_VisaAddressIsItsKeyAndNamesItsInterface()
	{
		IocInterface gpib;
		IocInstrumentGpib dmm;
		IocVisaAlias alias;
		IocModel model = GpibModel(out gpib, out dmm, out alias);

		Assert.Equal("GPIB0::5::INSTR", dmm.VisaAddress);
		Assert.Equal("gpib0,5", dmm.SiclAddress);
		// Lookup by key ignores case.
		Assert.Same(dmm, model.FindElement("gpib0::5::instr"));
		Assert.Equal("GPIB0", dmm.ParentHashKey);
		Assert.Equal(new IocElement[] { alias }, model.GetChildren(dmm.HashKey));
		dmm.IdnString = "Maker,34401A,MY1,1.0";
		// The display name takes the model field of the identification string, 34401A, and appends
		// the address.
		Assert.Equal("34401A (GPIB0::5::INSTR)", dmm.DisplayName);

		// The device type and its fields come from the address alone: VXI0 with logical address
		// 24.
		IocDevice device = IocUtility.CreateIocDevice("VXI0::24::INSTR");
		Assert.IsType<IocInstrumentVxi>(device);
		Assert.Equal(24, ((IocInstrumentVxi)device).LogicalAddress);
		Assert.Equal("VXI0", device.VisaInterfaceId);
		Assert.Equal("VXI0::24::INSTR", device.HashKey);
	}

	[Fact]
	public void InterfaceRename_MovesItsDevicesAndTheirAliases()
	{
		IocInterface gpib;
		IocInstrumentGpib dmm;
		IocVisaAlias alias;
		IocModel model = GpibModel(out gpib, out dmm, out alias);

		// Renaming the interface re-keys its device under the new id, drops the old key, and moves
		// the alias's address too.
		IocModelUtility.UpdateVisaInterfaceIdAndChildren(model, gpib, "GPIB1");

		Assert.Same(dmm, model.FindElement("GPIB1::5::INSTR"));
		Assert.False(model.ContainsKey("GPIB0::5::INSTR"));
		Assert.Equal("GPIB1", dmm.ParentHashKey);
		Assert.Equal("GPIB1::5::INSTR", alias.VisaAddress);
	}

	[Fact]
	public void SiclRename_MovesDeviceAndAliasSiclAddresses()
	{
		IocInterface gpib;
		IocInstrumentGpib dmm;
		IocVisaAlias alias;
		IocModel model = GpibModel(out gpib, out dmm, out alias);

		// Renaming the SICL id rewrites the SICL addresses of both device and alias.
		IocModelUtility.UpdateSiclInterfaceIdAndChildren(model, gpib, "hpib7");

		Assert.Equal("hpib7,5", dmm.SiclAddress);
		Assert.Equal("hpib7,5", alias.SiclAddress);
	}

	[Fact]
	public void AddressChange_RekeysDeviceAndAlias()
	{
		IocInterface gpib;
		IocInstrumentGpib dmm;
		IocVisaAlias alias;
		IocModel model = GpibModel(out gpib, out dmm, out alias);

		dmm.SecondaryAddress = 3;
		// A secondary address adds a field to both address forms.
		Assert.Equal("GPIB0::5::3::INSTR", dmm.VisaAddress);
		Assert.Equal("gpib0,5,3", dmm.SiclAddress);

		// As the explorer does: the old address goes back before the device leaves the model.
		dmm.VisaAddress = "GPIB0::5::INSTR";
		// Setting the address back without a secondary field resets SecondaryAddress to -1.
		Assert.Equal(-1, dmm.SecondaryAddress);
		IocModel sub = model.DeleteElement(dmm);
		// The device is deleted from the model first; the returned sub-model is then re-keyed from
		// 5 to 7, which also sets PrimaryAddress and carries the alias along.
		sub.UpdateSubTreeAfterDeviceKeyChanges(dmm, "GPIB0::5::INSTR", "GPIB0::7::INSTR");

		Assert.Equal(7, dmm.PrimaryAddress);
		Assert.Same(dmm, sub.FindElement("GPIB0::7::INSTR"));
		Assert.Equal("GPIB0::7::INSTR", alias.VisaAddress);
	}

	[Fact]
	public void LanInstrument_CopyIsIdenticalAndDefaultAddressTakesMergedOne()
	{
		IocInstrumentTcpip lan = new IocInstrumentTcpip();
		lan.IpAddressEx = IPAddressEX.ParseIpAddress("0.0.0.0");
		Assert.True(lan.IsIdentical(lan.MakeCopy()));

		IocInstrumentTcpip found = new IocInstrumentTcpip();
		found.IpAddressEx = IPAddressEX.ParseIpAddress("10.0.0.5");
		lan.MergeElement(found);
		Assert.Equal("10.0.0.5", lan.IpAddressString);
	}

	[Fact]
	public void FindElementAlternate_IgnoresCaseLikeContainsAlternateKey()
	{
		IocModel model = new IocModel();
		IocInstrumentTcpip lan = new IocInstrumentTcpip();
		lan.HostName = "scope.lab";
		model.AddElement(lan);

		// The alternate key is the host name upper-cased, so lower-case lookups still match.
		Assert.Equal("SCOPE.LAB", lan.AlternateTreeViewKey);
		Assert.True(model.ContainsAlternateKey("scope.lab"));
		Assert.Same(lan, model.FindElementAlternate("scope.lab"));
	}

	[Fact]
	public void InstrumentMerge_TakesFreshIdentificationAndCopyKeepsType()
	{
		// The manufacturer id and serial number come from the USB address itself.
		IocInstrumentUsb usb = (IocInstrumentUsb)IocUtility.CreateIocDevice("USB0::0x0957::0x1796::MY123::INSTR");
		usb.IdnString = "Maker,Scope,MY123,1.0";
		IocInstrumentUsb found = (IocInstrumentUsb)usb.MakeCopy();
		found.IdnString = "Maker,Scope,MY123,2.0";

		// Merging takes the found instrument's newer identification, so firmware becomes 2.0.
		usb.MergeElement(found);

		Assert.Equal("2.0", usb.IdnFirmwareRevision);
		Assert.Equal(0x0957, usb.ManufacturerId);
		Assert.Equal("MY123", ((IocInstrumentUsb)usb.MakeCopy()).SerialNumber);

		IocInstrument web = new IocInstrument();
		web.IdnAlternate = "Maker,Meter,,";
		// The alternate identification is read only while UseAlternateIdentification is set; until
		// then the model field is empty.
		Assert.Equal(string.Empty, web.IdnModelNumber);
		web.UseAlternateIdentification = true;
		Assert.Equal("Meter", web.IdnModelNumber);
	}

	[Fact]
	public void PxiModuleFoundByVisa_TakesTheResourceManagerDataWhenMerged()
	{
		DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
		while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
		{
			dir = dir.Parent;
		}
		// The fixture is copied to a unique temporary file so the test never changes the stubs
		// folder.
		string topology = Path.Combine(Path.GetTempPath(), "model-pxi-" + Guid.NewGuid().ToString("N") + ".txt");
		File.Copy(Path.Combine(dir.FullName, "stubs", "pxi", "topology.txt"), topology);
		Environment.SetEnvironmentVariable("IOCONFIG_PXI_TOPOLOGY", topology);
		try
		{
			// A device built from the VISA address alone, without slot or name data.
			IocInstrumentPxi visaFound = (IocInstrumentPxi)IocUtility.CreateIocDevice("PXI0::5-12.0::INSTR");
			IocModel pxiModel = new IocModel();
			// Reads the PXI resources the topology file describes into a separate model.
			new DiscoverPxiResources().GetPersistedResources(pxiModel);
			IocInstrumentPxi pxiFound = (IocInstrumentPxi)pxiModel.FindElement("PXI0::5-12.0::INSTR");

			// Merging copies slot 2 and the friendly name from the topology entry into the
			// VISA-found device.
			visaFound.MergeElement(pxiFound);

			Assert.Equal(2, visaFound.SlotNumber);
			Assert.Equal("Example Instruments PX1210 Digitizer", visaFound.FriendlyName);
		}
		finally
		{
			Environment.SetEnvironmentVariable("IOCONFIG_PXI_TOPOLOGY", null);
			File.Delete(topology);
		}
	}
}
