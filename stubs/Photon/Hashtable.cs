// Stand-in for ExitGames Photon client (ExitGames.Client.Photon): plain stand-in (property table), Hashtable only.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    // A Dictionary whose indexer gives null for a missing key; the setter adds or overwrites.
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }
}
