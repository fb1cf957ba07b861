/*
 * A borderless white splash window, centered on screen and kept off the taskbar, whose single
 * filling label shows the program name at 20 points in the default font family.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvroLin.SweetMagic {
	/// <summary>
	/// 【クラス名】SplashForm<br/>
	/// 【処　理　概　説】起動画面（枠なしの起動表示）<br/>
	/// </summary>
	public class SplashForm : Form {
		public SplashForm() {
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Font = new Font(SystemFonts.DefaultFont.FontFamily, 20F);
			label.Text = "SweetMagic";
			this.Controls.Add(label);
			this.BackColor = Color.White;
			this.ClientSize = new Size(360, 200);
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "SweetMagic";
		}
	}
}
