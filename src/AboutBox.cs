/*
 * Builds a fixed-size version dialog centred on its parent; the constructor runs
 * InitializeComponent first so versionLabel exists before it shows the running assembly's version.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace CreateMaterial
{
    /// <summary>
    /// バージョン情報を表示するダイアログ
    /// </summary>
    class AboutBox : Form
    {
        private Label productNameLabel;
        private Label versionLabel;
        private Button okButton;

        public AboutBox()
        {
            InitializeComponent();
            // バージョンはアセンブリ（csproj の Version）から読む
            versionLabel.Text = "バージョン " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void InitializeComponent()
        {
            productNameLabel = new Label() { AutoSize = true, Location = new Point(24, 20), Name = "productNameLabel", Size = new Size(65, 12), TabIndex = 0, Text = "斑模様作成" };
            versionLabel = new Label() { AutoSize = true, Location = new Point(24, 44), Name = "versionLabel", Size = new Size(53, 12), TabIndex = 1, Text = "バージョン" };
            okButton = new Button() { DialogResult = DialogResult.OK, Location = new Point(152, 72), Name = "okButton", Size = new Size(75, 23), TabIndex = 2, Text = "OK", UseVisualStyleBackColor = true };

            SuspendLayout();
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(240, 107);
            Controls.Add(productNameLabel);
            Controls.Add(versionLabel);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBox";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "バージョン情報";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
