/*
 * Draws a fixed wiring chart for the debug connection. On each repaint, panel_Diagram_Paint lays
 * out two boxes of equal height, one at each side of the panel. For each row i it writes
 * LinkPins[i] in the left box and TargetPins[i] in the right box, then draws a blue line between
 * them. The dialog's only button serves as both the OK and the Cancel button.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// AT-Link与目标芯片的SWD连线示意图
    /// </summary>
    public class ATLinkConnectionDiagram : Form
    {
        /// <summary>
        /// LinkPins and TargetPins are paired by index and must stay the same length, because the
        /// paint loop indexes TargetPins with LinkPins' count.
        /// </summary>
        private static readonly string[] LinkPins = { "VCC", "SWDIO", "SWCLK", "RESET", "GND" };
        private static readonly string[] TargetPins = { "VDD", "PA13 (SWDIO)", "PA14 (SWCLK)", "NRST", "VSS" };

        public ATLinkConnectionDiagram()
        {
            InitializeComponent();
        }

        private void panel_Diagram_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int width = panel_Diagram.ClientSize.Width;
            int boxWidth = 120;
            int pitch = 32;
            int top = 40;
            // The box height is the title band plus one pitch per pin: 40 + 5 * 32 = 200 pixels.
            // The target box copies this height so the rows line up.
            Rectangle linkBox = new Rectangle(10, 10, boxWidth, top + LinkPins.Length * pitch);
            // The target box is anchored to the right edge of the panel, so widening the panel
            // lengthens the lines rather than moving the left box.
            Rectangle targetBox = new Rectangle(width - boxWidth - 10, 10, boxWidth, linkBox.Height);
            using (Font titleFont = new Font(Font, FontStyle.Bold))
            {
                g.DrawRectangle(Pens.Black, linkBox);
                g.DrawRectangle(Pens.Black, targetBox);
                g.DrawString("AT-Link", titleFont, Brushes.Black, linkBox.X + 8, linkBox.Y + 8);
                g.DrawString("AT32 MCU", titleFont, Brushes.Black, targetBox.X + 8, targetBox.Y + 8);
            }
            for (int i = 0; i < LinkPins.Length; i++)
            {
                // Row i is centred in its pitch. For i = 0 this gives 10 + 40 + 0 + 16 = 66, and
                // subtracting half the font height centres the text on the line.
                int y = linkBox.Y + top + i * pitch + pitch / 2;
                g.DrawString(LinkPins[i], Font, Brushes.Black, linkBox.X + 8, y - Font.Height / 2);
                g.DrawString(TargetPins[i], Font, Brushes.Black, targetBox.X + 8, y - Font.Height / 2);
                g.DrawLine(Pens.Blue, linkBox.Right, y, targetBox.Left, y);
            }
        }

        #region 窗体布局
        private Label label_Tip;
        private Panel panel_Diagram;
        private Button button_OK;

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ATLinkConnectionDiagram));
            this.label_Tip = new Label();
            this.panel_Diagram = new Panel();
            this.button_OK = new Button();
            this.SuspendLayout();
            resources.ApplyResources(this.label_Tip, "label_Tip");
            this.label_Tip.Name = "label_Tip";
            this.panel_Diagram.BackColor = Color.White;
            this.panel_Diagram.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(this.panel_Diagram, "panel_Diagram");
            this.panel_Diagram.Name = "panel_Diagram";
            this.panel_Diagram.Paint += new PaintEventHandler(this.panel_Diagram_Paint);
            resources.ApplyResources(this.button_OK, "button_OK");
            this.button_OK.DialogResult = DialogResult.OK;
            this.button_OK.Name = "button_OK";
            this.button_OK.UseVisualStyleBackColor = true;
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label_Tip);
            this.Controls.Add(this.panel_Diagram);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.Name = "ATLinkConnectionDiagram";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
