namespace Agilent.TMFramework.Connectivity.Model.Controls
{
    partial class SingleTriggerRouteControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox[] _busses;
        private TriggerBusStates[] _busStates;
        private System.Windows.Forms.PictureBox[] _routes;
        private TriggerRouteStates[] _routeStates;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleTriggerRouteControl));
            this._pbTrigSegment1 = new System.Windows.Forms.PictureBox();
            this._pbBridge1to2 = new System.Windows.Forms.PictureBox();
            this._pbBridge2to3 = new System.Windows.Forms.PictureBox();
            this._pbTrigSegment2 = new System.Windows.Forms.PictureBox();
            this._pbTrigSegment3 = new System.Windows.Forms.PictureBox();
            this._busImageList = new System.Windows.Forms.ImageList(this.components);
            this._routeImageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._pbTrigSegment1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbBridge1to2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbBridge2to3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbTrigSegment2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbTrigSegment3)).BeginInit();
            this.SuspendLayout();
            // 
            // _pbTrigSegment1
            // 
            this._pbTrigSegment1.Location = new System.Drawing.Point(4, 6);
            this._pbTrigSegment1.Name = "_pbTrigSegment1";
            this._pbTrigSegment1.Size = new System.Drawing.Size(26, 26);
            this._pbTrigSegment1.TabIndex = 0;
            this._pbTrigSegment1.TabStop = false;
            this._pbTrigSegment1.MouseLeave += new System.EventHandler(this._pbTrigSegment1_MouseLeave);
            this._pbTrigSegment1.Click += new System.EventHandler(this._pbTrigSegment1_Click);
            this._pbTrigSegment1.MouseEnter += new System.EventHandler(this._pbTrigSegment1_MouseEnter);
            // 
            // _pbBridge1to2
            // 
            this._pbBridge1to2.Location = new System.Drawing.Point(38, 3);
            this._pbBridge1to2.Name = "_pbBridge1to2";
            this._pbBridge1to2.Size = new System.Drawing.Size(80, 32);
            this._pbBridge1to2.TabIndex = 1;
            this._pbBridge1to2.TabStop = false;
            this._pbBridge1to2.MouseLeave += new System.EventHandler(this._pbBridge1to2_MouseLeave);
            this._pbBridge1to2.Click += new System.EventHandler(this._pbBridge1to2_Click);
            this._pbBridge1to2.MouseEnter += new System.EventHandler(this._pbBridge1to2_MouseEnter);
            // 
            // _pbBridge2to3
            // 
            this._pbBridge2to3.Location = new System.Drawing.Point(160, 3);
            this._pbBridge2to3.Name = "_pbBridge2to3";
            this._pbBridge2to3.Size = new System.Drawing.Size(80, 32);
            this._pbBridge2to3.TabIndex = 3;
            this._pbBridge2to3.TabStop = false;
            this._pbBridge2to3.MouseLeave += new System.EventHandler(this._pbBridge2to3_MouseLeave);
            this._pbBridge2to3.Click += new System.EventHandler(this._pbBridge2to3_Click);
            this._pbBridge2to3.MouseEnter += new System.EventHandler(this._pbBridge2to3_MouseEnter);
            // 
            // _pbTrigSegment2
            // 
            this._pbTrigSegment2.Location = new System.Drawing.Point(126, 6);
            this._pbTrigSegment2.Name = "_pbTrigSegment2";
            this._pbTrigSegment2.Size = new System.Drawing.Size(26, 26);
            this._pbTrigSegment2.TabIndex = 2;
            this._pbTrigSegment2.TabStop = false;
            this._pbTrigSegment2.MouseLeave += new System.EventHandler(this._pbTrigSegment2_MouseLeave);
            this._pbTrigSegment2.Click += new System.EventHandler(this._pbTrigSegment2_Click);
            this._pbTrigSegment2.MouseEnter += new System.EventHandler(this._pbTrigSegment2_MouseEnter);
            // 
            // _pbTrigSegment3
            // 
            this._pbTrigSegment3.Location = new System.Drawing.Point(248, 6);
            this._pbTrigSegment3.Name = "_pbTrigSegment3";
            this._pbTrigSegment3.Size = new System.Drawing.Size(26, 26);
            this._pbTrigSegment3.TabIndex = 4;
            this._pbTrigSegment3.TabStop = false;
            this._pbTrigSegment3.MouseLeave += new System.EventHandler(this._pbTrigSegment3_MouseLeave);
            this._pbTrigSegment3.Click += new System.EventHandler(this._pbTrigSegment3_Click);
            this._pbTrigSegment3.MouseEnter += new System.EventHandler(this._pbTrigSegment3_MouseEnter);
            // 
            // _busImageList
            // 
            this._busImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_busImageList.ImageStream")));
            this._busImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._busImageList.Images.SetKeyName(0, "selection.png");
            this._busImageList.Images.SetKeyName(1, "Bus Reservation Rollover.png");
            this._busImageList.Images.SetKeyName(2, "selection.png");
            this._busImageList.Images.SetKeyName(3, "bullet_square_green.png");
            this._busImageList.Images.SetKeyName(4, "bullet_ball_glass_green.png");
            this._busImageList.Images.SetKeyName(5, "bullet_square_green.png");
            this._busImageList.Images.SetKeyName(6, "bullet_square_blue.png");
            this._busImageList.Images.SetKeyName(7, "bullet_square_blue_rollover.png");
            this._busImageList.Images.SetKeyName(8, "bullet_square_blue.png");
            this._busImageList.Images.SetKeyName(9, "bullet_square_yellow.png");
            this._busImageList.Images.SetKeyName(10, "bullet_square_yellow.png");
            this._busImageList.Images.SetKeyName(11, "bullet_square_yellow.png");
            this._busImageList.Images.SetKeyName(12, "Routed Normal.png");
            this._busImageList.Images.SetKeyName(13, "Bus Reservation Routed Rollover.png");
            this._busImageList.Images.SetKeyName(14, "Routed Normal.png");
            this._busImageList.Images.SetKeyName(15, "EmptySegment.png");
            // 
            // _routeImageList
            // 
            this._routeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_routeImageList.ImageStream")));
            this._routeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._routeImageList.Images.SetKeyName(0, "NoBridge Normal.png");
            this._routeImageList.Images.SetKeyName(1, "NoBridge Rollover.png");
            this._routeImageList.Images.SetKeyName(2, "NoBridge Rollover.png");
            this._routeImageList.Images.SetKeyName(3, "Route Left Dynamic Normal.png");
            this._routeImageList.Images.SetKeyName(4, "Route Left Dynamic RollOver.png");
            this._routeImageList.Images.SetKeyName(5, "Route Left Dynamic Normal.png");
            this._routeImageList.Images.SetKeyName(6, "Route Right Dynamic Normal.png");
            this._routeImageList.Images.SetKeyName(7, "Route Right Dynamic RollOver.png");
            this._routeImageList.Images.SetKeyName(8, "Route Right Dynamic Normal.png");
            this._routeImageList.Images.SetKeyName(9, "Route Left Static Normal.png");
            this._routeImageList.Images.SetKeyName(10, "Route Left Static RollOver.png");
            this._routeImageList.Images.SetKeyName(11, "Route Left Static Normal.png");
            this._routeImageList.Images.SetKeyName(12, "Route Right Static Normal.png");
            this._routeImageList.Images.SetKeyName(13, "Route Right Static RollOver.png");
            this._routeImageList.Images.SetKeyName(14, "Route Right Static Normal.png");
            this._routeImageList.Images.SetKeyName(15, "Route Left Both Normal.png");
            this._routeImageList.Images.SetKeyName(16, "Route Left Both Rollover.png");
            this._routeImageList.Images.SetKeyName(17, "Route Left Both Normal.png");
            this._routeImageList.Images.SetKeyName(18, "Route Right Both Normal.png");
            this._routeImageList.Images.SetKeyName(19, "Route Right Both Rollover.png");
            this._routeImageList.Images.SetKeyName(20, "Route Right Both Normal.png");
            // 
            // SingleTriggerRouteControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._pbTrigSegment3);
            this.Controls.Add(this._pbBridge2to3);
            this.Controls.Add(this._pbTrigSegment2);
            this.Controls.Add(this._pbBridge1to2);
            this.Controls.Add(this._pbTrigSegment1);
            this.Name = "SingleTriggerRouteControl";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Size = new System.Drawing.Size(286, 40);
            this.Load += new System.EventHandler(this.TriggerRouteControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this._pbTrigSegment1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbBridge1to2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbBridge2to3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbTrigSegment2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pbTrigSegment3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox _pbTrigSegment1;
        private System.Windows.Forms.PictureBox _pbBridge1to2;
        private System.Windows.Forms.PictureBox _pbBridge2to3;
        private System.Windows.Forms.PictureBox _pbTrigSegment2;
        private System.Windows.Forms.PictureBox _pbTrigSegment3;
        private System.Windows.Forms.ImageList _busImageList;
        private System.Windows.Forms.ImageList _routeImageList;
    }
}
