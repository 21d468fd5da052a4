/*
 * Drives the properties dialogs and panes of GPIB, VISA alias, VXI, LAN and serial elements, plus
 * the add-instrument and warnings dialogs, the way a user would. Each test builds elements into an
 * IocModel and asks an element for its dialog or view with a fresh ApplicationServices. It then
 * shows the dialog or view, sets control values found by their designer names, and checks the OK
 * or accept button and the values written back to the element. The static constructor points
 * XDG_CONFIG_HOME at a per-run temporary path before any test in the class runs. Renaming a
 * control in a dialog breaks these tests at Find.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Agilent.TMFramework.Connectivity;
using Xunit;

/// <summary>
/// The properties pane and the change-properties dialogs, shown under Xvfb the way the explorer
/// shows them: created by the element, filled, then OK clicked.
/// </summary>
public class PropertiesTests
{
    static PropertiesTests()
    {
        // A new GUID per type initialisation makes the path unique for each run; nothing here
        // creates or deletes the directory.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), "PropertiesTests-" + Guid.NewGuid().ToString("N")));
    }

    /// <summary>
    /// Searches the whole control tree under root; Single throws if the name matches no control or
    /// more than one, and the cast throws if the control has another type.
    /// </summary>
    private static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// The instrument is made from the given interface and gets only a primary address; the caller
    /// still has to add it to a model.
    /// </summary>
    private static IocInstrumentGpib GpibInstrument(IocInterfaceGpib gpib, int primary)
    {
        IocInstrumentGpib instrument = (IocInstrumentGpib)gpib.NewInstrument();
        instrument.PrimaryAddress = primary;
        return instrument;
    }

    [Fact]
    public void GpibDialog_OffersOnlyFreePrimaryAddressesAndWritesThePickedOne()
    {
        IocModel model = new IocModel();
        IocInterfaceGpib gpib = new IocInterfaceGpib();
        gpib.VisaInterfaceId = "GPIB0";
        model.AddElement(gpib);
        // Primaries 5 and 7 are now taken on GPIB0, so the dialog must leave them out of its list.
        model.AddElement(GpibInstrument(gpib, 5));
        model.AddElement(GpibInstrument(gpib, 7));
        // Made from the interface but not added to the model; the dialog edits this instance.
        IocInstrumentGpib added = (IocInstrumentGpib)gpib.NewInstrument();

        IocElementPropertiesDialog dialog = added.CreateDefaultPropertiesDialog(model, new ApplicationServices());
        dialog.Show();
        ComboBox primaries = Find<ComboBox>(dialog, "m_primaryAddressComboBox");
        Button ok = Find<Button>(dialog, "buttonOK");
        string[] offered = primaries.Items.Cast<string>().ToArray();
        Assert.DoesNotContain("5", offered);
        Assert.DoesNotContain("7", offered);
        // The interface's own bus address must not be offered either.
        Assert.DoesNotContain(gpib.BusAddress.ToString(), offered);
        Assert.Contains("6", offered);
        // No primary is picked yet, so OK starts disabled.
        Assert.False(ok.Enabled);

        primaries.SelectedItem = "6";
        Assert.True(ok.Enabled);
        ok.PerformClick();

        Assert.Equal(DialogResult.OK, dialog.DialogResult);
        Assert.Equal(6, added.PrimaryAddress);
        // Picking only a primary leaves the secondary address at -1.
        Assert.Equal(-1, added.SecondaryAddress);

        // An instrument whose primary is changed and changed back is offered its own secondary again.
        IocInstrumentGpib shared = GpibInstrument(gpib, 9);
        shared.SecondaryAddress = 3;
        model.AddElement(shared);
        dialog = shared.CreateDefaultPropertiesDialog(model, new ApplicationServices());
        dialog.Show();
        primaries = Find<ComboBox>(dialog, "m_primaryAddressComboBox");
        // Switching to 6 and then back to 9 must end with the instrument's own secondary 3
        // selected, not a cleared choice.
        primaries.SelectedItem = "6";
        primaries.SelectedItem = "9";
        Assert.Equal("3", Find<ComboBox>(dialog, "m_secondaryAddressComboBox").SelectedItem);
    }

    [Fact]
    public void VisaAliasDialog_KeepsOkOffForAnEmptyNameAndWritesNameAndAddress()
    {
        IocVisaAlias alias = new IocVisaAlias();
        alias.VisaAlias = "scope";
        alias.VisaAddress = "GPIB0::5::INSTR";
        IocElementPropertiesDialog dialog = alias.CreateDefaultPropertiesDialog(new IocModel(), new ApplicationServices());
        dialog.Show();
        TextBox name = Find<TextBox>(dialog, "m_aliasTextBox");
        Button ok = Find<Button>(dialog, "buttonOK");

        // A name of only whitespace counts as empty and keeps OK off.
        name.Text = " ";
        Assert.False(ok.Enabled);
        name.Text = "dmm";
        // The address is set through Text, as if typed, rather than by picking an item.
        Find<ComboBox>(dialog, "m_addressComboBox").Text = "GPIB0::7::INSTR";
        Assert.True(ok.Enabled);
        ok.PerformClick();

        Assert.Equal(DialogResult.OK, dialog.DialogResult);
        Assert.Equal("dmm", alias.VisaAlias);
        Assert.Equal("GPIB0::7::INSTR", alias.VisaAddress);
    }

    [Fact]
    public void InterfaceDialog_RefusesALogicalUnitThatIsNotANumberAndWritesTheIds()
    {
        IocInterfaceVxi vxi = new IocInterfaceVxi();
        vxi.VisaInterfaceId = "VXI0";
        vxi.LogicalUnit = "16";
        IocElementPropertiesDialog dialog = vxi.CreateDefaultPropertiesDialog(new IocModel(), new ApplicationServices());
        dialog.Show();
        // The boxes are taken from the dialog's top-level Controls in collection order, not by
        // name: the last asserts show index 0 is the VISA interface id and index 2 the logical
        // unit.
        TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
        Button ok = Find<Button>(dialog, "buttonOK");

        // A logical unit that does not parse as a number disables OK.
        boxes[2].Text = "sixteen";
        Assert.False(ok.Enabled);
        boxes[2].Text = "17";
        boxes[0].Text = "VXI1";
        Assert.True(ok.Enabled);
        ok.PerformClick();

        Assert.Equal("VXI1", vxi.VisaInterfaceId);
        Assert.Equal("17", vxi.LogicalUnit);
    }

    [Fact]
    public void LanInstrumentDialog_RefusesAPortOutOfRangeAndWritesASocketAddress()
    {
        IocInterfaceTcpip lan = new IocInterfaceTcpip();
        lan.VisaInterfaceId = "TCPIP0";
        IocInstrumentTcpip instrument = (IocInstrumentTcpip)lan.NewInstrument();
        instrument.UpdateVisaSiclAddressForRemote("inst0", "127.0.0.5");
        IocElementPropertiesDialog dialog = instrument.CreateDefaultPropertiesDialog(new IocModel(), new ApplicationServices());
        dialog.Show();
        TextBox port = Find<TextBox>(dialog, "m_portTextBox");
        Button ok = Find<Button>(dialog, "buttonOK");

        // The port box matters only with the socket option on; 70000 is above 65535, the largest
        // TCP port.
        Find<CheckBox>(dialog, "m_socketCheckBox").Checked = true;
        port.Text = "70000";
        Assert.False(ok.Enabled);
        port.Text = "5025";
        Assert.True(ok.Enabled);
        ok.PerformClick();

        Assert.True(instrument.IsSocket);
        Assert.Equal(5025, instrument.PortNumber);
        // The written VISA address ends in the port and SOCKET, the form of a VISA socket resource
        // string.
        Assert.EndsWith("::5025::SOCKET", instrument.VisaAddress);
    }

    [Fact]
    public void Pane_ShowsTheElementsValuesAndFailedStateWithItsDetails()
    {
        IocInterfaceVxi vxi = new IocInterfaceVxi();
        vxi.VisaInterfaceId = "VXI0";
        // Marked as not new and failed, so the pane's status should come from the Failed display
        // state.
        vxi.New = false;
        vxi.Failed = true;
        vxi.FailedReason = "No answer from the interface";
        IocElementPropertiesView view = vxi.CreateDefaultPropertiesView(new IocModel(), new ApplicationServices());
        // The view is hosted in a form so it has a parent when shown; the form is disposed after
        // the checks.
        using (Form host = new Form())
        {
            host.Controls.Add(view);
            view.Show();
            host.Show();
            view.UpdatePropertiesView();

            // The expected text comes from the view's own static mapping of display state and
            // verified state, so the wording is not hard-coded here.
            Assert.Equal(IocElementPropertiesView.GetStatusStringForDisplayState(IocElementDisplayState.Failed, vxi.VerifiedState), view.ViewStatus);
            Assert.True(Find<Button>(view, "m_viewDetailsButton").Visible);
            // Each property is a PropertyRowControl directly under the view; one row must carry
            // the VISA interface id.
            Assert.Contains(view.Controls.OfType<PropertyRowControl>(), row => row.Value == "VXI0");
        }
    }

    // The GPIB and serial interface panes show the ids the other interface panes show.
    [Fact]
    public void GpibAndSerialPanes_ShowTheInterfaceIds()
    {
        IocInterface gpib = new IocInterfaceGpib();
        IocInterface asrl = new IocInterfaceAsrl();
        // Both interfaces get the same SICL id and must show it under exactly this caption.
        foreach (IocInterface intf in new[] { gpib, asrl })
        {
            intf.SiclInterfaceId = "sicl7";
            IocElementPropertiesView view = intf.CreateDefaultPropertiesView(new IocModel(), new ApplicationServices());
            // Unlike the pane test, this view is filled without being shown or hosted.
            view.UpdatePropertiesView();
            Assert.Contains(view.Controls.OfType<PropertyRowControl>(), row => row.Caption == "SICL interface ID:" && row.Value == "sicl7");
        }
    }

    // A GPIB interface with an instrument takes more; PXI takes none by hand.
    [Fact]
    public void AddInstrumentDialog_OffersAGpibInterfaceWithAnInstrumentButNotPxi()
    {
        IocModel model = new IocModel();
        IocInterfaceGpib gpib = new IocInterfaceGpib();
        gpib.VisaInterfaceId = "GPIB0";
        model.AddElement(gpib);
        model.AddElement(GpibInstrument(gpib, 7));
        IocInterfacePxi pxi = new IocInterfacePxi(0);
        pxi.VisaInterfaceId = "PXI0";
        model.AddElement(pxi);
        // The dialog's list is checked against the model's interfaces; the IocSystem is a fresh
        // one.
        using (AddInstrumentDialog dialog = new AddInstrumentDialog(new IocSystem(), model, new ApplicationServices()))
        {
            dialog.Show();
            ListBox list = dialog.Controls.OfType<ListBox>().Single();
            // Both interfaces are listed; selecting each in turn shows the accept button enabled
            // only for GPIB0.
            Assert.Equal(2, list.Items.Count);
            for (int i = 0; i < 2; i++)
            {
                list.SelectedIndex = i;
                Assert.Equal(dialog.SelectedInterface == gpib, ((Button)dialog.AcceptButton).Enabled);
            }
        }
    }

    [Fact]
    public void WarningsDialog_OffersClearingOnlyForAClearableWarning()
    {
        IocInterfaceVxi vxi = new IocInterfaceVxi();
        vxi.Warning = true;
        vxi.WarningReason = "Configuration changed";
        // The dialog is built from the element alone; the second argument is null.
        using (IocElementWarningsDialog dialog = new IocElementWarningsDialog(vxi, null))
        {
            dialog.Show();
            Assert.Contains(dialog.Controls.OfType<TextBox>(), box => box.Text == "Configuration changed");
            // The dialog has one checkbox, and checking it asks to clear the warning.
            dialog.Controls.OfType<CheckBox>().Single().Checked = true;
            Assert.True(dialog.ClearResource);
        }

        // Once a reboot is required, checking the same box no longer makes ClearResource true.
        vxi.RebootRequired = true;
        using (IocElementWarningsDialog dialog = new IocElementWarningsDialog(vxi, null))
        {
            dialog.Show();
            dialog.Controls.OfType<CheckBox>().Single().Checked = true;
            Assert.False(dialog.ClearResource);
        }
    }
}
