// Stand-in for Photon PUN: plain stand-in (game server), PhotonView: id, owner, RPC by name, host-side linked copies.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    // Both are set by PhotonNetwork before Awake; a view placed otherwise has id 0 and no owner.
    public int viewID { get; internal set; }
    public PhotonPlayer owner { get; internal set; }

    // Host side: the view whose serialization this copy receives, and this view's own copies.
    internal PhotonView source;
    List<PhotonView> copies;
    internal List<PhotonView> Copies { get { return copies ?? (copies = new List<PhotonView>()); } }

    // A view without owner is a scene object, the master's.
    public bool isMine { get { return owner == null ? PhotonNetwork.isMasterClient : owner.isLocal; } }

    // The side an RPC runs on (the local views, or the linked copies that stand for another client's); a copy shares
    // its source's id, and Find prefers the view of that side.
    static bool onCopySide;

    public static PhotonView Find(int viewID)
    {
        PhotonView any = null;
        foreach (var v in Object.FindObjectsOfType<PhotonView>())
        {
            if (v.viewID != viewID) continue;
            if ((v.source != null) == onCopySide) return v;
            if (any == null) any = v;
        }
        return any;
    }

    // Local client for All; the other copies of this view for All/Others.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (parameters == null) parameters = new object[0];
        if (target != PhotonTargets.Others)
        {
            Call(this, methodName, parameters);
        }
        foreach (var v in OtherCopies())
        {
            Call(v, methodName, parameters);
        }
    }

    // Every live view of this one's group (its source and the source's copies) except itself.
    internal List<PhotonView> OtherCopies()
    {
        var root = source != null ? source : this;
        var list = new List<PhotonView>();
        if (root != this && root != null) list.Add(root);
        foreach (var c in root.Copies)
        {
            if (c != null && c != this) list.Add(c);
        }
        return list;
    }

    // The behaviours on that object itself (not its children).
    internal static List<UnityEngine.MonoBehaviour> Behaviours(GameObject go)
    {
        var list = new List<UnityEngine.MonoBehaviour>();
        foreach (var c in go.components)
        {
            if (c is UnityEngine.MonoBehaviour b) list.Add(b);
        }
        return list;
    }

    static void Call(PhotonView view, string methodName, object[] parameters)
    {
        bool found = false;
        foreach (var comp in Behaviours(view.gameObject))
        {
            var m = Host.FindMethod(comp.GetType(), methodName, parameters.Length);
            if (m == null || !m.IsDefined(typeof(UnityEngine.RPC), true)) continue;
            found = true;
            bool side = onCopySide;
            onCopySide = view.source != null;
            try { Host.Send(comp, methodName, parameters); }
            finally { onCopySide = side; }
        }
        if (!found) Debug.LogWarning("PhotonView.RPC: no [RPC] method " + methodName + " on " + view.gameObject.name);
    }
}
