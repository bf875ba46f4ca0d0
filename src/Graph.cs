using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Graph class with needed fields
/// </summary>
public class Graph
{
    //Object reference used by the graph library to display the graph
    public GameObject GraphObject;
    //Name of the graph. Should be singular and unique to be able to identify.
    public string Name { get; private set; }
    //Input values which are determined by graph and the calculator, which caluclates x and y
    public List<GraphDot> Values { get; private set; }
    //GraphColor, technically only used for copmatibilty reasons
    public Color GraphColor { get; set; }
    //Linewidth of the graph
    public float LineWidth { get; set; }
    //Checks if dots should be hidden
    public bool HideDots { get; set; }

    public delegate void DotDelegate(Graph graph, GraphDot dot);

    /// <summary>
    /// x and y are paired by index, so the lists must have equal length. A lineWidth of -1 and the
    /// default color are passed on as they are.
    /// </summary>
    public Graph(string name, List<CalDate> xValues, List<decimal> yValues,DotDelegate defaultAction, Color graphColor = default(Color), float lineWidth = -1, bool hideDots = false)
    {
        //Preventing Overflow and inconsistency
        if(xValues.Count != yValues.Count)
        {
            throw new Exception("Invalid input, lists must be same length and index combines both values X:" + xValues.Count + " vs Y:" + yValues.Count);
        }

        // Inserting values
        Name = name;
        Values = new List<GraphDot>();
        LineWidth = lineWidth;
        HideDots = hideDots;

        // Create dots within the graph from values
        for (int i = 0;i < xValues.Count;i++)
        {
            // Every dot gets the same action; it may be null in the other constructors.
            Values.Add(new GraphDot(xValues[i],yValues[i],defaultAction));
        }

        GraphColor = graphColor;
    }

    /// <summary>
    /// Same pairing rule as above, with numeric x values.
    /// </summary>
    public Graph(string name, List<decimal> xValues, List<decimal> yValues, DotDelegate defaultAction = null, Color graphColor = default(Color), float lineWidth = -1, bool hideDots = false)
    {
        //Preventing Overflow and inconsistency
        if (xValues.Count != yValues.Count)
        {
            throw new Exception("Invalid input, lists must be same length and index combines both values");
        }

        // Inserting values
        Name = name;
        Values = new List<GraphDot>();
        LineWidth = lineWidth;
        HideDots = hideDots;

        // Create dots within the graph from values
        for (int i = 0; i < xValues.Count; i++)
        {
            Values.Add(new GraphDot(xValues[i], yValues[i],defaultAction));
        }

        GraphColor = graphColor;
    }

    public Graph(string name, List<int> xValues, List<decimal> yValues, DotDelegate defaultAction = null, Color graphColor = default(Color), float lineWidth = -1, bool hideDots = false)
    {
        //Preventing Overflow and inconsistency
        if (xValues.Count != yValues.Count)
        {
            throw new Exception("Invalid input, lists must be same length and index combines both values");
        }

        // Inserting values
        Name = name;
        Values = new List<GraphDot>();
        LineWidth = lineWidth;
        HideDots = hideDots;

        // Create dots within the graph from values
        for (int i = 0; i < xValues.Count; i++)
        {
            Values.Add(new GraphDot(xValues[i], yValues[i],defaultAction));
        }

        GraphColor = graphColor;
    }

    public Graph(string name, List<float> xValues, List<decimal> yValues, DotDelegate defaultAction = null, Color graphColor = default(Color), float lineWidth = -1, bool hideDots = false)
    {
        //Preventing Overflow and inconsistency
        if (xValues.Count != yValues.Count)
        {
            throw new Exception("Invalid input, lists must be same length and index combines both values");
        }

        // Inserting values
        Name = name;
        Values = new List<GraphDot>();
        LineWidth = lineWidth;
        HideDots = hideDots;

        // Create dots within the graph from values
        for (int i = 0; i < xValues.Count; i++)
        {
            Values.Add(new GraphDot(xValues[i], yValues[i],defaultAction));
        }

        GraphColor = graphColor;
    }

}
