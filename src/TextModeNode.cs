/*
 * Node of the text mode tree: a pool or a text line. Children are keyed by ID, and a node counts
 * as text when Text is not blank.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;




public class TextModeNode
{
    public string ID { get; set; }
    public string[]  Pools;
    public TextModeNode ParentNode { get; set; }
    public Dictionary<string, TextModeNode> Nodes { get; set; }
    public string Text { get; set; }
    public bool IsTextNode => !string.IsNullOrWhiteSpace(Text);



    public TextModeNode()
    {
        Nodes = new Dictionary<string, TextModeNode>();
    }


    /// <summary>
    /// Returns the first child the dictionary enumerates, or null for a leaf.
    /// </summary>
    public TextModeNode SelectNextNode()
    {
        if (Nodes.Count > 0)
        {
            return Nodes.First().Value;
        }
        return null;
    }

}
