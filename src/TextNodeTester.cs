/*
 * Validates the text-mode node dictionary once at Start, logging an error for each problem found
 * without stopping or altering any data. Every node is checked for an empty or broken pool, a zero
 * probability, a trigger not in the inspector list and any delimiter not in the configured set.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextNodeTester : MonoBehaviour {
    /// <summary>
    /// Shares the dictionary from GameDesignData without copying it, so the checks see the live
    /// data.
    /// </summary>
    private Dictionary<string, TextModeObject> _nodes;
    [SerializeField] private List<string> _triggerList = new List<string>();
    private List<string> _kickerDelimiters = new List<string>();

    private void Start() {
        _nodes = GameDesignData.TextModeConfig.Nodes;
        _kickerDelimiters = GameDesignData.TextModeConfig.GetTextDelimiter();
        CheckAllNodes();
    }

    private void CheckAllNodes() {
        Debug.Log("Checking Dictionary for faulty data...");
        foreach(TextModeObject node in _nodes.Values) {
            CheckPoolElements(node);
            CheckProbability(node);
            CheckTriggers(node);
            CheckTextKickerDelimiters(node);
        }
        Debug.Log("CheckUp complete!");
    }

    private void CheckPoolElements(TextModeObject node) {
        if(node.Pool.Count == 0) {
            Debug.LogError("Node " + node.ID + " has no Pool");
            return;
        }
        else {
            foreach(string id in node.Pool) {
                // Pool IDs must be dictionary keys, or the literal "(ENDE)", which is accepted
                // without a matching node.
                if(!_nodes.ContainsKey(id) && id != "(ENDE)") {
                    Debug.LogError("Node " + id + " in the Pool of " + node.ID + " is not present in the Dictionary");
                }
            }
        }
    }
    private void CheckProbability(TextModeObject node) {
        // Only an exact 0 is flagged; negative values pass this check.
        if(node.Probability == 0f) {
            Debug.LogError("Node " + node.ID + " has a probability of zero");
        }
    }
    private void CheckTriggers(TextModeObject node) {
        // An empty trigger counts as none and is not checked against _triggerList.
        if(node.Trigger != "" && !_triggerList.Contains(node.Trigger)) {
            Debug.LogError("Trigger: " + node.Trigger + " of Node " + node.ID + " is out of Boundaries");
        }
    }
    private void CheckTextKickerDelimiters(TextModeObject node) {
        // Gets the node's delimiters from the same config by node ID. Each delimiter that is not
        // in the global list is logged separately.
        List<string> kickerFromNode = GameDesignData.TextModeConfig.SetKickerDelimitersForTextmodeObject(node.ID);
        foreach(string delimiter in kickerFromNode) {
            if(!_kickerDelimiters.Contains(delimiter)) {
                Debug.LogError("Delimiter: " + delimiter + " of Node: " + node.ID + " is not an allowed Delimiter");
            }
        }
    }
}
