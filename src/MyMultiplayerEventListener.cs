/*
 * Handles multiplayer callbacks, acting only on peer connects and disconnects by logging the count
 * of peer IDs received.
 */
using Facebook.Unity;


public class MyMultiplayerEventListener  {



    public MyMultiplayerEventListener() {
       
    }
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) {
       
    }
    public void OnPeersDisconnected(string[] peers) {
       // A null peers array throws here, because Length is read unchecked.
       UnityEngine.Debug.Log("OnPeersDisconnected:"+peers.Length);
    }

    public void OnPeersConnected(string[] peers) {
       UnityEngine.Debug.Log("OnPeersConnected:"+peers.Length);
    }
}
