/*
 * Builds a dialog over the IO server's conflict manager. It opens the client, then reads the
 * installed VISA libraries, the preferred VISA and the conflict table's resources into parallel
 * lists and the controls. On OK it writes back the enabled states that changed and the preferred
 * VISA, then flushes the table. The client is closed with the form, but only when initialization
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// The 64-bit VISA conflict manager, over the IO server's VISACM_* calls: the installed VISA
    /// libraries (each can be enabled or disabled), the preferred one, and the resources of the
    /// conflict table with the VISA chosen for each. OK writes the changes and flushes the table.
    /// When the conflict manager cannot be reached, the dialog says so and offers only Close.
    /// </summary>
    public class VisaConflictMgrDialog : Form
    {
        /// <summary>
        /// Capacity of every StringBuilder handed to a VISACM_* call that returns text.
        /// </summary>
        const int TextSize = 512;
        IORemoteClient m_client;
        Label m_header = new Label();
        CheckedListBox m_visas = new CheckedListBox();
        ComboBox m_preferred = new ComboBox();
        ListBox m_resources = new ListBox();
        /// <summary>
        /// Parallel lists with one entry per installed VISA that could be read; entry i matches
        /// item i of m_visas.
        /// </summary>
        List<string> m_guids = new List<string>();
        List<string> m_names = new List<string>();
        /// <summary>
        /// The enabled states as loaded, so Apply writes only the checks the user changed.
        /// </summary>
        List<bool> m_enabled = new List<bool>();
        /// <summary>
        /// Set only when VISACM_Initialize succeeded; it decides whether OK exists, whether the
        /// table is loaded and whether VISACM_Close is called.
        /// </summary>
        bool m_available;

        public VisaConflictMgrDialog(ApplicationServices services)
        {
            Text = "VISA Conflict Manager";
            ClientSize = new Size(520, 420);
            Padding = new Padding(8);
            m_header.Dock = DockStyle.Top;
            m_header.Height = 40;
            m_visas.Dock = DockStyle.Top;
            m_visas.Height = 100;
            m_visas.CheckOnClick = true;
            m_preferred.Dock = DockStyle.Top;
            m_preferred.DropDownStyle = ComboBoxStyle.DropDownList;
            m_resources.Dock = DockStyle.Fill;
            m_resources.IntegralHeight = false;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;

            // Docking lays out the last-added control first, so this order stacks the header,
            // captions and lists from the top down and leaves the remaining space to m_resources.
            Controls.Add(m_resources);
            Controls.Add(Caption("Resources served by more than one VISA, and the VISA chosen:"));
            Controls.Add(m_preferred);
            Controls.Add(Caption("Preferred VISA:"));
            Controls.Add(m_visas);
            Controls.Add(Caption("Installed VISA libraries (checked = enabled):"));
            Controls.Add(m_header);
            Controls.Add(buttons);

            m_client = OpenConflictManager();
            m_available = m_client != null;
            Button close = new Button();
            close.AutoSize = true;
            close.Text = m_available ? "Cancel" : "Close";
            close.DialogResult = DialogResult.Cancel;
            CancelButton = close;
            if (m_available)
            {
                Button ok = new Button();
                ok.Text = "OK";
                ok.AutoSize = true;
                // Apply runs before DialogResult is set, and setting DialogResult is what closes
                // the form.
                ok.Click += delegate { Apply(); DialogResult = DialogResult.OK; };
                AcceptButton = ok;
                buttons.Controls.Add(ok);
                LoadTable();
            }
            else
            {
                m_header.Text = "The VISA conflict manager is not available: no IO server answers.";
                m_visas.Enabled = m_preferred.Enabled = m_resources.Enabled = false;
            }
            buttons.Controls.Add(close);
            // Closes the conflict manager only when it was opened, whichever button ended the
            // dialog.
            FormClosed += delegate { if (m_available) m_client.VISACM_Close(); };
        }

        static Label Caption(string text)
        {
            Label l = new Label();
            l.Text = text;
            l.Dock = DockStyle.Top;
            l.Height = 22;
            l.TextAlign = ContentAlignment.BottomLeft;
            return l;
        }

        /// <summary>The IO server client with the conflict manager initialized, or null.</summary>
        static IORemoteClient OpenConflictManager()
        {
            IORemoteClient.RemoteClientOpen();
            IORemoteClient client = IORemoteClient.RemoteClient;
            // A negative result from VISACM_Initialize counts as failure and yields null; zero or
            // a positive result keeps the client.
            return client.VISACM_Initialize() < 0 ? null : client;
        }

        void LoadTable()
        {
            StringBuilder file = new StringBuilder(TextSize);
            m_client.VISACM_GetConflictTableFilename(ref file);
            m_header.Text = "Conflict table: " + file;

            int count;
            m_client.VISACM_GetInstalledVisaCount(out count);
            for (int i = 0; i < count; i++)
            {
                short vendor, enabled;
                StringBuilder guid = new StringBuilder(TextSize), path = new StringBuilder(TextSize);
                StringBuilder name = new StringBuilder(TextSize), comments = new StringBuilder(TextSize);
                // A VISA whose details cannot be read is skipped in all three lists and in m_visas
                // alike, so their indices stay aligned.
                if (m_client.VISACM_GetInstalledVisa(i, out vendor, ref guid, ref path, ref name, ref comments) < 0)
                {
                    continue;
                }
                m_client.VISACM_GetVisaEnabled(guid.ToString(), out enabled);
                m_guids.Add(guid.ToString());
                m_names.Add(name.ToString());
                m_enabled.Add(enabled != 0);
                m_visas.Items.Add(name.ToString(), enabled != 0);
            }

            StringBuilder preferred = new StringBuilder(TextSize);
            m_client.VISACM_GetVisaPreferred(ref preferred);
            // Entry 0 is the no-preference text, so VISA i sits at entry i + 1.
            m_preferred.Items.Add(ResMgr.GetString("Visa64ConflictDialog_NoPreference"));
            m_preferred.Items.AddRange(m_names.ToArray());
            // IndexOf gives -1 for a preferred GUID that is not listed (or empty), which selects
            // entry 0. For example, a preferred GUID at m_guids[2] selects entry 3.
            m_preferred.SelectedIndex = m_guids.IndexOf(preferred.ToString()) + 1;

            int resourceCount;
            m_client.VISACM_GetResourceCount(out resourceCount);
            for (int r = 0; r < resourceCount; r++)
            {
                short type, number, handlers, handlerType;
                StringBuilder session = new StringBuilder(TextSize);
                if (m_client.VISACM_QueryResource(r, out type, out number, ref session, out handlers) < 0)
                {
                    // An unreadable resource is left out of the list.
                    continue;
                }
                StringBuilder chosen = new StringBuilder(TextSize);
                m_client.VISACM_FindChosenHandler(type, number, session.ToString(), ref chosen, out handlerType);
                // A chosen handler that is not one of the listed VISAs is shown with the
                // no-preference text.
                int known = m_guids.IndexOf(chosen.ToString());
                m_resources.Items.Add(String.Format("Interface type {0}, number {1}, {2}: {3}", type, number, session,
                    known >= 0 ? m_names[known] : ResMgr.GetString("Visa64ConflictDialog_NoPreference")));
            }
        }

        /// <summary>Writes the enabled states and the preferred VISA that changed, then flushes.</summary>
        void Apply()
        {
            // m_guids.Count equals the item count of m_visas, because both are filled in the same
            // loop.
            for (int i = 0; i < m_guids.Count; i++)
            {
                bool check = m_visas.GetItemChecked(i);
                if (check != m_enabled[i])
                {
                    m_client.VISACM_SetVisaEnabled(m_guids[i], (short)(check ? 1 : 0));
                }
            }
            int p = m_preferred.SelectedIndex;
            // Reverses the +1 mapping of LoadTable: entry 0 writes an empty string, and entry 3
            // writes m_guids[2]. The preferred VISA is written on every OK.
            m_client.VISACM_SetVisaPreferred(p > 0 ? m_guids[p - 1] : String.Empty);
            short newer;
            // Commits the writes above to the conflict table; the out value is not used.
            m_client.VISACM_FlushConflictFile(0, out newer);
        }
    }
}
