/*
 * Shop list payload: toc_data_shoppricelist pairs course packages, each with current and original
 * price, payment state and course counts, with price tiers keyed by age stage and number. Price is
 * a double on packages but an int on tiers.
 */
using System.Collections.Generic;

public class toc_data_shoplist {
    public int Id;
    public string Title;
    public double Price;
    public string IconUrl;
    public int BuyNum;
    public int ProductTypes;
    public bool IsPay;
    public int CanBugNumber;
    public int AllCourseNumber;
    public double OriginalPrice;
    public int FreeNumber;   //免费课程的数量
}
public class toc_data_pricelist {
    /// <summary>
    /// AgeStage
    /// </summary>
    public int AgeStage;
    /// <summary>
    /// Number
    /// </summary>
    public int Number;
    /// <summary>
    /// Price
    /// </summary>
    public int Price;
}
public class toc_data_shoppricelist {
    /// <summary>
    /// CurriculumPackageDtoList.
    /// </summary>
    public List<toc_data_shoplist> curriculumPackageDtoList;
    /// <summary>
    ///StageOfThePriceList
    /// </summary>
    public List<toc_data_pricelist> stageOfThePriceList;
}
