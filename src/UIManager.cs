using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// Responsible for handling UI screens 
/// </summary>
public class UIManager : Singleton<UIManager>
{
    /// <summary>
    /// Initialize the Dictionary that will be populated 
    /// for accessing UI screens via enum type
    /// </summary>
    private Dictionary<UIScreenType, UIScreen> screenRefs;
    private UIPopup popup;
    /// <summary>
    /// Reference to the current screen, default to null
    /// </summary>
    private UIScreen activeScreen;
    /// <summary>
    /// Use a backwards progression stack for tracking 
    /// and rolling back screens.
    /// </summary>
    private Stack<UIScreenType> historyStack;
    public override void Awake()
    {
    }
    private void Start()
    {
        // Init runs in Start, after every scene object's Awake, so child screens have cached their
        // CanvasGroup and bound their buttons before any navigation reaches them.
        Init();
        if (AdsManager.Instance)
            AdsManager.Instance.ShowBanner();
    }
    private void Update()
    {
    }
    /// <summary>
    /// Find all Screen prefabs on 
    /// Canvas and register them in the
    /// dictionary for use throughout the
    /// project
    /// </summary>
    private void Init()
    {
        historyStack = new Stack<UIScreenType>();
        screenRefs = new Dictionary<UIScreenType, UIScreen>();
        //Initialize with null references 
        foreach (UIScreenType screen in Enum.GetValues(typeof(UIScreenType)))
        {
            // Every enum value gets a key, so screenRefs[type] never throws in ShowScreen or
            // HideScreen. A screen missing from the hierarchy stays null and is only logged.
            screenRefs.Add(screen, null);
        }
        Debug.Log("initFirst");
        if (transform.childCount == 0)
            return;
        //Replace null references with actual screen references. 
        foreach (Transform child in transform)
        {
            if (child.GetComponent<UIScreen>() != null)
            {
                // If two children share a screenID, the later child in hierarchy order replaces
                // the earlier one.
                screenRefs[child.GetComponent<UIScreen>().screenID] = child.GetComponent<UIScreen>();
            }
            else if (popup == null && child.GetComponent<UIPopup>() != null)
            {
                // Only the first UIPopup child is kept. Without one, popup stays null and
                // ShowPopup and DismissPopup throw.
                popup = child.GetComponent<UIPopup>();
            }
        }
        // The screen already marked visible becomes active. With none visible this is null, so the
        // first GoToScreen shows without hiding or pushing history.
        activeScreen = screenRefs.Where(n => n.Value != null && n.Value.isVisible).Select(n => n.Value).FirstOrDefault();
        Debug.Log("init");
    }
    /// <summary>
    /// Basic navigation for linear navigation.
    /// Use if you need to establish a back stack.
    /// </summary>
    /// <param name="type"></param>
    public void GoToScreen(UIScreenType type)
    {
        if (activeScreen != null)
        {
            // The current screen is pushed unless the stack has entries and the target is the
            // current screen. On an empty stack even a self-navigation is recorded.
            if (historyStack.Count == 0 || !activeScreen.screenID.Equals(type))
            {
                historyStack.Push(activeScreen.screenID);
            }
            // The next screen appears only when the current fade-out finishes, through the
            // post-fade callback.
            activeScreen.Hide(() =>
            {
                ShowScreen(type);
            });
        }
        else
        {
            ShowScreen(type);
        }
    }
    /// <summary>
    /// Basic "back" navigation. 
    /// GoBack to previous screens per what has
    /// been added to the stack. 
    /// </summary>
    public void GoBack()
    {
        if (historyStack.Count > 0)
        {
            //If there are screens to move back to: 
            //  1.) Pop the stack so that we can get a refernece to the screen type that is next. 
            //  2.) Hide the current screen with a callback which will show the next screen. 
            activeScreen.Hide(() =>
            {
                // Pop happens when the fade-out ends, not when GoBack is called, so the entry
                // stays on the stack while the fade runs.
                ShowScreen(historyStack.Pop());
            });
        }
    }
    /// <summary>
    /// General navigation allows the user to freely
    /// navigate to any screen. 
    /// </summary>
    /// <param name="type"></param>
    public void ShowScreen(UIScreenType type)
    {
        if (screenRefs[type] != null)
        {
            screenRefs[type].Show(null);
            // activeScreen switches at once, while the fade-in is still running.
            activeScreen = screenRefs[type];
        }
        else
        {
            Debug.Log(type.ToString() + " screen is missing from the UI Root");
        }
    }
    public void HideScreen(UIScreenType type)
    {
        if (screenRefs[type] != null)
        {
            screenRefs[type].Hide(null);
            // This clears activeScreen whichever type was hidden, so the next GoToScreen shows
            // without hiding anything or pushing history.
            activeScreen = null;
        }
    }
    /// <summary>
    /// show a popup
    /// </summary>
    /// <param name="type">Enum holding all the possible popups</param>
    /// <param name="title"></param>
    /// <param name="description"></param>
    /// <param name="buttonparams">
    /// a dictionary of button amp names and actions
    /// like 
    /// <code>
    /// new KeyValuePair<string,Action>("OK", ()=>{
    ///     Debug.Log("happens OnClick of the button"),
    ///     UImanager.dismissPopup();
    /// });
    /// </code>
    /// </param>
    public void ShowPopup(UIPopupType type, string title, string description, params KeyValuePair<string, Action>[] buttonparams)
    {
        popup.Show(type, title, description, buttonparams);
    }
    public void DismissPopup()
    {
        popup.Dismiss();
    }
}
