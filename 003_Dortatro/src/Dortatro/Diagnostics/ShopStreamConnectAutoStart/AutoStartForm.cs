/*
 * Supplies a form that never becomes visible. SetVisibleCore forces false, and the form is also
 * transparent, disabled, without icon and off the taskbar.
 */
namespace Dortatro.Diagnostics.ShopStreamConnectAutoStart
{
    using MJ3RfOIspXfqtcIaQs;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class AutoStartForm : Form
    {
        private IContainer components;

        public AutoStartForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Whatever value is requested, false is passed on, so Show or Visible = true leave the
        /// form hidden.
        /// </summary>
        protected override void SetVisibleCore(bool value) => base.SetVisibleCore(false);

        /// <summary>
        /// The components container is only disposed when it was assigned.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CausesValidation = false;
            base.ClientSize = new Size(116, 22);
            base.ControlBox = false;
            this.Enabled = false;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = ResourceStrings.cofiUf3FyP(994);
            base.Opacity = 0.0;
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = ResourceStrings.cofiUf3FyP(994);
            this.ResumeLayout(false);
        }
    }
}
