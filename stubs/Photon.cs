// Stand-in for Photon PUN (the client library) and the Photon game server, which can't be had here.
// The room holds one local client: it is the master client and owns every view, so an RPC runs the
// [PunRPC] method of that name on the view's object at once, whatever the targets.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, MasterClient, AllBufferedViaServer }

public enum ConnectionState { Disconnected, Connected }

public class PhotonPlayer
{
	public int ID = 1;
}

public class PhotonMessageInfo { }

public class PhotonView : UnityEngine.MonoBehaviour
{
	public bool isMine { get { return true; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		Call(methodName, parameters, true);
	}

	/// <summary>Passes the stream to every OnPhotonSerializeView of the view's object, writing or reading.</summary>
	public void SerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		Call("OnPhotonSerializeView", new object[] { stream, info }, false);
	}

	void Call(string methodName, object[] parameters, bool rpcOnly)
	{
		foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (method != null && (!rpcOnly || method.IsDefined(typeof(PunRPC), true)))
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, parameters, null);
		}
	}
}

public class PhotonStream
{
	readonly List<object> data;
	int next;

	public PhotonStream(bool write, object[] incomingData = null)
	{
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get; private set; }

	public void SendNext(object value) { data.Add(value); }
	public object ReceiveNext() { return data[next++]; }
	public object[] ToArray() { return data.ToArray(); }
}

public static class PhotonNetwork
{
	public static string playerName = string.Empty;
	public static PhotonPlayer player = new PhotonPlayer();
	public static ConnectionState connectionState = ConnectionState.Connected;
	public static bool isMasterClient { get { return true; } }

	public static void Disconnect()
	{
		connectionState = ConnectionState.Disconnected;
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
	}

	public static void Destroy(GameObject target)
	{
		UnityEngine.Object.Destroy(target);
	}
}
