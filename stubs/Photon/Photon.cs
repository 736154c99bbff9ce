// Stand-in for Photon PUN: one local client in this process. Connecting, joining and creating a
// room answer on the next frame through the callbacks PUN sends by name to every behaviour; a
// random join finds no room, so one is created. Instantiate goes through Resources, and the view
// it makes is the local player's. RPCs to All run here at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause { ExceptionOnConnect, SecurityExceptionOnConnect, TimeoutDisconnect, InternalReceiveException, DisconnectByServer, DisconnectByServerLogic, DisconnectByServerUserLimit, Exception, InvalidRegion, MaxCcuReached, InvalidAuthentication, AuthenticationTicketExpired, DisconnectByClientTimeout }

public class PhotonPlayer
{
    public readonly int ID;
    public readonly bool isLocal;
    public string NickName = "";
    public ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public PhotonPlayer(bool isLocal, int id)
    {
        this.isLocal = isLocal;
        ID = id;
    }

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> p in propertiesToSet) CustomProperties[p.Key] = p.Value;
    }

    public override string ToString() { return NickName; }
}

public class RoomInfo
{
    public string Name;
}

public class Room : RoomInfo
{
    public bool IsOpen = true, IsVisible = true;
    public byte MaxPlayers;
}

public class RoomOptions
{
    public byte MaxPlayers;
    public bool IsOpen = true, IsVisible = true;
}

public class TypedLobby
{
}

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();

    public PhotonStream(bool write) { isWriting = write; }

    public bool isWriting { get; private set; }

    public void SendNext(object obj) { data.Enqueue(obj); }

    public object ReceiveNext() { return data.Dequeue(); }

    /// <summary>What was written, to be read on the other side.</summary>
    internal PhotonStream ToReading()
    {
        PhotonStream reading = new PhotonStream(false);
        foreach (object o in data) reading.data.Enqueue(o);
        return reading;
    }
}

public class PhotonMessageInfo
{
    public PhotonPlayer sender;
    public PhotonView photonView;
}

public class PhotonView : MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner;

    public bool isMine { get { return owner != null && owner.isLocal; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (RemoteClient remote in UnityEngine.Object.FindObjectsOfType<RemoteClient>()) remote.Heard(methodName);
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        PhotonNetwork.Invoke(gameObject, methodName, parameters ?? new object[0]);
    }
}

public static class PhotonNetwork
{
    static int nextViewId = 1;
    static readonly List<PhotonPlayer> players = new List<PhotonPlayer>();

    public static bool connected { get; private set; }
    public static bool offlineMode;
    public static bool autoJoinLobby = true;
    public static PhotonPlayer player = new PhotonPlayer(true, 1);
    public static Room room { get; private set; }

    public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : players.ToArray(); } }

    static void Callback(string name, object arg = null) { EngineHost.NextFrame(() => EngineHost.SendToAll(name, arg)); }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        Callback(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
        return true;
    }

    public static void Disconnect()
    {
        connected = false;
        room = null;
        players.Clear();
        Callback("OnDisconnectedFromPhoton");
    }

    /// <summary>No other client has a room open here, so a random join fails.</summary>
    public static bool JoinRandomRoom()
    {
        Callback("OnPhotonRandomJoinFailed");
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        room = new Room { Name = roomName ?? Guid.NewGuid().ToString("N"), MaxPlayers = roomOptions == null ? (byte)0 : roomOptions.MaxPlayers };
        players.Clear();
        players.Add(player);
        Callback("OnCreatedRoom");
        Callback("OnJoinedRoom");
        return true;
    }

    public static RoomInfo[] GetRoomList() { return new RoomInfo[0]; }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Spawn(prefabName, position, rotation, player);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return Spawn(prefabName, position, rotation, null);
    }

    static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        PhotonView view = go.GetComponent<PhotonView>() ?? go.AddComponent<PhotonView>();
        view.owner = owner;
        view.viewID = nextViewId++;
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo { sender = owner, photonView = view }, SendMessageOptions.DontRequireReceiver);
        return go;
    }

    public static void Destroy(GameObject targetGo) { UnityEngine.Object.Destroy(targetGo); }

    public static void Destroy(PhotonView targetView) { UnityEngine.Object.Destroy(targetView.gameObject); }

    /// <summary>The host's second client: a player joins the room and its plane appears (a view
    /// that is not this client's), driven by RemoteClient.</summary>
    public static GameObject JoinRemote(string nickName, string prefabName, Vector3 position, Quaternion rotation)
    {
        PhotonPlayer remote = new PhotonPlayer(false, players.Count + 1) { NickName = nickName };
        players.Add(remote);
        Callback("OnPhotonPlayerConnected", remote);
        GameObject plane = Spawn(prefabName, position, rotation, remote);
        plane.AddComponent<RemoteClient>();
        return plane;
    }

    /// <summary>Runs an RPC: the method of that name and arity on each behaviour of the object.</summary>
    internal static void Invoke(GameObject go, string methodName, object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour mb in go.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == parameters.Length);
            if (m == null) continue;
            try
            {
                m.Invoke(mb, parameters);
            }
            catch (TargetInvocationException e)
            {
                EngineHost.Report(e.InnerException);
            }
        }
    }
}

/// <summary>
/// The other player's client, seen from here: its plane holds the pose it has (its state is sent
/// back as if it came over the network), it starts the match three seconds after it joined, it
/// respawns its plane when it falls, and it agrees to a rematch.
/// </summary>
public class RemoteClient : MonoBehaviour
{
    public float startDelay = 3f;

    void Start() { Invoke("StartMatch", startDelay); }

    void StartMatch() { PhotonNetwork.Invoke(gameObject, "GameStartNet", new object[0]); }

    internal void Heard(string methodName)
    {
        if (methodName == "ReStartRedy") EngineHost.NextFrame(() => PhotonNetwork.Invoke(gameObject, "ReStartRedy", new object[] { 9 }));
    }

    /// <summary>Its own client sees its plane fall too and, the fall's clip over, respawns it for all.</summary>
    void Update()
    {
        Component plane = GetComponent("AirplaneCtl");
        if ((int)plane.GetType().GetField("hp").GetValue(plane) <= 0 && !GetComponent<Animation>().isPlaying)
            PhotonNetwork.Invoke(gameObject, "Respone", new object[0]);
    }

    void LateUpdate()
    {
        PhotonStream sent = new PhotonStream(true);
        PhotonMessageInfo info = new PhotonMessageInfo { sender = GetComponent<PhotonView>().owner, photonView = GetComponent<PhotonView>() };
        PhotonNetwork.Invoke(gameObject, "OnPhotonSerializeView", new object[] { sent, info });
        PhotonNetwork.Invoke(gameObject, "OnPhotonSerializeView", new object[] { sent.ToReading(), info });
    }
}
