/*
 * Derives a short Name for a node from its Title. Stop words, loaded once from two embedded
 * resources, are dropped, and the first two remaining words are joined with underscores. A number
 * is appended when a sibling under the same parent already has that name. Nodes that already have
 * a name are left alone unless overrideExisting is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using garmeTro.Core.Entities.Sop;
using garmeTro.Core.Entities.Sop.Nodes;
using garmeTro.Core.Utility;

namespace garmeTro.Platform.Core.Utility
{
    public class StaticNameAssigner
    {
        private static readonly IList<string> StopWords;
        private static readonly char[] Splitters;
        /// <summary>
        /// Each line of each resource becomes one stop word; a resource that cannot be found yields
        /// a null stream and is skipped, so the list may end up empty.
        /// </summary>
        static StaticNameAssigner()
        {
            StopWords = new List<string>();
            Splitters = new[] { ' ', ',', '.', '"', '\t', '\n', '\r', '\'', '\\', '/', '?', '!', '=', '(', ')', '&', '%', '$', '§', '@', ';', '.', ':', '#', '*', '+', '~', '´', '`', '^', '°', '_', '-' };
            string[] stopWordResources =
            {
                "garmeTro.Platform.Core.Assets.Stopwords.stopwords_lang_de.txt",
                "garmeTro.Platform.Core.Assets.Stopwords.stopwords_lang_en.txt"
            };

            foreach (var resource in stopWordResources)
            {
                using (
                    Stream data = typeof(StaticNameAssigner).Assembly.GetManifestResourceStream(resource)
                    )
                    if (data != null)
                    {
                        using (var sr = new StreamReader(data))
                        {
                            string line;
                            while ((line = sr.ReadLine()) != null)
                            {
                                StopWords.Add(line);
                            }
                        }
                    }
            }
        }

        /// <summary>
        /// Equality ignores case by comparing the invariant lowercase forms; two nulls are equal,
        /// and a null never equals a non-null string.
        /// </summary>
        private class CaseInsensitiveEqualityComparer : EqualityComparer<string>
        {
            public override bool Equals(string x, string y)
            {
                if (x == null && y != null) return false;
                if (x != null && y == null) return false;
                if (x == null && y == null) return true;
                return x.ToLowerInvariant() == y.ToLowerInvariant();
            }

            public override int GetHashCode(string obj)
            {
                if (obj == null)
                    throw new ArgumentNullException("obj");

                return obj.GetHashCode();
            }
        }

        public void Assign(Node node, bool overrideExisting = false)
        {
            if (node == null)
                throw new ArgumentNullException("node");

            if (node.Title == null)
                return;

            if (!String.IsNullOrWhiteSpace(node.Name) && !overrideExisting)
                return;

            // Only nodes that have a parent, plus Form and Vob nodes, get a name; any other
            // parentless node is returned from unnamed.
            var parent = node.GetParent();
            bool unknownLocation = parent == null;
            bool staticOrVob = node is Form || node is Vob;

            if (unknownLocation && !staticOrVob)
                return;

            // Stop words are checked against the word with special characters removed, but the
            // word as written is kept. With no stop words involved, "Oil-level (front)" splits
            // into Oil, level and front and yields Oil_level.
            var words = node.Title.Split(Splitters, StringSplitOptions.RemoveEmptyEntries);

            var maxWords = 2;
            var acceptedWords = new List<String>();
            foreach (var word in words)
            {
                if (!StopWords.Contains(StringUtil.RemoveSpecialCharacters(word), new CaseInsensitiveEqualityComparer()))
                {
                    acceptedWords.Add(word);
                    if (acceptedWords.Count >= maxWords)
                        break;
                }
            }

            // When every word is a stop word, the fallback is the first 20 characters of the title
            // with special characters removed.
            string staticName= null;
            if(acceptedWords.Count != 0)
                staticName = String.Join("_", acceptedWords);
            else
                staticName = StringUtil.RemoveSpecialCharacters(node.Title.Substring(0, Math.Min(20, node.Title.Length)));

            if (parent == null)
            {
                // we are the root, so there is nobody we could check for duplicates, 
                // so we assign a static name
                node.Name = staticName;
            }
            else
            {
                // check for duplicates
                var brotherNodes = parent.Children.Except(new []{node}).ToList();
                if (brotherNodes.Count == 0)
                {
                    node.Name = staticName;
                    return;
                }

                var tempStaticName = staticName;
                // The sibling comparison is case-sensitive. If Oil_level and Oil_level1 are taken,
                // the first pass moves to Oil_level1 and the second to Oil_level2, which is free,
                // so the node gets Oil_level2; at most 999 suffixes are tried.
                for (int i = 0; i < 999; i++)
                {
                    if (brotherNodes.Any(s => s.Name == tempStaticName))
                        tempStaticName = staticName + (i + 1).ToString();
                    else
                        break;
                }

                node.Name = tempStaticName;
            }
        }
    }
}
