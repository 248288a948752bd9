/*
 * Builds a sample chart and runs it in a window. The chart holds three BoxNode boxes and two
 * connectors, and A has a child box. A menu toggles connect mode and half zoom, and it saves,
 * loads and exports an image. Save and load use the same file and the same type array. The image
 * goes to that path with a .png extension. New connectors come from the AddConnect handler, which
 * picks the first free "C" + number ID.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElriBex.ChartControl.Connectors;
using ElriBex.ChartControl.Nodes;

namespace ElriBex.ChartControl.Example
{
	/// <summary>
	/// 自分を描く例のノード
	/// </summary>
	public class BoxNode : Node
	{
		/// <summary>XmlSerializer 用のコンストラクタ</summary>
		public BoxNode(){}

		/// <summary>ID、位置と大きさを指定するコンストラクタ</summary>
		public BoxNode(string id, int x, int y, int width, int height) : base(id)
		{
			Location = new Point(x, y);
			Size = new Size(width, height);
		}

		/// <summary>
		/// 背景（選択中は選択色）、枠と ID を描き、子を描く
		/// </summary>
		public override void Draw(Graphics g)
		{
			// The fill and the border share this rectangle, so both follow Location and Size as
			// they are at draw time.
			Rectangle rect = new Rectangle(Location, Size);
			// A selected box is filled with SelectedColor in place of BackColor, which is how
			// selection shows on this node type.
			using(Brush back = new SolidBrush(Selected ? SelectedColor : BackColor))
				g.FillRectangle(back, rect);
			using(Pen pen = new Pen(ForeColor))
				g.DrawRectangle(pen, rect);
			using(Brush text = new SolidBrush(ForeColor))
				g.DrawString(ID, SystemFonts.DefaultFont, text, Location);
			// Called last, so whatever the base draws, such as the children, lands on top of this
			// box.
			base.Draw(g);
		}
	}

	/// <summary>
	/// ChartControl を載せたフォームを開く例
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Windows Forms needs the UI thread to be single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// The first argument, if given, is the chart file; otherwise it is chart.xml in the
			// working directory, and chart.png sits beside it.
			string file = args.Length > 0 ? args[0] : "chart.xml";
			// Save and load both get this array, so any other node class put into the chart must
			// be listed here as well.
			Type[] types = { typeof(BoxNode), typeof(Connector) };

			ChartControl chart = new ChartControl();
			chart.Dock = DockStyle.Fill;
			BoxNode a = new BoxNode("A", 40, 40, 100, 50);
			BoxNode b = new BoxNode("B", 300, 40, 100, 50);
			BoxNode c = new BoxNode("C", 300, 220, 100, 50);
			// Child coordinates are chart coordinates, not offsets, so A1 at (50,60) sits 10 right
			// and 20 down inside A at (40,40).
			a.AddChild(new BoxNode("A1", 50, 60, 40, 20));
			chart.NodeList.Add(a);
			chart.NodeList.Add(b);
			chart.NodeList.Add(c);
			chart.ConnectorList.Add(new Connector("C1", a, b));
			chart.ConnectorList.Add(new Connector("C2", b, c));

			//コネクタ追加は呼び出し側の仕事
			int next = 3;
			chart.AddConnect += (sender, e) =>
			{
				while(chart.ConnectorList.FindConnector("C" + next) != null) next++;
				chart.ConnectorList.Add(new Connector("C" + next, e.From, e.To));
				// Without Update the new connector would not appear in the picture until something
				// else redraws.
				chart.Update();
			};

			ToolStripMenuItem menu = new ToolStripMenuItem("Chart");
			menu.DropDownItems.Add(Item("Connect mode", Keys.Control | Keys.K, item =>
			{
				// The item does not check itself on click, so each handler flips Checked and reads
				// it back.
				item.Checked = !item.Checked;
				chart.ConnectMode = item.Checked;
			}));
			menu.DropDownItems.Add(Item("Zoom 50%", Keys.Control | Keys.H, item =>
			{
				item.Checked = !item.Checked;
				// Switches between half and full size; the control clamps DrawScale to 0.25–1.
				chart.DrawScale = item.Checked ? 0.5f : 1f;
				chart.Update();
			}));
			menu.DropDownItems.Add(Item("Save", Keys.Control | Keys.S, item => chart.SaveToXML(file, types)));
			menu.DropDownItems.Add(Item("Load", Keys.Control | Keys.O, item =>
			{
				//ファイルが無ければライブラリのメッセージを見せ、チャートはそのまま
				try
				{
					// A successful load replaces the chart's nodes and connectors with new objects
					// read from the file.
					chart.LoadFromXML(file, types);
				}
				catch(IOException ex)
				{
					MessageBox.Show(ex.Message);
				}
			}));
			// Writes a PNG of the control's client area, e.g. chart.xml gives chart.png.
			menu.DropDownItems.Add(Item("Save image", Keys.Control | Keys.I,
				item => chart.saveImageToFile(Path.ChangeExtension(file, ".png"))));
			MenuStrip strip = new MenuStrip();
			strip.Items.Add(menu);

			Form form = new Form();
			form.Text = "ChartControl";
			form.ClientSize = new Size(600, 400);
			// The fill-docked chart is added before the strip so that the strip takes the top edge
			// and the chart gets the rest; in the other order the chart would lie under the menu.
			form.Controls.Add(chart);
			form.Controls.Add(strip);
			form.MainMenuStrip = strip;
			Application.Run(form);
		}

		/// <summary>
		/// ショートカットキー付きのメニュー項目を作る
		/// </summary>
		static ToolStripMenuItem Item(string text, Keys keys, Action<ToolStripMenuItem> click)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.ShortcutKeys = keys;
			// The lambda captures item, so each click handler gets its own menu item and can
			// change its Checked state; the shortcut keys raise the same Click.
			item.Click += (sender, e) => click(item);
			return item;
		}
	}
}
