/*
 * Models one editable path node (an anchor with up to two optional Bézier handles) and turns a
 * list of nodes into a WPF PathGeometry. The node type decides how editing one handle moves the
 * other: Cusp leaves it alone, Symetrical mirrors it through the anchor, and Smooth puts it on the
 * opposite ray but keeps its own length. The constraint is applied when the type is set, including
 * in the constructor, and again each time a handle setter runs. Moving the anchor drags both
 * handles by the same offset. GetPath joins consecutive nodes, using node i-1's second handle and
 * node i's first handle as the segment's controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace PathMaker
{
    public class Node
    {
        /// <summary>
        /// Cusp adds no constraint, since none of the three setter switches has a case for it.
        /// </summary>
        public enum NodeType
        {
            Cusp = 0,
            Smooth = 1,
            Symetrical = 2
        }

        public Thumb NodePositionThumb;
        public Thumb ControlPoint1Thumb;
        public Thumb ControlPoint2Thumb;
        NodeType _Nodetype = NodeType.Cusp;
        Point? _NodePosition = null;
        Point? _ControlPoint1 = null;
        Point? _ControlPoint2 = null;

        /// <summary>
        /// Fields are filled first so that the Nodetype setter, called last, can apply the type's
        /// constraint to the given handles. For example, with Symetrical and both handles passed,
        /// CP2 is replaced by the mirror of CP1.
        /// </summary>
        public Node(NodeType NT = NodeType.Cusp, Point? NP = null, Point? CP1 = null, Point? CP2 = null)
        {
            _Nodetype = NT;
            _NodePosition = NP;
            _ControlPoint1 = CP1;
            _ControlPoint2 = CP2;
            Nodetype = NT;
        }

        public NodeType Nodetype
        {
            get { return _Nodetype; }
            set
            {
                _Nodetype = value;
                switch (value)
                {
                    case NodeType.Symetrical:
                        if (_ControlPoint1.HasValue && _ControlPoint2.HasValue)
                        {
                            // Point reflection of CP1 through the anchor, CP2 = 2·NP − CP1: NP
                            // (10,10) and CP1 (4,6) give CP2 (16,14). This branch needs both
                            // handles to exist already.
                            _ControlPoint2 = new Point(
                                _NodePosition.Value.X + (_NodePosition.Value.X - _ControlPoint1.Value.X),
                                _NodePosition.Value.Y + (_NodePosition.Value.Y - _ControlPoint1.Value.Y)
                            );
                        }
                        break;
                    case NodeType.Smooth:
                        if (_ControlPoint1.HasValue && _ControlPoint2.HasValue && _ControlPoint1 != _NodePosition)
                        {
                            // The distance of CP2 from the anchor is kept; only its direction
                            // changes.
                            double dist = Math.Sqrt(
                                Math.Pow(_ControlPoint2.Value.X - _NodePosition.Value.X, 2) +
                                Math.Pow(_ControlPoint2.Value.Y - _NodePosition.Value.Y, 2)
                            );
                            // Unit direction from CP1 toward the anchor: NP (0,0) and CP1 (-3,-4)
                            // give (0.6,0.8), so a CP2 lying 10 away lands at (6,8).
                            Vector dir = new Vector(
                                _NodePosition.Value.X - ControlPoint1.Value.X,
                                _NodePosition.Value.Y - ControlPoint1.Value.Y
                            );
                            // The guard above skips a ControlPoint1 on the node: it gives no
                            // direction, and normalizing the zero vector would yield NaN.
                            dir.Normalize();
                            _ControlPoint2 = new Point(
                                _NodePosition.Value.X + dir.X * dist,
                                _NodePosition.Value.Y + dir.Y * dist
                            );
                        }
                        break;
                }
            }
        }

        public Point? NodePosition
        {
            get { return _NodePosition; }
            set
            {
                // The offset is taken before the anchor is replaced, so both handles move rigidly
                // with it. Both the old position and the new value must be non-null, since
                // Nullable.Value throws InvalidOperationException otherwise.
                double dx = value.Value.X - _NodePosition.Value.X;
                double dy = value.Value.Y - _NodePosition.Value.Y;
                _NodePosition = value;
                if (_ControlPoint1.HasValue)
                    _ControlPoint1 = new Point(_ControlPoint1.Value.X + dx, _ControlPoint1.Value.Y + dy);
                if (_ControlPoint2.HasValue)
                    _ControlPoint2 = new Point(_ControlPoint2.Value.X + dx, _ControlPoint2.Value.Y + dy);
            }
        }

        public Point? ControlPoint1
        {
            get { return _ControlPoint1; }
            set
            {
                _ControlPoint1 = value;
                switch (Nodetype)
                {
                    // Unlike the Nodetype setter, this branch creates CP2 from CP1 even when CP2
                    // was null.
                    case NodeType.Symetrical:
                        if (!_ControlPoint1.HasValue)
                            break;
                        _ControlPoint2 = new Point(
                            _NodePosition.Value.X + (_NodePosition.Value.X - _ControlPoint1.Value.X),
                            _NodePosition.Value.Y + (_NodePosition.Value.Y - _ControlPoint1.Value.Y)
                        );
                        break;
                    case NodeType.Smooth:
                        // The lifted == on Point? compares coordinates. Breaking here leaves CP2
                        // unchanged when either handle is missing or CP1 sits on the anchor.
                        if (!_ControlPoint1.HasValue || !_ControlPoint2.HasValue || _ControlPoint1 == _NodePosition)
                            break;
                        double dist = Math.Sqrt(
                            Math.Pow(_ControlPoint2.Value.X - _NodePosition.Value.X, 2) +
                            Math.Pow(_ControlPoint2.Value.Y - _NodePosition.Value.Y, 2)
                        );
                        Vector dir = new Vector(
                            _NodePosition.Value.X - ControlPoint1.Value.X,
                            _NodePosition.Value.Y - ControlPoint1.Value.Y
                        );
                        dir.Normalize();
                        _ControlPoint2 = new Point(
                            _NodePosition.Value.X + dir.X * dist,
                            _NodePosition.Value.Y + dir.Y * dist
                        );
                        break;
                }
            }
        }

        public Point? ControlPoint2
        {
            get { return _ControlPoint2; }
            set
            {
                // Same rules as the ControlPoint1 setter with the roles swapped: CP2 drives, and
                // CP1 is recomputed from it.
                _ControlPoint2 = value;
                switch (Nodetype)
                {
                    case NodeType.Symetrical:
                        if (!_ControlPoint2.HasValue)
                            break;
                        _ControlPoint1 = new Point(
                            _NodePosition.Value.X + (_NodePosition.Value.X - _ControlPoint2.Value.X),
                            _NodePosition.Value.Y + (_NodePosition.Value.Y - _ControlPoint2.Value.Y)
                        );
                        break;
                    case NodeType.Smooth:
                        if (!_ControlPoint1.HasValue || !_ControlPoint2.HasValue || _ControlPoint2 == _NodePosition)
                            break;
                        // CP1 keeps its own length from the anchor and is placed on the ray
                        // opposite CP2.
                        double dist = Math.Sqrt(
                            Math.Pow(_ControlPoint1.Value.X - _NodePosition.Value.X, 2) +
                            Math.Pow(_ControlPoint1.Value.Y - _NodePosition.Value.Y, 2)
                        );
                        Vector dir = new Vector(
                            _NodePosition.Value.X - ControlPoint2.Value.X,
                            _NodePosition.Value.Y - ControlPoint2.Value.Y
                        );
                        dir.Normalize();
                        _ControlPoint1 = new Point(
                            _NodePosition.Value.X + dir.X * dist,
                            _NodePosition.Value.Y + dir.Y * dist
                        );
                        break;
                }
            }
        }

        public static Geometry GetPath(List<Node> N)
        {
            PathGeometry PG = new PathGeometry();
            PathFigure PF = new PathFigure();
            PG.Figures.Add(PF);

            // Fewer than two nodes yields null rather than an empty geometry, so callers must
            // handle a null result.
            if (N.Count < 2) return null;

            // Only a node's outgoing CP2 and the next node's incoming CP1 shape a segment. The
            // first node's CP1 and the last node's CP2 are therefore never used.
            PF.StartPoint = N[0].NodePosition.Value;

            for (int i = 1; i < N.Count; i++)
            {
                // With neither handle present, the segment is a straight line to the next anchor.
                if (!N[i - 1].ControlPoint2.HasValue && !N[i].ControlPoint1.HasValue)
                {
                    LineSegment L = new LineSegment();
                    L.Point = N[i].NodePosition.Value;
                    PF.Segments.Add(L);
                }
                else
                    if (N[i - 1].ControlPoint2.HasValue && !N[i].ControlPoint1.HasValue)
                    {
                        // With only the outgoing handle, the second cubic control is the end
                        // anchor itself. The curve leaves along CP2, and the end is not pulled
                        // toward any handle.
                        BezierSegment BZ = new BezierSegment();
                        BZ.Point1 = N[i - 1].ControlPoint2.Value;
                        BZ.Point2 = N[i].NodePosition.Value;
                        BZ.Point3 = N[i].NodePosition.Value;
                        PF.Segments.Add(BZ);
                    }
                    else
                        if (!N[i - 1].ControlPoint2.HasValue && N[i].ControlPoint1.HasValue)
                        {
                            // With only the incoming handle, the first cubic control is the start
                            // anchor.
                            BezierSegment BZ = new BezierSegment();
                            BZ.Point1 = N[i - 1].NodePosition.Value;
                            BZ.Point2 = N[i].ControlPoint1.Value;
                            BZ.Point3 = N[i].NodePosition.Value;
                            PF.Segments.Add(BZ);
                        }
                        else
                            if (N[i - 1].ControlPoint2.HasValue && N[i].ControlPoint1.HasValue)
                            {
                                // With both handles, the segment is a full cubic. The four
                                // branches cover every combination of the two HasValue checks, so
                                // each consecutive pair adds exactly one segment.
                                BezierSegment BZ = new BezierSegment();
                                BZ.Point1 = N[i - 1].ControlPoint2.Value;
                                BZ.Point2 = N[i].ControlPoint1.Value;
                                BZ.Point3 = N[i].NodePosition.Value;
                                PF.Segments.Add(BZ);
                            }
            }

            // The figure stays open because PathFigure.IsClosed defaults to false, so the last
            // node is not joined back to the first.
            return PG;
        }
    }
}
