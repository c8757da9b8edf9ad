/*
 * Keeps a table's columns as an ordered list of name and caption pairs, and that order is the cell
 * order used by rows and stored records. As a stored item, each column's view is its name alone as
 * UTF-8 bytes, and reading a view back replaces the name but keeps the caption.
 */
using System.Collections.Generic;
using System.Text;

namespace Engine.MultiThreading.Storage
{
    internal class StorableDataColumns : StorableItem
    {
        List<KeyValuePair<string, string>> namesAndTitles = new List<KeyValuePair<string, string>>();

        public List<KeyValuePair<string, string>> NamesAndTitles 
        { 
            get { return namesAndTitles; } 
        }

        public int Add(string columnName, string columnTitle)
        {
            namesAndTitles.Add(new KeyValuePair<string, string>(columnName, columnTitle));
            // Returns the count after adding, which is the new column's position plus one, so the
            // first column added returns 1.
            return namesAndTitles.Count;
        }

        public void Clear()
        {
            // Swaps in a new list rather than emptying the old one, so a list got earlier from
            // NamesAndTitles keeps its pairs.
            namesAndTitles = new List<KeyValuePair<string, string>>();
        }

        protected override byte[] GetStorableView(int index)
        {
            return Encoding.UTF8.GetBytes(namesAndTitles[index].Key);
        }

        protected override void SetStorableView(int index, byte[] bytes, bool isTrimmed)
        {
            namesAndTitles[index] = new KeyValuePair<string, string>(Encoding.UTF8.GetString(bytes), namesAndTitles[index].Value);
        }
    }
}
