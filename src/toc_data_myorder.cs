using System;

/// <summary>
/// One user order. Field names must match the reply keys; price alone is lower-case here.
/// </summary>
public class toc_data_myorder {
    public int UserId;
    /// <summary>
    ///Id
    /// </summary>
    public int Id;
    /// <summary>
    ///OrderNumber
    /// </summary>
    public string OrderNumber;
    /// <summary>
    ///CurriculumPackageTitle
    /// </summary>
    public string CurriculumPackageTitle;
    /// <summary>
    ///Price
    /// </summary>
    public double price;
    /// <summary>
    ///PurchaseQuantity
    /// </summary>
    public int PurchaseQuantity;
    /// <summary>
    ///IsPayment
    /// </summary>
    public bool IsPayment;
    /// <summary>
    ///CurriculumPackageId
    /// </summary>
    public int CurriculumPackageId;
    /// <summary>
    ///PayTime
    /// </summary>
    public string PayTime;
    /// <summary>
    ///WxOrderCode
    /// </summary>
    public string WxOrderCode;
    /// <summary>
    ///AliOrderCode
    /// </summary>
    public string AliOrderCode;
    /// <summary>
    ///PayUserId
    /// </summary>
    public string PayUserId;
    /// <summary>
    ///IconUrl
    /// </summary>
    public string IconUrl;
	/// <summary>
	///Description
	/// </summary>
	public string Description;
	/// <summary>
	///State
	/// </summary>
	public string State;
	/// <summary>
	///Expiration
	/// </summary>
	public string Expiration;
    //TEST
    public static toc_data_myorder[] RandomData() {
        // Builds six sample orders; the first three are marked paid.
        toc_data_myorder[] datas = new toc_data_myorder[6];
        var random = new System.Random();
        for (int i = 0; i < datas.Length; i++) {
            toc_data_myorder data = new toc_data_myorder();
            // Every sample carries the current student's id.
            data.UserId = StudentInfo.Get().userid;
            data.CurriculumPackageTitle = "这是一个例子课程";
            // The upper bound of Next is exclusive, so order numbers run 10000 to 99998, prices 50
            // to 199 and quantities 1 to 19.
            data.OrderNumber = random.Next(10000, 99999).ToString();
            data.price = random.Next(50, 200);
            data.PurchaseQuantity = random.Next(1, 20);
            data.IsPayment = i < 3;
            data.CurriculumPackageId = random.Next(0, 100);
            // Uses the device's current culture format, so the text varies by locale.
            data.PayTime = DateTime.Now.ToString();
            datas[i] = data;
        }
        return datas;
    }
}
