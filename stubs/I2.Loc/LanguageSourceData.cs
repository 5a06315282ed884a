// Stand-in for I2 Localization's language source: the languages and terms read from the project's terms file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace I2.Loc
{
    [Serializable]
    public class LanguageData
    {
        public string Name;
        public string Code;
        /// <summary>
        /// Bit 1 marks the language as disabled.
        /// </summary>
        public byte Flags;

        public bool IsEnabled() => (Flags & 1) == 0;
    }

    [Serializable]
    public class TermData
    {
        public string Term;
        public string[] Languages;
    }

    public class LanguageSourceData
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();
        public List<TermData> mTerms = new List<TermData>();

        /// <summary>
        /// Reads tab-separated text: a header "Key", then one "Name [code]" per language; then one term
        /// a line with its translation in each language. "\n" in a translation stands for a line break.
        /// </summary>
        public void Import_TSV(string text)
        {
            var lines = text.Replace("\r", "").Split('\n').Where(l => l.Length > 0).ToArray();
            foreach (var column in lines[0].Split('\t').Skip(1))
            {
                var open = column.LastIndexOf('[');
                mLanguages.Add(new LanguageData
                {
                    Name = column.Substring(0, open).Trim(),
                    Code = column.Substring(open + 1).TrimEnd(']'),
                });
            }
            foreach (var line in lines.Skip(1))
            {
                var cells = line.Split('\t');
                var term = GetTermData(cells[0]) ?? AddTerm(cells[0]);
                for (var i = 0; i < mLanguages.Count; i++)
                {
                    term.Languages[i] = i + 1 < cells.Length ? cells[i + 1].Replace("\\n", "\n") : "";
                }
            }
        }

        public TermData GetTermData(string term) => mTerms.FirstOrDefault(t => t.Term == term);

        public int GetLanguageIndexFromCode(string code) => mLanguages.FindIndex(l => l.Code == code);

        public int GetLanguageIndex(string name) => mLanguages.FindIndex(l => l.Name == name);

        public List<string> GetLanguages(bool skipDisabled = true) =>
            mLanguages.Where(l => !skipDisabled || l.IsEnabled()).Select(l => l.Name).ToList();

        private TermData AddTerm(string term)
        {
            var data = new TermData {Term = term, Languages = new string[mLanguages.Count]};
            mTerms.Add(data);
            return data;
        }
    }
}
