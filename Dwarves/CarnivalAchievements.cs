/*
 * An empty class with only a default constructor and no state.
 */
namespace Dwarves
{
    public class CarnivalAchievements
    {
        public CarnivalAchievements()
        {
        }
    }
}
