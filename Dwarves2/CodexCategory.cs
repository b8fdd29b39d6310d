/*
 * Holds only a category name string in a public field.
 */
namespace Dwarves2
{
    public class CodexCategory
    {
        public string sCategoryName;

        public CodexCategory()
        {
        }
    }
}
