// Stand-in for DotNetExtender.Text.TextCompare, from the editor maker's own library, which no registry
// serves: the six compare methods of the search dialog's list, and the comparison that the editor's
// search and replace use.
using System.Text.RegularExpressions;

namespace DotNetExtender.Text
{
	public enum CheckCondition
	{
		Exact,
		Partial,
		Prefix,
		Suffix,
		RegularExpression,
		Word
	}

	public class TextCompare
	{
		private static readonly string[] names = { "完全一致", "部分一致", "前方一致", "後方一致", "正規表現", "単語単位" };

		/// <summary>The compare method for its name in the list; partial match for any other name.</summary>
		public static CheckCondition GetCheckCondition(string name)
		{
			int index = System.Array.IndexOf(names, name);
			return index < 0 ? CheckCondition.Partial : (CheckCondition)index;
		}

		/// <summary>
		/// The pattern that finds key in a text under the condition: IsMatch tests a text, and Replace puts
		/// a new string in place of what matched (the whole text for an exact match).
		/// </summary>
		public static Regex CreateRegex(string key, CheckCondition condition, bool ignoreCase)
		{
			string literal = Regex.Escape(key);
			string pattern;
			switch (condition)
			{
				case CheckCondition.Exact: pattern = "^" + literal + "$"; break;
				case CheckCondition.Prefix: pattern = "^" + literal; break;
				case CheckCondition.Suffix: pattern = literal + "$"; break;
				case CheckCondition.RegularExpression: pattern = key; break;
				case CheckCondition.Word: pattern = @"\b" + literal + @"\b"; break;
				default: pattern = literal; break;
			}
			return new Regex(pattern, ignoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
		}
	}
}
