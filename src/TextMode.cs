/*
 * Builds a tree of TextModeNode objects from a comma-separated file in StreamingAssets and looks
 * nodes up by ID. The first non-blank row is the header. A row with empty Text is a pool, and a
 * row with Text is a line added to the most recent pool. Where a pool goes depends on the Pool
 * column of the pool before it, and the first pool becomes RootNode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

[Serializable]
public class TextMode
{
    [SerializeField] string m_TextModeScriptResource;

    public TextModeNode RootNode { get; private set; }


    public TextMode()
    {
        RootNode = null;
    }


    /// <summary>
    /// Returns the name of the method that called this one, taken from stack frame 1.
    /// </summary>
    public static string CurrentMethod()
    {
        StackTrace stackTrace = new StackTrace();
        return stackTrace.GetFrame(1).GetMethod().Name;
    }


    /// <summary>
    /// Throws when the file is missing. Exceptions raised while reading are only logged, so a
    /// failing row ends the load and keeps the nodes built so far. Splitting on bare commas means a
    /// field that contains a comma changes the column count, and the row is skipped.
    /// </summary>
    public void LoadScriptResource()
    {
        var strStreamingAssetsPath = Path.Combine(Application.streamingAssetsPath, "TextMode", "Textmodus.csv");
        if (File.Exists(strStreamingAssetsPath))
        {
            try
            {
                using StreamReader sr = new StreamReader(strStreamingAssetsPath);
                

                int rowIndex = 0;
                bool isFirstRow = true;
                string[] header = null;
                TextModeNode currentPool = null;

                do
                {
                    var data = sr.ReadLine();

                    if (string.IsNullOrWhiteSpace(data))
                    {
                        rowIndex++;
                        continue;
                    }

                    string[] stValues = data.Split(',');


                    // do nothing, first row is the title row
                    if (isFirstRow)
                    {
                        header = stValues;
                        isFirstRow = false;
                        rowIndex++;
                        continue;
                    }


                    if (header.Length == stValues.Length)
                    {
                        // Pairs header names with the row's values, so columns are found by name
                        // rather than position. A repeated header name would throw here.
                        Dictionary<string, string> dict = header.Zip(stValues, (key, value) => new { key, value })
                            .ToDictionary(item => item.key, item => item.value);

                        if (string.IsNullOrWhiteSpace(dict["ID"]))
                        {
                            Debug.Log($"Line {rowIndex} skipped, no data!");
                            continue;
                        }

                        TextModeNode node = new TextModeNode
                        {
                            ID = dict["ID"],
                            Pools = dict["Pool"].Split(';'),
                            Text = dict["Text"]
                        };

                        // case: Node is a Pool 
                        if (string.IsNullOrWhiteSpace(dict["Text"]))
                        {
                            // Example: pool A with Pool "B;C" becomes the root. Pool B is listed
                            // by A, so it becomes A's child. Pool C is not listed by B, so it
                            // becomes a sibling under A. After each step the new pool becomes
                            // currentPool.
                            if (currentPool != null)
                            {
                                if (currentPool.Pools.Contains(node.ID))
                                {
                                    node.ParentNode = currentPool;
                                    // Dictionary.Add throws on a duplicate ID, which the catch
                                    // below turns into a logged exception.
                                    currentPool.Nodes.Add(node.ID, node);
                                }
                                else if(currentPool.ParentNode != null)
                                {
                                    currentPool.ParentNode.Nodes.Add(node.ID, node);
                                    node.ParentNode = currentPool.ParentNode;
                                }
                                else
                                {
                                    Debug.LogError($"currentPool({currentPool.ID}) ParentNode is null!");
                                }

                            }
                            else
                            {
                                RootNode = node;
                                // rootPool must not have a parentNode
                            }

                           
                            // Every pool row becomes currentPool, so the text lines that follow
                            // are added to the newest pool.
                            currentPool = node;
                        }
                        else
                        {
                            // Node is a TextLine of a Pool
                            currentPool.Nodes.Add(node.ID, node);
                        }
                    }

                    rowIndex++;
                } while (!sr.EndOfStream);
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);

            }
        }
        else
        {
            throw new Exception($"TextMode.cs: File not Found{strStreamingAssetsPath}");
        }
    }


    /// <summary>
    /// Searches depth-first, starting at RootNode when no parent is given. At each level it checks
    /// the direct children before descending into each child in turn. The start node's own ID is
    /// never matched. It returns null when nothing is found or there is no root, and it can return
    /// text nodes as well as pools.
    /// </summary>
    public TextModeNode GetPoolNode(string id, TextModeNode parentNode = null)
    {
        if (parentNode != null)
        {
            if (parentNode.Nodes.ContainsKey(id))
            {
                return parentNode.Nodes[id];
            }
            else
            {
                foreach (var node in parentNode.Nodes)
                {
                    var result = GetPoolNode(id, node.Value);
                    if (result != null)
                        return result;
                }
            }
        }
        else if (RootNode != null)
        {
            return GetPoolNode(id, RootNode);
        }

        return null;
    }
}
