/*
 * Bridges Unity to native iOS purchase functions linked into the app binary ("__Internal") and
 * reports results back by sending a "Fail" message, or letting the native side reply, to a
 * caller-named object and method. Init runs once: it sets up the native manager and asks for
 * product info. GetProductIdFromIOS adds each string it receives to productInfo, and Buy treats an
 * empty productInfo as products not yet loaded. In that case Buy starts a coroutine that asks
 * again, waits three seconds, sets isRetryGetProduct and calls Buy once more, which then fails
 * instead of retrying. SubscribeCallBack turns a subscription result into PlayerData month-card
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class PayBuildIOS : MonoSingletonBase<PayBuildIOS>
{
    [DllImport("__Internal", EntryPoint = "InitIAPManager")]
    extern static private void InitIAPManager();

    [DllImport("__Internal", EntryPoint = "IsProductAvailable")]
    extern static private bool IsProductAvailable();

    [DllImport("__Internal", EntryPoint = "RequstProductInfo")]
    extern static private void RequstProductInfo();

    [DllImport("__Internal", EntryPoint = "GetProductFailAlert")]
    extern static private void GetProductFailAlert();

    [DllImport("__Internal", EntryPoint = "BuyProduct")]
    extern static private void BuyProduct(string productId, string gameObjName, string callbackMethodName, string productCost);

    [DllImport("__Internal", EntryPoint = "RestoreProduct")]
    extern static private void RestoreProduct(string productId, string gameObjName, string callbackMethodName, string productCost);

    /// <summary>
    /// Set on the first Init so later calls return before touching the native manager again.
    /// </summary>
    private bool fristInit = false;
    public List<string> productInfo = new List<string>();
    private static HashSet<string> productIdArray = new HashSet<string>();
    /// <summary>
    /// True only between a finished retry wait and the Buy it triggers; it decides whether an empty
    /// productInfo retries or fails.
    /// </summary>
    private bool isRetryGetProduct = false;

    private void GetProductIdFromIOS(string s)
    {
        productInfo.Add(s);
    }

    public override void Init()
    {
        // Init is idempotent: a second call does nothing, so the native manager is set up and
        // products are requested only once per object.
        if (fristInit)
        {
            return;
        }
        fristInit = true;
        isRetryGetProduct = false;
        DontDestroyOnLoad(base.gameObject);
        // A fixed object name lets string-addressed messages such as SendMessage find this
        // component.
        base.gameObject.name = "PayBuildIOS";
        Debug.Log("PayBuildIOS - Init");
        InitIAPManager();
        // Product info is requested right after the manager is set up; Buy depends on productInfo
        // being filled by then.
        RequstProductInfo();
    }

    public bool IsBuyAvailable()
    {
        return IsProductAvailable();
    }

    public void Buy(string productId, string gameObjName, string callbackMethodName, string productCost)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("IOS - Buy - No Net.");
            // gameObjName must name an object in the scene, because the Find result is used
            // without a check.
            GameObject.Find(gameObjName).SendMessage(callbackMethodName, "Fail");
            GetProductFailAlert();
        }
        else 
        {
            if (productInfo.Count == 0)
            {
                Debug.Log("IOS - Buy - productInfo.Count - 0");
                // Example: first Buy with an empty list starts the retry; three seconds later Buy
                // runs with the flag true and fails if the list is still empty.
                if (isRetryGetProduct == true)
                {
                    Debug.Log("IOS - Buy - isRetryGetProduct - Fail Get Product.");
                    GameObject.Find(gameObjName).SendMessage(callbackMethodName, "Fail");
                    GetProductFailAlert();
                    // Resetting the flag lets a later Buy start a fresh retry rather than fail at
                    // once.
                    isRetryGetProduct = false; 
                }
                else
                {
                    Debug.Log("IOS - Buy - RetryGetProduct ...");
                    StartCoroutine(TryGetProductInfo(productId, gameObjName, callbackMethodName, productCost));
                }
            }
            else
            {
                Debug.Log("Unity IOS Buy : " + productId + " gameObjName : " + gameObjName + " methodName : " + callbackMethodName);
                BuyProduct(productId, gameObjName, callbackMethodName, productCost);
            }
        }
    }

    public void Restore(string productId, string gameObjName, string callbackMethodName, string productCost)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("IOS - Restore - No Net.");
            GameObject.Find(gameObjName).SendMessage(callbackMethodName, "Fail");
            GetProductFailAlert();
        }
        else 
        {
            Debug.Log("Unity IOS Restore : " + productId + " gameObjName : " + gameObjName + " methodName : " + callbackMethodName);
            // Restore checks only the network, not productInfo, so it never retries.
            RestoreProduct(productId, gameObjName, callbackMethodName, productCost);
        }
    }

    IEnumerator TryGetProductInfo(string productId, string gameObjName, string callbackMethodName, string productCost)
    {
        RequstProductInfo();
        yield return new WaitForSeconds(3f);
        isRetryGetProduct = true;
        // Buy is called again from the coroutine with the same arguments, so the caller's callback
        // still receives the outcome.
        Buy(productId, gameObjName, callbackMethodName, productCost);
    }

    public void SubscribeCallBack(string result)
    {
        // Only the exact string "Success" counts as success; any other result, such as "Fail" or
        // "Cancel", turns off auto-renew and the month-card state together.
        if (result.CompareTo("Success") == 0)
        {
            PlayerData.Instance.SetMonthCardGiftAutoRenewState(true);
        }
        else //Fail,Cancel
        {
            PlayerData.Instance.SetMonthCardGiftAutoRenewState(false);
            PlayerData.Instance.SetMonthCardGiftState(false);
        }
    }
}
