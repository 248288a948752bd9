/*
 * Checks Connector and ConnectorList rules with no form. Connection points come from
 * figureConnectPt on a fixed 60x30 rectangle at the origin. Hit testing uses the point-to-segment
 * distance and LineWidth. ConflictCount offsets a connector, getOtherNode gives the other end, and
 * removal and selection work by ID or by object. Every node made here is 60x30.
 */
using System.Drawing;
using ElriBex.ChartControl.Connectors;
using ElriBex.ChartControl.Nodes;
using Xunit;

namespace ElriBex.ChartControl.Tests
{
	/// <summary>
	/// Connector と ConnectorList の規則のテスト
	/// </summary>
	public class ConnectorTests
	{
		static Node MakeNode(string id, int x, int y)
		{
			Node node = new Node(id);
			node.Location = new Point(x, y);
			node.Size = new Size(60, 30);
			return node;
		}

		static void AssertConnectPoints(Rectangle rec2, Point expected1, Point expected2)
		{
			// Both points start at (-1,-1), so a value the call leaves unset shows in the assert.
			Point pt1 = new Point(-1, -1), pt2 = new Point(-1, -1);
			Connector.figureConnectPt(new Rectangle(0, 0, 60, 30), rec2, ref pt1, ref pt2);
			Assert.Equal(expected1, pt1);
			Assert.Equal(expected2, pt2);
		}

		/// <summary>
		/// Points sit at edge centres: bottom (30,30) to top (30,100) for a box below, and right
		/// (60,15) to left (200,15) for a box beside.
		/// </summary>
		[Fact]
		public void FigureConnectPtJoinsTheFacingEdges()
		{
			// 上下
			AssertConnectPoints(new Rectangle(0, 100, 60, 30), new Point(30, 30), new Point(30, 100));
			// 左右
			AssertConnectPoints(new Rectangle(200, 0, 60, 30), new Point(60, 15), new Point(200, 15));
			// 斜め：なだらか、急
			AssertConnectPoints(new Rectangle(300, 60, 60, 30), new Point(60, 15), new Point(300, 75));
			// The offset picks the edges: (300,60) is more across than down, so the right and left
			// edges are used; (100,200) is more down than across, so the bottom and top are used.
			AssertConnectPoints(new Rectangle(100, 200, 60, 30), new Point(30, 30), new Point(130, 200));
		}

		[Fact]
		public void LineHitTestUsesTheDistanceToTheSegment()
		{
			Assert.Equal(3f, Connector.distFromPointToLine(new Point(0, 0), new Point(100, 0), new Point(50, 3)));
			// (150,0) lies past the segment's end, so it gets 1000 and not its true distance 50,
			// which makes it a miss.
			Assert.Equal(1000f, Connector.distFromPointToLine(new Point(0, 0), new Point(100, 0), new Point(150, 0)));

			Connector con = new Connector("C1", MakeNode("A", 0, 0), MakeNode("B", 200, 0));
			// The line runs from (60,15) to (200,15). With the default width, 3 px off hits and 5
			// px misses; with LineWidth 10, 7 px hits and 9 px misses.
			Assert.True(con.ConnectorContains(new Point(130, 18)));
			Assert.False(con.ConnectorContains(new Point(130, 20)));
			con.LineWidth = 10f;
			Assert.True(con.ConnectorContains(new Point(130, 22)));
			Assert.False(con.ConnectorContains(new Point(130, 24)));
		}

		[Fact]
		public void ConflictCountMovesALineOnTheSameEdgesApart()
		{
			Node a = MakeNode("A", 0, 0);
			Node b = MakeNode("B", 200, 0);
			ConnectorList list = new ConnectorList();
			Connector first = new Connector("C1", a, b);
			Connector second = new Connector("C2", a, b);
			second.ConflictCount = 1;
			list.Add(first);
			list.Add(second);

			list.initConnectPointList();

			Assert.Equal(new Point(60, 15), first.ConnectFromPoint);
			Assert.Equal(new Point(200, 15), first.ConnectToPoint);
			// ConflictCount 1 moves both ends of the second connector up 5 px, from y 15 to y 10,
			// so the two lines do not overlap.
			Assert.Equal(new Point(60, 10), second.ConnectFromPoint);
			Assert.Equal(new Point(200, 10), second.ConnectToPoint);

			// 幅0のノードには接続点が決まらないので、ずらさずにそのまま
			Connector third = new Connector("C3", a, new ZeroWidthNode());
			third.ConflictCount = 1;
			third.initConnectPoint();
			Assert.Equal(new Point(-1, -1), third.ConnectFromPoint);
		}

		/// <summary>幅0の大きさを返すノード</summary>
		class ZeroWidthNode : Node
		{
			/// <summary>
			/// The setter is ignored, so the width stays 0 and the MinimumSize clamp never applies.
			/// </summary>
			public override Size Size { get { return new Size(0, 30); } set {} }
		}

		[Fact]
		public void GetOtherNodeGivesTheOppositeEnd()
		{
			Node a = MakeNode("A", 0, 0);
			Node b = MakeNode("B", 200, 0);
			Connector con = new Connector("C1", a, b);

			Assert.Same(b, con.getOtherNode(a));
			Assert.Same(a, con.getOtherNode(b));
			// A node at neither end gives null.
			Assert.Null(con.getOtherNode(MakeNode("C", 0, 100)));
		}

		[Fact]
		public void RemoveAndRemoveAtRaiseDeleteConnector()
		{
			ConnectorList list = new ConnectorList();
			Connector first = new Connector("C1", MakeNode("A", 0, 0), MakeNode("B", 200, 0));
			Connector second = new Connector("C2", first.From, first.To);
			list.Add(first);
			list.Add(second);
			System.Collections.ArrayList deleted = new System.Collections.ArrayList();
			list.DeleteConnector += (sender, e) => deleted.Add(e.DeleteConnector);

			list.RemoveAt(0);
			list.Remove(second);

			// RemoveAt and Remove both raise DeleteConnector with the removed connector, in
			// removal order.
			Assert.Equal(new[] { first, second }, deleted.ToArray());
			Assert.Empty(list);
			Assert.Null(list.FindConnector("C1"));
		}

		[Fact]
		public void ToggleSelectConnectorSelectsThenClears()
		{
			ConnectorList list = new ConnectorList();
			Connector con = new Connector("C1", MakeNode("A", 0, 0), MakeNode("B", 200, 0));
			list.Add(con);

			// Toggling works by ID or by object, and FindSelectconnector likewise accepts either.
			list.toggleSelectConnector("C1");
			Assert.True(con.Selected);
			Assert.True(list.FindSelectconnector(con));

			list.toggleSelectConnector(con);
			Assert.False(con.Selected);
			Assert.False(list.FindSelectconnector("C1"));
		}
	}
}
