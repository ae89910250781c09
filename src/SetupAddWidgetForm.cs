/*
 * Builds its list from the SimulaSetupForm it is given, with one entry for each WidgetTypes value
 * that ContainWidget reports absent, named from Widget.Widget_Names. result is set only together
 * with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace SimulaDisplay
{
    /// <summary>
    /// Lists the area types that the editor does not hold yet. OK hands the chosen type back in
    /// result; with nothing chosen it does nothing.
    /// </summary>
    public class SetupAddWidgetForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Left at default(WidgetTypes) unless OK is pressed with an entry selected.
        /// </summary>
        public WidgetTypes result;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox lbWidgets;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public SetupAddWidgetForm(SimulaSetupForm setup)
        {
            InitializeComponent();
            foreach (WidgetTypes wt in Enum.GetValues(typeof(WidgetTypes)))
            {
                if (!setup.ContainWidget(wt))
                    lbWidgets.Items.Add(new WidgetItem(Widget.Widget_Names[(int)wt], wt));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            WidgetItem item = lbWidgets.SelectedItem as WidgetItem;
            if (item == null)
                return;
            result = item.id;
            // btnOK has no DialogResult of its own, so with nothing selected the dialog stays
            // open; setting it here closes a modal dialog.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbWidgets = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbWidgets
            // 
            this.lbWidgets.DisplayMember = "Name";
            this.lbWidgets.ItemHeight = 15;
            this.lbWidgets.Location = new System.Drawing.Point(12, 12);
            this.lbWidgets.Name = "lbWidgets";
            this.lbWidgets.Size = new System.Drawing.Size(236, 169);
            this.lbWidgets.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(52, 193);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 30);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(158, 193);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            // 
            // SetupAddWidgetForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 235);
            this.Controls.Add(this.lbWidgets);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetupAddWidgetForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加窗口";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
