using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ElriBex.ChartControl;
using ElriBex.ChartControl.Connectors;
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
		Form form = new Form();
		ChartControl chart = new ChartControl();

		public ChartControlTests()
		{
			form.ClientSize = new Size(400, 300);
			chart.Dock = DockStyle.Fill;
			form.Controls.Add(chart);
			form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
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

		Bitmap Snapshot()
		{
			string file = Path.GetTempFileName();
			chart.saveImageToFile(file);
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
				Assert.Equal(Color.Black.ToArgb(), image.GetPixel(140, 35).ToArgb());
				Assert.Equal(SystemColors.Window.ToArgb(), image.GetPixel(140, 100).ToArgb());
			}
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
			chart.SaveToXML(file, types);

			chart.LoadFromXML(file, types);

			Node loadedA = chart.NodeList.FindNode("A");
			Node loadedA1 = chart.NodeList.FindNode("A1");
			Assert.NotSame(a, loadedA);
			Assert.Equal(2, chart.NodeList.Count);
			Assert.Equal(new Point(25, 25), loadedA1.Location);
			Assert.Equal(new Size(30, 15), loadedA1.Size);
			Assert.Equal(Color.Blue.ToArgb(), loadedA.BackColor.ToArgb());
			Connector loadedC = chart.ConnectorList.FindConnector("C1");
			Assert.Same(loadedA, loadedC.From);
			Assert.Same(chart.NodeList.FindNode("B"), loadedC.To);
			Assert.Same(loadedA, loadedA1.Parent);

			// 子をドラッグすると親ごと動く
			Press(MouseButtons.Left, 30, 30);
			Move(MouseButtons.Left, 80, 70);
			Release(MouseButtons.Left, 80, 70);
			Assert.Equal(new Point(70, 60), loadedA.Location);
			Assert.Equal(new Point(75, 65), loadedA1.Location);

			SaveObject so = new SaveObject();
			so.readXml(file, types);
			chart.LoadFromSaveObject(so);
			Assert.Same(chart.NodeList.FindNode("A"), chart.NodeList.FindNode("A1").Parent);
			File.Delete(file);
		}
	}
}
