/*
 * Collects one player's menu choices (title, color index and bot flag) through UI callbacks.
 * DeleteButton only raises deleteOrder for other code to act on, and the click handler plays the
 * button sound.
 */
using System;
using UnityEngine;

public class PlayerCreation : MonoBehaviour
{
    public String title;
    public int colorCode;
    public bool isBot;
    public GameObject colorDropDown;

    public bool deleteOrder;

    public void Awake()
    {
        
    }

    public void SetTitle(String value)
    {
        title = value;
    }

    public void SetColorCode(int value)
    {
        colorCode = value;
    }

    public void SetIsBot(bool value)
    {
        isBot = value;
    }

    public void DeleteButton()
    {
        deleteOrder = true;
    }

    public void PlayerCreationOnButtonClick()
    {
        SoundManager.sfxInstance.GameplayBgm.PlayOneShot(SoundManager.sfxInstance.buttonClickFx);
    }

}
