using System;
using System.Collections.Generic;
using System.Windows;

namespace PathMaker
{
    /// <summary>
    /// Does the editor's part: builds nodes, moves one, drags a handle and prints the path.
    /// </summary>
    class Program
    {
        static void Main()
        {
            Node start = new Node(Node.NodeType.Cusp, new Point(0, 0), null, new Point(20, -20));
            // Smooth turns ControlPoint2 away from ControlPoint1 and keeps its length: (60,0).
            Node middle = new Node(Node.NodeType.Smooth, new Point(50, 0), new Point(40, 0), new Point(50, -10));
            Node end = new Node(Node.NodeType.Symetrical, new Point(100, 0), new Point(90, -10), new Point(110, 10));

            // Moving the node takes both handles along: (40,10) and (60,10).
            middle.NodePosition = new Point(50, 10);
            // Dragging a Symetrical handle reflects the other one through the node: (80,0).
            end.ControlPoint2 = new Point(120, 0);

            Console.WriteLine(Node.GetPath(new List<Node> { start, middle, end }));
            Console.WriteLine(Node.GetPath(new List<Node> { start }) == null ? "One node: null" : "One node: a geometry");
        }
    }
}
