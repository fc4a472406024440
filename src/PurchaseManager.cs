/*
 * Runs Unity IAP purchases and restores for the products listed below on iPhone and macOS players.
 * The click handlers start UnityPurchasing initialization with this object as the store listener
 * if it has not succeeded yet. They then start a named coroutine that waits until OnInitialized
 * has stored the controller and Apple extensions before buying or restoring. Results come back
 * through the IStoreListener callbacks, which hide the loading indicator shown on click and show a
 * tip. CheckRecipe posts a receipt and the shared secret to Apple's sandbox verification service
 * and logs the returned status.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// List position is the index that OnPurchaseClicked and InitAndPurchase use, so reordering
    /// entries changes which index buys which product; each type number is cast to ProductType in
    /// InitPurchase.
    /// </summary>
    public List<Products> products = new List<Products>()
    {
        new Products("com.pelmelor.kimikidsmath.L0.course.648",1),
        new Products("com.pelmelor.kimikidsmath.L1.course.798",1),
        new Products("com.pelmelor.kimikidsmath.L2.course.1398",1),
        new Products("com.pelmelor.kimikidsmath.all.course.2598",1)
    };
    /// <summary>
    /// Sent as the "password" field of the verification request in CheckRecipe.
    /// </summary>
    private string publicKey = "YOUR_APP_SHARED_SECRET";
    private ConfigurationBuilder builder;               // 创建一个配置器
    private IStoreController m_Controller;              // 连接AppStore
    private IAppleExtensions m_AppleExtensions;         // 苹果内购专用接口
    private int productIndex;                           // 购买产品标记序号
    
    private bool isInitFailed;                          // 用来判断初始化内购是否成功，防止未初始化成功就调用内购接口
    /// <summary>
    /// Static, so it is shared by every PurchaseManager, while m_Controller and m_AppleExtensions
    /// belong to each instance.
    /// </summary>
    private static bool isInited = false;                         //标记是否初始化成功
    public static PurchaseManager instance;             // 创建内购单例类
    public string curProductId;                         //记录当前购买的课程ID
    private System.Net.HttpWebRequest request;
   

    void Awake()
    {
        Debug.Log("haoran:Awake");
        // Only the first Awake sets the singleton; later instances leave it unchanged and are not
        // destroyed.
        if (instance == null)
            instance = this;
    }
    /// <summary>
    /// 初始化内购接口
    /// </summary>
    private void InitPurchase()
    {
        Debug.Log("haoran:初始化开始");
        // 创建一个用以拉取苹果商品的module
        var module = StandardPurchasingModule.Instance();
        // 实例化配置器
        builder = ConfigurationBuilder.Instance(module);
        // 添加iOS平台产品列表上的每一条产品
        for (var i = 0; i < products.Count; ++i)
        {
            Debug.Log("productId:" + products[i].id + "    " + products[i].productType);
            // Initialize below is asynchronous, and its outcome arrives through OnInitialized or
            // OnInitializeFailed.
            builder.AddProduct(products[i].id, (ProductType)products[i].productType);
        }
        // 初始化配置
        UnityPurchasing.Initialize(this, builder);
    }
    /// <summary>
    /// 内购接口初始化成功的回调
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="extensions"></param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("haoran:初始化成功回调");
        // 赋值成功返回的内购控制器和内购专用接口
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        // A deferred purchase gets this callback, which hides the loading indicator that
        // OnPurchaseClicked showed.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        // Both coroutines wait on m_Controller and m_AppleExtensions rather than on this flag.
        isInited = true;
    }

    private void OnDeferred(Product item)
    {
        Global.Get().HideLoading();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // 内购接口初始化失败，error是失败原因，这里把原因输出，并把控制变量设置为初始化失败
        Debug.Log("haoran:初始化失败");
        // The click handlers check only isInited, so a later click calls InitPurchase again.
        isInitFailed = true;
        Debug.Log("IAPInitializeFailed!!!Reason：" + error);
    }

    /// <summary>
    /// 内购恢复按钮点击事件（用于非消耗品及额外加入的订阅产品的恢复）
    /// </summary>
    public void RestorePurchases()
    {
        // 先检测平台是否支持内购
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (!isInited)
                InitPurchase();
            // Started by name so that the StopCoroutine calls with the same string can refer to
            // it.
            StartCoroutine("InitAndRestore");
        }
    }

    /// <summary>
    /// 恢复购买流程
    /// </summary>
    /// <returns></returns>
    IEnumerator InitAndRestore()
    {
        // 如果内购初始化失败或者未完成则 跳出
        if (isInitFailed || !isInited)
        {
            StopCoroutine("InitAndRestore");
        }

        // 等待 有效的controller     extension ！= null
        yield return new WaitUntil(() => (m_Controller != null && m_AppleExtensions != null));

        // 调用苹果相关接口的库存所有购买记录信息 RestoreTransactions()， 会将当前环境购买的所有项目重新从服务器请求验证一次并返回列表
        m_AppleExtensions.RestoreTransactions((result) =>
        {
            // result is the bool that RestoreTransactions passes to its callback.
            Debug.Log("RestorePurchases continuing: " + result +
                     ". If no further messages, no purchases available to restore.");
            StopCoroutine("InitAndRestore");
        });
    }

    /// <summary>
    /// 点击购买按钮回调
    /// </summary>
    /// <param name="index"></param>
    public void OnPurchaseClicked(int index)
    {
        Global.Get().ShowLoading();
        // Stored so that ProcessPurchase can tell this purchase apart from other products the
        // store delivers.
        curProductId = products[index].id;
        Debug.Log("haoran:点击购买ID   " + curProductId + "初始化状态isInited:" + isInited);

        // 先检测内购是否支持
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (!isInited)
                InitPurchase();
            // The string overload of StartCoroutine passes index as the coroutine's single
            // argument.
            StartCoroutine("InitAndPurchase", index);
        }
    }

    /// <summary>
    /// 指定商品内购
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    IEnumerator InitAndPurchase(int index)
    {
        Debug.Log("haoran:InitAndPurchase");
        // 如果内购初始化失败或者未完成则 跳出
        if (isInitFailed || !isInited)
        {
            StopCoroutine("InitAndPurchase");
        }
        yield return new WaitUntil(() => (m_Controller != null && m_AppleExtensions != null));
        Debug.Log("haoran:products[index].id:" + products[index].id);
        // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
        m_Controller.InitiatePurchase(products[index].id);
        StopCoroutine("InitAndPurchase");
    }
    /// <summary>
    /// 内购处理回调
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Global.Get().HideLoading();
        // A product whose id differs from curProductId, such as a restored transaction, still
        // returns Complete, but no tip is shown.
        if (e.purchasedProduct.definition.id == this.curProductId)
        {
            TipServer.Create().SetMsg("购买成功");

            // 获取该商品的交易凭证
            string transactionReceipt = m_AppleExtensions.GetTransactionReceiptForProduct(e.purchasedProduct);

            Debug.Log("验证  transactionReceipt: " + transactionReceipt);
        }
        // Complete tells Unity IAP that the transaction is finished, so it does not deliver it
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("购买失败");
        // The indicator is hidden and the same tip is shown whatever failure reason p holds.
        Global.Get().HideLoading();
        TipServer.Create().SetMsg("购买失败");
    }
    /// <summary>
    /// 检测凭证
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    IEnumerator CheckRecipe(string s)
    {
        // 向服务器 发送 购买凭证（s） 和 共享密钥
        JsonData json = new JsonData();
        // receipt-data and password are the request keys of Apple's verifyReceipt format.
        json["receipt-data"] = s;
        json["password"] = publicKey;

        // 沙箱连接地址
        var urlSandBox = new System.Uri("https://sandbox.itunes.apple.com/verifyReceipt");
        // 链接（提交）验证
        string url = "https://sandbox.itunes.apple.com/verifyReceipt";
        // 调用POST请求
        using (UnityWebRequest www = new UnityWebRequest(url, "POST"))
        {
            // The JSON text is uploaded as raw UTF-8 bytes, with the content type set to match.
            byte[] postBytes = Encoding.UTF8.GetBytes(json.ToJson());
            www.uploadHandler = new UploadHandlerRaw(postBytes);
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader("Content-Type", "application/json");
            // UnityWebRequest.timeout is given in seconds.
            www.timeout = 20;
            // Yields until the request completes, fails, or times out.
            yield return www.Send(); // 开始 连接请求

            // 处理返回结果
            if (www.isError)
            {
                // 网络错误
                Debug.Log("网络错误");
            }
            else
            {
                Debug.LogError(www.responseCode);
                // The body is parsed only for HTTP 200; any other code is only logged on the line
                // above.
                if (www.responseCode == 200)
                {
                    JsonData dataReturn = JsonMapper.ToObject(www.downloadHandler.text);
                    // 检测当值==0时 购买验证成功， 否则全部失败

                    if (dataReturn["status"].ToString() == "0")
                    {
                        Debug.LogError("验证成功");
                    }
                    else
                    {
                        Debug.LogError("验证失败");
                    }
                }
            }
        }

        StopCoroutine("CheckRecipe");
    }
}
