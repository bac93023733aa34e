/*
 * Steps through four flags, shown as the sprites flag_0 to flag_3, and registers the typed name
 * with the chosen flag through the player's register call; an empty name fires a PopText message
 * instead.
 */
using UnityEngine;
using KBEngine;

/// <summary>
/// Registration: the player's name and one of four flags.
/// </summary>
public class NGUIFlagInfoPanel : MonoBehaviour
{
    public UISprite flag_sprite;
    public UIInput name_input;
    public int flag;
    public void showFlag()
    {
        flag_sprite.spriteName = "flag_" + flag;
    }
    public void flagLeft()
    {
        // Adding 3 steps back without going negative: flag 0 gives 3.
        flag = (flag + 3) % 4;
        showFlag();
    }
    public void flagRight()
    {
        flag = (flag + 1) % 4;
        showFlag();
    }
    public void InputName()
    {
        name_input.isSelected = true;
    }
    public void register()
    {
        if (name_input.value.Length == 0)
        {
            KBEngine.Event.fireOut("PopText", "Please enter your name.");
            return;
        }
        KBEngineApp.app.player().baseCall("register", name_input.value, flag);
    }
}
