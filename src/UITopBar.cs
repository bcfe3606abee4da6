/*
 * Top bar that shows the stored cash balance and offers a store button and a free-cash button
 * backed by a rewarded video. The video handler is subscribed per request and unsubscribes itself
 * on the callback, adding the reward to the stored balance and refreshing the label.
 */
using UnityEngine;
using UnityEngine.UI;
public class UITopBar : MonoBehaviour
{
    [SerializeField] Button btn_Store;
    [SerializeField] Button btn_FreeCash;
    [SerializeField] Text txt_CashInHand;
    [SerializeField] private ParticleSystem spendCurrenyParticles;

    // Use this for initialization
    void Awake()
    {
        btn_Store.onClick.AddListener(OnStore);
        btn_FreeCash.onClick.AddListener(OnFreeCash);
    }

    void Start()
    {
        InitCashInHand();
    }

    void OnStore()
    {
        GameConfiguration.PlayButtonSound();
        UIManager.Instance.GoToScreen(UIScreenType.Store);
    }

    void OnFreeCash()
    {
        GameConfiguration.PlayButtonSound();
        // When no rewarded video is available, the click only plays the button sound.
        if (AdsManager.Instance.hasUnityAds_RewardedVideo())
        {
            AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
            // Requests a cash reward of 100, which the callback passes back as the reward value.
            AdsManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Cash, 100);
        }
    }

    private void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        // Only a completed video with a Cash reward credits the balance, so 250 becomes 350 for a
        // reward of 100.
        if (_result.Equals(RewardVideoResults.Completed) && _rewardType.Equals(RewardType.Cash))
        {
            int validCash = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey);
            validCash += _valueOfReward;
            GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameCashKey, validCash);

            InitCashInHand();
        }
        // Unsubscribes whatever the result, so skipped or failed videos also detach the handler.
        AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
    }
    /// <summary>
    /// Refreshes the label from the stored key and plays a 15-particle burst with its sound, which
    /// also happens on Start.
    /// </summary>
    public void InitCashInHand()
    {
        txt_CashInHand.text = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey).ToString();
        spendCurrenyParticles.Emit(15);
        spendCurrenyParticles.GetComponent<AudioSource>().Play();
    }

    void OnRewardedCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        if (_rewardType.Equals(RewardType.Cash))
        {
            int validCash = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey);
            validCash += _valueOfReward;
            GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameCashKey, validCash);
            InitCashInHand();

        }

        AdsManager.Instance.OnRewardedVideoCallBack -= OnRewardedCallBack;
    }
}
