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
	}
}
