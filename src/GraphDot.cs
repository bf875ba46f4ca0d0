using UnityEngine;
using System;

/// <summary>
/// A Dot on the graph graph
/// </summary>
public class GraphDot
{
    //Object reffrence for the dot used by the graph library to redraw the lines
    public GameObject DotObject;

    //The x value either as a decimal or CalDate
    public IComparable XValue { get; set; }

    //The y value is always decimal
    public decimal YValue { get; set; }

    //USed for the dot button to navigate the generaltimeline
    public Graph.DotDelegate Action { get; set; }


    /// <summary>
    /// The x value is kept as IComparable, so dots can be ordered whether x is a date or a number.
    /// </summary>
    public GraphDot(IComparable name, decimal value, Graph.DotDelegate action)
    {
        XValue = name;
        YValue = value;
        Action = action;
    }
}
