/*
 * Checks with xUnit how Node keeps its two control handles in line with its type and position, and
 * how Node.GetPath turns a list of nodes into a WPF path geometry. Each test builds fresh nodes,
 * changes one thing, and asserts the resulting handle points or the figure's segments, so no state
 * is shared between tests. In the theories, each row gives the handle expected for Cusp,
 * Symetrical or Smooth from the same starting node.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Xunit;

namespace PathMaker
{
    public class NodeTests
    {
        [Fact]
        public void ConstructorReflectsControlPoint1ThroughASymetricalNode()
        {
            // Symetrical reflects ControlPoint1 through the node, so the (0,0) passed for
            // ControlPoint2 is replaced: (10,10) + ((10,10) - (6,7)) = (14,13).
            Node n = new Node(Node.NodeType.Symetrical, new Point(10, 10), new Point(6, 7), new Point(0, 0));

            Assert.Equal(new Point(6, 7), n.ControlPoint1);
            Assert.Equal(new Point(14, 13), n.ControlPoint2);
        }

        [Theory]
        [InlineData(Node.NodeType.Cusp, 3, 4)]
        [InlineData(Node.NodeType.Symetrical, 0, 2)]
        [InlineData(Node.NodeType.Smooth, 0, 5)]
        public void NodetypeSetterBringsControlPoint2IntoLine(Node.NodeType type, double x, double y)
        {
            // ControlPoint2 (3,4) is 5 from the node. Cusp keeps it. Symetrical mirrors
            // ControlPoint1 (0,-2) to (0,2). Smooth points it opposite ControlPoint1 but keeps its
            // length of 5, giving (0,5).
            Node n = new Node(Node.NodeType.Cusp, new Point(0, 0), new Point(0, -2), new Point(3, 4));

            n.Nodetype = type;

            Assert.Equal(new Point(0, -2), n.ControlPoint1);
            Assert.Equal(new Point(x, y), n.ControlPoint2);
        }

        [Theory]
        [InlineData(Node.NodeType.Symetrical)]
        [InlineData(Node.NodeType.Smooth)]
        public void NodetypeLeavesHandlesWhenOneIsNull(Node.NodeType type)
        {
            // With one handle null, neither type fills in or turns the other handle at
            // construction.
            Node n = new Node(type, new Point(10, 10), new Point(6, 7), null);

            Assert.Equal(new Point(6, 7), n.ControlPoint1);
            Assert.Null(n.ControlPoint2);
        }

        [Fact]
        public void MovingANodeMovesBothHandlesByTheSameOffset()
        {
            Node n = new Node(Node.NodeType.Cusp, new Point(1, 1), new Point(0, 0), new Point(3, 2));

            // The node moves by (3,4), so (0,0) becomes (3,4) and (3,2) becomes (6,6).
            n.NodePosition = new Point(4, 5);

            Assert.Equal(new Point(4, 5), n.NodePosition);
            Assert.Equal(new Point(3, 4), n.ControlPoint1);
            Assert.Equal(new Point(6, 6), n.ControlPoint2);
        }

        [Fact]
        public void MovingANodeLeavesANullHandleNullAndNeedsBothPositions()
        {
            Node n = new Node(Node.NodeType.Cusp, new Point(1, 1), null, new Point(3, 2));

            n.NodePosition = new Point(4, 5);

            Assert.Null(n.ControlPoint1);
            Assert.Equal(new Point(6, 6), n.ControlPoint2);
            // A null position, or a node built with no position, is expected to throw rather than
            // shift its handles.
            Assert.Throws<InvalidOperationException>(() => n.NodePosition = null);
            Assert.Throws<InvalidOperationException>(() => new Node().NodePosition = new Point(1, 1));
        }

        [Theory]
        [InlineData(Node.NodeType.Cusp, 0, 5)]
        [InlineData(Node.NodeType.Symetrical, 3, 0)]
        [InlineData(Node.NodeType.Smooth, 5, 0)]
        public void DraggingControlPoint1RecomputesControlPoint2(Node.NodeType type, double x, double y)
        {
            // Dragging ControlPoint1 to (-3,0) leaves Cusp's (0,5) alone. Symetrical mirrors it to
            // (3,0). Smooth turns the length-5 handle to point away, giving (5,0).
            Node n = new Node(type, new Point(0, 0), null, new Point(0, 5));

            n.ControlPoint1 = new Point(-3, 0);

            Assert.Equal(new Point(x, y), n.ControlPoint2);
        }

        [Theory]
        [InlineData(Node.NodeType.Cusp, 0, -5)]
        [InlineData(Node.NodeType.Symetrical, -3, 0)]
        [InlineData(Node.NodeType.Smooth, -5, 0)]
        public void DraggingControlPoint2RecomputesControlPoint1(Node.NodeType type, double x, double y)
        {
            Node n = new Node(type, new Point(0, 0), new Point(0, -5), null);

            // This is the reverse of the test above: dragging ControlPoint2 to (3,0) sets
            // ControlPoint1 to its mirror (-3,0), or to the opposite direction at length 5,
            // (-5,0).
            n.ControlPoint2 = new Point(3, 0);

            Assert.Equal(new Point(x, y), n.ControlPoint1);
        }

        [Fact]
        public void DraggingWithANullHandleFillsItOnlyWhenSymetrical()
        {
            Node symetrical = new Node(Node.NodeType.Symetrical, new Point(10, 10));
            symetrical.ControlPoint1 = new Point(6, 7);
            Assert.Equal(new Point(14, 13), symetrical.ControlPoint2);
            // Clearing ControlPoint1 does not clear or move the ControlPoint2 that the earlier
            // reflection produced.
            symetrical.ControlPoint1 = null;
            Assert.Equal(new Point(14, 13), symetrical.ControlPoint2);

            Node smooth = new Node(Node.NodeType.Smooth, new Point(10, 10));
            // Smooth only turns a handle that already exists; it never creates a missing one.
            smooth.ControlPoint1 = new Point(6, 7);
            Assert.Null(smooth.ControlPoint2);
        }

        [Fact]
        public void SmoothLeavesTheOtherHandleWhenOneSitsOnTheNode()
        {
            // A handle sitting on the node has no direction, so Smooth leaves the other handle as
            // it is, both in the constructor and in either setter.
            Node typed = new Node(Node.NodeType.Smooth, new Point(0, 0), new Point(0, 0), new Point(3, 4));
            Assert.Equal(new Point(3, 4), typed.ControlPoint2);

            Node first = new Node(Node.NodeType.Smooth, new Point(0, 0), new Point(-3, 0), new Point(5, 0));
            first.ControlPoint1 = new Point(0, 0);
            Assert.Equal(new Point(5, 0), first.ControlPoint2);

            Node second = new Node(Node.NodeType.Smooth, new Point(0, 0), new Point(-3, 0), new Point(5, 0));
            second.ControlPoint2 = new Point(0, 0);
            Assert.Equal(new Point(-3, 0), second.ControlPoint1);
        }

        [Fact]
        public void GetPathJoinsPlainNodesWithALineInOneOpenFigure()
        {
            // NP sets only the position. With no handles on either side, the segment is a
            // LineSegment rather than a Bezier.
            List<Node> nodes = new List<Node> { new Node(NP: new Point(0, 0)), new Node(NP: new Point(10, 0)) };

            PathFigure figure = Assert.Single(((PathGeometry)Node.GetPath(nodes)).Figures);

            Assert.Equal(new Point(0, 0), figure.StartPoint);
            Assert.False(figure.IsClosed);
            LineSegment line = Assert.IsType<LineSegment>(Assert.Single(figure.Segments));
            Assert.Equal(new Point(10, 0), line.Point);
        }

        [Fact]
        public void GetPathStandsANodePositionInForAMissingHandle()
        {
            // Four nodes give three Bezier segments, one for each neighbouring pair. Where a
            // handle is null, the node's own position stands in. The second node has no handles,
            // so the first segment ends with (20,0) twice and the second segment starts from
            // (20,0).
            List<Node> nodes = new List<Node>
            {
                new Node(Node.NodeType.Cusp, new Point(10, 0), null, new Point(12, 2)),
                new Node(Node.NodeType.Cusp, new Point(20, 0)),
                new Node(Node.NodeType.Cusp, new Point(30, 0), new Point(28, 2), new Point(32, -2)),
                new Node(Node.NodeType.Cusp, new Point(40, 0), new Point(38, 2))
            };

            PathFigure figure = ((PathGeometry)Node.GetPath(nodes)).Figures[0];

            Assert.Equal(new Point(10, 0), figure.StartPoint);
            Assert.Equal(3, figure.Segments.Count);
            AssertBezier(figure.Segments[0], new Point(12, 2), new Point(20, 0), new Point(20, 0));
            AssertBezier(figure.Segments[1], new Point(20, 0), new Point(28, 2), new Point(30, 0));
            AssertBezier(figure.Segments[2], new Point(32, -2), new Point(38, 2), new Point(40, 0));
        }

        [Fact]
        public void GetPathOfASingleNodeIsNull()
        {
            // A single node yields null rather than a geometry with an empty figure.
            Assert.Null(Node.GetPath(new List<Node> { new Node(NP: new Point(0, 0)) }));
        }

        static void AssertBezier(PathSegment segment, Point point1, Point point2, Point point3)
        {
            // IsType both checks the segment's type and returns it cast. Point1 is the leaving
            // handle, Point2 the arriving handle, and Point3 the end node.
            BezierSegment bezier = Assert.IsType<BezierSegment>(segment);
            Assert.Equal(point1, bezier.Point1);
            Assert.Equal(point2, bezier.Point2);
            Assert.Equal(point3, bezier.Point3);
        }
    }
}
