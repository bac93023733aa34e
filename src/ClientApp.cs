using UnityEngine;
using KBEngine;

/// <summary>
/// Starts the KBEngine client; game and check_time tell it that a pvp battle is starting.
/// </summary>
public class ClientApp : MonoBehaviour
{
    public static ClientApp instance;
    public bool game;
    public float check_time;
    void Awake()
    {
        instance = this;
        KBEngineApp.app = new KBEngineApp();
    }
}
