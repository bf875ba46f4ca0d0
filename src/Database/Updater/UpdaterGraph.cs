/*
 * Finds the chain of database updaters that moves data from one version to another. TryMakeGraph
 * reflects over the updater assembly, turning each updater attribute into a directed edge between
 * two version nodes. It then walks breadth-first from the starting version to attach outgoing
 * links and to record every reachable version. CanUpdateTo answers from that recorded set.
 * GetUpdatePath runs a best-first search over the linked nodes and returns the updater types in
 * the order they must run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Database.Updater
{
    public class UpdaterGraph
    {
        /// <summary>
        /// Returns false with a null graph when no updater names fromVersion at either end.
        /// Otherwise it returns true even if no edge leaves fromVersion, and then only fromVersion
        /// itself is targetable.
        /// </summary>
        public static bool TryMakeGraph(int fromVersion, DBUpdater.UpdaterTargetFlags target, out UpdaterGraph outGraph)
        {
            var asm = typeof(DBUpdater.DBUpdaterBase).Assembly;
            var updaters = new List<(Type, DBUpdater.DBUpdaterAttribute)>();

            foreach (var type in asm.GetTypes())
            {
                // Only concrete DBUpdaterBase subclasses count, and a class without the attribute
                // adds nothing.
                if (!type.IsClass || type.IsAbstract || !typeof(DBUpdater.DBUpdaterBase).IsAssignableFrom(type))
                    continue;

                // Each attribute is its own edge, so DBUpdater_127_130 with three attributes
                // yields 127→130, 128→130 and 129→130, all running the same type.
                var attrs = type.GetCustomAttributes<DBUpdater.DBUpdaterAttribute>();
                foreach (var attr in attrs)
                {
                    updaters.Add((type, attr));
                }
            }

            // One node per distinct version seen at either end of any edge.
            var nodeDict = updaters
                .SelectMany(t => new int[] {t.Item2.FromVersion, t.Item2.ToVersion})
                .Distinct()
                .ToDictionary(k => k, v => new Node(v));

            // Outgoing edges grouped by source version, looked up while walking.
            var linkDict = updaters.GroupBy(t => t.Item2.FromVersion)
                .ToDictionary(k => k.Key, v => v.ToList());

            if (nodeDict.TryGetValue(fromVersion, out var node))
            {
                outGraph = new UpdaterGraph()
                {
                    first = node,
                };

                var queue = new Queue<Node>();
                queue.Enqueue(node);

                Node visited;
                // Neighbors are filled only for nodes reached from the start, so edges between
                // unreachable versions never enter the graph.
                while (queue.TryDequeue(out visited))
                {
                    outGraph.targetableVersions.Add(visited.Version);
                    if (linkDict.TryGetValue(visited.Version, out var links))
                    {
                        foreach (var link in links)
                        {
                            var from = nodeDict[link.Item2.FromVersion];
                            var to = nodeDict[link.Item2.ToVersion];

                            visited.Neighbors.Add(new Link(from, to, link.Item1));
                            queue.Enqueue(to);
                            outGraph.targetableVersions.Add(to.Version);
                        }
                    }
                }

                return true;
            }

            outGraph = null;
            return false;
        }

        /// <summary>
        /// Holds the start version and every version reached during construction; backs
        /// CanUpdateTo.
        /// </summary>
        private HashSet<int> targetableVersions = new HashSet<int>();

        private Node first;

        private UpdaterGraph()
        {
        }

        /// <summary>
        /// The start version counts as reachable.
        /// </summary>
        public bool CanUpdateTo(int version)
        {
            return targetableVersions.Contains(version);
        }

        /// <summary>
        /// Returns an empty queue when version is the start, null when it is not reachable, and
        /// otherwise the updater types to run from front to back.
        /// </summary>
        public Queue<Type> GetUpdatePath(int version)
        {
            if (version == first.Version)
            {
                return new Queue<Type>();
            }

            if (CanUpdateTo(version))
            {
                // Each AllNodes call walks the graph again from first; the count only sizes the
                // lists.
                var numNodes = AllNodes().Count();
                var open = new List<Node>(numNodes);
                var closed = new List<Node>(numNodes);
                // Nodes not yet reached keep int.MaxValue, so any computed cost replaces it.
                var dist = AllNodes().ToDictionary(k => k, _ => int.MaxValue);
                var path = AllNodes().ToDictionary(k => k, _ => new List<Type>());

                dist[first] = 0;
                open.Add(first);

                while (open.Count > 0)
                {
                    // A linear scan picks the open node with the smallest cost; on ties the one
                    // added earliest wins.
                    var curr = open[0];
                    for (var i = 0; i < open.Count; i++)
                    {
                        if (dist[open[i]] < dist[curr])
                        {
                            curr = open[i];
                        }
                    }
                    
                    open.Remove(curr);
                    closed.Add(curr);

                    // The target is accepted only when it is popped, not when it is first
                    // discovered, so a cheaper route found later can still replace its path.
                    if (curr.Version == version)
                    {
                        return new Queue<Type>(path[curr]);
                    }

                    foreach (var neighbor in curr.Neighbors)
                    {
                        var next = neighbor.Destination;
                        if (!closed.Contains(next))
                        {
                            // The cost adds one per step plus the versions still left to the
                            // target. Tracing 127 to 131: node 130 gets 0+1+(131-130)=2 with path
                            // [DBUpdater_127_130], then 131 gets 2+1+0=3 with path
                            // [DBUpdater_127_130, DBUpdater_130_131].
                            var hMaxAvg = dist[curr] + 1;
                            var hMin = (version - next.Version);

                            var calc = hMaxAvg + hMin;
                            if (dist[next] > calc)
                            {
                                dist[next] = calc;
                                open.Add(next);
                                // The path is rebuilt as a copy of the current node's path plus
                                // this edge's updater, so node paths never share lists.
                                path[next].Clear();
                                path[next].AddRange(path[curr]);
                                path[next].Add(neighbor.UpdaterType);
                            }
                        }
                    }
                }
                // Reached only if the open list empties without popping a version that
                // construction marked reachable.
                throw new Exception($"Failed to find upgrade path from {first.Version} to {version}, but CanUpdate() was true. This should never happen!");
            }

            return null;
        }

        /// <summary>
        /// Depth-first enumeration from first that yields each node once, using a fresh visited set
        /// on every call.
        /// </summary>
        private IEnumerable<Node> AllNodes()
        {
            var visited = new HashSet<Node>(targetableVersions.Count);
            foreach (var node in VisitNodes(first, visited))
            {
                yield return node;
            }
        }

        /// <summary>
        /// The visited set is shared through the recursion, so a node reachable by several routes,
        /// like 130, is yielded once.
        /// </summary>
        private static IEnumerable<Node> VisitNodes(Node n, HashSet<Node> visited)
        {
            visited.Add(n);
            yield return n;
            foreach (var link in n.Neighbors)
            {
                if (!visited.Contains(link.Destination))
                {
                    foreach (var node in VisitNodes(link.Destination, visited))
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        /// A version in the graph and its outgoing updater links.
        /// </summary>
        private class Node
        {
            public readonly int Version;
            public readonly List<Link> Neighbors;

            public Node(int version)
            {
                Version = version;
                Neighbors = new List<Link>();
            }
            public override string ToString()
            {
                return Version.ToString();
            }
        }

        /// <summary>
        /// A directed edge between two versions that carries the updater class performing it;
        /// ToString shows only the source version.
        /// </summary>
        private class Link
        {
            public readonly Node Source;
            public readonly Node Destination;
            public readonly Type UpdaterType;

            public Link(Node source, Node destination, Type updaterType)
            {
                Source = source;
                Destination = destination;
                UpdaterType = updaterType;
            }

            public override string ToString()
            {
                return $"{Source.Version}";
            }
        }
    }
}
