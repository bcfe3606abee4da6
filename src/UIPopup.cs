using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// The kinds of popup, each with its own marker on the popup
/// </summary>
public enum UIPopupType
{
    Info,
    Warning,
    Error
}
/// <summary>
/// The popup under the UI root that UIManager shows and dismisses
/// </summary>
public class UIPopup : MonoBehaviour
{
    [SerializeField] Text txt_Title;
    [SerializeField] Text txt_Description;
    [SerializeField] Button[] buttons;
    /// <summary>
    /// One marker object per UIPopupType value, in the enum's order
    /// </summary>
    [SerializeField] GameObject[] typeMarkers;
    /// <summary>
    /// Fills the popup and shows it: a button for each pair, labelled with its key,
    /// running its action; the buttons left over are hidden.
    /// </summary>
    public void Show(UIPopupType type, string title, string description, KeyValuePair<string, Action>[] buttonparams)
    {
        txt_Title.text = title;
        txt_Description.text = description;
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onClick.RemoveAllListeners();
            buttons[i].gameObject.SetActive(i < buttonparams.Length);
            if (i < buttonparams.Length)
            {
                Action action = buttonparams[i].Value;
                buttons[i].GetComponentInChildren<Text>().text = buttonparams[i].Key;
                buttons[i].onClick.AddListener(() => action());
            }
        }
        for (int i = 0; i < typeMarkers.Length; i++)
        {
            typeMarkers[i].SetActive(i == (int)type);
        }
        gameObject.SetActive(true);
    }
    public void Dismiss()
    {
        gameObject.SetActive(false);
    }
}
