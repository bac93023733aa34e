/*
 * Clicking asks the server, through the player, for the named player's info.
 */
using UnityEngine;
using KBEngine;

public class NGUIRankItem : MonoBehaviour
{
    public string player_name;
    public void click()
    {
        KBEngineApp.app.player().baseCall("reqOthersInfo", player_name);
    }
}
