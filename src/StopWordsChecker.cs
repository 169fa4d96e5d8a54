/*
 * Decides whether page text contains inappropriate or custom stop words. Init loads ranked phrases
 * from an embedded resource of phrase|rank lines when that check is enabled, plus the settings'
 * custom words; CheckText first scores long words against the ranked list, then searches for
 * custom words as substrings. Init must run before CheckText, and each run replaces the previous
 * lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;


namespace WebsiteSecurityMonitor
{
    public class StopWordsChecker
    {
        Hashtable badWordsMap = new Hashtable(new EqualityComparer());
        List<string> customWords = new List<string>();
        //=============================================
        public void Init(AppSettings settings)
        {
            badWordsMap.Clear();
            customWords.Clear();

            if (settings.CheckInappropriateContent)
            {
                // read words from file
                using (Stream str = Assembly.GetExecutingAssembly().GetManifestResourceStream("WebsiteSecurityMonitor.WordsPatterns.txt"))
                {
                    using (StreamReader rdr = new StreamReader(str))
                    {
                        while (!rdr.EndOfStream)
                        {
                            // Lines are lowercased on read to match the lowercased words CheckText
                            // looks up; the text before the first | is the phrase and the second
                            // field its rank.
                            string strLine = rdr.ReadLine().ToLower();
                            string[] parts = strLine.Split(new char[] { '|' });
                            //
                            AddPhrase(parts[0], Convert.ToInt32(parts[1]), Convert.ToInt32(parts[1]));
                        }
                    }
                }
            }

            // get custom words
            if (settings.StopWords.Count > 0)
            {
                foreach (string w in settings.StopWords)
                {
                    customWords.Add(w);
                }
            }
        }
        //==============================================
        private void AddPhrase(string phrase, int rank, int cat)
        {
            // Hashtable.Add throws when the comparer finds the key already present, so a repeated
            // phrase stops Init.
            badWordsMap.Add(phrase, rank);
        }
        //==============================================
        string[] SplitWords(string s)
        {
            // split an input string into its component words in an array
            return Regex.Split(s, @"\W+");   // split on one or more non-word characters
        }

        //==============================================
        public bool CheckText(string strText, ref string strBadWords)
        {
            strBadWords = "";
            //
            HashSet<string> foundWords = new HashSet<string>();            
            //
            string[] words = SplitWords(strText);
            int nRateSum = 0;
            string strWords = "";

            // first method: bad words & phrases list
            foreach (string word in words)
            {
                string lowercaseWord = word.ToLower();
                
                // Words of three characters or fewer, including the empty first element Split
                // yields for text starting with a non-word character, are never scored.
                if (lowercaseWord.Length > 3)
                {
                    // foundWords makes each distinct word count once: a rank-2 word appearing five
                    // times adds 2, not 10.
                    if (badWordsMap.ContainsKey(lowercaseWord) && !foundWords.Contains(lowercaseWord))
                    {
                        strWords += lowercaseWord + ' ';
                        nRateSum += Convert.ToInt32(badWordsMap[lowercaseWord]);
                        foundWords.Add(lowercaseWord);
                    }

                    // Ranks accumulate until they reach 3, e.g. 1 plus 2, and then the
                    // space-separated words found so far are returned; a lower total falls through
                    // to the custom words.
                    if (nRateSum >= 3)
                    {
                        strBadWords = strWords; // message
                        return true;
                    }
                }
            }

            // second method: custom words
            foreach (string w in customWords)
            {
                // Custom entries are searched as case-insensitive substrings of the whole text, so
                // they may span several words; the first hit is returned alone.
                int nStart = strText.IndexOf(w, StringComparison.CurrentCultureIgnoreCase);

                if (nStart != -1)
                {
                    strBadWords = w;
                    return true;
                }
            }

            return false;
        }
    }
    //==============================================
    class EqualityComparer : IEqualityComparer
    {
        public bool Equals(Object x, Object y)
        {
            string sx = x.ToString();
            string sy = y.ToString();
            // Keys match by containment of one string in the other, not by exact equality.
            return sx.Contains(sy);
        }
        public int GetHashCode(Object obj)
        {
            // Hashing the lowercased text puts keys that differ only in case in the same bucket.
            return obj.ToString().ToLower().GetHashCode();
        }
    }        
}
