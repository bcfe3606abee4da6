/*
 * Store panel that maps three bundle buttons to inapps entries 0, 1 and 2, starts a purchase of
 * that entry's SKU through AdsManager and credits cash when the purchase result comes back. The
 * result handler is subscribed just before each purchase and removes itself once it runs.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Pairs a cash amount with a store product SKU, both set in the inspector.
/// </summary>
[System.Serializable]
public class CashInApp
{
    public int cash;
    public string inApp_SKU;
}
public class UIStore : MonoBehaviour
{
    /// <summary>
    /// Basic references
    /// </summary>
    [SerializeField] CashInApp[] inapps;
    [SerializeField] Button btn_BasicBundle;
    [SerializeField] Button btn_ExculsieBundle;
    [SerializeField] Button btn_PremiumBundle;
    [SerializeField] Button btn_Back;
    // Use this for initialization
    void Awake()
    {
        // The fixed indices require inapps to hold at least three entries.
        btn_BasicBundle.onClick.AddListener(() =>
        {
            DoInApp(0);
        });

        btn_ExculsieBundle.onClick.AddListener(() =>
        {
            DoInApp(1);
        });

        btn_PremiumBundle.onClick.AddListener(() =>
        {
            DoInApp(2);
        });

        btn_Back.onClick.AddListener(OnBack);
    }

    void Start()
    {

    }

    void OnBack()
    {
        GameConfiguration.PlayButtonSound();
        UIManager.Instance.GoBack();
    }

    private void DoInApp(int index)
    {
        AdsManager.Instance.OnItemPurchased += OnItemPurchased;
        AdsManager.Instance.PurchaseProduct(inapps[index].inApp_SKU);
        GameConfiguration.PlayButtonSound();
    }

    private void OnItemPurchased(bool _result, string _productID)
    {

        // The balance is read first and written back even when the purchase fails, leaving it
        // unchanged. The amount comes from the product ID string, not from CashInApp.cash: "cp_2"
        // on 3000 saves 13000, and an unknown ID adds nothing.
        int validCash = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey);
        if (_result)
        {
            if (_productID.Equals("cp_1"))
            {
                validCash += 4000;
            }
            else if (_productID.Equals("cp_2"))
            {
                validCash += 10000;
            }
            else if (_productID.Equals("cp_3"))
            {
                validCash += 20000;
            }

            // Any successful purchase sets RemoveAds, whichever product was bought.
            PlayerPrefs.SetString("RemoveAds", "true");
        }
        Debug.Log(validCash);
        GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameCashKey, validCash);
        AdsManager.Instance.OnItemPurchased -= OnItemPurchased;
    }
}
