/*
 * Settings panel that ties a sound toggle, a sensitivity slider, a consent button and a done
 * button to values stored through GameConfiguration. Awake wires the listeners, Start loads the
 * stored values into the controls, and each handler writes its change back to the same keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : MonoBehaviour
{
    [SerializeField] Button btn_Sound;
    [SerializeField] Button btn_Done;
    [SerializeField] Slider slider_Sensitivity;
    [SerializeField] private Sprite spr_On;
    [SerializeField] private Sprite spr_Off;
    public Button consent;
    void Awake()
    {
        btn_Sound.onClick.AddListener(OnSoundToggle);
        btn_Done.onClick.AddListener(OnDone);
        slider_Sensitivity.onValueChanged.AddListener(OnSensitivity);
        consent.onClick.AddListener(OnConsent);
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    private void OnConsent()
    {
        AdsManager.Instance.ShowConsentPopup();
    }

    private void Init()
    {
        // Setting the slider here fires onValueChanged, which Awake has already bound, so a
        // changed value is written straight back to the sensitivity key.
        slider_Sensitivity.value = GameConfiguration.GetFloatGameKeyValue(GameConfiguration.sensitivityKey);
        UpdateSprite("Sound");
    }

    private void OnSoundToggle()
    {
        // The sound key acts as a two-state flag: 0 becomes 1 and any other value becomes 0, so a
        // stored 5 would toggle to 0.
        if (GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSoundKey).Equals(0))
        {
            GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSoundKey, 1);
        }
        else
        {
            GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSoundKey, 0);
        }
        UpdateSprite("Sound");
        GameConfiguration.PlayButtonSound();
    }

    private void OnSensitivity(float value)
    {
        GameConfiguration.SetFloatGameKeyValue(GameConfiguration.sensitivityKey, value);
    }

    private void UpdateSprite(string value)
    {
        // 0 means sound on, which unmutes the AudioSource on the object tagged MainCamera and
        // shows the On sprite; any other value mutes it. Both branches need that tagged object
        // with an AudioSource.
        if (GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSoundKey).Equals(0))
        {
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().mute = false;
            btn_Sound.GetComponent<Image>().sprite = spr_On;
        }
        else
        {
            btn_Sound.GetComponent<Image>().sprite = spr_Off;
            GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>().mute = true;
        }
    }

    private void OnDone()
    {
        // Returns to whichever screen UIManager last pushed onto its history stack.
        UIManager.Instance.GoBack();
        GameConfiguration.PlayButtonSound();
    }
}
