using System;
using System.Collections.Generic;
using System.Linq;
using ZALRIVO.WiringCheck.DeviceModel.InputOutput;

namespace ZALRIVO.WiringCheck.DeviceTemplate.Helpers
{
    /// <summary>
    /// Implementation of a <see cref="IoUsage"/> tree for template strings.
    /// </summary>
    public class IoUsageTree
    {
        /// <summary>
        /// Root node of the tree.
        /// </summary>
        private readonly Node<IoUsageLeaf> root = new Node<IoUsageLeaf>();

        /// <summary>
        /// Initializes the tree with a default leaf.
        /// </summary>
        /// <param name="defaultUsage">The default usage.</param>
        public IoUsageTree(IoUsage defaultUsage)
        {
            this.root.Leaf = new IoUsageLeaf(defaultUsage);
        }

        /// <summary>
        /// Adds a leaf to the selected range.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="mediamappingIndex">Index of the mediamapping.</param>
        /// <param name="symbolIndexRange">The symbol index range.</param>
        /// <param name="usage">The usage.</param>
        public void Add(string module, uint mediamappingIndex, Tuple<uint, uint> symbolIndexRange, IoUsage usage)
        {
            for (var symbolIndex = symbolIndexRange.Item1; symbolIndex <= symbolIndexRange.Item2; symbolIndex++)
            {
                this.Add(module, mediamappingIndex, symbolIndex, usage);
            }
        }

        /// <summary>
        /// Adds a leaf to node specified with the parameters.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="mediamappingIndex">Index of the mediamapping.</param>
        /// <param name="symbolIndex">Index of the symbol.</param>
        /// <param name="usage">The usage.</param>
        public void Add(string module, uint mediamappingIndex, uint symbolIndex, IoUsage usage)
        {
            var keys = new List<string> { module, mediamappingIndex.ToString(), symbolIndex.ToString() };
            this.AddRecursive(keys, this.root, new IoUsageLeaf(usage));
        }

        /// <summary>
        /// Adds a leaf to node specified with the parameters.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="mediamappingIndex">Index of the mediamapping.</param>
        /// <param name="usage">The usage.</param>
        public void Add(string module, uint mediamappingIndex, IoUsage usage)
        {
            var keys = new List<string> { module, mediamappingIndex.ToString() };
            this.AddRecursive(keys, this.root, new IoUsageLeaf(usage));
        }

        /// <summary>
        /// Adds a leaf to node specified with the parameters.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="usage">The usage.</param>
        public void Add(string module, IoUsage usage)
        {
            var keys = new List<string> { module };
            this.AddRecursive(keys, this.root, new IoUsageLeaf(usage));
        }


        /// <summary>
        /// Adds the leaf recursively.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <param name="currentNode">The current node.</param>
        /// <param name="leaf">The leaf.</param>
        private void AddRecursive(IReadOnlyList<string> keys, Node<IoUsageLeaf> currentNode, IoUsageLeaf leaf)
        {
            if (keys.Count == 0)
            {
                currentNode.Leaf = leaf;
                return;
            }

            var childNode = currentNode.Get(keys[0]);

            if (childNode == null)
            {
                childNode = new Node<IoUsageLeaf>();
                currentNode.Add(keys[0], childNode);
            }
            this.AddRecursive(keys.Skip(1).ToList(), childNode, leaf);
        }

        /// <summary>
        /// Gets the <see cref="IoUsage"/> of the node specified;
        /// or, if the node does not exist, of the closest node that exists.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="mediamappingIndex">Index of the mediamapping.</param>
        /// <param name="symbolIndex">Index of the symbol.</param>
        /// <returns></returns>
        public IoUsage Get(string module, uint mediamappingIndex, uint symbolIndex)
        {
            var keys = new List<string> { module, mediamappingIndex.ToString(), symbolIndex.ToString() };
            var leaf = this.GetRecursive(keys, this.root);
            return leaf.Value;
        }

        /// <summary>
        /// Gets the specified leaf recursively.
        /// </summary>
        /// <param name="keys">The keys.</param>
        /// <param name="currentNode">The current node.</param>
        /// <returns></returns>
        private IoUsageLeaf GetRecursive(IReadOnlyList<string> keys, Node<IoUsageLeaf> currentNode)
        {
            if (currentNode == null)
            {
                return null;
            }

            if (keys.Count == 0)
            {
                return currentNode.Leaf;
            }

            return this.GetRecursive(keys.Skip(1).ToList(), currentNode.Get(keys[0])) ?? currentNode.Leaf;
        }
    }

    /// <summary>
    /// Leaf of the <see cref="IoUsageTree"/> tree.
    /// </summary>
    /// <seealso cref="ZALRIVO.WiringCheck.DeviceTemplate.Helpers.ILeaf&lt;ZALRIVO.WiringCheck.DeviceModel.InputOutput.IoUsage&gt;" />
    internal class IoUsageLeaf : ILeaf<IoUsage>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IoUsageLeaf"/> class.
        /// </summary>
        /// <param name="value">The value of the leaf.</param>
        public IoUsageLeaf(IoUsage value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public IoUsage Value { get; set; }
    }

    /// <summary>
    /// Node of the <see cref="IoUsageTree"/> tree.
    /// </summary>
    /// <typeparam name="T">Type of the <see cref="Node{T}"/>'s leaf</typeparam>
    internal class Node<T>
    {
        /// <summary>
        /// Dictionary with all the children connected to this node. The key is the branch name.
        /// </summary>
        private readonly Dictionary<string, Node<T>> childNodes = new Dictionary<string, Node<T>>();

        /// <summary>
        /// Gets or sets the leaf.
        /// </summary>
        public T Leaf { get; set; }

        /// <summary>
        /// Determines whether this instance has a leaf.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has a leaf; otherwise, <c>false</c>.
        /// </returns>
        public bool HasLeaf()
        {
            return this.Leaf != null;
        }

        /// <summary>
        /// Adds a branch with the specified node.
        /// </summary>
        /// <param name="key">The branch name.</param>
        /// <param name="node">The node; can be a leaf or another tree.</param>
        public void Add(string key, Node<T> node)
        {
            if (this.childNodes.ContainsKey(key))
            {
                this.childNodes[key] = node;
                return;
            }

            this.childNodes.Add(key, node);
        }

        /// <summary>
        /// Gets the node with the specified key; <see langword="null" /> if not existent.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public Node<T> Get(string key)
        {
            Node<T> result;
            return this.childNodes.TryGetValue(key, out result) ? result : null;
        }
    }
}
