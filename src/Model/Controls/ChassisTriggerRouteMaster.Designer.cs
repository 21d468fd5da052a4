using System.Windows.Forms;

namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    partial class ChassisTriggerRouteMaster
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lblBus1 = new System.Windows.Forms.Label();
            this.lblBus2 = new System.Windows.Forms.Label();
            this.lblBus3 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.singleTriggerRouteControl8 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl7 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl6 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl5 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl4 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl3 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl2 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.singleTriggerRouteControl1 = new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Trigger 0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 73);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Trigger 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 110);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Trigger 2";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 147);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Trigger 3";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(4, 183);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Trigger 4";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(4, 221);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(49, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Trigger 5";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 256);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(49, 13);
            this.label7.TabIndex = 14;
            this.label7.Text = "Trigger 6";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 293);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "Trigger 7";
            // 
            // lblBus1
            // 
            this.lblBus1.AutoSize = true;
            this.lblBus1.Location = new System.Drawing.Point(64, 7);
            this.lblBus1.Name = "lblBus1";
            this.lblBus1.Size = new System.Drawing.Size(34, 13);
            this.lblBus1.TabIndex = 16;
            this.lblBus1.Text = "Bus 1";
            // 
            // lblBus2
            // 
            this.lblBus2.AutoSize = true;
            this.lblBus2.Location = new System.Drawing.Point(189, 7);
            this.lblBus2.Name = "lblBus2";
            this.lblBus2.Size = new System.Drawing.Size(34, 13);
            this.lblBus2.TabIndex = 17;
            this.lblBus2.Text = "Bus 2";
            // 
            // lblBus3
            // 
            this.lblBus3.AutoSize = true;
            this.lblBus3.Location = new System.Drawing.Point(309, 7);
            this.lblBus3.Name = "lblBus3";
            this.lblBus3.Size = new System.Drawing.Size(34, 13);
            this.lblBus3.TabIndex = 18;
            this.lblBus3.Text = "Bus 3";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(125, 7);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(37, 13);
            this.label12.TabIndex = 19;
            this.label12.Text = "Bridge";
            this.label12.Visible = false;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(247, 7);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(37, 13);
            this.label13.TabIndex = 20;
            this.label13.Text = "Bridge";
            this.label13.Visible = false;
            // 
            // singleTriggerRouteControl8
            // 
            this.singleTriggerRouteControl8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl8.Busses = 3;
            this.singleTriggerRouteControl8.Location = new System.Drawing.Point(65, 281);
            this.singleTriggerRouteControl8.Name = "singleTriggerRouteControl8";
            this.singleTriggerRouteControl8.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl8.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl8.TabIndex = 7;
            this.singleTriggerRouteControl8.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl8_ElementSelection);
            // 
            // singleTriggerRouteControl7
            // 
            this.singleTriggerRouteControl7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl7.Busses = 3;
            this.singleTriggerRouteControl7.Location = new System.Drawing.Point(65, 244);
            this.singleTriggerRouteControl7.Name = "singleTriggerRouteControl7";
            this.singleTriggerRouteControl7.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl7.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl7.TabIndex = 6;
            this.singleTriggerRouteControl7.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl7_ElementSelection);
            // 
            // singleTriggerRouteControl6
            // 
            this.singleTriggerRouteControl6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl6.Busses = 3;
            this.singleTriggerRouteControl6.Location = new System.Drawing.Point(65, 207);
            this.singleTriggerRouteControl6.Name = "singleTriggerRouteControl6";
            this.singleTriggerRouteControl6.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl6.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl6.TabIndex = 5;
            this.singleTriggerRouteControl6.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl6_ElementSelection);
            // 
            // singleTriggerRouteControl5
            // 
            this.singleTriggerRouteControl5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl5.Busses = 3;
            this.singleTriggerRouteControl5.Location = new System.Drawing.Point(65, 170);
            this.singleTriggerRouteControl5.Name = "singleTriggerRouteControl5";
            this.singleTriggerRouteControl5.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl5.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl5.TabIndex = 4;
            this.singleTriggerRouteControl5.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl5_ElementSelection);
            // 
            // singleTriggerRouteControl4
            // 
            this.singleTriggerRouteControl4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl4.Busses = 3;
            this.singleTriggerRouteControl4.Location = new System.Drawing.Point(65, 133);
            this.singleTriggerRouteControl4.Name = "singleTriggerRouteControl4";
            this.singleTriggerRouteControl4.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl4.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl4.TabIndex = 3;
            this.singleTriggerRouteControl4.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl4_ElementSelection);
            // 
            // singleTriggerRouteControl3
            // 
            this.singleTriggerRouteControl3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl3.Busses = 3;
            this.singleTriggerRouteControl3.Location = new System.Drawing.Point(65, 97);
            this.singleTriggerRouteControl3.Name = "singleTriggerRouteControl3";
            this.singleTriggerRouteControl3.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl3.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl3.TabIndex = 2;
            this.singleTriggerRouteControl3.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl3_ElementSelection);
            // 
            // singleTriggerRouteControl2
            // 
            this.singleTriggerRouteControl2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl2.Busses = 3;
            this.singleTriggerRouteControl2.Location = new System.Drawing.Point(65, 60);
            this.singleTriggerRouteControl2.Name = "singleTriggerRouteControl2";
            this.singleTriggerRouteControl2.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl2.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl2.TabIndex = 1;
            this.singleTriggerRouteControl2.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl2_ElementSelection);
            // 
            // singleTriggerRouteControl1
            // 
            this.singleTriggerRouteControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.singleTriggerRouteControl1.Busses = 3;
            this.singleTriggerRouteControl1.Location = new System.Drawing.Point(65, 24);
            this.singleTriggerRouteControl1.Name = "singleTriggerRouteControl1";
            this.singleTriggerRouteControl1.Padding = new System.Windows.Forms.Padding(1);
            this.singleTriggerRouteControl1.Size = new System.Drawing.Size(293, 40);
            this.singleTriggerRouteControl1.TabIndex = 0;
            this.singleTriggerRouteControl1.ElementSelection += new Agilent.TMFramework.Connectivity.Model.Controls.SingleTriggerRouteControl.ElementSelectionDelegate(this.singleTriggerRouteControl1_ElementSelection);
            // 
            // ChassisTriggerRouteMaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(231)))), ((int)(((byte)(255)))));
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.lblBus3);
            this.Controls.Add(this.lblBus2);
            this.Controls.Add(this.lblBus1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.singleTriggerRouteControl8);
            this.Controls.Add(this.singleTriggerRouteControl7);
            this.Controls.Add(this.singleTriggerRouteControl6);
            this.Controls.Add(this.singleTriggerRouteControl5);
            this.Controls.Add(this.singleTriggerRouteControl4);
            this.Controls.Add(this.singleTriggerRouteControl3);
            this.Controls.Add(this.singleTriggerRouteControl2);
            this.Controls.Add(this.singleTriggerRouteControl1);
            this.Name = "ChassisTriggerRouteMaster";
            this.Size = new System.Drawing.Size(379, 337);
            this.Load += new System.EventHandler(this.ChassisTriggerRouteMaster_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SingleTriggerRouteControl singleTriggerRouteControl1;
        private SingleTriggerRouteControl singleTriggerRouteControl2;
        private SingleTriggerRouteControl singleTriggerRouteControl3;
        private SingleTriggerRouteControl singleTriggerRouteControl4;
        private SingleTriggerRouteControl singleTriggerRouteControl5;
        private SingleTriggerRouteControl singleTriggerRouteControl6;
        private SingleTriggerRouteControl singleTriggerRouteControl7;
        private SingleTriggerRouteControl singleTriggerRouteControl8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblBus1;
        private System.Windows.Forms.Label lblBus2;
        private System.Windows.Forms.Label lblBus3;
        private System.Windows.Forms.Label label12;
        private Label label13;
    }
}
