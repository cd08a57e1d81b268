/*
 * Holds a function entry's index, name and two integer icon values.
 */
namespace CydaTec
{
    public class FunctionItem
    {
        public string index { get; set; }
        public string name { get; set; }
        public int icon { get; set; }
        public int drawerIcon { get; set; }
    }
}
