using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// This wrapper class is used to associate button input with screens so to 
/// perform back navigation.
/// </summary>
[Serializable]
public class NavigationPair
{
    /// <summary>
    /// Same label as enum value
    /// </summary>
    /// 
    [HideInInspector]
    public string label;
    /// <summary>
    /// The button which we want to activate navigation 
    /// </summary>
    public Button button;
    /// <summary>
    /// the screen type we want to navigate to 
    /// </summary>
    public UIScreenType screen;
}
/// <summary>
/// The Goal of this class is to provide a wrapper interface where the developer can 
/// expose items of interest in the inspector. This will allow them to create 
/// new screens without ever edit this class.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIScreen : MonoBehaviour
{
    /// <summary>
    /// The hideinspector attribute allows the program
    /// to interact with variables without cluttering up the 
    /// inspector with excessive displayed variables. 
    /// </summary>
    [HideInInspector]
    [SerializeField]
    bool visibility = true;
    /// <summary>
    /// For interacting with cavasGroup inspector
    /// values
    /// </summary>
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Dropdown for selecting the screen 
    /// </summary>
    public UIScreenType screenID;
    /// <summary>
    /// To expose the button to screen binding in the 
    /// inspector. 
    /// </summary>
    public List<NavigationPair> ButtonToScreenList;
    /// <summary>
    /// To expose the GoBack Button 
    /// </summary>
    public Button backButton;
    /// <summary>
    /// To expose the On Show Actions
    /// </summary>
    public UnityEvent OnShow;
    /// <summary>
    /// To expose the Onhide Actions
    /// </summary>
    public UnityEvent OnHide;
    /// <summary>
    /// To enable thing to fade over time 
    /// </summary>
    /// 
    private bool isFading = false;
    private float targetAlpha;
    private float currentVelocity;
    /// <summary>
    /// This is the SmoothDamp smoothing time in seconds, roughly how long a full fade takes.
    /// </summary>
    private float timeToFade = 0.15f;
    /// <summary>
    /// Toggles the visibliyt of the panel and initializes a target 
    /// for fading effects. 
    /// </summary>
    public bool isVisible
    {
        get
        {
            /// returns the visibility of the screen 
            /// without exposing the setter to the 
            /// inspector
            /// 
            return visibility;
        }
        set
        {
            //Set the visibility flag and 
            //determine fade amount for the 
            //update loop. 
            visibility = value;
            if (value)
            {
                targetAlpha = 1.0f;
            }
            else
            {
                targetAlpha = 0.0f;
            }
            // Setting isVisible only sets the target. Alpha then moves toward it over later frames
            // in Update.
            isFading = true;
        }
    }
    //A callback action post fade
    private Action _postFadeAction;
    private void Awake()
    {
        //Cache the value so you dont have to call it multiple times
        canvasGroup = GetComponent<CanvasGroup>();
        BindButtonsToScreens();
        //Add listener if back button exists on screen. 
        if (backButton != null)
        {
            // Back presses go through UIManager's history stack, not to a fixed screen.
            backButton.onClick.AddListener(() =>
            {
                UIManager.Instance.GoBack();
            });
        }
    }
    //In order to update the visibility of the screen at run time, the following update function added.
    private void Update()
    {
        if (isFading)
        {
            FadeAnimation();
        }
    }
    //Using the elements instantiated in the list “ButtonToScreenList”, this function binds the value of the buttons 
    //with the appropriate screens.
    private void BindButtonsToScreens()
    {
        if (ButtonToScreenList.Count != 0)
        {
            for (int i = 0; i < ButtonToScreenList.Count; i++)
            {
                // Each pair needs a button assigned, or subscribing throws.
                Button _button = ButtonToScreenList[i].button;
                // This is copied to a local so each lambda keeps its own target. Reading
                // ButtonToScreenList[i] inside the lambda would use the final i, equal to Count,
                // and throw.
                UIScreenType tempScreen = ButtonToScreenList[i].screen;
                _button.onClick.AddListener(() =>
                {
                    UIManager.Instance.GoToScreen(tempScreen);
                });
            }
        }
    }
    private void FadeAnimation()
    {
        // currentVelocity carries across frames and across a change of direction, so a fade
        // reversed midway eases rather than jumps.
        canvasGroup.alpha = Mathf.SmoothDamp(//Applies a gradual change to a group of values.
                                canvasGroup.alpha,
                                 targetAlpha,
                                  ref currentVelocity, timeToFade);
        //tolerance ensures we hit 1 or 0 
        if (IsApproximately(canvasGroup.alpha, targetAlpha, 0.01f))
        {
            canvasGroup.alpha = targetAlpha;
            isFading = false;
            if (_postFadeAction != null)
            {
                // This runs after alpha has snapped, so the next screen starts only once this one
                // is fully shown or hidden.
                _postFadeAction.Invoke();
            }
        }
    }
    private bool IsApproximately(float a, float b, float tolerance)
    {
        //checks to see if the two values are within a certain tolerance
        return Mathf.Abs(a - b) < tolerance;
    }
    public void Show(Action postFadeAction = null)
    {
        isVisible = true;
        ToggleInteractivity(true);
        // A new Show or Hide replaces any pending callback, so interrupting a fade drops the
        // earlier one.
        _postFadeAction = postFadeAction;
        OnShow.Invoke();
    }
    public void Hide(Action postFadeAction = null)
    {
        isVisible = false;
        // Raycasts are blocked as soon as hiding starts, so buttons ignore clicks during the
        // fade-out.
        ToggleInteractivity(false);
        _postFadeAction = postFadeAction;
        OnHide.Invoke();
    }
    /// <summary>
    /// Enables interactivity of button components on a 
    /// Given screen.
    /// </summary>
    public void ToggleInteractivity(bool val)
    {
        // Only raycast blocking changes. CanvasGroup.interactable is left as set.
        canvasGroup.blocksRaycasts = val;
    }
}
