/*
 * Checks Node and NodeList rules with no chart: point lookup with an exclusion list, deep Clone,
 * Add's type check, child search, removal, minimum size, resize bands and hidden children. Child
 * locations are given in the same coordinates as their parents.
 */
using System.Collections;
using System.Drawing;
using ElriBex.ChartControl.Nodes;
using Xunit;

namespace ElriBex.ChartControl.Tests
{
	/// <summary>
	/// Node と NodeList の規則のテスト
	/// </summary>
	public class NodeTests
	{
		static Node MakeNode(string id, int x, int y, int width, int height)
		{
			Node node = new Node(id);
			node.Location = new Point(x, y);
			node.Size = new Size(width, height);
			return node;
		}

		[Fact]
		public void ContainsListLeavesOutEveryNodeOfTheExceptList()
		{
			NodeList list = new NodeList();
			Node a = MakeNode("A", 0, 0, 60, 30);
			Node b = MakeNode("B", 100, 0, 60, 30);
			Node b1 = MakeNode("B1", 110, 5, 20, 10);
			b.AddChild(b1);
			list.Add(a);
			list.Add(b);

			// (150,20) is in B only, so excluding A and B leaves nothing. (115,10) is in both B1
			// and B, so with B1 excluded the lookup returns B.
			Assert.Same(b, list.ContainsList(new Point(150, 20), new ArrayList()));
			Assert.Null(list.ContainsList(new Point(150, 20), new ArrayList { a, b }));
			Assert.Same(b, list.ContainsList(new Point(115, 10), new ArrayList { b1 }));
		}

		[Fact]
		public void CloneCopiesTheNodeAndItsChildren()
		{
			Node a = MakeNode("A", 10, 20, 60, 30);
			a.BackColor = Color.Blue;
			a.AddChild(MakeNode("A1", 15, 25, 20, 10));

			// Clone copies the children as new objects, and each copied child's Parent is the new
			// copy.
			Node copy = (Node)a.Clone();

			Assert.Equal("A", copy.ID);
			Assert.Equal(new Point(10, 20), copy.Location);
			Assert.Equal(new Size(60, 30), copy.Size);
			Assert.Equal(Color.Blue, copy.BackColor);
			Node copy1 = (Node)copy.Child[0];
			Assert.NotSame(a.Child[0], copy1);
			Assert.Equal("A1", copy1.ID);
			Assert.Equal(new Point(15, 25), copy1.Location);
			Assert.Same(copy, copy1.Parent);
		}

		[Fact]
		public void NodeListAddTakesNodesOnlyAndFindNodeSearchesChildren()
		{
			NodeList list = new NodeList();
			Node a = MakeNode("A", 0, 0, 60, 30);
			Node a1 = MakeNode("A1", 5, 5, 20, 10);
			a.AddChild(a1);
			list.Add(a);

			// Add rejects anything that is not a Node and leaves the list with its one item.
			Assert.Throws<System.NotSupportedException>(() => list.Add("A2"));
			Assert.Single(list);
			Assert.Same(a1, list.FindNode("A1"));
			Assert.Null(list.FindNode("B"));
		}

		[Fact]
		public void RemoveTakesAChildFromItsParentAndRemoveAtDropsTheID()
		{
			NodeList list = new NodeList();
			Node a = MakeNode("A", 0, 0, 60, 30);
			Node a1 = MakeNode("A1", 5, 5, 20, 10);
			a.AddChild(a1);
			list.Add(a);

			// Removing a child detaches it from its parent, even though only the parent is in the
			// list.
			list.Remove(a1);
			Assert.Null(a1.Parent);
			Assert.Empty(a.Child);
			Assert.Null(list.FindNode("A1"));
			Assert.Same(a, list.FindNode("A"));

			list.RemoveAt(0);
			Assert.Null(list.FindNode("A"));
		}

		[Fact]
		public void SizeIsClampedAtMinimumSizeOnEachAxis()
		{
			Node node = new Node("A");
			node.Size = new Size(5, 50);
			// MinimumSize is 20x10 and each axis is clamped alone: width 5 becomes 20, and height
			// 5 becomes 10.
			Assert.Equal(new Size(20, 50), node.Size);
			node.Size = new Size(50, 5);
			Assert.Equal(new Size(50, 10), node.Size);
		}

		[Fact]
		public void ResizeAreaContainsFindsTheRightAndBottomBands()
		{
			Node node = MakeNode("A", 0, 0, 60, 30);

			// On a 60x30 node, x 57 falls in the right band and y 27 in the bottom band; (58,28)
			// sets both flags.
			Assert.Equal(0, node.resizeAreaContains(new Point(30, 15)));
			Assert.Equal(Node.RESIZE_SIDE_E, node.resizeAreaContains(new Point(57, 15)));
			Assert.Equal(Node.RESIZE_SIDE_S, node.resizeAreaContains(new Point(30, 27)));
			Assert.Equal(Node.RESIZE_SIDE_E | Node.RESIZE_SIDE_S, node.resizeAreaContains(new Point(58, 28)));

			// ResizeIgnoreSide masks out the right flag, and IsResize false turns off every band.
			node.ResizeIgnoreSide = Node.RESIZE_SIDE_E;
			Assert.Equal(Node.RESIZE_SIDE_S, node.resizeAreaContains(new Point(58, 28)));
			node.IsResize = false;
			Assert.Equal(0, node.resizeAreaContains(new Point(30, 27)));
		}

		[Fact]
		public void HidingANodeHidesItsChildren()
		{
			Node a = MakeNode("A", 0, 0, 60, 30);
			Node a1 = MakeNode("A1", 5, 5, 20, 10);
			a.AddChild(a1);

			// Hiding the parent hides A1 as well, and a hidden node no longer contains points.
			a.Visible = false;

			Assert.False(a1.Visible);
			Assert.False(a1.NodeContains(new Point(10, 10)));
		}
	}
}
