// Stand-in for Tapjoy (TapjoyUnity): plain stand-in (ads); placements exist by name, no content ever arrives.
namespace TapjoyUnity
{
    public class TJPlacement
    {
        public delegate void OnContentReadyHandler(TJPlacement placement);

        // Never raised: no content arrives.
        public static event OnContentReadyHandler OnContentReady;

        readonly string name;

        // Host side: how often content was asked for.
        public int contentRequests;

        TJPlacement(string name) { this.name = name; }

        public static TJPlacement CreatePlacement(string name) { return new TJPlacement(name); }

        public string GetName() { return name; }

        public void RequestContent() { contentRequests++; }

        public bool IsContentReady() { return false; }

        public void ShowContent() { }
    }
}
