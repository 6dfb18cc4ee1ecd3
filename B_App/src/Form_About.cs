/*
 * Shows an About dialog. InitializeComponent lays out fixed controls, and on load the version
 * label is replaced with the assembly version that Form_Main holds. Each link label and button
 * passes a fixed address to GoTo, which hands it to the Windows shell to open with the default
 * program.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace B_App
{
    /// <summary>
    /// A fixed-size dialog with no minimise or maximise box and no taskbar entry, centred on its
    /// parent. Its only actions open fixed addresses.
    /// </summary>
    public class Form_About : Form
    {
        private IContainer components = null;
        private Label label1;
        private Label labelVersion;
        private PictureBox pictureBox1;
        private LinkLabel linkWebSite;
        private LinkLabel linkEMail;
        private Button buttOnlineHelp;
        private Button buttHowTo;
        private Label label2;
        private Button buttCheckVer;

        public Form_About()
        {
            // This must run first. It creates labelVersion and subscribes OnLoad to Load, so
            // without it the version would never be filled in.
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer container's components only on an explicit dispose, then lets the
        /// base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places each control at fixed pixel positions in a 181 by 300 client area and wires each
        /// click to its handler. Layout is suspended until the end so it is computed once.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_About));
            this.label1 = new Label();
            this.labelVersion = new Label();
            this.pictureBox1 = new PictureBox();
            this.linkWebSite = new LinkLabel();
            this.linkEMail = new LinkLabel();
            this.buttOnlineHelp = new Button();
            this.buttHowTo = new Button();
            this.label2 = new Label();
            this.buttCheckVer = new Button();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(30, 73);
            this.label1.Name = "label1";
            this.label1.Size = new Size(120, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "iGaming Blackjack";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.labelVersion.Location = new Point(68, 90);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(45, 16);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "1.0.0.0";
            this.labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImageLocation = "";
            this.pictureBox1.Location = new Point(65, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(50, 49);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // linkWebSite
            // 
            this.linkWebSite.AutoSize = true;
            this.linkWebSite.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkWebSite.Location = new Point(35, 131);
            this.linkWebSite.Name = "linkWebSite";
            this.linkWebSite.Size = new Size(110, 13);
            this.linkWebSite.TabIndex = 3;
            this.linkWebSite.TabStop = true;
            this.linkWebSite.Text = "www.cardtools.example";
            this.linkWebSite.TextAlign = ContentAlignment.MiddleCenter;
            this.linkWebSite.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkClickWebSite);
            // 
            // linkEMail
            // 
            this.linkEMail.AutoSize = true;
            this.linkEMail.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkEMail.Location = new Point(36, 147);
            this.linkEMail.Name = "linkEMail";
            this.linkEMail.Size = new Size(108, 13);
            this.linkEMail.TabIndex = 4;
            this.linkEMail.TabStop = true;
            this.linkEMail.Text = "support@cardtools.example";
            this.linkEMail.TextAlign = ContentAlignment.MiddleCenter;
            this.linkEMail.LinkClicked += new LinkLabelLinkClickedEventHandler(this.LinkClickEMail);
            // 
            // buttOnlineHelp
            // 
            this.buttOnlineHelp.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttOnlineHelp.Location = new Point(23, 176);
            this.buttOnlineHelp.Name = "buttOnlineHelp";
            this.buttOnlineHelp.Size = new Size(134, 33);
            this.buttOnlineHelp.TabIndex = 5;
            this.buttOnlineHelp.Text = "Online Help";
            this.buttOnlineHelp.UseVisualStyleBackColor = true;
            this.buttOnlineHelp.Click += new EventHandler(this.ClickOnlineHelp);
            // 
            // buttHowTo
            // 
            this.buttHowTo.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttHowTo.Location = new Point(23, 215);
            this.buttHowTo.Name = "buttHowTo";
            this.buttHowTo.Size = new Size(134, 33);
            this.buttHowTo.TabIndex = 6;
            this.buttHowTo.Text = "HowTo Video";
            this.buttHowTo.UseVisualStyleBackColor = true;
            this.buttHowTo.Click += new EventHandler(this.ClickHowToVideo);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(33, 115);
            this.label2.Name = "label2";
            this.label2.Size = new Size(115, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Copyright Example Software";
            this.label2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // buttCheckVer
            // 
            this.buttCheckVer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buttCheckVer.Location = new Point(23, 253);
            this.buttCheckVer.Name = "buttCheckVer";
            this.buttCheckVer.Size = new Size(134, 33);
            this.buttCheckVer.TabIndex = 7;
            this.buttCheckVer.Text = "Check for New Version";
            this.buttCheckVer.UseVisualStyleBackColor = true;
            this.buttCheckVer.Click += new EventHandler(this.ClickCheckVer);
            // 
            // Form_About
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(181, 300);
            this.Controls.Add(this.buttCheckVer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttHowTo);
            this.Controls.Add(this.buttOnlineHelp);
            this.Controls.Add(this.linkEMail);
            this.Controls.Add(this.linkWebSite);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_About";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.Load += new EventHandler(this.OnLoad);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Runs on Load, so the placeholder version text set in InitializeComponent is replaced
        /// before the dialog is shown.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
        {
            // Reads a static field, so no reference to the main form is needed, but Form_Main must
            // have set it before this dialog loads.
            labelVersion.Text = Form_Main.m_AssemblyVersion;
        }

        /// <summary>
        /// Process.Start with a bare string lets the shell choose the default handler, such as a
        /// browser or mail client. Any exception, for example a missing handler, is shown in a
        /// message box instead of escaping the click handler.
        /// </summary>
        private void GoTo(string link)
        {
            try
            {
                Process.Start(link);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void LinkClickWebSite(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the same text the link shows, with no scheme, unlike the button handlers,
            // which pass full http addresses.
            GoTo("www.cardtools.example");
        }

        private void LinkClickEMail(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The mailto scheme makes the shell open the default mail client with the address
            // filled in.
            GoTo("mailto:support@cardtools.example");
        }

        /// <summary>
        /// Each button handler differs only in the page it passes to GoTo.
        /// </summary>
        private void ClickOnlineHelp(object sender, EventArgs e)
        {
            GoTo("http://www.cardtools.example/blackjack_manual.htm");
        }

        private void ClickHowToVideo(object sender, EventArgs e)
        {
            GoTo("http://www.cardtools.example/blackjack_howto_video.htm");
        }

        private void ClickCheckVer(object sender, EventArgs e)
        {
            // This only opens the download page in the browser, and no version comparison happens
            // here.
            GoTo("http://www.cardtools.example/blackjack_download.htm");
        }
    }
}
