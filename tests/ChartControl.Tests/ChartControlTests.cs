/*
 * Tests ChartControl jobs: drawing, zoom, selection, drag, resize, connect mode, area select,
 * hover, save/load, print and image export. Each test gets a fresh 400x300 form and chart. Mouse
 * input is fed in by calling the control's mouse handlers directly with built MouseEventArgs.
 * Pixel checks read either the image the control saves (Snapshot) or DrawToBitmap for the scaled
 * view. Nodes made by AddNode are 60x30, so A at (20,20) spans x 20–80 and y 20–50, and B at
 * (200,20) spans x 200–260.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElriBex.ChartControl.Connectors;
using ElriBex.ChartControl.DrawGraphics;
using ElriBex.ChartControl.Events;
using ElriBex.ChartControl.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElriBex.ChartControl.Tests
{
	/// <summary>
	/// Form に載せた ChartControl を通したジョブのテスト
	/// </summary>
	public class ChartControlTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new class instance per test, so these fields give each test its own form
		/// and chart.
		/// </summary>
		Form form = new Form();
		ChartControl chart = new ChartControl();

		public ChartControlTests()
		{
			form.ClientSize = new Size(400, 300);
			chart.Dock = DockStyle.Fill;
			form.Controls.Add(chart);
			// Showing the form and pumping messages gives the chart its handle and docked size
			// before any test reads Width, Height or ClientSize.
			form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			// Disposing the form also disposes the chart it contains.
			form.Dispose();
		}

		Node AddNode(string id, int x, int y)
		{
			Node node = new Node(id);
			node.Location = new Point(x, y);
			node.Size = new Size(60, 30);
			chart.NodeList.Add(node);
			return node;
		}

		void Press(MouseButtons button, int x, int y)
		{
			// Coordinates are control pixels; press and release pass a click count of 1, and moves
			// pass 0.
			chart.OnMouseDown(chart, new MouseEventArgs(button, 1, x, y, 0));
		}

		void Move(MouseButtons button, int x, int y)
		{
			chart.OnMouseMove(chart, new MouseEventArgs(button, 0, x, y, 0));
		}

		void Release(MouseButtons button, int x, int y)
		{
			chart.OnMouseUp(chart, new MouseEventArgs(button, 1, x, y, 0));
		}

		void Click(int x, int y)
		{
			// A press and release at one point is a click; J8 shows that no area selection
			// results.
			Press(MouseButtons.Left, x, y);
			Release(MouseButtons.Left, x, y);
		}

		Bitmap Snapshot()
		{
			string file = Path.GetTempFileName();
			chart.saveImageToFile(file);
			// A Bitmap loaded from a file keeps that file locked, so a copy is returned and the
			// temp file can be deleted first.
			using(Bitmap saved = new Bitmap(file))
			{
				Bitmap copy = new Bitmap(saved);
				File.Delete(file);
				return copy;
			}
		}

		[Fact]
		public void J1_UpdateDrawsConnectorBetweenFacingEdges()
		{
			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			chart.ConnectorList.Add(new Connector("C1", a, b));

			chart.Update();

			using(Bitmap image = Snapshot())
			{
				// A's right edge at x 80 and B's left edge at x 200 share the centre line y 35, so
				// (140,35) lies on the connector and (140,100) stays background.
				Assert.Equal(Color.Black.ToArgb(), image.GetPixel(140, 35).ToArgb());
				Assert.Equal(SystemColors.Window.ToArgb(), image.GetPixel(140, 100).ToArgb());
			}
		}

		[Fact]
		public void J2_DrawScaleIsClampedShrinksThePictureAndScalesMousePoints()
		{
			// DrawScale is clamped to 0.25–1, so 0.1 becomes 0.25 and 2 becomes 1.
			chart.DrawScale = 0.1f;
			Assert.Equal(0.25f, chart.DrawScale);
			chart.DrawScale = 2f;
			Assert.Equal(1f, chart.DrawScale);

			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			chart.ConnectorList.Add(new Connector("C1", a, b));
			chart.DrawScale = 0.5f;
			chart.Update();
			using(Bitmap screen = new Bitmap(chart.Width, chart.Height))
			{
				chart.DrawToBitmap(screen, new Rectangle(Point.Empty, chart.Size));
				// At scale 0.5 the line's point (140,35) is drawn near (70,17), and the unscaled
				// spot shows background.
				Assert.NotEqual(SystemColors.Window.ToArgb(), screen.GetPixel(70, 17).ToArgb());
				Assert.Equal(SystemColors.Window.ToArgb(), screen.GetPixel(140, 35).ToArgb());
			}

			Node clicked = null;
			chart.NodeClick += (sender, e) => clicked = e.Node;
			// Mouse points are divided by the scale: (110,15) becomes (220,30), which is inside B.
			Click(110, 15);
			Assert.Same(b, clicked);
			Assert.True(b.Selected);

			// 描画先が描画元より大きいとき、縮めた絵の外は描画先の全体が灰色
			GraphicsManager manager = new GraphicsManager();
			manager.CreateBuffer(null, 100, 100);
			manager.g.Clear(Color.Red);
			using(Bitmap screen = new Bitmap(300, 200))
			{
				using(Graphics g = Graphics.FromImage(screen))
					manager.Draw(g, new Rectangle(0, 0, 300, 200), new Rectangle(0, 0, 100, 100), 0.5f);
				Assert.Equal(Color.Red.ToArgb(), screen.GetPixel(20, 20).ToArgb());
				Assert.Equal(Color.LightGray.ToArgb(), screen.GetPixel(80, 20).ToArgb());
				Assert.Equal(Color.LightGray.ToArgb(), screen.GetPixel(200, 150).ToArgb());
			}
		}

		[Fact]
		public void J3_ClickSelectsThatNodeAloneAndClearsConnectors()
		{
			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			Connector con = new Connector("C1", a, b);
			chart.ConnectorList.Add(con);
			a.Selected = true;
			con.Selected = true;
			Node selected = null, clicked = null;
			chart.NodeSelect += (sender, e) => selected = e.Node;
			chart.NodeClick += (sender, e) => clicked = e.Node;

			Press(MouseButtons.Left, 210, 30);
			// NodeSelect fires on press, and NodeClick waits for the release.
			Assert.Same(b, selected);
			Assert.Null(clicked);
			Release(MouseButtons.Left, 210, 30);

			Assert.Same(b, clicked);
			Assert.True(b.Selected);
			Assert.False(a.Selected);
			// Clicking B leaves it the only selected node and clears the selected connector.
			Assert.False(con.Selected);
		}

		[Fact]
		public void J4_DragMovesSelectedNodesAndRaisesDragDrop()
		{
			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			Node a1 = new Node("A1");
			a1.Location = new Point(25, 25);
			a1.Size = new Size(20, 10);
			a.AddChild(a1);
			NodeDragDropEventArgs drop = null;
			NodeMultiDragDropEventArgs multi = null;
			chart.NodeDragDrop += (sender, e) => drop = e;
			chart.NodeMultiDrag += (sender, e) => multi = e;

			// The press is inside A but outside A1 (x 25–45, y 25–35). The net move of +200 takes
			// A from (20,20) to (220,20) and A1 with it. The release at (250,40) is over B, so B
			// is the drop target.
			Press(MouseButtons.Left, 50, 40);
			Move(MouseButtons.Left, 150, 40);
			Move(MouseButtons.Left, 250, 40);
			Release(MouseButtons.Left, 250, 40);

			Assert.Equal(new Point(220, 20), a.Location);
			Assert.Equal(new Point(225, 25), a1.Location);
			Assert.Same(a, drop.FromNode);
			Assert.Same(b, drop.ToNode);
			// NodeMultiDrag is raised only when more than one node is selected and dragged.
			Assert.Null(multi);

			// 複数選択のドラッグ
			b.Selected = true;
			// A now spans x 220–280, so (207,30) hits B. A is still selected from the first drag
			// and B is set by hand, so both move down by 100.
			Press(MouseButtons.Left, 207, 30);
			Move(MouseButtons.Left, 207, 130);
			Release(MouseButtons.Left, 207, 130);

			Assert.Equal(new Point(220, 120), a.Location);
			Assert.Equal(new Point(200, 120), b.Location);
			Assert.Equal(new[] { a, b }, multi.DragList.ToArray());
		}

		[Fact]
		public void J5_DragNearTheCornerResizesDownToMinimumSize()
		{
			Node a = AddNode("A", 20, 20);
			NodeResizeEventArgs resized = null;
			chart.NodeResize += (sender, e) => resized = e;

			// (78,48) lies in both A's right and bottom resize bands, so dragging it by (22,22)
			// grows A from 60x30 to 80x50 while its location stays put.
			Press(MouseButtons.Left, 78, 48);
			Move(MouseButtons.Left, 100, 70);

			Assert.Equal(new Size(80, 50), a.Size);
			Assert.Equal(new Point(20, 20), a.Location);
			Assert.Equal(new Size(60, 30), resized.BeforeSize);
			Assert.Equal(new Size(80, 50), resized.AfterSize);
			Assert.Equal(Cursors.SizeNWSE, Cursor.Current);

			// Dragging past the top-left would make the size negative, and it is held at
			// MinimumSize.
			Move(MouseButtons.Left, 25, 25);
			Release(MouseButtons.Left, 25, 25);
			Assert.Equal(a.MinimumSize, a.Size);
		}

		[Fact]
		public void J6_ConnectModeDragRaisesAddConnectOnlyOverAnotherNode()
		{
			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			chart.ConnectMode = true;
			int raised = 0;
			AddConnectorEventArgs added = null;
			chart.AddConnect += (sender, e) => { raised++; added = e; };

			Press(MouseButtons.Left, 30, 30);
			Move(MouseButtons.Left, 150, 100);
			// During a connect drag a line in RGB (255,204,0) runs from the press point to the
			// mouse; (90,65) is the midpoint of (30,30) and (150,100).
			using(Bitmap image = Snapshot())
				Assert.Equal(Color.FromArgb(255, 204, 0).ToArgb(), image.GetPixel(90, 65).ToArgb());
			Release(MouseButtons.Left, 210, 30);

			// Releasing over B raises AddConnect once with A and B, and A is not moved as in a
			// normal drag.
			Assert.Equal(1, raised);
			Assert.Same(a, added.From);
			Assert.Same(b, added.To);
			Assert.Equal(new Point(20, 20), a.Location);

			Press(MouseButtons.Left, 30, 30);
			// Releasing over empty space, or back over A, raises AddConnect again neither time.
			Release(MouseButtons.Left, 300, 200);
			Press(MouseButtons.Left, 30, 30);
			Release(MouseButtons.Left, 40, 35);
			Assert.Equal(1, raised);
		}

		[Fact]
		public void J7_ClickOnALineSelectsIt()
		{
			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			Connector con = new Connector("C1", a, b);
			chart.ConnectorList.Add(con);
			chart.Update();
			Connector clicked = null;
			chart.ConnectorClick += (sender, e) => clicked = e.Connector;

			// (140,37) is 2 px from the line at y 35, inside the hit distance, so the connector is
			// clicked and then drawn red.
			Click(140, 37);

			Assert.Same(con, clicked);
			Assert.True(con.Selected);
			using(Bitmap image = Snapshot())
				Assert.Equal(Color.Red.ToArgb(), image.GetPixel(140, 35).ToArgb());
		}

		[Fact]
		public void J8_DragOnEmptySpaceSelectsAnAreaAndAClickRaisesChartClick()
		{
			AddNode("A", 20, 20);
			int areas = 0, clicks = 0;
			Rectangle area = Rectangle.Empty;
			chart.AreaSelect += (sender, e) => { areas++; area = e.SelectArea; };
			chart.ChartClick += (sender, e) => clicks++;

			// Dragging from empty space up and left draws only the rectangle's outline, so the
			// corner (300,200) is drawn and the inside (320,230) stays background.
			Press(MouseButtons.Left, 350, 260);
			Move(MouseButtons.Left, 300, 200);
			using(Bitmap image = Snapshot())
			{
				Assert.NotEqual(SystemColors.Window.ToArgb(), image.GetPixel(300, 200).ToArgb());
				Assert.Equal(SystemColors.Window.ToArgb(), image.GetPixel(320, 230).ToArgb());
			}
			Release(MouseButtons.Left, 300, 200);

			// The reported area is normalised, giving left/top (300,200), size 50x60, and the drag
			// raises no ChartClick.
			Assert.Equal(new Rectangle(300, 200, 50, 60), area);
			Assert.Equal(0, clicks);

			// A click without movement raises ChartClick, and no second AreaSelect.
			Click(300, 200);
			Assert.Equal(1, clicks);
			Assert.Equal(1, areas);
		}

		[Fact]
		public void J9_HoverRaisesEnterOnceAndLeave()
		{
			Node a = AddNode("A", 20, 20);
			int enters = 0;
			Node entered = null, left = null;
			chart.NodeEnter += (sender, e) => { enters++; entered = e.Node; };
			chart.NodeLeave += (sender, e) => left = e.LeaveNode;

			// Moves with no button count as hover: a second point inside A does not repeat
			// NodeEnter.
			Move(MouseButtons.None, 30, 30);
			Move(MouseButtons.None, 35, 35);
			Assert.Equal(1, enters);
			Assert.Same(a, entered);
			Assert.Null(left);

			Move(MouseButtons.None, 150, 150);
			// Leaving A for empty space raises NodeLeave with A as LeaveNode.
			Assert.Same(a, left);
		}

		[Fact]
		public void J10_SaveAndLoadBringBackNodesConnectorsAndParentLinks()
		{
			Node a = AddNode("A", 20, 20);
			Node b = AddNode("B", 200, 20);
			a.BackColor = Color.Blue;
			Node a1 = new Node("A1");
			a1.Location = new Point(25, 25);
			a1.Size = new Size(30, 15);
			a.AddChild(a1);
			chart.ConnectorList.Add(new Connector("C1", a, b));
			chart.Update();
			string file = Path.GetTempFileName();
			Type[] types = { typeof(Node), typeof(Connector) };
			// Only the same type array written with can read the file back; this test uses plain
			// Node.
			chart.SaveToXML(file, types);

			chart.LoadFromXML(file, types);

			Node loadedA = chart.NodeList.FindNode("A");
			Node loadedA1 = chart.NodeList.FindNode("A1");
			Assert.NotSame(a, loadedA);
			// NodeList counts only the two top-level nodes, while FindNode also reaches the child
			// A1.
			Assert.Equal(2, chart.NodeList.Count);
			Assert.Equal(new Point(25, 25), loadedA1.Location);
			Assert.Equal(new Size(30, 15), loadedA1.Size);
			Assert.Equal(Color.Blue.ToArgb(), loadedA.BackColor.ToArgb());
			Connector loadedC = chart.ConnectorList.FindConnector("C1");
			// The loaded connector's ends are the loaded node objects themselves, not copies.
			Assert.Same(loadedA, loadedC.From);
			Assert.Same(chart.NodeList.FindNode("B"), loadedC.To);
			Assert.Same(loadedA, loadedA1.Parent);

			// 子をドラッグすると親ごと動く
			Press(MouseButtons.Left, 30, 30);
			Move(MouseButtons.Left, 80, 70);
			Release(MouseButtons.Left, 80, 70);
			Assert.Equal(new Point(70, 60), loadedA.Location);
			Assert.Equal(new Point(75, 65), loadedA1.Location);

			// Reading a SaveObject and loading it into the chart separately restores the parent
			// link as LoadFromXML does.
			SaveObject so = new SaveObject();
			so.readXml(file, types);
			chart.LoadFromSaveObject(so);
			Assert.Same(chart.NodeList.FindNode("A"), chart.NodeList.FindNode("A1").Parent);
			File.Delete(file);
		}

		/// <summary>印刷で自分を塗るノード</summary>
		class PrintedNode : Node
		{
			public override void Print(Graphics g, float magnification)
			{
				// Fills before base.Print, so the fill shows at (30,30) unless the base output
				// covers it.
				g.FillRectangle(Brushes.Blue, new Rectangle(Location, Size));
				base.Print(g, magnification);
			}
		}

		[Fact]
		public void J11_PrintDrawsOntoThePageAndSaveImageWritesTheBuffer()
		{
			PrintedNode a = new PrintedNode();
			a.ID = "A";
			a.Location = new Point(20, 20);
			a.Size = new Size(60, 30);
			chart.NodeList.Add(a);
			Node b = AddNode("B", 200, 20);
			chart.ConnectorList.Add(new Connector("C1", a, b));
			chart.Update();

			using(Bitmap page = new Bitmap(400, 300))
			{
				using(Graphics g = Graphics.FromImage(page))
					chart.print(g, 1f);
				Assert.Equal(Color.Black.ToArgb(), page.GetPixel(140, 35).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(30, 30).ToArgb());
			}

			string file = Path.GetTempFileName();
			// The temp file ends in .tmp, yet the saved image is PNG and matches the client size.
			chart.saveImageToFile(file);
			using(Image saved = Image.FromFile(file))
			{
				Assert.Equal(System.Drawing.Imaging.ImageFormat.Png, saved.RawFormat);
				Assert.Equal(chart.ClientSize, saved.Size);
			}
			File.Delete(file);
		}

		[Fact]
		public void LoadFromXMLOfAMissingFileThrowsIOException()
		{
			// A missing file surfaces as an IOException, which is what the example's Load item
			// catches.
			Assert.Throws<IOException>(() => chart.LoadFromXML(Path.Combine(Path.GetTempPath(), "no-such-chart.xml"), new[] { typeof(Node) }));
		}
	}
}
