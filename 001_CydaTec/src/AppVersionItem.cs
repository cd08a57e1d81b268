/*
 * Two behaviour-free holders: version details of an app and, nested in it, a Dialog of prompt
 * strings.
 */
namespace CydaTec
{
    class AppVersionItem
    {
        public long update { get; set; }
        public string app { get; set; }
        public bool fetch { get; set; }
        public string status { get; set; }
        public string name { get; set; }
        public string locale { get; set; }
        public Dialog dialog { get; set; }
        public string published { get; set; }
        public string version { get; set; }
    }

    /// <summary>
    /// This is CydaTec.Dialog; files that also import Android.App must qualify the name.
    /// </summary>
    public class Dialog
    {
        public string update { get; set; }
        public string title { get; set; }
        public string rate { get; set; }
        public string skip { get; set; }
        public string wbody { get; set; }
    }
}
