/*
 * Pairs a display text with an icon string for one navigation bar entry.
 */
namespace Console_Configuration_Tool.Models
{
    public class NavigationBarItem
    {
        public string Text { get; set; }
        public string Icon { get; set; }
    }
}
