/*
 * Tests the VISA open report built from a VisaSummary, the add-instrument dialog's choice of
 * interface, and the reboot-required dialog's buttons. Two XML constants feed XmlVisaSummary
 * directly, and a third test builds a summary through VisaSummary.CreateInstance with no IO server
 * running. The dialogs are only constructed, never shown, and their accept and cancel buttons are
 * read.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity;
using Xunit;

public class VisaTests
{
    /// <summary>This program's VISA as the main one, listing an instrument, an interface and a socket.</summary>
    const string OwnVisaOnly =
        "<VisaOpenData><MainVisa ImplVersion='0x00500100' ManufacturerId='4095' ManufacturerName='Own VISA'/>" +
        "<AgVisa><Resource Name='GPIB0::5::INSTR'><Alias>dmm</Alias></Resource>" +
        "<Resource Name='GPIB0::INTFC'/><Resource Name='TCPIP0::10.0.0.2::5025::SOCKET'/></AgVisa></VisaOpenData>";

    /// <summary>Another vendor's VISA as the main one, listing one GPIB instrument this program does not know.</summary>
    const string OtherVendorOnly =
        "<VisaOpenData><MainVisa ManufacturerId='4660' ManufacturerName='Other VISA'>" +
        "<Resource Name='GPIB0::7::INSTR'/></MainVisa><AgVisa/></VisaOpenData>";

    [Fact]
    public void Report_FromXml_ShowsInstrumentAndSocketRowsOnly()
    {
        VisaSummary summary = XmlVisaSummary.CreateInstanceFromString(OwnVisaOnly);
        // All three resources are parsed, the GPIB0::INTFC interface included.
        Assert.Equal(3, summary.PublicVisaRecordArray.Length);

        DataTable table = VisaOpenReportDialog.CreateRollup(summary, null).DataTable;

        // The rollup keeps only the INSTR and SOCKET rows, in the order listed, and drops
        // GPIB0::INTFC.
        string[] devices = table.Rows.Cast<DataRow>().Select(VisaOpenRollup.GetRowVisaId).ToArray();
        Assert.Equal(new[] { "GPIB0::5::INSTR", "TCPIP0::10.0.0.2::5025::SOCKET" }, devices);
        // The alias from the XML is carried onto the instrument's row.
        Assert.Equal("dmm", VisaOpenRollup.GetRowVisaAlias(table.Rows[0]));
    }

    [Fact]
    public void Report_MainVisaOnlyInstrument_GetsItsCaseTexts()
    {
        VisaSummary summary = XmlVisaSummary.CreateInstanceFromString(OtherVendorOnly);
        VisaRecord record = summary.PublicVisaRecordArray.Single();
        Assert.Equal(0x08, record.NewCaseNumber);

        // The record is the table's only row.
        DataRow row = VisaOpenReportDialog.CreateRollup(summary, null).DataTable.Rows[0];

        Assert.Equal("OK", VisaOpenRollup.GetRowStatusMessage(row));
        Assert.Equal("Configured by the main VISA only.", row[VisaOpenRollup.ShortDiscussionCol]);
        // The manager column names the main VISA from MainVisa's ManufacturerName.
        Assert.Equal("Other VISA", row[VisaOpenRollup.VisaManagerCol]);
        Assert.StartsWith("The main VISA is Other VISA;", VisaOpenReportDialog.CreateHeader(summary));
    }

    [Fact]
    public void Report_WithoutIoServer_SaysNoMainVisa()
    {
        // No IO server can start here, so IORemoteClient answers through its dummy: both VISA
        // discoveries fail and the summary has no main vendor.
        VisaSummary summary = VisaSummary.CreateInstance(null, new ApplicationServices());

        Assert.Empty(summary.PublicVisaRecordArray);
        // With no records, the summary reports the main vendor as missing.
        Assert.True(summary.PublicVendorIsMissing);
        Assert.StartsWith("No main VISA was found.", VisaOpenReportDialog.CreateHeader(summary));
    }

    [Fact]
    public void AddInstrumentDialog_RefusesUsbAndDisabledInterfaces()
    {
        ApplicationServices services = new ApplicationServices();
        // A USB interface is refused even when enabled, and a disabled LAN interface is refused
        // too.
        Assert.False(AcceptEnabled(new AddInstrumentDialog(null, ModelWith(new IocInterfaceUsb(), "USB0", false), services)));
        Assert.False(AcceptEnabled(new AddInstrumentDialog(null, ModelWith(new IocInterfaceTcpip(), "TCPIP0", true), services)));

        IocModel lan = ModelWith(new IocInterfaceTcpip(), "TCPIP0", false);
        AddInstrumentDialog dialog = new AddInstrumentDialog(null, lan, services);
        Assert.True(AcceptEnabled(dialog));
        // With one usable interface, it is already selected once the dialog is built.
        Assert.Equal("TCPIP0", dialog.SelectedInterface.VisaInterfaceId);
    }

    [Fact]
    public void RebootRequiredDialog_OffersUndoAsCancelOnlyWhenAsked()
    {
        ApplicationServices services = new ApplicationServices();
        using (RebootRequiredDialog withUndo = new RebootRequiredDialog(true, services))
        using (RebootRequiredDialog withoutUndo = new RebootRequiredDialog(false, services))
        {
            // The controller undoes the change when the dialog answers Cancel.
            Assert.Equal(DialogResult.Cancel, ((Button)withUndo.CancelButton).DialogResult);
            // Without undo, cancelling answers No instead, and accepting answers OK.
            Assert.Equal(DialogResult.No, ((Button)withoutUndo.CancelButton).DialogResult);
            Assert.Equal(DialogResult.OK, ((Button)withoutUndo.AcceptButton).DialogResult);
        }
    }

    /// <summary>
    /// Sets the interface's VISA id and disabled flag, then adds it as the only element of a new
    /// model.
    /// </summary>
    static IocModel ModelWith(IocInterface intf, string visaId, bool disabled)
    {
        intf.VisaInterfaceId = visaId;
        intf.Disabled = disabled;
        IocModel model = new IocModel();
        model.AddElement(intf);
        return model;
    }

    /// <summary>
    /// Disposes the dialog it is given after reading the accept button's Enabled state.
    /// </summary>
    static bool AcceptEnabled(Form dialog)
    {
        using (dialog)
        {
            return ((Button)dialog.AcceptButton).Enabled;
        }
    }
}
