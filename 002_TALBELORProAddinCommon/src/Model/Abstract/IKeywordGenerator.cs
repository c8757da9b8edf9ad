/*
 * Declares index-based keyword access: next index, current index and lookup by index.
 */
namespace TALBELORPro.Addin.Common.Model.Abstract
{
    public interface IKeywordGenerator
    {
        int GetNextKeywordIndex();

        int GetCurrentKeywordIndex();

        string GetKeywordByIndex(int keywordIndex);
    }
}
