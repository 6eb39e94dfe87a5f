/*
 * Fuzzy string matching: Distance computes the Levenshtein edit distance with a full
 * dynamic-programming table, and Search keeps the words whose similarity to a given word exceeds a
 * threshold.
 */
using System;
using System.Collections.Generic;

namespace CalraVia.IRSplit.Common.Utilities
{
    public static class Strings
    {
        public static int Distance(string s, string t)
        {
            var iN = s.Length;
            var iM = t.Length;
            var d = new int[iN + 1, iM + 1];

            if (iN == 0)
                return iM;

            if (iM == 0)
                return iN;

            int iCost;

            for (var i = 0; i <= iN; d[i, 0] = i++)
            {
            }
            for (var j = 0; j <= iM; d[0, j] = j++)
            {
            }

            for (var i = 1; i <= iN; i++)
                for (var j = 1; j <= iM; j++)
                {
                    // Each cell is the cheapest of deleting, inserting or substituting one
                    // character; e.g. turning "kitten" into "sitting" costs 3.
                    iCost = t.Substring(j - 1, 1) == s.Substring(i - 1, 1) ? 0 : 1;
                    d[i, j] = Math.Min(
                        Math.Min(d[i - 1, j] + 1, d[i, j - 1] + 1),
                        d[i - 1, j - 1] + iCost);
                }

            return d[iN, iM];
        }

        public static List<string> Search(string word, List<string> wordList, double fuzzyness)
        {
            var oList = new List<string>();
            foreach (var wordCmp in wordList)
            {
                var cost = Distance(word, wordCmp);
                var max = Math.Max(word.Length, wordCmp.Length);
                // Similarity is 1 minus the distance over the longer length: "kitten" against
                // "sitting" gives 1 - 3/7 ≈ 0.57, so the word is kept only when fuzzyness is below
                // that. Two empty strings give NaN and are never kept.
                var percentage = 1 -(double)cost/(double) max;
                if(percentage > fuzzyness)
                    oList.Add(wordCmp);
            }
            return oList;
        }
    }
}
